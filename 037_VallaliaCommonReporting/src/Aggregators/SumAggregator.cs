/*
 * Adds up the selector's values across the list; for example, 1.5, 2 and 3 give 6.5.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Common.Reporting.Aggregators
{
    /// <summary>
    /// Aggregator fuer die Summenberechnung
    /// </summary>
    public class SumAggregator<T> : AggregatorBase<T> where T : class
    {
        public SumAggregator(IList<T> dataItems, Func<T, double> getValueFunc) : base(dataItems, getValueFunc)
        {
        }

        public override double GetAggregatedValue()
        {
            // An empty list sums to 0 instead of throwing, unlike the average, minimum and maximum
            // aggregators.
            return this.DataItems.Sum(x => this.GetValueFunc(x));
        }
    }
}
