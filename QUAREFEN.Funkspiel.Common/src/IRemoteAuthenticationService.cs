using System.Collections.Generic;
using System.ServiceModel;

namespace QUAREFEN.Funkspiel.Common
{
    /// <summary>
    /// Interface for authentication of the user.
    /// </summary>
    [ServiceContract, 
     ServiceKnownType(typeof(User)),
     ServiceKnownType(typeof(List<User>)),
     ServiceKnownType(typeof(UserRepository)),
     ServiceKnownType(typeof(Right)),
     ServiceKnownType(typeof(RightRepository))]
    public interface IRemoteAuthenticationService
    {
        /// <summary>
        /// Log the user in by the given credentials.
        /// </summary>
        /// <param name="credentials">Credentials of the user (username and password).</param>
        /// <returns>The user with the given credentials or <see cref="AuthenticationResultType.Failed"/>if the authentication fails.</returns>
        [OperationContract]
        AuthenticationResult Login(Credentials credentials);
    }
}
