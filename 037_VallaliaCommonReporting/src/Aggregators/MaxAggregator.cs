/*
 * Returns the largest selector value in the list; for example, values 3, 7 and 5 give 7.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Common.Reporting.Aggregators
{
    /// <summary>
    /// Aggregator fuer die Berechnung des Maximums
    /// </summary>
    public class MaxAggregator<T> : AggregatorBase<T> where T : class
    {
        public MaxAggregator(IList<T> dataItems, Func<T, double> getValueFunc) : base(dataItems, getValueFunc)
        {
        }

        public override double GetAggregatedValue()
        {
            // Enumerable.Max over doubles throws InvalidOperationException when the list is empty.
            return this.DataItems.Max(x => this.GetValueFunc(x));
        }
    }
}
