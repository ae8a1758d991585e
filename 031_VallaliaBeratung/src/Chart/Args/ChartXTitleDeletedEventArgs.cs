namespace Vallalia.Beratung.Chart
{
    /// <summary>
    /// Event data of the <see cref="ChartXTitleDeletedEventHandler"/> delegate.
    /// </summary>
    public class ChartXTitleDeletedEventArgs : System.EventArgs
    {
    }
}
