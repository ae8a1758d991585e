using System;
using System.Diagnostics;
using System.IO;

namespace Vallalia.Deployment
{
    /// <summary>
    /// Deletes a folder after the current process is gone, by handing the job to a separate shell.
    /// </summary>
    internal static class SelfCleaner
    {
        // Start a batch process that deletes a directory after a delay of three seconds.
        internal static void StartDeleteDirectory(string directoryName)
        {
            try
            {
                // The batch file is written into the folder it deletes, so rmdir removes the
                // script as well.
                string fileName = Path.Combine(directoryName, "cleanup.cmd");
                Trace.TraceInformation("{0} wird erstellt...", fileName);
                using(StreamWriter writer = global::System.IO.File.CreateText(fileName))
                {
                    writer.WriteLine("@echo off");
                    // The file is written as UTF-8, so cmd is told to read it as UTF-8.
                    writer.WriteLine("chcp 65001 >nul");
                    // The wait gives the calling process time to exit and release files in the
                    // folder.
                    writer.WriteLine("timeout /t 3 /nobreak");
                    // The shell inherits the caller's working directory. Stepping up keeps it from
                    // holding the folder open.
                    writer.WriteLine("cd ..");
                    writer.WriteLine($"rmdir /s /q \"{directoryName}\"");
                }
                ProcessStartInfo psi = new(Environment.GetEnvironmentVariable("COMSPEC"), $"/c \"{fileName}\"")
                {
                    UseShellExecute = false,
                    CreateNoWindow = true
                };
                Trace.TraceInformation("{0} {1} wird gestartet...", psi.FileName, psi.Arguments);
                Process.Start(psi);
            }
            catch(Exception ex)
            {
                // On failure the folder is left in place. Only a warning is traced.
                Trace.TraceWarning("Cleanup-Batchfile konnte nicht gestartet werden: {0}", ex);
            }
        }
    }
}
