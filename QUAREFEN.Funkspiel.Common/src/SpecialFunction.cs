namespace QUAREFEN.Funkspiel.Common
{
    /// <summary>
    /// Special function of dispatching.
    /// </summary>
    public enum SpecialFunction
    {
        /// <summary>
        /// None function.
        /// </summary>
        None,

        /// <summary>
        /// No alert.
        /// </summary>
        NoAlert,
    }
}
