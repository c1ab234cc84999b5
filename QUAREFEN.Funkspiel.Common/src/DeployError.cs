namespace QUAREFEN.Funkspiel.Common
{
    /// <summary>
    /// Error of deployment.
    /// </summary>
    public enum DeployError
    {
        /// <summary>
        /// No error occured.
        /// </summary>
        None,

        /// <summary>
        /// An exception occured while deploying.
        /// </summary>
        Exception,

        /// <summary>
        /// The entered data are wrong.
        /// </summary>
        DeployInvalid,
    }
}
