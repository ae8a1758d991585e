/*
 * Returns the smallest selector value in the list; for example, values 3, 7 and 5 give 3.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Common.Reporting.Aggregators
{
    /// <summary>
    /// Aggregator fuer die Berechnung des Minimums
    /// </summary>
    public class MinAggregator<T> : AggregatorBase<T> where T : class
    {
        public MinAggregator(IList<T> dataItems, Func<T, double> getValueFunc) : base(dataItems, getValueFunc)
        {
        }

        public override double GetAggregatedValue()
        {
            // Enumerable.Min over doubles throws InvalidOperationException when the list is empty.
            return this.DataItems.Min(x=> this.GetValueFunc(x));
        }
    }
}
