namespace QUAREFEN.Funkspiel.Common
{
    /// <summary>
    /// Configuration key for saving some Server or Client configuration in a key value pair.
    /// </summary>
    public enum ConfigurationKey
    {
        /// <summary>
        /// String for a Map mission.
        /// </summary>
        MissionText,
        
        /// <summary>
        /// Mission prefix for standard missions.
        /// </summary>
        MissionPrefix,
        
        /// <summary>
        /// Value indicating if only simple missions can be opened.
        /// </summary>
        MissionSimpleMode,
        
        /// <summary>
        /// Mission prefix for status report missions.
        /// </summary>
        StatusReportMissionPrefix,

        /// <summary>
        /// Mission prefix for communication status report missions.
        /// </summary>
        StatusReportCommunicationPrefix,

        /// <summary>
        /// Mission prefix for an alert on a TS2 server.
        /// </summary>
        TS2Prefix,
        
        /// <summary>
        /// Mission prefix for an alert on a TS3 server. 
        /// </summary>
        TS3Prefix,
        
        /// <summary>
        /// Sound of a alert when leaving the gauge.
        /// </summary>
        MelderSound,

        /// <summary>
        /// Sound of a key set in fms.
        /// </summary>
        FMSKeySound,

        /// <summary>
        /// Soung of a state setted in fms.
        /// </summary>
        FMSStateSound,

        /// <summary>
        /// Respiration sound
        /// </summary>
        RespirationSound,

        /// <summary>
        /// Respiration maximum filling value in bar
        /// </summary>
        RespirationMaxFilling,
        
        /// <summary>
        /// Respiration bottle size in l
        /// </summary>
        RespirationBottleSize,

        /// <summary>
        /// Respiration minimum consumption per minute for one person in bar
        /// </summary>
        RespirationMinConsumptionPerMinute,

        /// <summary>
        /// Respiration maximum consumption per minute for one person in bar
        /// </summary>
        RespirationMaxConsumptionPerMinute,

        /// <summary>
        /// Respiration saftey value of min filling of breathing bottle
        /// </summary>
        RespirationSaftyValue,

        /// <summary>
        /// Title of homepage.
        /// </summary>
        HomeCaption,

        /// <summary>
        /// Text of homepage.
        /// </summary>
        HomeText,

        /// <summary>
        /// Value wich contains if it's a custom, local or automatic view mode
        /// </summary>
        WeatherMode,

        /// <summary>
        /// Value of local location for weather imformations
        /// </summary>
        WeatherLocal,

        /// <summary>
        /// Determines if Vehicle state alert should be activated
        /// </summary>
        VehicleStateActivated,

        /// <summary>
        /// Mission prefix for Vehicle State on a TS2 and TS3 Server
        /// </summary>
        VehicleStatePrefix
    }
}
