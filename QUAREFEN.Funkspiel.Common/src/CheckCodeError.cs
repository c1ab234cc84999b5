namespace QUAREFEN.Funkspiel.Common
{
    /// <summary>
    /// Possible error of code verification.
    /// </summary>
    public enum CheckCodeError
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
        /// The entered code was empty.
        /// </summary>
        CanNotBeEmpty,

        /// <summary>
        /// Too much chars entered.
        /// </summary>
        TooMuchChars,

        /// <summary>
        /// Entered Code was not found.
        /// </summary>
        CodeNotFound,

        /// <summary>
        /// Entered Mail does not equal the entered code.
        /// </summary>
        CodeInvalid,
    }
}
