using System.Text;

namespace Vallalia.Fibu.Clearing.DTAUS
{
    /// <summary>
    /// Field formats of the DTAUS records: bank codes and account numbers as zero-padded digits, names and
    /// purpose lines as 27 characters of the DTAUS character set.
    /// </summary>
    internal static class Util
    {
        /// <summary>Bankleitzahl: 8 digits.</summary>
        internal const string BlzForm = "00000000";

        /// <summary>Kontonummer: 10 digits.</summary>
        internal const string KtoForm = "0000000000";

        /// <summary>Length of a name or purpose field.</summary>
        internal const int FieldLength = 27;

        /// <summary>
        /// Converts a text to a DTAUS field: upper case, umlauts and sharp s written out (Ä becomes AE, ß becomes
        /// SS), characters outside the DTAUS set (A-Z, 0-9, space and . , &amp; - / + * $ %) as spaces, cut or
        /// padded with spaces to 27 characters.
        /// </summary>
        internal static string DtausString(string text)
        {
            var sb = new StringBuilder(FieldLength);
            foreach (char c in (text ?? string.Empty).ToUpperInvariant())
            {
                switch (c)
                {
                    case 'Ä': sb.Append("AE"); break;
                    case 'Ö': sb.Append("OE"); break;
                    case 'Ü': sb.Append("UE"); break;
                    case 'ß': sb.Append("SS"); break;
                    default:
                        bool allowed = (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || " .,&-/+*$%".IndexOf(c) >= 0;
                        sb.Append(allowed ? c : ' ');
                        break;
                }
            }
            string result = sb.ToString();
            return result.Length > FieldLength ? result.Substring(0, FieldLength) : result.PadRight(FieldLength);
        }
    }
}
