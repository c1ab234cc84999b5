namespace QUAREFEN.Funkspiel.Common
{
    /// <summary>
    /// Possible error of data verification.
    /// </summary>
    public enum CheckResponsibleError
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
        /// The entered data was empty.
        /// </summary>
        CanNotBeEmpty,

        /// <summary>
        /// Too much chars enterd.
        /// </summary>
        TooMuchChars,

        /// <summary>
        /// Entered mail is known to make a mistake.
        /// </summary>
        MailKnownError,

        /// <summary>
        /// The entered mail is blacklisted on the master server.
        /// </summary>
        MailBlacklisted,

        /// <summary>
        /// The entered mail is blocked.
        /// </summary>
        MailBlocked,

        /// <summary>
        /// The entered mail has an invalid schema.
        /// </summary>
        MailInvalid,
    }
}
