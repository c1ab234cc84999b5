/*
 * Sends registrations, mission alerts and TeamSpeak alerts to the server over the channel held by
 * CommonService, and turns messages the server pushes back into NewMessage events. Initialize
 * installs this instance as CommonService.MessageCallback, so CommonService.Inform forwards server
 * messages here. Connect registers with the server and is called by CommonService.GoOnline after a
 * successful login.
 */
using System;
using QUAREFEN.Funkspiel.Common;
using QUAREFEN.Core;

namespace QUAREFEN.Funkspiel.Client.Services
{
    public class MessageService : BaseService, IRemoteMessageCallback
    {
        /// <summary>
        /// Each access goes through CommonService.RemoteService, which reconnects first when the
        /// channel is not open.
        /// </summary>
        protected IRemoteMessageService Service
        {
            get
            {
                return ServiceFactory.Get<CommonService>().RemoteService;
            }
        }

        public override void Initialize()
        {
            base.Initialize();

            // Until this runs, CommonService.Inform drops incoming messages because
            // MessageCallback is null.
            ServiceFactory.Get<CommonService>().MessageCallback = this;
        }

        public void Register()
        {
            this.ExecuteSafe(() => this.Service.Register());
        }

        public void Alert(Mission mission)
        {
            if(mission == null)
            {
                // A null mission is ignored without any error.
                return;
            }

            this.ExecuteSafeAsync(() => this.Service.Alert(mission));
        }

        public void AlertTeamSpeak(string message, TeamspeakAlertMode mode)
        {
            this.AlertTeamSpeak(message, null, mode);
        }

        public void AlertTeamSpeak(string message, string parameter, TeamspeakAlertMode mode)
        {
            // A null or empty message is dropped; parameter may be null, as the shorter overload
            // passes.
            if(string.IsNullOrEmpty(message))
            {
                return;
            }

            this.ExecuteSafeAsync(() => this.Service.AlertTeamSpeak(message, parameter, mode));
        }

        /// <summary>
        /// GoOnline calls Connect on every service after a successful login, so registration is
        /// repeated after each such GoOnline.
        /// </summary>
        public override void Connect()
        {
            this.Register();
        }

        public event EventHandler<EventArgs<string>> NewMessage;

        public void Inform(string message)
        {
            // The event is raised on the thread that delivered the server callback, from a copy, so
            // a handler removed meanwhile on another thread leaves no null behind.
            EventHandler<EventArgs<string>> newMessage = this.NewMessage;
            if (newMessage != null)
            {
                newMessage(this, new EventArgs<string>(message));
            }
        }
    }
}
