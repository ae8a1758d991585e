namespace Vallalia.Beratung.Chart
{
    /// <summary>
    /// Entry of a <see cref="ChartXTitleChangedCollection"/>: the X axis title that was changed.
    /// </summary>
    public sealed class ChartXTitleChanged
    {
        private readonly IChartXTitle xTitle;

        internal ChartXTitleChanged(IChartXTitle xTitle)
        {
            this.xTitle = xTitle;
        }

        public IChartXTitle XTitle
        {
            get { return this.xTitle; }
        }
    }
}
