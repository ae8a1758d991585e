/*
 * Public handler signature for events that pass ChartXTitleDeletedEventArgs with their sender.
 */
using System.Windows.Forms;

namespace Vallalia.Beratung.Chart {
    public delegate void ChartXTitleDeletedEventHandler(object sender, ChartXTitleDeletedEventArgs e);

}
