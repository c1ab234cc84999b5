using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace QUAREFEN.Repository
{
	/// <summary>
	/// Base class of an item in a <see cref="Repository{T}" />, which keeps track of its changes.
	/// </summary>
	[DataContract]
	public abstract class RepositoryItem : INotifyPropertyChanged
	{
		#region Properties

		/// <summary>
		/// Gets or sets the change state.
		/// </summary>
		public ChangeState ChangeState { get; set; }

		/// <summary>
		/// Gets a value indicating whether this instance has changes to save.
		/// </summary>
		public bool IsDirty
		{
			get { return this.ChangeState != ChangeState.None; }
		}

		private Collection<string> ignoreProperties;

		/// <summary>
		/// Gets the names of the properties whose changes don't mark the item as changed.
		/// </summary>
		public Collection<string> IgnoreProperties
		{
			get { return this.ignoreProperties; }
		}

		private Collection<string> updateIgnoreProperties;

		/// <summary>
		/// Gets the names of the properties that <see cref="Update" /> doesn't copy.
		/// </summary>
		public Collection<string> UpdateIgnoreProperties
		{
			get { return this.updateIgnoreProperties; }
		}

		#endregion Properties

		#region Ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="RepositoryItem" /> class.
		/// </summary>
		protected RepositoryItem()
		{
			Initialize();
		}

		#endregion Ctor

		/// <summary>
		/// Initializes the instance; runs in the constructor and before deserialization,
		/// which runs no constructor.
		/// </summary>
		protected virtual void Initialize()
		{
			this.ignoreProperties = new Collection<string>();
			this.updateIgnoreProperties = new Collection<string>();
		}

		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}

		/// <summary>
		/// Marks the item as unchanged.
		/// </summary>
		public virtual void AcceptChanges()
		{
			this.ChangeState = ChangeState.None;
		}

		/// <summary>
		/// Copies the properties of the other item, except the <see cref="UpdateIgnoreProperties" />.
		/// </summary>
		/// <param name="other">The item to copy from.</param>
		public void Update(RepositoryItem other)
		{
			UpdateObjectHelper.Update(this, other);
		}

		#region INotifyPropertyChanged

		/// <summary>
		/// Occurs when a property value changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises <see cref="PropertyChanged" /> and marks the item as changed unless the property is ignored.
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		protected void OnPropertyChanged(string propertyName)
		{
			if (!this.IgnoreProperties.Contains(propertyName))
				this.ChangeState = ChangeState.Dirty;

			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion INotifyPropertyChanged
	}
}
