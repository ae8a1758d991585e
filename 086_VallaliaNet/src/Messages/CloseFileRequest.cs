using System;

namespace Vallalia.Net.Messages
{
    /// <summary>
    /// Closes a file opened by an OpenFileRequest.
    /// </summary>
    [Serializable]
    public class CloseFileRequest : VirtualChannelRequestMessage
    {
        public CloseFileRequest(Int32 mainRequestId)
        {
            this.MainRequestId = mainRequestId;
        }

        public Int32 MainRequestId { get; private set; }
    }
}
