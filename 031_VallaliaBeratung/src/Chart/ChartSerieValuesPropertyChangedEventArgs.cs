/*
 * Internal handler signature for events passing ChartSerieValuesPropertyChangedEventArgs with
 * their sender.
 */
namespace Vallalia.Beratung.Chart {
    internal delegate void ChartSerieValuesPropertyChangedEventHandler(object sender, ChartSerieValuesPropertyChangedEventArgs e);

}
