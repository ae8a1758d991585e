using System;

namespace Vallalia.Net.Messages
{
    /// <summary>
    /// Sets the length of a file opened by an OpenFileRequest.
    /// </summary>
    [Serializable]
    public class SetLengthFileRequest : VirtualChannelRequestMessage
    {
        public SetLengthFileRequest(Int32 mainRequestId, Int64 length)
        {
            this.MainRequestId = mainRequestId;
            this.Length = length;
        }

        public Int32 MainRequestId { get; private set; }

        public Int64 Length { get; private set; }
    }
}
