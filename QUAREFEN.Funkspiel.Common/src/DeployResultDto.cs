using System.Runtime.Serialization;

namespace QUAREFEN.Funkspiel.Common
{
	/// <summary>
	/// Contains the result of a loop deployment.
	/// </summary>
	[DataContract]
	public class DeployResultDto
	{
		/// <summary>
		/// Gets a value indicating whether deployment was succesful.
		/// </summary>
		[DataMember]
		public bool Success { get; private set; }

		/// <summary>
		/// Gets the error occured during deployment, otherwise <c>DeployError.None</c>.
		/// </summary>
		[DataMember]
		public DeployError Error { get; private set; }

		/// <summary>
		/// Gets the link to the loop, otherwise <c>null</c>.
		/// </summary>
		[DataMember]
		public string Link { get; private set; }

		/// <summary>
		/// Gets the password to is hte link, otherwise <c>null</c>.
		/// </summary>
		[DataMember]
		public string Password { get; private set; }

		/// <summary>
		/// Gets the hint to the error, otherwise <c>null</c>.
		/// </summary>
		[DataMember]
		public string Hint { get; private set; }

		/// <summary>
		/// Private, so results come only from Succeded and Failed.
		/// </summary>
		private DeployResultDto(bool success = true, DeployError error = DeployError.None, string hint = null)
		{
			this.Success = success;
			this.Error = error;
			this.Hint = hint;
		}

		/// <summary>
		/// Link and Password are set only on success; a successful result always has a null Hint.
		/// </summary>
		private DeployResultDto(string link, string password)
			: this(true, DeployError.None)
		{
			Link = link;
			Password = password;
		}

		/// <summary>
		/// Creates a new instance of the <c>Funkspiel.Common.DeployResultDto</c> class for successful deployment.
		/// </summary>
		/// <param name="link">The link of the loop.</param>
		/// <param name="password">The password of the link.</param>
		/// <returns>The created <c>DeployResultDto</c> instance.</returns>
		public static DeployResultDto Succeded(string link, string password)
		{
			return new DeployResultDto(link, password);
		}

		/// <summary>
		/// Creates a new instance of the <c>Funkspiel.Common.DeployResultDto</c> class with <c>Succeded = false/</c>
		/// </summary>
		/// <param name="error">The error occured during deployment.</param>
		/// <param name="hint">The hint to the error.</param>
		/// <returns>The created <c>Funkspiel.Common.DeployResultDto</c> instance.</returns>
		public static DeployResultDto Failed(DeployError error, string hint = null)
		{
			// Link and Password stay null. Success is false even when error is DeployError.None.
			return new DeployResultDto(false, error, hint);
		}
	}
}
