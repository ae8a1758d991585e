using System;

namespace Vallalia.Net.Messages
{
    /// <summary>
    /// The position in the file.
    /// </summary>
    [Serializable]
    public class PositionFileReply : VirtualChannelReplyMessage
    {
        public PositionFileReply(Int32 requestId, Int64 position) : base(requestId)
        {
            this.Position = position;
        }

        public Int64 Position { get; private set; }
    }
}
