using System.ServiceModel;

namespace QUAREFEN.Funkspiel.Common
{
    /// <summary>
    /// Callback interface for sending messages to clients.
    /// </summary>
    public interface IRemoteMessageCallback
    {
        /// <summary>
        /// Informs the clients about a change,
        /// </summary>
        /// <param name="message">Message tells something about the change e.G. "Update" or "Restart".</param>
        [OperationContract(IsOneWay = true)]
        void Inform(string message);
    }
}
