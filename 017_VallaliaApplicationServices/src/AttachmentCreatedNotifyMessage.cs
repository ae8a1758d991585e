namespace Vallalia.ApplicationServices
{
    using System;

    /// <summary>
    /// Notice that an attachment was created; it carries no data beyond the common attachment fields.
    /// </summary>
    [Serializable]
    internal sealed class AttachmentCreatedNotifyMessage : AttachmentNotifyMessage
    {
        internal AttachmentCreatedNotifyMessage()
        {
            this.State = AttachmentState.Created;
        }

        internal override NotifyMessageIds MessageId
        {
            get { return NotifyMessageIds.AttachmentCreated; }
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
