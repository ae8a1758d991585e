using System;

namespace Vallalia.Net.Messages
{
    /// <summary>
    /// Asks for the position in a file opened by an OpenFileRequest.
    /// </summary>
    [Serializable]
    public class PositionFileRequest : VirtualChannelRequestMessage
    {
        public PositionFileRequest(Int32 mainRequestId)
        {
            this.MainRequestId = mainRequestId;
        }

        public Int32 MainRequestId { get; private set; }
    }
}
