using System;
using System.Collections;
using System.Collections.Generic;

using Vallalia.Rechnungswesen.Opos;

namespace Vallalia.Beratung.Objects
{
	/// <summary>
	/// The open items of a client for letter templates, each wrapped as a BausteinOpos (derived
	/// from its callers).
	/// </summary>
	public sealed class BausteinOpose : IEnumerable<BausteinOpos>
	{
		private readonly List<BausteinOpos> opose = new List<BausteinOpos>();

		/// <summary>
		/// PG: the documents of each account sum, in the order of the sums and their documents.
		/// </summary>
		internal BausteinOpose(IEnumerable<OposKontoSum> pgSummen)
		{
			if (pgSummen == null)
				throw new ArgumentNullException("pgSummen");
			foreach (OposKontoSum sum in pgSummen)
			{
				if (sum == null || sum.Belege == null)
					continue;
				foreach (OposKontoSumBeleg beleg in sum.Belege.Values)
					opose.Add(new BausteinOpos(beleg));
			}
		}

		/// <summary>
		/// PG: single documents, in the given order.
		/// </summary>
		internal BausteinOpose(IEnumerable<OposKontoSumBeleg> pgBelege)
		{
			if (pgBelege == null)
				throw new ArgumentNullException("pgBelege");
			foreach (OposKontoSumBeleg beleg in pgBelege)
				opose.Add(new BausteinOpos(beleg));
		}

		/// <summary>
		/// VB: the documents with the account names by account number (a number without a name
		/// gets none).
		/// </summary>
		internal BausteinOpose(IEnumerable<Vallalia.Fibu.OPOS.OPOSBeleg> vbBelege, Dictionary<ulong, string> kontoBezeichnungen)
		{
			if (vbBelege == null)
				throw new ArgumentNullException("vbBelege");
			foreach (Vallalia.Fibu.OPOS.OPOSBeleg beleg in vbBelege)
			{
				string bez = null;
				if (kontoBezeichnungen != null)
					kontoBezeichnungen.TryGetValue(beleg.Kontonummer, out bez);
				opose.Add(new BausteinOpos(beleg, bez));
			}
		}

		public int Count
		{
			get { return opose.Count; }
		}

		public IEnumerator<BausteinOpos> GetEnumerator()
		{
			return opose.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
