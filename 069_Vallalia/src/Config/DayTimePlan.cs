using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Vallalia.Config {
    /// <summary>
    /// Die Zeiten eines Wochentags, zu denen der Indizierungsdienst arbeitet, als Text „08:00-12:00; 13:00-17:30“.
    /// </summary>
    public sealed class DayTimePlan {
        private readonly List<KeyValuePair<TimeSpan, TimeSpan>> ranges = new List<KeyValuePair<TimeSpan, TimeSpan>>();

        public DayTimePlan(DayOfWeek day) {
            Day = day;
        }

        public DayOfWeek Day { get; private set; }

        /// <summary>Der Tag hat keine Zeiten.</summary>
        public bool IsEmpty {
            get { return ranges.Count == 0; }
        }

        /// <summary>
        /// Die Zeiten als „von-bis“, durch „;“ getrennt; „24:00“ steht für das Tagesende.
        /// Ein ungültiger Text löst eine <see cref="FormatException"/> aus und lässt die Zeiten unverändert.
        /// </summary>
        public string TimeText {
            get {
                var sb = new StringBuilder();
                foreach (var range in ranges) {
                    if (sb.Length > 0) sb.Append("; ");
                    sb.Append(Format(range.Key)).Append('-').Append(Format(range.Value));
                }
                return sb.ToString();
            }
            set {
                var parsed = new List<KeyValuePair<TimeSpan, TimeSpan>>();
                if (!string.IsNullOrWhiteSpace(value)) {
                    foreach (var part in value.Split(';')) {
                        if (part.Trim().Length == 0) continue;
                        var bounds = part.Split('-');
                        if (bounds.Length != 2) throw new FormatException("Ungültige Zeitspanne: '" + part.Trim() + "'");
                        var from = Parse(bounds[0]);
                        var to = Parse(bounds[1]);
                        if (to <= from) throw new FormatException("Das Ende liegt nicht nach dem Beginn: '" + part.Trim() + "'");
                        parsed.Add(new KeyValuePair<TimeSpan, TimeSpan>(from, to));
                    }
                }
                ranges.Clear();
                ranges.AddRange(parsed);
            }
        }

        internal void Clear() {
            ranges.Clear();
        }

        private static TimeSpan Parse(string text) {
            text = text.Trim();
            if (text == "24:00") return TimeSpan.FromHours(24);
            DateTime time;
            if (!DateTime.TryParseExact(text, new[] { "H:mm", "HH:mm" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out time)) {
                throw new FormatException("Ungültige Uhrzeit: '" + text + "'");
            }
            return time.TimeOfDay;
        }

        private static string Format(TimeSpan time) {
            return time.TotalHours >= 24 ? "24:00" : time.ToString(@"hh\:mm", CultureInfo.InvariantCulture);
        }
    }
}
