using System;

namespace Vallalia.Net.Messages
{
    /// <summary>
    /// The file is flushed.
    /// </summary>
    [Serializable]
    public class FlushFileReply : VirtualChannelReplyMessage
    {
        public FlushFileReply(Int32 requestId) : base(requestId)
        {
        }
    }
}
