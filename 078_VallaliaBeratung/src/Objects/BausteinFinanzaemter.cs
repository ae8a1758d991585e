using System;
using System.Collections;
using System.Collections.Generic;

namespace Vallalia.Beratung.Objects
{
	/// <summary>
	/// All tax offices for letter templates, found by number (written from its
	/// callers).
	/// </summary>
	public sealed class BausteinFinanzaemter : IEnumerable<BausteinFinanzamt>
	{
		private readonly List<BausteinFinanzamt> finanzaemter = new List<BausteinFinanzamt>();

		internal BausteinFinanzaemter(Vallalia.Stamm.Finanzaemter vbFinanzaemter)
		{
			if (vbFinanzaemter == null)
				throw new ArgumentNullException("vbFinanzaemter");
			foreach (Vallalia.Stamm.Finanzamt fa in vbFinanzaemter)
				finanzaemter.Add(new BausteinFinanzamt(fa));
		}

		internal BausteinFinanzaemter(IEnumerable<DrariRia.Finanzamt> pgFinanzaemter)
		{
			if (pgFinanzaemter == null)
				throw new ArgumentNullException("pgFinanzaemter");
			foreach (DrariRia.Finanzamt fa in pgFinanzaemter)
				finanzaemter.Add(new BausteinFinanzamt(fa));
		}

		/// <summary>
		/// The tax office with this number, or null.
		/// </summary>
		public BausteinFinanzamt this[int nummer]
		{
			get { return finanzaemter.Find(fa => fa.Nummer == nummer); }
		}

		public int Count
		{
			get { return finanzaemter.Count; }
		}

		public IEnumerator<BausteinFinanzamt> GetEnumerator()
		{
			return finanzaemter.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
