using System;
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

        public FakturaRechnungsBase DbData { get; }

        public Kunde Kunde { get; private set; }

        public Rechnungspositionen Positionen { get; }

        public DateTime Datum
        {
            get => DbData.Datum;
            set => DbData.Datum = value;
        }

        // Written for this build from 062's callers (invoice list, customer info, Fibu transfer): the invoice's own
        // stored values, read through.
        public int Nummer => DbData.Nummer;

        public bool Endgueltig => DbData.Endgueltig;

        public bool Storniert => DbData.Storniert;

        public bool Gutschrift => DbData.Gutschrift;

        public decimal Rechnungsbetrag => DbData.Rechnungsbetrag;

        public DateTime ExportiertAm => DbData.ExportiertAm;

        public DateTime UebergabeFibuAm => DbData.UebergabeFibuAm;

        public DateTime StorniertUebergabeFibuAm => DbData.StorniertUebergabeFibuAm;

        public string ErstelltVon => DbData.ErstelltVon;

        public string GeaendertVon => DbData.GeaendertVon;

        /// <summary>The one-off billing address of an invoice to the "diverse" customer (written for this build from
        /// 062's callers).</summary>
        public FakturaDiverseAnschrift DiverseRechnungsanschrift { get; set; }

        /// <summary>Sets the invoice's customer and its account or prospect in the stored data (written for this build
        /// from 062's customer info).</summary>
        public void SetKunde(Kunde kunde)
        {
            Kunde = kunde;
            DbData.Personenkonto = kunde?.Personenkonto;
            DbData.Interessent = kunde?.InteressentDbData;
        }
    }
}
