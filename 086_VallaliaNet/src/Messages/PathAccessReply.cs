using System;

namespace Vallalia.Net.Messages
{
    /// <summary>
    /// Whether the client may write into the directory.
    /// </summary>
    [Serializable]
    public class PathAccessReply : VirtualChannelReplyMessage
    {
        public PathAccessReply(Int32 requestId, Boolean hasAccess) : base(requestId)
        {
            this.HasAccess = hasAccess;
        }

        public Boolean HasAccess { get; private set; }
    }
}
