using System.Runtime.Serialization;

namespace QUAREFEN.Funkspiel.Common
{
	/// <summary>
	/// Contains the validation results of responsible's first name, last name, email-address and homepage.
	/// </summary>
	[DataContract]
	public class CheckResponsibleResultDto
	{
		/// <summary>
		/// Gets a value indicating whether the validation was succesful for all fields.
		/// </summary>
		[DataMember]
		public bool Success { get; private set; }

		/// <summary>
		/// Gets the error occured while validating the first name.
		/// </summary>
		[DataMember]
		public CheckResponsibleError FirstnameError { get; private set; }

		/// <summary>
		/// Gets the hint to the error occured while validation the first name.
		/// </summary>
		[DataMember]
		public string FirstnameHint { get; private set; }

		/// <summary>
		/// Gets the error occured while validating the last name.
		/// </summary>
		[DataMember]
		public CheckResponsibleError LastnameError { get; private set; }

		/// <summary>
		/// Gets the hint to the error occured while validation the last name.
		/// </summary>
		[DataMember]
		public string LastnameHint { get; private set; }

		/// <summary>
		/// Gets the error occured while validating the email address.
		/// </summary>
		[DataMember]
		public CheckResponsibleError MailError { get; private set; }

		/// <summary>
		/// Gets the hint to the error occured while validating the email address.
		/// </summary>
		[DataMember]
		public string MailHint { get; private set; }

		/// <summary>
		/// Gets the error occured while validating the homepage URL.
		/// </summary>
		[DataMember]
		public CheckResponsibleError HomepageError { get; private set; }

		/// <summary>
		/// Gets the hint to the error occured while validating the homepage URL.
		/// </summary>
		[DataMember]
		public string HomepageHint { get; private set; }

		/// <summary>
		/// Starts successful, with every error at its enum default and every hint null. Only the
		/// *Failed methods change that.
		/// </summary>
		private CheckResponsibleResultDto()
		{
			Success = true;
		}

		/// <summary>
		/// Creates a new instance of the <c>CheckResponsibleResultDto</c> with <c>Success = true</c>, <c>FirstnameError = CheckResponsibleError.None</c>,
		/// <c>LastnameError = CheckResponsibleError.None</c>, <c>MailError = CheckResponsibleError.None</c> and <c>HomepageError = CheckResponsibleError.None</c>.
		/// </summary>
		/// <returns>The created <c>CheckResponsibleResultDto</c> instance.</returns>
		public static CheckResponsibleResultDto Create()
		{
			return new CheckResponsibleResultDto();
		}

		/// <summary>
		/// Sets the result of the first name validation to failed.
		/// </summary>
		/// <param name="error">The error occured while validating the first name.</param>
		/// <param name="hint">The hint to the error.</param>
		public void FirstnameFailed(CheckResponsibleError error, string hint = null)
		{
			// Success is never set back to true, so one failed field marks the whole result as
			// failed. Calling the same method twice keeps only the last error and hint.
			Success = false;
			FirstnameError = error;
			FirstnameHint = hint;
		}

		/// <summary>
		/// Sets the result of the last name validation to failed.
		/// </summary>
		/// <param name="error">The error occured while validating the last name.</param>
		/// <param name="hint">The hint to the error.</param>
		public void LastnameFailed(CheckResponsibleError error, string hint = null)
		{
			// Same rule as FirstnameFailed: once any field has failed, Success stays false.
			Success = false;
			LastnameError = error;
			LastnameHint = hint;
		}

		/// <summary>
		/// Sets the result of the email address validation to failed.
		/// </summary>
		/// <param name="error">The error occured while validating the email address.</param>
		/// <param name="hint">The hint to the error.</param>
		public void MailFailed(CheckResponsibleError error, string hint = null)
		{
			// Same rule as FirstnameFailed: once any field has failed, Success stays false.
			Success = false;
			MailError = error;
			MailHint = hint;
		}

		/// <summary>
		/// Sets the result of the homepage URL validation to failed.
		/// </summary>
		/// <param name="error">The error occured while validating the homepage URL.</param>
		/// <param name="hint">The hint to the error.</param>
		public void HomepageFailed(CheckResponsibleError error, string hint = null)
		{
			// Same rule as FirstnameFailed: once any field has failed, Success stays false.
			Success = false;
			HomepageError = error;
			HomepageHint = hint;
		}
	}
}
