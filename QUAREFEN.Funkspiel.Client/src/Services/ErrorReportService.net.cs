using QUAREFEN.Gateway.Service;
using QUAREFEN.Workspace.View;
using QUAREFEN.Funkspiel.Client.Configuration;
using QUAREFEN.Funkspiel.Common;
using System;

namespace QUAREFEN.Funkspiel.Client.Services
{
    /// <summary>
    /// Service to report occurs errors
    /// </summary>
    public partial class ErrorReportService
    {
        /// <summary>
        /// try log exception to remote
        /// </summary>
        /// <param name="ex"></param>
        /// <returns></returns>
        public bool Send(Exception ex)
        {
            IRemoteErrorService remoteErrorService = null;
            try
            {
                AuthenticationService authenticationService = ServiceFactory.Get<AuthenticationService>();

                // A new channel is created for each report and closed afterwards, even when the
                // report fails, so a report does not depend on the common connection.
                remoteErrorService = this.factory.CreateChannel();

                ExceptionMock mock = new ExceptionMock(ex);
                // Errors that occur before a login are reported under a fixed placeholder instead
                // of a user name.
                if (authenticationService.Authentication == null)
                {
                    remoteErrorService.Send(mock, ServerConfiguration.FunkspielId, "not loggedin user");
                }
                else
                {
                    remoteErrorService.Send(mock, ServerConfiguration.FunkspielId, authenticationService.Authentication.User.Name);
                }

                return true;
            }
            catch (System.ServiceModel.EndpointNotFoundException)
            {
            }
            catch (Exception e)
            {
                // Reporting failures other than an unreachable endpoint are shown locally without
                // asking to send, so the report is not sent again in a loop.
                UnhandledExceptionDialog.Show(e, false, false);
            }
            finally
            {
                ConnectionHelper.CloseChannel(remoteErrorService);
            }

            return false;
        }
    }
}
