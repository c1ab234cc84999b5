using System.ServiceModel;

namespace QUAREFEN.Funkspiel.Common
{
    /// <summary>
    /// Contract for callback for file services.
    /// </summary>
    public interface IRemoteFileCallback
    {
        /// <summary>
        /// Sends a part of a file data.
        /// </summary>
        /// <param name="part">Part of file data.</param>
        [OperationContract(IsOneWay = true)]
        void Part(byte[] part);

        /// <summary>
        /// Tells that the file is finished.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="isLastFile">Indicates if the finished file is the last file or not.</param>
        [OperationContract(IsOneWay = true)]
        void Finished(string fileName, bool isLastFile);
    }
}
