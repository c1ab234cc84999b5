using System;
using System.Collections.Generic;
using QUAREFEN.Funkspiel.Common;

namespace QUAREFEN.Funkspiel.Client.Services
{
    /// <summary>
    /// Service for accessing configuration
    /// </summary>
    public class ConfigurationService : BaseService
    {
        protected IRemoteConfigurationService Service
        {
            get
            {
                return ServiceFactory.Get<CommonService>().RemoteService;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationService"/> class.
        /// </summary>
        public ConfigurationService()
            : base()
        {
            this.changedHandler = new Dictionary<string, List<ChangedEventHandler>>();
        }

        /// <summary>
        /// Sets the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public void Set(ConfigurationKey key, string value)
        {
            this.ExecuteSafe(() => { this.Service.Set(key, value); });
        }

        /// <summary>
        /// Sets the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public void Set(string key, string value)
        {
            this.ExecuteSafe(() => { this.Service.Set(key, value); });
        }

        /// <summary>
        /// Gets the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public string Get(ConfigurationKey key)
        {
            string value = null;
            // The value stays null when the remote call fails, so callers cannot tell a failure
            // from a missing key.
            this.ExecuteSafe(() => { value = this.Service.Get(key); });
            return value;
        }

        /// <summary>
        /// Gets the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public string Get(string key)
        {
            string value = null;
            this.ExecuteSafe(() => { value = this.Service.Get(key); });
            return value;
        }

        public delegate void ChangedEventHandler(string key, object value);
        private readonly Dictionary<string, List<ChangedEventHandler>> changedHandler;

        public void AddNotification(string key, ChangedEventHandler handler)
        {
            // Handlers are kept per key, and adding the same handler twice means it is called
            // twice.
            if (!this.changedHandler.ContainsKey(key))
            {
                this.changedHandler[key] = new List<ChangedEventHandler>();
            }

            this.changedHandler[key].Add(handler);
        }

        public void OnCollectionChanged(CollectionChangedInfo info)
        {
            if(info == null)
            {
                throw new ArgumentNullException("info");
            }

            // Only the first changed property selects the handlers, so the other names in the list
            // never trigger any.
            if(info.ChangedProperties.Count == 0 || !this.changedHandler.ContainsKey(info.ChangedProperties[0]))
            {
                return;
            }

            foreach (ChangedEventHandler handler in this.changedHandler[info.ChangedProperties[0]])
            {
                // The changed item is passed as the value, and handlers run on the calling thread
                // in the order they were added.
                handler(info.ChangedProperties[0], info.Item);
            }
        }
    }
}
