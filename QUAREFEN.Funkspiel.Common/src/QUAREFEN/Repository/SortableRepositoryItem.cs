using System.Runtime.Serialization;

namespace QUAREFEN.Repository
{
	/// <summary>
	/// Repository item with a position for sorting.
	/// </summary>
	[DataContract]
	public abstract class SortableRepositoryItem : RepositoryItem
	{
		private int _NOTUSE_Position;
		/// <summary>
		/// Gets or sets the position.
		/// </summary>
		[DataMember]
		public int Position
		{
			get { return this._NOTUSE_Position; }
			set
			{
				if (this._NOTUSE_Position == value)
					return;

				this._NOTUSE_Position = value;
				OnPropertyChanged("Position");
			}
		}
	}
}
