/*
 * Running timing statistics for one named measurement. The constructor seeds every statistic from
 * the first elapsed time with N at 1, and each Add updates the last, minimum and maximum values,
 * then recomputes average, sum and count from the full list of samples kept in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Common.OsTools.Annotations;

namespace Vallalia.Common.OsTools.Diagnostics
{
    using Math = global::System.Math;
    public sealed class PerfItem
    {
        private readonly List<long> _dingens = new List<long>();

        public PerfItem(string name, long threshold, long elapsedMilliseconds)
        {
            Name = name;
            Threshold = threshold;
            Last = elapsedMilliseconds;
            Min = elapsedMilliseconds;
            Max = elapsedMilliseconds;
            _dingens.Add(elapsedMilliseconds);
            Avg = elapsedMilliseconds;
            Sum = elapsedMilliseconds;
            N = 1;
        }

        [PublicAPI]
        public string Name { get; private set; }
        [PublicAPI]
        public long Threshold { get; private set; }
        [PublicAPI]
        public long Last { get; private set; }
        [PublicAPI]
        public long Min { get; private set; }
        [PublicAPI]
        public long Max { get; private set; }
        [PublicAPI]
        public double Avg { get; private set; }
        [PublicAPI]
        public long Sum { get; private set; }
        [PublicAPI]
        public long N { get; private set; }

        [PublicAPI]
        public void Add(long elapsedMilliseconds)
        {
            Last = elapsedMilliseconds;
            // These three update outside the lock, so only the history-based values are guarded.
            Min = Math.Min(Min, elapsedMilliseconds);
            Max = Math.Max(Max, elapsedMilliseconds);
            lock (_dingens)
            {
                _dingens.Add(elapsedMilliseconds);
                // Recomputed over the whole history, so each call costs more as samples grow.
                // Example: 10 then 30 gives Avg 20, Sum 40, N 2, Min 10, Max 30.
                Avg = _dingens.Average(l => l);
                Sum = _dingens.Sum(l => l);
                N = _dingens.Count;
            }
        }
    }
}
