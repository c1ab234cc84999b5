using System.Runtime.Serialization;

namespace QUAREFEN.Funkspiel.Common
{
	/// <summary>
	/// State.
	/// </summary>
	[DataContract]
	public class State : EntityBase
	{
	}

	/// <summary>
	/// Repository for <see cref="State" />.
	/// </summary>
	[CollectionDataContract(Name = "StateRepository")]
	public class StateRepository : EntityRepository<State>
	{
	}
}
