namespace QUAREFEN.Funkspiel.Client.Services
{
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.Threading.Tasks;
    using QUAREFEN.Funkspiel.Client.Configuration;
    using QUAREFEN.Funkspiel.Common;
    using QUAREFEN.Gateway.Service;
    using QUAREFEN.Gateway.Service.Model;
    using System.Timers;
    using System.ServiceModel.Channels;
    using QUAREFEN.Core;

    /// <summary>
    /// Common service for common features
    /// </summary>
    public class CommonService : BaseService, IRemoteCommonCallback
    {
        private static Guid _NOTUSE_Id;

        /// <summary>
        /// Gets the funkspiel id related to current collection
        /// </summary>
        public Guid Id
        {
            get
            {
                // The id is cached in a static field, so every instance shares the first non-empty
                // configured id.
                if (_NOTUSE_Id.Equals(Guid.Empty))
                {
                    _NOTUSE_Id = ServerConfiguration.FunkspielId;
                }

                return _NOTUSE_Id;
            }
        }

        /// <summary>
        /// Gets the ping timer
        /// </summary>
        private readonly Timer pingTimer;

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonService" /> class.
        /// </summary>
        public CommonService()
            : base()
        {
            this.GenericCallback = new Dictionary<GenericServiceType, IRemoteGenericCallback>();
            // The timer fires once, 1000 ms after a start, and the handler restarts it, so pings
            // never overlap when a call runs longer than a second.
            this.pingTimer = new Timer(1000);
            this.pingTimer.AutoReset = false;
            this.pingTimer.Elapsed += this.Ping;
        }

        /// <summary>
        /// Initializes this instance
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            Gateway gateway = ServiceFactory.Get<GatewayService>().Get(this.Id);
            // The endpoint address is the gateway's forward prefix followed by the service name,
            // and callbacks from the server arrive on this instance.
            this.factory = new DuplexChannelFactory<IRemoteCommonService>(new InstanceContext(this), ConnectionHelper.Binding, gateway.ForwardTo + "CommonService");
        }

        private bool _NOTUSE_IsInvalidUser;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is invalid user
        /// </summary>
        public bool IsInvalidUser
        {
            get
            {
                return this._NOTUSE_IsInvalidUser;
            }

            set
            {
                if (this._NOTUSE_IsInvalidUser != value)
                {
                    this._NOTUSE_IsInvalidUser = value;
                    OnPropertyChanged("IsInvalidUser");
                }
            }
        }

        private bool _NOTUSE_IsOldVersion;

        /// <summary>
        /// Gets or sets a value indicating whether this service is using a old version and need to be updated
        /// </summary>
        public bool IsOldVersion
        {
            get
            {
                return this._NOTUSE_IsOldVersion;
            }

            set
            {
                if (this._NOTUSE_IsOldVersion != value)
                {
                    this._NOTUSE_IsOldVersion = value;
                    OnPropertyChanged("IsOldVersion");
                }
            }
        }

        private bool _NOTUSE_IsOnline;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is online
        /// </summary>
        public bool IsOnline
        {
            get
            {
                return this._NOTUSE_IsOnline;
            }

            set
            {
                if (this._NOTUSE_IsOnline != value)
                {
                    this._NOTUSE_IsOnline = value;
                    OnPropertyChanged("IsOnline");
                }
            }
        }

        private IRemoteCommonService _NOTUSE_RemoteService;

        /// <summary>
        /// The remote service factory
        /// </summary>
        private DuplexChannelFactory<IRemoteCommonService> factory;

        /// <summary>
        /// Gets the remote service.
        /// </summary>
        /// <value>
        /// The remote service.
        /// </value>
        public IRemoteCommonService RemoteService
        {
            get
            {
                // Every access checks the channel and reopens it when needed, so reading this
                // property can block on a network round trip and a login.
                this.Connect();
                return _NOTUSE_RemoteService;
            }
        }

        /// <summary>
        /// Gets the generic callback dictionary
        /// </summary>
        public Dictionary<GenericServiceType, IRemoteGenericCallback> GenericCallback { get; private set; }

        /// <summary>
        /// Gets or sets the message callback
        /// </summary>
        public IRemoteMessageCallback MessageCallback { get; set; }

        /// <summary>
        /// Gets or sets the update callback
        /// </summary>
        public IRemoteUpdateCallback UpdateCallback { get; set; }

        /// <summary>
        /// Gets or sets the file callback
        /// </summary>
        public IRemoteFileCallback FileCallback { get; set; }

        #region Service Handling
        private readonly object remoteServiceMutex = new object();

        /// <summary>
        /// Connects to remote service.
        /// </summary>
        private void Connect()
        {
            // The lock stops concurrent callers, such as the ping timer and a close handler, from
            // opening two channels at once.
            lock (this.remoteServiceMutex)
            {
                try
                {
                    IClientChannel client = this._NOTUSE_RemoteService as IClientChannel;

                    if (client == null)
                    {
                        this._NOTUSE_RemoteService = null;
                    }
                    else if (client.State != CommunicationState.Opened)
                    {
                        // A channel that is not open is dropped and its close handlers removed, so
                        // the old channel no longer triggers reconnects; then it is aborted to free it.
                        this.ReleaseChannel();
                    }

                    if (this._NOTUSE_RemoteService == null)
                    {
                        this._NOTUSE_RemoteService = new PerformanceClientFacade(this.factory.CreateChannel(new InstanceContext(this)));
                        AuthenticationService authenticationService = ServiceFactory.Get<AuthenticationService>();

                        // The ping comes before the login so an unreachable server throws here and
                        // the client goes offline.
                        this._NOTUSE_RemoteService.Ping();
                        // Login without arguments reuses the stored credentials and, on success,
                        // calls GoOnline, which reads the field assigned just above.
                        authenticationService.Login();

                        if (authenticationService.Authentication != null)
                        {
                            switch (authenticationService.Authentication.Type)
                            {
                                case AuthenticationResultType.Failed:
                                    this.IsInvalidUser = true;
                                    break;

                                case AuthenticationResultType.OldVersion:
                                    this.IsOldVersion = true;
                                    break;
                            }
                        }
                    }
                }
                catch
                {
                    // Any failure marks the client offline, then rethrows so the caller still sees
                    // the error.
                    this.IsOnline = false;
                    throw;
                }
            }
        }

        /// <summary>
        /// Sets the application online.
        /// </summary>
        public void GoOnline()
        {
            this.IsOnline = true;
            this.pingTimer.Start();

            if (ServiceFactory.Get<AuthenticationService>().Authentication != null
                && ServiceFactory.Get<AuthenticationService>().Authentication.Type == AuthenticationResultType.Success)
            {
                IClientChannel remoteService = this._NOTUSE_RemoteService as IClientChannel;
                // Close and fault handlers are hooked only after a successful login, so a failed
                // login never starts a reconnect loop.
                remoteService.Closed += this.Service_Closed;
                remoteService.Faulted += this.Service_Closed;

                // Each registered service gets a chance to reconnect, for example the message
                // service registering again for callbacks.
                foreach (object item in ServiceFactory.Services)
                {
                    BaseService service = item as BaseService;

                    if (service != null)
                    {
                        service.Connect();
                    }
                }
            }
        }

        /// <summary>
        /// Pings the service.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ElapsedEventArgs"/> instance containing the event data.</param>
        private void Ping(object sender, ElapsedEventArgs e)
        {
            // Accessing the remote service reconnects when the channel is down, so the ping also
            // drives reconnection.
            this.ExecuteSafe(() => { this.RemoteService.Ping(); }, 1, false);
            this.pingTimer.Start();
        }

        /// <summary>
        /// Releases the channel.
        /// </summary>
        private void ReleaseChannel()
        {
            IClientChannel client = this._NOTUSE_RemoteService as IClientChannel;

            if (client != null)
            {
                client.Closed -= this.Service_Closed;
                client.Faulted -= this.Service_Closed;
                client.Abort();
            }

            this._NOTUSE_RemoteService = null;
        }

        /// <summary>
        /// Services the closed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void Service_Closed(object sender, EventArgs e)
        {
            // if client was once disconnected, get online again and reconnect
            this.IsOnline = false;

            // The reconnect runs off the calling thread because close and fault events come from
            // the channel itself.
            this.ExecuteSafeAsync(() =>
                    {
                        this.Connect();
                    }, 1, false);
        }
        #endregion

        /// <summary>
        /// Occurs when [collection changed].
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="type">The type.</param>
        public void OnCollectionChanged(CollectionChangedInfo info, GenericServiceType type)
        {
            if (this.GenericCallback.ContainsKey(type))
            {
                // Callbacks are passed to a worker task so a slow handler cannot block the
                // server's callback call.
                Task.Factory.StartNew(() => this.GenericCallback[type].OnCollectionChanged(info, type));
            }
        }

        /// <summary>
        /// Informs the specified message.
        /// </summary>
        /// <param name="message">The message.</param>
        public void Inform(string message)
        {
            if (this.MessageCallback != null)
            {
                this.MessageCallback.Inform(message);
            }
        }

        /// <summary>
        /// Updates the related file part successfull
        /// </summary>
        /// <param name="part">The part.</param>
        /// <param name="partNumber">The part number</param>
        public void PartSuccessfull(byte[] part, int partNumber)
        {
            if (this.UpdateCallback != null)
            {
                this.UpdateCallback.PartSuccessfull(part, partNumber);
            }
        }

        /// <summary>
        /// Currents the part of file
        /// </summary>
        /// <param name="part">The part.</param>
        public void Part(byte[] part)
        {
            if (this.FileCallback != null)
            {
                this.FileCallback.Part(part);
            }
        }

        /// <summary>
        /// Finished the current file and notify if it is the last file
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="isLastFile">if set to <c>true</c> [is last file].</param>
        public void Finished(string fileName, bool isLastFile)
        {
            if (this.FileCallback != null)
            {
                this.FileCallback.Finished(fileName, isLastFile);
            }
        }

        private string _NOTUSE_News;

        /// <summary>
        /// Gets the news asynchron.
        /// </summary>
        /// <returns></returns>
        public Task<string> LoadNewsAsync()
        {
            return Task.Factory.StartNew(() =>
            {
                return this.LoadNews();
            });
        }

        /// <summary>
        /// Gets the news.
        /// </summary>
        /// <returns></returns>
        private string LoadNews()
        {
            // News is downloaded once per instance, and after a failure the fallback text is
            // cached too.
            if (this._NOTUSE_News == null)
            {
                this._NOTUSE_News = this.DownloadString("http://news.example/News/Plain/?category=update&filter=controlcenter") ?? Properties.Resources.NoNews;
            }

            return this._NOTUSE_News;
        }

        private string _NOTUSE_ShortNews;

        /// <summary>
        /// Gets the short news asynchron.
        /// </summary>
        /// <returns></returns>
        public Task<string> LoadShortNewsAsync()
        {
            return Task.Factory.StartNew(() =>
            {
                return this.LoadShortNews();
            });
        }

        /// <summary>
        /// Gets the short news.
        /// </summary>
        /// <returns></returns>
        private string LoadShortNews()
        {
            if (this._NOTUSE_ShortNews == null)
            {
                this._NOTUSE_ShortNews = this.DownloadString("http://news.example/News/Plain/?category=shortnews") ?? Properties.Resources.NoNews;
            }

            return this._NOTUSE_ShortNews;
        }

        /// <summary>
        /// Downloads the string from url.
        /// </summary>
        /// <param name="url">The URL.</param>
        /// <returns></returns>
        private string DownloadString(string url)
        {
            try
            {
                var result = WebHelper.DownloadString(url);

                // A reply starting with a tag is treated as an error page, logged and replaced by
                // the invalid-news text.
                if (result.StartsWith("<"))
                {
                    ServiceFactory.Get<ErrorReportService>().Log(new Exception(Properties.Resources.InvalidNews + System.Environment.NewLine + result));
                    return Properties.Resources.InvalidNews;
                }

                return System.Net.WebUtility.HtmlDecode(result).Trim();
            }
            catch (Exception ex)
            {
                ServiceFactory.Get<ErrorReportService>().Log(ex);
                // A null result lets the caller substitute the no-news text.
                return null;
            }
        }
    }
}
