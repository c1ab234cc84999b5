using QUAREFEN.Funkspiel.Common;
using System;

namespace QUAREFEN.Funkspiel.Client.Services
{
    /// <summary>
    /// Warning list service that can also export warnings for map display.
    /// </summary>
    public class WarningService : GenericService<Warning, WarningRepository>
    {
        /// <summary>Gets the service type.</summary>
        /// <value>The service type.</value>
        public override GenericServiceType ServiceType
        {
            get
            {
                return GenericServiceType.Warning;
            }
        }

        /// <summary>Gets the service.</summary>
        /// <value>The service.</value>
        protected new IRemoteWarningService Service => base.Service as IRemoteWarningService;
        /// <summary>Exports the specified html.</summary>
        /// <param name="html">The html.</param>
        /// <param name="image">The image.</param>
        /// <param name="mapUrl">The map URL.</param>
        public void Export(string html, byte[] image, Action<string> mapUrl)
        {
            // Runs asynchronously; the callback receives the map address from the server call on
            // the worker thread, not the caller's.
            ExecuteSafeAsync(delegate
            {
                BeginExport(html, image, mapUrl);
            });
        }

        /// <summary>Begins the export.</summary>
        /// <param name="html">The html.</param>
        /// <param name="image">The image.</param>
        /// <param name="mapUrl">The map URL.</param>
        private void BeginExport(string html, byte[] image, Action<string> mapUrl)
        {
            string map = Service.Export(html, image);
            // Not called if Export throws.
            mapUrl(map);
        }
    }
}
