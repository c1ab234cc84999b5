using System.Runtime.Serialization;

namespace QUAREFEN.Funkspiel.Common
{
	/// <summary>
	/// Contains the result of the alert code validation.
	/// </summary>
	[DataContract]
	public class CheckCodeResultDto
	{
		/// <summary>
		/// Gets a value indicating whether validation of alert code was succesful.
		/// </summary>
		[DataMember]
		public bool Success { get; private set; }

		/// <summary>
		/// Gets the error occured while validation the alert code, otherwise <c>CheckCodeError.None</c>.
		/// </summary>
		[DataMember]
		public CheckCodeError Error { get; private set; }

		/// <summary>
		/// Gets the hint of the error, otherwise <c>null</c>.
		/// </summary>
		[DataMember]
		public string Hint { get; private set; }

		/// <summary>
		/// Private, so instances come only from Succeded and Failed, which keep Success and Error
		/// paired. Both factories pass every argument, so the defaults are never used.
		/// </summary>
		private CheckCodeResultDto(bool success = true, CheckCodeError error = CheckCodeError.None, string hint = null)
		{
			this.Success = success;
			this.Error = error;
			this.Hint = hint;
		}

		/// <summary>
		/// Creates a new instance of the <c>CheckCodeResultDto</c> class with <c>Success = true</c> and <c>Error = CheckCodeError.None</c>.
		/// </summary>
		/// <returns>The created <c>CheckCodeResultDto</c> instance.</returns>
		public static CheckCodeResultDto Succeded()
		{
			return new CheckCodeResultDto(true, CheckCodeError.None, null);
		}

		/// <summary>
		/// Creates a new instance of the <c>CheckCodeResultDto</c> with <c>Success = false</c>.
		/// </summary>
		/// <param name="error">The error occured while validation the alert code.</param>
		/// <param name="hint">The hint of the error.</param>
		/// <returns>The created <c>CheckCodeResultDto</c> instance.</returns>
		public static CheckCodeResultDto Failed(CheckCodeError error, string hint = null)
		{
			// Success is false even when error is CheckCodeError.None; a missing hint stays null.
			return new CheckCodeResultDto(false, error, hint);
		}
	}
}
