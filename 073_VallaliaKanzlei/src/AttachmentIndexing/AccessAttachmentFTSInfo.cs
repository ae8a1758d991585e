using System;
using Vallalia.Kanzlei;

namespace Vallalia.AttachmentIndexing
{
    /// <summary>
    /// The indexing state of one attachment of an attachment database (row of <c>tmp.mdbfts</c>): which attachment,
    /// in which version (time stamp, size, CRC), and how its last indexing went.
    /// </summary>
    [Serializable]
    public class AccessAttachmentFTSInfo
    {
        /// <summary>The id of the attachment in its database.</summary>
        public int AttachmentId { get; set; }

        /// <summary>When the attachment was last indexed.</summary>
        public DateTime TimeStamp { get; set; }

        /// <summary>The attachment's own time stamp when it was indexed.</summary>
        public DateTime AttachmentTimeStamp { get; set; }

        /// <summary>The attachment's size in bytes when it was indexed.</summary>
        public int Size { get; set; }

        public int CRC32 { get; set; }

        public AttIndexingState State { get; set; }

        /// <summary>How often indexing was tried again after a failure.</summary>
        public short Retries { get; set; }
    }
}
