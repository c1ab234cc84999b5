using System;
using System.Security;

namespace QUAREFEN.Funkspiel.Common
{
	/// <summary>
	/// The exception that is thrown when a Teamspeak operation failed.
	/// </summary>
	public class TeamspeakException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TeamspeakException" /> class.
		/// </summary>
		public TeamspeakException()
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="TeamspeakException" /> class with the message of the error.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		public TeamspeakException(string message)
			: base(message)
		{ }
	}
}
