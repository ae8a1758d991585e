namespace Vallalia.Beratung.Chart
{
    /// <summary>
    /// Event data of the <see cref="ChartSeriePropertyChangedEventHandler"/> delegate.
    /// </summary>
    internal class ChartSeriePropertyChangedEventArgs : System.EventArgs
    {
    }
}
