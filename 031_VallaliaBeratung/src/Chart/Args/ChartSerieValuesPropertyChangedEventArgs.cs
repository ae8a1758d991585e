namespace Vallalia.Beratung.Chart
{
    /// <summary>
    /// Event data of the <see cref="ChartSerieValuesPropertyChangedEventHandler"/> delegate.
    /// </summary>
    internal class ChartSerieValuesPropertyChangedEventArgs : System.EventArgs
    {
    }
}
