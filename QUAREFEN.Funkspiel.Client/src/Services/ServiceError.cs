/*
 * Failure reasons a client service call can report; None means no error.
 */
namespace QUAREFEN.Funkspiel.Client.Services
{
    public enum ServiceError
    {
        None,
        ConnectionClosed,
        EndpointNotFoundError,
        CommunicationError,
        ServerDeactivated,
        OtherServer,
        Overdue,
        NoLogin,
        OldVersion
    }
}
