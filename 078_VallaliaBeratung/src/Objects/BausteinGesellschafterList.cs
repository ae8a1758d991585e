using System;
using System.Collections;
using System.Collections.Generic;

namespace Vallalia.Beratung.Objects
{
	/// <summary>
	/// The shareholders of a client for letter templates (written from its
	/// callers).
	/// </summary>
	public sealed class BausteinGesellschafterList : IEnumerable<BausteinGesellschafter>
	{
		private readonly List<BausteinGesellschafter> liste = new List<BausteinGesellschafter>();
		private readonly Vallalia.Stamm.GesellschafterCollection vbListe;
		private readonly List<DrariRia.Gesellschafter> pgListe = new List<DrariRia.Gesellschafter>();

		public BausteinGesellschafterList()
		{
		}

		internal BausteinGesellschafterList(Vallalia.Stamm.GesellschafterCollection vbListe)
		{
			if (vbListe == null)
				throw new ArgumentNullException("vbListe");
			this.vbListe = vbListe;
			foreach (Vallalia.Stamm.Gesellschafter g in vbListe)
				liste.Add(new BausteinGesellschafter(g));
		}

		/// <summary>
		/// PG assignments; deleted assignments and entries that are no DrariRia.Gesellschafter
		/// are skipped.
		/// </summary>
		internal BausteinGesellschafterList(StichtagZuordnungCollection<DrariRia.GesellschafterBase> pgListe)
		{
			if (pgListe == null)
				throw new ArgumentNullException("pgListe");
			foreach (StichtagZuordnung<DrariRia.GesellschafterBase> z in pgListe)
			{
				DrariRia.Gesellschafter g = z.Eigenschaft as DrariRia.Gesellschafter;
				if (!z.Geloescht && g != null)
				{
					this.pgListe.Add(g);
					liste.Add(new BausteinGesellschafter(g));
				}
			}
		}

		public int Count
		{
			get { return liste.Count; }
		}

		/// <summary>
		/// The shareholder with this number, or null.
		/// </summary>
		public BausteinGesellschafter FindByNummer(int nummer)
		{
			return liste.Find(g => g.Nummer == nummer);
		}

		/// <summary>
		/// The participation of a shareholder at a date as numerator/denominator. VB asks its
		/// collection; PG reads the capital share valid at the date. False when there is none.
		/// </summary>
		public bool GetBeteiligungByDate(int nummer, DateTime datum, out long zaehler, out long nenner)
		{
			zaehler = 0;
			nenner = 1;
			if (vbListe != null)
				return vbListe.GetBeteiligungByDate(nummer, datum, out zaehler, out nenner);

			DrariRia.Gesellschafter g = pgListe.Find(x => x.Nummer == nummer);
			if (g == null)
				return false;
			StichtagZuordnung<DrariRia.GesellschafterKapital> k = g.GetGesellschafterKapital(datum);
			if (k == null || k.Eigenschaft == null)
				return false;
			zaehler = k.Eigenschaft.KapitalAnteilZaehler;
			nenner = k.Eigenschaft.KapitalAnteilNenner;
			return true;
		}

		public IEnumerator<BausteinGesellschafter> GetEnumerator()
		{
			return liste.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
