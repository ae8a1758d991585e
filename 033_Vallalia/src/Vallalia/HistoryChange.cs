/*
 * Immutable record of one change: when it happened, who made it (Von) and a text description, each
 * set once in the constructor.
 */
using System;
using System.Diagnostics;

namespace Vallalia {
	[Serializable]
	[DebuggerDisplay("{Date,G} {Von}: {Description}")]
	public class HistoryChange {
		private readonly DateTime date;
		private readonly string von;
		private readonly string description;

		public HistoryChange(DateTime date, string von, string description) {
			this.date = date;
			this.von = von;
			this.description = description;
		}

		public string Von => von;

		public DateTime Date => date;

		public string Description => description;
	}
}
