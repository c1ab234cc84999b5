using System;

namespace QUAREFEN.Funkspiel.Common
{
	/// <summary>
	/// Generic repository for entities.
	/// </summary>
	/// <typeparam name="T">A type derived from EntityBase.</typeparam>
	public class EntityRepository<T> : QUAREFEN.Repository.Repository<T>
		where T : EntityBase
	{
		private readonly object idMutex = new object();
		private int lastId;

		#region IsLoading

		private bool _NOTUSE_IsLoading;
		/// <summary>
		/// Gets or sets whether the repository is loading.
		/// </summary>
		public bool IsLoading
		{
			get { return this._NOTUSE_IsLoading; }
			set
			{
				if (this._NOTUSE_IsLoading == value)
					return;
				
				this._NOTUSE_IsLoading = value;
				OnPropertyChanged("IsLoading");
			}
		}

		#endregion

		/// <summary>
		/// Get an entity by the specified id.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <returns>T. The entity.</returns>
		public T GetById(int id)
		{
			foreach (var item in this)
				if (item.Id == id)
					return item;

			return null;
		}

		/// <summary>
		/// Generates the new id.
		/// </summary>
		/// <returns>System.Int32. The new id.</returns>
		public int GenerateNewId()
		{
			lock (this.idMutex)
			{
				lastId++;
				return lastId;
			}
		}

		/// <summary>
		/// Wrapper for IList.InsertItem.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="item">The item.</param>
		/// <returns>System.Int32. The index of the item.</returns>
		protected override int InsertItem(int index, T item)
		{
			if (item.Id <= 0)
				item.Id = GenerateNewId();
			else
				lock (this.idMutex)
					this.lastId = Math.Max(lastId, item.Id);
			
			return base.InsertItem(index, item);
		}
	}
}
