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

        public Kunde Kunde { get; }

        public Rechnungspositionen Positionen { get; }

        public DateTime Datum
        {
            get => DbData.Datum;
            set => DbData.Datum = value;
        }
    }
}
