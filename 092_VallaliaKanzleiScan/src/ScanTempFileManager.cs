/*
 * Names scan temp files in the system temp folder using a fixed prefix and a timestamp. It also
 * deletes every file with that prefix on a low-priority background thread.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Vallalia.Common;

namespace Vallalia.Kanzlei.Scan
{
    internal static class ScanTempFileManager
    {
        private const string TempFilePrefix = "vallaliaScan_";

        internal static string GetTempFilePath()
        {
            // The timestamp goes down to hundredths of a second, so two calls within the same
            // hundredth return the same path.
            return Path.Combine(Path.GetTempPath(), TempFilePrefix + DateTime.Now.ToString("yyyyMMdd_HHmmss_ff") + ".tif");
        }

        internal static void StartDeleteTempFiles()
        {
            if(VallaliaStapelScan.IsTempfileManagerDisabled)
                return;

            // A background thread, so it does not keep the process alive while deleting.
            Thread tempFileDeleteProc = new Thread(DeleteTempFiles)
            {
                Priority = ThreadPriority.Lowest,
                IsBackground = true,
            };
            tempFileDeleteProc.Start();
        }

        private static void DeleteTempFiles()
        {
            Vallalia.Common.Win32.BeginThreadBackgroundMode();
            string[] fileNames = Directory.GetFiles(Path.GetTempPath());
            // Files are matched by prefix alone, whatever their age; a file that cannot be deleted
            // is logged and the loop goes on.
            foreach(string fileName in fileNames)
                if(Path.GetFileName(fileName).StartsWith(TempFilePrefix))
                {
                    try
                    {
                        File.Delete(fileName);
                        Trace.TraceInformation("Datei {0} gelöscht.", fileName);
                    }
                    catch(Exception ex)
                    {
                        Trace.TraceError("RemoteScanTempFileManager: {0}", ex);
                    }
                }
        }
    }
}
