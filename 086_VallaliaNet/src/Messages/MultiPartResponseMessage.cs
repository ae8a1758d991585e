using System;

namespace Vallalia.Net.Messages
{
    /// <summary>
    /// One of several replies to a request; the request stays pending until the part flagged Last.
    /// </summary>
    [Serializable]
    public abstract class MultiPartResponseMessage : VirtualChannelReplyMessage
    {
        [CLSCompliant(false)]
        protected MultiPartResponseMessage(Int32 requestId, DataFlag partFlag) : base(requestId)
        {
            this.PartFlag = partFlag;
        }

        [CLSCompliant(false)]
        public DataFlag PartFlag { get; private set; }
    }
}
