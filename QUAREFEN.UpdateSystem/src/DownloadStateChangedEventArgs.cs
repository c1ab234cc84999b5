namespace QUAREFEN.UpdateSystem
{
  using System;

  /// <summary>
  /// Progress of a download.
  /// </summary>
  public class DownloadStateChangedEventArgs : EventArgs
  {
    public DownloadStateChangedEventArgs(int state)
    {
      this.State = state;
    }

    /// <summary>
    /// Gets the progress in percent.
    /// </summary>
    public int State { get; private set; }
  }
}
