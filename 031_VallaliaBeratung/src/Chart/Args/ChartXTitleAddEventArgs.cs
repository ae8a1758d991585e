namespace Vallalia.Beratung.Chart
{
    /// <summary>
    /// Event data of the <see cref="ChartXTitleAddEventHandler"/> delegate.
    /// </summary>
    internal class ChartXTitleAddEventArgs : System.EventArgs
    {
    }
}
