using System;
using Vallalia.Warenwirtschaft;

namespace Vallalia.Data.Faktura.Models
{
    /// <summary>
    /// One line of an invoice over its stored data (DbData). Written from its callers (Rechnungspositionen).
    /// </summary>
    [Serializable]
    public class Rechnungsposition
    {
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
    }
}
