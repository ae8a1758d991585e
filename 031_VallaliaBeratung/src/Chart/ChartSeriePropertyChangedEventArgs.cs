/*
 * Internal handler signature for events that pass ChartSeriePropertyChangedEventArgs with their
 * sender.
 */
namespace Vallalia.Beratung.Chart {
    internal delegate void ChartSeriePropertyChangedEventHandler(object sender, ChartSeriePropertyChangedEventArgs e);

}
