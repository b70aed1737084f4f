/*
 * Tracks one ticker's price against up to four lots, each with a price and a count, and shows
 * per-lot values, taxes and a running total in a grid. Settings come from a comma-separated
 * OptionTrack.ini beside the executable at construction and are written back when polling starts
 * and when the form closes. Starting the poller saves settings and calls ProcessQuote, which
 * fetches a quote, fills the grid for the current mode (S, SO or EO) and re-enables timer1 and
 * tmrGraph on success. After that, timer1 repeats the fetch and tmrGraph plots the price
 * ProcessQuote stored. PollerOff stops both timers and restores the toolbar.
 */
#region
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using componentXtra;
#endregion

namespace Fennoto
{
	/// <summary>
	/// Summary description for frmMain.
	/// </summary>
	public class frmMain : System.Windows.Forms.Form
	{
		#region
		/// <summary>
		/// Set once the price reaches the alert price, so the alert shows only once per polling
		/// run; starting the poller resets it.
		/// </summary>
		private bool bAlertSent;

		private System.Windows.Forms.TextBox txtTicker;
		private System.Windows.Forms.Label lblTicker;
		private System.Windows.Forms.TextBox txtOp0;
		private System.Windows.Forms.Label lblOptionPrice;
		private System.Windows.Forms.TextBox txtShares0;
		private System.Windows.Forms.Label lblNumShares;
		private System.Windows.Forms.Label lblTaxRate;
		private System.Windows.Forms.TextBox txtTaxRate;
		private System.Windows.Forms.Label lblMarketPrice;
		private System.Windows.Forms.Label lblProfit;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.PictureBox pictureBox1;

		/// <summary>
		/// Current calculation mode, "S", "SO" or "EO", changed only by SetMode. It stays empty
		/// until SetMode succeeds; with any other value ProcessQuote adds no rows and initGrid uses
		/// the option headers.
		/// </summary>
		private string sSetMode ="";
		private System.Windows.Forms.NotifyIcon notifyIcon;
		private System.Windows.Forms.NumericUpDown numUpDown;
		private System.Windows.Forms.Label lblAlertPrice;
		private System.Windows.Forms.TextBox txtAlertPrice;
		private System.Windows.Forms.PictureBox picPolling;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton toolStripButton1;
		private System.Windows.Forms.ToolStripButton toolStripButton2;
		private System.Windows.Forms.DataGridView dgData;
		private System.Windows.Forms.TextBox txtShares3;
		private System.Windows.Forms.TextBox txtShares2;
		private System.Windows.Forms.TextBox txtShares1;
		private System.Windows.Forms.TextBox txtOp3;
		private System.Windows.Forms.TextBox txtOp2;
		private System.Windows.Forms.TextBox txtOp1;
		private System.Windows.Forms.ToolStripDropDownButton tbbtnSecType;
		private System.Windows.Forms.ToolStripMenuItem tsmenuSec;
		private System.Windows.Forms.ToolStripMenuItem tsmenuStockOption;
		private System.Windows.Forms.ToolStripMenuItem tsmenuEqOption;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripStatusLabel tsStatusLabel;
		private Ticker objTicker;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem mnuFile;
		private System.Windows.Forms.ToolStripMenuItem mnuFileExit;
		private System.Windows.Forms.ToolStripMenuItem mnuHelp;
		private System.Windows.Forms.ToolStripMenuItem mnuHelpAbout;
		private System.Windows.Forms.PrintDialog printDialog1;
		private XYGraph Graph1;
		private System.Windows.Forms.Timer tmrGraph;
		/// <summary>
		/// X position of the latest chart point: it grows by 0.1 per point and wraps to 0 at 100.
		/// Zero makes ProcessQuote plot a point at once instead of waiting for tmrGraph.
		/// </summary>
		private float fTickCount;
		/// <summary>
		/// Price from the last successful ProcessQuote, read on each tmrGraph tick so the chart
		/// needs no fetch of its own.
		/// </summary>
		private float fGraphMarketPrice;
		private System.ComponentModel.IContainer components;
		#endregion

		public frmMain()
		{
			InitializeComponent();
			// Must follow InitializeComponent, since it writes into the text boxes, labels and
			// menu items created there.
			InitData();
		}

		private void InitData()
		{
			FileInfo fCfg = null;
			StreamReader sConfig = null;
			Regex rx = null; 

			try
			{
				// Without the file only the mode is set, to "S"; the boxes keep their designer
				// defaults.
				if (File.Exists(Application.StartupPath + "\\OptionTrack.ini")) 
				{
					fCfg = new System.IO.FileInfo(Application.StartupPath + "\\OptionTrack.ini");
					sConfig = fCfg.OpenText();

					rx = new Regex(","); 
					String sInstr = sConfig.ReadToEnd(); 
				
					sConfig.Close();

					// Fields are expected in SaveData's order: ticker, four prices, four counts,
					// tax rate, alert price, mode, e.g. "ABC,8,0,0,0,100,0,0,0,15,12,S". With too
					// few fields an index throws, the empty catch below ends loading, and any mode
					// not yet read stays unset.
					String[] aString = rx.Split(sInstr); 

					txtTicker.Text		= aString[0].Trim();
						
					txtOp0.Text			= aString[1].Trim();;
					txtOp1.Text			= aString[2].Trim();;
					txtOp2.Text			= aString[3].Trim();;
					txtOp3.Text			= aString[4].Trim();;

					txtShares0.Text		= aString[5].Trim();;
					txtShares1.Text		= aString[6].Trim();;
					txtShares2.Text		= aString[7].Trim();;
					txtShares3.Text		= aString[8].Trim();;

					txtTaxRate.Text		= aString[9].Trim();;
					txtAlertPrice.Text	= aString[10].Trim();;

					// The mode is the last field and SaveData ends the line with a line break;
					// Trim strips it so SetMode gets a bare code.
					SetMode(aString[11].Trim());
					aString = null;				
				}
				else
				{
					SetMode("S");
				}

			}
			catch(System.SystemException)
			{
			}
			finally
			{
				sConfig = null;
				fCfg = null;
				sConfig = null;
				rx = null;
			}
		}


		/// <summary>
		/// Recreates seven unbound columns on every ProcessQuote; clearing the columns also removes
		/// every row. Headers 0, 2 and 3 depend on the mode, the rest are fixed.
		/// </summary>
		private void initGrid()
		{
			dgData.Columns.Clear();

			dgData.ColumnCount = 7;
			dgData.ColumnHeadersVisible     = true;
		
			///set controlTable headers names
			dgData.Columns[1].Name = "Num Shares";

			if (sSetMode == "S")
			{
				dgData.Columns[0].Name = "Purchase Price";
				dgData.Columns[2].Name = "Initial Value";
				dgData.Columns[3].Name = "$ Gain/Loss";									
			}
			else
			{
				dgData.Columns[0].Name = "Option Price";
				dgData.Columns[2].Name = "Market Value";
				dgData.Columns[3].Name = "Options Cost ";
			}

			dgData.Columns[4].Name = "Gross";
			dgData.Columns[5].Name = "Taxes";
			dgData.Columns[6].Name = "Return";
		}

		/// <summary>
		/// Replaces the file with one comma-separated line in the order InitData reads it back.
		/// Text is written as typed, so no box may hold a comma if the fields are to load back in
		/// place.
		/// </summary>
		private void SaveData()
		{
			StreamWriter swConfig = null;
			string sFile = Application.StartupPath + "\\OptionTrack.ini";
			try
			{
				if (File.Exists(sFile)) File.Delete(sFile);				
				swConfig = new StreamWriter(sFile);
				swConfig.AutoFlush = true;
				swConfig.WriteLine(""
					+ txtTicker.Text.Trim() + ","
					+ txtOp0.Text.Trim() + ","
					+ txtOp1.Text.Trim() + ","
					+ txtOp2.Text.Trim() + ","
					+ txtOp3.Text.Trim() + ","
					+ txtShares0.Text.Trim() + ","
					+ txtShares1.Text.Trim() + ","
					+ txtShares2.Text.Trim() + ","
					+ txtShares3.Text.Trim() + ","
					+ txtTaxRate.Text.Trim() + ","
					+ txtAlertPrice.Text.Trim() + ","
					+ sSetMode
					);									   
				swConfig.Flush();
				swConfig.Close();
			}
			catch (System.SystemException x)
			{
				// Errors are shown and not rethrown, so a close that calls this still goes ahead.
				MessageBox.Show(x.Source + "; " + x.Message);
			}
			finally
			{
				swConfig = null;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only when disposing is true; timer1, tmrGraph, notifyIcon and imageList1 were
			// created in components and are released with it.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
			this.txtTicker = new System.Windows.Forms.TextBox();
			this.lblTicker = new System.Windows.Forms.Label();
			this.txtOp0 = new System.Windows.Forms.TextBox();
			this.lblOptionPrice = new System.Windows.Forms.Label();
			this.txtShares0 = new System.Windows.Forms.TextBox();
			this.lblNumShares = new System.Windows.Forms.Label();
			this.lblTaxRate = new System.Windows.Forms.Label();
			this.txtTaxRate = new System.Windows.Forms.TextBox();
			this.lblMarketPrice = new System.Windows.Forms.Label();
			this.lblProfit = new System.Windows.Forms.Label();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
			this.numUpDown = new System.Windows.Forms.NumericUpDown();
			this.lblAlertPrice = new System.Windows.Forms.Label();
			this.txtAlertPrice = new System.Windows.Forms.TextBox();
			this.picPolling = new System.Windows.Forms.PictureBox();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
			this.tbbtnSecType = new System.Windows.Forms.ToolStripDropDownButton();
			this.tsmenuSec = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmenuStockOption = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmenuEqOption = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
			this.dgData = new System.Windows.Forms.DataGridView();
			this.txtShares3 = new System.Windows.Forms.TextBox();
			this.txtShares2 = new System.Windows.Forms.TextBox();
			this.txtShares1 = new System.Windows.Forms.TextBox();
			this.txtOp3 = new System.Windows.Forms.TextBox();
			this.txtOp2 = new System.Windows.Forms.TextBox();
			this.txtOp1 = new System.Windows.Forms.TextBox();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.tsStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuFileExit = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuHelp = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuHelpAbout = new System.Windows.Forms.ToolStripMenuItem();
			this.printDialog1 = new System.Windows.Forms.PrintDialog();
			this.Graph1 = new componentXtra.XYGraph();
			this.tmrGraph = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picPolling)).BeginInit();
			this.toolStrip1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgData)).BeginInit();
			this.statusStrip1.SuspendLayout();
			this.menuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// txtTicker
			// 
			this.txtTicker.Location = new System.Drawing.Point(116, 57);
			this.txtTicker.Name = "txtTicker";
			this.txtTicker.Size = new System.Drawing.Size(42, 20);
			this.txtTicker.TabIndex = 0;
			// 
			// lblTicker
			// 
			this.lblTicker.AutoSize = true;
			this.lblTicker.Location = new System.Drawing.Point(27, 60);
			this.lblTicker.Name = "lblTicker";
			this.lblTicker.Size = new System.Drawing.Size(74, 13);
			this.lblTicker.TabIndex = 1;
			this.lblTicker.Text = "Ticker Symbol";
			this.lblTicker.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtOp0
			// 
			this.txtOp0.Location = new System.Drawing.Point(117, 83);
			this.txtOp0.Name = "txtOp0";
			this.txtOp0.Size = new System.Drawing.Size(42, 20);
			this.txtOp0.TabIndex = 1;
			this.txtOp0.Text = "0";
			// 
			// lblOptionPrice
			// 
			this.lblOptionPrice.AutoSize = true;
			this.lblOptionPrice.Location = new System.Drawing.Point(33, 87);
			this.lblOptionPrice.Name = "lblOptionPrice";
			this.lblOptionPrice.Size = new System.Drawing.Size(65, 13);
			this.lblOptionPrice.TabIndex = 5;
			this.lblOptionPrice.Text = "Option Price";
			this.lblOptionPrice.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtShares0
			// 
			this.txtShares0.Location = new System.Drawing.Point(116, 109);
			this.txtShares0.Name = "txtShares0";
			this.txtShares0.Size = new System.Drawing.Size(42, 20);
			this.txtShares0.TabIndex = 2;
			this.txtShares0.Text = "0";
			// 
			// lblNumShares
			// 
			this.lblNumShares.AutoSize = true;
			this.lblNumShares.Location = new System.Drawing.Point(11, 113);
			this.lblNumShares.Name = "lblNumShares";
			this.lblNumShares.Size = new System.Drawing.Size(90, 13);
			this.lblNumShares.TabIndex = 7;
			this.lblNumShares.Text = "Number of shares";
			this.lblNumShares.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblTaxRate
			// 
			this.lblTaxRate.AutoSize = true;
			this.lblTaxRate.Location = new System.Drawing.Point(33, 135);
			this.lblTaxRate.Name = "lblTaxRate";
			this.lblTaxRate.Size = new System.Drawing.Size(68, 13);
			this.lblTaxRate.TabIndex = 9;
			this.lblTaxRate.Text = "Tax Rate (%)";
			this.lblTaxRate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtTaxRate
			// 
			this.txtTaxRate.Location = new System.Drawing.Point(116, 135);
			this.txtTaxRate.Name = "txtTaxRate";
			this.txtTaxRate.Size = new System.Drawing.Size(42, 20);
			this.txtTaxRate.TabIndex = 3;
			this.txtTaxRate.Text = "15";
			// 
			// lblMarketPrice
			// 
			this.lblMarketPrice.AutoSize = true;
			this.lblMarketPrice.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblMarketPrice.Location = new System.Drawing.Point(446, 9);
			this.lblMarketPrice.Name = "lblMarketPrice";
			this.lblMarketPrice.Size = new System.Drawing.Size(27, 29);
			this.lblMarketPrice.TabIndex = 11;
			this.lblMarketPrice.Text = "0";
			// 
			// lblProfit
			// 
			this.lblProfit.AutoSize = true;
			this.lblProfit.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblProfit.Location = new System.Drawing.Point(447, 49);
			this.lblProfit.Name = "lblProfit";
			this.lblProfit.Size = new System.Drawing.Size(19, 20);
			this.lblProfit.TabIndex = 12;
			this.lblProfit.Text = "$";
			// 
			// timer1
			// 
			this.timer1.Interval = 3000;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(700, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(72, 69);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox1.TabIndex = 14;
			this.pictureBox1.TabStop = false;
			// 
			// notifyIcon
			// 
			this.notifyIcon.Text = "notifyIcon1";
			// 
			// numUpDown
			// 
			this.numUpDown.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.numUpDown.Location = new System.Drawing.Point(169, 58);
			this.numUpDown.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
			this.numUpDown.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
			this.numUpDown.Name = "numUpDown";
			this.numUpDown.Size = new System.Drawing.Size(37, 20);
			this.numUpDown.TabIndex = 6;
			this.numUpDown.TabStop = false;
			this.numUpDown.Tag = "Polling Interval (minutes)";
			this.numUpDown.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
			// 
			// lblAlertPrice
			// 
			this.lblAlertPrice.AutoSize = true;
			this.lblAlertPrice.Location = new System.Drawing.Point(46, 167);
			this.lblAlertPrice.Name = "lblAlertPrice";
			this.lblAlertPrice.Size = new System.Drawing.Size(55, 13);
			this.lblAlertPrice.TabIndex = 16;
			this.lblAlertPrice.Text = "Alert Price";
			this.lblAlertPrice.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtAlertPrice
			// 
			this.txtAlertPrice.Location = new System.Drawing.Point(116, 163);
			this.txtAlertPrice.Name = "txtAlertPrice";
			this.txtAlertPrice.Size = new System.Drawing.Size(42, 20);
			this.txtAlertPrice.TabIndex = 15;
			// 
			// picPolling
			// 
			this.picPolling.AccessibleRole = System.Windows.Forms.AccessibleRole.Animation;
			this.picPolling.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.picPolling.Image = ((System.Drawing.Image)(resources.GetObject("picPolling.Image")));
			this.picPolling.Location = new System.Drawing.Point(748, 159);
			this.picPolling.Name = "picPolling";
			this.picPolling.Size = new System.Drawing.Size(24, 20);
			this.picPolling.TabIndex = 17;
			this.picPolling.TabStop = false;
			this.picPolling.Visible = false;
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// toolStrip1
			// 
			this.toolStrip1.BackColor = System.Drawing.Color.Transparent;
			this.toolStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton1,
            this.tbbtnSecType,
            this.toolStripButton2});
			this.toolStrip1.Location = new System.Drawing.Point(0, 24);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(784, 31);
			this.toolStrip1.TabIndex = 18;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// toolStripButton1
			// 
			this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
			this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButton1.Name = "toolStripButton1";
			this.toolStripButton1.Size = new System.Drawing.Size(28, 28);
			this.toolStripButton1.Text = "tbbtnStart";
			this.toolStripButton1.ToolTipText = "Start Poller";
			this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
			// 
			// tbbtnSecType
			// 
			this.tbbtnSecType.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tbbtnSecType.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmenuSec,
            this.tsmenuStockOption,
            this.tsmenuEqOption});
			this.tbbtnSecType.Image = ((System.Drawing.Image)(resources.GetObject("tbbtnSecType.Image")));
			this.tbbtnSecType.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tbbtnSecType.Name = "tbbtnSecType";
			this.tbbtnSecType.Size = new System.Drawing.Size(37, 28);
			this.tbbtnSecType.Text = "Type";
			this.tbbtnSecType.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.tbbtnSecType_DropDownItemClicked);
			// 
			// tsmenuSec
			// 
			this.tsmenuSec.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.tsmenuSec.Name = "tsmenuSec";
			this.tsmenuSec.Size = new System.Drawing.Size(147, 22);
			this.tsmenuSec.Tag = "S";
			this.tsmenuSec.Text = "Security";
			this.tsmenuSec.TextImageRelation = System.Windows.Forms.TextImageRelation.TextAboveImage;
			this.tsmenuSec.ToolTipText = "Type";
			// 
			// tsmenuStockOption
			// 
			this.tsmenuStockOption.Name = "tsmenuStockOption";
			this.tsmenuStockOption.Size = new System.Drawing.Size(147, 22);
			this.tsmenuStockOption.Tag = "SO";
			this.tsmenuStockOption.Text = "Stock Option";
			// 
			// tsmenuEqOption
			// 
			this.tsmenuEqOption.Name = "tsmenuEqOption";
			this.tsmenuEqOption.Size = new System.Drawing.Size(147, 22);
			this.tsmenuEqOption.Tag = "EO";
			this.tsmenuEqOption.Text = "Equity Option";
			// 
			// toolStripButton2
			// 
			this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButton2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton2.Image")));
			this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButton2.Name = "toolStripButton2";
			this.toolStripButton2.Size = new System.Drawing.Size(28, 28);
			this.toolStripButton2.Text = "tbbtnStop";
			this.toolStripButton2.ToolTipText = "Stop Poller";
			this.toolStripButton2.Visible = false;
			this.toolStripButton2.Click += new System.EventHandler(this.toolStripButton2_Click);
			// 
			// dgData
			// 
			this.dgData.AllowUserToAddRows = false;
			this.dgData.AllowUserToDeleteRows = false;
			this.dgData.AllowUserToResizeRows = false;
			this.dgData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.dgData.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.dgData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgData.Location = new System.Drawing.Point(8, 189);
			this.dgData.Name = "dgData";
			this.dgData.ReadOnly = true;
			this.dgData.Size = new System.Drawing.Size(764, 203);
			this.dgData.TabIndex = 19;
			// 
			// txtShares3
			// 
			this.txtShares3.Location = new System.Drawing.Point(260, 109);
			this.txtShares3.Name = "txtShares3";
			this.txtShares3.Size = new System.Drawing.Size(42, 20);
			this.txtShares3.TabIndex = 2;
			this.txtShares3.Text = "0";
			// 
			// txtShares2
			// 
			this.txtShares2.Location = new System.Drawing.Point(212, 109);
			this.txtShares2.Name = "txtShares2";
			this.txtShares2.Size = new System.Drawing.Size(42, 20);
			this.txtShares2.TabIndex = 2;
			this.txtShares2.Text = "0";
			// 
			// txtShares1
			// 
			this.txtShares1.Location = new System.Drawing.Point(164, 109);
			this.txtShares1.Name = "txtShares1";
			this.txtShares1.Size = new System.Drawing.Size(42, 20);
			this.txtShares1.TabIndex = 2;
			this.txtShares1.Text = "0";
			// 
			// txtOp3
			// 
			this.txtOp3.Location = new System.Drawing.Point(261, 83);
			this.txtOp3.Name = "txtOp3";
			this.txtOp3.Size = new System.Drawing.Size(42, 20);
			this.txtOp3.TabIndex = 1;
			this.txtOp3.Text = "0";
			// 
			// txtOp2
			// 
			this.txtOp2.Location = new System.Drawing.Point(213, 83);
			this.txtOp2.Name = "txtOp2";
			this.txtOp2.Size = new System.Drawing.Size(42, 20);
			this.txtOp2.TabIndex = 1;
			this.txtOp2.Text = "0";
			// 
			// txtOp1
			// 
			this.txtOp1.Location = new System.Drawing.Point(165, 83);
			this.txtOp1.Name = "txtOp1";
			this.txtOp1.Size = new System.Drawing.Size(42, 20);
			this.txtOp1.TabIndex = 1;
			this.txtOp1.Text = "0";
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsStatusLabel});
			this.statusStrip1.Location = new System.Drawing.Point(0, 396);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(784, 22);
			this.statusStrip1.TabIndex = 21;
			this.statusStrip1.Text = "statusStrip1";
			// 
			// tsStatusLabel
			// 
			this.tsStatusLabel.Name = "tsStatusLabel";
			this.tsStatusLabel.Size = new System.Drawing.Size(0, 17);
			// 
			// menuStrip1
			// 
			this.menuStrip1.BackColor = System.Drawing.Color.Transparent;
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFile,
            this.mnuHelp});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(784, 24);
			this.menuStrip1.TabIndex = 22;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// mnuFile
			// 
			this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFileExit});
			this.mnuFile.Name = "mnuFile";
			this.mnuFile.Size = new System.Drawing.Size(37, 20);
			this.mnuFile.Text = "File";
			// 
			// mnuFileExit
			// 
			this.mnuFileExit.Name = "mnuFileExit";
			this.mnuFileExit.Size = new System.Drawing.Size(92, 22);
			this.mnuFileExit.Text = "Exit";
			this.mnuFileExit.Click += new System.EventHandler(this.mnuFileExit_Click);
			// 
			// mnuHelp
			// 
			this.mnuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuHelpAbout});
			this.mnuHelp.Name = "mnuHelp";
			this.mnuHelp.Size = new System.Drawing.Size(44, 20);
			this.mnuHelp.Text = "Help";
			// 
			// mnuHelpAbout
			// 
			this.mnuHelpAbout.Name = "mnuHelpAbout";
			this.mnuHelpAbout.Size = new System.Drawing.Size(107, 22);
			this.mnuHelpAbout.Text = "About";
			this.mnuHelpAbout.Click += new System.EventHandler(this.mnuHelpAbout_Click);
			// 
			// printDialog1
			// 
			this.printDialog1.UseEXDialog = true;
			// 
			// Graph1
			// 
			this.Graph1.BackColor = System.Drawing.Color.WhiteSmoke;
			this.Graph1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Graph1.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.Graph1.Location = new System.Drawing.Point(328, 84);
			this.Graph1.Name = "Graph1";
			this.Graph1.Size = new System.Drawing.Size(395, 96);
			this.Graph1.TabIndex = 23;
			this.Graph1.XtraAutoScale = true;
			this.Graph1.XtraClassicLabels = true;
			this.Graph1.XtraLabelX = "Interval";
			this.Graph1.XtraLabelY = "$";
			this.Graph1.XtraLogX = false;
			this.Graph1.XtraLogY = false;
			this.Graph1.XtraMinLeftMargin = 0;
			this.Graph1.XtraSelectPoint = true;
			this.Graph1.XtraShowGrid = true;
			this.Graph1.XtraShowLegend = false;
			this.Graph1.XtraTitle = "";
			this.Graph1.XtraUpdateCursor = true;
			this.Graph1.XtraXdigits = 0;
			this.Graph1.XtraXmax = ((float)(0));
			this.Graph1.XtraXmin = ((float)(0));
			this.Graph1.XtraXstep = ((float)(0));
			this.Graph1.XtraYdigits = 0;
			this.Graph1.XtraYmax = ((float)(0));
			this.Graph1.XtraYmin = ((float)(0));
			this.Graph1.XtraYstep = ((float)(0));
			// 
			// tmrGraph
			// 
			this.tmrGraph.Interval = 120000;
			this.tmrGraph.Tick += new System.EventHandler(this.tmrGraph_Tick);
			// 
			// frmMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(784, 418);
			this.Controls.Add(this.Graph1);
			this.Controls.Add(this.txtOp3);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.txtOp0);
			this.Controls.Add(this.txtOp1);
			this.Controls.Add(this.lblProfit);
			this.Controls.Add(this.txtOp2);
			this.Controls.Add(this.lblMarketPrice);
			this.Controls.Add(this.lblOptionPrice);
			this.Controls.Add(this.dgData);
			this.Controls.Add(this.picPolling);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.toolStrip1);
			this.Controls.Add(this.menuStrip1);
			this.Controls.Add(this.lblAlertPrice);
			this.Controls.Add(this.txtAlertPrice);
			this.Controls.Add(this.lblTaxRate);
			this.Controls.Add(this.txtTaxRate);
			this.Controls.Add(this.lblNumShares);
			this.Controls.Add(this.txtShares3);
			this.Controls.Add(this.txtShares2);
			this.Controls.Add(this.txtShares1);
			this.Controls.Add(this.txtShares0);
			this.Controls.Add(this.lblTicker);
			this.Controls.Add(this.txtTicker);
			this.Controls.Add(this.numUpDown);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MainMenuStrip = this.menuStrip1;
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(800, 600);
			this.MinimumSize = new System.Drawing.Size(563, 402);
			this.Name = "frmMain";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "Option Tracker";
			this.Load += new System.EventHandler(this.frmMain_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picPolling)).EndInit();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgData)).EndInit();
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void cmdGetQuote_Click(object sender, System.EventArgs e)
		{
		}
		
		/// <summary>
		/// Fetches one quote and rebuilds the grid with one row per lot for the current mode. It
		/// then updates the price label, the title, the total and the alert. It returns 1 on
		/// success and 0 when the ticker or any later step fails. On 0 the poller is switched off
		/// and neither timer runs.
		/// </summary>
		private int ProcessQuote()
		{
			Regex rx = new Regex(","); 
			Ticker f = new Ticker();

			float fOptionPrice = 0; 				
			float fMktPrice = 0;
			float fAlertPrice = 0;
			float fTotal = 0;

			float fGross = 0;
			float fInitVal = 0;
			float fProfit = 0;
			float fMktValue = 0;
			float fTax = 0;
			float fEqValue = 0;
	

			string sUIOPrice = "";
			string sUIShares = "";
			string sUIMktVal = "";
			string sUIProfit = "";
			string sUIGross = "";

			string sUIInitval = "";
			string sUITax = "";
			string sUIEquity = "";

			string[] sInStr;
			string[] sTmpArr;


			// An unparsable alert price clears the box and counts as 0; with the box empty, the
			// alert check below is skipped.
			if (txtAlertPrice.Text.Trim().Length > 0) 
			{
				try 
				{
					fAlertPrice	= System.Convert.ToSingle(txtAlertPrice.Text.Trim());
				}
				catch 
				{
					MessageBox.Show("Please make sure that the Alert price is a valid number");
					txtAlertPrice.Text = "";
					fAlertPrice	= 0;
				}
			}

			// The grid is rebuilt before the fetch, so a failed fetch leaves only the headers.
			initGrid();
			try
			{
				// The reply is split on commas and field 1 must parse as the price; otherwise the
				// ticker is reported invalid and polling stops.
				string sQuote = f.GetQuote(txtTicker.Text.ToUpper());

				/// check validity of ticker
				sInStr = rx.Split(sQuote);		
							
				try
				{
					fMktPrice = System.Convert.ToSingle(sInStr[1]);
				}							
				catch
				{									
					MessageBox.Show("Invalid entry for Ticker");																			
					rx = null; 
					PollerOff();
					return 0;
				}
			
				/// remove controlTable contents				
				
				try
				{
					// Any exception from RemoveAt, as on a grid with no rows, is swallowed so the
					// fetch goes on.
					for( int k = 0; k <= 4; k++ )
					{
						dgData.Rows.RemoveAt(k);							
					}					
				}
				catch
				{					
				}

				/// retrieve controls for purchase price and shares 													
				for (int i = 0; i <= 4-1 ; i++)
				{					
					/// check validity of options price					
					try
					{
						// Lots are found by control name, txtOp0 to txtOp3 and txtShares0 to
						// txtShares3, so those names must not change. A bad price is reset to "0"
						// and the lot is still computed with price 0.
						fOptionPrice = System.Convert.ToSingle(this.Controls["txtOp" + i.ToString()].Text);
					}
					catch (System.SystemException x)
					{
						
						MessageBox.Show("Invalid entry for Option/Purchase Price for lot # " + (i+1).ToString() 
							+ " ; " + x.Message);	
						this.Controls["txtOp" + i.ToString()].Text = "0";
						fOptionPrice = 0;

					}
					
					/// check validity of num shares
					try
					{
						// Only validates; a bad count is reset to "0" so that each case, which
						// parses the box text again, reads a number.
						System.Convert.ToSingle(this.Controls["txtShares" + i.ToString()].Text);
					}
					catch (System.SystemException x)
					{
						
						MessageBox.Show("Invalid entry for number of shares for lot # " + (i+1).ToString() 
							+ " ; " + x.Message);	
						this.Controls["txtShares" + i.ToString()].Text = "0";

					}

					// Each case adds exactly one row, so row i belongs to lot i and the Cells[3]
					// colouring below hits that lot.
					switch(sSetMode)
					{

						case "S":	// Calc-ing security

							// Example: price 10, purchase 8, 100 shares, tax 15: gross 1000,
							// initial 800, gain 200, tax 30, return 1000 - 30 = 970, added to the
							// total.
							fGross  = fMktPrice * System.Convert.ToSingle(this.Controls["txtShares" + i.ToString()].Text);
							fInitVal = fOptionPrice * System.Convert.ToSingle(this.Controls["txtShares" + i.ToString()].Text);

							fMktValue		= fGross;
							fProfit			= fGross - fInitVal;

							// Tax is charged only on a gain; a loss gives zero tax.
							if (fProfit > 0)
							{
								fTax			= fProfit * (System.Convert.ToSingle(txtTaxRate.Text) / 100);
							}
							else
							{
								fTax			= 0;
							}
							
							fEqValue    = fMktValue - fTax;
						
							sUIOPrice	= "$" + fOptionPrice.ToString("#,##0.00");
							sUIInitval	= "$" + fInitVal.ToString("#,##0.00");

							sUIShares	= this.Controls["txtShares" + i.ToString()].Text;

							sUIMktVal	= "$" + fGross.ToString("#,##0.00");
							sUIGross	= "$" + fProfit.ToString("#,##0.00");
							sUIEquity	= "$" + fMktValue.ToString("#,##0.00");
							sUITax		= "$" + fTax.ToString("#,##0.00");
							sUIProfit	= "$" + fEqValue.ToString("#,##0.00");
							
							fTotal += fEqValue;


							sTmpArr = new string[]{ sUIOPrice 
													  , sUIShares
													  , sUIInitval
													  , sUIGross
													  , sUIEquity
													  , sUITax
													  , sUIProfit};

							dgData.Rows.Add(sTmpArr);
						
							// Cell 3 holds the gain or loss and turns red when it is negative.
							if (fProfit < 0)
							{
								dgData.Rows[i].Cells[3].Style.ForeColor = System.Drawing.Color.Red;
							}
						
							break;
						case "EO":	// Calc-ing Equity Option
						
							// The count is scaled by 100 here. Example: price 12, option 2, count
							// 1, tax 15: gross 1200, cost 200, value 1000, tax 150, return 850.
							fGross  = fMktPrice * System.Convert.ToSingle(this.Controls["txtShares" + i.ToString()].Text) * 100;
							fInitVal = fOptionPrice * System.Convert.ToSingle(this.Controls["txtShares" + i.ToString()].Text) * 100;

							fMktValue		= fGross - fInitVal;
							fTax			= fMktValue * (System.Convert.ToSingle(txtTaxRate.Text) / 100);
							fEqValue		= fMktValue - fTax;
							
							sUIOPrice = "$" + fOptionPrice.ToString("#,##0.00");
							sUIInitval = "$" + fInitVal.ToString("#,##0.00");
							
							// A negative spread is floored to zero with no tax or return, so it
							// adds nothing to the total.
							if (fMktValue < 0)
							{
								fEqValue = 0;
								fTax	   = 0;
							}
							
							if (fMktValue < 0)
							{
								fMktValue = 0;
								fEqValue = 0;
								fTax	   = 0;
							}							
							else
							{
								fEqValue = fMktValue - fTax;
							}

							sUIShares	= this.Controls["txtShares" + i.ToString()].Text;			
							sUIGross	= "$" + fGross.ToString("#,##0.00");
							sUIProfit	= "$" + fInitVal.ToString("#,##0.00");

							sUIMktVal	= "$" + fMktValue.ToString("#,##0.00");
							sUITax		= "$" + fTax.ToString("#,##0.00");
							sUIEquity	= "$" + fEqValue.ToString("#,##0.00");
							
							fTotal += fEqValue;

							sTmpArr = new string[] {sUIOPrice 
													  ,sUIShares
													  ,sUIGross
													  ,sUIInitval
													  ,sUIMktVal
													  ,sUITax
													  ,sUIEquity};

							dgData.Rows.Add(sTmpArr);

							// Red marks a floored spread, and also one of exactly zero.
							if (fMktValue == 0)
							{
								dgData.Rows[i].Cells[3].Style.ForeColor = System.Drawing.Color.Red;
							}
							break;

						case "SO":	// Calc-ing Stock Option
							// Same as EO without the 100 factor. Example: price 30, option 20, 100
							// shares, tax 15: value 3000, cost 2000, gross 1000, tax 150, return
							// 850.
							fGross  = fMktPrice * System.Convert.ToSingle(this.Controls["txtShares" + i.ToString()].Text);
							fInitVal = fOptionPrice * System.Convert.ToSingle(this.Controls["txtShares" + i.ToString()].Text);

							fMktValue		= fGross - fInitVal;
							fTax			= fMktValue * (System.Convert.ToSingle(txtTaxRate.Text) / 100);							

							fEqValue		= fMktValue - fTax;

							sUIOPrice = "$" + fOptionPrice.ToString("#,##0.00");
							sUIInitval = "$" + fInitVal.ToString("#,##0.00");

							if (fMktValue < 0)
							{
								fMktValue = 0;
								fEqValue = 0;
								fTax	   = 0;
							}							
							else
							{
								fEqValue = fMktValue - fTax;
							}

							sUIShares	= this.Controls["txtShares" + i.ToString()].Text;

							sUIMktVal	= "$" + fGross.ToString("#,##0.00");
							sUIGross	= "$" + fProfit.ToString("#,##0.00");
							sUIEquity	= "$" + fMktValue.ToString("#,##0.00");
							sUITax		= "$" + fTax.ToString("#,##0.00");
							sUIProfit	= "$" + fEqValue.ToString("#,##0.00");
							fTotal += fEqValue;


							sTmpArr = new string[]{ sUIOPrice 
													  , sUIShares
													  , sUIMktVal
													  , sUIInitval
													  , sUIEquity
													  , sUITax
													  , sUIProfit};

							dgData.Rows.Add(sTmpArr);
						
							if (fMktValue == 0)
							{
								dgData.Rows[i].Cells[3].Style.ForeColor = System.Drawing.Color.Red;
							}
						
							break;

						// An unknown mode adds no row for the lot.
						default:

							break;
							
					}

				}
				
				dgData.Show();

				// Compares against the price still shown from the previous fetch, or the
				// designer's "0" on the first: green when equal or higher, salmon when lower. It
				// must run before the label text is replaced.
				if (System.Convert.ToSingle(lblMarketPrice.Text) <= fMktPrice) 
				{
					lblMarketPrice.BackColor = System.Drawing.Color.LightGreen;
				}
				else
				{
					lblMarketPrice.BackColor = System.Drawing.Color.LightSalmon;
				}

				lblMarketPrice.Text = fMktPrice.ToString("#,##0.00");
				this.Text = txtTicker.Text.ToUpper() + " : "+ fMktPrice.ToString("#,##0.00");					
				
				lblProfit.Text  = "$" + fTotal.ToString("#,##0.00");
				
				// Fires when the price reaches or passes the alert price, at most once until the
				// poller is started again.
				if (!bAlertSent & txtAlertPrice.Text.Trim().Length > 0) 
				{
					if (fMktPrice >= fAlertPrice) 
					{
						bAlertSent = true;
						Console.WriteLine("\a");
						MessageBox.Show("Stock Alert: " + txtTicker.Text.Trim() + " is at $" + fMktPrice + " per share");														
					}
				}
			}
			catch (System.SystemException x)
			{
				MessageBox.Show("Polling stopped ; " + x.Message);
				rx = null;											
				f = null;
				PollerOff();
				return 0;
			}		
			// Both timers restart only after a successful fetch.
			timer1.Enabled = true;
			tmrGraph.Enabled = true;
			rx = null;																
			f = null;
			sInStr = null;


			#region Graph
			fGraphMarketPrice = fMktPrice;
			// The first success after start, or after the chart wraps to 0, plots at once; later
			// points come from tmrGraph every 120000 ms.
			if (fTickCount == 0)
			{

				UpdateTickerChart();

			}
			#endregion Graph


			return 1;
		}

		/// <summary>
		/// Advances x by 0.1 for each point and plots the last fetched price. The series is cleared
		/// and x restarts once the count reaches 100.
		/// </summary>
		private void UpdateTickerChart()
		{
			// The first point lands at x = 0.1; float sums of 0.1 drift, so the wrap comes near
			// the thousandth point, not on an exact step.
			fTickCount += 0.1f;
			if (fTickCount >= 100)
			{
				Graph1.ClearGraph (0);
				fTickCount = 0;
			}
			Graph1.AddValue(0,fTickCount,fGraphMarketPrice);
			Graph1.ForeColor = Color.Black;
			Graph1.DrawAll();			
			Application.DoEvents();
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// Stopped during the fetch so a slow reply cannot overlap the next tick; the White
			// background lets ProcessQuote's green or salmon show only this fetch's move.
			timer1.Enabled = false;
			lblMarketPrice.BackColor = System.Drawing.Color.White;
			int x = ProcessQuote();
			if ( x == 1)
			{
				timer1.Enabled = true;
			}			
			Application.DoEvents();
		}

		private void toolStripButton1_Click(object sender, System.EventArgs e)
		{
			// The mode menu and interval box are hidden while polling, so neither can change
			// mid-run.
			toolStripButton1.Visible = false;
			toolStripButton2.Visible = true;
			tbbtnSecType.Visible = false; ;
			// numUpDown ranges from 5 to 60, so the timer1 interval runs from 5000 to 60000 ms.
			timer1.Interval = System.Convert.ToInt32(numUpDown.Value) * 1000;  ;
			numUpDown.Visible = false;
			bAlertSent = false;
			// Settings are saved before the first fetch, so they persist even if that fetch fails.
			SaveData();
			picPolling.Visible = true;
			Application.DoEvents();

			objTicker = new Ticker();
			ProcessQuote();		
		}

		private void toolStripButton2_Click(object sender, System.EventArgs e)
		{
			PollerOff();
		}

		/// <summary>
		/// Undoes the start button's changes and stops both timers, making the mode menu and
		/// interval box usable again.
		/// </summary>
		private void PollerOff()
		{
			toolStripButton2.Visible = false;
			tbbtnSecType.Visible = true; ;
			timer1.Enabled = false;
			tmrGraph.Enabled = false;
			this.Text = "Quote Tracker";
			toolStripButton1.Visible = true;
			numUpDown.Visible = true;
			picPolling.Visible = false;
		}

		private void tbbtnSecType_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// Item Tags hold the mode codes "S", "SO" and "EO". Labels change at once; the grid
			// follows on the next ProcessQuote.
			SetMode (e.ClickedItem.Tag.ToString().Trim());			
			Application.DoEvents();
		}


		/// <summary>
		/// Any code other than the three cases leaves sSetMode and the menu checks unchanged.
		/// </summary>
		private void SetMode(string sMode)
		{
			switch (sMode)
			{
				case "S":
					tsmenuSec.Checked = true;
					lblOptionPrice.Text = "Purchase Price";
					lblNumShares.Text = "Number of Shares";
					tsmenuEqOption.Checked = false;
					tsmenuStockOption.Checked = false;
					tsStatusLabel.Text = "Security Mode";
					sSetMode = sMode;
					break;
				case "EO":
					tsmenuEqOption.Checked = true;
					lblOptionPrice.Text = "Option Price";
					lblNumShares.Text = "Number of Contracts";
					tsmenuSec.Checked = false;
					tsmenuStockOption.Checked = false;
					tsStatusLabel.Text = "Equity Option Mode";
					sSetMode = sMode;
					break;
				case "SO":
					tsmenuStockOption.Checked = true;
					lblOptionPrice.Text = "Option Price";
					lblNumShares.Text = "Number of Shares";
					tsmenuEqOption.Checked = false;
					tsmenuSec.Checked = false;
					tsStatusLabel.Text = "Stock Option Mode";
					sSetMode = sMode;
					break;
			}
		}

		private void frmMain_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
		  // Every way of closing the form stops the timers and saves settings here.
		  ExitApp();	 
		}

		private void mnuFileExit_Click(object sender, System.EventArgs e)
		{
			// Application.Exit raises FormClosing, so settings are still saved through ExitApp.
			Application.Exit();
		}
		
		private void ExitApp()
		{
			timer1.Enabled = false;
			tmrGraph.Enabled = false;
			SaveData();
			objTicker = null;
		}

		private void mnuHelpAbout_Click(object sender, System.EventArgs e)
		{
			Form.ActiveForm.Show();
			// Each click opens a new non-modal About window kept on top.
			frmAbout f = new frmAbout();
			f.TopMost = true;
			f.Show();
			f = null;
		}

		private void Chart1_Load(object sender, System.EventArgs e)
		{
			
		}

		private void frmMain_Load(object sender, System.EventArgs e)
		{
			// Adds the chart series that UpdateTickerChart plots to, named with the ticker
			// InitData loaded in the constructor; later ticker edits do not rename it.
			Graph1.AddGraph (txtTicker.Text, System.Drawing.Drawing2D.DashStyle.Solid, System.Drawing.Color.Blue, 1, false);						
		}

		private void tmrGraph_Tick(object sender, System.EventArgs e)
		{
			// Replots the price stored by the last successful ProcessQuote, so the chart grows
			// between fetches even when the price is unchanged.
			UpdateTickerChart();
		}

	}
}
