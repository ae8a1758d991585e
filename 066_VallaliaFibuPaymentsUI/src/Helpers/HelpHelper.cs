/*
 * Opens the help file that sits beside the executable at the given navigator position, and does
 * nothing when that file is missing.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace Vallalia.Fibu.Payments.UI.Helpers
{
    internal static class HelpHelper
    {
        private const string FibuChm = "vallalia.fibu.chm";

        internal static void ShowHelp(HelpNavigator helpNavigator, string key)
        {
            var helpFile = Path.Combine(Application.StartupPath, FibuChm);
            if (!File.Exists(helpFile))
            {
                return;
            }

            try
            {
                // A blank key is passed as null, and any exception from the help viewer is written
                // to the trace log instead of being rethrown.
                System.Windows.Forms.Help.ShowHelp(null, helpFile, helpNavigator, !string.IsNullOrWhiteSpace(key) ? key : null);
            }
            catch (Exception exc)
            {
                Trace.TraceError(exc.ToString());
            }
        }
    }
}
