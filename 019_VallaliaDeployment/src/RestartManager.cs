/*
 * Wraps a Windows Restart Manager session to find which running processes hold given files open.
 * The constructor starts the session, RegisterFiles adds file paths to it, and GetProcesses asks
 * the native API for the affected applications and turns the running ones into BlockingProcessInfo
 * entries; Dispose ends the session. The session handle is the state these calls share, so
 * RegisterFiles must come before GetProcesses for the list to cover those files, and calls after
 * Dispose pass an invalid handle to the native API. Failures to start, register or list raise
 * Win32Exception, while a failure to end the session is only logged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Vallalia.Deployment
{
    internal sealed class RestartManager : IDisposable
    {
        /// <summary>
        /// Restart Manager exists from NT 6.0 onward, so any NT system with major version 6 or
        /// higher qualifies; the constructor throws otherwise.
        /// </summary>
        public static readonly bool IsAvailable = Environment.OSVersion.Platform == PlatformID.Win32NT &&
                                                  Environment.OSVersion.Version.Major >= 6;

        private static class NativeMethods
        {
            internal const int CCH_RM_MAX_APP_NAME = 255;  // Max length of application name
            internal const int CCH_RM_MAX_SVC_NAME = 63;   // Max length of service short name
            internal const int ERROR_SUCCESS = 0;
            internal const int ERROR_MORE_DATA = 234;
            internal const int RM_SESSION_KEY_LEN = 16;    // Length of session key
            /// <summary>
            /// The key length in characters is two per key byte: 16 * 2 = 32.
            /// </summary>
            internal const int CCH_RM_SESSION_KEY = RM_SESSION_KEY_LEN * 2;
            internal const int RM_INVALID_SESSION = -1;

            private const string LibName = "rstrtmgr.dll";

            /// <summary>
            /// Can register files, processes or services with a session; this class passes only
            /// file names, with zero counts and null arrays for the rest.
            /// </summary>
            [DllImport(LibName, CharSet = CharSet.Unicode)]
            internal static extern int RmRegisterResources(
                uint pSessionHandle,                        // Session handle returned by RmStartSession
                uint nFiles,                                // Number of files in rgsFilenames
                string[] rgsFilenames,                      // Files to register
                uint nApplications,                         // Number of applications in rgApplications
                RM_UNIQUE_PROCESS[] rgApplications,         // Applications to register
                uint nServices,                             // Number of services in rgsServiceNames
                string[] rgsServiceNames);                  // Services to register

            [DllImport(LibName, CharSet = CharSet.Unicode)]
            internal static extern int RmStartSession(
                out uint pSessionHandle,                    // Receives the session handle
                uint dwSessionFlags,                        // Reserved, must be 0
                string strSessionKey);                      // A null-terminated string that contains a session key.
                                                            // Passing an empty string implicitly creates a session key, 
                                                            // which can be retrieved using the RmGetSessionKey function.

            [DllImport(LibName)]
            internal static extern int RmEndSession(
                uint pSessionHandle);                       // Session handle returned by RmStartSession

            /// <summary>
            /// Called with a buffer of pnProcInfo entries. If the buffer is too small, it returns
            /// ERROR_MORE_DATA and pnProcInfoNeeded holds the required count; on success,
            /// pnProcInfo holds the number of entries filled.
            /// </summary>
            [DllImport(LibName)]
            internal static extern int RmGetList(
                uint dwSessionHandle,                       // Session handle returned by RmStartSession
                out uint pnProcInfoNeeded,                  // Receives the number of applications that are registered in the session 
                ref uint pnProcInfo,                        // Specifies the number of elements in the rgAffectedApps array
                                                            // which contains the number of RM_PROCESS_INFO structures that follow
                [In] [Out] RM_PROCESS_INFO[] rgAffectedApps, // Array
                out RM_REBOOT_REASON lpdwRebootReasons);    // Bitwise enumeration flags that indicate whether a reboot is required.

            #region ENUM

            /// <summary>
            /// These are flags, so one status can combine several bits, which is why GetProcesses
            /// tests RmStatusRunning with a mask rather than with equality.
            /// </summary>
            [Flags]
            internal enum RM_APP_STATUS
            {
                RmStatusUnknown = 0,
                RmStatusRunning = 0x1,
                RmStatusStopped = 0x2,                      // Not an error state
                RmStatusStoppedOther = 0x4,
                RmStatusRestarted = 0x8,
                RmStatusErrorOnStop = 0x10,
                RmStatusErrorOnRestart = 0x20,
                RmStatusShutdownMasked = 0x40,
                RmStatusRestartMasked = 0x80
            }

            internal enum RM_APP_TYPE
            {
                RmUnknownApp = 0,
                RmMainWindow = 1,                           // Has top-level window
                RmOtherWindow = 2,                          // Has window
                RmService = 3,
                RmExplorer = 4,                             // Has window
                RmConsole = 5,                              // Console application w/o window
                RmCritical = 1000                           // We cannot shutdown or restart
            }

            internal enum RM_REBOOT_REASON
            {
                RmRebootReasonNone = 0,
                RmRebootReasonPermissionDenied = 0x1,
                RmRebootReasonSessionMismatch = 0x2,
                RmRebootReasonCriticalProcess = 0x4,
                RmRebootReasonCriticalService = 0x8,
                RmRebootReasonDetectedSelf = 0x10
            }

            #endregion

            #region STRUCT

            /// <summary>
            /// Identifies a process by its PID plus its creation time, so a reused PID is not taken
            /// for the same process.
            /// </summary>
            [StructLayout(LayoutKind.Sequential)]
            internal struct RM_UNIQUE_PROCESS
            {
                public int processId;                       // Process ID (PID)
                public global::System.Runtime.InteropServices.ComTypes.FILETIME processStartTime;           // Process creation time
            }

            // http://msdn2.microsoft.com/en-us/library/aa373253.aspx
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
            internal struct RM_PROCESS_INFO
            {
                public RM_UNIQUE_PROCESS Process;           // The application
                /// <summary>
                /// Fixed-length inline character arrays; the +1 leaves room for the terminating
                /// null, giving 256 and 64 characters.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (CCH_RM_MAX_APP_NAME + 1))]
                public string strAppName;                   // Friendly name of the application
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (CCH_RM_MAX_SVC_NAME + 1))]
                public string strServiceShortName;          // Name of the service if the application is a service
                public RM_APP_TYPE ApplicationType;         // Type of application
                public RM_APP_STATUS AppStatus;             // Status of application
                public int TSSessionId;                     // Terminal Services session ID if the application is using Remote Desktop Services
                /// <summary>
                /// Marshaled as a 4-byte Win32 BOOL to match the native struct layout.
                /// </summary>
                [MarshalAs(UnmanagedType.Bool)]
                public bool bRestartable;                   // Is the application restartable?
            }

            #endregion
        }

        /// <summary>
        /// Not readonly, because Dispose replaces it with RM_INVALID_SESSION after ending the
        /// session.
        /// </summary>
        private uint handle;
        private readonly string sessionKey;
        private readonly Action<string> logInfo;
        private readonly Action<string> logWarning;

        internal RestartManager(
            Action<string> logInfo = null,
            Action<string> logWarning = null)
        {
            if (!IsAvailable)
            {
                throw new PlatformNotSupportedException("Restart Manager ist erst ab Windows Vista verfügbar.");
            }

            // A 32-character string sized for a session key, passed to RmStartSession and used in
            // log messages to identify the session.
            sessionKey = new string(' ', NativeMethods.CCH_RM_SESSION_KEY);

            // If this call fails, the constructor throws before the logging callbacks are
            // assigned, so no object exists to dispose.
            var ret = NativeMethods.RmStartSession(out handle, 0, sessionKey);
            if (ret != NativeMethods.ERROR_SUCCESS)
            {
                throw new Win32Exception(ret);
            }

            this.logInfo = logInfo;
            this.logWarning = logWarning;

            logInfo?.Invoke("Restart Manager Sitzung " + sessionKey + " gestartet.");
        }

        public void RegisterFiles(IEnumerable<string> fileNames)
        {
            if (fileNames == null)
            {
                throw new ArgumentNullException(nameof(fileNames));
            }

            // An array is used as it is; any other sequence is materialized once, so the count and
            // the contents match what the native call receives.
            var rgsFilenames = fileNames as string[] ?? fileNames.ToArray();
            var n = (uint)rgsFilenames.Length;
            // Empty input is rejected before the native call is made.
            if (n == 0)
            {
                throw new ArgumentException("Keine Dateinamen angegeben.", nameof(fileNames));
            }

            // Only files are registered; the application and service counts are zero, with null
            // arrays, and a failure code becomes a Win32Exception.
            var ret = NativeMethods.RmRegisterResources(handle, n, rgsFilenames, 0, null, 0, null);
            if (ret != NativeMethods.ERROR_SUCCESS)
            {
                throw new Win32Exception(ret);
            }

            logInfo?.Invoke($"{n} Dateien in der Restart Manager Sitzung {sessionKey} registriert.");
        }

        public List<BlockingProcessInfo> GetProcesses()
        {
            var blockingProcesses = new List<BlockingProcessInfo>();

            var pnProcInfo = 0u;
            // Starts with a zero-length buffer, so the first call either succeeds with nothing to
            // report or returns ERROR_MORE_DATA with the needed size, and the next round retries
            // with a buffer that large. Retrying covers a list that grows between calls, and the
            // loop gives up after 100 rounds. Example: the first call needs 3, and the second
            // call, with 3 slots, succeeds with pnProcInfo = 3.
            for (var count = 0; count < 100; count++)
            {
                var rgAffectedApps = new NativeMethods.RM_PROCESS_INFO[pnProcInfo]; // Array

                var ret = NativeMethods.RmGetList(handle, out var pnProcInfoNeeded, ref pnProcInfo, rgAffectedApps, out var prebootReason);
                switch (ret)
                {
                    case NativeMethods.ERROR_SUCCESS:
                        // Success with zero entries means no process is using the registered
                        // files.
                        if (pnProcInfo == 0)
                        {
                            return blockingProcesses;
                        }
                        
                        blockingProcesses.Capacity = (int)pnProcInfo;
                        foreach (var affectedApp in rgAffectedApps)
                        {
                            // Entries without the RmStatusRunning bit, such as stopped ones, are
                            // logged and skipped.
                            if ((affectedApp.AppStatus & NativeMethods.RM_APP_STATUS.RmStatusRunning) != 
                                NativeMethods.RM_APP_STATUS.RmStatusRunning)
                            {
                                logInfo?.Invoke($"Anwendung {affectedApp.Process.processId} {affectedApp.strAppName} hat den Status {affectedApp.AppStatus} und wird ignoriert.");
                                continue;
                            }
                                
                            logInfo?.Invoke($"Blockierender Prozess: {affectedApp.Process.processId} {affectedApp.strAppName}");
                            try
                            {
                                // The Process object is disposed once FromProcess has read it. A
                                // process that exited after the list was taken makes
                                // GetProcessById throw; this is logged as a warning and the entry
                                // is skipped.
                                using (var process = global::System.Diagnostics.Process.GetProcessById(affectedApp.Process.processId))
                                {
                                    blockingProcesses.Add(BlockingProcessInfo.FromProcess(process));
                                }
                            }
                            catch (Exception ex)
                            {
                                logWarning?.Invoke($"Blockierender Prozess mit der PID {affectedApp.Process.processId} wurde nicht gefunden: {ex.Message}");
                            }
                        }

                        return blockingProcesses;

                    case NativeMethods.ERROR_MORE_DATA:
                        // Sets the buffer to the reported size and loops again.
                        pnProcInfo = pnProcInfoNeeded;
                        break;

                    default:
                        // Any other return code ends the loop with a Win32Exception.
                        throw new Win32Exception(ret);
                }
            }

            // Reached only after 100 rounds of ERROR_MORE_DATA; the list is still empty here,
            // since entries are added only in the success branch, which returns.
            logWarning?.Invoke("Die Liste der blockierenden Prozesse konnte auch in 100 Schritte nicht ermittelt werden.");
            return blockingProcesses;
        }

        public void Dispose()
        {
            // RM_INVALID_SESSION marks a session already ended, so repeated Dispose calls do nothing.
            if (handle == unchecked((uint)NativeMethods.RM_INVALID_SESSION))
            {
                return;
            }

            var ret = NativeMethods.RmEndSession(handle);
            // The handle is invalidated even when RmEndSession fails, so a later Dispose does not
            // try again; the failure is only logged below.
            handle = unchecked((uint)NativeMethods.RM_INVALID_SESSION);
            if (ret == NativeMethods.ERROR_SUCCESS)
            {
                logInfo?.Invoke("Restart Manager Sitzung " + sessionKey + " beendet.");
            }
            else
            {
                logWarning?.Invoke("Restart Manager Sitzung " + sessionKey + " konnte nicht beendet werden: " + new Win32Exception(ret).Message);
            }
        }
    }
}
