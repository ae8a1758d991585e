/*
 * Holds one receivable entry that ReceivableLedgerImport writes as an accountsReceivableLedger
 * element. The constructor passes information, currency code and booking text through Limit with
 * bounds 120, 3 and 60, and the get-only properties keep every value fixed afterwards.
 */
using vallalia.TorderelTransfer.Extern;

namespace vallalia.TorderelTransfer
{
    public sealed class AccountsReceivableLedger
    {
        public AccountsReceivableLedger(decimal amount, decimal tax, string information, string currencyCode, string bookingText)
        {
            Amount = amount;
            Tax = tax;
            Information = information.Limit(120);
            CurrencyCode = currencyCode.Limit(3);
            BookingText = bookingText.Limit(60);
        }

        public decimal Amount { get; }
        public decimal Tax { get; }
        public string Information { get; }
        public string CurrencyCode { get; }
        public string BookingText { get; }
    }
}
