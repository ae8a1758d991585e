using System;

namespace Vallalia.Messaging
{
    /// <summary>
    /// Mit dieser Nachricht wird mitgeteilt, dass Dokumente in Prozessen abgelegt wurden.
    /// </summary>
    [Serializable]
    public class ProzessDokumentCreatedMessage : BroadcastMessage
    {
        public ProzessDokumentCreatedMessage(Guid[] prozessGuids, long[] prozDokIds)
        {
            ProzessGuids = prozessGuids;
            ProzDokIds = prozDokIds;
        }

        /// <summary>Die Prozesse, in denen Dokumente abgelegt wurden.</summary>
        public Guid[] ProzessGuids { get; private set; }

        /// <summary>Die neuen Dokumenteinträge der Prozesse.</summary>
        public long[] ProzDokIds { get; private set; }
    }
}
