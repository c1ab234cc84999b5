/*
 * Wraps a remote service proxy so that each business call is timed with a Stopwatch, and the label
 * and elapsed milliseconds are queued. A background task drains the queue in batches and sends
 * them back through the same proxy's SubmitTraces. The IClientChannel members are forwarded
 * unchanged to the proxy viewed as a channel. Ping and SubmitTraces are forwarded without timing,
 * so sending traces never produces new traces. Callers and the drain task share the trace list and
 * the worker reference, which are guarded by two separate locks.
 */
using QUAREFEN.Funkspiel.Common;
using QUAREFEN.UpdateSystem;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading.Tasks;

namespace QUAREFEN.Funkspiel.Client.Services
{
  class PerformanceClientFacade : IRemoteCommonService, IRemoteConfigurationService, IRemoteMessageService, IRemoteWarningService, IRemoteGenericService2, IRemoteGroupService, IRemoteWeatherService, IRemoteActivationService, IRemoteAuthenticationService, IRemoteUpdateService, IRemoteSynchronizerService, IClientChannel
  {
    /// <summary>
    /// Receives every business call and every trace batch.
    /// </summary>
    readonly IRemoteCommonService service;
    /// <summary>
    /// The same proxy viewed as a channel. The `as` cast gives null when the proxy is not a
    /// channel, so the channel members below depend on the proxy being one.
    /// </summary>
    readonly IClientChannel channel;
    /// <summary>
    /// Holds the running drain task, or null when none is running. SubmitTraceAsync and the drain
    /// loop replace it under workerMutex.
    /// </summary>
    Task worker;
    readonly object workerMutex = new object();
    /// <summary>
    /// Holds pending (label, elapsed milliseconds) pairs. The list is locked on itself.
    /// </summary>
    readonly List<Tuple<string, long>> traces;

    public PerformanceClientFacade(IRemoteCommonService service)
    {
      this.service = service;
      this.channel = service as IClientChannel;

      traces = new List<Tuple<string, long>>();
    }

    /// <summary>
    /// Returns null so that void calls share the timing path of the generic overload.
    /// </summary>
    void Trace(String method, Action action)
    {
      this.Trace(method, () =>
      {
        action.Invoke();
        return (object)null;
      });
    }

    /// <summary>
    /// If the action throws, the stop and the queueing are skipped, so a failed call leaves no
    /// trace and its exception reaches the caller unchanged. A call that takes 12.7 ms is recorded
    /// as 12, because ElapsedMilliseconds counts whole milliseconds.
    /// </summary>
    T Trace<T>(String method, Func<T> action)
    {
      var watch = new Stopwatch();
      watch.Start();
      var returnValue = action.Invoke();
      watch.Stop();

      // The returned task is not awaited, so the caller neither waits for submission nor sees its
      // errors.
      this.SubmitTraceAsync(method, watch.ElapsedMilliseconds);

      return returnValue;
    }

    /// <summary>
    /// Here the two locks are taken one after the other and never nested. SubmitTraces nests the
    /// traces lock inside workerMutex, and these two orders cannot deadlock each other.
    /// </summary>
    Task SubmitTraceAsync(String method, long milliseconds)
    {
      lock(traces)
      {
        traces.Add(new Tuple<string, long>(method, milliseconds));
      }

      lock(workerMutex)
      {
        if (this.worker == null)
        {
          // Only one drain task exists at a time, because the null check and the start happen
          // together under workerMutex.
          this.worker = Task.Factory.StartNew(this.SubmitTraces);
        }
      }

      return this.worker;
    }

    /// <summary>
    /// Loops, each time swapping the whole queue for a local batch and sending it, until it finds
    /// the queue empty.
    /// </summary>
    void SubmitTraces()
    {
      try
      {
        while (true)
        {
          List<Tuple<string, long>> traceBuffer;

          // The worker is cleared under both locks when it finds the queue empty, so a trace that
          // is queued right after sees no worker and starts a new one.
          lock (workerMutex)
          lock (traces)
          {
            if (traces.Count == 0)
            {
              worker = null;
              return;
            }

            // Copies the list before clearing it so that the batch being sent is not changed by
            // callers that add traces meanwhile.
            traceBuffer = traces.ToList();
            traces.Clear();
          }

          // Runs outside both locks, so callers can keep queueing traces during the remote call.
          // The call resolves to the public overload below, which forwards without timing.
          SubmitTraces(traceBuffer);
        }
      }
      catch
      {
        // Clearing the worker lets the next SubmitTraceAsync start a fresh task after an
        // exception too.
        worker = null;
        // The failed batch was already taken off the queue, so its entries are not sent again. The
        // rethrow faults the worker task, and no caller observes that.
        throw;
      }
    }

    #region IChannel
    /// <summary>
    /// Each member in this region forwards straight to the underlying channel without timing.
    /// </summary>
    public void Abort()
    {
      this.channel.Abort();
    }

    public void Close()
    {
      this.channel.Close();
    }

    public void Close(TimeSpan timeout)
    {
      this.channel.Close(timeout);
    }

    public IAsyncResult BeginClose(AsyncCallback callback, object state)
    {
      return this.channel.BeginClose(callback, state);
    }

    public IAsyncResult BeginClose(TimeSpan timeout, AsyncCallback callback, object state)
    {
      return this.channel.BeginClose(timeout, callback, state);
    }

    public void EndClose(IAsyncResult result)
    {
      this.channel.EndClose(result);
    }

    public void Open()
    {
      this.channel.Open();
    }

    public void Open(TimeSpan timeout)
    {
      this.channel.Open(timeout);
    }

    public IAsyncResult BeginOpen(AsyncCallback callback, object state)
    {
      return this.channel.BeginOpen(callback, state);
    }

    public IAsyncResult BeginOpen(TimeSpan timeout, AsyncCallback callback, object state)
    {
      return this.channel.BeginOpen(timeout, callback, state);
    }

    public void EndOpen(IAsyncResult result)
    {
      this.channel.EndOpen(result);
    }

    public CommunicationState State
    {
      get { return this.channel.State; }
    }

    /// <summary>
    /// The subscription goes to the underlying channel, and this facade keeps no handler list of
    /// its own. The same holds for the other events.
    /// </summary>
    public event EventHandler Closed
    {
      add { this.channel.Closed += value; }
      remove { this.channel.Closed -= value; }
    }

    public event EventHandler Closing
    {
      add { this.channel.Closing += value; }
      remove { this.channel.Closing -= value; }
    }

    public event EventHandler Faulted
    {
      add { this.channel.Faulted += value; }
      remove { this.channel.Faulted -= value; }
    }

    public event EventHandler Opened
    {
      add { this.channel.Opened += value; }
      remove { this.channel.Opened -= value; }
    }

    public event EventHandler Opening
    {
      add { this.channel.Opening += value; }
      remove { this.channel.Opening -= value; }
    }

    public T GetProperty<T>() where T : class
    {
      return this.channel.GetProperty<T>();
    }

    public IExtensionCollection<IContextChannel> Extensions
    {
      get { return this.channel.Extensions; }
    }

    public bool AllowOutputBatching
    {
      get { return this.channel.AllowOutputBatching; }
      set { this.channel.AllowOutputBatching = value; }
    }

    public IInputSession InputSession
    {
      get { return this.channel.InputSession; }
    }

    public EndpointAddress LocalAddress
    {
      get { return this.channel.LocalAddress; }
    }

    public TimeSpan OperationTimeout
    {
      get { return this.channel.OperationTimeout; }
      set { this.channel.OperationTimeout = value; }
    }

    public IOutputSession OutputSession
    {
      get { return this.channel.OutputSession; }
    }

    public EndpointAddress RemoteAddress
    {
      get { return this.channel.RemoteAddress; }
    }

    public string SessionId
    {
      get { return this.channel.SessionId; }
    }

    /// <summary>
    /// Disposes only the wrapped channel. A drain task that is already running is not stopped and
    /// may still call the proxy.
    /// </summary>
    public void Dispose()
    {
      this.channel.Dispose();
    }

    public void DisplayInitializationUI()
    {
      this.channel.DisplayInitializationUI();
    }

    public IAsyncResult BeginDisplayInitializationUI(AsyncCallback callback, object state)
    {
      return this.channel.BeginDisplayInitializationUI(callback, state);
    }

    public void EndDisplayInitializationUI(IAsyncResult result)
    {
      this.channel.EndDisplayInitializationUI(result);
    }

    public bool AllowInitializationUI
    {
      get { return this.channel.AllowInitializationUI; }
      set { this.channel.AllowInitializationUI = value; }
    }

    public bool DidInteractiveInitialization
    {
      get { return this.channel.DidInteractiveInitialization; }
    }

    public Uri Via
    {
      get { return this.channel.Via; }
    }

    public event EventHandler<UnknownMessageReceivedEventArgs> UnknownMessageReceived
    {
      add { this.channel.UnknownMessageReceived += value; }
      remove { this.channel.UnknownMessageReceived -= value; }
    }
    #endregion

    #region IRemoteConfigurationService
    /// <summary>
    /// Both Set overloads record under the same label "Set", so their timings cannot be told apart.
    /// The two Get overloads share "Get" in the same way.
    /// </summary>
    public void Set(string key, string value)
    {
      this.Trace("Set", () => this.service.Set(key, value));
    }

    public void Set(ConfigurationKey key, string value)
    {
      this.Trace("Set", () => this.service.Set(key, value));
    }

    public string Get(string key)
    {
      return this.Trace("Get", () => this.service.Get(key));
    }

    public string Get(ConfigurationKey key)
    {
      return this.Trace("Get", () => this.service.Get(key));
    }
    #endregion

    #region IRemoteMessageService
    public void Register()
    {
      this.Trace("Register", () => this.service.Register());
    }

    public void Alert(Common.Mission mission)
    {
      this.Trace("Alert", () => this.service.Alert(mission));
    }

    public void AlertTeamSpeak(String message, TeamspeakAlertMode mode)
    {
      this.Trace("AlertTeamSpeak", () => this.service.AlertTeamSpeak(message, mode));
    }

    public void AlertTeamSpeak(String message, String param, TeamspeakAlertMode mode)
    {
      // Uses a separate label so that this overload is not merged with the two-argument one in the
      // traces.
      this.Trace("AlertTeamSpeak2", () => this.service.AlertTeamSpeak(message, param, mode));
    }
    #endregion

    #region IRemoteGenericService2
    public int GetNewId(GenericServiceType type)
    {
      // The label appends the enum name. For example, GenericServiceType.State gives "GetNewId
      // State", so timings are grouped per type.
      return this.Trace("GetNewId " + type.ToString(), () => this.service.GetNewId(type));
    }

    public object GetList(GenericServiceType type)
    {
      return this.Trace("GetList " + type.ToString(), () => this.service.GetList(type));
    }

    public bool Save(IList items, GenericServiceType type)
    {
      return this.Trace("Save " + type.ToString(), () => this.service.Save(items, type));
    }

    public bool Save(object item, GenericServiceType type)
    {
      // A single item is labelled "SaveItem …" and a list "Save …", so the two overloads stay
      // apart. Delete follows the same pattern.
      return this.Trace("SaveItem " + type.ToString(), () => this.service.Save(item, type));
    }

    public void Delete(object item, GenericServiceType type)
    {
      this.Trace("DeleteItem " + type.ToString(), () => this.service.Delete(item, type));
    }

    public void Delete(IList items, GenericServiceType type)
    {
      this.Trace("Delete " + type.ToString(), () => this.service.Delete(items, type));
    }
    #endregion

    #region IRemoteGroupService
    public void RemoveUser(IList<User> userList, int groupId)
    {
      // nameof yields only the member name, here "RemoveUser", with no interface prefix.
      this.Trace(nameof(IRemoteGroupService.RemoveUser), () => this.service.RemoveUser(userList, groupId));
    }
    #endregion

    #region IRemoteWarningService
    public string Export(string html, byte[] image)
    {
      return this.Trace(nameof(IRemoteWarningService.Export), () => this.service.Export(html, image));
    }
    #endregion

    #region IRemoteWeatherService
    public WeatherMode GetMode()
    {
      return this.Trace(nameof(IRemoteWeatherService.GetMode), () => this.service.GetMode());
    }

    public void SetMode(WeatherMode mode)
    {
      this.Trace(nameof(IRemoteWeatherService.SetMode), () => this.service.SetMode(mode));
    }

    public void SetLocal(string local)
    {
      this.Trace(nameof(IRemoteWeatherService.SetLocal), () => this.service.SetLocal(local));
    }

    public string GetLocal()
    {
      return this.Trace(nameof(IRemoteWeatherService.GetLocal), () => this.service.GetLocal());
    }
    #endregion

    #region IRemoteActivationService
    public bool CheckActivation(string id)
    {
      return this.Trace(nameof(IRemoteActivationService.CheckActivation), () => this.service.CheckActivation(id));
    }

    public ActivationResult CheckActivation2(string id)
    {
      return this.Trace(nameof(IRemoteActivationService.CheckActivation2), () => this.service.CheckActivation2(id));
    }

    public ActivationResult CheckActivation(Guid id)
    {
      // Uses a literal label, because nameof would give "CheckActivation", the same as the string
      // overload.
      return this.Trace("CheckActivation3", () => this.service.CheckActivation(id));
    }
    #endregion

    #region IRemoteAuthenticationService
    public AuthenticationResult Login(Credentials credentials)
    {
      return this.Trace(nameof(IRemoteAuthenticationService.Login), () => this.service.Login(credentials));
    }
    #endregion

    #region IRemoteUpdateService
    public VersionInfo GetVersion(Guid id)
    {
      return this.Trace(nameof(IRemoteUpdateService.GetVersion), () => this.service.GetVersion(id));
    }

    public void DownloadUpdate()
    {
      this.Trace(nameof(IRemoteUpdateService.DownloadUpdate), () => this.service.DownloadUpdate());
    }
    #endregion

    #region IRemoteSynchronizerService
    public FileInfoRepository GetFiles()
    {
      return this.Trace(nameof(IRemoteSynchronizerService.GetFiles), () => this.service.GetFiles());
    }

    public int DownloadFiles(DateTime lastUpdate)
    {
      return this.Trace(nameof(IRemoteSynchronizerService.DownloadFiles), () => this.service.DownloadFiles(lastUpdate));
    }

    public void UploadFile(string fileName, byte[] buffer)
    {
      this.Trace(nameof(IRemoteSynchronizerService.UploadFile), () => this.service.UploadFile(fileName, buffer));
    }
    #endregion

    #region IRemoteCommonService
    /// <summary>
    /// Not timed, so pings never enter the trace queue.
    /// </summary>
    public void Ping()
    {
      this.service.Ping();
    }

    /// <summary>
    /// The drain loop sends through here. If this were timed, each batch sent would queue a new
    /// trace, and the loop would never find the queue empty.
    /// </summary>
    public void SubmitTraces(List<Tuple<string, long>> traces)
    {
      this.service.SubmitTraces(traces);
    }
    #endregion
  }
}
