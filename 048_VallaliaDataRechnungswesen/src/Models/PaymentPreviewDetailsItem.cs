/*
 * One split line of a payment preview: gross amount, discount, and tax and cost keys. It also
 * serves IOposAufteilung, whose nullable ids map to 0 and whose Zahlungsbetrag is the net amount.
 * The factory methods build lines from grouped postings or from a stored split.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Rechnungswesen;

namespace Vallalia.Data.Rechnungswesen.Models
{
    [Serializable]
    public class PaymentPreviewDetailsItem : IOposAufteilung
    {
        public decimal Betrag { get; set; }
        public long? SteuerschluesselId { get; set; }
        public long KostenstelleId { get; set; }
        public long KostentraegerId { get; set; }
        public long SkontoKontoId { get; set; }
        public short UstVa13B { get; set; }
        public decimal? DiscountPercentage { get; set; }
        public decimal? DiscountAmount { get; set; }
        /// <summary>
        /// Net after discount: Betrag 100 and DiscountAmount 2 give 98.
        /// </summary>
        public decimal NettoPaymentAmount => Betrag - (DiscountAmount ?? 0);

        /// <summary>
        /// Reading never gives null, and writing null stores 0; the two ids below follow the same
        /// rule.
        /// </summary>
        long? IOposAufteilung.KostenstelleId
        {
            get => KostenstelleId;
            set => KostenstelleId = value ?? 0;
        }

        long? IOposAufteilung.KostentraegerId
        {
            get => KostentraegerId;
            set => KostentraegerId = value ?? 0;
        }

        long? IOposAufteilung.SkontoKontoId
        {
            get => SkontoKontoId;
            set => SkontoKontoId = value ?? 0;
        }

        decimal IOposAufteilung.Zahlungsbetrag
        {
            get => NettoPaymentAmount;
            // A null DiscountAmount counts as 0.
            set => Betrag = value + (DiscountAmount ?? 0);
        }

        decimal IOposAufteilung.Skontobetrag
        {
            get => DiscountAmount ?? 0;
            set => DiscountAmount = value;
        }

        public static IList<PaymentPreviewDetailsItem> CreateDefaultFromBuchungen(
            IList<OposBelegBuchungSummaryModel> belegBuchungen)
        {
            // Postings with BetragRechnung 0 are dropped, and the rest are grouped by the four
            // keys with each group's open amounts summed: 100 - 30 and 50 - 0 on one key give
            // Betrag 120. Discount stays null and SkontoKontoId 0.
            var detailsQuery =
                from b in belegBuchungen.Where(x => x.BetragRechnung != 0)
                group b by new {b.SteuerschluesselId, b.KostenstelleId, b.KostentraegerId, b.UstVa13B}
                into grouped
                select new PaymentPreviewDetailsItem
                {
                    SteuerschluesselId = grouped.Key.SteuerschluesselId,
                    KostenstelleId = grouped.Key.KostenstelleId,
                    KostentraegerId = grouped.Key.KostentraegerId,
                    UstVa13B = grouped.Key.UstVa13B,
                    Betrag = grouped.Select(x => x.BetragRechnung - x.BetragZahlung).Sum()
                };

            return detailsQuery.ToList();
        }

        public static PaymentPreviewDetailsItem CreateFromOposAufteilung(BuchungZusatzinfoOposAufteilung aufteilung)
        {
            // Null ids become 0, and Zahlungsbetrag goes to Betrag unchanged.
            return new PaymentPreviewDetailsItem
            {
                KostenstelleId = aufteilung.KostenstelleId ?? 0,
                KostentraegerId = aufteilung.KostentraegerId ?? 0,
                SteuerschluesselId = aufteilung.SteuerschluesselId,
                UstVa13B = aufteilung.UstVa13B,
                Betrag = aufteilung.Zahlungsbetrag,
                SkontoKontoId = aufteilung.SkontoKontoId ?? 0,
                DiscountAmount = aufteilung.Skontobetrag
            };
        }
    }
}
