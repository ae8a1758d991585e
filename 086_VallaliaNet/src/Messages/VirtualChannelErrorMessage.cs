using System;

namespace Vallalia.Net.Messages
{
    /// <summary>
    /// Tells the session that a request failed on the client, with the exception.
    /// </summary>
    [Serializable]
    public class VirtualChannelErrorMessage : VirtualChannelReplyMessage
    {
        public VirtualChannelErrorMessage(Int32 requestId, Exception error) : base(requestId)
        {
            this.Error = error;
        }

        public Exception Error { get; private set; }
    }
}
