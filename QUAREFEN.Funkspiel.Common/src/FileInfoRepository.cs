using System.Runtime.Serialization;
using QUAREFEN.Repository;

namespace QUAREFEN.Funkspiel.Common
{
	/// <summary>
	/// Repository for <see cref="FileInfo" />.
	/// </summary>
	[CollectionDataContract(Name = "FileInfoRepository")]
	public class FileInfoRepository : EntityRepository<FileInfo>
	{
		#region Public Properties

		/// <summary>
		/// Gets or sets the used space.
		/// </summary>
		/// <value>The used space.</value>
		public double UsedSpace
		{
			get { return _usedSpace; }
			set
			{
				// FreeSpace and UsedSpacePercent derive from UsedSpace, so their notifications are
				// raised here too.
				_usedSpace = value;
				OnPropertyChanged("UsedSpace");
				OnPropertyChanged("UsedSpacePercent");
				OnPropertyChanged("FreeSpace");
			}
		}

		private double _usedSpace;

		/// <summary>
		/// Gets the free space.
		/// </summary>
		/// <value>The free space.</value>
		public double FreeSpace
		{
			// For example, 200 available and 25 used gives 175. The result is negative when used
			// space exceeds available space.
			get { return this.AvailableSpace - this.UsedSpace; }
		}

		/// <summary>
		/// Gets or sets the available space.
		/// </summary>
		/// <value>The available space.</value>
		public double AvailableSpace { get; set; }

		/// <summary>
		/// Gets the used space percent.
		/// </summary>
		/// <value>The used space percent.</value>
		public double UsedSpacePercent
		{
			// For example, 25 of 200 gives 12.5. With AvailableSpace 0, the double division yields
			// infinity, or NaN when UsedSpace is also 0.
			get { return this.UsedSpace / this.AvailableSpace * 100; }
		}

		#endregion Public Properties

		#region Constructors and Destructors

		/// <summary>
		/// Initializes a new instance of the <see cref="FileInfoRepository" /> class.
		/// </summary>
		public FileInfoRepository()
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="FileInfoRepository" /> class.
		/// </summary>
		/// <param name="repository">The repository.</param>
		public FileInfoRepository(FileInfoRepository repository)
			: this()
		{
			AddRange(repository);
		}

		#endregion Constructors and Destructors

		#region Public Methods and Operators

		/// <summary>
		/// Determines whether the repository contains an item with the specified value name.
		/// </summary>
		/// <param name="filename">The filename.</param>
		/// <returns><c>true</c> if found; otherwise, <c>false</c>.</returns>
		public bool ContainsName(string filename)
		{
			// The name comparison is ordinal and case-sensitive; the loop returns on the first
			// match.
			foreach (FileInfo item in this)
				if (item.Name.Equals(filename))
					return true;

			return false;
		}

		#endregion Public Methods and Operators

		#region Protected Methods

		/// <summary>
		/// Insert item to pseudo generic list.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="item">The item.</param>
		/// <returns>System.Int32. The index of the item.</returns>
		protected override int InsertItem(int index, FileInfo item)
		{
			// UsedSpace is a running total kept by the insert, remove and set overrides rather
			// than summed over the items on each read.
			UsedSpace += item.Size;

			return base.InsertItem(index, item);
		}

		/// <summary>
		/// Removes element to pseudo generic list.
		/// </summary>
		/// <param name="index">The index.</param>
		protected override bool RemoveItem(int index)
		{
			// The size is read before the base removal, while this[index] still refers to the item
			// being removed.
			UsedSpace -= this[index].Size;

			return base.RemoveItem(index);
		}

		/// <summary>
		/// Overridden SetItem.
		/// </summary>
		/// <param name="index">Der Index.</param>
		/// <param name="item">Dr neue Wert.</param>
		/// <returns><c>true</c> if the item was set; otherwise <c>false</c>.</returns>
		protected override bool SetItem(int index, FileInfo item)
		{
			// The old size goes out and the new size comes in. Replacing a 10 item with a 4 item
			// lowers UsedSpace by 6.
			this.UsedSpace -= this[index].Size;
			this.UsedSpace += item.Size;

			return base.SetItem(index, item);
		}

		#endregion Protected Methods
	}
}
