/*
 * Per-posting amounts of an OPOS Beleg with its tax, cost-centre and cost-unit keys; HasBetrag is
 * false only when both the invoice amount and the payment amount are 0.
 */
using System;

namespace Vallalia.Data.Rechnungswesen.Models
{
    [Serializable]
    public class OposBelegBuchungSummaryModel
    {
        public long OposBelegId { get; set; }
        public long? SteuerschluesselId { get; set; }
        public long KostenstelleId { get; set; }
        public long KostentraegerId { get; set; }
        public short UstVa13B { get; set; }
        public decimal BetragRechnung { get; set; }
        public decimal BetragZahlung { get; set; }
        public bool HasBetrag => BetragRechnung != 0 || BetragZahlung != 0;
    }
}
