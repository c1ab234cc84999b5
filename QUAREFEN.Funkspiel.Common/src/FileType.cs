namespace QUAREFEN.Funkspiel.Common
{
    /// <summary>
    /// Type of a file.
    /// </summary>
    public enum FileType
    {
        /// <summary>
        /// Unknown type.
        /// </summary>
        Unknown,

        /// <summary>
        /// Image type.
        /// </summary>
        Image,

        /// <summary>
        /// Audio type.
        /// </summary>
        Audio,

        /// <summary>
        /// Skin type.
        /// </summary>
        Skin,

        /// <summary>
        /// Extension type. This means a program.
        /// </summary>
        Extension,
    }
}
