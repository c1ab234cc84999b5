/*
 * Declares the serializable collection type for Warning entities that the generic service
 * contracts exchange with clients.
 */
using System.Runtime.Serialization;

namespace QUAREFEN.Funkspiel.Common
{
    [CollectionDataContract(Name = "WarningRepository")]
    public class WarningRepository : EntityRepository<Warning>
    {
    }
}
