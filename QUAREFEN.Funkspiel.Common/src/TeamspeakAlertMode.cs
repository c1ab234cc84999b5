namespace QUAREFEN.Funkspiel.Common
{
    /// <summary>
    /// Mode of the teamspeak alert.
    /// </summary>
    public enum TeamspeakAlertMode
    {
        /// <summary>
        /// No alert.
        /// </summary>
        None,

        /// <summary>
        /// Alert a mission.
        /// </summary>
        Mission,

        /// <summary>
        /// Alert a mission status report.
        /// </summary>
        MissionStatusReport,

        /// <summary>
        /// Alert a communication status report.
        /// </summary>
        CommunicationStatusReport,

        /// <summary>
        /// Alert only to ts2 servers.
        /// </summary>
        TS2Only,

        /// <summary>
        /// Alert only to ts3 servers.
        /// </summary>
        TS3Only
    }
}
