using System;

namespace Vallalia.Rechnungswesen.Data
{
    public partial class ReportDataManager
    {
        /// <summary>
        /// Zeitraum einer Auswertungsspalte (Beginn bis Ende, jeweils einschließlich).
        /// Geschrieben nach den Aufrufern (nicht im ersten Stand enthalten). Gleiche Beginn- und
        /// Endedaten ergeben gleiche Schlüssel, da die Ladepuffer nach dem Zeitraum geführt werden.
        /// </summary>
        public struct TimeRange : IEquatable<TimeRange>
        {
            private readonly DateTime beginn;
            private readonly DateTime ende;

            /// <summary>Der leere (ungültige) Zeitraum.</summary>
            public static readonly TimeRange Empty = new TimeRange();

            public TimeRange(DateTime beginn, DateTime ende)
            {
                this.beginn = beginn;
                this.ende = ende;
            }

            public DateTime Beginn
            {
                get { return beginn; }
            }

            public DateTime Ende
            {
                get { return ende; }
            }

            /// <summary>
            /// Gültig ist jeder nicht leere Zeitraum, dessen Beginn nicht nach dem Ende liegt
            /// (Fälligkeitsspalten beginnen mit DateTime.MinValue).
            /// </summary>
            public bool IsValid
            {
                get { return !Equals(Empty) && beginn <= ende; }
            }

            /// <summary>
            /// Der Zeitraum umfasst genau einen ganzen Kalendermonat.
            /// </summary>
            public bool IstMonat
            {
                get
                {
                    return IsValid && beginn.Day == 1 && beginn.Year == ende.Year && beginn.Month == ende.Month
                        && ende.Day == DateTime.DaysInMonth(ende.Year, ende.Month);
                }
            }

            public bool Equals(TimeRange other)
            {
                return beginn == other.beginn && ende == other.ende;
            }

            public override bool Equals(object obj)
            {
                return obj is TimeRange && Equals((TimeRange)obj);
            }

            public override int GetHashCode()
            {
                return beginn.GetHashCode() * 397 ^ ende.GetHashCode();
            }
        }
    }
}
