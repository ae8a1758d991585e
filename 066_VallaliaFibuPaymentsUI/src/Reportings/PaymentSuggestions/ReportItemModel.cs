/*
 * Holds one row of the payment suggestion report, with the discount share worked out from the
 * discount and payment amounts.
 */
using System;

namespace Vallalia.Fibu.Payments.UI.Reportings.PaymentSuggestions
{
    internal class ReportItemModel
    {
        public string Belegnummer { get; set; }
        public DateTime Rechnungsdatum { get; set; }
        public DateTime? Faelligkeitsdatum { get; set; }
        public decimal Betrag { get; set; }
        public decimal BetragSkonto { get; set; }
        public decimal BetragZahlung { get; set; }
        public string Steuerschluessel { get; set; }

        /// <summary>
        /// The discount is taken as a share of discount plus payment, so 1 and 2 give 100/3, which
        /// rounds to 33.33. A zero sum returns 0 rather than dividing by zero.
        /// </summary>
        public decimal SkontoInProzent =>
            (this.BetragSkonto + this.BetragZahlung) == decimal.Zero
                ? decimal.Zero
                : Math.Round(this.BetragSkonto * 100 / (this.BetragSkonto + this.BetragZahlung), 2, MidpointRounding.AwayFromZero);
    }
}
