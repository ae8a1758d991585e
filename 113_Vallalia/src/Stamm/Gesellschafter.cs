/*
 * Models one partner with validity dates, capital and interest figures, tax and account
 * assignments, an optional Adresse and a list of dated shares. Each GesellBeteiligung gives a
 * fraction Zaehler/Nenner that holds from its Ab date until the next share's Ab date, the last one
 * until the day after BisDatum. GetBeteiligungByDate picks the share in force on one day, while
 * GetBeteiligungByZeitraum weights every share overlapping a period by its Days360 length and sums
 * them into one fraction through CalcZaehlerNenner, which GesellschafterCollection also calls for
 * its capital-based calculation.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Vallalia.Stamm
{
	/// <summary>
	/// Gesellschafter
	/// </summary>
	[Serializable]
	[DebuggerDisplay("{Nummer} - {Vorname} {Name}")]
	public class Gesellschafter
	{
        /// <summary>
        /// Readonly reference created in the constructor and handed out as is by Beteiligungen, so
        /// callers add or remove shares directly on this list. Its order matters only when two
        /// shares have the same Ab date, where GetBeteiligungByDate keeps the earlier entry.
        /// </summary>
        private readonly List<GesellBeteiligung> beteiligungen;
        private int nummer;
		private DateTime abDatum;
		/// <summary>
		/// A BisDatum at or before Vallalia.NullDate counts as unset in the share lookups; a set
		/// date ends the partner's shares on that day.
		/// </summary>
		private DateTime bisDatum;
		private decimal stammkapital;
		private decimal stammkapitalProzent;
        private decimal zinssatzDarlehen;
        private decimal zinssatzTantiemen;
        private string vorlageAnschreiben;
        private string vorlageAnschreibenEx;
        private string steuernummer;
        private int finanzamt;
        /// <summary>
        /// A deleted partner yields no share from either lookup method, whatever its dates.
        /// </summary>
        private bool geloescht;

        private string kontenEinlagen;
        private string kontenEntnahmen;
        private string kontenFestkapital;
        private string kontenSBAusgaben;
        private string kontenSBEinnahmen;
        private string kontenVariablesKapital;
        private string kontenVorabgewinn;

        private Vallalia.FSTAnteilHalbeinkuenfte anteilHalbeinkuenfte;
        private decimal prozentAnteilHE;
        private Vallalia.FSTBeteiligungIstNach kapitalArt;
        private string zeichnernummer;
        private int handelsregisterEinlage;

		/// <summary>
		/// Null until the loading code attaches an address; the name and address properties then
		/// return empty strings.
		/// </summary>
		private Adresse adresse;


        /// <summary>
        /// Der CTOR
        /// </summary>
        public Gesellschafter()
        {
            // Created here so Beteiligungen is never null, even for a partner with no shares.
            this.beteiligungen = new List<GesellBeteiligung>();
        }

        /// <summary>
        /// Interne Nummer des Gesellschafters
        /// </summary>
        public int Nummer
		{
			get
			{
				return this.nummer;
			}
			internal set
			{
				this.nummer = value;
			}
		}

		/// <summary>
		/// Nachname
		/// </summary>
		public string Name
		{
			get
			{
				return adresse == null ? string.Empty : adresse.Name;
			}
		}

		/// <summary>
		/// Vorname
		/// </summary>
		public string Vorname
		{
			get
			{
				return adresse == null ? string.Empty : adresse.Vorname;
			}
		}

        /// <summary>
        /// Gibt den Namen des Gesellschafter Vorname Name zurück. Sollte der Vorname nicht gesetzt sein, wird nur der Nachname verwendet.
        /// </summary>
        public string VornameName
        {
            get
            {
                // An empty Vorname, including the empty string returned while no Adresse is set,
                // gives just the Name; Vorname A with Name B gives "A B".
                if (string.IsNullOrEmpty(this.Vorname))
                {
                    return this.Name;
                }
                else
                {
                    return this.Vorname + " " + this.Name;
                }
            }
        }

		/// <summary>
		/// Postleitzahl
		/// </summary>
		public string PLZ
		{
			get
			{
				return adresse == null ? string.Empty : adresse.Postleitzahl;

			}
		}

		/// <summary>
		/// Ort
		/// </summary>
		public string Ort
		{
			get
			{
				return adresse == null ? string.Empty : adresse.Ort;
			}
		}

		/// <summary>
		/// Straße und Nummer
		/// </summary>
		public string Strasse
		{
			get
			{
				return adresse == null ? string.Empty : adresse.StrasseNr;
			}
		}

		/// <summary>
		/// Titel als Anrede
		/// </summary>
		public string Titel
		{
			get
			{
				return adresse == null ? string.Empty : adresse.Titel;

			}
		}

		/// <summary>
		/// Adresse des Gesellschafters
		/// </summary>
		public Adresse Adresse
		{
			get
			{
				return this.adresse;
			}
			internal set
			{
				this.adresse = value;
			}
		}


        /// <summary>
        /// Ab Datum des Gesellschafters
        /// </summary>
        public DateTime AbDatum
        {
            get
            {
                return this.abDatum;
            }
            internal set
            {
                this.abDatum = value;
            }
        }

        /// <summary>
        /// Bis Datum des Gesellschafters
        /// </summary>
        public DateTime BisDatum
        {
            get
            {
                return this.bisDatum;
            }
            internal set
            {
                this.bisDatum = value;
            }
        }


        /// <summary>
        /// Stammkapital des Gesellschafters
        /// </summary>
        public decimal Stammkapital
        {
            get
            {
                return this.stammkapital;
            }
            internal set
            {
                this.stammkapital = value;
            }
        }

        /// <summary>
        /// Prozent vom Stammkapital
        /// </summary>
        public decimal StammkapitalProzent
        {
            get
            {
                return this.stammkapitalProzent;
            }
            internal set
            {
                this.stammkapitalProzent = value;
            }
        }

        /// <summary>
        /// Zinssatz für Darlehen
        /// </summary>
        public decimal ZinssatzDarlehen
        {
            get
            {
                return this.zinssatzDarlehen;
            }
            internal set
            {
                this.zinssatzDarlehen = value;
            }
        }

        /// <summary>
        /// Zinssatz für Tantiemen
        /// </summary>
        public decimal ZinssatzTantiemen
        {
            get
            {
                return this.zinssatzTantiemen;
            }
            internal set
            {
                this.zinssatzTantiemen = value;
            }
        }

        /// <summary>
        /// Vorlage Simple Simon
        /// </summary>
        public string VorlageAnschreiben
        {
            get
            {
                return this.vorlageAnschreiben;
            }
            internal set
            {
                this.vorlageAnschreiben = value;
            }
        }

        /// <summary>
        /// Vorlage Expert Simon
        /// </summary>
        public string VorlageAnschreibenEx
        {
            get
            {
                return this.vorlageAnschreibenEx;
            }
            set
            {
                this.vorlageAnschreibenEx = value;
            }
        }

        /// <summary>
        /// Steuernummer des Gesellschafters
        /// </summary>
        public string Steuernummer
        {
            get
            {
                return this.steuernummer;
            }
            set
            {
                this.steuernummer = value;
            }
        }

        /// <summary>
        /// Finanzamtnummer des Finanzamts wo der Gesellschafter mit dem GesVersteuertenGewinn eingetragen ist.
        /// </summary>
        public int Finanzamt
        {
            get
            {
                return this.finanzamt;
            }
            set
            {
                this.finanzamt = value;
            }
        }

        /// <summary>
        /// Ist der Gesellschafter historisch gelöscht worden?
        /// </summary>
        public bool Geloescht
        {
            get
            {
                return this.geloescht;
            }
            set
            {
                this.geloescht = value;
            }
        }

        /// <summary>
        /// Unterjährige Beteiligungen des Gesellschafters.
        /// </summary>
        public List<GesellBeteiligung> Beteiligungen
        {
            get
            {
                // Returns the live list, not a copy; changes made through it affect later share
                // calculations at once.
                return this.beteiligungen;
            }
        }

        /// <summary>
        /// Zugeordnete Konten für Einlagen
        /// </summary>
        public string KontenEinlagen
        {
            get
            {
                return this.kontenEinlagen;
            }
            set
            {
                this.kontenEinlagen = value;
            }
        }

        /// <summary>
        /// Zugeordnete Konten für Entnahmen
        /// </summary>
        public string KontenEntnahmen
        {
            get
            {
                return this.kontenEntnahmen;
            }
            set
            {
                this.kontenEntnahmen = value;
            }
        }

        /// <summary>
        /// Zugeordnete Konten für Festkapital
        /// </summary>
        public string KontenFestkapital
        {
            get
            {
                return this.kontenFestkapital;
            }
            set
            {
                this.kontenFestkapital = value;
            }
        }


        /// <summary>
        /// Zugeordnete Konten für Sonderbetriebsausgaben
        /// </summary>
        public string KontenSBAusgaben
        {
            get
            {
                return this.kontenSBAusgaben;
            }
            set
            {
                this.kontenSBAusgaben = value;
            }
        }

        /// <summary>
        /// Zugeordnete Konten für Sonderbetriebseinnahmen
        /// </summary>
        public string KontenSBEinnahmen
        {
            get
            {
                return this.kontenSBEinnahmen;
            }
            set
            {
                this.kontenSBEinnahmen = value;
            }
        }


        /// <summary>
        /// Zugeordnete Konten für Variablem Kapital
        /// </summary>
        public string KontenVariablesKapital
        {
            get
            {
                return this.kontenVariablesKapital;
            }
            set
            {
                this.kontenVariablesKapital = value;
            }
        }

        /// <summary>
        /// Zugeordnete Konten für Vorabgewinn
        /// </summary>
        public string KontenVorabgewinn
        {
            get
            {
                return this.kontenVorabgewinn;
            }
            set
            {
                this.kontenVorabgewinn = value;
            }
        }


        /// <summary>
        /// FST-Halbeinkuenfte
        /// </summary>
        public Vallalia.FSTAnteilHalbeinkuenfte AnteilHalbeinkuenfte
        {
            get
            {
                return this.anteilHalbeinkuenfte;
            }
            set
            {
                this.anteilHalbeinkuenfte = value;
            }
        }

        /// <summary>
        /// Value stored alongside AnteilHalbeinkuenfte; this class does no calculation with it.
        /// </summary>
        public decimal ProzentAnteilHE
        {
            get
            {
                return this.prozentAnteilHE;
            }
            set
            {
                this.prozentAnteilHE = value;
            }
        }

        /// <summary>
        /// FST-KapitalArt
        /// </summary>
        public Vallalia.FSTBeteiligungIstNach KapitalArt
        {
            get
            {
                return kapitalArt;
            }
            set
            {
                kapitalArt = value;
            }
        }

        /// <summary>
        /// Plain stored string; no calculation in this class uses it.
        /// </summary>
        public string Zeichnernummer
        {
            get
            {
                return zeichnernummer;
            }
            set
            {
                zeichnernummer = value;
            }
        }


        /// <summary>
        /// Die Nummer für das Handelsregister
        /// </summary>
        public int HandelsregisterEinlage
        {
            get
            {
                return this.handelsregisterEinlage;
            }
            set
            {
                this.handelsregisterEinlage = value;
            }
        }

        /// <summary>
        /// Ermittelt die Beteiligung in einem Zeitraum.
        /// </summary>
        /// <param name="beginn">Beginn des Zeitraums</param>
        /// <param name="ende">Ende des Zeitraum</param>
        /// <param name="zaehler">Zaehler</param>
        /// <param name="nenner">Nenner</param>
        /// <returns>True wenn der Zaehler und Nenner modifiziert wurde.</returns>
        public bool GetBeteiligungByZeitraum(DateTime beginn, DateTime ende, out long zaehler, out long nenner)
        {
            // Outputs start at 0/0 and are only overwritten when at least one share overlaps the
            // period.
            zaehler = 0;
            nenner = 0;
            bool bSetzen = false;
            long nZSumme = 0, nNSumme = 0;
            // No result for a deleted partner or for one whose set end date lies before the period
            // start; an unset end date (at or before NullDate) does not exclude the partner.
            if (this.Geloescht || (this.BisDatum < beginn && this.BisDatum > Vallalia.NullDate.Value))
                return false;
            DateTime dVon = beginn, dBis = ende;
            // Sorting a copy by Ab keeps the caller-visible list in its own order while the loop
            // relies on ascending dates to find each share's end.
            List<GesellBeteiligung> list = new List<GesellBeteiligung>(this.Beteiligungen);
            list.Sort(delegate(GesellBeteiligung x, GesellBeteiligung y)
            {
                return x.Ab.CompareTo(y.Ab);
            });
            for (int i = 0; i < list.Count; i++)
            {
                if (i < list.Count - 1)
                {
                    // A share stays in force until the next share's Ab date (exclusive end).
                    dVon = list[i].Ab;
                    dBis = list[i + 1].Ab;
                }
                else
                {
                    // The last share ends on the day after BisDatum whichever branch is taken, so
                    // its interval is end-exclusive like the others.
                    dVon = list[i].Ab;
                    if (this.BisDatum < ende && this.BisDatum > Vallalia.NullDate.Value)
                        dBis = this.BisDatum.AddDays(1);
                    else
                        dBis = this.BisDatum.AddDays(1);
                }
                // An interval that ends before it starts, such as a last share whose Ab lies after
                // the day following BisDatum, is skipped.
                if (dVon <= dBis)
                {
                    // The three tests catch intervals that start inside the period, end inside it,
                    // or cover it entirely.
                    if ((dVon >= beginn && dVon < ende) ||
                        (dBis > beginn && dBis <= ende) ||
                        (dVon < beginn && dBis > ende))
                    {
                        // Clamping to beginn and to the day after ende keeps the same
                        // end-exclusive form, so only the overlapping days are weighted.
                        if (dVon < beginn)
                            dVon = beginn;
                        if (dBis > ende)
                            dBis = ende.AddDays(1);
                        bSetzen = true;
                        // Each overlapping share adds its day-weighted fraction to the running
                        // sums nZSumme and nNSumme.
                        CalcZaehlerNenner(beginn, ende, dVon, dBis, list[i].Zaehler, list[i].Nenner, ref nZSumme, ref nNSumme);
                    }
                }
            }
            if (bSetzen)
            {
                zaehler = nZSumme;
                nenner = nNSumme;
            }
            return bSetzen;
        }


        /// <summary>
        /// Adds share nZ/nN, weighted by the part dVon..dBis of the period beginn..ende, to the
        /// running fraction nZaehler/nNenner. The weight is Days360 of the share's interval over
        /// Days360 of the whole period, whose end is made exclusive by one day. Example: if Days360
        /// gives 180 for a half year and 360 for the year, share 1/2 becomes 180/720, reduced to
        /// 1/4; adding 1/1 for the other half (180/360, reduced to 1/2) scales both to the GetSCM
        /// result 4 and gives 3/4.
        /// </summary>
        internal static void CalcZaehlerNenner(DateTime beginn, DateTime ende, DateTime dVon, DateTime dBis, long nZ, long nN, ref long nZaehler, ref long nNenner)
        {
            long days = Vallalia.Common.VallaliaMath.Days360(dVon, dBis);
            // A zero-length interval still counts as one day, so a share that starts and ends on
            // the same clamped date is not weighted to zero.
            if (days == 0)
                days = 1;
            nZ *= days;
            // The denominator uses the whole period in every call, so fractions from different
            // intervals share one base and can be added.
            days = Vallalia.Common.VallaliaMath.Days360(beginn, ende.AddDays(1));
            nN *= days;
            // kuerzen
            long nGGT = Vallalia.Common.VallaliaMath.GetGCD(nZ, nN);
            // Reducing by GetGCD before combining keeps the numbers smaller for the
            // multiplications that follow.
            if (nGGT > 1)
            {
                nZ /= nGGT;
                nN /= nGGT;
            }
            // nNenner 0 marks an empty accumulator; both callers start their sums at 0.
            if (nNenner != 0)
            {
                // Both fractions are brought to the denominator nErw: the old numerator is scaled
                // by nErw/nNenner, the new one by nErw/nN, and then they are added.
                long nErw = Vallalia.Common.VallaliaMath.GetSCM(nNenner, nN);
                // If GetSCM returns 0 the accumulator stays unchanged, so this share is not
                // counted.
                if (nErw != 0)
                {
                    nGGT = nErw / nNenner;
                    nZaehler = nZaehler * nGGT;
                    nGGT = nErw / nN;
                    nZ *= nGGT;
                    nNenner = nErw;
                    nZaehler += nZ;
                    return;
                }
            }
            else
            {
                // Der erste Zaehler und Nenner
                nNenner = nN;
                nZaehler = nZ;
            }
        }

        /// <summary>
        /// Ermittelt die Beteiligung zu einem Stichtag
        /// </summary>
        /// <param name="datum">Datum</param>
        /// <returns>Beteiligung mit dem höchsten Ab-Datum im Stichtag.</returns>
        public GesellBeteiligung GetBeteiligungByDate(DateTime datum)
        {
            // A deleted partner has no share on any date.
            if (this.Geloescht)
                return null;
            GesellBeteiligung gesBeteiligung = null;
            foreach (GesellBeteiligung gesBet in this.Beteiligungen)
            {
                // Shares count only while the partner has not ended before datum; an unset end
                // date (at or before NullDate) keeps them all in play.
                if (this.BisDatum >= datum || this.BisDatum <= Vallalia.NullDate.Value)
                {
                    if (gesBet.Ab <= datum)
                    {
                        // Keeps the latest Ab on or before datum; with equal Ab dates the earlier
                        // list entry wins because the test is strictly greater. If no share starts
                        // on or before datum the result is null.
                        if (gesBeteiligung == null || gesBet.Ab > gesBeteiligung.Ab)
                        {
                            gesBeteiligung = gesBet;
                        }
                    }
                }
            }
            return gesBeteiligung;
        }
    }
}
