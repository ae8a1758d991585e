using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Vallalia.Net.IO
{
    /// <summary>
    /// Lists a directory of the remote-desktop client for a directory list request.
    /// </summary>
    public static class FileSystemBrowser
    {
        /// <summary>
        /// Directories first, then files.
        /// </summary>
        public static IEnumerable<RemoteFileSystemInfo> EnumerateFileSystemEntries(Int32 requestId, String directoryName)
        {
            DirectoryInfo directory = new DirectoryInfo(directoryName);
            Trace.TraceInformation("Request {0}: Verzeichnis {1} wird gelesen.", requestId, directory.FullName);
            foreach (DirectoryInfo sub in directory.EnumerateDirectories())
            {
                yield return new RemoteFileSystemInfo(sub);
            }

            foreach (FileInfo file in directory.EnumerateFiles())
            {
                yield return new RemoteFileSystemInfo(file);
            }
        }
    }
}
