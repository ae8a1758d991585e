/*
 * Maps an aggregate name to a new aggregator over the given list and selector, which callers then
 * query through IAggregator.GetAggregatedValue.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Common.Reporting.Aggregators
{
    /// <summary>
    /// Provider fuer Aggregatoren
    /// </summary>
    public static class AggregatorProvider
    {
        /// <summary>
        /// Aggregator Factory Methode um verschiedene Aggregatoren zu erstellen
        /// </summary>
        public static IAggregator GetAggregator<T>(string aggregatorName, IList<T> dataItems, Func<T, double> getValueFunc) where T : class
        {
            if (aggregatorName == null)
                throw new ArgumentNullException("aggregatorName");

            if (dataItems == null)
                throw new ArgumentNullException("dataItems");

            if (getValueFunc == null)
                throw new ArgumentNullException("getValueFunc");

            // Matching ignores case, so "SUM", "Sum" and "sum" all pick SumAggregator, and the
            // invariant culture makes the lowering the same on every machine.
            switch (aggregatorName.ToLowerInvariant())
            {
                case "sum":
                    return new SumAggregator<T>(dataItems, getValueFunc);

                case "avg":
                    return new AverageAggregator<T>(dataItems, getValueFunc);

                case "count":
                    return new CountAggregator<T>(dataItems, getValueFunc);

                case "max":
                    return new MaxAggregator<T>(dataItems, getValueFunc);

                case "min":
                    return new MinAggregator<T>(dataItems, getValueFunc);

                // Any other name, including an empty string, yields null instead of an exception,
                // so callers must check the result before calling GetAggregatedValue.
                default:
                    return null;
            }
        }
    }
}
