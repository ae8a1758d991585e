/*
 * Holds one summary row per SEPA export file, giving the bank, totals and export path.
 */
namespace Vallalia.Fibu.Payments.UI.Reportings.SepaSummary
{
    internal sealed class ReportItemModel
    {
        public string BankName { get; set; }
        public string Iban { get; set; }

        public int Transactions { get; set; }
        public decimal Amount { get; set; }

        public string FilePath { get; set; }
    }
}
