using System;
using System.Runtime.Serialization;

namespace QUAREFEN.Funkspiel.Common
{
	/// <summary>
	/// Keyword.
	/// </summary>
	[DataContract]
	public class Keyword : EntityBase
	{
		#region Data contract

		/// <summary>
		/// The text of the keyword. Equals compares it together with Info, and ToString returns it.
		/// </summary>
		[DataMember]
		public string Value
		{
			get { return _value; }
			set
			{
				// PropertyChanged is raised only on an actual change; string equality here is
				// ordinal.
				if (_value == value)
					return;
				_value = value;
				OnPropertyChanged("Value");
			}
		}

		private string _value;

		/// <summary>
		/// Gets or sets the information.
		/// </summary>
		[DataMember]
		public string Info
		{
			get { return _info; }
			set
			{
				if (_info == value)
					return;
				_info = value;
				OnPropertyChanged("Info");
			}
		}

		private string _info;

		#endregion Data contract

		#region Construction

		/// <summary>
		/// Initializes a new instance of the <see cref="Keyword" /> class.
		/// </summary>
		/// <param name="value">The title.</param>
		public Keyword(string value)
		{
			// Goes through the setter, so PropertyChanged for Value is raised during construction.
			Value = value;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Keyword" /> class.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <param name="value">The title.</param>
		public Keyword(int id, string value)
			: this(value)
		{
			this.Id = id;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Keyword" /> class.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <param name="value">The title.</param>
		/// <param name="info">The information.</param>
		/// <param name="position">The position.</param>
		public Keyword(int id, string value, string info, int position)
			: this(id, value)
		{
			Info = info;
			this.Position = position;
		}

		/// <summary>
		/// Prevents an instance of the <see cref="Keyword" /> class from being created.
		/// </summary>
		private Keyword()
		{ }

		#endregion Construction

		#region Equals and HashCode

		/// <summary>
		/// Determines whether the specified <see cref="object" />, is equal to this instance.
		/// </summary>
		/// <param name="obj">Der Vergleichs-<see cref="object" />.</param>
		/// <returns><c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
		public override bool Equals(object obj)
		{
			if (!(obj is Keyword))
				return false;

			Keyword other = obj as Keyword;

			// Id is not compared. Two keywords with different Ids but the same Value and Info are
			// equal, and a null Value or Info matches only null.
			return Info == other.Info && Value == other.Value;
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
		public override int GetHashCode()
		{
			return base.GetHashCode() ^ "Keyword".GetHashCode();
		}

		#endregion Equals and HashCode

		/// <returns>
		///         A string that represents the current object.
		///       </returns>
		public override string ToString()
		{
			// Returns null when Value is null.
			return Value;
		}
	}
}
