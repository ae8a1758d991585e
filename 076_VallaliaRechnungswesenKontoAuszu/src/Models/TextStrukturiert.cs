/*
 * Splits a structured booking text into numbered fields using KamClearingUmsatz.Line86DetailRegex,
 * whose matches carry the named groups key and value. Known keys fill typed properties; the
 * multi-part purpose, extended purpose and name fields are first collected in fixed slots and then
 * joined by MergeLines. Unknown keys go straight into the dictionary under the key wrapped in
 * parentheses. After parsing, the non-empty merged values are also added to the dictionary under
 * readable labels, so callers can either read the properties or enumerate the dictionary.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Rechnungswesen.KontoAuszugManager.Data;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Models
{
    [PublicAPI]
    public sealed class TextStrukturiert : Dictionary<string, string>
    {
        public TextStrukturiert(OptionsModel optionsModel,string text)
        {
            var matches = KamClearingUmsatz.Line86DetailRegex.Matches(text);
            // When nothing matches, the text is marked invalid and every string property is set to
            // empty rather than left null; the dictionary stays empty.
            if (matches.Count == 0)
            {
                IsValid = false;

                Buchungskurztext = string.Empty;
                PrimanotenNummer = string.Empty;
                Verwendungszweck = string.Empty;
                VerwendungszweckExt = string.Empty;
                Blz = string.Empty;
                Kto = string.Empty;
                Name = string.Empty;
                Iban = string.Empty;
                Textschluesselergaenzung = string.Empty;
            }
            else
            {
                IsValid = true;

                // Each slot is indexed by the last digit of its key, so parts stay in key order
                // whatever order they appear in the text. Keys 20–29 give ten purpose lines, 60–63
                // give four extended lines, and 32–33 give two name lines.
                var verwzw = new string[10];
                var verwzwExt = new string[4];
                var name = new string[2];
                // A key seen twice overwrites its earlier value, both in the slots and in the
                // single-value properties. Any property whose key never appears stays null in this
                // branch, not empty.
                foreach (Match match in matches)
                {
                    switch (match.Groups["key"].Value)
                    {
                        case "00":
                            Buchungskurztext = match.Groups["value"].Value;
                            break;
                        case "10":
                            PrimanotenNummer = match.Groups["value"].Value;
                            break;
                        case "20":
                            verwzw[0] = match.Groups["value"].Value;
                            break;
                        case "21":
                            verwzw[1] = match.Groups["value"].Value;
                            break;
                        case "22":
                            verwzw[2] = match.Groups["value"].Value;
                            break;
                        case "23":
                            verwzw[3] = match.Groups["value"].Value;
                            break;
                        case "24":
                            verwzw[4] = match.Groups["value"].Value;
                            break;
                        case "25":
                            verwzw[5] = match.Groups["value"].Value;
                            break;
                        case "26":
                            verwzw[6] = match.Groups["value"].Value;
                            break;
                        case "27":
                            verwzw[7] = match.Groups["value"].Value;
                            break;
                        case "28":
                            verwzw[8] = match.Groups["value"].Value;
                            break;
                        case "29":
                            verwzw[9] = match.Groups["value"].Value;
                            break;
                        case "30":
                            Blz = match.Groups["value"].Value;
                            break;
                        case "31":
                            Kto = match.Groups["value"].Value;
                            break;
                        case "32":
                            name[0] = match.Groups["value"].Value;
                            break;
                        case "33":
                            name[1] = match.Groups["value"].Value;
                            break;
                        case "34":
                            Textschluesselergaenzung = match.Groups["value"].Value;
                            break;
                        case "38":
                            Iban = match.Groups["value"].Value;
                            break;
                        case "60":
                            verwzwExt[0] = match.Groups["value"].Value;
                            break;
                        case "61":
                            verwzwExt[1] = match.Groups["value"].Value;
                            break;
                        case "62":
                            verwzwExt[2] = match.Groups["value"].Value;
                            break;
                        case "63":
                            verwzwExt[3] = match.Groups["value"].Value;
                            break;
                        default:
                            // The indexer overwrites a duplicate key, so the same unknown key
                            // appearing twice in one text keeps its last value.
                            this["(" + match.Groups["key"].Value + ")"] = match.Groups["value"].Value;
                            Trace.TraceInformation("Spannendes 86er gefunden: "+match.Groups["key"].Value +":" + match.Groups["value"].Value);
                            break;
                    }
                }

                // Unfilled slots are null and are dropped before merging, so a gap such as keys 20
                // and 22 without 21 produces no blank line.
                Verwendungszweck = MergeLines(verwzw.Where((t) => !string.IsNullOrEmpty(t)));
                VerwendungszweckExt = MergeLines(verwzwExt.Where((t) => !string.IsNullOrEmpty(t)));
                Name = MergeLines(name.Where((t) => !string.IsNullOrEmpty(t)));

                // Add throws on a duplicate key, but each label here is added at most once and
                // cannot clash with unknown keys, which are always wrapped in parentheses. Blz,
                // PrimanotenNummer and Textschluesselergaenzung are exposed only as properties.
                if (!string.IsNullOrEmpty(Buchungskurztext))
                {
                    Add("Kurztext", Buchungskurztext.Trim());
                }

                if (!string.IsNullOrEmpty(Verwendungszweck))
                {
                    Add("Text", Verwendungszweck.Trim());
                }
                if (!string.IsNullOrEmpty(Kto))
                {
                    Add("KTO", Kto.Trim());
                }
                if (!string.IsNullOrEmpty(Name))
                {
                    Add("Name", Name.Trim());
                }
                if (!string.IsNullOrEmpty(Iban))
                {
                    Add("IBAN", Iban.Trim());
                }

                if (!string.IsNullOrEmpty(VerwendungszweckExt))
                {
                    Add("Text+", VerwendungszweckExt.Trim());
                }
            }
        }

        private void Init()
        {
        }

        /// <summary>
        /// Joins the parts so that a part shorter than len ends its line, while a part of len or
        /// more characters is taken as continuing into the next part and is appended without a
        /// break. With len 27, a 27-character part followed by "4711" merges into one 31-character
        /// line, whereas a 10-character part followed by "4711" gives two lines. The final Trim
        /// drops the trailing line break and any surrounding whitespace.
        /// </summary>
        private string MergeLines(IEnumerable<string> lines, int len = 27)
        {
            var sb = new StringBuilder();
            foreach (var line in lines)
            {
                if (!string.IsNullOrEmpty(line))
                {
                    if (line.Length < len)
                    {
                        sb.AppendLine(line);
                    }
                    else
                    {
                        sb.Append(line);
                    }
                }
            }
            return sb.ToString().Trim();
        }

        /// <summary>
        /// True only when the regex found at least one field in the text.
        /// </summary>
        public bool IsValid { get; }
        public string Buchungskurztext { get; }
        public string PrimanotenNummer { get; }
        public string Verwendungszweck { get; }
        public string VerwendungszweckExt { get; }
        public string Blz { get; }
        public string Kto { get; }
        public string Name { get; }
        public string Iban { get; }
        public string Textschluesselergaenzung { get; }
    }
}
