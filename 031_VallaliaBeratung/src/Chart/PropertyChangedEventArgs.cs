namespace Vallalia.Beratung.Chart
{
    /// <summary>
    /// PropertyChanged EventArgs
    /// </summary>
    internal class PropertyChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Flag welche property geändert wurde
        /// </summary>
        public ChartPropertyFlags ChangedProperty;

        /// <summary>
        /// One flag value names the chart setting that changed, letting handlers react to just that
        /// setting.
        /// </summary>
        public PropertyChangedEventArgs(ChartPropertyFlags changedProperty)
        {
            ChangedProperty = changedProperty;
        }
    }
}
