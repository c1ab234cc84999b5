using System;

namespace QUAREFEN.Core
{
	/// <summary>
	/// Event arguments carrying a value.
	/// </summary>
	/// <typeparam name="T">The type of the value.</typeparam>
	public class EventArgs<T> : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="EventArgs{T}" /> class.
		/// </summary>
		/// <param name="value">The value.</param>
		public EventArgs(T value)
		{
			this.Value = value;
		}

		/// <summary>
		/// Gets the value.
		/// </summary>
		public T Value { get; private set; }
	}
}
