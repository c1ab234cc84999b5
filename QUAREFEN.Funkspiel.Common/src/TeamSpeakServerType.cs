namespace QUAREFEN.Funkspiel.Common
{
    /// <summary>
    /// Types of team speak servers.
    /// </summary>
    public enum TeamSpeakServerType
    {
        /// <summary>
        /// ServerQuery for TeamSpeak 2 servers.
        /// </summary>
        TS2,
        
        /// <summary>
        /// ServerQuery for TeamSpeak 3 servers.
        /// </summary>
        TS3,
    }
}
