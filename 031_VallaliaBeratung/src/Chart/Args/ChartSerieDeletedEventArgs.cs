namespace Vallalia.Beratung.Chart
{
    /// <summary>
    /// Event data of the <see cref="ChartSerieDeletedEventHandler"/> delegate.
    /// </summary>
    public class ChartSerieDeletedEventArgs : System.EventArgs
    {
    }
}
