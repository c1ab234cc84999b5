using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace QUAREFEN.Funkspiel.Common
{
	/// <summary>
	/// Repository for <see cref="Group" />
	/// </summary>
	[CollectionDataContract(Name = "GroupRepository")]
	public class GroupRepository : EntityRepository<Group>
	{
		#region Public Methods and Operators

		/// <summary>
		/// Creates and adds a new empty drive.
		/// </summary>
		/// <returns>Group.</returns>
		public Group AddEmpty()
		{
			int newDriveNumber = 1;

			// Tries "Schleife 1", "Schleife 2" and so on, and adds the first candidate that
			// Contains does not report. With 1 and 2 present, the new group is "Schleife 3".
			while (true)
			{
				Group drive = new Group("Schleife " + newDriveNumber.ToString(CultureInfo.InvariantCulture));

				if (!Contains(drive))
				{
					base.Add(drive);
					return drive;
				}

				newDriveNumber++;
			}
		}

		#endregion Public Methods and Operators

		#region Protected Methods

		/// <summary>
		/// Wrapper for IList.InsertItem.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="item">The item.</param>
		/// <returns>System.Int32. The index of the item.</returns>
		/// <exception cref="ArgumentNullException">item</exception>
		protected override int InsertItem(int index, Group item)
		{
			if (item == null)
				throw new ArgumentNullException("item");

			// Position is 1-based, so inserting at index 0 gives Position 1. It is set before the
			// base insert so the item already holds it when added.
			item.Position = index + 1;
			return base.InsertItem(index, item);
		}

		/// <summary>
		/// Overridden SetItem.
		/// </summary>
		/// <param name="index">Der Index.</param>
		/// <param name="item">Dr neue Wert.</param>
		/// <returns><c>true</c> if the item was set; otherwise <c>false</c>.</returns>
		protected override bool SetItem(int index, Group item)
		{
			if (item == null)
				throw new ArgumentNullException("item");

			// The same 1-based rule applies to a replaced slot.
			item.Position = index + 1;
			return base.SetItem(index, item);
		}

		#endregion Protected Methods
	}
}
