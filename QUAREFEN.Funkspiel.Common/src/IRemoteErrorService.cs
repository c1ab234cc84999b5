using System;
using System.ServiceModel;

namespace QUAREFEN.Funkspiel.Common
{
    /// <summary>
    /// Service contract of a remote error service
    /// </summary>
    [ServiceContract]
    public interface IRemoteErrorService
    {
        /// <summary>
        /// Send the given exception.
        /// </summary>
        /// <param name="exm">Error which happened.</param>
        /// <param name="id">ID of the user.</param>
        /// <param name="userName">Name of the user.</param>
        [OperationContract]
        void Send(ExceptionMock exm, Guid id, String userName);
    }
}
