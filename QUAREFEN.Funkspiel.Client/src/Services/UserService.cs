/*
 * Loads users through the generic service; its only addition is the user service type.
 */
using QUAREFEN.Funkspiel.Common;

namespace QUAREFEN.Funkspiel.Client.Services
{
    public class UserService : GenericService<User, UserRepository>
    {
        /// <summary>Gets the service type.</summary>
        /// <value>The service type.</value>
        public override GenericServiceType ServiceType
        {
            get
            {
                return GenericServiceType.User;
            }
        }
    }
}
