using System;

namespace Vallalia.Net.Messages
{
    /// <summary>
    /// The bytes read from the file.
    /// </summary>
    [Serializable]
    public class ReadFileReply : VirtualChannelReplyMessage
    {
        public ReadFileReply(Int32 requestId, Int32 bytesRead, Byte[] buffer) : base(requestId)
        {
            this.BytesRead = bytesRead;
            this.Buffer = buffer;
        }

        public Int32 BytesRead { get; private set; }

        public Byte[] Buffer { get; private set; }
    }
}
