/*
 * Wraps the two callbacks the installer host makes to the update client, so that a call on a
 * channel whose IsOpen check fails, or a call that throws, is logged through Trace instead of
 * breaking the install. The files-in-use question falls back to Cancel whenever the client cannot
 * be asked, which makes the caller abort rather than go on with locked files. The completion
 * notice returns nothing and is only logged when it cannot be delivered.
 */
using System;
using System.Diagnostics;
using System.ServiceModel;

namespace Vallalia.Deployment
{
    /// <summary>
    /// Stellt Erweiterungen der <see cref="IInstallerCallback"/>-Schnittstelle für den Aufruf aus dem VALLALIA-Update-Dienst heraus bereit.
    /// </summary>
    internal static class InstallerCallbackExtensions
    {
        /// <summary>
        /// Rückruf an den VALLALIA-Update-Client, wenn die Prozesse, welche die zu aktualisierenden Dateien in Benutzung haben.
        /// </summary>
        internal static Microsoft.Deployment.WindowsInstaller.MessageResult ShowFilesInUseDialog(this Vallalia.Deployment.IInstallerCallback client, Vallalia.Deployment.BlockingProcessInfo[] processes)
        {
            // Cancel is the starting value, so both a closed channel and an exception hand Cancel
            // back and the caller stops the install.
            var result = Microsoft.Deployment.WindowsInstaller.MessageResult.Cancel;
            try
            {
                if (client.IsOpen())
                {
                    // The client's integer answer is cast straight to MessageResult without a
                    // range check, so the client has to answer in that enum's numbering.
                    result = (Microsoft.Deployment.WindowsInstaller.MessageResult)client.ShowFilesInUse(processes);
                    Trace.TraceInformation("Antwort des Clients auf die Liste der blockierenden Prozessen: {0}", result);
                }
                else
                {
                    Trace.TraceWarning("Der Client konnte nicht wegen blockierenden Prozessen gefragt werden, da der Übertragungskanal bereits geschlossen wurde.");
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, and result keeps its Cancel value.
                Trace.TraceError("Der Client konnte nicht wegen blockierenden Prozessen gefragt werden: {0}\r\nInstallation wird abgebrochen.", ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Rückruf an den VALLALIA-Update-Client, wenn der Update-Vorgang beendet wurde.
        /// </summary>
        internal static void NotifyInstallComplete(this Vallalia.Deployment.IInstallerCallback client, bool success, bool cancelled, bool rebootNeeded, string error)
        {
            try
            {
                if (!client.IsOpen())
                {
                    Trace.TraceWarning("Der Client konnte nicht über das Ende der Installation benachrichtig werden, da der Kommunikationskanal geschlossen wurde.");
                    // Without an open channel the notice is dropped; the install's outcome is not
                    // changed by this.
                    return;
                }

                client.InstallComplete(success, cancelled, rebootNeeded, error);
            }
            catch (Exception ex)
            {
                // Failures are swallowed as warnings, because the install has already ended and
                // the caller gets no sign that the notice was lost.
                Trace.TraceWarning("Der Client konnte nicht über das Ende der Installation benachrichtig werden: {0}.", ex.Message);
            }
        }
    }
}
