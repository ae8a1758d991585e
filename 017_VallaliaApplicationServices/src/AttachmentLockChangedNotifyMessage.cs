namespace Vallalia.ApplicationServices
{
    using System;

    /// <summary>
    /// Notice that an attachment was opened for editing (locked) or closed again (released); the
    /// lock travels as the common State field.
    /// </summary>
    [Serializable]
    internal sealed class AttachmentLockChangedNotifyMessage : AttachmentNotifyMessage
    {
        internal AttachmentLockChangedNotifyMessage()
        {
            this.State = AttachmentState.Closed;
        }

        internal override NotifyMessageIds MessageId
        {
            get { return NotifyMessageIds.AttachmentLockChanged; }
        }

        /// <summary>
        /// True while the attachment is open for editing.
        /// </summary>
        public bool Locked
        {
            get { return this.State == AttachmentState.Opening; }
            set { this.State = value ? AttachmentState.Opening : AttachmentState.Closed; }
        }

        internal override int ExtraSerializedSize
        {
            get { return 0; }
        }

        internal override bool Deserialize(byte[] data, int offset)
        {
            return this.State == AttachmentState.Opening || this.State == AttachmentState.Closed;
        }

        internal override bool Serialize(byte[] data, int offset)
        {
            return true;
        }
    }
}
