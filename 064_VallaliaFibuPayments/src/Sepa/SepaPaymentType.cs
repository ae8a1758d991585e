namespace Vallalia.Fibu.Payments.Sepa
{
    using System;

    [Serializable]
    public enum SepaPaymentType
    {
        Undefined,
        ForderungAsBasicDirectDebit,
        ForderungAsCompanyDirectDebit,
        ForderungAsCreditTransfer,
        Verbindlichkeiten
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
            }
            // Reached by values outside the declared members, such as casts from stored integers.
            return "Unbekannt";
        }
    }
}
