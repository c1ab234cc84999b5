using System.Runtime.Serialization;

namespace QUAREFEN.Funkspiel.Common
{
	/// <summary>
	/// Vehicle.
	/// </summary>
	[DataContract]
	public class Vehicle : EntityBase
	{
	}

	/// <summary>
	/// Repository for <see cref="Vehicle" />.
	/// </summary>
	[CollectionDataContract(Name = "VehicleRepository")]
	public class VehicleRepository : EntityRepository<Vehicle>
	{
	}
}
