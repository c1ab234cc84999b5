/*
 * Declares the serializable collection type for WeatherInfo entities that the generic service
 * contracts exchange with clients.
 */
using System.Runtime.Serialization;

namespace QUAREFEN.Funkspiel.Common
{
    [CollectionDataContract(Name = "WeatherInfoRepository")]
    public class WeatherInfoRepository : EntityRepository<WeatherInfo>
    {
    }
}
