using System;

namespace Vallalia.Kanzlei {
	/// <summary>
	/// One attachment database as the full-text index keeps it (table tmp.mdbinfo): identity, share and the
	/// indexing counters. Read by MdbFTSManager, passed to the indexing service by IIndexingServiceManager.
	/// </summary>
	[Serializable]
	public class MdbInfo {
		public int Id { get; set; }
		public Guid Kennung { get; set; }
		public AttachmentDatabaseType MdbType { get; set; }
		public DateTime ErstelltAm { get; set; }
		public string UncName { get; set; }
		public DateTime MdbTimeStamp { get; set; }
		public DateTime LastActivity { get; set; }
		public int LastCheckedAttachmentId { get; set; }
		public int TotalAttachmentCount { get; set; }
		public int IndexableAttachmentCount { get; set; }
		public int IndexedAttachmentCount { get; set; }
		public int FailedAttachmentCount { get; set; }
	}
}
