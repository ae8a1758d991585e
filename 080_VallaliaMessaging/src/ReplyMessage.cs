using System;

namespace Vallalia.Messaging
{
    /// <summary>
    /// Basisklasse für jede Antwort-Nachricht.
    /// </summary>
    [Serializable]
    public abstract class ReplyMessage : BroadcastMessage
    {
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="ReplyMessage"/>-Klasse.
        /// </summary>
        /// <param name="replyToMessageId">Kennung der <see cref="BroadcastMessage"/>-Instanz, die diese Nachricht beantwortet.</param>
        protected ReplyMessage(Guid replyToMessageId)
        {
            // An empty id cannot identify the message being answered, so it is rejected here
            // rather than letting a reply reach peers with no matching request.
            if (replyToMessageId == Guid.Empty)
            {
                throw new ArgumentException("Die NachrichtenId ist ungültig.", "replyToMessageId");
            }

            // Set once and never changed afterwards; the private setter keeps the link to the
            // original message fixed after construction.
            this.ReplyToMessageId = replyToMessageId;
        }

        /// <summary>
        /// Liefert die Kennung der <see cref="BroadcastMessage"/>-Instanz, die durch diese Nachricht beantwortet wird.
        /// </summary>
        /// <value>Eine <see cref="Guid"/>.</value>
        public Guid ReplyToMessageId
        { get; private set; }
    }
}
