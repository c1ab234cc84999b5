namespace QUAREFEN.Funkspiel.Common
{
    /// <summary>
    /// Possible error of name verification.
    /// </summary>
    public enum CheckNameError
    {
        /// <summary>
        /// No error occured.
        /// </summary>
        None,

        /// <summary>
        /// An exception occured while checking.
        /// </summary>
        Exception,

        /// <summary>
        /// The entered name was empty.
        /// </summary>
        CanNotBeEmpty,

        /// <summary>
        /// THere are much to many chars entered.
        /// </summary>
        TooMuchChars,

        /// <summary>
        /// The entered name is blacklisted on the master server.
        /// </summary>
        Blacklisted,

        /// <summary>
        /// The entered name has an invalid char.
        /// </summary>
        InvalidChar,

        /// <summary>
        /// The name is already taken.
        /// </summary>
        NameNotAvailable,
    }
}
