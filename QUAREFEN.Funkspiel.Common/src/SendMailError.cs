namespace QUAREFEN.Funkspiel.Common
{
    /// <summary>
    /// Possible errors of sending mail.
    /// </summary>
    public enum SendMailError
    {
        /// <summary>
        /// No error.
        /// </summary>
        None,

        /// <summary>
        /// An Exception occured while sending.
        /// </summary>
        Exception,
    }
}
