using QUAREFEN.Gateway.Service;
using QUAREFEN.Workspace.View;
using QUAREFEN.Funkspiel.Common;
using System;
using QUAREFEN.UpdateSystem;

namespace QUAREFEN.Funkspiel.Client.Services
{
    /// <summary>
    /// Service to report occurs errors
    /// </summary>
    public partial class ErrorReportService : BaseService, Workspace.IErrorReportService, IExceptionLogger
    {
        /// <summary>
        /// The remote service factory
        /// </summary>
        private System.ServiceModel.ChannelFactory<IRemoteErrorService> factory;

        /// <summary>
        /// Initializes this instance
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            CommonService commonService = ServiceFactory.Get<CommonService>();
            Gateway.Service.Model.Gateway gateway = ServiceFactory.Get<GatewayService>().Get(commonService.Id);

            // The error endpoint is built like the common service's endpoint, from the gateway
            // forward prefix for this funkspiel id.
            this.factory = new System.ServiceModel.ChannelFactory<IRemoteErrorService>(ConnectionHelper.Binding, gateway.ForwardTo + "ErrorService");
        }

        /// <summary>
        /// try log exception to remote
        /// </summary>
        /// <param name="ex"></param>
        /// <returns></returns>
        public bool Send(Exception ex, bool askUser, string description = null)
        {
            // Shows a dialog instead of sending directly, and always returns true.
            UnhandledExceptionDialog.Show(ex, true, askUser, description);
            return true;
        }

        /// <summary>
        /// Sends the ex.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <param name="description">The description.</param>
        /// <returns></returns>
        public bool SendAsync(Exception ex, bool askUser, string description = null)
        {
            UnhandledExceptionDialog.ShowDialog(ex, true, askUser, description);
            return true;
        }

        /// <summary>
        /// Logs the specified ex.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <returns></returns>
        public bool Log(Exception ex)
        {
            // This calls the single-argument overload, which sends straight to the server without
            // showing a dialog.
            return Send(ex);
        }

        /// <summary>
        /// Prepairs this instance.
        /// </summary>
        public void Prepair()
        {
            // nothing to do
        }

        /// <summary>
        /// nothing to do
        /// </summary>
        public void Connect()
        {
            // nothing to do
        }
    }
}
