/*
 * Keeps one process-wide registry that holds a single instance of each service, keyed by its
 * runtime type, and creates it lazily on first access. The private constructor builds and
 * registers every service. It hooks the error report service into the unhandled-exception dialog
 * first. Instance then calls Initialize on each BaseService in insertion order. Get looks up a
 * service by its exact type, Close removes one, and Dispose disposes every service that implements
 * IDisposable.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using QUAREFEN.Gateway.Service;
using QUAREFEN.Workspace.View;

namespace QUAREFEN.Funkspiel.Client.Services
{
    public class ServiceFactory : IDisposable
    {
        private static ServiceFactory _NOTUSE_Instance;

        /// <summary>
        /// Keyed by each item's runtime type, so adding a second service of the same type throws.
        /// </summary>
        private readonly KeyedByTypeCollection<object> internalServices;

        public static ServiceFactory Instance
        {
            get
            {
                // Not synchronized. Initialize runs after the field is assigned, so a service that
                // reads Instance during Initialize gets this same object instead of creating
                // another.
                if (null == _NOTUSE_Instance)
                {
                    _NOTUSE_Instance = new ServiceFactory();
                    _NOTUSE_Instance.Initialize();
                }

                return _NOTUSE_Instance;
            }
        }

        /// <summary>
        /// Each call wraps the live collection rather than a copy, so later Close calls show
        /// through the wrapper.
        /// </summary>
        public static ReadOnlyCollection<object> Services => new ReadOnlyCollection<object>(Instance.internalServices);

        private ServiceFactory()
        {
            internalServices = new KeyedByTypeCollection<object>();

            var unhandledService = new ErrorReportService();

            UnhandledExceptionDialog.Service = unhandledService;

            Add(unhandledService);
            Add(new ActivationService());
            Add(new AuthenticationService());
            Add(new UserService());
            Add(new ConfigurationService());
            Add(new MissionService());
            Add(new GroupService());
            Add(new KeywordService());
            Add(new VehicleService());
            Add(new MessageService());
            Add(new UpdateService());
            Add(new StateService());
            Add(new LstStateService());
            Add(new SynchronizerService());
            Add(new WarningService());
            Add(new WeatherService());
            Add(new CommonService());
            Add(new GatewayService());
        }

        ~ServiceFactory()
        {
            Dispose(false);
        }

        private void Initialize()
        {
            foreach (var item in internalServices)
            {
                if (item is BaseService)
                {
                    (item as BaseService).Initialize();
                }
            }
        }

        private void Add(object service)
        {
            internalServices.Add(service);
        }

        public static T Get<T>()
        {
            if (!Instance.internalServices.Contains(typeof(T)))
            {
                // Lookup matches the exact registered type, so asking for an interface or base
                // class returns null here.
                return default(T);
            }

            return (T)Instance.internalServices[typeof(T)];
        }

        public static void Close(object service)
        {
            Instance.internalServices.Remove(service);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The finalizer passes false, so services are disposed only through an explicit
            // Dispose call.
            if (disposing && null != internalServices)
            {
                foreach (var item in internalServices)
                {
                    if (item is IDisposable)
                    {
                        (item as IDisposable).Dispose();
                    }
                }
            }
        }
    }
}
