/*
 * Public handler signature for events that pass BeforeChartSerieAddEventArgs with their sender.
 */
using System.Windows.Forms;

namespace Vallalia.Beratung.Chart {
    public delegate void BeforeChartSerieAddEventHandler(object sender, BeforeChartSerieAddEventArgs e);

}
