namespace QUAREFEN.UpdateSystem
{
  using System;
  using System.IO;
  using System.Runtime.Serialization;

  /// <summary>
  /// Version of an installation or of an update package.
  /// </summary>
  [DataContract]
  public class VersionInfo
  {
    /// <summary>
    /// Gets or sets the date of the version; a later date is a newer version.
    /// </summary>
    [DataMember]
    public DateTime Date { get; set; }

    /// <summary>
    /// Reads a version from its data contract XML file.
    /// </summary>
    /// <param name="fileName">The version file.</param>
    /// <returns>The version read from the file.</returns>
    public static VersionInfo Deserialize(string fileName)
    {
      using (var stream = File.OpenRead(fileName))
      {
        return (VersionInfo)new DataContractSerializer(typeof(VersionInfo)).ReadObject(stream);
      }
    }
  }
}
