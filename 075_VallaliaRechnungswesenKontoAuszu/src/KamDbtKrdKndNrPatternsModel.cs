/*
 * Holds four groups of regex pattern strings, each in a DbtKrdKndNrPatternModel with an enabled
 * flag, and round-trips them through a JSON dictionary that maps keys to string lists. A blank
 * source loads the built-in defaults and marks the model new. Otherwise FromJson loads each group
 * from its key, or from the defaults when that key is missing. A disabled group is stored as an
 * extra key with an "X" suffix. Each group compiles its patterns into Regex objects lazily.
 */
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data
{
    public sealed class DbtKrdKndNrPatternsModel
    {
        public const String Debitorenkundennummern = "Debitorenkundennummern";
        public const String Kreditorenkundennummern = "Kreditorenkundennummern";
        public const String Debitorennummern = "Debitorennummern";
        public const String Oposbelegnummern = "Oposbelegnummern";

        #region JSON-Keys

        private const String KrdKndKey = "KrdKnd";
        private const String DebKndKey = "DebKnd";
        private const String DebNoKey = "DebNo";
        private const String OposNoKey = "OposNo";

        #endregion

        #region Default-Werte

        /// <summary>
        /// Every default pattern captures the number in a group named nr. The first OPOS pattern,
        /// for example, takes 3 to 20 digits followed by a non-digit or the end.
        /// </summary>
        public static readonly string[] DefaultOposNrs = new string[]
        {
            @"(?<nr>\d{3,20})(?:\D|$)",
            @"(?<nr>\d{1,6}[a-zA-Z-/\. ]?\d{1,6}[a-zA-Z-/\. ]?\d{1,6})(?:\D|$)",
            @"(?<nr>[a-zA-Z]{1,3}[-/\. ]?\d{1,6}[a-zA-Z-/\. ]?\d{1,6}[a-zA-Z-/\. ]?\d{1,6})(?:\D|$)"
        };
        public static readonly string[] DefaultDebKnds = new string[]
        {
            @"(?:^|\D)(?<nr>\d{5,8})(?:\D|$)"
        };
        public static readonly string[] DefaultKredKnds = new string[]
        {
            @"(?:^|\D)(?<nr>\d{5,8})(?:\D|$)"
        };
        /// <summary>
        /// Example: in "Kd 23456," the debtor-number pattern captures nr = 23456, since five digits
        /// starting with 1–6 are bounded by non-digits.
        /// </summary>
        public static readonly string[] DefaultDebNos = new string[]
        {
            @"(?:^|\D)(?<nr>[1-6]\d{4})(?:\D|$)"
        };

        #endregion

        /// <summary>
        /// isNew overrides the IsNew flag in both branches; without it, only a blank or whitespace
        /// source gives IsNew = true.
        /// </summary>
        public DbtKrdKndNrPatternsModel(String source, bool? isNew = null)
        {
            if (String.IsNullOrWhiteSpace(source))
            {
                DebitorKndnoPatterns = new DbtKrdKndNrPatternModel(Debitorenkundennummern, true, DefaultDebKnds.Select(d => new EditableString(Debitorenkundennummern, d)));
                DebitorNoPatterns = new DbtKrdKndNrPatternModel(Debitorennummern, true, DefaultDebNos.Select(d => new EditableString(Debitorennummern, d)));
                KreditorKndnoPatterns = new DbtKrdKndNrPatternModel(Kreditorenkundennummern, true, DefaultKredKnds.Select(d => new EditableString(Kreditorenkundennummern, d)));
                OposNoPatterns = new DbtKrdKndNrPatternModel(Oposbelegnummern, true, DefaultOposNrs.Select(d => new EditableString(Oposbelegnummern, d)));

                IsNew = true;
            }
            else
            {
                // Empty lists only; FromJson fills them straight away.
                DebitorKndnoPatterns = new DbtKrdKndNrPatternModel(Debitorenkundennummern, true, new List<EditableString>());
                DebitorNoPatterns = new DbtKrdKndNrPatternModel(Debitorennummern, true, new List<EditableString>());
                KreditorKndnoPatterns = new DbtKrdKndNrPatternModel(Kreditorenkundennummern, true, new List<EditableString>());
                OposNoPatterns = new DbtKrdKndNrPatternModel(Oposbelegnummern, true, new List<EditableString>());

                FromJson(source);
            }

            if (isNew != null)
            {
                IsNew = (Boolean)isNew;
            }
        }

        private void FromJson(String source)
        {
            DebitorKndnoPatterns.Patterns.Clear();
            DebitorNoPatterns.Patterns.Clear();
            KreditorKndnoPatterns.Patterns.Clear();
            OposNoPatterns.Patterns.Clear();

            // Unlike the constructor, Update with null or "" leaves all four groups empty rather
            // than loading defaults.
            if (string.IsNullOrEmpty(source))
            {
                return;
            }

            // Marker keys are written with null values; only their presence is read back.
            var data = JsonConvert.DeserializeObject<Dictionary<string, List<string>>>(source);

            // A missing key brings the defaults back, while a present but empty list stays empty.
            foreach (var dbtKnd in data.ContainsKey(DebKndKey) ? data[DebKndKey] : DefaultDebKnds.ToList())
            {
                DebitorKndnoPatterns.Patterns.Add(new EditableString(Debitorenkundennummern, dbtKnd));
            }

            foreach (var dbtKnd in data.ContainsKey(DebNoKey) ? data[DebNoKey] : DefaultDebNos.ToList())
            {
                DebitorNoPatterns.Patterns.Add(new EditableString(Debitorennummern, dbtKnd));
            }

            foreach (var dbtKnd in data.ContainsKey(KrdKndKey) ? data[KrdKndKey] : DefaultKredKnds.ToList())
            {
                KreditorKndnoPatterns.Patterns.Add(new EditableString(Kreditorenkundennummern, dbtKnd));
            }

            foreach (var nr in data.ContainsKey(OposNoKey) ? data[OposNoKey] : DefaultOposNrs.ToList())
            {
                OposNoPatterns.Patterns.Add(new EditableString(Oposbelegnummern, nr));
            }

            // A marker key disables its group. The OPOS group has no marker and is always
            // re-enabled on load.
            DebitorKndnoPatterns.IsUsed = !data.ContainsKey(DebKndKey + "X");
            DebitorNoPatterns.IsUsed = !data.ContainsKey(DebNoKey + "X");
            KreditorKndnoPatterns.IsUsed = !data.ContainsKey(KrdKndKey + "X");
            OposNoPatterns.IsUsed = true;
        }

        public String ToJson()
        {
            // All four lists are always written, so a reload never falls back to the defaults.
            var data = new Dictionary<string, List<string>>
            {
                { DebKndKey, DebitorKndnoPatterns.Patterns.Select(s => s.Value).ToList() },
                { DebNoKey, DebitorNoPatterns.Patterns.Select(s => s.Value).ToList() },
                { KrdKndKey, KreditorKndnoPatterns.Patterns.Select(s => s.Value).ToList() },
                { OposNoKey, OposNoPatterns.Patterns.Select(s => s.Value).ToList() },
            };

            // IsUsed is also false for an enabled group with no patterns. Such a group gets a
            // marker too and comes back disabled after reload.
            if (!DebitorKndnoPatterns.IsUsed)
            {
                data.Add(DebKndKey + "X", null);
            }
            if (!DebitorNoPatterns.IsUsed)
            {
                data.Add(DebNoKey + "X", null);
            }
            if (!KreditorKndnoPatterns.IsUsed)
            {
                data.Add(KrdKndKey + "X", null);
            }

            return JsonConvert.SerializeObject(data);
        }

        public Boolean IsNew { get; }
        public DbtKrdKndNrPatternModel DebitorKndnoPatterns { get; }
        public DbtKrdKndNrPatternModel KreditorKndnoPatterns { get; }
        public DbtKrdKndNrPatternModel DebitorNoPatterns { get; }
        public DbtKrdKndNrPatternModel OposNoPatterns { get; }
        public Boolean IsChanged { get; set; }

        /// <summary>
        /// Round trip through JSON: the clone is never new (non-blank source), and IsChanged starts
        /// false.
        /// </summary>
        public DbtKrdKndNrPatternsModel Clone() => new DbtKrdKndNrPatternsModel(ToJson());

        /// <summary>
        /// Clears and refills the existing collections in place, so observers see Clear and Add
        /// events; IsNew and the group objects stay the same.
        /// </summary>
        public void Update(String source) => FromJson(source);
    }

    public sealed class DbtKrdKndNrPatternModel
    {
        private Boolean _isUsed;
        private List<Regex> _regex;

        public DbtKrdKndNrPatternModel(String name, Boolean isUsed, IEnumerable<EditableString> pattern)
        {
            Name = name;
            IsUsed = isUsed;

            Patterns = new ObservableCollection<EditableString>(pattern);
        }

        public String Name { get; }
        public Boolean IsUsed
        {
            // The stored flag counts only while at least one pattern exists.
            get => _isUsed && Patterns.Any();

            set => _isUsed = value;
        }

        public ObservableCollection<EditableString> Patterns { get; }
        /// <summary>
        /// Built on first access from the patterns present then and kept afterwards. Matching
        /// ignores case, lets "." match newlines and is culture-invariant, and an invalid pattern
        /// throws at that first access.
        /// </summary>
        public List<Regex> Regexs => _regex ?? (_regex = Patterns.Select(p => new Regex(p.Value, RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant)).ToList());
    }
}
