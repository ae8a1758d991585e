namespace Vallalia.Beratung.Chart
{
    /// <summary>
    /// Event data of the <see cref="BeforeChartXTitleAddEventHandler"/> delegate.
    /// </summary>
    public class BeforeChartXTitleAddEventArgs : System.EventArgs
    {
    }
}
