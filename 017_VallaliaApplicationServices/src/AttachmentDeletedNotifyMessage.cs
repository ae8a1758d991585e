namespace Vallalia.ApplicationServices
{
    using System;

    /// <summary>
    /// Notice that an attachment was deleted; it carries no data beyond the common attachment fields.
    /// </summary>
    [Serializable]
    internal sealed class AttachmentDeletedNotifyMessage : AttachmentNotifyMessage
    {
        internal AttachmentDeletedNotifyMessage()
        {
            this.State = AttachmentState.Deleted;
        }

        internal override NotifyMessageIds MessageId
        {
            get { return NotifyMessageIds.AttachmentDeleted; }
        }

        internal override int ExtraSerializedSize
        {
            get { return 0; }
        }

        internal override bool Deserialize(byte[] data, int offset)
        {
            return true;
        }

        internal override bool Serialize(byte[] data, int offset)
        {
            return true;
        }
    }
}
