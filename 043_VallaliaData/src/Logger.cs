using System;
using System.Diagnostics;
using System.Windows.Forms;

using Vallalia.Diagnostics;

namespace Vallalia.Data
{
    /// <summary>
    /// Zentrales Logging.
    /// </summary>
    internal static class Logger
    {
        /// <summary>
        /// The log file is created when the class is first used, so a failure in its construction
        /// surfaces as a TypeInitializationException on every later call.
        /// </summary>
        private static readonly LogFile logFile = new LogFile(Vallalia.Config.Winmenue.ZentralesLaufwerk, "vallalia.connector", 30, 160);
        private static bool appLogged;

        /// <summary>
        /// Logged mit LogEntryType.Warning.
        /// </summary>
        /// <param name="format">Format wie in String.Format</param>
        /// <param name="args">Argumente wie in String.Format</param>
        /// <returns>Ob der Eintrag geschrieben wurde</returns>
        public static bool LogWarning(string format, params object[] args)
        {
            string entry;
            try
            {
                // An invalid format string or missing arguments must not break the caller, so the
                // raw format text is logged instead.
                entry = string.Format(format, args);
            }
            catch
            {
                entry = format;
            }
            // The product header is written before the first entry so that every log starts with
            // the application name and version.
            LogApp();
            Trace.TraceWarning(entry);
            // The trace listeners always get the entry, even when writing to the log file fails
            // and false is returned.
            return logFile.LogEntry(LogEntryType.Warning, entry, false);
        }

        /// <summary>
        /// Logged mit LogEntryType.Information.
        /// </summary>
        /// <param name="format">Format wie in String.Format</param>
        /// <param name="args">Argumente wie in String.Format</param>
        /// <returns>Ob der Eintrag geschrieben wurde</returns>
        public static  bool LogInfo(string format, params object[] args)
        {
            string entry;
            try
            {
                entry = string.Format(format, args);
            }
            catch
            {
                entry = format;
            }
            LogApp();
            Trace.TraceInformation(entry);
            return logFile.LogEntry(LogEntryType.Information, entry, false);
        }

        /// <summary>
        /// Logged mit LogEntryType.Error.
        /// </summary>
        /// <param name="format">Format wie in String.Format</param>
        /// <param name="args">Argumente wie in String.Format</param>
        /// <returns>Ob der Eintrag geschrieben wurde</returns>
        public static  bool LogError(string format, params object[] args)
        {
            string entry;
            try
            {
                entry = string.Format(format, args);
            }
            catch
            {
                entry = format;
            }
            LogApp();
            Trace.TraceError(entry);
            return logFile.LogEntry(LogEntryType.Error, entry, false);
        }

        /// <summary>
        /// Loggt beim ersten Aufruf die Anwendung.
        /// </summary>
        private static  void LogApp()
        {
            // First check without the lock, so that once the header is written, later calls skip
            // locking.
            if (appLogged)
                return;

            lock (logFile)
            {
                // Checked again inside the lock, because another thread may have written the
                // header while this one waited.
                if (appLogged)
                    return;
                logFile.LogInfo(Application.ProductName + " Version " + Application.ProductVersion);
                logFile.Flush();
                // The flag is set only after the header is written, so a failure in LogInfo or
                // Flush leaves it false and the next call tries again.
                appLogged = true;
            }
        }
    }
}
