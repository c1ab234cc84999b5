using System.ServiceModel;

namespace QUAREFEN.Funkspiel.Common
{
    /// <summary>
    /// Contract of activation service.
    /// </summary>
    [ServiceContract]
    public interface IRemoteActivationService
    {
        /// <summary>
        /// Checks weather a given activation ID is valid or not.
        /// </summary>
        /// <param name="id">Id of the activation.</param>
        /// <returns><value>True</value> if activation is valid otherwise <value>False</value></returns>
        [OperationContract]
        bool CheckActivation(string id);

        /// <summary>
        /// Checks weather a given activation ID is valid or not.
        /// </summary>
        /// <param name="id">Id of the activation.</param>
        /// <returns>A value describing the current state of the activation.</returns>
        [OperationContract]
        ActivationResult CheckActivation2(string id);

        /// <summary>
        /// Checks weather a given activation ID is valid or not.
        /// </summary>
        /// <param name="id">Id of the activation.</param>
        /// <returns>A value describing the current state of the activation.</returns>
        [OperationContract(Name = "NewActivation")]
        ActivationResult CheckActivation(System.Guid id);
    }
}
