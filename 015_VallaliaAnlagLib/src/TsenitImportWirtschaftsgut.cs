/*
 * Holds one asset record read during import as a set of independent values, plus further fields
 * that are set through their properties. The only logic turns years and months of useful life into
 * month counts, and the remaining-life count is reduced by one year.
 */
using System;

namespace Vallalia.Anlag.Lib
{
	public class TsenitImportWirtschaftsgut
	{
		#region private fields

		private long id;
		private long wjid;
		private int abschreibungstyp;
		private long kontoNr;
		private string kontoBezeichnung;
		private long wgnr;
		private string wgBezeichnung;
		private string wgKurzBezeichnung;
		private DateTime anschaffungsDatum;
		private int afaArt;
		private decimal ahk;
		private int nutzungsDauerJahre;
		private DateTime beginnAbschreibung;
		private int sonderAfaArt;
		private decimal kumAfa;
		private decimal buchwertBeginnWj;
		private decimal afaLfd;
		private string wgBeschreibung;
		private decimal sonderAfaBetrag;
		private decimal sonderAfakumuliert;
		private int nutzungsDauerMonate;
		private int restnutzungsdauerjahre;
		private int restnutzungsdauermonate;
		private decimal gesamtleistung;
		private decimal jahresleistung;
		private string leistungEinheit;

		#endregion private fields

		#region autofields

		/// <summary>
		/// This class does not derive these values; each one is set through its property.
		/// </summary>
		private decimal sonderAfaProzent;
		private decimal sonderAfaLaufend;
		private decimal gesamtKumAfa;
		private decimal buchwertEndeWj;
		private long neueWgNr;
		private decimal wg_SoAfA_RestBetrag;
		private decimal wg_Bmgl_Betrag;
		/// <summary>
		/// Fixed by the constructor; there is no setter.
		/// </summary>
		private BetrachtungBilanz betrachtung;

		#endregion autofields

		#region constructors

		/// <summary>
		/// Only the Betrachtung is fixed here; every other value starts at its default and is set
		/// through the properties.
		/// </summary>
		public TsenitImportWirtschaftsgut(BetrachtungBilanz betrachtung)
		{
			this.betrachtung = betrachtung;
		}

		#endregion constructors

		#region public properties

		public BetrachtungBilanz Betrachtung
		{
			get { return betrachtung; }
		}

		public long NeueWgNr
		{
			get { return neueWgNr; }
			// Only code in this assembly can assign the new asset number.
			internal set { neueWgNr = value; }
		}

		/// <summary>
		/// Setters in this class store values as given, without range or null checks.
		/// </summary>
		public long Id
		{
			get { return id; }
			set { id = value; }
		}

		public long WjId
		{
			get { return wjid; }
			set { wjid = value; }
		}

		public Int32 Abschreibungstyp
		{
			get { return abschreibungstyp; }
			set { abschreibungstyp = value; }
		}

		public long KontoNr
		{
			get { return kontoNr; }
			set { kontoNr = value; }
		}

		public string KontoBezeichnung
		{
			get { return kontoBezeichnung; }
			set { kontoBezeichnung = value; }
		}

		public long WgNr
		{
			get { return wgnr; }
			set { wgnr = value; }
		}

		public string WgBezeichnung
		{
			get { return wgBezeichnung; }
			set { wgBezeichnung = value; }
		}

		public string WgBeschreibung
		{
			get { return wgBeschreibung; }
			set { wgBeschreibung = value; }
		}

		public string WgKurzBezeichnung
		{
			get { return wgKurzBezeichnung; }
			set { wgKurzBezeichnung = value; }
		}

		public DateTime Anschaffungsdatum
		{
			get { return anschaffungsDatum; }
			set { anschaffungsDatum = value; }
		}

		public Int32 AfaArt
		{
			get { return afaArt; }
			set { afaArt = value; }
		}

		public decimal Ahk
		{
			get { return ahk; }
			set { ahk = value; }
		}

		public Int32 NutzungsDauerJahre
		{
			get { return nutzungsDauerJahre; }
			set { nutzungsDauerJahre = value; }
		}

		public Int32 NutzungsDauerMonate
		{
			get { return nutzungsDauerMonate; }
			set { nutzungsDauerMonate = value; }
		}

		public DateTime BeginnAbschreibung
		{
			get { return beginnAbschreibung; }
			set { beginnAbschreibung = value; }
		}

		public Int32 SonderAfaArt
		{
			get { return sonderAfaArt; }
			set { sonderAfaArt = value; }
		}

		public Int32 RestnutzungsdauerJahre
		{
			get { return restnutzungsdauerjahre; }
			set { restnutzungsdauerjahre = value; }
		}

		public Int32 RestnutzungsdauerMonate
		{
			get { return restnutzungsdauermonate; }
			set { restnutzungsdauermonate = value; }
		}

		/// <summary>
		/// Backed by fields declared at the end of the class.
		/// </summary>
		public Int32 NutzungsdauerCalculated
		{
			get { return nutzungsdauerCalculated; }
			set { nutzungsdauerCalculated = value; }
		}

		public Int32 RndCalculated
		{
			get { return rndCalculated; }
			set { rndCalculated = value; }
		}

		public decimal KumAfa
		{
			get { return kumAfa; }
			set { kumAfa = value; }
		}

		public decimal GesamtKumAfa
		{
			get { return gesamtKumAfa; }
			set { gesamtKumAfa = value; }
		}

		public decimal BuchwertEndeWj
		{
			get { return buchwertEndeWj; }
			set { buchwertEndeWj = value; }
		}

		public decimal BuchwertBeginnWj
		{
			get { return buchwertBeginnWj; }
			set { buchwertBeginnWj = value; }
		}

		public decimal AfaLfd
		{
			get { return afaLfd; }
			set { afaLfd = value; }
		}

		public decimal SonderAfaKumuliert
		{
			get { return sonderAfakumuliert; }
			set { sonderAfakumuliert = value; }
		}

		public decimal SonderAfaBetrag
		{
			get { return sonderAfaBetrag; }
			set { sonderAfaBetrag = value; }
		}

		public decimal SonderAfaProzent
		{
			get { return sonderAfaProzent; }
			set { sonderAfaProzent = value; }
		}

		public decimal SonderAfaLaufend
		{
			get { return sonderAfaLaufend; }
			set { sonderAfaLaufend = value; }
		}

		public decimal Wg_SoAfA_RestBetrag
		{
			get { return wg_SoAfA_RestBetrag; }
			set { wg_SoAfA_RestBetrag = value; }
		}

		public decimal Wg_Bmgl_Betrag
		{
			get { return wg_Bmgl_Betrag; }
			set { wg_Bmgl_Betrag = value; }
		}

		public decimal Gesamtleistung
		{
			get { return gesamtleistung; }
			set { gesamtleistung = value; }
		}

		public decimal Jahresleistung
		{
			get { return jahresleistung; }
			set { jahresleistung = value; }
		}

		public string LeistungEinheit
		{
			get { return leistungEinheit; }
			set { leistungEinheit = value; }
		}

		#endregion public properties

		#region public methods

		/// <summary>
		/// Years count only when positive, while months are added as given; e.g. 5 years and 3
		/// months give 63 months, and -1 year with 4 months gives 4.
		/// </summary>
		public Int32 GetMonateNutzungsdauer()
		{
			Int32 monate = 0;
			if (nutzungsDauerJahre > 0)
			{
				monate = nutzungsDauerJahre * 12;
			}

			// Months above eleven are not carried into years, so 1 year and 14 months give 26.
			monate += nutzungsDauerMonate;

			return monate;
		}

		/// <summary>
		/// Counts the remaining life in months like GetMonateNutzungsdauer, then deducts twelve
		/// months and clamps at zero; e.g. 2 years and 6 months give 18, and 8 months give 0.
		/// </summary>
		public Int32 GetMonateRestNutzungsdauer()
		{
			Int32 monate = 0;
			if (restnutzungsdauerjahre > 0)
			{
				monate = restnutzungsdauerjahre * 12;
			}

			monate += restnutzungsdauermonate;

			// The deduction comes before the clamp, so any remaining life of twelve months or less
			// ends at 0.
			monate -= 12;
			if (monate < 0)
			{
				monate = 0;
			}

			return monate;
		}

		#endregion public methods

		#region private fields autoset

		/// <summary>
		/// Set only through NutzungsdauerCalculated and RndCalculated; nothing else in this class
		/// fills them.
		/// </summary>
		private Int32 nutzungsdauerCalculated;
		private Int32 rndCalculated;

		#endregion
	}
}
