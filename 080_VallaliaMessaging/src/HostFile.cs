/*
 * Each process announces itself by creating a file in a Hosts folder under the data directory. The
 * file is named IP_port.processId and holds the machine name, user name and process name, and it
 * is deleted when its stream closes. A FileSystemWatcher on that folder marks the host list stale
 * and notifies the Broadcaster whenever files appear or vanish, and Others rereads the folder
 * lazily on its next enumeration. A background worker deletes files whose names do not parse or
 * that no live process holds open. Suspend drops the file and watcher, and Resume recreates them
 * under a new URL.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;

using Vallalia.Common;
using Vallalia.Security.Diagnostics;


namespace Vallalia.Messaging
{
    [Serializable]
    public sealed class HostFile : IDisposable
    {
        /// <summary>
        /// Name of the subfolder under the data directory that holds one file per registered
        /// process.
        /// </summary>
        const string HostsDirName = "Hosts";
        readonly string directoryName;
        /// <summary>
        /// Serialized, unlike ipaddress, which OnDeserialized rebuilds from fileName.
        /// </summary>
        int port;
        [NonSerialized]
        IPAddress ipaddress;
        /// <summary>
        /// Full path of this process's host file; set to null by DisposeFile once the file is
        /// closed and deleted.
        /// </summary>
        string fileName;
        DateTime creationTime;
        [NonSerialized]
        FileSystemWatcher fswatcher;
        [NonSerialized]
        FileStream fileStream;
        [NonSerialized]
        bool fschanged;
        [NonSerialized]
        List<HostFile> others;
        [NonSerialized]
        Broadcaster broadcaster;

        /// <summary>
        /// Registers the current process: it derives the file path from the URL, records identity,
        /// writes the file and starts watching the folder.
        /// </summary>
        internal HostFile(string dataDir, string url, Broadcaster broadcaster)
        {
            if (String.IsNullOrEmpty(dataDir))
            {
                throw new ArgumentException("Kein Datenverzeichnis angegeben.", "dataDir");
            }
            if (string.IsNullOrEmpty(url))
            {
                throw new ArgumentException("Keine URL angegeben.", "url");
            }
            if (broadcaster == null)
            {
                throw new ArgumentNullException("broadcaster");
            }

            this.broadcaster = broadcaster;

            Uri uri;
            // Throws NotSupportedException unless the URL host is an IPv4 literal, so
            // IPAddress.Parse below cannot fail on a host name.
            this.fileName = GetFileName(dataDir, url, out uri);
            this.ipaddress = IPAddress.Parse(uri.Host);
            this.directoryName = Path.GetDirectoryName(this.fileName);
            this.Url = url;
            this.MachineName = Environment.MachineName;
            this.UserName = Environment.UserName;
            this.port = uri.Port;

            // Identity properties must be set before CreateFile, because CreateFile writes
            // MachineName, UserName and Name into the file.
            using (Process process = Process.GetCurrentProcess())
            {
                this.Name = process.ProcessName;
                this.ProcessId = process.Id;
            }

            this.CreateFile();
            this.CreateFSWatcher();
            // Cleanup runs off-thread so that construction does not wait for its two-second delay
            // or the lock.
            ThreadPool.QueueUserWorkItem(new WaitCallback(CleanUpWorker), this.directoryName);
        }

        /// <summary>
        /// Used by FromFile for other processes' files; it opens no stream, starts no watcher and
        /// has no broadcaster, so disposing such an instance has no effect.
        /// </summary>
        private HostFile(string fileName, IPAddress ip, int port)
        {
            this.fileName = fileName;
            this.directoryName = Path.GetDirectoryName(fileName);
            this.ipaddress = ip;
            this.port = port;
        }

        public string FileName
        {
            get { return this.fileName; }
        }

        public DateTime CreationTime
        {
            get { return this.creationTime; }
        }

        public IPAddress IPAddress
        {
            get { return this.ipaddress; }
        }

        public int Port
        {
            get { return this.port; }
        }

        public string Url
        {
            get;
            private set;
        }

        public string MachineName
        {
            get;
            private set;
        }

        public string UserName
        {
            get;
            private set;
        }

        public string Name
        {
            get;
            private set;
        }

        public int ProcessId
        {
            get;
            private set;
        }

        public override string ToString()
        {
            return this.UserName + "@" + this.MachineName + " " + this.Url;
        }

        /// <summary>
        /// Being an iterator, the reload check runs when enumeration starts, not when the property
        /// is read, so each foreach sees the latest state.
        /// </summary>
        internal IEnumerable<HostFile> Others
        {
            get
            {
                if (this.fschanged)
                {
                    this.LoadHosts();
                }
                if (this.others != null)
                {
                    foreach (var x in this.others)
                    {
                        yield return x;
                    }
                }
            }
        }

        /// <summary>
        /// Lists all valid registrations, including this process's own, and deletes files that fail
        /// to parse or read. Because this is an iterator, the argument checks throw only when
        /// enumeration begins.
        /// </summary>
        public static IEnumerable<HostFile> GetHosts(string dataDir)
        {
            if (string.IsNullOrEmpty(dataDir))
            {
                throw new ArgumentException("Kein Datenverzeichnis angegeben.", "dataDir");
            }
            // Only a directory path ending in the fixed backslash-separated suffix is accepted as
            // the central data directory.
            if (!dataDir.EndsWith("\\winhmd\\daten"))
            {
                throw new ArgumentException("Das Verzeichnis " + dataDir + " kann kein zentrales Datenverzeichnis sein.", "dataDir");
            }

            var dir = new DirectoryInfo(Path.Combine(dataDir, HostsDirName));
            // A missing Hosts folder means no registrations, so an empty sequence is returned
            // rather than an error.
            if (!dir.Exists)
            {
                yield break;
            }

            foreach (var file in dir.EnumerateFiles("*", SearchOption.TopDirectoryOnly))
            {
                var host = HostFile.FromFile(file.FullName);
                if (host == null)
                {
                    try
                    {
                        file.Delete();
                    }
                    catch (Exception e)
                    {
                        Tracer.TraceWarning("Ungültige Client-Datei {0} konnte nicht gelöscht werden: {1}", file.FullName, e.Message);
                    }
                    continue;
                }

                yield return host;
            }
        }

        /// <summary>
        /// Rebuilds the list of other hosts from the folder, skipping this process's own file by a
        /// case-insensitive path compare and deleting any invalid file it meets.
        /// </summary>
        void LoadHosts()
        {
            if (this.others != null)
            {
                this.others.Clear();
            }

            var sw = Stopwatch.StartNew();
            // Reset before the scan; an event arriving during the scan sets it again and
            // forces one more reload.
            this.fschanged = false;
            var files = Directory.GetFiles(this.directoryName, "*", SearchOption.TopDirectoryOnly);
            foreach (var f in files)
            {
                // Eigene Datei ist da dabei
                if (string.Equals(f, this.fileName, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                var host = FromFile(f);
                if (host == null)
                {
                    try
                    {
                        File.Delete(f);
                    }
                    catch (Exception e)
                    {
                        Tracer.TraceWarning("Ungültige Client-Datei {0} konnte nicht gelöscht werden: {1}", f, e.Message);
                    }
                    continue;
                }
                if (this.others == null)
                {
                    // Capacity is the full file count, which includes this process's own file, so
                    // the list never has to grow during the scan.
                    this.others = new List<HostFile>(files.Length);
                }
                this.others.Add(host);
            }
            Trace.TraceInformation("Hosts eingelesen in {0} ms.", sw.ElapsedMilliseconds);
        }

        /// <summary>
        /// Counts files whose names parse, without reading their content or checking whether the
        /// owner is still alive. Directory.GetFiles throws if the Hosts folder does not exist.
        /// </summary>
        public static int GetHostCount(string laufwerk)
        {
            string dataDir = VallaliaCfg.GetDataDir(laufwerk);

            string[] hostFiles = Directory.GetFiles(Path.Combine(dataDir, HostsDirName), "*", SearchOption.TopDirectoryOnly);

            int retVal = 0;
            foreach (string hostFile in hostFiles)
            {
                int pid;
                IPAddress ip;
                int port;

                if (ParseFileName(hostFile, out pid, out ip, out port))
                {
                    retVal += 1;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Builds a host from another process's file, or returns null when the name does not parse,
        /// the file is empty or has fewer than three lines, or reading throws.
        /// </summary>
        static HostFile FromFile(string path)
        {
            int pid;
            IPAddress ip;
            int port;

            if (!ParseFileName(path, out pid, out ip, out port))
            {
                return null;
            }

            var host = new HostFile(path, ip, port);
            // The URL is rebuilt from the name with a tcp scheme, so it can differ from the URL
            // that the owner registered with.
            host.Url = "tcp://" + ip + ":" + port;
            host.ProcessId = pid;

            try
            {
                byte[] bytes;
                // Sharing ReadWrite and Delete lets the open succeed while the owning process
                // still holds the file for writing with delete-on-close.
                using (var file = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                {
                    bytes = new byte[file.Length];
                    file.Read(bytes, 0, bytes.Length);
                }
                var content = Encoding.Default.GetString(bytes);
                if (string.IsNullOrEmpty(content))
                {
                    Tracer.TraceWarning("Client-Datei {0} ist leer.", path);
                    return null;
                }
                host.creationTime = File.GetCreationTime(path);
                // Empty lines are dropped, so CRLF pairs do not create blanks. Lines beyond the
                // third are ignored.
                string[] lines = content.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                if (lines.Length >= 3)
                {
                    host.MachineName = lines[0];
                    host.UserName = lines[1];
                    host.Name = lines[2];
                    return host;
                }
                else
                {
                    Tracer.TraceWarning("Inhalt der Client-Datei {0} ist ungültig.", path);
                }
            }
            catch (Exception e)
            {
                Tracer.TraceWarning("Aus der Client-Datei {0} kann nicht gelesen werden:\r\n{1}", path, e.Message);
            }
            return null;
        }


        static bool ParseFileName(string path, out int pid, out IPAddress ip, out int port)
        {
            pid = 0;
            ip = null;
            port = 0;

            string pidstr = Path.GetExtension(path);
            if (string.IsNullOrEmpty(pidstr) || !int.TryParse(pidstr.Substring(1), out pid))
            {
                return false;
            }

            string name = Path.GetFileNameWithoutExtension(path);
            int pos = name.LastIndexOf('_');
            // Rejects a name with no underscore (-1) and one starting with an underscore (0),
            // either of which would leave an empty IP part.
            if (pos < 1)
            {
                return false;
            }
            string ipaddrstr = name.Substring(0, pos);
            string portstr = name.Substring(pos + 1);
            if (string.IsNullOrEmpty(ipaddrstr) || string.IsNullOrEmpty(portstr))
            {
                return false;
            }
            if (!int.TryParse(portstr, out port) || port < 1)
            {
                return false;
            }
            if (!IPAddress.TryParse(ipaddrstr, out ip))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Pausiert das <see cref="BroadcastServerChannel"/>.
        /// </summary>
        internal void Suspend()
        {
            this.DisposeFSWatcher();
            this.DisposeFile();
        }

        /// <summary>
        /// Setzt das <see cref="BroadcastServerChannel"/> fort.
        /// </summary>
        /// <param name="url">Die neue URL für das Broadcast-Objekt.</param>
        internal void Resume(string url)
        {
            // Safe to call without a prior Suspend, because both dispose helpers check for null
            // first.
            this.DisposeFSWatcher();
            this.DisposeFile();

            Uri remoteUri;
            // The parent of the Hosts folder is the original data directory, which GetFileName
            // expects.
            this.fileName = GetFileName(Directory.GetParent(this.directoryName).FullName, url, out remoteUri);
            this.ipaddress = IPAddress.Parse(remoteUri.Host);
            this.port = remoteUri.Port;
            this.Url = url;
            Tracer.TraceInformation("Resuming from Suspend Mode. New file name: {0}", fileName);

            this.CreateFile();
            this.CreateFSWatcher();
        }

        void CreateFile()
        {
            // The stream stays open for the life of the registration. Sharing only Read makes
            // other processes' read-write opens fail, which CleanUpWorker treats as proof that the
            // owner is alive, and DeleteOnClose removes the file when the stream closes.
            this.fileStream = new FileStream(this.fileName, FileMode.Create, FileAccess.ReadWrite, 
                FileShare.Read, 1024, FileOptions.DeleteOnClose);
            string content = this.MachineName + Environment.NewLine + this.UserName + Environment.NewLine + this.Name;
            byte[] bytes = Encoding.Default.GetBytes(content);
            this.fileStream.Write(bytes, 0, bytes.Length);
            this.fileStream.Flush();
            this.creationTime = DateTime.Now;
            Tracer.TraceInformation("Host-Datei {0} erstellt.", this.fileName);
        }

        void CreateFSWatcher()
        {
            // Replacing any old watcher first lets the error handler call this again without
            // leaking the previous instance.
            DisposeFSWatcher();

            // beobachtet das Verzeichnis mit allen Client-Dateien
            this.fswatcher = new System.IO.FileSystemWatcher(this.directoryName);
            this.fswatcher.Created += new FileSystemEventHandler(this.OnFileSystemEvent);
            this.fswatcher.Deleted += new FileSystemEventHandler(this.OnFileSystemEvent);
            this.fswatcher.Error += new ErrorEventHandler(OnFileSystemWatcherError);
            this.fswatcher.EnableRaisingEvents = true;
            // Forces a full reload on the next enumeration of Others, since events before the
            // watcher existed were not seen.
            this.fschanged = true;
        }

        void DisposeFSWatcher()
        {
            if (this.fswatcher != null)
            {
                this.fswatcher.Dispose();
                this.fswatcher = null;
            }
        }

        /// <summary>
        /// Closing the stream deletes the file through DeleteOnClose.
        /// </summary>
        void DisposeFile()
        {
            if (this.fileStream != null)
            {
                this.fileStream.Dispose();
                this.fileStream = null;
                Tracer.TraceInformation("Host-Datei {0} gelöscht.", this.fileName);
                this.fileName = null;
            }
        }

        static string GetFileName(string dataDir, string url, out Uri uri)
        {
            uri = new Uri(url, UriKind.Absolute);
            if (uri.HostNameType != UriHostNameType.IPv4)
            {
                throw new NotSupportedException("HostNameType " + uri.HostNameType.ToString() + " wird nicht unterstüzt. Im Moment wird ausschließlich "
                    + UriHostNameType.IPv4.ToString() + " unterstüzt.");
            }
            string hostpath = Path.Combine(dataDir, HostsDirName);
            Directory.CreateDirectory(hostpath);
            string filename = uri.Host + "_" + uri.Port + "." + NativeMethods.GetCurrentProcessId();
            return Path.Combine(hostpath, filename);
        }

        /// <summary>
        /// Only Created and Deleted are subscribed, so changes to a file's content do not trigger a
        /// reload.
        /// </summary>
        void OnFileSystemEvent(object sender, FileSystemEventArgs e)
        {
            Tracer.TraceInformation("FS-Event: {0} {1}", e.Name, e.ChangeType);

            this.fschanged = true;
            if (this.broadcaster != null)
            {
                this.broadcaster.OnHostsChanged();
            }
        }

        /// <summary>
        /// After a watcher error, events may have been missed, so the list is marked stale and the
        /// watcher is rebuilt from scratch.
        /// </summary>
        void OnFileSystemWatcherError(object sender, ErrorEventArgs e)
        {
            Tracer.TraceWarning("FileSytemWatcher Error: {0}", e.GetException());
            this.fschanged = true;
            if (this.broadcaster != null)
            {
                this.broadcaster.OnHostsChanged();
            }
            Tracer.TraceWarning("FileSystemWatcher wird neu initialisiert.");
            this.CreateFSWatcher();
        }

        /// <summary>
        /// ipaddress is not serialized, so it is recovered from the file name. The parsed pid and
        /// port are discarded because port was serialized.
        /// </summary>
        [OnDeserialized]
        void OnDeserialized(StreamingContext context)
        {
            int pid;
            int port;
            ParseFileName(fileName, out pid, out ipaddress, out port);
        }

        #region IDisposable Members

        /// <summary>
        /// Implemented explicitly, so callers must cast to IDisposable. Disposing deletes the
        /// registration file.
        /// </summary>
        void IDisposable.Dispose()
        {
            this.DisposeFSWatcher();
            this.DisposeFile();
            this.broadcaster = null;
        }
        #endregion

        /// <summary>
        /// Removes host files left behind by processes that ended without closing their stream.
        /// Only one process runs this at a time, through an exclusive lock on the drive root, and
        /// any other caller returns at once.
        /// </summary>
        static void CleanUpWorker(object state)
        {
            string directoryName = (string)state;
            Thread.Sleep(2000); // Syncronisation mit den anderen Prozessen verzögern

            try
            {
                WMLock lck;
                WMLock otherLock;
                using (lck = WMLock.CreateExclusive(Path.GetPathRoot(directoryName), "hostcleanup", "Messaging Server", Environment.UserName, out otherLock))
                {
                    if (lck == null) // ein anderer Prozess hat die Datei-Exclusive-Lock im Moment
                    {
                        return;
                    }

                    var sw = Stopwatch.StartNew();

                    string[] hostFiles = Directory.GetFiles(directoryName, "*", SearchOption.TopDirectoryOnly);
                    int danglingCount = 0;
                    foreach (string hostFile in hostFiles)
                    {
                        bool isDangling = false;
                        int pid;
                        IPAddress ip;
                        int port;
                        // Files whose names do not parse are removed without being opened.
                        if (!ParseFileName(hostFile, out pid, out ip, out port))
                        {
                            isDangling = true;
                        }
                        if (!isDangling)
                        {
                            try
                            {
                                // The open succeeds only if no process still holds the file with
                                // its read-only sharing, so success marks it orphaned. A failing
                                // open means it is alive, and the catch leaves it in place.
                                using (File.Open(hostFile, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite | FileShare.Delete))
                                {
                                    isDangling = true;
                                }
                            }
                            catch
                            { }
                        }
                        if (isDangling)
                        {
                            danglingCount += 1;
                            if (Vallalia.IO.Path.TryDeleteFile(hostFile, false))
                            {
                                Tracer.TraceWarning("Verwaiste Host-Datei {0} gelöscht.", hostFile);
                            }
                            else
                            {
                                Tracer.TraceWarning("Verwaiste Host-Datei {0} konnte nicht gelöscht werden.", hostFile);
                            }
                        }
                    }

                    Trace.TraceInformation("Die Suche nach verwaisten Host-Dateien beendet in {0} ms. Verwaiste Host-Dateien: {1}", sw.ElapsedMilliseconds, danglingCount);
                }
            }
            catch (Exception e)
            {
                Tracer.TraceError("Fehler beim Aufräumen der Host-Dateien: {0}", e);
            }
        }
    }
}
