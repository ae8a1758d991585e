namespace Vallalia.Beratung.Chart
{
    /// <summary>
    /// Event data of the <see cref="BeforeChartSerieAddEventHandler"/> delegate.
    /// </summary>
    public class BeforeChartSerieAddEventArgs : System.EventArgs
    {
    }
}
