using System.Runtime.Serialization;

namespace QUAREFEN.Funkspiel.Common
{
	/// <summary>
	/// Contains the result of the name validation.
	/// </summary>
	[DataContract]
	public class CheckNameResultDto
	{
		/// <summary>
		/// Gets a value indicating whether validation of name was succesful.
		/// </summary>
		[DataMember]
		public bool Success { get; private set; }

		/// <summary>
		/// Gets the error occured while validation the name, otherwise <c>CheckNameError.None</c>.
		/// </summary>
		[DataMember]
		public CheckNameError Error { get; private set; }

		/// <summary>
		/// Gets the hint of the error, otherwise <c>null</c>.
		/// </summary>
		[DataMember]
		public string Hint { get; private set; }

		/// <summary>
		/// Private, so instances come only from Succeded and Failed, which keep Success and Error
		/// paired. Both factories pass every argument, so the defaults are never used.
		/// </summary>
		private CheckNameResultDto(bool success = true, CheckNameError error = CheckNameError.None, string hint = null)
		{
			this.Success = success;
			this.Error = error;
			this.Hint = hint;
		}

		/// <summary>
		/// Creates a new instance of the <c>CheckNameResultDto</c> class with <c>Success = true</c> and <c>Error = CheckNameError.None</c>.
		/// </summary>
		/// <returns>The created <c>CheckNameResultDto</c> instance.</returns>
		public static CheckNameResultDto Succeded()
		{
			return new CheckNameResultDto(true, CheckNameError.None, null);
		}

		/// <summary>
		/// Creates a new instance of the <c>CheckNameResultDto</c> with <c>Success = false</c>.
		/// </summary>
		/// <param name="error">The error occured while validation the name.</param>
		/// <param name="hint">The hint of the error.</param>
		/// <returns>The created <c>CheckNameResultDto</c> instance.</returns>
		public static CheckNameResultDto Failed(CheckNameError error, string hint = null)
		{
			// Success is false even when error is CheckNameError.None; a missing hint stays null.
			return new CheckNameResultDto(false, error, hint);
		}
	}
}
