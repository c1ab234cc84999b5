using QUAREFEN.UpdateSystem;
using System;
using System.ServiceModel;

namespace QUAREFEN.Funkspiel.Common
{
    /// <summary>
    /// Callback for the remote update service.
    /// </summary>
    public interface IRemoteUpdateCallback
    {
        /// <summary>
        /// Tells the client a part was successfull received.
        /// </summary>
        /// <param name="part">Part which was received.</param>
        /// <param name="partNumber">Number of the part.</param>
        [OperationContract(IsOneWay = true)]
        void PartSuccessfull(byte[] part, int partNumber);
    }

    /// <summary>
    /// The service contract for the remote update service.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IRemoteUpdateCallback), 
        Namespace = "http:/updates.example/Funkspiel/IRemoteUpdateService")]
    public interface IRemoteUpdateService
    {
        /// <summary>
        /// Gets the version of the delivered type.
        /// </summary>
        /// <param name="id">One of the possible ids. For more informations look at KYApplication.UpdateId.</param>
        /// <returns></returns>
        [OperationContract]
        VersionInfo GetVersion(Guid id);

        /// <summary>
        /// Downloads the available update.
        /// </summary>
        [OperationContract]
        void DownloadUpdate();
    }
}
