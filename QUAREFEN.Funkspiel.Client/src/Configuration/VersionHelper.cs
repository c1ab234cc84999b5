using System.IO;
using QUAREFEN.UpdateSystem;

namespace QUAREFEN.Funkspiel.Client.Configuration
{
    /// <summary>
    /// Gives the version of this client.
    /// </summary>
    public static class VersionHelper
    {
        /// <summary>
        /// Reads the version file that ships beside the client assembly.
        /// </summary>
        public static VersionInfo GetVersion()
        {
            return VersionInfo.Deserialize(Path.Combine(Path.GetDirectoryName(typeof(VersionHelper).Assembly.Location), "version.xml"));
        }
    }
}
