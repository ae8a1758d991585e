using System;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{
    /// <summary>
    /// Eine Zeile des Kontenblatts: eine Buchung mit den Spalten, nach denen das Blatt sortiert
    /// (BuchungComparer) und deren Abstimmung es anzeigt. Nicht im ersten Stand enthalten; aus den
    /// Aufrufern geschrieben, nur die Mitglieder, die die gebauten Dateien nutzen.
    /// </summary>
    internal sealed class Buchung
    {
        public long ErfassungsNummer { get; set; }

        public BuchungBilanzTypen BuchungsTyp { get; set; }

        /// <summary>Nummer der Teilbuchung; null bei einer Buchung ohne Teile.</summary>
        public int? TeilNummer { get; set; }

        public DateTime Datum { get; set; }

        public bool DokumentVorhanden { get; set; }

        public string BelegNummer { get; set; }

        public string BelegNummer2 { get; set; }

        public DateTime? FaelligDatum { get; set; }

        public string GegenKontoNummer { get; set; }

        public decimal? BetragSoll { get; set; }

        public decimal? BetragHaben { get; set; }

        public decimal? Saldo { get; set; }

        /// <summary>Saldo vor dieser Buchung.</summary>
        public decimal AltSaldo { get; set; }

        public SteuerSchluessel SteuerSchluessel { get; set; }

        public int? SteuerSchluesselNummer => SteuerSchluessel?.Nummer;

        public string KostenstellenNr { get; set; }

        public decimal? KostenstelleMenge { get; set; }

        /// <summary>Anzahl der Korrekturen; null oder 0: nicht korrigiert.</summary>
        public int? Korrektur { get; set; }

        public string ErfassungsText { get; set; }

        public string ErfassungsKommentar { get; set; }

        /// <summary>Nummer des Abstimmkreises; null: nicht abgestimmt.</summary>
        public int? AbstimmKennzeichen { get; set; }

        public string AbstimmKommentar { get; set; }

        public DateTime? AbstimmDatum { get; set; }

        public string AbstimmSb { get; set; }

        public Buchungsquellen AbstimmBuchungsquelle { get; set; }

        public AbstimmArt AbstimmArt { get; set; }

        public BuchungBilanzTypen? AbstimmBereich { get; set; }

        public string BankauszugsNummer { get; set; }

        public string Opos { get; set; }

        public bool HasOpose { get; set; }
    }
}
