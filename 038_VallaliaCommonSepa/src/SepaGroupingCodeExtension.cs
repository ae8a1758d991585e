/*
 * Maps each SepaGroupingCode value to its four-letter SEPA code and throws NotSupportedException
 * for any other value, putting the value's number in the message.
 */
using System;

namespace Vallalia.Common.Sepa
{
    public static class SepaGroupingCodeExtension
    {
        /// <summary>
        /// Liefert die SEPA-Enumeration als String.
        /// </summary>
        public static String GetName(this SepaGroupingCode code)
        {
            switch (code)
            {
                case SepaGroupingCode.Grouped:
                    return "GRPD";
                case SepaGroupingCode.Mixed:
                    return "MIXD";
                case SepaGroupingCode.Single:
                    return "SNGL";
                // Reached by integers cast to the enum that match no member.
                default:
                    throw new NotSupportedException($"Der SepaGroupingCode wird nicht unterstützt: {(Int32)code}");
            }
        }
    }
}
