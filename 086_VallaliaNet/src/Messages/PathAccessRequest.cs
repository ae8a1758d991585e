using System;

namespace Vallalia.Net.Messages
{
    /// <summary>
    /// Asks whether the client may write into a directory.
    /// </summary>
    [Serializable]
    public class PathAccessRequest : VirtualChannelRequestMessage
    {
        public PathAccessRequest(String path)
        {
            this.Path = path;
        }

        public String Path { get; private set; }
    }
}
