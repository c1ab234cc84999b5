/*
 * Lets the update system check the server version and download an update for the current server
 * id. DownloadUpdate stores the target stream and asks the server to send the update. The server
 * then pushes numbered parts to PartSuccessfull, which writes each one to that stream and raises
 * DownloadStateChanged.
 */
using QUAREFEN.Funkspiel.Client.Configuration;
using QUAREFEN.Funkspiel.Common;
using QUAREFEN.UpdateSystem;
using System;
using System.IO;
using System.ServiceModel;

namespace QUAREFEN.Funkspiel.Client.Services
{
    /// <summary>This class provides updates over the network for Funkspiel.</summary>
    public class UpdateService : BaseService, IUpdateServerConnection, IRemoteUpdateCallback
    {
        private Stream updateTarget;

        /// <summary>Gets the update service.</summary>
        protected IRemoteUpdateService Service => ServiceFactory.Get<CommonService>().RemoteService;

        public override void Initialize()
        {
            base.Initialize();
            // Registering as the update callback lets PartSuccessfull receive the server's parts.
            ServiceFactory.Get<CommonService>().UpdateCallback = this;
        }

        /// <summary>Downloads the update via HyperCache.</summary>
        /// <param name="stream">The stream.</param>
        /// <exception cref="UpdateFailedException"></exception>
        private void DownloadUpdateHyperCache(Stream stream)
        {
            // The target must be set before the request, because parts can arrive while
            // DownloadUpdate is running.
            updateTarget = stream;

            try
            {
                Service.DownloadUpdate();
            }
            catch (CommunicationException)
            {
                throw new UpdateFailedException();
            }
            catch (TimeoutException)
            {
                throw new UpdateFailedException();
            }
        }
        #region IRemoteUpdateCallback Members

        /// <summary>Provides a update of the specified file.</summary>
        /// <param name="part">The part.</param>
        /// <param name="partNumber">The part number.</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        public void PartSuccessfull(byte[] part, int partNumber)
        {
            if (part == null)
            {
                // A null part throws even when no download is active.
                throw new ArgumentNullException("part");
            }
            if (updateTarget != null)
            {
                updateTarget.Write(part, 0, part.Length);
                // The event reports partNumber + 1, so part 0 reports 1 and part 99 reports 100.
                RaiseDownloadStateChange(this, new DownloadStateChangedEventArgs(partNumber + 1));
            }
            // From part 99 on, the target is released and later parts are ignored. The stream is
            // not closed here; the caller keeps ownership of it.
            if (partNumber >= 99)
            {
                updateTarget = null;
            }
        }
        #endregion /* IRemoteUpdateCallback */

        #region IUpdateServerConnection Members

        public void Close()
        {
            ServiceFactory.Close(this);
        }

        public event EventHandler<DownloadStateChangedEventArgs> DownloadStateChanged;

        public VersionInfo Version
        {
            get
            {
                VersionInfo version = null;
                ExecuteSafe(delegate
                {
                    // version stays null if the call does not complete.
                    version = Service.GetVersion(ServerConfiguration.FunkspielId);
                }, 1, false);
                return version;
            }
        }

        public void DownloadUpdate(Stream stream)
        {
            DownloadUpdateHyperCache(stream);
        }
        #endregion /* IUpdateServerConnection */

        protected void RaiseDownloadStateChange(object sender, DownloadStateChangedEventArgs e)
        {
            // Raising is skipped when no handler is attached.
            if (DownloadStateChanged != null)
            {
                DownloadStateChanged(sender, e);
            }
        }
    }
}
