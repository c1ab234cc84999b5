/*
 * Asks the server whether the configured funkspiel is active and turns the ActivationResult into a
 * ServiceError, with Active as the only success. Connection failures are logged through
 * ErrorReportService and reported as endpoint or communication errors, and ServiceFactory.Close is
 * called for this service on every path.
 */
using System;
using QUAREFEN.Funkspiel.Client.Configuration;
using QUAREFEN.Funkspiel.Common;

namespace QUAREFEN.Funkspiel.Client.Services
{
    /// <summary>
    /// Service to check activation from this funkspiel
    /// </summary>
    public class ActivationService : BaseService
    {
        /// <summary>
        /// Check activation from this funkspiel.
        /// </summary>
        /// <returns></returns>
        public ServiceError CheckActivation()
        {
            try
            {
                // Reading RemoteService first runs CommonService.Connect, which opens a new
                // channel, pings and logs in when no open channel exists, so failures in that step
                // land in the catch blocks below too.
                ActivationResult result = ServiceFactory.Get<CommonService>().RemoteService.CheckActivation(ServerConfiguration.FunkspielId);

                switch (result)
                {
                    case ActivationResult.Active:
                        return ServiceError.None;

                    case ActivationResult.OtherServer:
                        return ServiceError.OtherServer;

                    case ActivationResult.Inactive:
                        return ServiceError.ServerDeactivated;

                    case ActivationResult.Overdue:
                        return ServiceError.Overdue;
                }
            }
            catch (System.ServiceModel.EndpointNotFoundException ex)
            {
                // This catch must stay before the CommunicationException one, because
                // EndpointNotFoundException derives from it and would otherwise never be reached.
                ServiceFactory.Get<ErrorReportService>().Log(ex);
                return ServiceError.EndpointNotFoundError;
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                ServiceFactory.Get<ErrorReportService>().Log(ex);
                return ServiceError.CommunicationError;
            }
            catch (TimeoutException ex)
            {
                ServiceFactory.Get<ErrorReportService>().Log(ex);
                return ServiceError.CommunicationError;
            }
            finally
            {
                // Runs after every return in the try and catch blocks as well.
                ServiceFactory.Close(this);
            }

            // Reached only when the result matches none of the four cases above.
            return ServiceError.CommunicationError;
        }
    }
}
