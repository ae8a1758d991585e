/*
 * Plain data holder for one database entry: ids, UncName, timestamps, type, number and attachment
 * counters; it has no logic, and the debugger shows type, number, unquoted UncName and Kennung.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
	[Serializable]
	[System.Diagnostics.DebuggerDisplay("{MdbType} {Nummer} {UncName,nq} {Kennung}")]
	public class FTSMdbInfo
	{
		[ReadOnly(true)]
		public Int32 Id { get; set; }
		
		[Required]
		public System.Guid Kennung { get; set; }
		
		[Required]
		public DateTime ErstelltAm { get; set; }
		
		[Required]
		public string UncName { get; set; }
		
		public DateTime MdbTimeStamp { get; set; }
		
		public DateTime LastActivity { get; set; }
		
		public FTSDatabaseType MdbType { get; set; }
		
		public Int32 Nummer { get; set; }

		/// <summary>
		/// The four counters and the last checked id start at 0 on a new instance.
		/// </summary>
		public Int32 TotalAttachmentCount { get; set; } = 0;
		public Int32 IndexableAttachmentCount { get; set; } = 0;
		public Int32 IndexedAttachmentCount { get; set; } = 0;
		public Int32 FailedAttachmentCount { get; set; } = 0;
		public Int32 LastCheckedAttachmentId { get; set; } = 0;
	}
}
