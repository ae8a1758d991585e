namespace Vallalia.Messaging
{
    /// <summary>
    /// Versendet einzelne Nachrichten an alle Clients eines Laufwerks, ohne dass der Aufrufer selbst als Client
    /// registriert ist.
    /// </summary>
    public static class MessageBroadcaster
    {
        /// <summary>
        /// Registriert für die Nachricht einen Client auf dem Laufwerk, sendet sie an alle Hosts und meldet den Client
        /// wieder ab (Dispose). Läuft der Broadcaster nicht, geht die Nachricht verloren.
        /// </summary>
        public static void BroadcastMessage(string laufwerk, BroadcastMessage message)
        {
            using (ILocalClient client = BroadcasterManager.RegisterClient(laufwerk, false))
            {
                client?.BroadcastMessage(message);
            }
        }
    }
}
