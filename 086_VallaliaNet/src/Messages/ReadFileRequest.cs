using System;

namespace Vallalia.Net.Messages
{
    /// <summary>
    /// Reads from a file opened by an OpenFileRequest.
    /// </summary>
    [Serializable]
    public class ReadFileRequest : VirtualChannelRequestMessage
    {
        public ReadFileRequest(Int32 mainRequestId, Int32 offset, Int32 buffersize)
        {
            this.MainRequestId = mainRequestId;
            this.Offset = offset;
            this.Buffersize = buffersize;
        }

        public Int32 MainRequestId { get; private set; }

        public Int32 Offset { get; private set; }

        public Int32 Buffersize { get; private set; }
    }
}
