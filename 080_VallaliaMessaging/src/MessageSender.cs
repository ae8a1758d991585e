using System;

namespace Vallalia.Messaging
{
    /// <summary>
    /// Der Absender einer Nachricht, wie er mit der Nachricht an die Empfänger übertragen wird.
    /// Er übernimmt die Identität des sendenden Clients; sendet ein Dienst über den Client der
    /// Host-Anwendung, dann tritt er unter dessen ID und Laufwerk auf.
    /// </summary>
    [Serializable]
    public sealed class MessageSender : ClientIdentity
    {
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="MessageSender"/>-Klasse.
        /// </summary>
        /// <param name="client">Der sendende Client.</param>
        /// <param name="hostClientId">Die ID des Host-Clients, in dessen Namen gesendet wird, oder Guid.Empty für die ID des Clients.</param>
        /// <param name="laufwerk">Das Laufwerk des Host-Clients oder null für das Laufwerk des Clients.</param>
        internal MessageSender(IClientIdentity client, Guid hostClientId, string laufwerk)
            : base(client, hostClientId, laufwerk)
        {
        }
    }
}
