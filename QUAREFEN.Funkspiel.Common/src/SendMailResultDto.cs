using System.Runtime.Serialization;

namespace QUAREFEN.Funkspiel.Common
{
	/// <summary>
	/// Contains the result of sending response mail.
	/// </summary>
	[DataContract]
	public class SendMailResultDto
	{
		/// <summary>
		/// Gets a value indicating whether sending the emails was succesful.
		/// </summary>
		[DataMember]
		public bool Success { get; private set; }

		/// <summary>
		/// Gets the error occured when sending the emails, otherwise <c>SendMailError.None</c>.
		/// </summary>
		[DataMember]
		public SendMailError Error { get; private set; }

		/// <summary>
		/// Gets the hint of the error, otherwise <c>null</c>.
		/// </summary>
		[DataMember]
		public string Hint { get; private set; }

		/// <summary>
		/// Private, so instances come only from Succeded and Failed, which keep Success and Error
		/// paired. Both factories pass every argument, so the defaults are never used.
		/// </summary>
		private SendMailResultDto(bool success = true, SendMailError error = SendMailError.None, string hint = null)
		{
			this.Success = success;
			this.Error = error;
			this.Hint = hint;
		}

		/// <summary>
		/// Creates a new <c>SendMailResultDto</c> instance with <c>Succeeded = true</c> and <c>Error = SendMailError.None</c>.
		/// </summary>
		/// <returns>The created <c>SendMailResultDto</c> instance.</returns>
		public static SendMailResultDto Succeded()
		{
			return new SendMailResultDto(true, SendMailError.None, null);
		}

		/// <summary>
		/// Creates a new instance of the <c>SendMailResultDto</c> class with <c>Succeded = false</c>.
		/// </summary>
		/// <param name="error">The error occured when sending the emails.</param>
		/// <param name="hint">The hint of the error.</param>
		/// <returns>The created <c>SendMailResultDto</c> instance.</returns>
		public static SendMailResultDto Failed(SendMailError error, string hint = null)
		{
			// Success is false even when error is SendMailError.None; a missing hint stays null.
			return new SendMailResultDto(false, error, hint);
		}
	}
}
