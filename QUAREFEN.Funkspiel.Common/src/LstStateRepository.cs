using System.Runtime.Serialization;
using QUAREFEN.Repository;

namespace QUAREFEN.Funkspiel.Common
{
	/// <summary>
	/// Repository for states.
	/// </summary>
	[CollectionDataContract(Name = "LstStateRepository2")]
	public class LstStateRepository : StateRepository
	{
	}
}
