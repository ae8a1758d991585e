using System;
using System.Collections.Generic;

namespace Vallalia.Messaging
{
    /// <summary>
    /// Der Dienst, den der Broadcaster der Host-Anwendung (vallalia.authserver.exe) als Singleton
    /// registriert: die Clients des Rechners erreichen ihn über den IPC-Kanal, andere Hosts über
    /// den TCP-Kanal. Er reicht jeden Aufruf an den <see cref="BroadcasterManager"/> seines Prozesses weiter.
    /// </summary>
    public sealed class MessagingWellKnownService : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            // Der Dienst lebt, solange der Host läuft.
            return null;
        }

        public void RegisterClient(ILocalClient client)
        {
            BroadcasterManager.RegisterClient(client);
        }

        public void RemoveClient(ILocalClient client)
        {
            BroadcasterManager.InternalRemoveClient(client);
        }

        public bool AddClientMessageType(ILocalClient client, string messageType)
        {
            return BroadcasterManager.AddClientMessageType(client, messageType);
        }

        public bool RemoveClientMessageType(ILocalClient client, string messageType)
        {
            return BroadcasterManager.RemoveClientMessageType(client, messageType);
        }

        public HostFile[] GetActiveHosts(string laufwerk)
        {
            return new List<HostFile>(BroadcasterManager.InternalGetActiveClients(laufwerk)).ToArray();
        }

        public string GetLogEntries(bool clear)
        {
            return BroadcasterManager.InternalGetLogEntries(clear);
        }

        /// <summary>
        /// Liefert die Einträge dieses Hosts (<paramref name="host"/> null) oder die des angegebenen Hosts.
        /// </summary>
        public string GetLogEntries(HostFile host, bool clear)
        {
            if (host == null) return GetLogEntries(clear);
            return RemoteServiceManager.GetRemoteService(host.Url, false).GetLogEntries(clear);
        }

        public void BroadcastMessage(IMessageSender sender, IClientIdentity[] targetClients, string messageTypeName, byte[] messageData)
        {
            BroadcasterManager.BroadcastMessage(sender, targetClients, messageTypeName, messageData);
        }
    }
}
