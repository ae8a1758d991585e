using System;
using System.Collections;
using System.Collections.Generic;

using DrariRia;

namespace Vallalia.Beratung.Objects
{
	/// <summary>
	/// The fiscal years of one address for letter templates, each wrapped as a BausteinZeitraum
	/// (written from its callers).
	/// </summary>
	public sealed class BausteinZeitraeume : IEnumerable<BausteinZeitraum>
	{
		private readonly List<BausteinZeitraum> zeitraeume = new List<BausteinZeitraum>();

		public BausteinZeitraeume()
		{
		}

		internal BausteinZeitraeume(IEnumerable<Vallalia.Stamm.Zeitraum> vbZeitraeume)
		{
			if (vbZeitraeume == null)
				throw new ArgumentNullException("vbZeitraeume");

			foreach (Vallalia.Stamm.Zeitraum zr in vbZeitraeume)
				zeitraeume.Add(new BausteinZeitraum(zr));
		}

		internal BausteinZeitraeume(IEnumerable<Wirtschaftsjahr> pgZeitraeume)
		{
			if (pgZeitraeume == null)
				throw new ArgumentNullException("pgZeitraeume");

			foreach (Wirtschaftsjahr wj in pgZeitraeume)
				zeitraeume.Add(new BausteinZeitraum(wj));
		}

		public int Count
		{
			get { return zeitraeume.Count; }
		}

		public void Add(BausteinZeitraum zeitraum)
		{
			if (zeitraum == null)
				throw new ArgumentNullException("zeitraum");

			zeitraeume.Add(zeitraum);
		}

		/// <summary>
		/// The period that contains the date (date part only), or null.
		/// </summary>
		public BausteinZeitraum GetZeitraumByDate(DateTime datum)
		{
			foreach (BausteinZeitraum zr in zeitraeume)
			{
				if (zr.Beginn <= datum.Date && datum.Date <= zr.Ende)
					return zr;
			}

			return null;
		}

		/// <summary>
		/// The period that contains the day before the start of the given one, or null.
		/// </summary>
		public BausteinZeitraum GetPreviousZeitraum(BausteinZeitraum zeitraum)
		{
			if (zeitraum == null)
				return null;

			return GetZeitraumByDate(zeitraum.Beginn.AddDays(-1));
		}

		/// <summary>
		/// The period that lies <paramref name="anzahl"/> periods after the one containing
		/// <paramref name="stichtag"/>. Missing periods on the way are added as plan periods of
		/// twelve months (number 0), as Zeitraeume.GetPlanZeitraeume plans them. Null when no
		/// period contains the reference date.
		/// </summary>
		public BausteinZeitraum CheckCreatePlanZeitraum(DateTime stichtag, int anzahl)
		{
			BausteinZeitraum zr = GetZeitraumByDate(stichtag);
			for (int i = 0; zr != null && i < anzahl; i++)
			{
				BausteinZeitraum next = GetZeitraumByDate(zr.Ende.AddDays(1));
				if (next == null)
				{
					DateTime start = zr.Ende.AddDays(1);
					DateTime end = zr.Ende.AddMonths(12);
					if (zr.Ende.Day == DateTime.DaysInMonth(zr.Ende.Year, zr.Ende.Month))
						end = new DateTime(end.Year, end.Month, DateTime.DaysInMonth(end.Year, end.Month));
					next = new BausteinZeitraum(new Vallalia.Stamm.Zeitraum(0, start, end));
					zeitraeume.Add(next);
				}
				zr = next;
			}

			return zr;
		}

		public IEnumerator<BausteinZeitraum> GetEnumerator()
		{
			return zeitraeume.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
