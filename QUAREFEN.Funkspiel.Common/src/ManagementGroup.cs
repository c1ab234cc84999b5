namespace QUAREFEN.Funkspiel.Common
{
    /// <summary>
    /// Management group identifiers.
    /// </summary>
    public enum ManagementGroup
    {
        /// <summary>
        /// None.
        /// </summary>
        None,
         
        /// <summary>
        /// Funkspiel group.
        /// </summary>
        Funkspiel,

        /// <summary>
        /// Website group.
        /// </summary>
        Webseite,

        /// <summary>
        /// Domain group.
        /// </summary>
        Domain,
    }
}
