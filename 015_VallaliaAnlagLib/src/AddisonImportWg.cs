/*
 * Holds one imported fixed-asset record as plain values: the constructor copies nearly every
 * argument straight into a field, and the properties expose those fields, mostly read-write. The
 * AfA start arrives as text and is turned into a date during construction, falling back to the
 * acquisition date when the text is empty. GetResnutzungsdauer then counts the remaining
 * useful-life months from that date to a key date. The booking collection starts empty and its
 * reference cannot be replaced. The AHK deduction amount and its reason are not constructor
 * arguments; they keep their defaults until set through their properties.
 */
using System;
using System.Globalization;

namespace Vallalia.Anlag.Lib
{
	public class AddisonImportWg
	{
		#region Fields

		private Int64 wgNr;
		private String bilanzPos;
		private Int32 fibuKonto;
		private String kurzBezeichnung;
		private String bezeichung;
		private DateTime anschaffungsdatum;
		private DateTime abgangsDatum;
		private String gueterKlasse;
		private String zugangsart;
		private Int64 menge;
		private Int32 einheitsWert;
		private Int32 standortNummer;
		private String standortBez;
		private Int32 solmeRexNr;
		private String solmeRexBezeichung;
		private String afaArt;
		private decimal afaSatz;
		/// <summary>
		/// Treated as a count of months: GetResnutzungsdauer subtracts elapsed months from it
		/// directly.
		/// </summary>
		private Int32 nutzungsdauer;
		private Int32 rnd;
		private String sAfaBez;
        private String sAfa;
		private DateTime sAfaBeginn;
		private decimal sAfaGesamt;
		private decimal prozAhk;
		private decimal betragJahr1;
		private decimal betragJahr2;
		private decimal betragJahr3;
		private decimal betragJahr4;
		private decimal betragJahr5;
		private decimal betragNichtAusgeschoepfteSafa;
		private String safaText;
		private decimal ahkBeginnWj;
		private decimal ahkEndeWj;
		private decimal buchwertBegWj;
		private decimal buchwertEndeWj;
		private decimal zugaengeWj;
		private decimal abgangWjBrutto;
		private decimal umbuchungenWjBrutto;
		private decimal abgangWjNetto;
		private decimal umbuchungenWjNetto;
		private decimal zuschreibungenWj;
		private decimal afaWj;
		private decimal sAfaWj;
		private decimal afaKum;
		private decimal zuschreibuchngenVj;
		private Int32 baujahr;
		private Int64 lieferant;
		private String zusatzText;
		/// <summary>
		/// Derived from the constructor's afaBeginn string by ConvertAfaBeginn rather than copied;
		/// DateTime.MinValue here means the string did not parse.
		/// </summary>
		private DateTime aAfaBeginn;
		/// <summary>
		/// Its property has a getter but no setter, so the balance view is fixed at construction.
		/// </summary>
		private BetrachtungBilanz betrachtung;
		private Int32 nutzungsdauerSb;
		private decimal ahkBeginnWjSb;
		private decimal ahkEndeWjSb;
		private decimal buchwertBegWjSb;
		private decimal buchwertEndeWjSb;
		/// <summary>
		/// Readonly and created empty by the constructor, so the reference exposed by
		/// GdpduBuchungCollection stays the same for the life of the record.
		/// </summary>
		private readonly AddisonGdpduBuchungCollection gdpduBuchungCollection;
        /// <summary>
        /// Not a constructor parameter: stays 0 until set through AhkAbzugsbetrag, and
        /// grundAhkAbzug likewise keeps its default until set.
        /// </summary>
        private decimal ahkAbzugsbetrag;
        private AfaGrundAhkAbzug grundAhkAbzug;

        #endregion
		#region Constructors

		/// <summary>
		/// Arguments map to fields by position, and several parameter names differ from their
		/// fields (einhWert, prozAkHk, abgaengeWjBrutto, abgaengeWjNetto, zuschreibungenVj), so
		/// check the assignments when adding or reordering parameters. afaBeginn is the only
		/// argument that is converted rather than stored as given.
		/// </summary>
		public AddisonImportWg(Int64 wgNr, String bilanzPos, 
			Int32 fibuKonto, String kurzBezeichnung, 
			String bezeichnung, DateTime anschaffungsdatum, 
			DateTime abgangsdatum, String gueterKlasse, 
			String zugangsart, Int64 menge, 
			Int32 einhWert, Int32 standortNummer, String standortBez, 
			Int32 solmeRexNr, String solmeRexBezeichnung, 
			String afaArt, decimal afaSatz, 
			Int32 nutzungsdauer, Int32 nutzungsdauerSb, Int32 rnd, 
			String sAfaBez, String sAfa, DateTime sAfaBeginn, 
			decimal sAfaGesamt, decimal prozAkHk, 
			decimal betragJahr1, decimal betragJahr2, decimal betragJahr3, 
			decimal betragJahr4, decimal betragJahr5, 
			decimal betragNichtAusgeschoepfteSafa, 
			String safaText, 
			decimal ahkBeginnWj, decimal ahkBeginnWjSb, 
			decimal ahkEndeWj, decimal ahkEndeWjSb,
			decimal buchwertBegWj, decimal buchwertBegWjSb, 
			decimal buchwertEndeWj, decimal buchwertEndeWjSb,
			decimal zugaengeWj, decimal abgaengeWjBrutto, 
			decimal umbuchungenWjBrutto, decimal abgaengeWjNetto, 
			decimal umbuchungenWjNetto, decimal zuschreibungenWj, 
			decimal afaWj, decimal sAfaWj, decimal afaKum, decimal zuschreibungenVj, 
			Int32 baujahr, Int64 lieferant, String zusatztext, String afaBeginn, 
			BetrachtungBilanz betrachtung)
		{
            this.wgNr = wgNr;
            this.bilanzPos = bilanzPos;
            this.fibuKonto = fibuKonto;
            this.kurzBezeichnung = kurzBezeichnung;
            bezeichung = bezeichnung;
            this.anschaffungsdatum = anschaffungsdatum;
            abgangsDatum = abgangsdatum;
            this.gueterKlasse = gueterKlasse;
            this.zugangsart = zugangsart;
            this.menge = menge;
            einheitsWert = einhWert;
            this.standortNummer = standortNummer;
            this.standortBez = standortBez;
            this.solmeRexNr = solmeRexNr;
            solmeRexBezeichung = solmeRexBezeichnung;
            this.afaArt = afaArt;
            this.afaSatz = afaSatz;
            this.nutzungsdauer = nutzungsdauer;
            this.nutzungsdauerSb = nutzungsdauerSb;
            this.rnd = rnd;
            this.sAfaBez = sAfaBez;
            this.sAfa = sAfa;
            this.sAfaBeginn = sAfaBeginn;
            this.sAfaGesamt = sAfaGesamt;
            prozAhk = prozAkHk;
            this.betragJahr1 = betragJahr1;
            this.betragJahr2 = betragJahr2;
            this.betragJahr3 = betragJahr3;
            this.betragJahr4 = betragJahr4;
            this.betragJahr5 = betragJahr5;
            this.betragNichtAusgeschoepfteSafa = betragNichtAusgeschoepfteSafa;
            this.safaText = safaText;

            this.ahkBeginnWj = ahkBeginnWj;
            this.ahkBeginnWjSb = ahkBeginnWjSb;
            this.ahkEndeWj = ahkEndeWj;
            this.ahkEndeWjSb = ahkEndeWjSb;
            this.buchwertBegWj = buchwertBegWj;
            this.buchwertBegWjSb = buchwertBegWjSb;
            this.buchwertEndeWj = buchwertEndeWj;
            this.buchwertEndeWjSb = buchwertEndeWjSb;
            this.zugaengeWj = zugaengeWj;
            abgangWjBrutto = abgaengeWjBrutto;
            this.umbuchungenWjBrutto = umbuchungenWjBrutto;
            abgangWjNetto = abgaengeWjNetto;
            this.umbuchungenWjNetto = umbuchungenWjNetto;
            this.zuschreibungenWj = zuschreibungenWj;
            this.afaWj = afaWj;
            this.sAfaWj = sAfaWj;
            this.afaKum = afaKum;
            zuschreibuchngenVj = zuschreibungenVj;
            this.baujahr = baujahr;
            this.lieferant = lieferant;
            zusatzText = zusatztext;
            this.betrachtung = betrachtung;
            // Must stay after the assignment of anschaffungsdatum, because ConvertAfaBeginn falls
            // back to that field for empty text; placed earlier, it would read the field's default
            // value instead.
            aAfaBeginn = ConvertAfaBeginn(afaBeginn);        
            gdpduBuchungCollection = new AddisonGdpduBuchungCollection();
		}
		#endregion
		#region Properties

		public BetrachtungBilanz Betrachtung
		{
			get { return betrachtung; }
		}
		public Int64 WgNr
		{
			get { return wgNr; }
			set { wgNr = value; }
		}
		public String BilanzPos
		{
			get { return bilanzPos; }
			set { bilanzPos = value; }
		}
		public Int32 FibuKonto
		{
			get { return fibuKonto; }
			set { fibuKonto = value; }
		}
		public String KurzBezeichnung
		{
			get { return kurzBezeichnung; }
			set { kurzBezeichnung = value; }
		}
		public String Bezeichung
		{
			get { return bezeichung; }
			set { bezeichung = value; }
		}
		public DateTime Anschaffungsdatum
		{
			get { return anschaffungsdatum; }
			set { anschaffungsdatum = value; }
		}
		public DateTime AbgangsDatum
		{
			get { return abgangsDatum; }
			set { abgangsDatum = value; }
		}
		public String GueterKlasse
		{
			get { return gueterKlasse; }
			set { gueterKlasse = value; }
		}
		public String Zugangsart
		{
			get { return zugangsart; }
			set { zugangsart = value; }
		}
		public Int64 Menge
		{
			get { return menge; }
			set { menge = value; }
		}
		public Int32 EinheitsWert
		{
			get { return einheitsWert; }
			set { einheitsWert = value; }
		}
		public Int32 StandortNummer
		{
			get { return standortNummer; }
			set { standortNummer = value; }
		}
		public String StandortBez
		{
			get { return standortBez; }
			set { standortBez = value; }
		}
		public Int32 SolmeRexNr
		{
			get { return solmeRexNr; }
			set { solmeRexNr = value; }
		}
		public String SolmeRexBezeichung
		{
			get { return solmeRexBezeichung; }
			set { solmeRexBezeichung = value; }
		}
		public String AfaArt
		{
			get { return afaArt; }
			set { afaArt = value; }
		}
		public decimal AfaSatz
		{
			get { return afaSatz; }
			set { afaSatz = value; }
		}
		public Int32 Nutzungsdauer
		{
			get { return nutzungsdauer; }
			set { nutzungsdauer = value; }
		}
		/// <summary>
		/// GetResnutzungsdauer uses only nutzungsdauer; this second useful life is stored but read
		/// by no method in this class.
		/// </summary>
		public Int32 NutzungsdauerSb
		{
			get { return nutzungsdauerSb; }
			set { nutzungsdauerSb = value; }
		}
		public Int32 Rnd
		{
			get { return rnd; }
			set { rnd = value; }
		}
		public String SAfaBez
		{
			get { return sAfaBez; }
			set { sAfaBez = value; }
		}
        public String Safa
        {
            get { return sAfa; }
            set { sAfa = value; }
        }
		public DateTime SafaBeginn
		{
			get { return sAfaBeginn; }
			set { sAfaBeginn = value; }
		}
		public decimal SAfaGesamt
		{
			get { return sAfaGesamt; }
			set { sAfaGesamt = value; }
		}
		public decimal ProzAhk
		{
			get { return prozAhk; }
			set { prozAhk = value; }
		}
		public decimal BetragJahr1
		{
			get { return betragJahr1; }
			set { betragJahr1 = value; }
		}
		public decimal BetragJahr2
		{
			get { return betragJahr2; }
			set { betragJahr2 = value; }
		}
		public decimal BetragJahr3
		{
			get { return betragJahr3; }
			set { betragJahr3 = value; }
		}
		public decimal BetragJahr4
		{
			get { return betragJahr4; }
			set { betragJahr4 = value; }
		}
		public decimal BetragJahr5
		{
			get { return betragJahr5; }
			set { betragJahr5 = value; }
		}
		public decimal BetragNichtAusgeschoepfteSafa
		{
			get { return betragNichtAusgeschoepfteSafa; }
			set { betragNichtAusgeschoepfteSafa = value; }
		}
		public String SafaText
		{
			get { return safaText; }
			set { safaText = value; }
		}
		public decimal AhkBeginnWj
		{
			get { return ahkBeginnWj; }
			set { ahkBeginnWj = value; }
		}
		public decimal AhkEndeWj
		{
			get { return ahkEndeWj; }
			set { ahkEndeWj = value; }
		}
		public decimal AhkBeginnWjSb
		{
			get { return ahkBeginnWjSb; }
			set { ahkBeginnWjSb = value; }
		}
		public decimal AhkEndeWjSb
		{
			get { return ahkEndeWjSb; }
			set { ahkEndeWjSb = value; }
		}
		public decimal BuchwertBegWj
		{
			get { return buchwertBegWj; }
			set { buchwertBegWj = value; }
		}
		public decimal BuchwertEndeWj
		{
			get { return buchwertEndeWj; }
			set { buchwertEndeWj = value; }
		}
		public decimal BuchwertBegWjSb
		{
			get { return buchwertBegWjSb; }
			set { buchwertBegWjSb = value; }
		}
		public decimal BuchwertEndeWjSb
		{
			get { return buchwertEndeWjSb; }
			set { buchwertEndeWjSb = value; }
		}
		public decimal ZugaengeWj
		{
			get { return zugaengeWj; }
			set { zugaengeWj = value; }
		}
		public decimal AbgangWjBrutto
		{
			get { return abgangWjBrutto; }
			set { abgangWjBrutto = value; }
		}
		public decimal UmbuchungenWjBrutto
		{
			get { return umbuchungenWjBrutto; }
			set { umbuchungenWjBrutto = value; }
		}
		public decimal AbgangWjNetto
		{
			get { return abgangWjNetto; }
			set { abgangWjNetto = value; }
		}
		public decimal UmbuchungenWjNetto
		{
			get { return umbuchungenWjNetto; }
			set { umbuchungenWjNetto = value; }
		}
		public decimal ZuschreibungenWj
		{
			get { return zuschreibungenWj; }
			set { zuschreibungenWj = value; }
		}
		public decimal AfaWj
		{
			get { return afaWj; }
			set { afaWj = value; }
		}
		public decimal SAfaWj
		{
			get { return sAfaWj; }
			set { sAfaWj = value; }
		}
		public decimal AfaKum
		{
			get { return afaKum; }
			set { afaKum = value; }
		}
		public decimal ZuschreibuchngenVj
		{
			get { return zuschreibuchngenVj; }
			set { zuschreibuchngenVj = value; }
		}
		public Int32 Baujahr
		{
			get { return baujahr; }
			set { baujahr = value; }
		}
		public Int64 Lieferant
		{
			get { return lieferant; }
			set { lieferant = value; }
		}
		public String ZusatzText
		{
			get { return zusatzText; }
			set { zusatzText = value; }
		}
		/// <summary>
		/// Setting this replaces the value parsed at construction and changes the month that
		/// GetResnutzungsdauer counts from.
		/// </summary>
		public DateTime AfaBeginn
		{
			get { return aAfaBeginn; }
			set { aAfaBeginn = value; }
		}

        public decimal AhkAbzugsbetrag
        {
            get { return ahkAbzugsbetrag; }
            set { ahkAbzugsbetrag = value; }
        }

        public AfaGrundAhkAbzug GrundAhkAbzug
        {
            get { return grundAhkAbzug; }
            set { grundAhkAbzug = value; }
        }

		public AddisonGdpduBuchungCollection GdpduBuchungCollection
		{
			get { return gdpduBuchungCollection; }
		}

		#region ZeitraumAccess - methods
		/// <summary>
		/// Turns month-year text matching MM.yyyy into the first day of that month at midnight.
		/// Null or empty text yields the acquisition date, and text that does not match yields
		/// DateTime.MinValue.
		/// </summary>
		private DateTime ConvertAfaBeginn(String afaBeginn)
		{
			if (String.IsNullOrEmpty(afaBeginn))
				return new DateTime(anschaffungsdatum.Year, anschaffungsdatum.Month, anschaffungsdatum.Day);
			
			DateTime r = DateTime.MinValue;

			// A null format provider applies the current culture's settings, and
			// DateTimeStyles.None rejects leading or trailing whitespace.
			if (DateTime.TryParseExact(afaBeginn, new string[] { "MM.yyyy" }, null, DateTimeStyles.None, out r))
				return r;
			
			// With this MinValue start, GetResnutzungsdauer counts thousands of elapsed months for
			// a present-day key date and clamps to 0 for ordinary useful lives.
			return DateTime.MinValue;
		}
		/// <summary>
		/// Elapsed months include both the start month and the key-date month, so a key date in the
		/// start month already uses one month, and days of the month are ignored. Example:
		/// nutzungsdauer 60, start in month 3, key date in month 12 of the following year: 12*1 +
		/// 12 - 3 + 1 = 22 elapsed, leaving 38.
		/// </summary>
		internal Int32 GetResnutzungsdauer(DateTime stichtag)
		{
			Int32 r = nutzungsdauer - ((12 * (stichtag.Year - aAfaBeginn.Year)) + stichtag.Month - aAfaBeginn.Month + 1);

			// A key date past the end of the useful life gives a negative count, which is clamped
			// to 0. A key date before the start month gives more than nutzungsdauer: start month
			// 3, key month 1 of the same year counts -1 elapsed, giving 61.
			if (r < 0)
				r = 0;

			return r;
		}
		#endregion
		#endregion
	}	
}
