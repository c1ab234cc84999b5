using System.Text.RegularExpressions;

namespace QUAREFEN.Funkspiel.Common
{
	/// <summary>
	/// Gets thrown when the current IP got banned by the server for flooding.
	/// </summary>
	public class TeamspeakBannedException : TeamspeakException
	{
		/// <summary>
		/// Gets the time in seconds, the ban is in place.
		/// </summary>
		public int Seconds { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="TeamspeakBannedException"/> class.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		public TeamspeakBannedException(string message)
			: base(message)
		{
			var regEx = new Regex(@"[^\d]*(?<seconds>\d*).*");
			var match = regEx.Match(message);

			Seconds = int.Parse(match.Groups["seconds"].Value);
		}
	}
}
