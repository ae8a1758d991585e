using System;

namespace Vallalia.Net.Messages
{
    /// <summary>
    /// Asks the client to stop working on a pending request.
    /// </summary>
    [Serializable]
    public class CancelRequestMessage : VirtualChannelRequestMessage
    {
        public CancelRequestMessage(Int32 requestId)
        {
            this.RequestId = requestId;
        }

        public Int32 RequestId { get; private set; }
    }
}
