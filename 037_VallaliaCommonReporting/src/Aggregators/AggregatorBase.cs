/*
 * Holds the data list and value selector that every concrete aggregator here reads when
 * GetAggregatedValue runs; subclasses supply only the calculation.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Common.Reporting.Aggregators
{
    /// <summary>
    /// Basisklasse fuer Aggregatoren
    /// </summary>
    public abstract class AggregatorBase<T> : IAggregator where T : class
    {
        protected AggregatorBase(IList<T> dataItems, Func<T, double> getValueFunc)
        {
            // Both arguments are required, so a null list or selector fails here at construction
            // rather than later during aggregation.
            if (dataItems == null)
                throw new ArgumentNullException("dataItems");

            if (getValueFunc == null)
                throw new ArgumentNullException("getValueFunc");

            this.DataItems = dataItems;
            this.GetValueFunc = getValueFunc;
        }

        protected IList<T> DataItems { get; set; }

        protected Func<T, double> GetValueFunc { get; set; }

        public abstract double GetAggregatedValue();
    }
}
