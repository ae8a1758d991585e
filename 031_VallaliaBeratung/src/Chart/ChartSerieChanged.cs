namespace Vallalia.Beratung.Chart
{
    /// <summary>
    /// Entry of a <see cref="ChartSerieChangedCollection"/>: the series that was changed.
    /// </summary>
    public sealed class ChartSerieChanged
    {
        private readonly IChartSerie serie;

        internal ChartSerieChanged(IChartSerie serie)
        {
            this.serie = serie;
        }

        public IChartSerie Serie
        {
            get { return this.serie; }
        }
    }
}
