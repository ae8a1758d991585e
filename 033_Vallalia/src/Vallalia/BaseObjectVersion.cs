/*
 * Wraps one state of a BaseObject with the time and user id it is attributed to, plus display
 * fields that a caller fills in later. The one-argument constructor marks the live object as
 * current, while the three-argument constructor takes a timestamp and user chosen by the caller
 * for a stored state.
 */
using System;
using System.Diagnostics;

namespace Vallalia {
	[Serializable]
	[DebuggerDisplay("Current: {IsCurrent} | {ErstelltVon,nq} ({ErstelltVonName,nq}) @ {TimeStamp} - {Item}")]
	public class BaseObjectVersion<T> where T : BaseObject {
		public BaseObjectVersion(T current) {
			if (current == null) throw new ArgumentNullException("current");

			Item = current;

			// A GeaendertAm later than DateTime.MinValue counts as a change, so the last change is
			// used; otherwise the creation time and creator apply.
			if (current.GeaendertAm > DateTime.MinValue) {
				TimeStamp = current.GeaendertAm;
				ErstelltVon = current.GeaendertVon;
			} else {
				TimeStamp = current.ErstelltAm;
				ErstelltVon = current.ErstelltVon;
			}

			IsCurrent = true;
		}

		public BaseObjectVersion(T item, DateTime timeStamp, string userId) {
			if (item == null) throw new ArgumentNullException("item");

			Item = item;
			TimeStamp = timeStamp;
			ErstelltVon = userId;
		}

		public T Item { get; }

		public bool IsCurrent { get; }

		public DateTime TimeStamp { get; }

		public string ErstelltVon { get; }

		public bool IsFirstVersion { get; internal set; }

		public string ErstelltVonName { get; set; }
		public string ErstelltVonInitialien { get; set; }
	}
}
