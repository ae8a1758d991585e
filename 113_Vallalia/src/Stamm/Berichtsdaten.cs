/*
 * Holds the company data for one client's report: staff counts, legal form, fiscal year, register
 * number, money amounts and a keyed set of additional values. The client number and the
 * additional-value collection are fixed in the constructor. All other fields are plain get/set
 * properties without validation, so unset numbers stay 0, strings null and the contract date
 * DateTime.MinValue.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Informationen für den Bericht.
    /// </summary>
    [Serializable]
    public class Berichtsdaten
    {
        /// <summary>
        /// Read-only client number; being uint, it and its accessor are marked not CLS-compliant.
        /// </summary>
        private readonly uint mandantNr;
        /// <summary>
        /// Assigned once in the constructor; the property only returns this reference.
        /// </summary>
        private readonly BerichtZusatzdatenCollection<BerichtZusatzdaten> zusatzdaten;
        /// <summary>
        /// Contract date; DateTime.MinValue until a caller sets it.
        /// </summary>
        private DateTime gesellschaftervertrag;
        private string rechtsform;
        /// <summary>
        /// Fiscal year stored as free text, not as a date.
        /// </summary>
        private string geschaeftsjahr;
        private int anzahlAngestellte;
        private int anzahlArbeiter;
        private int anzahlAuszubildende;
        /// <summary>
        /// Stored on its own; nothing here derives it from the other three counts.
        /// </summary>
        private int anzahlBeschaeftigte;
        /// <summary>
        /// Money-like values use decimal, so sums keep exact decimal places.
        /// </summary>
        private decimal delkredere;
        private decimal betriebsflaeche;
        /// <summary>
        /// Two independent warranty amounts, each stored exactly as given.
        /// </summary>
        private decimal gewaehrleistung1;
        private decimal gewaehrleistung2;
        private string handelsregisternummer;
        private string unternehmensGegenstand;

        /// <summary>
        /// The uint parameter requires CLSCompliant(false); protected internal limits construction
        /// to this assembly and derived classes.
        /// </summary>
        [CLSCompliant(false)]
        protected internal Berichtsdaten(uint mandantNr, IEnumerable<BerichtZusatzdaten> zusatzdaten)
        {
            this.mandantNr = mandantNr;
            // Copies the entries into a collection indexed by Nummer; a null sequence fails when
            // the list is built, and a repeated Nummer makes the dictionary Add throw, so no
            // object is created in either case.
            this.zusatzdaten = new BerichtZusatzdatenCollection<BerichtZusatzdaten>(zusatzdaten);
        }

        /// <summary>
        /// Mandanten-Nr.
        /// </summary>
        [CLSCompliant(false)]
        public uint MandantNr { get { return mandantNr; } }

        /// <summary>
        /// Liste der Zusatzdaten.
        /// </summary>
        public BerichtZusatzdatenCollection<BerichtZusatzdaten> Zusatzdaten { get { return zusatzdaten; } }
        /// <summary>
        /// Gesellschaftervertrag.
        /// </summary>
        public DateTime Gesellschaftervertrag
        {
            get { return gesellschaftervertrag; }
            set { gesellschaftervertrag = value; }
        }
        /// <summary>
        /// Rechtsform.
        /// </summary>
        public string Rechtsform
        {
            get { return rechtsform; }
            set { rechtsform = value; }
        }
        /// <summary>
        /// Geschäftsjahr.
        /// </summary>
        public string Geschaeftsjahr
        {
            get { return geschaeftsjahr; }
            set { geschaeftsjahr = value; }
        }
        /// <summary>
        /// Anzahl Angestellte.
        /// </summary>
        public int AnzahlAngestellte
        {
            get { return anzahlAngestellte; }
            set { anzahlAngestellte = value; }
        }
        /// <summary>
        /// Anzahl Arbeiter.
        /// </summary>
        public int AnzahlArbeiter
        {
            get { return anzahlArbeiter; }
            set { anzahlArbeiter = value; }
        }
        /// <summary>
        /// Anzahl Auszubildende.
        /// </summary>
        public int AnzahlAuszubildende
        {
            get { return anzahlAuszubildende; }
            set { anzahlAuszubildende = value; }
        }
        /// <summary>
        /// Anzahl Beschäftigte.
        /// </summary>
        public int AnzahlBeschaeftigte
        {
            get { return anzahlBeschaeftigte; }
            set { anzahlBeschaeftigte = value; }
        }
        /// <summary>
        /// Delkredere.
        /// </summary>
        public decimal Delkredere
        {
            get { return delkredere; }
            set { delkredere = value; }
        }
        /// <summary>
        /// Betriebsfläche.
        /// </summary>
        public decimal Betriebsflaeche
        {
            get { return betriebsflaeche; }
            set { betriebsflaeche = value; }
        }
        /// <summary>
        /// Gewährleistung 1.
        /// </summary>
        public decimal Gewaehrleistung1
        {
            get { return gewaehrleistung1; }
            set { gewaehrleistung1 = value; }
        }
        /// <summary>
        /// Gewährleistung 2.
        /// </summary>
        public decimal Gewaehrleistung2
        {
            get { return gewaehrleistung2; }
            set { gewaehrleistung2 = value; }
        }
        /// <summary>
        /// Handelsregisternummer.
        /// </summary>
        public string Handelsregisternummer
        {
            get { return handelsregisternummer; }
            set { handelsregisternummer = value; }
        }
        /// <summary>
        /// Unternehmensgegenstand.
        /// </summary>
        public string UnternehmensGegenstand
        {
            get { return unternehmensGegenstand; }
            set { unternehmensGegenstand = value; }
        }
    }
}
