using System;
using System.Collections;
using System.Collections.Generic;

using Vallalia.Steuern;

namespace Vallalia.Beratung.Objects
{
	/// <summary>
	/// The tax offices of one person or client with tax kind and tax number (written for this
	/// build from its callers).
	/// </summary>
	public sealed class BausteinPersonFinanzaemter : IEnumerable<BausteinPersonFinanzamt>
	{
		private readonly List<BausteinPersonFinanzamt> finanzaemter = new List<BausteinPersonFinanzamt>();

		public BausteinPersonFinanzaemter()
		{
		}

		internal BausteinPersonFinanzaemter(Vallalia.Stamm.MandantenFinanzaemter vbFinanzaemter)
		{
			if (vbFinanzaemter == null)
				throw new ArgumentNullException("vbFinanzaemter");
			foreach (Vallalia.Stamm.MandantenFinanzamt fa in vbFinanzaemter)
				finanzaemter.Add(new BausteinPersonFinanzamt(fa));
		}

		internal BausteinPersonFinanzaemter(IEnumerable<Steuerpflicht> pgSteuerpflichten)
		{
			if (pgSteuerpflichten == null)
				throw new ArgumentNullException("pgSteuerpflichten");
			foreach (Steuerpflicht sp in pgSteuerpflichten)
				finanzaemter.Add(new BausteinPersonFinanzamt(sp));
		}

		public int Count
		{
			get { return finanzaemter.Count; }
		}

		public IEnumerator<BausteinPersonFinanzamt> GetEnumerator()
		{
			return finanzaemter.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
