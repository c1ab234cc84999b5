namespace QUAREFEN.Funkspiel.Common
{
    /// <summary>
    /// Possible weather modes
    /// </summary>
    public enum WeatherMode
    {
        /// <summary>
        /// GPS device is used
        /// </summary>
        Automatic,

        /// <summary>
        /// Simple local Weather Reporting point is used
        /// </summary>
        Local,

        /// <summary>
        /// Custom weather mode.
        /// </summary>
        Custom,

        /// <summary>
        /// Returned when the server call fails.
        /// </summary>
        Train
    }
}
