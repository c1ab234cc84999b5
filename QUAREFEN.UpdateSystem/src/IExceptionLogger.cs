namespace QUAREFEN.UpdateSystem
{
  using System;

  /// <summary>
  /// Receives the exceptions of the updater.
  /// </summary>
  public interface IExceptionLogger
  {
    /// <summary>
    /// Logs the specified exception.
    /// </summary>
    /// <param name="ex">The exception.</param>
    /// <returns><c>true</c> if the exception was logged.</returns>
    bool Log(Exception ex);
  }
}
