namespace Vallalia.Common.Sepa.Camt53
{

    /// <summary>
    /// Enumeration for the credit and debit indicator.
    /// </summary>
    public enum Camt53CreditDebitIndicator
    {
        /// <summary>Money added to the account.</summary>
        CRDT,
        /// <summary>Money removed from the account.</summary>
        DBIT,
        [System.ComponentModel.Browsable(false)]
        Credit = CRDT,
        [System.ComponentModel.Browsable(false)]
        Debit = DBIT
    }
}
