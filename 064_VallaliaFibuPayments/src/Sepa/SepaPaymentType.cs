namespace Vallalia.Fibu.Payments.Sepa
{
    using System;
    using System.ComponentModel;

    [Serializable]
    public enum SepaPaymentType
    {
        Undefined,
        ForderungAsBasicDirectDebit,
        ForderungAsCompanyDirectDebit,
        ForderungAsCreditTransfer,
        Verbindlichkeiten,

        // The names the SEPA payment provider (065) uses for the same kinds, and the instant transfer.
        DirectDebitEbicsCore = ForderungAsBasicDirectDebit,
        DirectDebitEbicsB2b = ForderungAsCompanyDirectDebit,
        CreditTransferEbicsSct = Verbindlichkeiten,
        CreditTransferEbicsSctInstant,

        // The names 048's BankAccountKontoModel uses: debits collect receivables, "Incoming" pays incoming invoices.
        // Guessed from its export paths and interim accounts (debits: debtor side; the two incoming: creditor side, transfer path).
        [Browsable(false)] DirectDebits = ForderungAsBasicDirectDebit,
        [Browsable(false)] DirectDebitsWithMandat = ForderungAsCompanyDirectDebit,
        [Browsable(false)] Incoming = Verbindlichkeiten,
        [Browsable(false)] FinanceIncoming = CreditTransferEbicsSctInstant
    }

    public static class SepaPaymentTypeExtension
    {
        /// <summary>
        /// Gives the German display label for each payment type.
        /// </summary>
        public static string ToText(this SepaPaymentType type)
        {
            switch (type)
            {
                case SepaPaymentType.Undefined: return "Nicht definiert";
                case SepaPaymentType.ForderungAsBasicDirectDebit: return "Forderungen (Basis-Lastschrift)";
                case SepaPaymentType.ForderungAsCompanyDirectDebit: return "Forderungen (Firmen-Lastschrift)";
                case SepaPaymentType.ForderungAsCreditTransfer: return "Forderungen (Überweisung)";
                case SepaPaymentType.Verbindlichkeiten: return "Verbindlichkeiten";
                case SepaPaymentType.CreditTransferEbicsSctInstant: return "Verbindlichkeiten (Echtzeitüberweisung)";
            }
            // Reached by values outside the declared members, such as casts from stored integers.
            return "Unbekannt";
        }

        /// <summary>
        /// The label under the name 048's and 066's callers use.
        /// </summary>
        public static string GetName(this SepaPaymentType type) => type.ToText();
    }
}
