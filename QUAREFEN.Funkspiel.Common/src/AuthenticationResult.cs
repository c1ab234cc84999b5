using System.Runtime.Serialization;
using QUAREFEN.UpdateSystem;

namespace QUAREFEN.Funkspiel.Common
{
	/// <summary>
	/// Contains the result of a login attempt.
	/// </summary>
	[DataContract]
	public class AuthenticationResult
	{
		/// <summary>
		/// Gets the result type.
		/// </summary>
		[DataMember]
		public AuthenticationResultType Type { get; private set; }

		/// <summary>
		/// Gets the user.
		/// </summary>
		[DataMember]
		public User User { get; private set; }

		/// <summary>
		/// Gets a value indicating whether the user has a premium installation.
		/// </summary>
		[DataMember]
		public bool IsPremium { get; private set; }

		/// <summary>
		/// Set only by the success constructor; null for every other result type.
		/// </summary>
		[DataMember]
		public string PackageInfo { get; private set; }

		/// <summary>
		/// Gets the amount of seconds the user is banned from the teamspeak server.
		/// </summary>
		[DataMember]
		public int BannedTime { get; private set; }

		/// <summary>
		/// Gets the client's version.
		/// </summary>
		[DataMember]
		public VersionInfo Version { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="AuthenticationResult"/> class with the AuthenticationResultType set to Failed.
		/// </summary>
		public AuthenticationResult()
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="AuthenticationResult"/> class with the AuthenticationResultType set to Banned.
		/// </summary>
		/// <param name="bannedTime">The amount of time in seconds the user is banned.</param>
		public AuthenticationResult(int bannedTime)
		{
			// User, IsPremium, PackageInfo and Version keep their defaults, so a banned result
			// carries only the number of seconds.
			Type = AuthenticationResultType.Banned;
			BannedTime = bannedTime;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AuthenticationResult"/> class with the AuthenticationResultType set to Success.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="isPremium">if set to <c>true</c> the user has a premium installation.</param>
		/// <param name="packageInfo">The package information.</param>
		public AuthenticationResult(User user, bool isPremium, string packageInfo)
		{
			// BannedTime stays 0 and Version stays null on success.
			Type = AuthenticationResultType.Success;
			User = user;
			IsPremium = isPremium;
			PackageInfo = packageInfo;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AuthenticationResult"/> class with the AuthenticationResultType set to OldVersion.
		/// </summary>
		/// <param name="versionInfo">The version.</param>
		public AuthenticationResult(VersionInfo versionInfo)
		{
			// User stays null here, so callers check Type before reading User.
			Type = AuthenticationResultType.OldVersion;
			Version = versionInfo;
		}
	}
}
