using System.Net.Sockets;

namespace QUAREFEN.Funkspiel.Common
{
	/// <summary>
	/// Helpful common methods.
	/// </summary>
	public static class CommonHelper
	{
		/// <summary>
		/// Gets or sets a value indicating whether [is on server].
		/// </summary>
		/// <value><c>true</c> if [is on server]; otherwise, <c>false</c>.</value>
		public static bool IsOnServer { get; set; }
	}
}
