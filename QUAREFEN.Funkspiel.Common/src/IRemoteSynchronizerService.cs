using System;
using System.ServiceModel;

namespace QUAREFEN.Funkspiel.Common
{
    /// <summary>
    /// Interface for file synchronizing.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IRemoteFileCallback))]
    public interface IRemoteSynchronizerService
    {
        /// <summary>
        /// Gets the file list the client should have.
        /// </summary>
        /// <returns>The file list.</returns>
        [OperationContract]
        FileInfoRepository GetFiles();

        /// <summary>
        /// Downloads the files that has changed since the last updated time (<paramref name="lastUpdate"/>)
        /// </summary>
        /// <param name="lastUpdate">The last timestamp where the caller ran a update check.</param>
        /// <returns>Returns how many files were send to the client.</returns>
        [OperationContract]
        int DownloadFiles(DateTime lastUpdate);

        /// <summary>
        /// Uploads a file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="buffer">Content buffer of the file.</param>
        [OperationContract]
        void UploadFile(string fileName, byte[] buffer);
    }
}
