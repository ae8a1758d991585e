/*
 * Takes an advisory lock on a file by creating fileName.lock. The lock file is held open for
 * writing with read sharing and delete-on-close, and it holds a key:value block naming the holder.
 * The constructor tries this at once. If opening or writing fails, for example while another
 * Locker keeps the file open, the existing file is read back, and its values fill the holder
 * properties that LockedText turns into a German message. Disposing the holder closes the stream,
 * which deletes the lock file.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Vallalia.Common.OsTools.Annotations;

namespace Vallalia.Common.OsTools.Io
{
    [PublicAPI]
    public class Locker : IDisposable
    {

        public const string LockFileExtension = ".lock";
        /// <summary>
        /// The caller's own values. LockedText uses them only to compare against the values read
        /// from an existing lock file.
        /// </summary>
        private readonly string _programmName;
        private readonly int _sachbearbeiterNummer;
        private readonly string _sachbearbeiter;
        private FileStream _lockStream;
        private bool _isLocked;

        /// <summary>
        /// Casts the uint to int and uses the fixed program name "vallalia".
        /// </summary>
        public Locker(string fileName, Guid productId, uint sachbearbeiterNummer, string sachbearbeiter) : this(fileName, productId, @"vallalia", (int)sachbearbeiterNummer, sachbearbeiter)
        {

        }
        public Locker(string fileName, Guid productId, string programmName, int sachbearbeiterNummer, string sachbearbeiter)
        {
            _programmName = programmName;
            _sachbearbeiterNummer = sachbearbeiterNummer;
            _sachbearbeiter = sachbearbeiter;
            LockFileName = fileName + LockFileExtension;
            FileName = fileName;
            // Runs last, because Lock needs LockFileName already set.
            Lock(productId, programmName, sachbearbeiterNummer, sachbearbeiter);
        }

        [PublicAPI]
        public string FileName { get; }

        [PublicAPI]
        public string LockFileName { get; }

        [PublicAPI]
        public bool IsLocked
        {
            // Throws once HasFailed is set, so callers check HasFailed or catch before relying on
            // this flag.
            get
            {
                if(HasFailed)
                    throw new InvalidOperationException(@"Es ist ein unerwarteter Fehler beim Anfordern der Sperre aufgetreten: " + LockFileName, FailedException);
                return _isLocked;
            }
        }

        /// <summary>
        /// Set only when the lock file could neither be created nor read back. A lock held by
        /// someone else leaves this false and _isLocked false.
        /// </summary>
        public bool HasFailed { get; private set; }

        public Exception FailedException { get; private set; }

        /// <summary>
        /// The holder properties are filled only from a foreign lock file. While this instance
        /// holds the lock they keep their default values.
        /// </summary>
        [PublicAPI]
        public Guid ProductId { get; private set; }

        [PublicAPI]
        public string ProgramName { get; private set; }

        [PublicAPI]
        public int SachbearbeiterNummer { get; private set; }

        [PublicAPI]
        public string Sachbearbeiter { get; private set; }

        [PublicAPI]
        public string MachineName { get; private set; }

        [PublicAPI]
        public string UserName { get; private set; }

        [PublicAPI]
        public string UserDomainName { get; private set; }

        [PublicAPI]
        public int ProcessId { get; private set; }

        [PublicAPI]
        public int SessionId { get; private set; }

        [PublicAPI]
        public DateTime LockedDate { get; private set; }


        /// <summary>
        /// Empty while this instance holds the lock. Otherwise it describes the holder read from
        /// the lock file. With a nonzero SachbearbeiterNummer, the text names the holder when name
        /// or number differ from this caller's and says "von Ihnen" when both match. The date
        /// appears only if it is not today, the program only if it differs, and the machine, or on
        /// the same machine the terminal session, only if it differs.
        /// </summary>
        [PublicAPI]
        public string LockedText
        {
            get
            {
                if (_isLocked)
                    return "";

                var sb = new StringBuilder();
                sb.Append("Die Sperre wurde ");
                if (SachbearbeiterNummer != 0 && (Sachbearbeiter != _sachbearbeiter || SachbearbeiterNummer != _sachbearbeiterNummer))
                    sb.Append($@"von ""{Sachbearbeiter}"" ({SachbearbeiterNummer})");
                else if (SachbearbeiterNummer != 0)
                    sb.Append($@"von Ihnen");
                
                // A lock file with an unreadable date sets DateTime.MaxValue, which is never
                // today, so the date part always appears in that case.
                if (LockedDate.Date != DateTime.Today)
                    sb.Append($@" am {LockedDate:D}");

                sb.Append($@" um {LockedDate:t}");

                if (ProgramName != _programmName)
                    sb.Append($@" mit ""{ProgramName}""");

                if (MachineName != Environment.MachineName)
                    sb.Append($@" auf ""{MachineName}""");
                else if (SessionId != Process.GetCurrentProcess().SessionId)
                    sb.Append($@" in der TS-Sitzung {SessionId}");

                sb.Append($@" ausgelöst.");
                return sb.ToString();
            }
        }

        /// <summary>
        /// Releases only a lock this instance holds. A foreign lock file is not touched.
        /// </summary>
        public void Dispose()
        {
            if(_isLocked)
                Unlock();
        }

        void Lock(Guid productId, string programName, int sbNummer, string sbName)
        {
            // A second call while the stream is open does nothing.
            if (_lockStream != null)
                return;

            try
            {
                // With FileAccess.Write and FileShare.Read, a second Locker on the same file fails
                // here while this one is open, yet it can still open the file for reading below.
                // DeleteOnClose removes the file when the stream is closed.
                _lockStream = new FileStream(LockFileName, FileMode.OpenOrCreate, FileAccess.Write, FileShare.Read, 64, FileOptions.DeleteOnClose);
                // OpenOrCreate may reuse a leftover file, so its old content is cut off first.
                _lockStream.SetLength(0);
                // This writer flushes on dispose but leaves _lockStream open, so the lock lasts
                // past this block.
                using (var writer = new OpenLeavingStreamWriter(_lockStream))
                {
                    // The LockedDate format here must match the TryParseExact pattern used when
                    // reading.
                    writer.Write($"[VallaliaLockFile]\r\nProductId:{productId}\r\nProgramName:{programName}\r\nMachineName:{Environment.MachineName}\r\nUserName:{Environment.UserName}\r\nUserDomainName:{Environment.UserDomainName}\r\nProcessId:{Process.GetCurrentProcess().Id}\r\nSessionId:{Process.GetCurrentProcess().SessionId}\r\nLockedDate:{DateTime.Now:yyyy_MM_dd_HH_mm_ss}\r\nSachbearbeiterNummer:{sbNummer}\r\nSachbearbeiter:{sbName}");
                }
                _isLocked = true;
            }
            catch
            {
                try { _lockStream?.Dispose(); } catch { }
                _lockStream = null;
            }

            if (_isLocked)
                return;

            if (!File.Exists(LockFileName))
            {
                HasFailed = true;
                FailedException = new Exception("Die Datei existiert nicht. Die Sperre konnte nicht erfolgreich angelegt werden: "+LockFileName);
                return;
            }

            try
            {
                // The holder keeps the file open for writing with delete-on-close, so this reader
                // must allow ReadWrite and Delete sharing to open it at all.
                using (var stream = new FileStream(LockFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                {
                    using (var reader = new StreamReader(stream))
                    {
                        // Keys are matched in lower case. The value is whatever follows the first
                        // colon, so a value may hold a colon itself. A
                        // repeated key makes ToDictionary throw, and that ends up as HasFailed.
                        var dic = reader.ReadToEnd()
                                        .Split('\n')
                                        .Select(l => l.Trim('\r', '\n').Trim())
                                        .Where(l => !String.IsNullOrEmpty(l))
                                        .ToDictionary(l => l.Split(':').First().ToLower(), l => l.Substring(l.IndexOf(':') + 1));
                        // The "[VallaliaLockFile]" header has no colon, so it becomes a key
                        // holding the whole line and falls through the switch like any unknown
                        // key.
                        foreach (var kv in dic)
                        {
                            switch (kv.Key)
                            {
                                case @"productid":
                                    // Values that fail to parse fall back to Guid.Empty or 0, and
                                    // a bad LockedDate falls back to DateTime.MaxValue.
                                    ProductId = Guid.TryParse(kv.Value, out var guid) ? guid : Guid.Empty;
                                    break;
                                    case @"programname":
                                    ProgramName = kv.Value;
                                    break;
                                    case @"machinename":
                                    MachineName = kv.Value;
                                    break;
                                    case @"username":
                                    UserName = kv.Value;
                                    break;
                                    case @"userdomainname":
                                    UserDomainName = kv.Value;
                                    break;
                                    case @"processid":
                                    ProcessId = int.TryParse(kv.Value, out var pid) ? pid : 0;
                                    break;
                                    case @"sessionid":
                                    SessionId = int.TryParse(kv.Value, out var sid) ? sid : 0;
                                    break;
                                    case @"lockeddate":
                                    LockedDate = DateTime.TryParseExact(kv.Value, @"yyyy_MM_dd_HH_mm_ss", null, DateTimeStyles.None, out var dat) ? dat : DateTime.MaxValue;
                                    break;
                                    case @"sachbearbeiternummer":
                                    SachbearbeiterNummer = int.TryParse(kv.Value, out var nummer) ? nummer : 0;
                                    break;
                                    case @"sachbearbeiter":
                                    Sachbearbeiter = kv.Value;
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                HasFailed = true;
                FailedException = ex;
            }

        }

        /// <summary>
        /// Overrides both Dispose(bool) and Close so that they only flush and never reach the base
        /// code that would close the wrapped stream.
        /// </summary>
        private sealed class OpenLeavingStreamWriter : StreamWriter
        {
            public OpenLeavingStreamWriter(Stream stream) : base(stream) { }

            protected override void Dispose(bool disposing)
            {
                Flush();
            }

            public override void Close()
            {
                Flush();
            }
        }

        /// <summary>
        /// Closing the stream deletes the lock file through DeleteOnClose. _isLocked is cleared
        /// before the stream is checked.
        /// </summary>
        private void Unlock()
        {
            _isLocked = false;
            if (_lockStream == null)
                return;
            _lockStream.Close();
            _lockStream.Dispose();
            _lockStream = null;
        }

    }
}
