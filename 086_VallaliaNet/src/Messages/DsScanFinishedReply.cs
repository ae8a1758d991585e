using System;

namespace Vallalia.Net.Messages
{
    /// <summary>
    /// The scan is over (also when the scanner was not found).
    /// </summary>
    [Serializable]
    public class DsScanFinishedReply : VirtualChannelReplyMessage
    {
        public DsScanFinishedReply(Int32 requestId) : base(requestId)
        {
        }
    }
}
