using System;
using System.Collections.Generic;

namespace Vallalia.Messaging
{
    /// <summary>
    /// Client-Programm auf dem lokalen Host. Dieses Objekt wird von der Client-Anwendung instanziiert und
    /// auf dem Remoting-Server registriert.
    /// </summary>
    public interface ILocalClient: IClientIdentity, IDisposable
    {
        /// <summary>
        /// Nachrichtenempfangsevent, wird aufgelößt, wenn Nachrichten an den Client versendet wurden.
        /// </summary>
        event EventHandler<MessageArrivedEventArgs> MessageArrived;

        /// <summary>
        /// Event wird aufgelößt, wenn die Liste der Meldungshosts (Clients auf anderen Rechnern) geändert wurde.
        /// </summary>
        event EventHandler HostsChanged;

        /// <summary>
        /// Fügt der Liste der zu empfangenden Nachrichten-Typen einen Typ hinzu.
        /// </summary>
        bool AddMessageType(Type messageType);

        /// <summary>
        /// Entfernt einen zu empfangenden Nachrichtentyp aus der Liste.
        /// </summary>
        bool RemoveMessageType(Type messageType);

        /// <summary>
        /// Broadcast einer Nachricht an interessierte Clients (hier in diesem Prozess) oder an den Host via Calback, von wo die Nachricht
        /// auch anderweitig verteilt wird.
        /// </summary>
        void BroadcastMessage(BroadcastMessage message);

        /// <summary>
        /// Broadcast einer Nachricht an einige lokale Clients.
        /// </summary>
        void BroadcastMessage(BroadcastMessage message, IEnumerable<IClientIdentity> clients);

        /// <summary>
        /// Broadcast einer Nachricht an alle lokalen Clients auf bestimmten Hosts. <paramref name="hosts"/> darf keine Elemente enthalten.
        /// </summary>
        void BroadcastMessage(BroadcastMessage message, IEnumerable<HostFile> hosts);

        /// <summary>
        /// Broadcast einer Nachricht an eine Anzahl Clients, deren VALLALIA-Client-GUIDs als Parameter übergeben werden.
        /// </summary>
        void BroadcastMessage(BroadcastMessage message, params IClientIdentity[] clients);
    }
}
