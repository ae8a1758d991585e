/*
 * Prepares and opens the stack-scan dialog for one Mandant of a Kanzlei. It applies proxy settings
 * and resolves the portal server by Kanzlei name. It then builds the authentication data and
 * per-Mandant properties, saves a changed working directory and creates the folder if needed.
 * Finally it shows StapelscanForm modally and disposes it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Vallalia.Portal.Proxy;
using Vallalia.Stapelscan.V2.Models;

namespace Vallalia.Stapelscan.V2
{
    public static class Stapelscan
    {
        public static void StartMandantZuordnung(string kanzlei, int mandant, string user, string session, string dir, bool colorScanAllowed, long maxStackSize)
        {
            // Runs ahead of the discovery request below.
            LoadProxySettings.SetProxySettings();
            PortalConnector.LoadPortalServer(kanzlei);

            // Mandant login type; Guid.Empty is passed for the GUID argument.
            var authentication = new TransferAuthentication(PortalAnmeldungsart.Mandant, kanzlei, Guid.Empty, mandant, user, session, colorScanAllowed, maxStackSize);
            var properties = new StapelscanProperties(mandant, authentication.ColorScanAllowed, authentication.MaxStackSize);

            // Writes the settings file only when the passed directory differs from the stored one.
            if (properties.WorkingDir != dir)
            {
                properties.WorkingDir = dir;
                properties.SaveToFile();
            }

            if (!Directory.Exists(properties.WorkingDir))
            {
                Trace.TraceInformation("Stapelscan: Das Verzeichnis ({0}) existiert nicht.", properties.WorkingDir);
                Directory.CreateDirectory(properties.WorkingDir);
            }

            properties.CheckFolders();

            // If the folder is still missing, a notice is shown, but the dialog opens anyway.
            if (!Directory.Exists(properties.WorkingDir))
            {
                MessageBox.Show("Es sind keine gültigen Einstellungen hinterlegt!", "Aufruf Stapelscan", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
            }

            using (var form = new StapelscanForm(properties, authentication))
            {
                // Blocks until the user closes the form; the using block then disposes it.
                form.ShowDialog();
            }
        }
    }
}
