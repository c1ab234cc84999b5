using System;
using System.ServiceModel;

namespace QUAREFEN.Funkspiel.Common
{
    /// <summary>
    /// Contract of warining service.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IRemoteGenericCallback),
                     SessionMode = SessionMode.Required)]

    public interface IRemoteWarningService : IRemoteGenericService2
    {
        /// <summary>
        /// Export the file to a dokument.
        /// </summary>
        /// <param name="html">The warning to export as html string.</param>
        /// <param name="image">The image to embedd.</param>
        /// <returns>The file name.</returns>
        [OperationContract]
        String Export(String html, byte[] image);
    }
}
