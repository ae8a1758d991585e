using System;

namespace Vallalia.Net.Messages
{
    /// <summary>
    /// One scanned page as the image file's bytes.
    /// </summary>
    [Serializable]
    public class DsScannedImageReply : VirtualChannelReplyMessage
    {
        public DsScannedImageReply(Byte[] image, Int32 requestId) : base(requestId)
        {
            this.Image = image;
        }

        public Byte[] Image { get; private set; }
    }
}
