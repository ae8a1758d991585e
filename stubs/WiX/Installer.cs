// Stands in for the WiX deployment library (Microsoft.Deployment.WindowsInstaller.Installer). There is no Windows
// Installer here: InstallProduct copies the files of a stand-in package (see InstallPackage) into the folder that the
// TARGETDIR property names (command line first, then the package's Property table), reporting progress and honouring a
// cancel through the external UI handler.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Deployment.WindowsInstaller.Package;

namespace Microsoft.Deployment.WindowsInstaller
{
    public static class Installer
    {
        private static readonly object sync = new object();
        private static string logFile;
        private static InstallLogModes logModes;
        private static ExternalUIRecordHandler externalUI;
        private static InstallLogModes externalUIModes;
        private static InstallUIOptions internalUI = InstallUIOptions.Default;

        /// <summary>No installation here ever needs a restart.</summary>
        public static bool RebootRequired { get; private set; }

        public static void EnableLog(InstallLogModes modes, string fileName)
        {
            lock (sync)
            {
                logModes = modes;
                logFile = fileName;
            }
        }

        public static InstallUIOptions SetInternalUI(InstallUIOptions options)
        {
            lock (sync)
            {
                var old = internalUI;
                internalUI = options;
                return old;
            }
        }

        public static ExternalUIRecordHandler SetExternalUI(ExternalUIRecordHandler handler, InstallLogModes messageFilter)
        {
            lock (sync)
            {
                var old = externalUI;
                externalUI = handler;
                externalUIModes = messageFilter;
                return old;
            }
        }

        public static void InstallProduct(string packagePath, string commandLine)
        {
            var target = Regex.Match(commandLine ?? string.Empty, "TARGETDIR=(\"[^\"]*\"|\\S+)", RegexOptions.IgnoreCase);
            using (var package = new InstallPackage(packagePath, DatabaseOpenMode.ReadOnly))
            {
                var targetDir = target.Success ? target.Groups[1].Value.Trim('"') : package.GetProperty("TARGETDIR");
                if (string.IsNullOrEmpty(targetDir))
                    throw new InstallerException(1603, "TARGETDIR ist weder angegeben noch im Installationspaket gesetzt.");
                Log("Installation von " + packagePath + " nach " + targetDir + " (" + commandLine + ")");

                var keys = package.FileKeys.ToList();
                Progress(0, keys.Count, 0);
                foreach (var key in keys)
                {
                    package.WorkingDirectory = targetDir;
                    package.ExtractFiles(new[] { key });
                    Log("Datei installiert: " + key);
                    Progress(2, 1, 0);
                }
            }
            RebootRequired = false;
            Log("Installation beendet.");
        }

        /// <summary>Sends a progress record (kind, ticks, style) to the external UI handler.</summary>
        private static void Progress(int kind, int ticks, int style)
        {
            ExternalUIRecordHandler handler;
            lock (sync)
                handler = (externalUIModes & InstallLogModes.Progress) != 0 ? externalUI : null;
            if (handler == null)
                return;
            var result = handler(InstallMessage.Progress, new Record(kind, ticks, style), MessageButtons.OK, MessageIcon.None, MessageDefaultButton.Button1);
            if (result == MessageResult.Cancel)
            {
                Log("Installation abgebrochen.");
                throw new InstallCanceledException();
            }
        }

        private static void Log(string line)
        {
            string file;
            lock (sync)
                file = logModes != InstallLogModes.None ? logFile : null;
            if (file != null)
                File.AppendAllText(file, DateTime.Now.ToString("HH:mm:ss") + " " + line + Environment.NewLine);
        }
    }
}
