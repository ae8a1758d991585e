using System;

namespace Vallalia.Data.Rechnungswesen.Models
{
    [Serializable]
    public class OposKontoPaymentPlan
    {
        public long KontoId { get; set; }
        public string KontoNummer { get; set; }
        public string KontoName { get; set; }
        public decimal SummeOffen { get; set; }           // Gesamtsumme bei Rechnungsdatum
        /// <summary>
        /// Overdue amounts are kept apart from the five weekly buckets that follow.
        /// </summary>
        public decimal KwAltSumme { get; set; }           // Alles überfällige
        public decimal KwAktuellSumme { get; set; }       // Innerhalb einer Wochen Skontofrist und offener Summe > 0
        public decimal Kw1Summe { get; set; }             // Nach 1. Woche Skontofrist und offener Summe > 0
        public decimal Kw2Summe { get; set; }             // Nach 2. Woche Skontofrist und offener Summe > 0
        public decimal Kw3Summe { get; set; }             // Nach 3. Woche Skontofrist und offener Summe > 0
        public decimal Kw4Summe { get; set; }             // Nach 4. Woche Skontofrist und offener Summe > 0
        /// <summary>
        /// The Skonto buckets line up with the Summe buckets week by week, from the current week to
        /// week four.
        /// </summary>
        public decimal KwAktuellSkonto { get; set; }      // Verrechnetes Skonto der laufenden Woche
        public decimal Kw1Skonto { get; set; }            // Verrechnetes Skonto der nächsten Woche
        public decimal Kw2Skonto { get; set; }            // Verrechnetes Skonto der nächsten Woche
        public decimal Kw3Skonto { get; set; }            // Verrechnetes Skonto der nächsten Woche -
        public decimal Kw4Skonto { get; set; }            // Verrechnetes Skonto der nächsten Woche -
    }
}
