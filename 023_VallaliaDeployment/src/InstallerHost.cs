/*
 * Runs the installer host from an update directory. It first copies the host and its DLLs from the
 * install directory, then starts the host hidden with this process's id placed in an environment
 * variable. Finally it waits for the host to create and set a global named event, in two phases of
 * up to 30 seconds each: first until the event exists, then until it is signaled. It returns true
 * only after the signal. A copy failure, start exception or timeout is logged through the optional
 * callbacks and returns false.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Vallalia.Deployment
{
    internal static class InstallerHost
    {
        // This event is set by the Vallalia.ASPClient.InstallerHost.exe when the host is ready to execute.
        private const string hostReadyEventName = @"Global\InstHostReady_{6AC5DE3A-314C-4C1F-BE43-A69295EAA0EA}";

        // Start the Vallalia.ASPClient.InstallerHost.exe in an update directory with its dependencies copied
        // from the installation directory.
        internal static bool Start(string installDir, string updDir, Action<string> logInfo, Action<string> logError)
        {
            #region Copy installer infrastructure
            try
            {
                foreach(string component in AppInfo.InstallerHostComponents)
                {
                    string sourceName = Path.Combine(installDir, component);
                    string destName = Path.Combine(updDir, component);
                    // Overwrite is enabled, so copies left in updDir by an earlier run are
                    // replaced.
                    global::System.IO.File.Copy(sourceName, destName, true);
                    logInfo?.Invoke($"Datei kopiert: {sourceName} -> {destName}");
                }
            }
            catch(Exception ex)
            {
                logError?.Invoke($"Fehler beim Umkopieren der Hostanwendung: {ex.Message}");
                // The first failing copy stops the loop; files already copied stay in updDir.
                return false;
            }
            #endregion

            #region Start Installer Host
            // Parameters are encoded in environment variables rather than passed on the command line.

            string installerHostExecutableName = Path.Combine(updDir, AppInfo.InstallerHostComponents[0]);
            int currentPid = Process.GetCurrentProcess().Id;
            // UseShellExecute must be false for the EnvironmentVariables set below to reach the
            // child process.
            ProcessStartInfo psi = new(installerHostExecutableName)
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                WorkingDirectory = updDir,
            };
            // EnvironmentVariables begins as a copy of this process's environment, so this only
            // adds the parent id on top of it.
            psi.EnvironmentVariables[AppInfo.ServiceProcessIdEnvToken] = currentPid.ToString();
            try
            {
                // The Process object is disposed at once and the host is not tracked after this;
                // its readiness is judged only by the named event. The ?. covers Start returning
                // null.
                Process.Start(psi)?.Dispose();
                logInfo?.Invoke($"{installerHostExecutableName} wurde aus dem Parent-Prozess {currentPid} gestartet.");
                using (EventWaitHandle hostReadyHandle = OpenReadyHandle())
                {
                    // Null means that polling for the event ran out without it ever being created.
                    if (hostReadyHandle == null)
                    {
                        logError?.Invoke($"{AppInfo.InstallerHostComponents[0]} hat nicht innerhalb von 30 Sekunden seine Bereitschaft signalisiert.");
                        return false;
                    }
                    logInfo?.Invoke($"Warten, bist {AppInfo.InstallerHostComponents[0]} die Initialisierung abgeschlossen hat.");
                    // The timeout is in milliseconds, i.e. 30 seconds more after the event was
                    // found.
                    if (!hostReadyHandle.WaitOne(30000))
                    {
                        logError?.Invoke($"{AppInfo.InstallerHostComponents[0]} hat nicht innerhalb von 30 Sekunden die Initialisierung abgeschlossen.");
                        return false;
                    }
                }
                logInfo?.Invoke($"Initialisierung von {AppInfo.InstallerHostComponents[0]} abgeschlossen.");
                return true;
            }
            catch(Exception ex)
            {
                logError?.Invoke($"Konnte {installerHostExecutableName} nicht starten: {ex}");
                return false;
            }
            #endregion

            // Polls 60 times at 500 ms, about 30 seconds plus the time spent in TryOpenExisting.
            // It opens the event with Synchronize rights only, which is enough for WaitOne.
            static EventWaitHandle OpenReadyHandle()
            {
                // wait for max 30 seconds in intervals of 500 milliseconds
                for (int i = 0; i < 60; ++i)
                {
                    if (EventWaitHandle.TryOpenExisting(hostReadyEventName, global::System.Security.AccessControl.EventWaitHandleRights.Synchronize, out EventWaitHandle result))
                        return result;
                    Thread.Sleep(500);
                }
                return null;
            }
        }
    }
}
