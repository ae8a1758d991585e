using System;
using System.Diagnostics;
using System.Threading;

namespace Vallalia.Net.Messages
{

    [Serializable]
    [DebuggerDisplay(">> #{Id} {GetType().Name}")]
    public abstract class VirtualChannelRequestMessage : VirtualChannelMessage, IDisposable
    {

        /// <summary>
        /// These fields are not serialized, so a deserialized copy holds null here.
        /// </summary>
        [NonSerialized]
        private ManualResetEvent replyArrived;

        [NonSerialized]
        private Object userState;

        [NonSerialized]
        private VirtualChannelReplyMessage reply;

        protected VirtualChannelRequestMessage() : base()
        {
            replyArrived = new ManualResetEvent(false);
        }

        ~VirtualChannelRequestMessage()
        {
            Dispose(false);
        }

        public Object UserState
        {
            get { return userState; }
            set { userState = value; }
        }

        public VirtualChannelReplyMessage Reply
        {
            get { return reply; }
            protected internal set
            {
                reply = value;
                // The reply is stored before signalling, so a woken waiter always sees it.
                ManualResetEvent arrived = replyArrived;
                if (arrived != null) arrived.Set();
            }     
        }

        public bool WaitForReply(int timeout)
        {
            // A recorded reply returns true without touching the event, so this still works after
            // disposal has nulled it.
            if (reply != null) return true;
            // The timeout is in milliseconds; -1 waits indefinitely, 0 only polls. Returns false
            // if it expires.
            return replyArrived.WaitOne(timeout);
        }

        #region IDisposable

        /// <summary>
        /// Dispose this VirtualChannelRequestMessage.
        /// </summary>
        public void Dispose()
        {
            // Call the overload that contains the actual dispose logic.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose this VirtualChannelRequestMessage.
        /// </summary>
        /// <param name="disposing">Indicates whether or not this method was called from the 
        /// IDisposable.Dispose() method (true), or from the finalizer (false).</param>
        protected virtual void Dispose(bool disposing)
        {
            // If the caller indicated that we're disposing
            if (disposing)
            {
                // Close the wait handle if it is not null.
                if (replyArrived != null)
                {
                    // The handle is closed only when disposing, since a finalizer must not touch
                    // other managed objects.
                    replyArrived.Close();
                    
                }
            }

            replyArrived = null;
        }

        #endregion

        [System.ComponentModel.Browsable(false)]
        public bool Cancelled { get; set; }
    }

}
