/*
 * Internal handler signature for events that pass ChartXTitlePropertyChangedEventArgs with their
 * sender.
 */
namespace Vallalia.Beratung.Chart {
    internal delegate void ChartXTitlePropertyChangedEventHandler(object sender, ChartXTitlePropertyChangedEventArgs e);

}
