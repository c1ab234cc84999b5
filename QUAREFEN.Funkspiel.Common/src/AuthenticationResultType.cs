namespace QUAREFEN.Funkspiel.Common
{
    /// <summary>
    /// Result type of authentication.
    /// </summary>
    public enum AuthenticationResultType
    {
        /// <summary>
        /// LogIn failed.
        /// </summary>
        Failed,

        /// <summary>
        /// User is banned.
        /// </summary>
        Banned,

        /// <summary>
        /// Client has an old version
        /// </summary>
        OldVersion,

        /// <summary>
        /// LogIn was successfull
        /// </summary>
        Success,
    }
}
