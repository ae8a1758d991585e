/*
 * Public handler signature for events that pass BeforeChartXTitleAddEventArgs with their sender.
 */
using System.Windows.Forms;

namespace Vallalia.Beratung.Chart {
    public delegate void BeforeChartXTitleAddEventHandler(object sender, BeforeChartXTitleAddEventArgs e);

}
