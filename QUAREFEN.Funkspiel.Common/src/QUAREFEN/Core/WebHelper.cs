using System.Net;
using System.Text;

namespace QUAREFEN.Core
{
	/// <summary>
	/// Helper for web requests.
	/// </summary>
	public static class WebHelper
	{
		/// <summary>
		/// Downloads the text at the given address, read as UTF-8.
		/// </summary>
		/// <param name="url">The address.</param>
		/// <returns>The text.</returns>
		public static string DownloadString(string url)
		{
			using (WebClient client = new WebClient())
			{
				client.Encoding = Encoding.UTF8;
				return client.DownloadString(url);
			}
		}
	}
}
