using System;

namespace Vallalia.Net.Messages
{
    /// <summary>
    /// The length of the file.
    /// </summary>
    [Serializable]
    public class LengthFileReply : VirtualChannelReplyMessage
    {
        public LengthFileReply(Int32 requestId, Int64 length) : base(requestId)
        {
            this.Length = length;
        }

        public Int64 Length { get; private set; }
    }
}
