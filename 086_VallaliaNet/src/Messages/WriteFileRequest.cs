using System;

namespace Vallalia.Net.Messages
{
    /// <summary>
    /// Writes to a file opened by an OpenFileRequest.
    /// </summary>
    [Serializable]
    public class WriteFileRequest : VirtualChannelRequestMessage
    {
        public WriteFileRequest(Int32 mainRequestId, Byte[] buffer, Int32 offset, Int32 count)
        {
            this.MainRequestId = mainRequestId;
            this.Buffer = buffer;
            this.Offset = offset;
            this.Count = count;
        }

        public Int32 MainRequestId { get; private set; }

        public Byte[] Buffer { get; private set; }

        public Int32 Offset { get; private set; }

        public Int32 Count { get; private set; }
    }
}
