using System.Linq;
using System.Text.RegularExpressions;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data
{
    /// <summary>
    /// The parts of a structured purpose text (?NN fields of an MT940 :86: line) that a clearing
    /// display names (not in the first commit; written from its callers 090 TransferDokumentModel
    /// and KommentareAuswahlDialog): ?00 booking short text, ?30 bank code/BIC, ?31 account/IBAN,
    /// ?32 and ?33 the name. A text without fields leaves all of them empty.
    /// </summary>
    public sealed class KamClearingTextStrukturiert
    {
        public KamClearingTextStrukturiert(string text)
        {
            var name = new string[2];
            var zweck = new string[10];
            var anyField = false;
            foreach (Match match in KamClearingUmsatz.Line86DetailRegex.Matches(text ?? string.Empty))
            {
                var value = match.Groups["value"].Value;
                anyField = true;
                switch (match.Groups["key"].Value)
                {
                    case "00": Buchungskurztext = value; break;
                    case "30": Blz = value; break;
                    case "31": Kto = value; break;
                    case "32": name[0] = value; break;
                    case "33": name[1] = value; break;
                    default:
                        // ?20 to ?29: the purpose lines
                        if (int.TryParse(match.Groups["key"].Value, out var key) && key >= 20 && key <= 29)
                            zweck[key - 20] = value;
                        break;
                }
            }
            // The two name lines continue each other.
            Name = string.Concat(name.Where(x => !string.IsNullOrEmpty(x))).Trim();
            Buchungskurztext = Buchungskurztext?.Trim() ?? string.Empty;
            Blz = Blz?.Trim() ?? string.Empty;
            Kto = Kto?.Trim() ?? string.Empty;
            Verwendungszweck = anyField
                ? string.Join(" ", zweck.Where(x => !string.IsNullOrWhiteSpace(x)).Select(x => x.Trim()))
                : (text ?? string.Empty).Trim();
        }

        /// <summary>
        /// The booking text of the transaction (090 KommentareAuswahlDialog): the name and the purpose
        /// lines; a text without fields is taken whole.
        /// </summary>
        public string CreateBuchungstext()
        {
            // guess: name first, then the purpose, as a statement line reads
            return string.Join(" ", new[] { Name, Verwendungszweck }.Where(x => !string.IsNullOrEmpty(x)));
        }

        public string Buchungskurztext { get; }
        public string Blz { get; }
        public string Kto { get; }
        public string Name { get; }
        /// <summary>The purpose lines ?20 to ?29, joined by blanks.</summary>
        public string Verwendungszweck { get; }
    }
}
