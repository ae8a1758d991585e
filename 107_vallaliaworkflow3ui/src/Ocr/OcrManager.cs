using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using vallalia.workflow3.ui.Models;

namespace vallalia.workflow3.ui.Ocr
{
    /// <summary>
    /// The OCR pattern lists of a workflow: the regular expressions that find VAT ids, voucher
    /// numbers, IBANs, e-mail addresses, phone numbers, amounts and dates in the recognized text,
    /// the patterns that split an address line, and the date formats. Each list is read from the
    /// Ini's Ocr section; a list never stored there is its defaults list.
    /// </summary>
    internal sealed class OcrManager
    {
        private static OcrManager _instance;

        private readonly Ini _ini;

        // guess: the defaults (no file of the first commit shows them); German vouchers.
        public static readonly List<string> UstidFormatsDefaults = new List<string>
        {
            @"\bDE\s?\d{3}\s?\d{3}\s?\d{3}\b",
            @"\bATU\s?\d{8}\b",
            @"\b(?:BE|BG|CY|CZ|DK|EE|EL|ES|FI|FR|HR|HU|IE|IT|LT|LU|LV|MT|NL|PL|PT|RO|SE|SI|SK)[0-9A-Z]{8,12}\b"
        };

        public static readonly List<string> BelegFormatDefaults = new List<string>
        {
            @"(?i)(?:Rechnungs|Beleg|Gutschrifts)[-\s]?(?:nr|nummer)\.?\s*:?\s*(?<value>[A-Z0-9][A-Z0-9\-/]*)"
        };

        public static readonly List<string> IbanFormatsDefaults = new List<string>
        {
            @"\b[A-Z]{2}\d{2}(?:\s?[A-Z0-9]{4}){3,7}(?:\s?[A-Z0-9]{1,3})?\b"
        };

        public static readonly List<string> EmailFormatsDefaults = new List<string>
        {
            @"[A-Za-z0-9._%+-]+@[A-Za-z0-9.-]+\.[A-Za-z]{2,}"
        };

        public static readonly List<string> TelephoneFormatsDefaults = new List<string>
        {
            @"(?:\+|00)\d{2}[\s/()-]*\d[\d\s/()-]{5,}\d",
            @"\b0\d{2,5}[\s/-]*\d[\d\s-]{3,}\d\b"
        };

        public static readonly List<string> ValueFormatsDefaults = new List<string>
        {
            @"-?\b\d{1,3}(?:\.\d{3})+,\d{2}\b",
            @"-?\b\d+,\d{2}\b"
        };

        public static readonly List<string> DateFormatsDefaults = new List<string>
        {
            @"\b\d{1,2}\.\s?\d{1,2}\.\s?(?:\d{4}|\d{2})\b",
            @"\b\d{4}-\d{2}-\d{2}\b"
        };

        // Street line: street, house number, optionally postcode and city.
        public static readonly List<string> StrassenRatenDefaults = new List<string>
        {
            @"^(?<strasse>\D+?)\s*(?<nr>\d+\s?[a-zA-Z]?(?:\s?-\s?\d+\s?[a-zA-Z]?)?)(?:\s*,?\s*(?:D-)?(?<plz>\d{5})(?:\s+(?<ort>.+))?)?$",
            @"^(?<strasse>\D+)$"
        };

        // Postcode line: postcode, optionally the city.
        public static readonly List<string> PlzRatenDefaults = new List<string>
        {
            @"^(?:D-?\s?)?(?<plz>\d{5})(?:\s+(?<ort>.+))?$"
        };

        public static readonly List<string> DateTimeFormatsDefaults = new List<string>
        {
            "dd.MM.yyyy", "d.M.yyyy", "dd.MM.yy", "yyyy-MM-dd", "d. MMMM yyyy"
        };

        public OcrManager(Ini ini)
        {
            _ini = ini;
            LoadSettings();
        }

        /// <summary>
        /// The manager of the given workflow's settings; made anew when another workflow asks.
        /// </summary>
        public static OcrManager Instance(SystemModel systemModel)
        {
            if (_instance == null || !ReferenceEquals(_instance._ini, systemModel.Ini))
                _instance = new OcrManager(systemModel.Ini);
            return _instance;
        }

        public List<string> RegexUstIds { get; private set; }
        public List<string> RegexBelegNummern { get; private set; }
        public List<string> RegexIbans { get; private set; }
        public List<string> RegexEmails { get; private set; }
        public List<string> RegexTelephones { get; private set; }
        public List<string> RegexBetraege { get; private set; }
        public List<string> RegexDatums { get; private set; }
        public List<string> RegexStrassenRaten { get; private set; }
        public List<string> RegexPlzRaten { get; private set; }
        public List<string> FormateDatums { get; private set; }

        /// <summary>
        /// Reads every list from the Ini again (after OcrManagerModel.Save).
        /// </summary>
        public void LoadSettings()
        {
            var ini = _ini;
            RegexUstIds = ini.OcrRegexUstIds.Decode(UstidFormatsDefaults);
            RegexBelegNummern = ini.OcrRegexBelegNummern.Decode(BelegFormatDefaults);
            RegexIbans = ini.OcrRegexIbans.Decode(IbanFormatsDefaults);
            RegexEmails = ini.OcrRegexEmails.Decode(EmailFormatsDefaults);
            RegexTelephones = ini.OcrRegexTelephones.Decode(TelephoneFormatsDefaults);
            RegexBetraege = ini.OcrRegexBetraege.Decode(ValueFormatsDefaults);
            RegexDatums = ini.OcrRegexDatums.Decode(DateFormatsDefaults);
            RegexStrassenRaten = ini.OcrRegexStrassenRaten.Decode(StrassenRatenDefaults);
            RegexPlzRaten = ini.OcrRegexPlzRaten.Decode(PlzRatenDefaults);
            FormateDatums = ini.OcrFormateDatums.Decode(DateTimeFormatsDefaults);
        }

        /// <summary>
        /// Splits an address line by the first street pattern that matches it (groups strasse, nr,
        /// plz, ort); the parts the pattern does not find come back empty.
        /// </summary>
        public bool TryEvalStrasse(string value, out string street, out string number, out string zipCode, out string cityName)
        {
            street = number = zipCode = cityName = string.Empty;
            var match = FirstMatch(RegexStrassenRaten, value);
            if (match == null || !match.Groups["strasse"].Success)
                return false;

            street = match.Groups["strasse"].Value.Trim().TrimEnd(',');
            number = match.Groups["nr"].Value.Trim();
            zipCode = match.Groups["plz"].Value.Trim();
            cityName = match.Groups["ort"].Value.Trim();
            return true;
        }

        /// <summary>
        /// Splits a postcode line (groups plz, ort) by the first postcode pattern that matches it.
        /// </summary>
        public bool TryEvalPlz(string value, out string plz, out string cityName)
        {
            plz = cityName = string.Empty;
            var match = FirstMatch(RegexPlzRaten, value);
            if (match == null || !match.Groups["plz"].Success)
                return false;

            plz = match.Groups["plz"].Value.Trim();
            cityName = match.Groups["ort"].Value.Trim();
            return true;
        }

        private static Match FirstMatch(IEnumerable<string> patterns, string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return null;

            // A pattern that does not compile (typed in the settings) is passed over.
            foreach (var pattern in patterns.Where(p => !string.IsNullOrWhiteSpace(p)))
            {
                Match match;
                try
                {
                    match = Regex.Match(value.Trim(), pattern);
                }
                catch (System.ArgumentException)
                {
                    continue;
                }
                if (match.Success)
                    return match;
            }
            return null;
        }
    }
}
