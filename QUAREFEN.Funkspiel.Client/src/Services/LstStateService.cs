using QUAREFEN.Funkspiel.Common;

namespace QUAREFEN.Funkspiel.Client.Services
{
    public class LstStateService : GenericService<State, LstStateRepository>
    {
        /// <summary>
        /// Gets the type of the service.
        /// </summary>
        /// <value>
        /// The type of the service.
        /// </value>
        public override GenericServiceType ServiceType
        {
            // This value routes change callbacks for states to this service.
            get { return GenericServiceType.LstState; }
        }
    }
}
