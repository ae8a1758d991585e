/*
 * Lists SEPA payment kinds, with receivables split by direct debit or transfer, and gives each a
 * German display label through an extension method.
 */
using System;

namespace Vallalia.Data.Rechnungswesen.Models
{
    [Serializable]
    public enum SepaPaymentType
    {
        /// <summary>
        /// As the first member this has value 0, so a default or uninitialised SepaPaymentType
        /// reads as Undefined.
        /// </summary>
        Undefined,

        // Forderungen
        ForderungAsBasicDirectDebit,
        ForderungAsCompanyDirectDebit,
        ForderungAsCreditTransfer,

        Verbindlichkeiten
    }

    public static class SepaPaymentTypeExtension
    {
        public static string GetName(this SepaPaymentType type)
        {
            switch (type)
            {
                case SepaPaymentType.Undefined:
                    return "Nicht definiert";
                case SepaPaymentType.ForderungAsBasicDirectDebit:
                    return "Forderungen (Basis-Lastschrift)";
                case SepaPaymentType.ForderungAsCompanyDirectDebit:
                    return "Forderungen (Firmen-Lastschrift)";
                case SepaPaymentType.ForderungAsCreditTransfer:
                    return "Forderungen (Überweisung)";
                case SepaPaymentType.Verbindlichkeiten:
                    return "Verbindlichkeiten";
                default:
                    // An integer cast to the enum that matches no member, such as
                    // (SepaPaymentType)7, gets this label instead of an exception.
                    return "Unbekannt";
            }
        }
    }
}
