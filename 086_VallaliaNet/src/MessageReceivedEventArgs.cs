using System;
using Vallalia.Net.Messages;

namespace Vallalia.Net
{
    public class MessageReceivedEventArgs : EventArgs
    {
        public MessageReceivedEventArgs(VirtualChannelReplyMessage message)
        {
            this.Message = message;
        }

        public VirtualChannelReplyMessage Message { get; private set; }
    }
}
