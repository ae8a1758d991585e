/*
 * Locates the installed application and the service's update folder, reads installed file
 * versions, empties the update folder and launches the updater that replaces the service's own
 * components. Both directories are cached in static fields after the first successful lookup.
 * InstallDirectory throws when the registry entry is missing or points to a folder that does not
 * exist, and so does every method that uses it. StartSelfUpdate uses an updater already placed in
 * the update folder, or else copies the installed one there before starting it.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Vallalia.Deployment
{
    internal static class UpdateManager
    {
        internal const string MsiInstallDirName = @"Vallalia\ASP.Client";
        private static string updateDirectory;
        private static string installDirectory;
        /// <summary>
        /// Pair of updater file names; only the second item is read in this class.
        /// </summary>
        private static readonly (string, string) svcUpdaterInfo = ("Vallalia.ASPClient.ServiceUpdater.exe", "Vallalia.ASPClient.ServiceUpdater.exe");

        /// <summary>
        /// Ermittelt das Installationsverzeichnis der vallalia.aspclient-Anwendung 
        /// anhand der Registry.
        /// </summary>        
        internal static string InstallDirectory
        {
            get
            {
                // A failed lookup resets the cache to null, so the next access reads the registry
                // again instead of keeping a bad path.
                if (installDirectory == null)
                {
                    installDirectory = AppInfo.GetInstallDirectory();
                    if (string.IsNullOrEmpty(installDirectory) || !Directory.Exists(installDirectory))
                    {
                        installDirectory = null;
                        throw new InvalidOperationException(
                            "vallalia.aspclient ist nicht installiert oder das Installationsverzeichnis wurde nicht gefunden.");
                    }
                }

                return installDirectory;
            }
        }

        /// <summary>
        /// Gibt das Anwendungsverzeichnis mit den Updatedateien zurück.
        /// </summary>
        internal static string UpdateDirectory
        {
            get
            {
                // Created under the data directory on first use; FullName gives the absolute path.
                if (string.IsNullOrEmpty(updateDirectory))
                {
                    updateDirectory = Directory.CreateDirectory(Path.Combine(AppInfo.DataDirectory, AppInfo.UpdateDirName)).FullName;
                }

                return updateDirectory;
            }
        }

        internal static Version GetInstalledVersion(string fileName)
        {
            var fname = Path.Combine(InstallDirectory, fileName);
            if (!File.Exists(fname))
                return null;

            var fvi = FileVersionInfo.GetVersionInfo(fname);
            return new Version(fvi.FileMajorPart, fvi.FileMinorPart, fvi.FileBuildPart, fvi.FilePrivatePart);
        }

        /// <summary>
        /// Deletes each subfolder recursively, and with removeFiles also each top-level file except
        /// the lock file. A failure is traced as a warning and skipped, so one locked item does not
        /// stop the rest.
        /// </summary>
        internal static void CleanUpUpdateDirectory(bool removeFiles)
        {
            // Aufräummaßnahmen im Updateverzeichnis...
            var info = new DirectoryInfo(UpdateDirectory);

            foreach (var dir in info.GetDirectories())
            {
                try
                {
                    dir.Delete(true);
                    Trace.TraceInformation("Verzeichnis {0} wurde gelöscht...", dir.FullName);
                }
                catch (Exception ex)
                {
                    Trace.TraceWarning("Verzeichnis {0} konnte nicht gelöscht werden: {1}", dir.FullName, ex.Message);
                }
            }

            if (removeFiles)
            {
                foreach (var file in info.GetFiles())
                {
                    if (string.Equals(file.Name, AppInfo.LockFileName, StringComparison.OrdinalIgnoreCase))
                        continue;
                    try
                    {
                        file.Delete();
                        Trace.TraceInformation("Datei {0} wurde gelöscht...", file.FullName);
                    }
                    catch (Exception ex)
                    {
                        Trace.TraceWarning("Datei {0} konnte nicht gelöscht werden: {1}", file.FullName, ex.Message);
                    }
                }
            }
        }

        internal static bool StartSelfUpdate(int svcProcessid)
        {
            try
            {
                // Im Updateverzeichnis nach der Updateversion des Aktualisierungsdienst suchen.
                var updName = Path.Combine(UpdateDirectory, svcUpdaterInfo.Item2);
                // The updater is always started from the update folder; when no extracted copy is
                // there, the installed one is copied in first.
                if (!File.Exists(updName))
                {
                    // Nicht gefunden
                    var srcName = Path.Combine(InstallDirectory, svcUpdaterInfo.Item2);
                    if (!File.Exists(srcName))
                    {
                        Trace.TraceError("Die erforderliche Komponente {0} wurde weder im Installations- noch im Update-Verzeichnis gefunden.", svcUpdaterInfo.Item2);
                        return false;
                    }

                    // Es gibt noch keine akutelle Version des Aktualisierungsdienstes im Aktualisierungsverzeichnis.
                    File.Copy(srcName, updName);
                }

                // The service's process id is passed in an environment variable with the same name
                // as AppInfo.ServiceProcessIdEnvToken. UseShellExecute must be false for
                // EnvironmentVariables to apply.
                Process.Start(new ProcessStartInfo(updName)
                {
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    EnvironmentVariables =
                    {
                        ["HACSU\tServiceProcessId"] = svcProcessid.ToString()
                    }
                });
                // True means only that the process was started, not that the update succeeded. Any
                // exception, such as a failed copy, is traced and gives false.
                return true;
            }
            catch (Exception ex)
            {
                Trace.TraceError("Fehler beim Start der Aktualisierung des Update-Dienstes: {0}", ex);
                return false;
            }
        }
    }
}
