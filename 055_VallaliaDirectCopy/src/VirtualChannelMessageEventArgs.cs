/*
 * Event argument that hands one received VirtualChannelMessage to handlers; the message is set at
 * construction and is read-only.
 */
using System;

using Vallalia.DirectCopy.Messages;

namespace Vallalia.DirectCopy {
    public class VirtualChannelMessageEventArgs : EventArgs {
        private VirtualChannelMessage message;

        public VirtualChannelMessageEventArgs(VirtualChannelMessage message) {
            this.message = message;
        }

        public VirtualChannelMessage Message {
            get { return this.message; }
        }
    }
}
