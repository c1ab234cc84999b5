using System;
using System.Runtime.Serialization;

namespace QUAREFEN.Funkspiel.Common
{
	/// <summary>
	/// Credentials marker.
	/// </summary>
	[DataContract]
	public class Credentials
	{
		#region Data contract
		/// <summary>
		/// Gets the identifier.
		/// </summary>
		/// <value>The identifier.</value>
		[DataMember]
		public Guid Id { get; private set; }

		/// <summary>
		/// Gets the user.
		/// </summary>
		/// <value>The user.</value>
		[DataMember]
		public User User { get; private set; }

		/// <summary>
		/// Gets the auto offline settign übreschreiben.
		/// </summary>
		/// <value>The automatic offline.</value>
		[DataMember]
		public bool AutomaticOffline { get; private set; }

		/// <summary>
		/// Gets or sets the version.
		/// </summary>
		/// <value>The version.</value>
		[DataMember]
		public DateTime Version { get; set; }
		#endregion

		#region toString
		private string toString;
		#endregion toString

		#region Construction
		/// <summary>
		/// Initializes a new instance of the <see cref="Credentials" /> class.
		/// </summary>
		/// <param name="id">The identifier.</param>
		/// <param name="user">The user.</param>
		/// <param name="version">The version.</param>
		/// <param name="automaticOffline">if set to <c>true</c> [automatic offline].</param>
		public Credentials(Guid id, User user = null, DateTime version = default(DateTime), bool automaticOffline = false)
		{
			this.Id = id;
			this.User = user;
			this.Version = version;
			this.AutomaticOffline = automaticOffline;
		}
		#endregion Construction

		#region Equals and HashCode
		/// <summary>
		/// Determines whether the specified <see cref="object"/>, is equal to this instance.
		/// </summary>
		/// <param name="obj">Der Vergleichs-<see cref="object" />.</param>
		/// <returns><c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
		public override bool Equals(object obj)
		{
			if (!(obj is Credentials))
				return false;

			Credentials other = obj as Credentials;

			return this.Id.Equals(other.Id)
				&& object.Equals(this.User, other.User);
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
		public override int GetHashCode()
		{
			return this.Id.GetHashCode() ^ (this.User != null ? this.User.GetHashCode() : 0);
		}
		#endregion Equals and HashCode

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			if (toString == null)
				GenerateToString();

			return toString;
		}

		private void GenerateToString()
		{
			string userName = string.Empty;
			if (this.User != null)
				userName = this.User.Name.ToLower();

			userName += "          "; // kaschieren :)
			userName = userName.Substring(0, 10);

			this.toString = Id.ToString() + " " + userName;
		}
	}
}
