using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.Serialization;
using QUAREFEN.Repository;

namespace QUAREFEN.Funkspiel.Common
{
	/// <summary>
	/// Serializable collection change event information.
	/// </summary>
	[DataContract]
	public class CollectionChangedInfo
	{
		#region Properties

		/// <summary>
		/// Gets or sets the action.
		/// </summary>
		/// <value>The action.</value>
		[DataMember]
		public NotifyCollectionChangedAction Action { get; set; }

		/// <summary>
		/// Gets or sets the identifier.
		/// </summary>
		/// <value>The identifier.</value>
		[DataMember]
		public Guid Id { get; set; }

		/// <summary>
		/// Gets or sets the index.
		/// </summary>
		/// <value>The index.</value>
		[DataMember]
		public int Index { get; set; }

		/// <summary>
		/// Gets or sets the item identifier. Wenn es sich um ein Element handelt,
		/// welches von <see cref="EntityBase" /> abgeleitet ist.
		/// </summary>
		/// <value>The item identifier.</value>
		[DataMember]
		public int ItemId { get; set; }

		/// <summary>
		/// Gets or sets the item.
		/// </summary>
		/// <value>The item with all its values.</value>
		[DataMember]
		public object Item { get; set; }

		/// <summary>
		/// Gets the changed properties.
		/// </summary>
		/// <value>The changed properties.</value>
		[DataMember]
		public IList<string> ChangedProperties { get; private set; }

		#endregion Properties

		#region Ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="CollectionChangedInfo" /> class.
		/// </summary>
		/// <param name="id">The identifier.</param>
		private CollectionChangedInfo(Guid id)
		{
			// Every public constructor chains here, so ChangedProperties is a non-null empty list
			// unless the four-argument constructor replaces it.
			ChangedProperties = new List<string>();
			Id = id;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CollectionChangedInfo" /> class.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <param name="e">The System.Collections.Specialized.NotifyCollectionChangedEventArgs instance containing the event data.</param>
		/// <exception cref="ArgumentNullException">e</exception>
		public CollectionChangedInfo(Guid id, NotifyCollectionChangedEventArgs e)
			: this(id)
		{
			if (e == null)
				throw new ArgumentNullException("e");

			Action = e.Action;
			// The unused index in NotifyCollectionChangedEventArgs is -1, so Max picks the one
			// that is set. For example, Remove at 3 gives Max(-1, 3) = 3. For Move both indexes
			// are set and the larger one wins.
			Index = Math.Max(e.NewStartingIndex, e.OldStartingIndex);

			// Only the first item counts, and new items are checked before old ones. A
			// non-EntityBase item leaves ItemId at 0.
			if (e.NewItems != null && e.NewItems.Count > 0 && e.NewItems[0] is EntityBase)
				ItemId = (e.NewItems[0] as EntityBase).Id;
			else if (e.OldItems != null && e.OldItems.Count > 0 && e.OldItems[0] is EntityBase)
				ItemId = (e.OldItems[0] as EntityBase).Id;

			// Item is filled only for Add and Replace; Remove, Move and Reset leave it null.
			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Replace:
				case NotifyCollectionChangedAction.Add:
					if (e.NewItems != null && e.NewItems.Count > 0)
						Item = e.NewItems[0];
					break;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CollectionChangedInfo" /> class.
		/// </summary>
		/// <param name="id">The identifier.</param>
		/// <param name="action">The action.</param>
		/// <param name="item">The item.</param>
		public CollectionChangedInfo(Guid id, NotifyCollectionChangedAction action, object item)
			: this(id)
		{
			Action = action;
			Item = item;
			// Index stays 0 here unless the overload taking an index sets it.
			if (item is EntityBase)
				ItemId = (item as EntityBase).Id;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CollectionChangedInfo" /> class.
		/// </summary>
		/// <param name="id">The identifier.</param>
		/// <param name="action">The action.</param>
		/// <param name="item">The item.</param>
		/// <param name="changedProperties">The changed properties.</param>
		public CollectionChangedInfo(Guid id, NotifyCollectionChangedAction action, object item, IList<string> changedProperties)
			: this(id, action, item)
		{
			// Replaces the empty list; passing null leaves ChangedProperties null.
			ChangedProperties = changedProperties;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CollectionChangedInfo" /> class.
		/// </summary>
		/// <param name="id">The identifier.</param>
		/// <param name="action">The action.</param>
		/// <param name="index">The index.</param>
		/// <param name="item">The item.</param>
		public CollectionChangedInfo(Guid id, NotifyCollectionChangedAction action, int index, object item)
			: this(id, action, item)
		{
			Index = index;
		}

		#endregion Ctor
	}
}
