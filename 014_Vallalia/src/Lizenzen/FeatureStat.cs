/*
 * Serializable usage total for one customer, feature and month. Count and Betrag are filled in
 * after construction.
 */
using System;

namespace Vallalia.Lizenzen
{
    [Serializable]
    public sealed class FeatureStat
    {
        internal FeatureStat(Guid kundeId, string adresscode, int jahr, int monat, int featureId)
        {
            KundeId = kundeId;
            Adresscode = adresscode;
            FeatureId = featureId;
            // Packs year and month into one sortable number with the month in the last two digits,
            // e.g. jahr 1234 and monat 3 give 123403.
            Zeitraum = 100 * jahr + monat;
        }

        public Guid KundeId { get; }

        public string Adresscode { get; }

        public int FeatureId { get; }

        public int Zeitraum { get; }

        public int Count { get; set; }

        public decimal Betrag { get; set; }
    }
}
