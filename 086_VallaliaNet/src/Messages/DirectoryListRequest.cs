using System;

namespace Vallalia.Net.Messages
{
    /// <summary>
    /// Asks the client for the entries of a directory; the answer comes in parts of 50.
    /// </summary>
    [Serializable]
    public class DirectoryListRequest : VirtualChannelRequestMessage
    {
        public DirectoryListRequest(String directoryName)
        {
            this.DirectoryName = directoryName;
        }

        public String DirectoryName { get; private set; }
    }
}
