/*
 * Helpers for the file workflow: opening a folder in Windows Explorer, formatting byte counts with
 * a binary-unit suffix, and copying files into a target folder, optionally reporting percentage
 * progress.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Vallalia.ConnectOnline.Models
{
    internal static class Utils
    {
        #region OpenExplorer

        /// <summary>
        /// Öffnet einen Explorer mit einem angegebenen Pfad
        /// </summary>
        /// <param name="path"></param>
        internal static void OpenExplorer(string path)
        {
            // Nothing happens for a path that is not an existing directory, so a missing folder
            // gives no error and no window.
            if (Directory.Exists(path))
            {
                Process.Start("explorer.exe", path);
            }
        }

        #endregion OpenExplorer

        #region GetBytesReadable

        internal static string GetBytesReadable(long i)
        {
            // Get absolute value
            var absolute_i = i < 0 ? -i : i;
            // Determine the suffix and readable value
            string suffix;
            double readable;
            // Each branch shifts the value down to the unit one step below its suffix, and the
            // shared division by 1024 below supplies the last step. For example, 3145728 takes the
            // MB branch: 3145728 >> 10 = 3072, and 3072 / 1024 = 3, giving "3 MB".
            if (absolute_i >= 0x1000000000000000) // Exabyte
            {
                suffix = "EB";
                readable = i >> 50;
            }
            else if (absolute_i >= 0x4000000000000) // Petabyte
            {
                suffix = "PB";
                readable = i >> 40;
            }
            else if (absolute_i >= 0x10000000000) // Terabyte
            {
                suffix = "TB";
                readable = i >> 30;
            }
            else if (absolute_i >= 0x40000000) // Gigabyte
            {
                suffix = "GB";
                readable = i >> 20;
            }
            else if (absolute_i >= 0x100000) // Megabyte
            {
                suffix = "MB";
                readable = i >> 10;
            }
            else if (absolute_i >= 0x400) // Kilobyte
            {
                suffix = "KB";
                // Kilobytes need no shift: 1536 / 1024 = 1.5, giving "1.5 KB".
                readable = i;
            }
            else
            {
                // Below 1024, the byte count is printed as a whole number, such as "512 B".
                return i.ToString("0 B"); // Byte
            }
            // Divide by 1024 to get fractional value
            readable = (readable / 1024);
            // Return formatted number with suffix
            return readable.ToString("0.### ") + suffix;
        }

        #endregion GetBytesReadable

        #region CopyFileToScanFolder

        internal static List<FileInfo> CopyFilesToDestinationFolder(string destinationFolder, IList<string> files)
        {
            var newFileList = new List<FileInfo>();

            if (!Directory.Exists(destinationFolder))
            {
                Directory.CreateDirectory(destinationFolder);
            }

            foreach (var file in files)
            {
                // The destination name is built from a timestamp down to the ten-millionth of a
                // second, with a .tif extension whatever the source type.
                var destinationFile = Vallalia.IO.Path.CreateTempFileName(destinationFolder, DateTime.Now.ToString("yyyyMMdd_HHmmss_fffffff"), ".tif");
                Trace.TraceInformation("Copy to scan folder: " + file + " -> " + destinationFile);
                File.Copy(file, destinationFile, true);
                // Each source is deleted only after its copy finished, so a failed File.Copy
                // leaves the source in place.
                Vallalia.IO.Path.TryDeleteFile(file, true);
                newFileList.Add(new FileInfo(destinationFile));
            }

            return newFileList;
        }

        #endregion CopyFileToScanFolder

        internal static IList<FileInfo> MoveFiles(string destinationPath, IList<FileInfo> files, Action<int, object> reportProgress)
        {
            var newFileList = new List<FileInfo>();

            if (!Directory.Exists(destinationPath))
            {
                Directory.CreateDirectory(destinationPath);
            }

            int count = files.Count;
            int lastValue = -1;
            for (int ii = 0; ii < files.Count; ii++)
            {
                var file = files[ii];
                string destinationFile = Path.Combine(destinationPath, file.Name);
                if (File.Exists(destinationFile))
                {
                    destinationFile = Path.Combine(destinationPath, string.Format("{0:yyyyMMdd_HHmmss_ff}_{1}", DateTime.Now, file.Name));
                }

                // Each file is copied with FileInfo.CopyTo, and the returned FileInfo for the copy
                // goes into the result list; a name clash is avoided with a time prefix as above.
                newFileList.Add(file.CopyTo(destinationFile));

                // Gives the percentage done after this file; with 3 files the values are 33, 66
                // and 100. An empty list never enters the loop, so the division never sees a count
                // of zero.
                int value = (ii + 1) * 100 / count;
                // Progress is reported only when the percentage changes, so with 300 files each
                // value is sent once rather than three times.
                if (lastValue != value && reportProgress != null)
                {
                    reportProgress.Invoke(value, "Dokument \"" + file.Name + "\" wird verschoben...");
                }
                lastValue = value;
            }

            if (reportProgress != null)
            {
                // After the loop, progress is reported once more with -1 and no message, even for
                // an empty list.
                reportProgress.Invoke(-1, null);
            }

            return newFileList;
        }
    }
}
