namespace QUAREFEN.UpdateSystem
{
  using System;
  using System.IO;

  /// <summary>
  /// Connection to the server that provides the updates.
  /// </summary>
  public interface IUpdateServerConnection
  {
    /// <summary>
    /// Gets the version available on the server, or null when it can't be asked.
    /// </summary>
    VersionInfo Version { get; }

    /// <summary>
    /// Downloads the update package into the given stream.
    /// </summary>
    /// <param name="stream">The target stream.</param>
    void DownloadUpdate(Stream stream);

    /// <summary>
    /// Closes the connection.
    /// </summary>
    void Close();

    /// <summary>
    /// Occurs when the download has progressed.
    /// </summary>
    event EventHandler<DownloadStateChangedEventArgs> DownloadStateChanged;
  }
}
