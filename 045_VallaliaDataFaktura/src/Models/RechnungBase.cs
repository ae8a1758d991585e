using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Warenwirtschaft;

namespace Vallalia.Data.Faktura.Models
{
    /// <summary>
    /// An invoice over its stored data (DbData): its customer and its lines. Written from its callers
    /// (Rechnungspositionen, the invoice repositories).
    /// </summary>
    [Serializable]
    public class RechnungBase
    {
        public RechnungBase(FakturaRechnungsBase rechnungsBase, Kunde kunde)
        {
            DbData = rechnungsBase ?? throw new ArgumentNullException(nameof(rechnungsBase));
            Kunde = kunde;
            Positionen = new Rechnungspositionen(this);
        }

        /// <summary>An invoice or credit note under a chart of accounts (written from 045's sample
        /// invoice; guess: the flag is the credit note flag).</summary>
        public RechnungBase(FakturaRechnungsBase rechnungsBase, Kunde kunde, bool gutschrift, long kontenplanId)
            : this(rechnungsBase, kunde)
        {
            Gutschrift = gutschrift;
            KontenplanId = kontenplanId;
        }

        public FakturaRechnungsBase DbData { get; }

        /// <summary>The chart of accounts whose tax data the lines use (0: the tax keys' own data).</summary>
        public long KontenplanId { get; set; }

        public Kunde Kunde { get; private set; }

        public Rechnungspositionen Positionen { get; }

        public DateTime Datum
        {
            get => DbData.Datum;
            set => DbData.Datum = value;
        }

        // Written from 062's callers (invoice list, customer info, Fibu transfer): the invoice's own
        // stored values, read through.
        public int Nummer
        {
            get => DbData.Nummer;
            set => DbData.Nummer = value;
        }

        public bool Endgueltig
        {
            get => DbData.Endgueltig;
            set => DbData.Endgueltig = value;
        }

        public bool Storniert => DbData.Storniert;

        public bool Gutschrift
        {
            get => DbData.Gutschrift;
            set => DbData.Gutschrift = value;
        }

        // The texts before and after the lines (045's sample invoice sets them, 062's print layout prints them).
        public string TextVorRechnungsblock
        {
            get => DbData.TextVorRechnungsblock;
            set => DbData.TextVorRechnungsblock = value;
        }

        public string TextNachRechnungsblock
        {
            get => DbData.TextNachRechnungsblock;
            set => DbData.TextNachRechnungsblock = value;
        }

        public decimal Rechnungsbetrag => DbData.Rechnungsbetrag;

        public DateTime ExportiertAm => DbData.ExportiertAm;

        public DateTime UebergabeFibuAm => DbData.UebergabeFibuAm;

        public DateTime StorniertUebergabeFibuAm => DbData.StorniertUebergabeFibuAm;

        public string ErstelltVon => DbData.ErstelltVon;

        public string GeaendertVon => DbData.GeaendertVon;

        /// <summary>The one-off billing address of an invoice to the "diverse" customer (written from
        /// 062's callers).</summary>
        public FakturaDiverseAnschrift DiverseRechnungsanschrift { get; set; }

        /// <summary>Sets the invoice's customer and its account or prospect in the stored data (written
        /// from 062's customer info).</summary>
        public void SetKunde(Kunde kunde)
        {
            Kunde = kunde;
            DbData.Personenkonto = kunde?.Personenkonto;
            DbData.Interessent = kunde?.InteressentDbData;
        }
    
        /// <summary>The net amounts of the lines that are not deleted, summed per tax rate (062's print layout shows
        /// one tax line per rate).</summary>
        public SortedDictionary<decimal, decimal> GetNettoJeSteuersatz()
        {
            var gruppen = new SortedDictionary<decimal, decimal>();
            foreach (var position in Positionen.Where(p => !p.DbData.Geloescht))
            {
                gruppen.TryGetValue(position.Steuersatz, out var netto);
                gruppen[position.Steuersatz] = netto + position.Betrag;
            }
            return gruppen;
        }

        /// <summary>The tax of one rate's net sum, rounded to the cent (half away from zero).</summary>
        public static decimal GetSteuer(decimal steuersatz, decimal netto)
        {
            return Math.Round(netto * steuersatz / 100m, 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>Stores each line's net amount and the gross invoice amount: the net sum plus the tax per rate.
        /// Written from its caller (045's sample invoice).</summary>
        public void RecalcRechnungsbetrag()
        {
            foreach (var position in Positionen.Where(p => !p.DbData.Geloescht))
                position.DbData.Betrag = position.Betrag;
            DbData.Rechnungsbetrag = GetNettoJeSteuersatz().Sum(g => g.Value + GetSteuer(g.Key, g.Value));
        }
    }
}
