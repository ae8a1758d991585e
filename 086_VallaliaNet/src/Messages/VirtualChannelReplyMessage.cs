using System;
using System.Diagnostics;

namespace Vallalia.Net.Messages
{
    /// <summary>
    /// The answer to a request, naming it by its Id.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("<< #{RequestId} {GetType().Name}")]
    public abstract class VirtualChannelReplyMessage : VirtualChannelMessage
    {
        [NonSerialized]
        private VirtualChannelRequestMessage request;

        protected VirtualChannelReplyMessage(Int32 requestId)
        {
            this.RequestId = requestId;
        }

        public Int32 RequestId { get; private set; }

        /// <summary>
        /// The pending request this reply answers, set on the receiving side.
        /// </summary>
        public VirtualChannelRequestMessage Request
        {
            get { return request; }
            set { request = value; }
        }
    }
}
