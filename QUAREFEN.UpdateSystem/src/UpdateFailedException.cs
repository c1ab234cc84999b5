namespace QUAREFEN.UpdateSystem
{
  using System;

  /// <summary>
  /// Thrown when the update could not be downloaded.
  /// </summary>
  public class UpdateFailedException : Exception
  {
  }
}
