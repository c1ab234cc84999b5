namespace QUAREFEN.UpdateSystem
{
  using System;

  /// <summary>
  /// State of the updater, with its text and progress.
  /// </summary>
  public class UpdateStateChangedEventArgs : EventArgs
  {
    public UpdateStateChangedEventArgs(string message, Updater.State state, int percent)
    {
      this.Message = message;
      this.State = state;
      this.Percent = percent;
    }

    public string Message { get; private set; }

    public Updater.State State { get; private set; }

    public int Percent { get; private set; }
  }
}
