/*
 * Public handler signature for events that pass ChartSerieDeletedEventArgs with their sender.
 */
using System.Windows.Forms;

namespace Vallalia.Beratung.Chart {
    public delegate void ChartSerieDeletedEventHandler(object sender, ChartSerieDeletedEventArgs e);

}
