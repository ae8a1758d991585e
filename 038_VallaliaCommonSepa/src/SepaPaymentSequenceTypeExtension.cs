/*
 * Converts SepaPaymentSequenceType values to and from their four-letter SEPA codes. GetTypeName
 * and Parse undo each other for the four named sequence types. NotDefined and unknown input give
 * null or NotDefined instead of throwing.
 */
using System;

namespace Vallalia.Common.Sepa
{
    /// <summary>
    /// Erweiterungsmethode auf den Enumerationstyp SepaPaymentSequenceType
    /// </summary>
    public static class SepaPaymentSequenceTypeExtension
    {
        /// <summary>
        /// Liefert den SepaPaymentSequenceType als String
        /// </summary>
        public static String GetTypeName(this SepaPaymentSequenceType type)
        {
            switch (type)
            {
                case SepaPaymentSequenceType.FirstTime:
                    return "FRST";
                case SepaPaymentSequenceType.Recurring:
                    return "RCUR";
                case SepaPaymentSequenceType.OnlyOnce:
                    return "OOFF";
                case SepaPaymentSequenceType.Final:
                    return "FNAL";
                // NotDefined shares the default branch, so it yields null, just like any integer
                // outside the enum.
                case SepaPaymentSequenceType.NotDefined:
                default:
                    return null;
            }
        }

        /// <summary>
        /// Parsed den uebergebenen String in dem SepaPaymentSequenceType-Objekt.
        /// </summary>
        public static SepaPaymentSequenceType Parse(String value)
        {
            // Matching is exact and case-sensitive, so "rcur" or " RCUR" become NotDefined; a null
            // string matches no case and also lands in default.
            switch (value)
            {
                case "FRST":
                    return SepaPaymentSequenceType.FirstTime;
                case "RCUR":
                    return SepaPaymentSequenceType.Recurring;
                case "OOFF":
                    return SepaPaymentSequenceType.OnlyOnce;
                case "FNAL":
                    return SepaPaymentSequenceType.Final;
                default:
                    return SepaPaymentSequenceType.NotDefined;
            }
        }
    }
}
