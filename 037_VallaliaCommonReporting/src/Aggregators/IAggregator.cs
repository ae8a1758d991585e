namespace Vallalia.Common.Reporting.Aggregators
{
    /// <summary>
    /// Vertrag für einen Aggregator
    /// </summary>
    public interface IAggregator
    {
        /// <summary>
        /// Computes the value over the whole data set on every call, without caching.
        /// </summary>
        double GetAggregatedValue();
    }
}
