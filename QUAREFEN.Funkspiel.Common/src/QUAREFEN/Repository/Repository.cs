using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace QUAREFEN.Repository
{
	/// <summary>
	/// Observable list of repository items that keeps track of changed and removed items.
	/// Every change passes through <see cref="InsertItem" />, <see cref="RemoveItem" /> and <see cref="SetItem" />.
	/// </summary>
	/// <typeparam name="T">The type of the items.</typeparam>
	public class Repository<T> : IList<T>, INotifyCollectionChanged, INotifyPropertyChanged
		where T : RepositoryItem
	{
		private readonly List<T> items = new List<T>();
		private readonly List<T> removedItems = new List<T>();

		#region Properties

		/// <summary>
		/// Gets the items removed since the changes were last accepted.
		/// </summary>
		public List<T> RemovedItems
		{
			get { return this.removedItems; }
		}

		/// <summary>
		/// Gets a value indicating whether an item was changed or removed.
		/// </summary>
		public bool IsDirty
		{
			get
			{
				if (this.removedItems.Count > 0)
					return true;

				foreach (T item in this.items)
					if (item.IsDirty)
						return true;

				return false;
			}
		}

		/// <summary>
		/// Gets the number of items.
		/// </summary>
		public int Count
		{
			get { return this.items.Count; }
		}

		/// <summary>
		/// Gets a value indicating whether the repository is read only.
		/// </summary>
		public bool IsReadOnly
		{
			get { return false; }
		}

		/// <summary>
		/// Gets or sets the item at the specified index.
		/// </summary>
		/// <param name="index">The index.</param>
		public T this[int index]
		{
			get { return this.items[index]; }
			set { SetItem(index, value); }
		}

		#endregion Properties

		#region Ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="Repository{T}" /> class.
		/// </summary>
		public Repository()
		{ }

		#endregion Ctor

		#region Public Methods

		/// <summary>
		/// Adds the item.
		/// </summary>
		/// <param name="item">The item.</param>
		public void Add(T item)
		{
			InsertItem(this.items.Count, item);
		}

		/// <summary>
		/// Adds the items.
		/// </summary>
		/// <param name="collection">The items.</param>
		public void AddRange(IEnumerable<T> collection)
		{
			if (collection == null)
				return;

			foreach (T item in new List<T>(collection))
				Add(item);
		}

		/// <summary>
		/// Inserts the item at the specified index.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="item">The item.</param>
		public void Insert(int index, T item)
		{
			InsertItem(index, item);
		}

		/// <summary>
		/// Removes the item.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <returns><c>true</c> if the item was removed.</returns>
		public bool Remove(T item)
		{
			int index = IndexOf(item);
			return index >= 0 && RemoveItem(index);
		}

		/// <summary>
		/// Removes the item at the specified index.
		/// </summary>
		/// <param name="index">The index.</param>
		public void RemoveAt(int index)
		{
			RemoveItem(index);
		}

		/// <summary>
		/// Removes all items.
		/// </summary>
		public void Clear()
		{
			while (this.items.Count > 0)
				RemoveItem(this.items.Count - 1);
		}

		/// <summary>
		/// Determines whether the repository contains the item.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <returns><c>true</c> if it's found.</returns>
		public bool Contains(T item)
		{
			return this.items.Contains(item);
		}

		/// <summary>
		/// Gets the index of the item.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <returns>The index, or -1.</returns>
		public int IndexOf(T item)
		{
			return this.items.IndexOf(item);
		}

		/// <summary>
		/// Copies the items to the array.
		/// </summary>
		/// <param name="array">The array.</param>
		/// <param name="arrayIndex">The index in the array.</param>
		public void CopyTo(T[] array, int arrayIndex)
		{
			this.items.CopyTo(array, arrayIndex);
		}

		/// <summary>
		/// Returns an enumerator over the items.
		/// </summary>
		/// <returns>The enumerator.</returns>
		public IEnumerator<T> GetEnumerator()
		{
			return this.items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Marks all items as unchanged and forgets the removed ones.
		/// </summary>
		public void AcceptChanges()
		{
			foreach (T item in this.items)
				item.AcceptChanges();

			this.removedItems.Clear();
		}

		/// <summary>
		/// Takes over the items of the other repository.
		/// </summary>
		/// <param name="other">The other repository.</param>
		public void Update(Repository<T> other)
		{
			if (other == null || ReferenceEquals(other, this))
				return;

			Clear();
			AddRange(other);
			this.removedItems.Clear();
		}

		#endregion Public Methods

		#region Protected Methods

		/// <summary>
		/// Inserts the item at the specified index.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="item">The item.</param>
		/// <returns>System.Int32. The index of the item.</returns>
		protected virtual int InsertItem(int index, T item)
		{
			this.items.Insert(index, item);
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
			return index;
		}

		/// <summary>
		/// Removes the item at the specified index and records it in <see cref="RemovedItems" />.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <returns><c>true</c> if the item was removed.</returns>
		protected virtual bool RemoveItem(int index)
		{
			T item = this.items[index];
			this.items.RemoveAt(index);
			this.removedItems.Add(item);
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
			return true;
		}

		/// <summary>
		/// Replaces the item at the specified index.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="item">The new item.</param>
		/// <returns><c>true</c> if the item was set.</returns>
		protected virtual bool SetItem(int index, T item)
		{
			T oldItem = this.items[index];
			this.items[index] = item;
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, oldItem, index));
			return true;
		}

		#endregion Protected Methods

		#region Events

		/// <summary>
		/// Occurs when the items change.
		/// </summary>
		public event NotifyCollectionChangedEventHandler CollectionChanged;

		/// <summary>
		/// Occurs when a property value changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		private void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			OnPropertyChanged("Count");

			NotifyCollectionChangedEventHandler handler = CollectionChanged;
			if (handler != null)
				handler(this, e);
		}

		/// <summary>
		/// Raises <see cref="PropertyChanged" />.
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		protected void OnPropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion Events
	}
}
