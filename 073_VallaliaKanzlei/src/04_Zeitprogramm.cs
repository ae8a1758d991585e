/*
 * Holds the dated work-time programs of one Sachbearbeiter and picks the program that applies on a
 * given day. Each program carries the day from which it applies. The assignment class keeps its
 * programs in a dictionary sorted newest first, so a lookup walks backwards from the latest start
 * date.
 */
using System;
using System.Collections.Generic;

using Vallalia.IndexingLib;
using Vallalia.Data;


namespace Vallalia.Kanzlei
{
	[Serializable()]
	[System.Diagnostics.DebuggerDisplay("{SbNummer} Ab {GueltigAb} {Bezeichnung} {Bemerkung}")]
	public class SachbearbeiterZeitprogramm : Zeitprogramm
	{
		private DateTime	gueltigAb;

		public SachbearbeiterZeitprogramm()
		{
		}

		#region Properties

		public int SbNummer
		{
			get; set;
		}

		public DateTime GueltigAb
		{
			get
			{
				return this.gueltigAb;
			}
			set
			{
				// Values at or before NullDate.Value become DateTime.MinValue, and later values
				// lose their time of day, so two programs starting on the same day get the same
				// key.
				this.gueltigAb = (value > NullDate.Value ? value.Date : DateTime.MinValue);
			}
		}

		#endregion
	}


	[Serializable()]
	[System.Diagnostics.DebuggerDisplay("Sb {SbNummer}: {Count} Programme")]
	public class SachbearbeiterZeitprogrammZuordnung
	{
		#region Private members

		private readonly SortedDictionary<DateTime, SachbearbeiterZeitprogramm>	programme;

		#endregion
		#region Auxiliary classes

		private class ReverseDateTimeComparer : Comparer<DateTime>
		{
			#region IComparer<DateTime> Member

			public override int Compare(DateTime x, DateTime y)
			{
				// The arguments are swapped, so the dictionary enumerates the latest GueltigAb
				// first.
				return (y.CompareTo(x));
			}

			#endregion
		}

		#endregion

		public SachbearbeiterZeitprogrammZuordnung(int sbNum)
		{
			this.SbNummer = sbNum;
			this.programme = new SortedDictionary<DateTime, SachbearbeiterZeitprogramm>(new ReverseDateTimeComparer());
		}

		#region Properties

		public int SbNummer
		{
			get; private set;
		}

		public int Count
		{
			get
			{
				return this.programme.Count;
			}
		}

		#endregion
		#region Methods

		public void Add(SachbearbeiterZeitprogramm item)
		{
			if (item == null)
				throw new ArgumentNullException("item");

			try
			{
				this.programme.Add(item.GueltigAb, item);
			}
			catch (ArgumentException)
			{
				// The duplicate-key error from SortedDictionary is rethrown with a message naming
				// the clashing start date.
				throw new ArgumentException(string.Format("Ein Zeitprogramm mit der Gültigkeit ab {0} ist bereits enthalten.", item.GueltigAb), "item");
			}
		}

		public SachbearbeiterZeitprogramm GetProgramm(DateTime stichtag)
		{
			foreach (KeyValuePair<DateTime,SachbearbeiterZeitprogramm> program in this.programme)
			{
				// The first key not after stichtag is the newest start in force. For example, with
				// keys in July and January, a March stichtag skips July and returns January. A
				// stichtag before every key returns null.
				if (program.Key <= stichtag)
					return program.Value;
			}

			return null;
		}

		#endregion
	}
}
