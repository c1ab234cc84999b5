/*
 * Loads vehicles through the generic service; its only addition is the vehicle service type.
 */
using QUAREFEN.Funkspiel.Common;

namespace QUAREFEN.Funkspiel.Client.Services
{
    public class VehicleService : GenericService<Vehicle, VehicleRepository>
    {
        /// <summary>Gets the service type.</summary>
        /// <value>The service type.</value>
        public override GenericServiceType ServiceType
        {
            get
            {
                return GenericServiceType.Vehicle;
            }
        }
    }
}
