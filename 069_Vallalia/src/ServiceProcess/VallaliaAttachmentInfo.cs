using System;
using System.Diagnostics;

namespace Vallalia.ServiceProcess
{
    /// <summary>
    /// Indizierungsstand der Anhänge einer Art (Mandanten, Vorgangsbereiche oder Postbuch) einer
    /// Installation, mit den Zählern, die auch <see cref="Vallalia.Kanzlei.MdbInfo"/> je Datenbank führt.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{IndexedAttachmentCount}/{IndexableAttachmentCount}")]
    public class VallaliaAttachmentInfo
    {
        /// <summary>
        /// Anzahl aller Anhänge
        /// </summary>
        public long TotalAttachmentCount { get; set; }

        /// <summary>
        /// Anzahl der Anhänge, die für den Index in Frage kommen
        /// </summary>
        public long IndexableAttachmentCount { get; set; }

        /// <summary>
        /// Anzahl der Anhänge, die bereits indiziert sind
        /// </summary>
        public long IndexedAttachmentCount { get; set; }

        /// <summary>
        /// Anzahl der Anhänge, bei denen die Indizierung fehlgeschlagen ist
        /// </summary>
        public long FailedAttachmentCount { get; set; }

        /// <summary>
        /// Kopiert alle aktualisierbaren Eigenschaften dieses Objektes in eine andere Instanz.
        /// </summary>
        /// <param name="destination">Ziel-Instanz</param>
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
