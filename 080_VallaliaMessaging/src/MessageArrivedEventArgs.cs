using System;

namespace Vallalia.Messaging
{
    /// <summary>
    /// A broadcast message that arrived at a local client, with the client that sent it.
    /// </summary>
    public class MessageArrivedEventArgs : EventArgs
    {
        public MessageArrivedEventArgs(IMessageSender sender, BroadcastMessage message)
        {
            Sender = sender;
            Message = message;
        }

        public IMessageSender Sender { get; }

        public BroadcastMessage Message { get; }
    }
}
