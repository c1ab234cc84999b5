using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace QUAREFEN.Funkspiel.Common
{
    /// <summary>
    /// Interface for common methods of the web service.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IRemoteCommonCallback),
                     SessionMode = SessionMode.Required)]
    public interface IRemoteCommonService : IRemoteConfigurationService, IRemoteMessageService, 
                                            IRemoteWarningService, IRemoteGenericService2, 
                                            IRemoteGroupService, IRemoteWeatherService, IRemoteActivationService,
                                            IRemoteAuthenticationService, IRemoteUpdateService, IRemoteSynchronizerService
    {
        /// <summary>
        /// Test service status.
        /// </summary>
        [OperationContract]
        void Ping();

        /// <summary>
        /// Submits the UI frame traces from the client.
        /// </summary>
        /// <param name="traces">The traces.</param>
        [OperationContract]
        void SubmitTraces(List<Tuple<string, long>> traces);
    }
}
