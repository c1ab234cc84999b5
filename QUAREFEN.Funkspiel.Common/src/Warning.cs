using System.Runtime.Serialization;

namespace QUAREFEN.Funkspiel.Common
{
	/// <summary>
	/// Warning.
	/// </summary>
	[DataContract]
	public class Warning : EntityBase
	{
	}
}
