using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace Vallalia.Deployment
{
    /// <summary>
    /// The update lock: a file in the update folder that names the running update session, so the
    /// installer host (or the service after its self-update) can take the session over.
    /// Lines: session id, client process id, start time (round-trip format).
    /// </summary>
    internal static class UpdateLock
    {
        internal static string FileName => Path.Combine(AppInfo.DataDirectory, AppInfo.UpdateDirName, AppInfo.LockFileName);

        internal static void Write(Guid sessionId, int clientProcessId, DateTime startTime)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FileName));
            File.WriteAllLines(FileName, new[]
            {
                sessionId.ToString("D"),
                clientProcessId.ToString(CultureInfo.InvariantCulture),
                startTime.ToString("o", CultureInfo.InvariantCulture)
            });
        }

        /// <summary>
        /// False when there is no lock or it cannot be read.
        /// </summary>
        internal static bool TryRead(out Guid sessionId, out int clientProcessId, out DateTime startTime, out DateTime lastAlive)
        {
            sessionId = Guid.Empty;
            clientProcessId = 0;
            startTime = lastAlive = DateTime.MinValue;
            try
            {
                if (!File.Exists(FileName))
                    return false;
                var lines = File.ReadAllLines(FileName);
                lastAlive = File.GetLastWriteTimeUtc(FileName);
                return lines.Length >= 3
                    && Guid.TryParse(lines[0], out sessionId)
                    && int.TryParse(lines[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out clientProcessId)
                    && DateTime.TryParse(lines[2], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out startTime);
            }
            catch (Exception ex)
            {
                Trace.TraceWarning("Die Updatesperre {0} konnte nicht gelesen werden: {1}", FileName, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Marks the lock as alive: its last write time is the keep-alive stamp.
        /// </summary>
        internal static void Touch()
        {
            if (File.Exists(FileName))
                File.SetLastWriteTimeUtc(FileName, DateTime.UtcNow);
        }

        internal static void Delete()
        {
            try
            {
                if (File.Exists(FileName))
                    File.Delete(FileName);
            }
            catch (Exception ex)
            {
                Trace.TraceWarning("Die Updatesperre {0} konnte nicht gelöscht werden: {1}", FileName, ex.Message);
            }
        }
    }
}
