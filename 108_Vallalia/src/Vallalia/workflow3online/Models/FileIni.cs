/*
 * Stores typed values in a Windows INI file through the kernel32 profile-string calls. Values are
 * turned into invariant strings with TypeDescriptor converters and back, and collections become
 * semicolon-joined item strings. Read and Write may first route through Locked, which takes a
 * cross-process lock by opening a sibling ".lock" file with no sharing, retrying with short random
 * sleeps until a timeout. Locked then calls Read or Write again; _lockCount is now above zero
 * under the reentrant _lockLock monitor, so that inner call does the file access directly. Dispose
 * hands the lock file path to Vallalia.IO.Path.TryDeleteFile.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Microsoft.Win32.SafeHandles;

namespace vallalia.workflow3online.Models
{
    public sealed class FileIni : IDisposable
    {
        /// <summary>
        /// Bounds for Rnd.Next in the retry loop; the upper bound is exclusive, so each wait
        /// between lock attempts is 0 or 1 millisecond.
        /// </summary>
        private const int TimeoutLower = 0;
        private const int TimeoutUpper = 2;

        /// <summary>
        /// Seeded from the low 32 bits of the current ticks; static, so every instance draws from
        /// this one object.
        /// </summary>
        private static readonly Random Rnd = new Random((int)(DateTime.Now.Ticks & 0xffffffff));

        /// <summary>
        /// When set, Read goes through the lock file unless this instance already holds it; the
        /// public constructor leaves it off by default.
        /// </summary>
        private readonly bool _autoReadLock;

        /// <summary>
        /// Same switch for Write; on by default in the public constructor.
        /// </summary>
        private readonly bool _autoWriteLock;
        private readonly string _iniFileName;
        /// <summary>
        /// The INI path with ".lock" appended, e.g. settings.ini gives settings.ini.lock next to
        /// it.
        /// </summary>
        private readonly string _lockFilePath;

        /// <summary>
        /// Monitor guarding _lockCount and all file access of this instance; C# monitors are
        /// reentrant, so Read and Write can call Locked, which locks it again on the same thread.
        /// </summary>
        private readonly object _lockLock = new object();
        /// <summary>
        /// Depth of lock-file ownership; above zero means the lock file is already held, so nested
        /// calls run their action without reopening it.
        /// </summary>
        private int _lockCount;

        /// <summary>
        /// Chains to the private constructor to store the lock flags first, then checks the name;
        /// an empty or relative path throws ArgumentException before the file fields are set.
        /// </summary>
        public FileIni(string fullName, bool autoWriteLock = true, bool autoReadLock = false) : this(autoWriteLock,
            autoReadLock)
        {
            if (string.IsNullOrEmpty(fullName))
            {
                throw new ArgumentException("Kein Dateiname angegeben.");
            }

            if (!Path.IsPathRooted(fullName))
            {
                throw new ArgumentException("Kein vollständiger Pfad angegeben.");
            }

            _iniFileName = fullName;
            _lockFilePath = _iniFileName + ".lock";
        }

        private FileIni(bool autoWriteLock, bool autoReadLock)
        {
            _autoWriteLock = autoWriteLock;
            _autoReadLock = autoReadLock;
        }

        /// <summary>
        /// Only the lock file is touched; the INI file itself is left in place.
        /// </summary>
        public void Dispose()
        {
            Vallalia.IO.Path.TryDeleteFile(_lockFilePath);
        }


        /// <summary>
        /// For any ICollection each item uses the converter of its own runtime type and items are
        /// joined with ';', a null item leaving an empty slot: 1, null, 3 gives "1;;3" and an empty
        /// collection gives "". A string is not an ICollection, so it and all other values use the
        /// converter for the static type T.
        /// </summary>
        private static string ConvertToString<T>(T value)
        {
            if (value is System.Collections.ICollection collection)
            {
                var sb = new StringBuilder();
                foreach (var item in collection)
                {
                    if (item != null)
                    {
                        var cnv = TypeDescriptor.GetConverter(item.GetType());
                        sb.Append(cnv.ConvertToInvariantString(item) + ";");
                    }
                    else
                    {
                        sb.Append(";");
                    }
                }

                var result = sb.ToString();
                // Drops the separator the loop adds after the last item; an empty collection
                // leaves nothing to drop.
                return string.IsNullOrEmpty(result) ? result : result.Substring(0, result.Length - 1);
            }
            else
            {
                var cnv = TypeDescriptor.GetConverter(typeof(T));
                return cnv.ConvertToInvariantString(value);
            }
        }


        /// <summary>
        /// Throws NotSupportedException when T's converter cannot parse strings;
        /// ConvertFromString&lt;T&gt;(s, out) fetches the converter before looking at s, so this
        /// happens even for an empty string.
        /// </summary>
        private static TypeConverter GetConverter<T>()
        {
            var c = TypeDescriptor.GetConverter(typeof(T));
            if (!c.CanConvertFrom(typeof(string)))
            {
                throw new NotSupportedException(string.Format(
                    "Der TypeConverter {0} von {1} kann nicht von String konvertieren.", c.GetType(), typeof(T)));
            }

            return c;
        }

        private static bool ConvertFromString<T>(string s, out T value)
        {
            return ConvertFromString(s, GetConverter<T>(), out value);
        }

        /// <summary>
        /// A null or empty string counts as success and yields default(T), not the caller's
        /// default; only a converter exception returns false, which Read turns into defaultValue
        /// and ReadList into a skipped item.
        /// </summary>
        private static bool ConvertFromString<T>(string s, TypeConverter cnv, out T value)
        {
            if (string.IsNullOrEmpty(s))
            {
                value = default;
                return true;
            }

            try
            {
                value = (T)cnv.ConvertFromInvariantString(s);
                return true;
            }
            catch (Exception)
            {
                value = default;
                return false;
            }
        }

        /// <summary>
        /// Returns defaultValue when the file is missing, the text cannot be converted, or the read
        /// throws (the error is traced). The lock re-entry below sits outside the try, so a
        /// TimeoutException or IOException from Locked reaches the caller.
        /// </summary>
        public T Read<T>(string section, string key, T defaultValue)
        {
            lock (_lockLock)
            {
                // Re-enters Read through the Func overload of Locked, which waits up to 10
                // seconds; inside, _lockCount is 1, so this branch is skipped.
                if (_autoReadLock && _lockCount == 0)
                {
                    return Locked(this, o => o.Read(section, key, defaultValue));
                }

                try
                {
                    // Checked before the native call so a missing file returns defaultValue itself
                    // rather than its string round trip.
                    if (!File.Exists(_iniFileName))
                    {
                        return defaultValue;
                    }

                    uint length;
                    // Doubled before the first call, so the first buffer holds 256 characters.
                    var bufferSize = (uint)128;
                    StringBuilder sb;
                    // Passed as lpDefault, so an absent key returns this text and is converted
                    // back like a stored value.
                    var def = ConvertToString(defaultValue);
                    // The native call returns nSize - 1 when it had to cut the value, so length +
                    // 1 >= bufferSize means retry with a bigger buffer: a 300-character value
                    // gives 255 with 256, then 300 with 512 and the loop stops. Once the buffer
                    // reaches 65536 the loop ends and a longer value stays cut.
                    do
                    {
                        bufferSize *= 2;
                        sb = new StringBuilder(Convert.ToInt32(bufferSize));
                        length = NativeMethods.GetPrivateProfileString(section, key, def, sb, bufferSize, _iniFileName);
                    } while (length + 1 >= bufferSize && bufferSize < 65536);

                    // An empty result yields default(T) here; only a failed conversion falls back
                    // to defaultValue.
                    return ConvertFromString<T>(sb.ToString(), out var value) ? value : defaultValue;
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.TraceError("IniConfig:Read failed: " + ex.Message);
                    return defaultValue;
                }
            }
        }

        /// <summary>
        /// Errors from the native write are traced and swallowed, but the lock re-entry sits
        /// outside the try, so TimeoutException or IOException from Locked reaches the caller.
        /// </summary>
        public void Write<T>(string section, string key, T value)
        {
            lock (_lockLock)
            {
                // Re-enters Write through the Action overload of Locked, which waits up to 5
                // seconds.
                if (_autoWriteLock && _lockCount == 0)
                {
                    Locked(this, o => o.Write(section, key, value));
                    return;
                }

                try
                {
                    NativeMethods.WritePrivateProfileString(section, key, ConvertToString(value), _iniFileName);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.TraceError("IniConfig:Write failed: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Action overload used by Write; waits up to 5 seconds for the lock file.
        /// </summary>
        private void Locked<TS>(TS obj, Action<TS> action)
        {
            Locked(obj, action, TimeSpan.FromMilliseconds(5000));
        }

        /// <summary>
        /// A nested call on the same instance runs action at once. Otherwise it keeps trying to
        /// create the lock file exclusively: sharing-violation and access-denied errors mean
        /// another holder and are retried after a 0 or 1 ms sleep, any other Win32 error becomes an
        /// IOException, and passing the timeout throws TimeoutException.
        /// </summary>
        private void Locked<TS>(TS obj, Action<TS> action, TimeSpan timeout)
        {
            lock (_lockLock)
            {
                if (_lockCount > 0)
                {
                    action(obj);
                    return;
                }

                // Incremented before the first attempt so action, which calls back into Read or
                // Write, sees the lock as held; the finally block restores the count on every exit
                // path.
                var start = DateTime.Now;
                _lockCount++;
                try
                {
                    while (true)
                    {
                        // Share mode None makes the open fail while any other handle to the lock
                        // file is open, which gives mutual exclusion across processes;
                        // CreateAlways creates the file when it is absent.
                        var hFile = NativeMethods.CreateFile(_lockFilePath, NativeMethods.FileAccess.GenericWrite,
                            NativeMethods.FileShare.None, IntPtr.Zero,
                            NativeMethods.CreationDisposition.CreateAlways, NativeMethods.FileAttributes.Normal,
                            IntPtr.Zero);
                        if (!hFile.IsInvalid)
                        {
                            action(obj);
                            // Closed before deleting, since the file was opened without delete
                            // sharing.
                            hFile.Close();
                            Vallalia.IO.Path.TryDeleteFile(_lockFilePath);
                            return;
                        }

                        var error = Marshal.GetLastWin32Error();
                        // Read straight after CreateFile so no other call replaces the last Win32
                        // error; only codes 5 and 32 are waited on.
                        if (error != NativeMethods.ErrorSharingViolation && error != NativeMethods.ErrorAccessDenied)
                        {
                            throw new IOException(new Win32Exception(error).Message, error);
                        }

                        // Wall-clock time since the first attempt; the check follows an attempt,
                        // so at least one try is made even with a zero timeout.
                        if (DateTime.Now - start > timeout)
                        {
                            throw new TimeoutException();
                        }

                        int delay;
                        // Rnd is static while _lockLock belongs to one instance, so two instances
                        // can reach this point together, and Random is not thread-safe.
                        lock (Rnd)
                        {
                            delay = Rnd.Next(TimeoutLower, TimeoutUpper);
                        }

                        Thread.Sleep(delay);
                    }
                }
                finally
                {
                    _lockCount--;
                }
            }
        }

        /// <summary>
        /// Func overload used by Read; waits up to 10 seconds and returns the action's result.
        /// </summary>
        private T Locked<TS, T>(TS obj, Func<TS, T> action)
        {
            return Locked(obj, action, TimeSpan.FromMilliseconds(10000));
        }

        /// <summary>
        /// Same acquisition loop as the Action version, but hands back the value action produced.
        /// </summary>
        private T Locked<TS, T>(TS obj, Func<TS, T> action, TimeSpan timeout)
        {
            lock (_lockLock)
            {
                if (_lockCount > 0)
                {
                    return action(obj);
                }

                var start = DateTime.Now;
                _lockCount++;
                try
                {
                    while (true)
                    {
                        var hFile = NativeMethods.CreateFile(_lockFilePath, NativeMethods.FileAccess.GenericWrite,
                            NativeMethods.FileShare.None, IntPtr.Zero,
                            NativeMethods.CreationDisposition.CreateAlways, NativeMethods.FileAttributes.Normal,
                            IntPtr.Zero);
                        if (!hFile.IsInvalid)
                        {
                            // The result is taken while the handle is still open, so the read
                            // happens under the lock.
                            T value = action(obj);
                            hFile.Close();
                            Vallalia.IO.Path.TryDeleteFile(_lockFilePath);
                            return value;
                        }

                        var error = Marshal.GetLastWin32Error();
                        if (error != NativeMethods.ErrorSharingViolation && error != NativeMethods.ErrorAccessDenied)
                        {
                            throw new IOException(new Win32Exception(error).Message, error);
                        }

                        if (DateTime.Now - start > timeout)
                        {
                            throw new TimeoutException();
                        }

                        int delay;
                        lock (Rnd)
                        {
                            delay = Rnd.Next(TimeoutLower, TimeoutUpper);
                        }

                        Thread.Sleep(delay);
                    }
                }
                finally
                {
                    _lockCount--;
                }
            }
        }

        /// <summary>
        /// A missing file, key or empty value reads back as null and returns defaultValue. Each
        /// piece is converted on its own: empty pieces become default(T) and pieces that fail to
        /// convert are left out, so "1;;x;3" as int gives 1, 0, 3.
        /// </summary>
        public List<T> ReadList<T>(string section, string key, List<T> defaultValue)
        {
            var a = Read(section, key, (string)null);
            if (a == null)
            {
                return defaultValue;
            }

            var list = new List<T>();
            var items = a.Split(';');
            if (items.Length == 0)
            {
                return list;
            }

            foreach (var s in items)
            {
                if (ConvertFromString(s, out T value))
                {
                    list.Add(value);
                }
            }

            return list;
        }

        /// <summary>
        /// Goes through Write, so the same lock rules apply. A null list writes "", the same as an
        /// empty list, and ReadList reads "" back as defaultValue.
        /// </summary>
        public void WriteList<T>(string section, string key, List<T> values)
        {
            if (values == null)
            {
                Write(section, key, "");
                return;
            }

            var sb = new StringBuilder();
            for (var i = 0; i < values.Count; i++)
            {
                // The separator goes before every item but the first, so no trailing ';' needs
                // trimming.
                sb.Append((i > 0 ? ";" : "") + ConvertToString(values[i]));
            }

            Write(section, key, sb.ToString());
        }

        /// <summary>
        /// kernel32 P/Invoke declarations with the Win32 constants and flag values they take, each
        /// enum member carrying the Win32 numeric value.
        /// </summary>
        public static class NativeMethods
        {
            /// <summary>
            /// Win32 error codes that Locked treats as a busy lock file and retries.
            /// </summary>
            public const int ErrorAccessDenied = 5;
            public const int ErrorSharingViolation = 32;

            /// <summary>
            /// Returns the number of characters copied without the terminator; a value too long for
            /// nSize is cut and nSize - 1 is returned, which Read's buffer loop depends on.
            /// </summary>
            [DllImport("kernel32.dll", EntryPoint = "GetPrivateProfileStringW", CharSet = CharSet.Unicode,
                SetLastError = true)]
            internal static extern uint GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault,
                StringBuilder lpReturnedString, uint nSize, string lpFileName);

            [DllImport("kernel32.dll", EntryPoint = "WritePrivateProfileStringW", CharSet = CharSet.Unicode,
                SetLastError = true)]
            internal static extern bool
                WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFileName);

            /// <summary>
            /// Returns an invalid SafeFileHandle on failure; SetLastError lets
            /// Marshal.GetLastWin32Error read the reason afterwards.
            /// </summary>
            [DllImport("kernel32.dll", EntryPoint = "CreateFileW", CharSet = CharSet.Unicode, SetLastError = true)]
            public static extern SafeFileHandle CreateFile(string lpFileName, FileAccess dwDesiredAccess,
                FileShare dwShareMode, IntPtr lpSecurityAttributes, CreationDisposition dwCreationDisposition,
                FileAttributes dwFlagsAndAttributes, IntPtr hTemplateFile);


            public enum CreationDisposition : uint
            {
                New = 0x00000001,
                CreateAlways = 0x00000002,
                OpenExisting = 0x00000003,
                OpenAlways = 0x00000004,
                TruncateExisting = 0x00000005
            }

            [Flags]
            public enum FileAccess : uint
            {
                AccessSystemSecurity = 0x1000000,
                MaximumAllowed = 0x2000000,
                Delete = 0x10000,
                ReadControl = 0x20000,
                WriteDac = 0x40000,
                WriteOwner = 0x80000,
                Synchronize = 0x100000,
                StandardRightsRequired = 0xF0000,
                StandardRightsRead = 0x20000,
                StandardRightsWrite = 0x20000,
                StandardRightsExecute = 0x20000,
                StandardRightsAll = 0x1F0000,
                SpecificRightsAll = 0xFFFF,
                FileReadData = 0x0001,
                FileListDirectory = 0x0001,
                FileWriteData = 0x0002,
                FileAddFile = 0x0002,
                FileAppendData = 0x0004,
                FileAddSubdirectory = 0x0004,
                FileCreatePipeInstance = 0x0004,
                FileReadEa = 0x0008,
                FileWriteEa = 0x0010,
                FileExecute = 0x0020,
                FileTraverse = 0x0020,
                FileDeleteChild = 0x0040,
                FileReadAttributes = 0x0080,
                FileWriteAttributes = 0x0100,
                GenericRead = 0x80000000,
                GenericWrite = 0x40000000,
                GenericExecute = 0x20000000,
                GenericAll = 0x10000000,
                FileAllAccess = 0x1F01FF,
                FileGenericRead =
                    FileReadData | FileReadAttributes | FileReadEa | StandardRightsRead | Synchronize,
                FileGenericWrite = FileWriteData | FileWriteAttributes | FileWriteEa | FileAppendData |
                                   StandardRightsWrite | Synchronize,
                FileGenericExecute =
                    FileReadAttributes | StandardRightsExecute | Synchronize | FileExecute | FileTraverse
            }

            [Flags]
            public enum FileAttributes : uint
            {
                Readonly = 0x00000001,
                Hidden = 0x00000002,
                System = 0x00000004,
                Directory = 0x00000010,
                Archive = 0x00000020,
                Device = 0x00000040,
                Normal = 0x00000080,
                Temporary = 0x00000100,
                SparseFile = 0x00000200,
                ReparsePoint = 0x00000400,
                Compressed = 0x00000800,
                Offline = 0x00001000,
                NotContentIndexed = 0x00002000,
                Encrypted = 0x00004000,
                WriteThrough = 0x80000000,
                Overlapped = 0x40000000,
                NoBuffering = 0x20000000,
                RandomAccess = 0x10000000,
                SequentialScan = 0x08000000,
                DeleteOnClose = 0x04000000,
                BackupSemantics = 0x02000000,
                PosixSemantics = 0x01000000,
                OpenReparsePoint = 0x00200000,
                OpenNoRecall = 0x00100000,
                FirstPipeInstance = 0x00080000
            }

            [Flags]
            public enum FileShare : uint
            {
                None = 0x00000000,
                Read = 0x00000001,
                Write = 0x00000002,
                Delete = 0x00000004
            }
        }
    }
}
