namespace Vallalia.Beratung.Chart
{
    /// <summary>
    /// Event data of the <see cref="ChartXTitlePropertyChangedEventHandler"/> delegate.
    /// </summary>
    internal class ChartXTitlePropertyChangedEventArgs : System.EventArgs
    {
    }
}
