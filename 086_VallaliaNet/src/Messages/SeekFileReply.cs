using System;

namespace Vallalia.Net.Messages
{
    /// <summary>
    /// The new position in the file.
    /// </summary>
    [Serializable]
    public class SeekFileReply : VirtualChannelReplyMessage
    {
        public SeekFileReply(Int32 requestId, Int64 position) : base(requestId)
        {
            this.Position = position;
        }

        public Int64 Position { get; private set; }
    }
}
