// Stand-in for the quote service that Option Tracker's Ticker asks, which can't be had here.
// Usage: QuoteServer.exe PRICESFILE PORT. It answers http://localhost:PORT/quote?s=SYMBOL with
// one line "SYMBOL",PRICE, the price read from PRICESFILE (lines SYMBOL,PRICE) at each request,
// or "SYMBOL",N/A for a symbol the file does not hold.
#region
using System;
using System.IO;
using System.Net;
using System.Text;
#endregion

namespace QuoteServer
{
	class Program
	{
		static void Main(string[] args)
		{
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://localhost:" + args[1] + "/");
			listener.Start();
			Console.WriteLine("Quotes from " + args[0] + " on port " + args[1]);
			while (true)
			{
				HttpListenerContext ctx = listener.GetContext();
				string sSymbol = ("" + ctx.Request.QueryString["s"]).Trim().ToUpper();
				string sPrice = "N/A";
				foreach (string sLine in File.ReadAllLines(args[0]))
				{
					string[] aField = sLine.Split(',');
					if (aField.Length > 1 && aField[0].Trim().ToUpper() == sSymbol) sPrice = aField[1].Trim();
				}
				byte[] aReply = Encoding.ASCII.GetBytes("\"" + sSymbol + "\"," + sPrice + "\r\n");
				ctx.Response.ContentType = "text/plain";
				ctx.Response.OutputStream.Write(aReply, 0, aReply.Length);
				ctx.Response.Close();
			}
		}
	}
}
