using System;

namespace Vallalia.Net.Messages
{
    /// <summary>
    /// The length of the file is set.
    /// </summary>
    [Serializable]
    public class SetLengthFileReply : VirtualChannelReplyMessage
    {
        public SetLengthFileReply(Int32 requestId) : base(requestId)
        {
        }
    }
}
