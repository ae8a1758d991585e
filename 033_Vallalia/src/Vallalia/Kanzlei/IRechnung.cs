/*
 * An invoice with header data and a read-only collection of positions, and each position links
 * back to its invoice. Most members are read-only. The settable ones hold transfer state, such as
 * accounting dates, direct-debit data and booking ids.
 */
using System;
using System.Collections.Generic;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
    public interface IRechnung
    {
        long FirmaId { get; }
        int Nummer { get; }
        DateTime Datum { get; }
        bool IsBrutto { get; }
        RgStCalcArt StCalcArt { get; }
        string Kundennummer { get; }
        string Adresscode { get; }
        string FullName { get; }
        DateTime FaelligAm { get; }
        RgZahlungsart Zahlungsart { get; }
        /// <summary>
        /// These are nullable, so an unset date or amount is null rather than a default value.
        /// </summary>
        DateTime? FibuUebernahmeAm { get; set; }
        DateTime? LastschriftEinzugAm { get; set; }
        decimal? LastschriftBetrag { get; set; }
        DateTime? LastschriftUebernahmeAm { get; set; }
        long FibuErfIdLastschrift { get; set; }
        FibuTyp FibuTyp { get; set; }
        decimal NettoBetrag { get; }
        decimal SteuerBetrag { get; }
        /// <summary>
        /// IReadOnlyCollection offers a count and enumeration but no add or remove.
        /// </summary>
        IReadOnlyCollection<IRechnungsposition> Positionen { get; }
    }

    public interface IRechnungsposition
    {
        /// <summary>
        /// Back reference to the owning IRechnung.
        /// </summary>
        IRechnung Rechnung { get; }
        int Position { get; }
        IArtikel Artikel { get; }
        string Auftragscode { get; }
        IVeranlagungszeitraum VZR { get; }
        decimal Betrag { get; }
        short AnzahlMonate { get; }
        decimal Steuersatz { get; }
        bool IsSumme { get; }
        /// <summary>
        /// Here the account and cost numbers are plain settable longs, unlike the nullable numbers
        /// in IArtikelFibuData.
        /// </summary>
        long ErlKtoNr { get; set; }
        long SolmeRexNr { get; set; }
        long KTrNr { get; set; }
        int StSNr { get; }
        /// <summary>
        /// A position holds separate booking ids for its revenue part and its tax part.
        /// </summary>
        long FibuErfIdErloes { get; set; }
        long FibuErfIdSteuer { get; set; }
    }
}
