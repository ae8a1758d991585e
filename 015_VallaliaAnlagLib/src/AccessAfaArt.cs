/*
 * Holds the settings of one depreciation type as plain get/set properties, plus an ordered set of
 * calculation cycles keyed by a sort number. Cycles enter through SetMonateProzent, which drops
 * any entry with non-positive months or percent, and HasZyklen reports whether the set holds any
 * entry. Both validity dates pass through the same normalisation, so an empty or placeholder date
 * is stored as null rather than as a real date.
 */
using System;

using Vallalia.ApplicationServices;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
	public class AccessAfaArt
	{
		private string bezeichnung;
		private string kurzbezeichnung;
		private string gruppe;
		private DateTime? gueltigAb;
		private DateTime? gueltigBis;
		private string hinweis;
		private int afaMonate;
		private decimal maxProzent;
		/// <summary>
		/// Created once in the constructor and never replaced; MonateProzente hands out this same
		/// instance, so callers can add or remove entries directly and bypass the checks in
		/// SetMonateProzent.
		/// </summary>
		private readonly System.Collections.Generic.Dictionary<int, AfaBerechnungZyklus> monateProzente;
		private long nummer;
		private string rechtsgrundlage;
		private int restbuchwert;
		private string unterteilung;
		private bool gebaeude;
		private bool foerderMittel;
		private bool oesterreich;
		private bool sonderAfa;
		private bool wechselNachProz;

		public AccessAfaArt()
		{
			monateProzente = new System.Collections.Generic.Dictionary<int, AfaBerechnungZyklus>();
		}

		public string Bezeichnung
		{
			get { return bezeichnung; }
			set { bezeichnung = value; }
		}

		public string Kurzbezeichnung
		{
			get { return kurzbezeichnung; }
			set { kurzbezeichnung = value; }
		}

		public string Gruppe
		{
			get { return gruppe; }
			set { gruppe = value; }
		}

		public DateTime? GueltigAb
		{
			get { return gueltigAb; }
			// DateTime.MinValue and the OLE Automation zero date are treated like a missing value
			// and stored as null, so readers only need to test HasValue.
			set { gueltigAb = (!value.HasValue || value == DateTime.MinValue || value == DateTime.FromOADate(0)) ? (DateTime?)null : value; }
		}

		public DateTime? GueltigBis
		{
			get { return gueltigBis; }
			// Same normalisation as GueltigAb: null, DateTime.MinValue and the OLE Automation zero
			// date all become null.
			set { gueltigBis = (!value.HasValue || value == DateTime.MinValue || value == DateTime.FromOADate(0)) ? (DateTime?)null : value; }
		}

		public string Hinweis
		{
			get { return hinweis; }
			set { hinweis = value; }
		}

		public int AfaMonate
		{
			get { return afaMonate; }
			set { afaMonate = value; }
		}

		public decimal MaxProzent
		{
			get { return maxProzent; }
			set { maxProzent = value; }
		}

		public System.Collections.Generic.Dictionary<int, AfaBerechnungZyklus> MonateProzente => monateProzente;

		public long Nummer
		{
			get { return nummer; }
			set { nummer = value; }
		}

		public string Rechtsgrundlage
		{
			get { return rechtsgrundlage; }
			set { rechtsgrundlage = value; }
		}

		public int Restbuchwert
		{
			get { return restbuchwert; }
			set { restbuchwert = value; }
		}

		public string Unterteilung
		{
			get { return unterteilung; }
			set { unterteilung = value; }
		}

		public bool Gebaeude
		{
			get { return gebaeude; }
			set { gebaeude = value; }
		}

		public bool FoerderMittel
		{
			get { return foerderMittel; }
			set { foerderMittel = value; }
		}

		public bool Oesterreich
		{
			get { return oesterreich; }
			set { oesterreich = value; }
		}

		public bool SonderAfa
		{
			get { return sonderAfa; }
			set { sonderAfa = value; }
		}

		public bool HasZyklen
		{
			// Counts every entry, including ones added straight through MonateProzente rather than
			// through SetMonateProzent.
			get { return monateProzente.Count > 0; }
		}

		public bool WechselNachProz
		{
			get { return wechselNachProz; }
			set { wechselNachProz = value; }
		}

		public void SetMonateProzent(int sort, int monate, decimal prozent)
		{
			// Invalid cycles are skipped without an error: SetMonateProzent(1, 0, 5m) or
			// SetMonateProzent(1, 12, 0m) leaves the dictionary unchanged.
			if (monate > 0 && prozent > decimal.Zero)
			{
				AfaBerechnungZyklus zyklus = new AfaBerechnungZyklus();
				zyklus.ZyklusMonat   = monate;
				zyklus.ZyklusProzent = prozent;

				// Dictionary.Add throws ArgumentException if sort is already present, so each sort
				// value can be set only once.
				monateProzente.Add(sort, zyklus);
			}
		}
	}
}
