using System;

namespace QUAREFEN.Funkspiel.Common
{
	/// <summary>
	/// Exception thrown when the client does not have sufficient permission to aquire the requested value.
	/// </summary>
	public class TeamspeakInsufficientPermissionException : TeamspeakException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TeamspeakInsufficientPermissionException"/> class.
		/// </summary>
		public TeamspeakInsufficientPermissionException()
		{ }
	}
}
