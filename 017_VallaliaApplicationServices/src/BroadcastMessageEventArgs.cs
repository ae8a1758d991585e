/*
 * Event data that hands one BroadcastMessage to subscribers; the Obsolete attribute points new
 * code to the messaging client instead.
 */
namespace Vallalia.ApplicationServices
{
    using System;

    [Obsolete("Nach Möglichkeit Vallalia.Messaging.ILocalClient in vallalia.Messaging.dll verwenden.")]
    public class BroadcastMessageEventArgs : EventArgs
    {
        readonly BroadcastMessage message;

        internal BroadcastMessageEventArgs(BroadcastMessage message)
        {
            this.message = message;
        }

        public BroadcastMessage Message
        {
            get { return message; }
        }
    }
}
