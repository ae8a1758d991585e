// Stand-in for Galvira.Swift.SwiftBalance of the Galvira FinTS/SWIFT library (not served by any registry):
// a signed balance in a currency on a date (and, where given, at a time).
using System;

namespace Galvira.Swift
{
    [Serializable]
    public class SwiftBalance
    {
        public SwiftBalance(decimal nValue, string sCurrency, SwiftDate aDate)
        {
            Amount = new SwiftAmt(nValue, sCurrency);
            Date = aDate;
        }

        public SwiftAmt Amount { get; }
        public decimal Value { get { return Amount.Value; } }
        /// <summary>The signed value (negative for a debit balance).</summary>
        public decimal DecValue { get { return Amount.Value; } }
        public string Currency { get { return Amount.Currency; } }
        public SwiftDate Date { get; }
        public SwiftTime Time { get; set; }

        public override string ToString() { return Date + " " + Amount; }
    }
}
