namespace QUAREFEN.Funkspiel.Common
{
    /// <summary>
    /// Rights of an user.
    /// </summary>
    public enum Right
    {
        /// <summary>
        /// No right.
        /// </summary>
        None,
        
        /// <summary>
        /// LST access.
        /// </summary>
        [System.Obsolete]
        Lst,
        
        /// <summary>
        /// Mission access.
        /// </summary>
        Missions,

        /// <summary>
        /// Mission delete access.
        /// </summary>
        MissionDelete,
        
        /// <summary>
        /// Map access.
        /// </summary>
        Map,
        
        /// <summary>
        /// Map edit access.
        /// </summary>
        MapEdit,
        
        /// <summary>
        /// Metro map access.
        /// </summary>
        MetroMap,
        
        /// <summary>
        /// Metro map edit access.
        /// </summary>
        MetroMapEdit,
        
        /// <summary>
        /// Groups access.
        /// </summary>
        Groups,
        
        /// <summary>
        /// User access.
        /// </summary>
        Users,
        
        /// <summary>
        /// Vehicle management access.
        /// </summary>
        Vehicles,
        
        /// <summary>
        /// Vehicle overview access.
        /// </summary>
        VehiclesOverview,
        
        /// <summary>
        /// Vehicle management access.
        /// </summary>
        VehiclesCommunication,
        
        /// <summary>
        /// Setup access.
        /// </summary>
        Setup,
        
        /// <summary>
        /// Keyword setup access.
        /// </summary>
        SetupKeywords,
        
        /// <summary>
        /// TeamSpeak setup access.
        /// </summary>
        SetupTeamspeak,
        
        /// <summary>
        /// Communication setup access.
        /// </summary>
        SetupCommunication,
        
        /// <summary>
        /// Common setup access.
        /// </summary>
        SetupCommon,
        
        /// <summary>
        /// Mission setup access.
        /// </summary>
        SetupMissions,
        
        /// <summary>
        /// Sounds setup access.
        /// </summary>
        SetupSounds,
        
        /// <summary>
        /// Filemanager setup access.
        /// </summary>
        SetupFilemanager,

        /// <summary>
        /// Homepage setup access.
        /// </summary>
        SetupHome,

        /// <summary>
        /// Weather setup access.
        /// </summary>
        SetupWeather,

        /// <summary>
        /// Melder access.
        /// </summary>
        HardwareMelder,
        
        /// <summary>
        /// Geber access.
        /// </summary>
        HardwareGeber,
        
        /// <summary>
        /// Respiration access
        /// </summary>
        HardwareRespiration,
        
        /// <summary>
        /// Premium access.
        /// </summary>
        Premium,
        
        /// <summary>
        /// Administrator access.
        /// </summary>
        Administrator,

        /// <summary>
        /// Respiration Right
        /// </summary>
        Respiration,
    }
}
