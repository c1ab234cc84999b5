using System.Runtime.Serialization;

namespace QUAREFEN.Funkspiel.Common
{
	/// <summary>
	/// User of the funkspiel.
	/// </summary>
	[DataContract]
	public class User : EntityBase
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

		#endregion Datacontract

		/// <summary>
		/// Gets a simple version of this instance. This means the id only, without any names.
		/// </summary>
		/// <value>The simple version of this instance.</value>
		public User Simple
		{
			get { return new User { Id = this.Id }; }
		}

		/// <summary>
		/// Returns the name of the user.
		/// </summary>
		/// <returns>The name of the user.</returns>
		public override string ToString()
		{
			return this.Name;
		}
	}

	/// <summary>
	/// Repository for <see cref="User" />.
	/// </summary>
	[CollectionDataContract(Name = "UserRepository")]
	public class UserRepository : EntityRepository<User>
	{
	}
}
