/*
 * Connects to the messaging remoting service, either on this machine over IPC or on a host given
 * by URL. Both paths build the object URI from a base address plus the service type name. The
 * parameterless overload always requires Full authentication mode and registers the client IPC
 * channels first. The URL overload checks the mode only when asked.
 */
using System;
using System.Runtime.Remoting;

using Vallalia.Security;

namespace Vallalia.Messaging
{
    class RemoteServiceManager
    {
        public RemoteServiceManager() {}

        #region Internal interface

        internal static MessagingWellKnownService GetRemoteService()
        {
            if (AuthContext.Mode != AuthenticationMode.Full)
            {
                throw new InvalidOperationException("Benachrichtigungssystem ist im aktuellen Authentifizierungsmodus nicht verfügbar.");
            }

            BroadcasterManager.RegisterClientIpcChannels();

            string objectUri = "ipc://" + BroadcasterManager.GetIpcChannelName() + "/" + typeof(MessagingWellKnownService).Name;
            return RemotingServices.Connect(typeof(MessagingWellKnownService), objectUri) as MessagingWellKnownService;
        }

        internal static MessagingWellKnownService GetRemoteService(string url, bool checkAuthMode)
        {
            // Broadcaster's RemoteSenderWorker passes true here, so forwarded broadcasts also
            // require Full mode.
            if (checkAuthMode && AuthContext.Mode != AuthenticationMode.Full)
            {
                throw new InvalidOperationException("Benachrichtigungssystem ist im aktuellen Authentifizierungsmodus nicht verfügbar.");
            }

            // Object-URI erzeugen:
            string objectUri = url + "/" + typeof(MessagingWellKnownService).Name;
            return RemotingServices.Connect(typeof(MessagingWellKnownService), objectUri) as MessagingWellKnownService;
        }

        #endregion
    }
}
