using System;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Zinsrechnung
{
    /// <summary>
    /// Eine Zeile des Zinsprotokolls. Aus dem Aufrufer ZinsRechner geschrieben, nur die
    /// dort verwendeten Member.
    /// </summary>
    internal sealed class BerechnungsPos
    {
        public BerechnungsPos(DateTime datum, ProtokollType protokollType, string vorgang, int? tage, decimal? zinsen,
            decimal? zinsenKumuliert, decimal kontostand, decimal? betrag, decimal? zinsGutschrift)
        {
            Datum = datum;
            ProtokollType = protokollType;
            Vorgang = vorgang;
            Tage = tage;
            Zinsen = zinsen;
            ZinsenKumuliert = zinsenKumuliert;
            Kontostand = kontostand;
            Betrag = betrag;
            ZinsGutschrift = zinsGutschrift;
        }

        public DateTime Datum { get; }

        public ProtokollType ProtokollType { get; }

        public string Vorgang { get; }

        public int? Tage { get; }

        public decimal? Zinsen { get; }

        public decimal? ZinsenKumuliert { get; }

        public decimal Kontostand { get; }

        public decimal? Betrag { get; }

        public decimal? ZinsGutschrift { get; }
    }
}
