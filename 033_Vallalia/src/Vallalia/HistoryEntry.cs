/*
 * Pairs a stored state of a BaseObject with its history id; BaseObjectVersionCollection sorts
 * entries by this id to order them oldest to newest.
 */
using System;
using System.Diagnostics;

namespace Vallalia {
	[Serializable]
	[DebuggerDisplay("{historyId}, {item.GeaendertAm}: {item}")]
	public class HistoryEntry<T> where T : BaseObject {
		private readonly long historyId;
		private readonly T item;

		public HistoryEntry(long historyId, T item) {
			this.historyId = historyId;
			if (item == null) throw new ArgumentNullException("item");
			this.item = item;
		}

		public long HistoryId => historyId;

		public T Item => item;
	}
}
