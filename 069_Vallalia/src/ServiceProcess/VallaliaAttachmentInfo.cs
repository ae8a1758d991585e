using System;
using System.Diagnostics;

namespace Vallalia.ServiceProcess
{
    /// <summary>
    /// Indexing state of the attachments of one kind (clients, task areas or Postbuch) of an
    /// installation, with the counters that <see cref="Vallalia.Kanzlei.MdbInfo"/> also keeps per database.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{IndexedAttachmentCount}/{IndexableAttachmentCount}")]
    public class VallaliaAttachmentInfo
    {
        /// <summary>
        /// Number of all attachments
        /// </summary>
        public long TotalAttachmentCount { get; set; }

        /// <summary>
        /// Number of attachments that qualify for the index
        /// </summary>
        public long IndexableAttachmentCount { get; set; }

        /// <summary>
        /// Number of attachments that are already indexed
        /// </summary>
        public long IndexedAttachmentCount { get; set; }

        /// <summary>
        /// Number of attachments whose indexing failed
        /// </summary>
        public long FailedAttachmentCount { get; set; }

        /// <summary>
        /// Copies all updatable properties of this object to another instance.
        /// </summary>
        /// <param name="destination">Target instance</param>
        public void CopyTo(VallaliaAttachmentInfo destination)
        {
            if (destination == null)
            {
                throw new ArgumentNullException(nameof(destination));
            }

            destination.FailedAttachmentCount = FailedAttachmentCount;
            destination.IndexableAttachmentCount = IndexableAttachmentCount;
            destination.IndexedAttachmentCount = IndexedAttachmentCount;
            destination.TotalAttachmentCount = TotalAttachmentCount;
        }
    }
}
