/*
 * Runs the main window end to end against a local quote server. A shared fixture starts the server
 * process and owns its prices file. Each test writes a settings file, opens the window and drives
 * it through its own menu items, buttons and timers, then reads private fields by reflection to
 * check labels, grid cells, timers and graph points. A timer closes message boxes so that modal
 * calls return, and every test ends by closing all forms and deleting the settings file.
 */
#region
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using Fennoto;
using Xunit;
#endregion

namespace OptionTracker.Tests
{
	/// <summary>
	/// Starts the quote stand-in on the port of the tests' QuoteUrl setting, serving a prices file
	/// that the tests may rewrite.
	/// </summary>
	public class QuoteServerFixture : IDisposable
	{
		/// <summary>
		/// The server reads these prices on every request; the expected grid values below assume
		/// ACME at 12.00 and FENN at 2.00.
		/// </summary>
		public const string sSamplePrices = "ACME,12.00\nFENN,2.00\n";
		public string sPrices = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "prices.txt");
		private Process pServer;

		public QuoteServerFixture()
		{
			File.WriteAllText(sPrices, sSamplePrices);
			// The server must listen on the port that Ticker builds its URL from, so the port is
			// taken from that same setting.
			int iPort = new Uri(ConfigurationManager.AppSettings["QuoteUrl"]).Port;
			pServer = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "QuoteServer.exe")
				+ "\" \"" + sPrices + "\" " + iPort) { UseShellExecute = false });
			// Waits for the server to answer, trying up to 50 times 200 ms apart (about 10
			// seconds) and returning at the first quote that succeeds; only WebException is
			// caught.
			for (int i = 0; i < 50; i++)
			{
				try { new Ticker().GetQuote("ACME"); return; }
				catch (WebException) { System.Threading.Thread.Sleep(200); }
			}
		}

		public void Dispose()
		{
			// The server loops forever, so it has to be ended here.
			pServer.Kill();
		}
	}

	/// <summary>
	/// Drives the main window as a user does, through its own controls, and reads what it shows.
	/// </summary>
	public class frmMainTests : IClassFixture<QuoteServerFixture>, IDisposable
	{
		private static readonly string sIni = Path.Combine(Application.StartupPath, "OptionTrack.ini");
		private QuoteServerFixture server;
		private frmMain f;

		public frmMainTests(QuoteServerFixture server)
		{
			this.server = server;
			// The fixture is shared by every test in the class and PollingFetchesNewPrice rewrites
			// the file, so each test starts again from the sample prices.
			File.WriteAllText(server.sPrices, QuoteServerFixture.sSamplePrices);
		}

		public void Dispose()
		{
			// Copied to a list first, because closing a form removes it from OpenForms while the
			// list is being walked.
			foreach (Form o in Application.OpenForms.Cast<Form>().ToList()) o.Close();
			File.Delete(sIni);
		}

		/// <summary>Opens the window with the given settings file, or none.</summary>
		private void Open(string sSettings)
		{
			// With no file the window starts from its defaults, which the tests expect to be
			// Security Mode; DoEvents lets pending window messages run before the test reads
			// anything.
			if (sSettings == null) File.Delete(sIni); else File.WriteAllText(sIni, sSettings + "\r\n");
			f = new frmMain();
			f.Show();
			Application.DoEvents();
		}

		private T Get<T>(string sName)
		{
			// Reads a private instance field of the window by name; with a wrong name GetField
			// returns null and the call throws.
			return (T)typeof(frmMain).GetField(sName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
		}

		private string Text(string sControl)
		{
			return Get<Control>(sControl).Text;
		}

		private void Click(string sItem)
		{
			// PerformClick runs the item's click handlers, and DoEvents then processes whatever
			// they posted.
			Get<ToolStripItem>(sItem).PerformClick();
			Application.DoEvents();
		}

		private void Tick(string sTimer)
		{
			// Calls Timer's protected OnTick directly, so the Tick handlers run at once on this
			// thread, without waiting for the interval.
			typeof(Timer).GetMethod("OnTick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Get<Timer>(sTimer), new object[] { EventArgs.Empty });
		}

		/// <summary>Runs the action, closing each message box it shows, and returns their texts.</summary>
		private List<string> Messages(Action action)
		{
			List<string> aTexts = new List<string>();
			Timer tmrClose = new Timer();
			tmrClose.Interval = 100;
			// A message box runs its own modal loop, and this timer still fires inside it every
			// 100 ms; each firing reads the text of every open message box through a private field
			// and closes it, so the action can return.
			tmrClose.Tick += delegate
			{
				foreach (Form o in Application.OpenForms.Cast<Form>().Where(o => o.GetType().Name == "MessageBoxForm").ToList())
				{
					aTexts.Add((string)o.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o));
					o.Close();
				}
			};
			tmrClose.Start();
			action();
			// Disposed once the action returns, so it cannot close boxes shown by later steps.
			tmrClose.Dispose();
			return aTexts;
		}

		private string[] Row(int i)
		{
			return Get<DataGridView>("dgData").Rows[i].Cells.Cast<DataGridViewCell>().Select(c => (string)c.Value).ToArray();
		}

		private List<PointF> GraphPoints()
		{
			object graph = Get<object>("Graph1");
			// The first series, which the window fills with prices.
			return ((List<List<PointF>>)graph.GetType().GetField("aPoints", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(graph))[0];
		}

		[Fact]
		public void StartRestoresSettingsOrFallsBackToSecurityMode()
		{
			// Field order is ticker, four lot prices, four lot quantities, tax rate, alert price
			// and mode code.
			Open("FENN,1.5,2,0,0,3,4,0,0,20,2.5,EO");
			Assert.Equal(new[] { "FENN", "1.5", "2", "3", "4", "20", "2.5" },
				new[] { "txtTicker", "txtOp0", "txtOp1", "txtShares0", "txtShares1", "txtTaxRate", "txtAlertPrice" }.Select(Text));
			Assert.Equal("Equity Option Mode", Get<ToolStripStatusLabel>("tsStatusLabel").Text);
			Assert.Equal("Number of Contracts", Text("lblNumShares"));
			f.Close();

			Open(null);
			Assert.Equal("Security Mode", Get<ToolStripStatusLabel>("tsStatusLabel").Text);
			Assert.Equal("Purchase Price", Text("lblOptionPrice"));
			Assert.True(Get<ToolStripMenuItem>("tsmenuSec").Checked);
		}

		[Fact]
		public void TypeMenuSwitchesMode()
		{
			Open(null);
			Click("tsmenuStockOption");
			Assert.Equal("Stock Option Mode", Get<ToolStripStatusLabel>("tsStatusLabel").Text);
			Assert.Equal("Option Price", Text("lblOptionPrice"));
			Assert.Equal("Number of Shares", Text("lblNumShares"));
			Assert.True(Get<ToolStripMenuItem>("tsmenuStockOption").Checked);
			Assert.False(Get<ToolStripMenuItem>("tsmenuSec").Checked);
		}

		[Fact]
		public void ExitSavesSettings()
		{
			Open(null);
			Get<TextBox>("txtTicker").Text = "ACME";
			Get<TextBox>("txtOp3").Text = "7.25";
			Click("tsmenuEqOption");
			Click("mnuFileExit");
			Assert.True(f.IsDisposed);
			// Blank lot fields are saved as 0, the tax rate as its default of 15, and the empty
			// alert price as nothing.
			Assert.Equal("ACME,0,0,0,7.25,0,0,0,0,15,,EO", File.ReadAllText(sIni).Trim());
		}

		[Fact]
		public void HelpAboutOpensAboutWindow()
		{
			Open(null);
			f.Activate();
			// Waits up to 5 seconds (50 × 100 ms) for the main window to be the active form before
			// clicking.
			for (int i = 0; i < 50 && Form.ActiveForm != f; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(100); }
			Click("mnuHelpAbout");
			Assert.Single(Application.OpenForms.OfType<frmAbout>());
		}

		/// <summary>
		/// In the first case lot 1 is 100 shares bought at 10.00 and quoted at 12.00: cost 1,000,
		/// value 1,200, gain 200, tax 15% = 30, net 1,170. The total of 1,770 is that net plus 50 ×
		/// 12.00. In the EO case one contract counts as 100 units: 3 × 100 × 2.00 = 600.
		/// </summary>
		[Theory]
		[InlineData("ACME,10,13,0,0,100,50,0,0,15,,S", "12.00", "$1,770.00", new[] { "$10.00", "100", "$1,000.00", "$200.00", "$1,200.00", "$30.00", "$1,170.00" }, "$-50.00")]
		[InlineData("ACME,10,13,0,0,100,50,0,0,15,,SO", "12.00", "$170.00", new[] { "$10.00", "100", "$1,200.00", "$1,000.00", "$200.00", "$30.00", "$170.00" }, "$650.00")]
		[InlineData("FENN,1.5,2.5,0,0,3,1,0,0,15,,EO", "2.00", "$127.50", new[] { "$1.50", "3", "$600.00", "$450.00", "$150.00", "$22.50", "$127.50" }, "$250.00")]
		public void StartPollerFillsGridForMode(string sSettings, string sPrice, string sTotal, string[] aRow0, string sLossCell)
		{
			Open(sSettings);
			// The quote succeeds, so no message box is expected.
			Assert.Empty(Messages(() => Click("toolStripButton1")));
			Assert.Equal(aRow0, Row(0));
			// In every case lot 2 is priced above the quote, so its cell 3 is expected in red and
			// lot 1's is not.
			Assert.Equal(sLossCell, Row(1)[3]);
			Assert.Equal(Color.Red, Get<DataGridView>("dgData").Rows[1].Cells[3].Style.ForeColor);
			Assert.NotEqual(Color.Red, Get<DataGridView>("dgData").Rows[0].Cells[3].Style.ForeColor);
			Assert.Equal(sTotal, Text("lblProfit"));
			Assert.Equal(sPrice, Text("lblMarketPrice"));
			Assert.Equal(Color.LightGreen, Get<Label>("lblMarketPrice").BackColor);
			Assert.Equal(Text("txtTicker") + " : " + sPrice, f.Text);
			// The first graph point sits at x 0.1, with the quoted price as y.
			Assert.Equal(new[] { new PointF(0.1f, Single.Parse(sPrice)) }, GraphPoints());
			Assert.True(Get<Timer>("timer1").Enabled);
			Assert.Equal(5000, Get<Timer>("timer1").Interval);
		}

		[Fact]
		public void PollingFetchesNewPrice()
		{
			Open("ACME,10,0,0,0,100,0,0,0,15,,S");
			Click("toolStripButton1");
			// A later tick of the poller must pick up this price; the loop waits up to 10 seconds
			// for the label to change.
			File.WriteAllText(server.sPrices, "ACME,11.50\n");
			for (int i = 0; i < 100 && Text("lblMarketPrice") == "12.00"; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(100); }
			Assert.Equal("11.50", Text("lblMarketPrice"));
			Assert.Equal(Color.LightSalmon, Get<Label>("lblMarketPrice").BackColor);
			// 1,127.50 is 100 × 11.50 less 15% of the 150 gain.
			Assert.Equal("$1,127.50", Text("lblProfit"));
		}

		[Fact]
		public void AlertIsShownOncePerPollerStart()
		{
			Open("ACME,10,0,0,0,100,0,0,0,15,12,S");
			// The alert price 12 equals the quote 12.00, so starting shows the alert. A later tick
			// of timer1 does not repeat it, while stopping and starting again shows it once more.
			Assert.Equal(new[] { "Stock Alert: ACME is at $12 per share" }, Messages(() => Click("toolStripButton1")));
			Assert.Empty(Messages(() => Tick("timer1")));
			Click("toolStripButton2");
			Assert.Single(Messages(() => Click("toolStripButton1")));
		}

		[Fact]
		public void UnknownTickerOrFailedStepStopsPolling()
		{
			Open("ZZZZ,10,0,0,0,100,0,0,0,15,,S");
			// ZZZZ is not in the prices file, so the server answers N/A for it.
			Assert.Equal(new[] { "Invalid entry for Ticker" }, Messages(() => Click("toolStripButton1")));
			Assert.False(Get<Timer>("timer1").Enabled);
			Assert.True(Get<ToolStripButton>("toolStripButton1").Visible);
			Assert.Equal("0", Text("lblMarketPrice"));

			// A tax rate made non-numeric while polling stops the poller and says so.
			Get<TextBox>("txtTicker").Text = "ACME";
			Click("toolStripButton1");
			Get<TextBox>("txtTaxRate").Text = "abc";
			Assert.StartsWith("Polling stopped ; ", Assert.Single(Messages(() => Tick("timer1"))));
			// The graph timer is stopped as well.
			Assert.False(Get<Timer>("tmrGraph").Enabled);
			Assert.True(Get<ToolStripButton>("toolStripButton1").Visible);
		}

		[Fact]
		public void StopPollerStopsTimers()
		{
			Open("ACME,10,0,0,0,100,0,0,0,15,,S");
			Click("toolStripButton1");
			Click("toolStripButton2");
			Assert.False(Get<Timer>("timer1").Enabled);
			Assert.False(Get<Timer>("tmrGraph").Enabled);
			Assert.True(Get<ToolStripButton>("toolStripButton1").Visible);
			Assert.Equal("Quote Tracker", f.Text);
		}

		[Fact]
		public void BadLotPriceCountsAsZero()
		{
			Open("ACME,10,abc,0,0,100,50,0,0,15,,S");
			// Lot # 2 is the second price field, txtOp1; its bad text is replaced by 0, and that
			// lot's amounts are computed from 0.
			Assert.StartsWith("Invalid entry for Option/Purchase Price for lot # 2", Assert.Single(Messages(() => Click("toolStripButton1"))));
			Assert.Equal("0", Text("txtOp1"));
			Assert.Equal(new[] { "$0.00", "50", "$0.00" }, Row(1).Take(3));
		}

		[Fact]
		public void GraphRestartsWhenCountReaches100()
		{
			Open("ACME,10,0,0,0,100,0,0,0,15,,S");
			Click("toolStripButton1");
			// The first point is at 0.1; in single precision the 1000th tick takes the count past 100.
			for (int i = 0; i < 1000; i++) Tick("tmrGraph");
			// After the restart the series holds just one point: x 0 with the current price of 12.
			Assert.Equal(new[] { new PointF(0, 12) }, GraphPoints());
		}
	}
}
