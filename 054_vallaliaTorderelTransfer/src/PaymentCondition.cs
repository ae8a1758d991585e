using System;

namespace vallalia.TorderelTransfer
{
    /// <summary>
    /// Zur Definition von Zahlungsbedingungen einer Rechnung bestimmter Währung.
    /// </summary>
    public sealed class PaymentCondition
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public PaymentCondition( string conditionText, DateTime dueTime, string currency)
        {
            ConditionText = conditionText;
            // Only the date part of DueTime is exported.
            DueTime = dueTime;
            Currency = currency;
        }
        public string ConditionText { get; }

        public DateTime DueTime { get; }

        public string Currency { get; }

    }
}
