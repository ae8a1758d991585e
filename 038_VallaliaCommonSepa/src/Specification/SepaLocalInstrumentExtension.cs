/*
 * Maps the local instrument enum to and from its XML codes, CORE and B2B.
 */
namespace Vallalia.Common.Sepa.Specification
{
    public static class SepaLocalInstrumentExtension
    {
        public static string GetCode(this SepaLocalInstrument instrument)
        {
            // Any other value, including NotDefined, yields null, and XElement then writes an
            // empty Cd element.
            switch (instrument)
            {
                case SepaLocalInstrument.Core:
                    return "CORE";
                case SepaLocalInstrument.B2B:
                    return "B2B";
                default:
                    return null;
            }
        }

        public static SepaLocalInstrument Parse(string value)
        {
            // Matching is case-sensitive: "core" or a null string both map to NotDefined.
            switch (value)
            {
                case "CORE":
                    return SepaLocalInstrument.Core;
                case "B2B":
                    return SepaLocalInstrument.B2B;
                default:
                    return SepaLocalInstrument.NotDefined;
            }
        }
    }
}
