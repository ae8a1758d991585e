using System;

namespace Vallalia.Net.Messages
{
    /// <summary>
    /// The scan has started; the images follow.
    /// </summary>
    [Serializable]
    public class DsScanStartedReply : VirtualChannelReplyMessage
    {
        public DsScanStartedReply(Int32 requestId) : base(requestId)
        {
        }
    }
}
