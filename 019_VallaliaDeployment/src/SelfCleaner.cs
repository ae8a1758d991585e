/*
 * Removes a directory from outside the running process. It writes a batch file into that directory
 * and starts it through the command interpreter without waiting, so the deletion can run after the
 * caller exits and releases its files. Failures are only traced as warnings.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Vallalia.Deployment
{
    internal static class SelfCleaner
    {
        internal static void StartDeleteDirectory(string directoryName)
        {
            try
            {
                var batchFileName = Path.Combine(directoryName, "cleanup.cmd");
                Trace.TraceInformation("{0} wird erstellt...", batchFileName);
                using (var batchFile = File.CreateText(batchFileName))
                {
                    batchFile.WriteLine("@echo off");
                    // The file is written as UTF-8, so cmd is told to read the following lines as
                    // UTF-8.
                    batchFile.WriteLine("chcp 65001 >nul");
                    // The three-second pause gives the calling process time to exit before the
                    // deletion starts.
                    batchFile.WriteLine("timeout /t 3 /nobreak");
                    // Moves cmd's inherited working directory up one level, so that if it was
                    // inside the target, it does not hold the directory open.
                    batchFile.WriteLine("cd ..");
                    // Percent signs are doubled because cmd expands %name% in batch files; a path
                    // containing "50%" is written as "50%%" and read back as a literal percent
                    // sign. The batch file itself is deleted along with the directory.
                    batchFile.WriteLine("rmdir /s /q \"" + directoryName.Replace("%", "%%") + "\"");
                }
                // COMSPEC names the command interpreter; /c runs the batch file and then exits,
                // and the started process is not waited on.
                var info = new ProcessStartInfo(Environment.GetEnvironmentVariable("COMSPEC"), "/c \"" + batchFileName + "\"")
                           {
                               UseShellExecute = false,
                               CreateNoWindow = true
                           };
                Trace.TraceInformation("{0} {1} wird gestartet...", info.FileName, info.Arguments);
                Process.Start(info);
            }
            catch (Exception ex)
            {
                Trace.TraceWarning("Cleanup-Batchfile konnte nicht gestartet werden: {0}", ex);
            }
        }
    }
}
