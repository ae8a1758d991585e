/*
 * Opens the CHM help file beside the executable for a control, or shows an error box naming the
 * missing path.
 */
using System.IO;
using System.Windows.Forms;

namespace Vallalia.Stapelscan.V2.Models
{
    internal static class Help
    {
        internal static void ShowHelp(Control ctrl, HelpNavigator helpNavigator, string key)
        {
            var helpFile = Path.Combine(Application.StartupPath, "vallalia.aspclient.chm");
            if (File.Exists(helpFile))
            {
                // An empty key becomes null, so help opens without a topic keyword.
                System.Windows.Forms.Help.ShowHelp(ctrl, helpFile, helpNavigator, string.IsNullOrEmpty(key) ? null : key);
                return;
            }
            MessageBox.Show("Hilfedatei nicht gefunden (" + helpFile + ")!", "Hilfedatei", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
