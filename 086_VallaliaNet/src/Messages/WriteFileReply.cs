using System;

namespace Vallalia.Net.Messages
{
    /// <summary>
    /// The bytes were written.
    /// </summary>
    [Serializable]
    public class WriteFileReply : VirtualChannelReplyMessage
    {
        public WriteFileReply(Int32 requestId, Byte[] buffer) : base(requestId)
        {
            this.Buffer = buffer;
        }

        public Byte[] Buffer { get; private set; }
    }
}
