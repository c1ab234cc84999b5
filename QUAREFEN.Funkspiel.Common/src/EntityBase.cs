using System;
using System.Globalization;
using System.Runtime.Serialization;
using QUAREFEN.Repository;

namespace QUAREFEN.Funkspiel.Common
{
	/// <summary>
	/// Base class of a entity in the repository.
	/// </summary>
	[DataContract]
	public class EntityBase : SortableRepositoryItem
	{
		#region Public Properties

		private int _NOTUSE_Id;
		/// <summary>
		/// Gets or sets the primary key.
		/// </summary>
		/// <value>The unique id of the entity.</value>
		[DataMember]
		public int Id
		{
			get
			{
				return this._NOTUSE_Id;
			}

			set
			{
				// No PropertyChanged is raised when the Id is unchanged.
				if (this._NOTUSE_Id == value)
					return;

				this._NOTUSE_Id = value;
				OnPropertyChanged("Id");
			}
		}

		#endregion Public Properties

		#region Equals und GetHashCode

		/// <summary>
		/// Determines whether the specified object, is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		/// <returns><c>true</c> if the specified object is equal to the current object; otherwise, <c>false</c>.</returns>
		public override bool Equals(object obj)
		{
			EntityBase other = obj as EntityBase;
			// Two entities are equal only when their runtime types match exactly and their Ids are
			// equal. A subclass instance with the same Id is not equal.
			if (other == null || other.GetType() != this.GetType())
				return false;

			return Id.Equals(other.Id);
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>A hash code for the current <see cref="T:System.Object"/>.</returns>
		public override int GetHashCode()
		{
			// The hash is the Id itself, so changing the Id of an entity held in a hash-based
			// collection makes it unreachable there.
			return Id;
		}

		#endregion Equals und GetHashCode

		#region ToString

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			return Id.ToString(CultureInfo.InvariantCulture);
		}

		#endregion ToString
	}
}
