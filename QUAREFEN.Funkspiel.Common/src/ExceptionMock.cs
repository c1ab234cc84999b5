using System;
using System.Runtime.Serialization;
using System.Text;

namespace QUAREFEN.Funkspiel.Common
{
	/// <summary>
	/// Serializable copy of an exception.
	/// </summary>
	[DataContract]
	public class ExceptionMock
	{
		#region Properties

		/// <summary>
		/// Gets the inner exception.
		/// </summary>
		[DataMember]
		public ExceptionMock InnerException { get; private set; }

		/// <summary>
		/// Gets or sets the message.
		/// </summary>
		[DataMember]
		public string Message { get; set; }

		/// <summary>
		/// Gets the stack trace.
		/// </summary>
		[DataMember]
		public string StackTrace { get; private set; }

		/// <summary>
		/// Gets the type name of the exception.
		/// </summary>
		[DataMember]
		public string Type { get; private set; }

		/// <summary>
		/// Gets or sets the source where the exception occurred.
		/// </summary>
		[DataMember]
		public string Source { get; set; }

		#endregion Properties

		#region Ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="ExceptionMock" /> class.
		/// </summary>
		/// <param name="ex">The exception.</param>
		/// <param name="source">The source.</param>
		public ExceptionMock(Exception ex, string source = null)
		{
			if (ex == null)
			{
				Message = "Empty-Exception could not be logged";
				Type = "EmptyException";
				return;
			}

			if (ex.InnerException != null)
				InnerException = new ExceptionMock(ex.InnerException, "");

			Message = ex.Message;
			StackTrace = ex.StackTrace;
			Type = ex.GetType().Name;
			Source = source;
		}

		#endregion Ctor

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();
			builder.AppendFormat("{0} occurred at {1}\n", Type, Source);
			builder.AppendLine("   " + Message);
			builder.AppendLine(StackTrace);

			if (InnerException != null)
			{
				builder.AppendLine("   === INNER EXCEPTION ===");
				builder.AppendLine("   " + InnerException);
			}

			return builder.ToString();
		}
	}
}
