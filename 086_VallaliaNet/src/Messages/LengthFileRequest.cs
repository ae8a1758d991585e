using System;

namespace Vallalia.Net.Messages
{
    /// <summary>
    /// Asks for the length of a file opened by an OpenFileRequest.
    /// </summary>
    [Serializable]
    public class LengthFileRequest : VirtualChannelRequestMessage
    {
        public LengthFileRequest(Int32 mainRequestId)
        {
            this.MainRequestId = mainRequestId;
        }

        public Int32 MainRequestId { get; private set; }
    }
}
