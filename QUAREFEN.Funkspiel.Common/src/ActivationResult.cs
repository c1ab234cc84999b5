namespace QUAREFEN.Funkspiel.Common
{
    /// <summary>
    /// Activation result.
    /// </summary>
    public enum ActivationResult
    {
        /// <summary>
        /// No activation, error occured.
        /// </summary>
        Error,

        /// <summary>
        /// No activation found.
        /// </summary>
        Inactive,

        /// <summary>
        /// An activation was found and is active.
        /// </summary>
        Active,

        /// <summary>
        /// An activation was found but on another server.
        /// </summary>
        OtherServer,

        /// <summary>
        /// An activation was found but the the payment is overdue.
        /// </summary>
        Overdue,
    }
}
