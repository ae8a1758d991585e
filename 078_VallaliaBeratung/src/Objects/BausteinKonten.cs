using System;
using System.Collections;
using System.Collections.Generic;

using Vallalia.Rechnungswesen;

namespace Vallalia.Beratung.Objects
{
	/// <summary>
	/// The accounts of one address for letter templates (written from its callers).
	/// </summary>
	public sealed partial class BausteinKonten : IEnumerable<BausteinKonto>
	{
		private readonly List<BausteinKonto> konten = new List<BausteinKonto>();
		private readonly Sachkonten pgSachkonten;

		public BausteinKonten()
		{
		}

		internal BausteinKonten(Vallalia.Stamm.Konten vbKonten)
		{
			if (vbKonten == null)
				throw new ArgumentNullException("vbKonten");

			foreach (Vallalia.Stamm.Konto k in vbKonten)
				konten.Add(new BausteinKonto(k));
		}

		internal BausteinKonten(Vallalia.Stamm.PersKonten vbKonten)
		{
			if (vbKonten == null)
				throw new ArgumentNullException("vbKonten");

			foreach (Vallalia.Stamm.PersKonto k in vbKonten)
				konten.Add(new BausteinKonto(k));
		}

		/// <summary>
		/// PG general-ledger accounts, numbered in the given chart of accounts; accounts without a
		/// number there are left out.
		/// </summary>
		internal BausteinKonten(Sachkonten pgKonten, long kontenplanNr)
		{
			if (pgKonten == null)
				throw new ArgumentNullException("pgKonten");

			pgSachkonten = pgKonten;
			foreach (Sachkonto k in pgKonten)
			{
				string nr = k.GetKontonummer(kontenplanNr);
				if (!string.IsNullOrEmpty(nr))
					konten.Add(new BausteinKonto(k, nr, 0));
			}
		}

		internal BausteinKonten(Personenkonten<Personenkonto> pgKonten)
		{
			if (pgKonten == null)
				throw new ArgumentNullException("pgKonten");

			foreach (Personenkonto k in pgKonten)
				konten.Add(new BausteinKonto(k));
		}

		/// <summary>
		/// The PG general-ledger accounts these were built from; null otherwise.
		/// </summary>
		public Sachkonten PgSachkonten
		{
			get { return pgSachkonten; }
		}

		public int Count
		{
			get { return konten.Count; }
		}

		/// <summary>
		/// The account with this number, or null.
		/// </summary>
		public BausteinKonto FindKontoByNummer(string nummer)
		{
			return konten.Find(k => string.Equals(k.Nummer, nummer));
		}

		/// <summary>
		/// The PG account with this id, or null.
		/// </summary>
		public BausteinKonto FindKontoByPgId(long id)
		{
			return konten.Find(k => k.KontoId == id);
		}

		public IEnumerator<BausteinKonto> GetEnumerator()
		{
			return konten.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
