namespace QUAREFEN.Funkspiel.Common
{
    /// <summary>
    /// Generic serivce type.
    /// </summary>
    public enum GenericServiceType
    {
        /// <summary>
        /// Group service.
        /// </summary>
        Group,

        /// <summary>
        /// Keyword service.
        /// </summary>
        Keyword,

        /// <summary>
        /// Lst State service.
        /// </summary>
        LstState,

        /// <summary>
        /// Management service.
        /// </summary>
        Management,

        /// <summary>
        /// State service.
        /// </summary>
        State,

        /// <summary>
        /// User service.
        /// </summary>
        User,

        /// <summary>
        /// Vehicle service.
        /// </summary>
        Vehicle,

        /// <summary>
        /// Warning service.
        /// </summary>
        Warning,

        /// <summary>
        /// Weather info service.
        /// </summary>
        WeatherInfo,

        /// <summary>
        /// Mission service
        /// </summary>
        Mission
    }
}
