using System;

namespace Vallalia.Net.Messages
{
    /// <summary>
    /// Flushes a file opened by an OpenFileRequest.
    /// </summary>
    [Serializable]
    public class FlushFileRequest : VirtualChannelRequestMessage
    {
        public FlushFileRequest(Int32 mainRequestId)
        {
            this.MainRequestId = mainRequestId;
        }

        public Int32 MainRequestId { get; private set; }
    }
}
