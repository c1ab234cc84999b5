/*
 * Logs in to the server and keeps the Credentials and the last AuthenticationResult for other
 * services. Passing a user builds and stores new Credentials, while calling without one resends
 * the stored ones. A non-null result makes CommonService go online; connection exceptions become
 * ServiceError values without being logged.
 */
using System;
using QUAREFEN.Funkspiel.Client.Configuration;
using QUAREFEN.Funkspiel.Common;

namespace QUAREFEN.Funkspiel.Client.Services
{
    /// <summary>
    /// Service to login to remote service
    /// </summary>
    public class AuthenticationService : BaseService
    {
        /// <summary>
        /// Gets the authentication.
        /// </summary>
        /// <value>
        /// The authentication.
        /// </value>
        public AuthenticationResult Authentication { get; private set; }

        /// <summary>
        /// Gets the credentials.
        /// </summary>
        /// <value>
        /// The credentials.
        /// </value>
        public Credentials Credentials { get; private set; }

        /// <summary>
        /// Login to remotservice.
        /// </summary>
        /// <returns></returns>
        public ServiceError Login(User user = null)
        {
            try
            {
                // A given user replaces the stored Credentials; without one, the earlier
                // Credentials are reused, as CommonService.Connect does when it calls Login()
                // after opening a new channel.
                if (user != null)
                {
                    Credentials = new Credentials(ServerConfiguration.FunkspielId, user, VersionHelper.GetVersion().Date, false);
                }
                else if (Credentials == null)
                {
                    // No user has ever been given, so there is nothing to send.
                    return ServiceError.NoLogin;
                }

                CommonService commonService = ServiceFactory.Get<CommonService>();
                IRemoteAuthenticationService remoteService = commonService.RemoteService;
                // If this call throws, Authentication keeps its value from the previous login.
                Authentication = remoteService.Login(Credentials);

                if (Authentication == null)
                {
                    return ServiceError.CommunicationError;
                }

                // Reached for any non-null result, including Failed or OldVersion; GoOnline starts
                // the ping timer in every case but hooks reconnects and connects the other
                // services only on Success.
                commonService.GoOnline();
            }
            catch (System.ServiceModel.EndpointNotFoundException)
            {
                // Any exception type other than these three propagates to the caller.
                return ServiceError.EndpointNotFoundError;
            }
            catch (System.ServiceModel.CommunicationException)
            {
                return ServiceError.CommunicationError;
            }
            catch (TimeoutException)
            {
                return ServiceError.CommunicationError;
            }

            return ServiceError.None;
        }
    }
}
