/*
 * Public handler signature for events that pass EditChartSerieEventArgs with their sender.
 */
namespace Vallalia.Beratung.Chart2 {
    public delegate void EditChartSerieEventHandler(object sender, EditChartSerieEventArgs e);

}
