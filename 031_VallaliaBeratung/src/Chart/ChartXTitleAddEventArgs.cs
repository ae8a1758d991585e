/*
 * Internal handler signature for events that pass ChartXTitleAddEventArgs with their sender.
 */
using System.Windows.Forms;

namespace Vallalia.Beratung.Chart {
    internal delegate void ChartXTitleAddEventHandler(object sender, ChartXTitleAddEventArgs e);

}
