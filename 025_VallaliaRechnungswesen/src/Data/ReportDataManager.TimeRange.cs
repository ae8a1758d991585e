using System;

namespace Vallalia.Rechnungswesen.Data
{
    public partial class ReportDataManager
    {
        /// <summary>
        /// Period of a report column (start to end, both inclusive). Written from its callers (not in the
        /// first commit). Equal start and end dates give equal keys, because the load caches are keyed by period.
        /// </summary>
        public struct TimeRange : IEquatable<TimeRange>
        {
            private readonly DateTime beginn;
            private readonly DateTime ende;

            /// <summary>The empty (invalid) period.</summary>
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
            /// Valid is every non-empty period whose start is not after its end
            /// (due-date columns start with DateTime.MinValue).
            /// </summary>
            public bool IsValid
            {
                get { return !Equals(Empty) && beginn <= ende; }
            }

            /// <summary>
            /// The period covers exactly one whole calendar month.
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
