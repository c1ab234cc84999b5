namespace QUAREFEN.Funkspiel.Common
{
	/// <summary>
	/// Gets thrown when adding or removing a user from a channel fails because the user does not exist.
	/// </summary>
	public class TeamspeakInvalidUserException : TeamspeakException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TeamspeakInvalidUserException"/> class.
		/// </summary>
		public TeamspeakInvalidUserException()
		{ }
	}
}
