/*
 * Immutable snapshot of a person account's UstId and SteuerId, together with payment terms copied
 * from a Personenkontodaten: Sachkonto, net days, five Skonto day/rate pairs and Zahlungsart. Only
 * this assembly can create it, because the constructor is internal.
 */
#nullable disable
using Vallalia.Rechnungswesen;

namespace Vallalia.Workflow
{
    public sealed class PersonenDatenModel
    {
        internal PersonenDatenModel(string ustId, string steuerId, Personenkontodaten currentDaten)
        {
            this.UstId = ustId;
            this.SteuerId = steuerId;
            // Without a Personenkontodaten only the two ids are set; SachkontoId, all days and
            // rates stay 0, and Zahlungsart stays null.
            if (currentDaten == null) return;

            this.SachkontoId = currentDaten.SachkontoId;
            this.NettoTage = currentDaten.Nettotage;
            this.SkontoTage1 = currentDaten.Skontotage1;
            this.SkontoSatz1 = currentDaten.Skontosatz1;
            this.SkontoTage2 = currentDaten.Skontotage2;
            this.SkontoSatz2 = currentDaten.Skontosatz2;
            this.SkontoTage3 = currentDaten.Skontotage3;
            this.SkontoSatz3 = currentDaten.Skontosatz3;
            this.SkontoTage4 = currentDaten.Skontotage4;
            this.SkontoSatz4 = currentDaten.Skontosatz4;
            this.SkontoTage5 = currentDaten.Skontotage5;
            this.SkontoSatz5 = currentDaten.Skontosatz5;
            this.Zahlungsart = currentDaten.Zahlungsart;
        }

        public string UstId { get; }

        public string SteuerId { get; }

        public long SachkontoId { get; }

        public int NettoTage { get; }

        /// <summary>
        /// Each SkontoTageN belongs with the SkontoSatzN of the same number; the values are copied
        /// unchanged, without ordering or checks.
        /// </summary>
        public int SkontoTage1 { get; }

        public decimal SkontoSatz1 { get; }

        public int SkontoTage2 { get; }

        public decimal SkontoSatz2 { get; }

        public int SkontoTage3 { get; }

        public decimal SkontoSatz3 { get; }

        public int SkontoTage4 { get; }

        public decimal SkontoSatz4 { get; }

        public int SkontoTage5 { get; }

        public decimal SkontoSatz5 { get; }

        public Zahlungskennzeichen? Zahlungsart { get; }
    }
}
