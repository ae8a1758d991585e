using System;

namespace Vallalia.Net.Messages
{
    /// <summary>
    /// The file is saved.
    /// </summary>
    [Serializable]
    public class TransferSaveFileReply : VirtualChannelReplyMessage
    {
        public TransferSaveFileReply(Int32 requestId) : base(requestId)
        {
        }
    }
}
