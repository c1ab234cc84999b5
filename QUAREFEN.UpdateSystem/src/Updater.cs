/*
 * Checks an update server for a version newer than the local one, downloads the installer to the
 * temp folder, starts it silently and then signals the host to shut down. StartUpdate runs that
 * sequence on a background task, where each stage stops the chain by returning false or reporting
 * an error state. The server connection stays open only while an update is pending and is closed
 * once a check finds nothing or the download ends. Every step reports progress through
 * StateChanged, and download progress from the connection is forwarded the same way.
 */
namespace QUAREFEN.UpdateSystem
{
  using System;
  using System.ComponentModel;
  using System.Diagnostics;
  using System.IO;
  using System.Reflection;
  using System.Threading.Tasks;
  using QUAREFEN.UpdateSystem.Properties;

  public class Updater
  {
    private readonly VersionInfo localVersionInfo;

    private readonly IUpdateServerConnection serverConnection;

    public string LocalUpdateFile
    {
      get
      {
        // Path.GetTempPath returns a path ending in a directory separator, so plain concatenation
        // yields a valid file path.
        return Path.GetTempPath() + "brarizo-update.exe";
      }
    }

    public string BasePath
    {
      get
      {
        // Folder under the roaming application data directory, named after the entry assembly.
        return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
          @"\QUAREFEN-Programming\" + Assembly.GetEntryAssembly().GetName().Name;
      }
    }

    public string ErrorLogFile
    {
      get
      {
        return BasePath + @"\error.log";
      }
    }

    public IExceptionLogger Logger { get; set; }

    public Updater(IUpdateServerConnection connection, VersionInfo localVersion)
    {
      if (connection == null)
      {
        throw new ArgumentNullException("connection");
      }

      this.serverConnection = connection;
      // Download progress from the connection is relayed as Downloading states for the lifetime of
      // this instance.
      this.serverConnection.DownloadStateChanged += this.OnDownloadStateChanged;

      this.localVersionInfo = localVersion;
    }

    public Updater(IUpdateServerConnection connection, string localVersionFile)
      : this(connection, (VersionInfo)null)
    {
      if (String.IsNullOrEmpty(localVersionFile))
      {
        throw new ArgumentNullException("localVersionFile", Resources.EmptyLocaVersionFile);
      }

      this.localVersionInfo = VersionInfo.Deserialize(localVersionFile);
    }

    public enum State
    {
      Extract,
      Checking,
      Downloading,
      NoUpdateAvailable,
      ErrorCheck,
      ErrorDownloadLock,
      ErrorDownload,
      ErrorExtract,
      Shutdown
    }

    #region Log

    private void Log(Exception ex)
    {
      if (Logger == null)
      {
        // Without a logger, errors are appended to error.log, creating the folder first if needed.
        Directory.CreateDirectory(BasePath);
        File.AppendAllText(ErrorLogFile, (ex == null ? null : ex.ToString()) + Environment.NewLine + ex.Message
          + Environment.NewLine + ex.Source + Environment.NewLine + ex.StackTrace);
      }
      else
      {
        Logger.Log(ex);
      }
    }

    #endregion

    public bool IsNewUpdateAvailable()
    {
      try
      {
        this.RaiseChangeState(State.Checking, 0);
        // Reading Version queries the server; the Checking 0 and 100 states surround that call.
        var data = this.serverConnection.Version;
        this.RaiseChangeState(State.Checking, 100);

        if (data == null)
        {
          this.serverConnection.Close();
          this.RaiseChangeState(State.ErrorCheck, 0);
          return false;
        }

        // Dates decide freshness: a server date equal to or older than the local one means no
        // update.
        if (data.Date <= this.localVersionInfo.Date)
        {
          this.serverConnection.Close();
          this.RaiseChangeState(State.NoUpdateAvailable, 100);
          return false;
        }

        // The connection is left open only on this path so DownloadUpdate can use it.
        return true;
      }
      catch (Exception ex)
      {
        this.Log(ex);
        this.RaiseChangeState(State.ErrorCheck, 0);
      }

      this.serverConnection.Close();
      return false;
    }

    public void StartUpdate()
    {
      // Runs on a thread pool task, so StateChanged and Shutdown handlers are invoked off the
      // caller's thread.
      Task.Factory.StartNew(this.SyncStartUpdate);
    }

    protected void SyncStartUpdate()
    {
      if (!this.IsNewUpdateAvailable())
      {
        return;
      }

      if (!this.DownloadUpdate())
      {
        return;
      }

      this.ExtractUpdate();
    }

    #region Download

    public bool DownloadUpdate()
    {
      this.RaiseChangeState(State.Downloading, 0);
      Stream stream = null;

      try
      {
        // FileMode.Create overwrites any earlier download at the same path.
        stream = new FileStream(this.LocalUpdateFile, FileMode.Create);
        this.serverConnection.DownloadUpdate(stream);

        return true;
      }
      catch (IOException)
      {
        this.RaiseChangeState(State.ErrorDownloadLock, 0);
      }
      catch (UpdateFailedException)
      {
        this.RaiseChangeState(State.ErrorDownload, 0);
      }
      catch (Exception ex)
      {
        this.RaiseChangeState(State.ErrorDownload, 0);
        this.Log(ex);
      }
      finally
      {
        // Runs on success and failure, so after this method the connection is closed and
        // extraction relies only on the local file.
        if (stream != null)
        {
          stream.Close();
        }

        this.serverConnection.Close();
      }

      return false;
    }

    #endregion

    protected void OnDownloadStateChanged(object sender, DownloadStateChangedEventArgs e)
    {
      if (e == null)
      {
        throw new ArgumentNullException("e");
      }

      // The connection's state value is passed on as the progress percent.
      this.RaiseChangeState(State.Downloading, e.State);
    }

    #region Extract

    public void ExtractUpdate()
    {
      this.RaiseChangeState(State.Extract, 0);

      try
      {
        // Disposing the Process object frees its handle only; the started installer keeps running.
        using (var proc = new Process())
        {
          proc.StartInfo.WorkingDirectory = Directory.GetCurrentDirectory();
          proc.StartInfo.Arguments = "/silent";
          proc.StartInfo.FileName = this.LocalUpdateFile;

          proc.Start();
          this.RaiseChangeState(State.Extract, 100);
        }

        // Reached only if Start did not throw, so shutdown follows a launched installer.
        this.StartShutdown();
      }
      catch (Win32Exception)
      {
        this.RaiseChangeState(State.ErrorExtract, 0);
      }
      catch (Exception ex)
      {
        this.Log(ex);
        this.RaiseChangeState(State.ErrorExtract, 0);
      }
    }

    #endregion

    #region Shutdown Event

    public event EventHandler Shutdown;

    public void StartShutdown()
    {
      // The Shutdown state is reported only when a handler is subscribed to act on it.
      if (this.Shutdown != null)
      {
        this.RaiseChangeState(State.Shutdown, 100);
        this.Shutdown(this, new EventArgs());
      }
    }

    #endregion

    #region StateChange

    public event EventHandler<UpdateStateChangedEventArgs> StateChanged;

    public void RaiseChangeState(State state, int percent)
    {
      // Each enum value has a case, so msg is always replaced by its resource text.
      var msg = string.Empty;

      switch (state)
      {
        case State.Extract:
          msg = Resources.StateExtract;
          break;

        case State.Shutdown:
          msg = Resources.StateShutdown;
          break;

        case State.Checking:
          msg = Resources.StateCheck;
          break;

        case State.NoUpdateAvailable:
          msg = Resources.StateNoUpdate;
          break;

        case State.ErrorCheck:
          msg = Resources.StateErrorCheck;
          break;

        case State.ErrorDownloadLock:
          msg = Resources.StateErrorCheckLock;
          break;

        case State.ErrorDownload:
          msg = Resources.StateErrorDownload;
          break;

        case State.ErrorExtract:
          msg = Resources.StateErrorExtract;
          break;

        case State.Downloading:
          msg = Resources.StateLoading;
          break;
      }

      if (this.StateChanged != null)
      {
        this.StateChanged(this, new UpdateStateChangedEventArgs(msg, state, percent));
      }
    }

    #endregion
  }
}
