/*
 * Holds one business's settings and result figures for a tax year, linked to a client number and,
 * when FibuMandantNummer is nonzero, to a bookkeeping client. The setters of Einkunftsart,
 * Zuordnung, Ergebnis and Korrekturen clear Werteuebernahme when the value really changes, and the
 * first two also reset EStZuordnungsindex to 0. Derived properties turn the assignment into a form
 * number, classify the business by GuvBilanz and FibuMandantNummer, and read the start year of the
 * selected period from ZeitraumDictionary. ToEuerDefinition copies the identifying fields into an
 * EUeRDefinition.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Steuern.EUeR
{
    public class EUeRBetrieb
    {
        int jahrVon;

        decimal ergebnis;
        decimal korrekturen;        
        /// <summary>
        /// Index into ZeitraumDictionary; setting it through ZeitraumIndex also recomputes JahrVon.
        /// </summary>
        int zeitraumIndex = 0;
        int _colEUeR;
        EUeRZuordnung zuordnung;
        EUeREikunftsart einkunftsart;

        public EUeRBetrieb()
        {
            this.ZeitraumDictionary = new Dictionary<int, string>();
        }

        public int ID { get; set; }

        public int LaufendeNummer { get; set; }

        public bool Werteuebernahme { get; set; }

        public bool ElsterGesendet { get; set; }

        [CLSCompliant(false)]
        public uint Mandantnummer { get; set; }

        public EUeRStatus StatusEUeR { get; set; }

        /// <summary>
        /// Nummer des Mandanten im Finanzbuchhaltungsmodul
        /// </summary>
        [CLSCompliant(false)]
        public uint FibuMandantNummer { get; set; }

        /// <summary>
        /// Bezeichnung des Mandanten im Finanzbuchhaltungsmodul
        /// </summary>
        public string FibuMandantBezeichnung { get; set; }
         
        /// <summary>
        /// Eum-Bilanz-Art, wird zur BWA Ermittlung benötigt
        /// + (-) EUeRBilanzArt.VierStrichDrei -> QFIBU
        /// + (+) EUeRBilanzArt.Eur            -> QEUER
        /// - (-) EUeRBilanzArt.VierStrichDrei -> QINTERN
        /// - (+) EUeRBilanzArt.Eur            -> QINTERN
        /// </summary>
        public EUeRBilanzArt GuvBilanz { get; set; }

        /// <summary>
        /// Prüfung zu FreiZeichnung um Buchung zu verwenden
        /// </summary>
        public bool? FreizeichnungValid { get; set; }

        public EUeREikunftsart Einkunftsart
        {
            get { return this.einkunftsart; }
            // Assigning the current value again changes nothing; a different value resets the
            // selected assignment index to 0 and clears Werteuebernahme.
            set
            {
                if (this.einkunftsart != value)
                {
                    this.einkunftsart = value;
                    this.EStZuordnungsindex = 0;
                    this.Werteuebernahme = false;
                }
            }
        }

        public int EinkunftsartFormular
        {
            // Each Zuordnung has three numbers, in the order LandundForstwirtschaft,
            // SelbststaendigeArbeit and any other kind: Steuerpflichtiger 1, 5, 3; Ehefrau 2, 6,
            // 4; EhegattenMitunternehmerschaft 7, 9, 8. For example, Ehefrau with
            // SelbststaendigeArbeit gives 6, and any other Zuordnung gives 0.
            get
            {
                if (this.Zuordnung == EUeRZuordnung.Steuerpflichtiger)
                {
                    switch (this.Einkunftsart)
                    {
                        case EUeREikunftsart.LandundForstwirtschaft: return 1;
                        case EUeREikunftsart.SelbststaendigeArbeit: return 5;
                        default: return 3;
                    }
                }
                else if (Zuordnung == EUeRZuordnung.Ehefrau)
                {
                    switch (this.Einkunftsart)
                    {
                        case EUeREikunftsart.LandundForstwirtschaft: return 2;
                        case EUeREikunftsart.SelbststaendigeArbeit: return 6;
                        default: return 4;
                    }
                }
                else if (Zuordnung == EUeRZuordnung.EhegattenMitunternehmerschaft)
                {
                    switch (this.Einkunftsart)
                    {
                        case EUeREikunftsart.LandundForstwirtschaft: return 7;
                        case EUeREikunftsart.SelbststaendigeArbeit: return 9;
                        default: return 8;
                    }
                }
                else { return 0; }
            }
        }

        public EUeRZuordnung Zuordnung
        {
            get { return this.zuordnung; }
            set
            {
                if (this.zuordnung != value)
                {
                    this.zuordnung = value;
                    this.EStZuordnungsindex = 0;
                    this.Werteuebernahme = false;
                }
            }
        }

        public decimal Ergebnis
        {
            get { return this.ergebnis; }
            // Writing the same result again leaves Werteuebernahme as it is.
            set
            {
                if (this.ergebnis != value)
                {
                    this.ergebnis = value;
                    this.Werteuebernahme = false;
                }
            }
        }

        public decimal Korrekturen
        {
            get { return this.korrekturen; }
            set
            {
                if (this.korrekturen != value)
                {
                    this.korrekturen = value;
                    this.Werteuebernahme = false;
                }
            }
        }

        public decimal StErgebnis
        {
            // Sum of result and corrections, e.g. Ergebnis 1000 with Korrekturen -200 gives 800.
            get { return this.Ergebnis + this.Korrekturen; }
        }

        /// <summary>
        /// Steuerjahr
        /// </summary>
        public int JahrESt { get; set; }

        public int JahrVon
        {
            get { return this.jahrVon; }
            set
            {
                this.jahrVon = value;
            }
        }

        public int JahrBis { get; set; }

        public int colEUeR
        {
            get { return this._colEUeR; }
            // When Mandantnummer equals FibuMandantNummer, the assigned value is ignored and 2 is
            // stored; with both still at 0, any assignment yields 2. The test uses the numbers at
            // assignment time, so set them before colEUeR.
            set
            {
                if (this.Mandantnummer == this.FibuMandantNummer)
                {
                    this._colEUeR = 2;
                }
                else
                {
                    this._colEUeR = value;
                }
            }
        }

        public bool IsExternEUeR
        {
            // Extern and intern both need GuvBilanz VierStrichDrei and differ only in whether a
            // bookkeeping client number is set; with any other GuvBilanz both are false.
            get { return this.GuvBilanz == EUeRBilanzArt.VierStrichDrei && this.FibuMandantNummer != 0; }
        }

        public bool IsInternEUeR
        {
            get { return this.GuvBilanz == EUeRBilanzArt.VierStrichDrei && this.FibuMandantNummer == 0; }
        }

        public int FreizeichnungMandantNummer
        {
            get
            {
                // Prefers the bookkeeping client number and falls back to Mandantnummer when that
                // is 0.
                if (this.FibuMandantNummer > 0) { return (int)this.FibuMandantNummer; }
                return (int)this.Mandantnummer;
            }
        }

        public bool IsEditable
        {
            // Editable exactly when no bookkeeping client number is linked.
            get { return this.FibuMandantNummer == 0; }
        }

        /// <summary>
        /// Index der aktuell ausgewählten Zuordnung
        /// </summary>
        public int EStZuordnungsindex { get; set; }

        public int ZeitraumIndex
        {
            get { return this.zeitraumIndex; }
            set
            {
                // Parses the text before the first '-' of the period entry as a date. A missing,
                // empty or unparsable entry leaves the year at 1, which equals
                // DateTime.MinValue.Year, so JahrVon takes JahrESt. The index is stored even when
                // no entry exists.
                string Zeitraum = string.Empty;
                ZeitraumDictionary.TryGetValue(value, out Zeitraum);
                if (!string.IsNullOrEmpty(Zeitraum))
                {
                    string[] daten = Zeitraum.Split(new char[] { '-' });
                    if (daten.Length > 0)
                    {
                        DateTime tmp;
                        DateTime.TryParse(daten[0], out tmp);
                        this.JahrVon = tmp.Year > DateTime.MinValue.Year ? tmp.Year : this.JahrESt;
                    }
                    else { this.JahrVon = this.JahrESt; }
                }
                // Without a period text, JahrVon falls back to JahrESt.
                else { this.JahrVon = this.JahrESt; }
                this.zeitraumIndex = value;
            }
        }

        public Dictionary<int, string> ZeitraumDictionary { get; set; }

        public int ZeitraumBeginnJahr
        {
            get
            {
                // Same derivation as the ZeitraumIndex setter, but it changes nothing. An index
                // above Count - 1 or a null dictionary also falls back to JahrESt, and parsing
                // follows the current culture.
                if (ZeitraumDictionary != null && ZeitraumIndex <= ZeitraumDictionary.Count -1)
                {
                    string Zeitraum = string.Empty;
                    ZeitraumDictionary.TryGetValue(ZeitraumIndex, out Zeitraum);
                    if (!string.IsNullOrEmpty(Zeitraum))
                    {
                        string[] zeitraumtmp = Zeitraum.Split(new char[] { '-' });
                        DateTime startdate;
                        DateTime.TryParse(zeitraumtmp[0], out startdate);
                        int jahr = startdate.Year;
                        if (jahr > DateTime.MinValue.Year) { return startdate.Year; }
                        return this.JahrESt;
                    }
                    return this.JahrESt;
                }
                return this.JahrESt;
            }
        }

        public bool IsEStValid { get; set; }

        public int GetEinkunftsartFormular(bool isGetrennt)
        {
            return this.EinkunftsartFormular;
        }

        public EUeRDefinition ToEuerDefinition()
        {
            // JahrESt is narrowed to ushort for the definition.
            return new EUeRDefinition
            {                
                BetriebsID = this.ID,  
                ColEUeR = this.colEUeR,
                MandantNr = this.Mandantnummer,
                FibuMandantNr = this.FibuMandantNummer,
                Jahr = (ushort)this.JahrESt,
                Bezeichnung = this.FibuMandantBezeichnung
            };
        }
    }
}
