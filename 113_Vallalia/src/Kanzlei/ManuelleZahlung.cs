/*
 * Holds one manually entered direct-debit payment and exposes it through IRechnung as a gross,
 * tax-free invoice paid by Lastschrift. The nested position class supplies the single invoice
 * line. It reads its amount from LastschriftBetrag and routes its revenue booking id into
 * ErfassungLastschrift, so a booking id written through the position or the invoice lands in the
 * same field. Several interface setters discard their values. The position list is built on first
 * read and then reused.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Datenklasse für die Zahlungsübernahme per Lastschrift
    /// </summary>
    [Serializable]
    public class ManuelleZahlung : IRechnung
    {
        /// <summary>
        /// Always position 1, with no article, tax rate or tax booking. It keeps only the three
        /// account numbers itself, and takes its amount and revenue booking id from the parent.
        /// </summary>
        [Serializable]
        private sealed class DummyPosition : IRechnungsposition
        {
            private readonly ManuelleZahlung parent;

            public DummyPosition(ManuelleZahlung parent)
            {
                this.parent = parent;
            }

            IRechnung IRechnungsposition.Rechnung => parent;
            int IRechnungsposition.Position => 1;
            IArtikel IRechnungsposition.Artikel => null;
            string IRechnungsposition.Auftragscode => null;
            IVeranlagungszeitraum IRechnungsposition.VZR => Vallalia.Stamm.Kanzlei.MonatJahr.Empty;
            decimal IRechnungsposition.Betrag => parent.LastschriftBetrag;
            short IRechnungsposition.AnzahlMonate => 1;
            decimal IRechnungsposition.Steuersatz => 0M;
            bool IRechnungsposition.IsSumme => false;

            long erlKtoNr;
            long IRechnungsposition.ErlKtoNr
            {
                get => this.erlKtoNr;
                set => this.erlKtoNr = value;
            }
            long solmerexNr;
            long IRechnungsposition.SolmeRexNr
            {
                get => this.solmerexNr;
                set => this.solmerexNr = value;
            }
            long ktrNr;
            long IRechnungsposition.KTrNr
            {
                get => this.ktrNr;
                set => this.ktrNr = value;
            }
            int IRechnungsposition.StSNr => 0;
            long IRechnungsposition.FibuErfIdErloes
            {
                get { return parent.ErfassungLastschrift; }
                // The long is cast to int, so the booking id has to fit in an int to read back
                // unchanged.
                set { parent.ErfassungLastschrift = (int)value; }
            }
            long IRechnungsposition.FibuErfIdSteuer { get { return 0; } set { } }
        }

        public ManuelleZahlung()
        {
        }

        public int Id { get; set; }
        public int Firma { get; set; }

        public string FullName { get; set; }
        public int Nummer { get; set; }
        public DateTime Datum { get; set; }
        public string Kundennummer { get; set; }
        public string Adresscode { get; set; }
        public int Bankleitzahl { get; set; }
        public string Kontonummer { get; set; }
        /// <summary>
        /// Brutto is reported as true while StCalcArt reports Vertikal; with zero tax both give the
        /// same amount.
        /// </summary>
        bool IRechnung.IsBrutto => true;

        public decimal LastschriftBetrag { get; set; }
        public DateTime LastschriftAm { get; set; }
        public string Verwendungszweck { get; set; }
        public int ErfassungLastschrift { get; set; }
        public DateTime? LastschriftUebernahmeAm { get; set; }
        public int ErstelltVon { get; set; }
        public bool Abbuchung { get; set; }
        public string BIC { get; set; }
        public string IBAN { get; set; }

        long IRechnung.FirmaId => Firma;
        /// <summary>
        /// Through the interface the debit amount reads as null and writes are ignored.
        /// LastschriftEinzugAm reports LastschriftAm and also ignores writes.
        /// </summary>
        decimal? IRechnung.LastschriftBetrag { get => null; set { } }
        DateTime? IRechnung.LastschriftEinzugAm { get => LastschriftAm; set { } }
        DateTime IRechnung.FaelligAm => Datum;
        /// <summary>
        /// This is the same field as the position's FibuErfIdErloes, so a write through either
        /// shows up in both.
        /// </summary>
        long IRechnung.FibuErfIdLastschrift { get => ErfassungLastschrift; set => ErfassungLastschrift = (int)value; }
        RgStCalcArt IRechnung.StCalcArt => RgStCalcArt.Vertikal;
        RgZahlungsart IRechnung.Zahlungsart => RgZahlungsart.Lastschrift;
        DateTime? IRechnung.FibuUebernahmeAm
        {
            get => LastschriftUebernahmeAm;
            set => LastschriftUebernahmeAm = value;
        }

        FibuTyp IRechnung.FibuTyp { get => FibuTyp.Rechnung; set { } }

        /// <summary>
        /// Tax is zero, so net and gross match: a LastschriftBetrag of 100.00 gives NettoBetrag
        /// 100.00 and SteuerBetrag 0.
        /// </summary>
        decimal IRechnung.NettoBetrag => LastschriftBetrag;
        decimal IRechnung.SteuerBetrag => decimal.Zero;

        /// <summary>
        /// Filled on the first read of IRechnung.Positionen. The position reads its amount from
        /// this object, so later changes to LastschriftBetrag still show through the cached list.
        /// </summary>
        private System.Collections.ObjectModel.ReadOnlyCollection<IRechnungsposition> pos = null;
        IReadOnlyCollection<IRechnungsposition> IRechnung.Positionen => this.pos
            ?? (pos = new List<IRechnungsposition>(1) {  new DummyPosition(this) }.AsReadOnly());
    }
}
