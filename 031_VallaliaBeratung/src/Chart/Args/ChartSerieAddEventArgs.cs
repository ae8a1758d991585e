namespace Vallalia.Beratung.Chart
{
    /// <summary>
    /// Event data of the <see cref="ChartSerieAddEventHandler"/> delegate.
    /// </summary>
    internal class ChartSerieAddEventArgs : System.EventArgs
    {
    }
}
