/*
 * Returns how many items the list holds and never invokes the value selector it is given.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Common.Reporting.Aggregators
{
    /// <summary>
    /// Aggregator fuer die Berechnung der Anzahl
    /// </summary>
    public class CountAggregator<T> : AggregatorBase<T> where T : class
    {
        public CountAggregator(IList<T> dataItems, Func<T, double> getValueFunc)
            : base(dataItems, getValueFunc)
        {
        }

        public override double GetAggregatedValue()
        {
            // An empty list yields 0, and items whose selector value would be zero still count.
            return this.DataItems.Count;
        }
    }
}
