using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Runtime.Serialization;
using QUAREFEN.Repository;

namespace QUAREFEN.Funkspiel.Common
{
	/// <summary>
	/// Loop/Drive
	/// </summary>
	[DebuggerDisplay("Group: {" + nameof(Name) + "}")]
	public class Group : EntityBase
	{
		#region Datacontract

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		[DataMember]
		public string Name
		{
			get { return _name; }
			set
			{
				if (_name == value)
					return;
				_name = value;
				OnPropertyChanged("Name");
			}
		}

		private string _name;

		/// <summary>
		/// Gets the users.
		/// </summary>
		/// <value>The users.</value>
		[DataMember]
		public UserRepository Users
		{
			get { return _users; }
			set { this.Users.Update(value); }
		}

		private readonly UserRepository _users;

		/// <summary>
		/// Gets or sets a value indicating whether all users are alerted.
		/// </summary>
		/// <value><c>true</c> if all users are alerted; otherwise, <c>false</c>.</value>
		[DataMember]
		public bool AlertAll
		{
			get { return _alertAll; }
			set
			{
				if (_alertAll == value)
					return;
				_alertAll = value;
				this.OnPropertyChanged("AlertAll");
			}
		}

		private bool _alertAll;

		#endregion Datacontract

		#region Properties

		/// <summary>
		/// Gets a simple version of this instance. This means without any child elements.
		/// </summary>
		/// <value>The simple version of this instance..</value>
		public Group Simple
		{
			get { return new Group(this.Id, this.Name); }
		}

		/// <summary>
		/// Gets a simple version of this instance with simple version of users. This means without any names.
		/// </summary>
		/// <value>The simple version of this instance.</value>
		public object SimpleWithSimpleUsers
		{
			get
			{
				Group simple = new Group(Id, Name);
				simple.AlertAll = this.AlertAll;

				foreach (User user in Users)
					simple.Users.Add(user.Simple);

				return simple;
			}
		}

		#endregion Properties

		#region Ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="Group" /> class.
		/// </summary>
		public Group()
		{
			this._users = new UserRepository();
			this._users.CollectionChanged += Users_CollectionChanged;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Group" /> class.
		/// </summary>
		/// <param name="name">The name.</param>
		public Group(string name)
			: this()
		{
			this.Name = name;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Group" /> class.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <param name="name">The name.</param>
		public Group(int id, string name)
			: this(name)
		{
			this.Id = id;
		}

		#endregion Ctor

		protected override void Initialize()
		{
			base.Initialize();

			IgnoreProperties.Add("Simple");
			IgnoreProperties.Add("SimpleWithSimpleUsers");

			UpdateIgnoreProperties.Add("Simple");
			UpdateIgnoreProperties.Add("SimpleWithSimpleUsers");
		}

		private void Users_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (!IgnoreProperties.Contains("Users"))
				this.ChangeState = ChangeState.Dirty;
		}

		#region Equals and HashCode

		/// <summary>
		/// Determines whether the specified <see cref="object" />, is equal to this instance.
		/// </summary>
		/// <param name="obj">Der Vergleichs-<see cref="object" />.</param>
		/// <returns><c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
		public override bool Equals(object obj)
		{
			if (!(obj is Group))
				return false;

			Group other = obj as Group;

			return (this.Id == other.Id && this.Id != 0) || this.Name == other.Name;
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
		public override int GetHashCode()
		{
			// Groups are equal by their id or by their name alone, so neither may go into the hash code.
			return "Group".GetHashCode();
		}

		#endregion Equals and HashCode

		/// <summary>
		/// Returns the name of the group.
		/// </summary>
		/// <returns><see cref="string" />. The name of the group.</returns>
		public override string ToString()
		{
			return this.Name;
		}
	}
}
