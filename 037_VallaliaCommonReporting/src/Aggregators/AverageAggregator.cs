/*
 * Computes the arithmetic mean of the selector's values; for example, values 2, 4 and 9 give 5.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Common.Reporting.Aggregators
{
    /// <summary>
    /// Aggregator fuer die Berechnung des Durchschnitts
    /// </summary>
    public class AverageAggregator<T> : AggregatorBase<T> where T : class
    {
        public AverageAggregator(IList<T> dataItems, Func<T, double> getValueFunc) : base(dataItems, getValueFunc)
        {
        }

        public override double GetAggregatedValue()
        {
            // Enumerable.Average throws InvalidOperationException for an empty list instead of
            // returning zero.
            return this.DataItems.Average(x => this.GetValueFunc(x));
        }
    }
}
