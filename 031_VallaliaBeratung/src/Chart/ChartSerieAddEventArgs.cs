/*
 * Internal handler signature for events that pass ChartSerieAddEventArgs with their sender.
 */
using System.Windows.Forms;

namespace Vallalia.Beratung.Chart {
    internal delegate void ChartSerieAddEventHandler(object sender, ChartSerieAddEventArgs e);

}
