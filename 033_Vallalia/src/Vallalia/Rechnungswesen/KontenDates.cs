/*
 * Holds at most one date per KontenDatesTypes in a dictionary created on first set. Unset types
 * read as DateTime.MinValue, and IsOlder compares the stored dates with a reference date.
 */
namespace Vallalia.Rechnungswesen
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	[Serializable]
	public sealed class KontenDates
	{
		private Dictionary<KontenDatesTypes, DateTime> dates;

		internal KontenDates()
		{
		}

		public DateTime this[KontenDatesTypes typ]
		{
			get
			{
				DateTime returnValue;
				return this.dates != null && this.dates.TryGetValue(typ, out returnValue) ? returnValue : DateTime.MinValue;
			}

			set
			{
				if(this.dates == null) this.dates = new Dictionary<KontenDatesTypes, DateTime>(3);
				if (this.dates.ContainsKey(typ))
				{
					this.dates[typ] = value;
				}
				else
				{
					this.dates.Add(typ, value);
				}
			}
		}

		public bool IsOlder(DateTime dateTime, IEnumerable<KontenDatesTypes> types, IEnumerable<KontenDatesTypes> onlyDefinied)
		{
			if(types == null) throw new ArgumentNullException("types");

			if(this.dates == null || this.dates.Count == 0) return true;

			foreach(var t in types)
			{
				if(this[t] < dateTime)
				{
					// An earlier date counts unless it is unset and its type is in onlyDefinied;
					// e.g. MinValue for a listed type is skipped, while for an unlisted type it
					// returns true.
					if(this[t] > DateTime.MinValue || onlyDefinied == null || !onlyDefinied.Any(x => x == t))
					{
						return true;
					}
				}
			}

			return false;
		}

		public void Clear()
		{
			this.dates?.Clear();
		}

		public KontenDates Copy()
		{
			var returnValue = new KontenDates();
			// The copy gets its own dictionary, so later sets on one instance do not show in the
			// other.
			if (this.dates != null) returnValue.dates = new Dictionary<KontenDatesTypes, DateTime>(this.dates);
			return returnValue;
		}
	}
}
