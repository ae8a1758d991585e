/*
 * Builds a read-only, newest-first list of versions of a BaseObject from the current object and
 * its history entries, and can resolve user ids to names and initials. Index 0 always holds
 * Current, and the last element is flagged IsFirstVersion. Each mutating IList member throws
 * NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia {
	[Serializable]
	[System.Diagnostics.DebuggerDisplay("{Count}")]
	public class BaseObjectVersionCollection<T> : IList<BaseObjectVersion<T>> where T : BaseObject {
		private readonly List<BaseObjectVersion<T>> list;

		public BaseObjectVersionCollection(T current, IEnumerable<HistoryEntry<T>> history = null, Func<string, IDbUser> getUser = null) {
			if (current == null) throw new ArgumentNullException("current");

			Current = new BaseObjectVersion<T>(current);

			list = new List<BaseObjectVersion<T>>();
			if (history != null) {
				var ts = current.ErstelltAm;
				var user = current.ErstelltVon;
				// Each stored state is attributed to the change that produced it: the entry with
				// the lowest HistoryId gets the creation time and creator, and each later entry
				// gets the GeaendertAm and GeaendertVon of the entry before it. For example,
				// entries 5 and 7 get ErstelltAm and entry 5's GeaendertAm.
				foreach (var hitem in history.OrderBy(x => x.HistoryId)) {
					list.Add(new BaseObjectVersion<T>(hitem.Item, ts, user)); ts = hitem.Item.GeaendertAm; user = hitem.Item.GeaendertVon;
				}
				// Reversing makes the history newest-first before the current version is put in
				// front of it.
				list.Reverse();
			}

			list.Insert(0, this.Current);
			// With no history the list holds only Current, so Current itself is flagged
			// IsFirstVersion.
			list[list.Count - 1].IsFirstVersion = true;

			if (getUser != null) {
				foreach (var item in list) {
					var user = getUser(item.ErstelltVon);
					// An unknown user id falls back to placeholder initials and a name that
					// includes the raw id.
					if (user == null) {
						item.ErstelltVonInitialien = "??";
						item.ErstelltVonName = "Unbekannt (" + item.ErstelltVon + ")";
					} else {
						item.ErstelltVonInitialien = user.Initialen;
						item.ErstelltVonName = user.DisplayName;
					}
				}
			}
		}

		public BaseObjectVersion<T> Current { get; }

		public int Count => list.Count;

		public bool IsReadOnly => true;

		public BaseObjectVersion<T> this[int index] {
			get { return list[index]; }
			set { throw new NotSupportedException(); }
		}

		public int IndexOf(BaseObjectVersion<T> item) { return list.IndexOf(item); }

		public bool Contains(BaseObjectVersion<T> item) { return list.Contains(item); }

		public void CopyTo(BaseObjectVersion<T>[] array, int arrayIndex) { list.CopyTo(array, arrayIndex); }

		public IEnumerator<BaseObjectVersion<T>> GetEnumerator() { return (IEnumerator<BaseObjectVersion<T>>)list.GetEnumerator(); }

		IEnumerator IEnumerable.GetEnumerator() { return (IEnumerator)list.GetEnumerator(); }

		void ICollection<BaseObjectVersion<T>>.Add(BaseObjectVersion<T> item) { throw new NotSupportedException(); }
		void ICollection<BaseObjectVersion<T>>.Clear() { throw new NotSupportedException(); }
		bool ICollection<BaseObjectVersion<T>>.Remove(BaseObjectVersion<T> item) { throw new NotSupportedException(); }

		void IList<BaseObjectVersion<T>>.Insert(int index, BaseObjectVersion<T> item) { throw new NotSupportedException(); }
		void IList<BaseObjectVersion<T>>.RemoveAt(int index) { throw new NotSupportedException(); }
	}
}
