using System;

namespace Vallalia.Net.Messages
{
    [Serializable]
    public class ClientInfoReplyMessage : VirtualChannelReplyMessage
    {
        public ClientInfoReplyMessage(Int32 requestId) : base(requestId)
        {
            this.ClientInfo = new ClientInfo();
        }

        public ClientInfo ClientInfo { get; private set; }
    }
}
