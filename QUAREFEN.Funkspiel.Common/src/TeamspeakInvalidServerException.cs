namespace QUAREFEN.Funkspiel.Common
{
	/// <summary>
	/// Gets thrown when connecting or disconnecting fails because of an invalid server.
	/// </summary>
	public class TeamspeakInvalidServerException : TeamspeakException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TeamspeakInvalidServerException"/> class.
		/// </summary>
		public TeamspeakInvalidServerException()
		{ }
	}
}
