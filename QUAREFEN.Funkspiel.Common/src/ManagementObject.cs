using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using QUAREFEN.Repository;

namespace QUAREFEN.Funkspiel.Common
{
	/// <summary>
	/// Managed installation.
	/// </summary>
	[DataContract]
	public class ManagementObject : RepositoryItem
	{
	}

	/// <summary>
	/// Repository for <see cref="ManagementObject" />.
	/// </summary>
	[CollectionDataContract(Name = "ManagementRepository")]
	public class ManagementRepository : Repository<ManagementObject>
	{
	}

	/// <summary>
	/// User to create for a managed installation.
	/// </summary>
	[DataContract]
	public class ManagementUser
	{
	}

	/// <summary>
	/// Rights of a user.
	/// </summary>
	[CollectionDataContract(Name = "RightRepository")]
	public class RightRepository : Collection<Right>
	{
	}
}
