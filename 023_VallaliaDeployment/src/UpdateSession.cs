using System;
using System.Diagnostics;
using System.IO.MemoryMappedFiles;
using System.Threading;

namespace Vallalia.Deployment
{
    /// <summary>
    /// The running update session on the service side: it holds the update lock, watches the
    /// client process and the keep-alive time (AppInfo.LockTimeout minutes), and holds the
    /// shared memory through which the client hands over the installation package.
    /// </summary>
    public sealed class UpdateSession : IDisposable
    {
        /// <summary>
        /// The largest installation package the shared memory takes.
        /// </summary>
        internal const long MaxPackageSize = 512L * 1024 * 1024;

        private readonly UpdateSessionInfo info;
        private DateTime lastAlive;
        private Timer keepAliveTimer;
        private bool disposed;

        private UpdateSession(UpdateSessionInfo info)
        {
            this.info = info;
            lastAlive = DateTime.UtcNow;
        }

        public Guid SessionId => info.SessionId;
        public DateTime StartTime => info.StartTime;

        public bool UpdateNeeded { get => info.UpdateNeeded; set => info.UpdateNeeded = value; }
        public bool IsTerminalServer { get => info.IsTerminalServer; set => info.IsTerminalServer = value; }
        public bool IsUserLocalAdmin { get => info.IsUserLocalAdmin; set => info.IsUserLocalAdmin = value; }

        /// <summary>
        /// When set, Dispose leaves the update lock in place for the program that takes the
        /// session over.
        /// </summary>
        public bool KeepLock { get; set; }

        public Process ClientProcess { get; set; }

        public MemoryMappedFile MemoryMappedFile { get; private set; }

        /// <summary>
        /// The name of the shared memory that the client writes the package into.
        /// </summary>
        public static string GetMemoryMappedFileName(Guid sessionId) => "AspUpdSession_" + sessionId.ToString("N");

        public bool HasClientExited
        {
            get
            {
                try
                {
                    return ClientProcess == null || ClientProcess.HasExited;
                }
                catch (Exception)
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Abandoned when the client is gone or nothing kept the session alive for
        /// AppInfo.LockTimeout minutes.
        /// </summary>
        public bool IsAbandoned => disposed || HasClientExited || DateTime.UtcNow - lastAlive > TimeSpan.FromMinutes(AppInfo.LockTimeout);

        /// <summary>
        /// Starts a new session for the client; null while another session holds a lock that is
        /// not abandoned, or when the client process does not run.
        /// </summary>
        public static UpdateSession CreateNew(int clientProcessId)
        {
            if (UpdateLock.TryRead(out _, out var lockedPid, out _, out var alive)
                && DateTime.UtcNow - alive <= TimeSpan.FromMinutes(AppInfo.LockTimeout)
                && IsRunning(lockedPid))
            {
                Trace.TraceWarning("Es besteht bereits eine Updatesperre für den Client {0}.", lockedPid);
                return null;
            }

            Process client;
            try
            {
                client = Process.GetProcessById(clientProcessId);
            }
            catch (ArgumentException)
            {
                Trace.TraceWarning("Der Client-Prozess {0} läuft nicht.", clientProcessId);
                return null;
            }

            var session = new UpdateSession(new UpdateSessionInfo
            {
                SessionId = Guid.NewGuid(),
                StartTime = DateTime.Now,
                ClientProcessId = clientProcessId
            })
            { ClientProcess = client };
            UpdateLock.Write(session.SessionId, clientProcessId, session.StartTime);
            return session;
        }

        /// <summary>
        /// Takes over the session that the update lock names, for the client that started it;
        /// null without a lock or for another client.
        /// </summary>
        public static UpdateSession Resume(int clientProcessId)
        {
            if (!UpdateLock.TryRead(out var sessionId, out var lockedPid, out var startTime, out _))
                return null;
            if (lockedPid != clientProcessId)
            {
                Trace.TraceWarning("Die Updatesperre gehört dem Client {0}, nicht {1}.", lockedPid, clientProcessId);
                return null;
            }

            Process client = null;
            try
            {
                client = Process.GetProcessById(clientProcessId);
            }
            catch (ArgumentException)
            {
                Trace.TraceWarning("Der Client-Prozess {0} läuft nicht mehr.", clientProcessId);
            }

            var session = new UpdateSession(new UpdateSessionInfo
            {
                SessionId = sessionId,
                StartTime = startTime,
                ClientProcessId = clientProcessId
            })
            { ClientProcess = client };
            UpdateLock.Touch();
            return session;
        }

        public void CreateMemoryMappedFile()
        {
            MemoryMappedFile?.Dispose();
            MemoryMappedFile = MemoryMappedFile.CreateNew(GetMemoryMappedFileName(SessionId), MaxPackageSize);
        }

        public void KeepAlive()
        {
            lastAlive = DateTime.UtcNow;
            UpdateLock.Touch();
        }

        /// <summary>
        /// Keeps the session alive every minute, e.g. for the length of an installation.
        /// </summary>
        public void StartKeepAlive()
        {
            KeepAlive();
            if (keepAliveTimer == null)
                keepAliveTimer = new Timer(_ => KeepAlive(), null, TimeSpan.FromMinutes(1), TimeSpan.FromMinutes(1));
        }

        public void EndKeepAlive()
        {
            keepAliveTimer?.Dispose();
            keepAliveTimer = null;
        }

        private static bool IsRunning(int processId)
        {
            try
            {
                using (var p = Process.GetProcessById(processId))
                    return !p.HasExited;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The session's data as it is sent to a client.
        /// </summary>
        public static implicit operator UpdateSessionInfo(UpdateSession session) =>
            session == null ? null : new UpdateSessionInfo
            {
                SessionId = session.info.SessionId,
                StartTime = session.info.StartTime,
                ClientProcessId = session.info.ClientProcessId,
                UpdateNeeded = session.info.UpdateNeeded,
                IsTerminalServer = session.info.IsTerminalServer,
                IsUserLocalAdmin = session.info.IsUserLocalAdmin
            };

        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            EndKeepAlive();
            MemoryMappedFile?.Dispose();
            MemoryMappedFile = null;
            if (!KeepLock)
                UpdateLock.Delete();
        }
    }
}
