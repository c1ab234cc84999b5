using System.ServiceModel;

namespace QUAREFEN.Funkspiel.Common
{
    /// <summary>
    /// Contract of message service.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IRemoteMessageCallback),
                     SessionMode = SessionMode.Required), 
     ServiceKnownType(typeof(Group)), 
     ServiceKnownType(typeof(User))]
    public interface IRemoteMessageService
    {
        /// <summary>
        /// Register in callback channel.
        /// </summary>
        [OperationContract]
        void Register();

        /// <summary>
        /// Alerts over all alert channels.
        /// </summary>
        /// <param name="mission">The mission to alert.</param>
        [OperationContract]
        void Alert(Mission mission);

        /// <summary>
        /// Alert over TeamSpeak with the given mode.
        /// </summary>
        /// <param name="message">The message to alert.</param>
        /// <param name="mode">The alert mode.</param>
        [OperationContract]
        void AlertTeamSpeak(string message, TeamspeakAlertMode mode);

        /// <summary>
        /// Alert over TeamSpeak with the given mode.
        /// </summary>
        /// <param name="message">The message to alert.</param>
        /// <param name="param">The param to alert.</param>
        /// <param name="mode">The alert mode.</param>
        [OperationContract(Name = "AlertTeamSpeak2")]
        void AlertTeamSpeak(string message, string param, TeamspeakAlertMode mode);
    }
}
