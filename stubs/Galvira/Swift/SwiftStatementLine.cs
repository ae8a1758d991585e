// Stand-in for Galvira.Swift.SwiftStatementLine of the Galvira FinTS/SWIFT library (not served by any registry):
// one movement of an account statement (MT940 fields :61: and :86:): booking and value date, signed amount in
// the account currency, the other party's name, the booking text and the SEPA purpose.
using System;

namespace Galvira.Swift
{
    [Serializable]
    public class SwiftStatementLine
    {
        public SwiftStatementLine(SwiftDate aValueDate, SwiftDate aEntryDate, decimal nDecValue, string sCurrency)
        {
            ValueDate = aValueDate;
            EntryDate = aEntryDate.IsNull ? aValueDate : aEntryDate;
            DecValue = nDecValue;
            Currency = sCurrency;
        }

        /// <summary>Value date (Wertstellung).</summary>
        public SwiftDate ValueDate { get; }
        /// <summary>Booking date; the value date where the line carries none.</summary>
        public SwiftDate EntryDate { get; }
        /// <summary>Signed amount: negative for a debit.</summary>
        public decimal DecValue { get; }
        public string Currency { get; }
        /// <summary>Name of the payee (debit) or payer (credit).</summary>
        public string PayeePayerName { get; set; }
        /// <summary>Booking text of the bank, such as "GUTSCHRIFT".</summary>
        public string EntryText { get; set; }
        /// <summary>Purpose of a SEPA payment (SVWZ+).</summary>
        public string SepaPaymtPurpose { get; set; }

        public override string ToString() { return EntryDate + " " + DecValue + " " + Currency + " " + PayeePayerName; }
    }
}
