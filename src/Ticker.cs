#region
using System;
using System.Configuration;
using System.Net;
#endregion

namespace Fennoto
{
	/// <summary>
	/// Fetches quotes over HTTP from the QuoteUrl setting of the program's configuration file.
	/// </summary>
	public class Ticker
	{
		/// <summary>
		/// Returns the reply for one symbol as text: comma-separated fields, the market price
		/// second. Errors are left to the caller.
		/// </summary>
		public string GetQuote(string sSymbol)
		{
			using (WebClient wc = new WebClient())
			{
				return wc.DownloadString(String.Format(ConfigurationManager.AppSettings["QuoteUrl"], Uri.EscapeDataString(sSymbol)));
			}
		}
	}
}
