/*
 * Holds one transaction line of the SEPA protocol: payee, bank details, net amount and optional
 * discount.
 */
namespace Vallalia.Fibu.Payments.UI.Reportings.SepaTransactions
{
    internal sealed class ReportItemModel
    {
        public string OposNumber { get; set; }
        public string OposName { get; set; }
        public string Iban { get; set; }
        public string Bic { get; set; }

        public decimal Amount { get; set; }
        /// <summary>
        /// Left null when there is no discount, instead of holding 0.
        /// </summary>
        public decimal? DiscountedAmount { get; set; }

        public string NoteToPayee { get; set; }
    }
}
