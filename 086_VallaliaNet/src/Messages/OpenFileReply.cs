using System;

namespace Vallalia.Net.Messages
{
    /// <summary>
    /// The file is open; its length.
    /// </summary>
    [Serializable]
    public class OpenFileReply : VirtualChannelReplyMessage
    {
        public OpenFileReply(Int32 requestId, Int64 length) : base(requestId)
        {
            this.Length = length;
        }

        public Int64 Length { get; private set; }
    }
}
