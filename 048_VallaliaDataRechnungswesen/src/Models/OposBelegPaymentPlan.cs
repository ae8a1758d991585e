using System;

namespace Vallalia.Data.Rechnungswesen.Models
{
    [Serializable]
    public class OposBelegPaymentPlan // Zusatz. Kontodaten
    {
        public long KontoId { get; set; }
        public long BelegId { get; set; }
        public long ZahlungsplanId { get; set; }
        public string Belegnummer { get; set; }
        public DateTime Rechnungsdatum { get; set; }
        public DateTime Faelligkeitsdatum { get; set; }
        public DateTime Skontodatum { get; set; }
        public decimal SummeOffen { get; set; }           // Gesamtsumme bei Rechnungsdatum
        public decimal Skontosatz { get; set; }           // Durchschnittlicher Skontosatz aus Konditionen
        /// <summary>
        /// Null means no payment date is planned for this document.
        /// </summary>
        public DateTime? Zahlplandatum { get; set; }      // Wann soll (bei Skontoziehung) bezahlt werden
        public decimal KwAltSumme { get; set; }           // Alles überfällige
        /// <summary>
        /// The current week and the four following weeks form five consecutive buckets; overdue
        /// amounts go into KwAltSumme instead.
        /// </summary>
        public decimal KwAktuellSumme { get; set; }       // Innerhalb einer Wochen Skontofrist und offener Summe > 0
        public decimal Kw1Summe { get; set; }             // Nach 1. Woche Skontofrist und offener Summe > 0
        public decimal Kw2Summe { get; set; }             // Nach 2. Woche Skontofrist und offener Summe > 0
        public decimal Kw3Summe { get; set; }             // Nach 3. Woche Skontofrist und offener Summe > 0
        public decimal Kw4Summe { get; set; }             // Nach 4. Woche Skontofrist und offener Summe > 0
        /// <summary>
        /// Each Skonto bucket belongs to the Summe bucket of the same week.
        /// </summary>
        public decimal KwAktuellSkonto { get; set; }      // Verrechnetes Skonto der laufenden Woche
        public decimal Kw1Skonto { get; set; }            // Verrechnetes Skonto der nächsten Woche
        public decimal Kw2Skonto { get; set; }            // Verrechnetes Skonto der nächsten Woche
        public decimal Kw3Skonto { get; set; }            // Verrechnetes Skonto der nächsten Woche -
        public decimal Kw4Skonto { get; set; }            // Verrechnetes Skonto der nächsten Woche -
    }
}
