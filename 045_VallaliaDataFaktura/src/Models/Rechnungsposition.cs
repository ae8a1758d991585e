using System;
using System.Globalization;
using Vallalia.Warenwirtschaft;

namespace Vallalia.Data.Faktura.Models
{
    /// <summary>
    /// One line of an invoice over its stored data (DbData). Written from its callers (Rechnungspositionen, 045's
    /// sample invoice, 062's position editor which binds the members below, the invoice print layout).
    /// </summary>
    [Serializable]
    public class Rechnungsposition
    {
        private ArtikelBase _artikel;

        public Rechnungsposition(FakturaRechnungspositionBase rechnungspositionBase, RechnungBase rechnung)
        {
            DbData = rechnungspositionBase ?? throw new ArgumentNullException(nameof(rechnungspositionBase));
            Rechnung = rechnung;
        }

        public FakturaRechnungspositionBase DbData { get; }

        public RechnungBase Rechnung { get; }

        public DateTime LeistungsdatumVon
        {
            get => DbData.LeistungsdatumVon;
            set => DbData.LeistungsdatumVon = value;
        }

        public DateTime LeistungsdatumBis
        {
            get => DbData.LeistungsdatumBis;
            set => DbData.LeistungsdatumBis = value;
        }

        /// <summary>The article of the line; a line without its own text takes the article's name.</summary>
        public ArtikelBase Artikel
        {
            get => _artikel;
            set
            {
                _artikel = value;
                DbData.Artikel = value?.DbData;
                if (value != null && string.IsNullOrEmpty(DbData.Bezeichnung))
                    DbData.Bezeichnung = value.Bezeichnung;
            }
        }

        public string Artikelnummer => Artikel?.Nummer;

        public string Positionsbezeichnung
        {
            get => DbData.Bezeichnung;
            set => DbData.Bezeichnung = value;
        }

        public string Mengenbezeichnung
        {
            get => DbData.Mengenbezeichnung;
            set => DbData.Mengenbezeichnung = value;
        }

        public decimal Menge
        {
            get => DbData.Menge;
            set => DbData.Menge = value;
        }

        /// <summary>The quantity as the editor shows it: a time article's hours as h:mm, else with the article's
        /// decimals (guess: hours as the stored unit of a time article).</summary>
        public string FormatedMenge
        {
            get
            {
                if (Artikel?.Art == Vallalia.ArtikelArt.Zeit)
                {
                    var minuten = (long)Math.Round(Menge * 60m, MidpointRounding.AwayFromZero);
                    return string.Format("{0}:{1:00}", minuten / 60, Math.Abs(minuten % 60));
                }
                return Menge.ToString("N" + (Artikel?.DbData.NachkommastellenMenge ?? 2));
            }
            set
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    Menge = 0;
                    return;
                }
                var teile = value.Split(':');
                if (teile.Length == 2 && int.TryParse(teile[0], out var stunden) && int.TryParse(teile[1], out var minuten))
                    Menge = stunden + minuten / 60m;
                else if (decimal.TryParse(value, NumberStyles.Number, CultureInfo.CurrentCulture, out var menge))
                    Menge = menge;
            }
        }

        public decimal Einzelpreis
        {
            get => DbData.Einzelpreis;
            set => DbData.Einzelpreis = value;
        }

        /// <summary>The discount in percent of quantity times unit price (guess: percent, the editor shows it as N2
        /// beside the discount amount).</summary>
        public decimal Rabatt
        {
            get => DbData.Rabatt;
            set => DbData.Rabatt = value;
        }

        public decimal RabattBetrag => Math.Round(Menge * Einzelpreis * Rabatt / 100m, 2, MidpointRounding.AwayFromZero);

        /// <summary>The net amount: quantity times unit price less the discount, to the cent.</summary>
        public decimal Betrag => Math.Round(Menge * Einzelpreis, 2, MidpointRounding.AwayFromZero) - RabattBetrag;

        /// <summary>The tax rate at the invoice date in the invoice's chart of accounts: the article's own tax key, else
        /// the key of its domestic revenue account; an article without that account in a group with one takes the
        /// group's (062 EditArtikelControl's rule); none gives 0.</summary>
        public decimal Steuersatz
        {
            get
            {
                var datum = Rechnung?.Datum ?? DateTime.Today;
                var artikel = DbData.Artikel;
                var gruppe = artikel?.Artikelgruppe;
                var steuerschluessel = gruppe == null || gruppe.ErloeskontoInlandId == 0 || artikel.ErloeskontoInlandId > 0
                    ? artikel?.Steuerschluessel ?? artikel?.ErloeskontoInland?.FindDaten(datum)?.Steuerschluessel
                    : gruppe.Steuerschluessel ?? gruppe.ErloeskontoInland?.FindDaten(datum)?.Steuerschluessel;
                return steuerschluessel?.FindDatenWithPlanId(datum, Rechnung?.KontenplanId ?? 0)?.Steuersatz ?? 0m;
            }
        }

        public decimal Steuerbetrag => Math.Round(Betrag * Steuersatz / 100m, 2, MidpointRounding.AwayFromZero);

        public decimal Endbetrag => Betrag + Steuerbetrag;
    }
}
