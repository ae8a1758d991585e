/*
 * Starts a helper installer process from a separate update folder. It copies the host executable
 * and its libraries there from the install directory, launches the copy with the caller's process
 * ID in an environment variable, and then waits for the child to create and signal a global named
 * event. Success is reported only after that signal; copy, start or timeout problems are logged
 * through the callbacks and yield false.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.AccessControl;
using System.Threading;

namespace Vallalia.Deployment
{
    internal static class InstallerHost
    {
        private const string hostReadyEventName = "Global\\InstHostReady_{6AC5DE3A-314C-4C1F-BE43-A69295EAA0EA}";

        internal static bool Start(string installDir, string updDir, Action<string> logInfo, Action<string> logError)
        {
            try
            {
                foreach (var component in AppInfo.InstallerHostComponents)
                {
                    var installComponentFilePath = Path.Combine(installDir, component);
                    var updComponentFilePath = Path.Combine(updDir, component);
                    // Existing copies are overwritten; the first failing file aborts the whole
                    // start, leaving the earlier files already copied.
                    File.Copy(installComponentFilePath, updComponentFilePath, true);
                    logInfo?.Invoke("Datei kopiert: " + installComponentFilePath + " -> " + updComponentFilePath);
                }
            }
            catch (Exception ex)
            {
                logError?.Invoke("Fehler beim Umkopieren der Hostanwendung: " + ex.Message);
                return false;
            }

            var updateHost = Path.Combine(updDir, AppInfo.InstallerHostComponents[0]);
            var parentPid = Process.GetCurrentProcess().Id;
            var info = new ProcessStartInfo(updateHost)
                       {
                           UseShellExecute = false,
                           CreateNoWindow = true,
                           WorkingDirectory = updDir
                       };
            info.EnvironmentVariables[AppInfo.ServiceProcessIdEnvToken] = parentPid.ToString();
            try
            {
                // Only the process handle is released here; the child keeps running, and the
                // handshake below goes through the named event.
                Process.Start(info)?.Dispose();
                logInfo?.Invoke($"{updateHost} wurde aus dem Parent-Prozess {parentPid} gestartet.");

                // There are two phases: the event must first exist (polled for up to 30 s), then
                // it must be signaled (up to another 30 s), so the worst case is about 60 s before
                // giving up.
                using (var hostReadyHandle = OpenReadyHandle())
                {
                    if (hostReadyHandle == null)
                    {
                        logError?.Invoke(AppInfo.InstallerHostComponents[0] + " hat nicht innerhalb von 30 Sekunden seine Bereitschaft signalisiert.");
                        return false;
                    }

                    logInfo?.Invoke("Warten, bist " + AppInfo.InstallerHostComponents[0] + " die Initialisierung abgeschlossen hat.");
                    if (!hostReadyHandle.WaitOne(30 * 1000))
                    {
                        logError?.Invoke(AppInfo.InstallerHostComponents[0] + " hat nicht innerhalb von 30 Sekunden die Initialisierung abgeschlossen.");
                        return false;
                    }
                }

                logInfo?.Invoke("Initialisierung von " + AppInfo.InstallerHostComponents[0] + " abgeschlossen.");

                return true;
            }
            catch (Exception ex)
            {
                logError?.Invoke($"Konnte {updateHost} nicht starten: {ex}");
                return false;
            }
        }

        /// <summary>
        /// Polls 60 times at 500 ms intervals, 30 s in total, for the host's event, and returns
        /// null if it never appears. Only Synchronize rights are requested, which is what WaitOne
        /// needs.
        /// </summary>
        private static EventWaitHandle OpenReadyHandle()
        {
            for (var i = 0; i < 60; ++i)
            {
                if (EventWaitHandle.TryOpenExisting(hostReadyEventName, EventWaitHandleRights.Synchronize, out var host))
                {
                    return host;
                }

                Thread.Sleep(500);
            }

            return null;
        }
    }
}
