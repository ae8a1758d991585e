using System;
using System.Collections;
using System.Collections.Generic;

namespace Vallalia.Beratung.Objects
{
	/// <summary>
	/// The managing directors of a client for letter templates (written from its
	/// callers).
	/// </summary>
	public sealed class BausteinGeschaeftsfuehrerList : IEnumerable<BausteinGeschaeftsfuehrer>
	{
		private readonly List<BausteinGeschaeftsfuehrer> liste = new List<BausteinGeschaeftsfuehrer>();

		public BausteinGeschaeftsfuehrerList()
		{
		}

		internal BausteinGeschaeftsfuehrerList(Vallalia.Stamm.GeschaeftsfuehrerCollection vbListe)
		{
			if (vbListe == null)
				throw new ArgumentNullException("vbListe");
			foreach (Vallalia.Stamm.Geschaeftsfuehrer g in vbListe)
				liste.Add(new BausteinGeschaeftsfuehrer(g));
		}

		/// <summary>
		/// PG assignments; deleted assignments and entries that are no DrariRia.Geschaeftsfuehrer
		/// are skipped.
		/// </summary>
		internal BausteinGeschaeftsfuehrerList(StichtagZuordnungCollection<DrariRia.GeschaeftsfuehrerBase> pgListe)
		{
			if (pgListe == null)
				throw new ArgumentNullException("pgListe");
			foreach (StichtagZuordnung<DrariRia.GeschaeftsfuehrerBase> z in pgListe)
			{
				DrariRia.Geschaeftsfuehrer g = z.Eigenschaft as DrariRia.Geschaeftsfuehrer;
				if (!z.Geloescht && g != null)
					liste.Add(new BausteinGeschaeftsfuehrer(g));
			}
		}

		public int Count
		{
			get { return liste.Count; }
		}

		/// <summary>
		/// The managing director with this number, or null.
		/// </summary>
		public BausteinGeschaeftsfuehrer FindByNummer(int nummer)
		{
			return liste.Find(g => g.Nummer == nummer);
		}

		public IEnumerator<BausteinGeschaeftsfuehrer> GetEnumerator()
		{
			return liste.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
