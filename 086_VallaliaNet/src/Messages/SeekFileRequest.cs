using System;
using System.IO;

namespace Vallalia.Net.Messages
{
    /// <summary>
    /// Moves the position of a file opened by an OpenFileRequest.
    /// </summary>
    [Serializable]
    public class SeekFileRequest : VirtualChannelRequestMessage
    {
        public SeekFileRequest(Int32 mainRequestId, Int64 offset, SeekOrigin origin)
        {
            this.MainRequestId = mainRequestId;
            this.Offset = offset;
            this.Origin = origin;
        }

        public Int32 MainRequestId { get; private set; }

        public Int64 Offset { get; private set; }

        public SeekOrigin Origin { get; private set; }
    }
}
