/*
 * Ties the generic service to State records through its type key, and holds an upload outcome
 * together with an optional file.
 */
using QUAREFEN.Funkspiel.Common;

namespace QUAREFEN.Funkspiel.Client.Services
{
  public class StateService : GenericService<State, StateRepository>
  {
    public override GenericServiceType ServiceType
    {
      get { return GenericServiceType.State; }
    }
  }

  public class FileUploadResult
  {
    public FileUploadState State { get; set; }

    public FileInfo File { get; set; }

    /// <summary>
    /// Leaves State at its enum default and File null.
    /// </summary>
    public FileUploadResult()
    { }

    public FileUploadResult(FileUploadState state)
    {
      this.State = state;
    }

    public FileUploadResult(FileUploadState state, FileInfo file)
      : this(state)
    {
      this.File = file;
    }
  }
}
