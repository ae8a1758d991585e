/*
 * Wraps one INI file for typed reads and writes, mostly through the Win32 private-profile
 * functions in NativeMethods. It falls back to parsing the file with a StreamReader when a section
 * is too large for the fixed buffer. Values pass through TypeDescriptor converters with invariant
 * culture in both directions. Read, Write and WriteOrDelete can wrap themselves in a file-level
 * Locker via Locked; _lockCount, guarded by LockLock, makes calls nested inside a held lock run
 * directly instead of acquiring again. A UTF-8 byte-order mark found at construction is dropped by
 * rewriting the file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Common.OsTools.Os;
using Vallalia.Common.OsTools.Text;

namespace Vallalia.Common.OsTools.Io
{
    using Crypto = Vallalia.Common.OsTools.Text.Crypto;
    [PublicAPI]
    public class IniFile
    {
        protected readonly string LockFilePath;

        private readonly bool _autoWriteLock;

        private readonly bool _autoReadLock;

        private const int TimeoutLower = 0;

        private const int TimeoutUpper = 2;


        /// <summary>
        /// The two flags decide whether Read and the write methods, when called outside any held
        /// lock, take the file lock themselves. The byte-order-mark check runs only when the file
        /// already exists.
        /// </summary>
        public IniFile(string fileName, bool autoWriteLock = false, bool autoReadLock = false)
        {
            FileName = fileName;
            LockFilePath = FileName + ".lock";
            _autoWriteLock = autoWriteLock;
            _autoReadLock = autoReadLock;
            if (File.Exists(fileName))
            {
                FixBomShit();
            }
        }

        /// <summary>
        /// Looks only at the first three bytes: if they are EF BB BF, the whole text is read, which
        /// decodes the mark away, and written back in Encoding.Default. Shorter files and other
        /// first bytes are left untouched. The probe stream is closed before the rewrite because
        /// its FileShare.None would block it, and any exception is swallowed.
        /// </summary>
        private void FixBomShit()
        {
            try
            {
                var data = new byte[3];
                using (var fileStream = new FileStream(FileName, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    if (fileStream.Read(data, 0, 3) != 3 ||
                        data[0] != 0xef ||
                        data[1] != 0xbb ||
                        data[2] != 0xbf)
                    {
                        return;
                    }
                }
                File.WriteAllText(FileName, File.ReadAllText(FileName), Encoding.Default);
            }
            catch
            {
            }
        }

        protected string FileName { get; set; }

        /// <summary>
        /// Returns null, not an empty sequence, when zero characters come back. Otherwise each name
        /// ends in a null character and size excludes the final one, so a\0b\0 (size 4) loses its
        /// last null via Substring and splits into a and b.
        /// </summary>
        public IEnumerable<string> ListSections()
        {
            var b = Marshal.AllocCoTaskMem(32767);
            var size = NativeMethods.GetPrivateProfileSectionNames(b, 32767U, FileName);
            if (size == 0U)
            {
                Marshal.FreeCoTaskMem(b);
                return null;
            }
            var str = Marshal.PtrToStringAnsi(b, (int)size);
            Marshal.FreeCoTaskMem(b);
            return str.Substring(0, str.Length - 1).Split('\0').ToArray<string>();
        }

        /// <summary>
        /// A return of 32765, the passed size 32767 minus two, marks a truncated section, which is
        /// then reparsed by LoadSectionEx; zero gives an empty dictionary. Entries split at their
        /// first '=', entries without a key are skipped, later duplicates overwrite earlier ones,
        /// and one pair of surrounding double quotes is stripped, so name = "x y" yields x y.
        /// </summary>
        public virtual Dictionary<string, string> LoadSection(string section)
        {
            var dictionary = new Dictionary<string, string>();
            var destination = Marshal.AllocCoTaskMem(65534);
            var size = NativeMethods.GetPrivateProfileSection(section, destination, 32767U, FileName);
            if (size == 32765U || size == 0U)
            {
                Marshal.FreeCoTaskMem(destination);
                if (size != 32765U)
                {
                    return dictionary;
                }
                return LoadSectionEx(section);
            }
            // size - 1 drops the null ending the last entry, so Split yields no trailing empty
            // entry.
            foreach (var str in Marshal.PtrToStringAnsi(destination, (int)size - 1).Split('\0'))
            {
                var num = str.IndexOf('=');
                if (num > 0)
                {
                    var str2 = str.Substring(num + 1).Trim();
                    if (str2.Length > 1 && str2.StartsWith("\"", StringComparison.Ordinal) && str2.EndsWith("\"", StringComparison.Ordinal))
                    {
                        str2 = str2.Substring(1, str2.Length - 2);
                    }
                    dictionary[str.Substring(0, num).Trim()] = str2;
                }
            }
            Marshal.FreeCoTaskMem(destination);
            return dictionary;
        }

        /// <summary>
        /// Finds a line equal to [section], compared case-insensitively without trimming, then
        /// collects lines up to the next line starting with '[' or end of file. Lines starting with
        /// ';' or lacking '=' are skipped; a=b=c gives key a and value b=c, and quotes are kept. A
        /// missing file, a missing header or any read error gives an empty dictionary.
        /// </summary>
        private Dictionary<string, string> LoadSectionEx(string section)
        {
            if (!File.Exists(FileName))
            {
                return new Dictionary<string, string>();
            }
            try
            {
                using (StreamReader streamReader = new StreamReader(FileName, Encoding.Default, true))
                {
                    string line = string.Empty;
                    section = "[" + section + "]";
                    while (line != null && !string.Equals(line, section, StringComparison.OrdinalIgnoreCase))
                    {
                        line = streamReader.ReadLine();
                    }
                    if (line == null)
                    {
                        return new Dictionary<string, string>();
                    }
                    Dictionary<string, string> sectionData = new Dictionary<string, string>();
                    line = streamReader.ReadLine();
                    // At end of file line?.StartsWith yields null, and null == false is false, so
                    // end of file stops the loop just as a new header does.
                    while (line?.StartsWith("[", StringComparison.Ordinal) == false)
                    {
                        if (!line.StartsWith(";", StringComparison.Ordinal) && line.Contains("="))
                        {
                            string[] data = line.Split(new[] { '=' }, 2);
                            sectionData[data[0].Trim()] =
                                data.Length > 1
                                    ? data[1].Trim()
                                    : "";
                        }
                        line = streamReader.ReadLine();
                    }
                    streamReader.Close();
                    return sectionData;
                }
            }
            catch
            {
                return new Dictionary<string, string>();
            }
        }

        /// <summary>
        /// A null key makes WritePrivateProfileString remove the whole section.
        /// </summary>
        public virtual void DeleteSection(string section)
        {
            NativeMethods.WritePrivateProfileString(section, null, null, FileName);
        }

        /// <summary>
        /// A null value removes only this key.
        /// </summary>
        public virtual void DeleteKey(string section, string key)
        {
            NativeMethods.WritePrivateProfileString(section, key, null, FileName);
        }


        /// <summary>
        /// Outside a held lock with auto read locking, reruns itself inside Locked, where the inner
        /// call takes the direct path. The default is also passed as the profile default, so a
        /// missing key converts back to defaultValue. A missing file, a failed conversion or any
        /// exception yields defaultValue, exceptions being logged.
        /// </summary>
        [PublicAPI]
        public virtual T Read<T>(string section, string key, T defaultValue)
        {
            lock (LockLock)
            {
                if (_autoReadLock && _lockCount == 0)
                {
                    return Locked(this, o => o.Read(section, key, defaultValue));
                }
                try
                {
                    if (!File.Exists(FileName))
                    {
                        return defaultValue;
                    }
                    var bufferSize = 128u;
                    StringBuilder stringBuilder;
                    uint charsRead;
                    var s = ConvertToString(defaultValue);
                    // The buffer starts at 256 and doubles while a truncated result, bufferSize -
                    // 1 characters, filled it. For a 300-character value, 256 returns 255 and
                    // retries with 512, which returns 300 and stops. Growth ends after 65536.
                    do
                    {
                        bufferSize *= 2U;
                        stringBuilder = new StringBuilder(Convert.ToInt32(bufferSize));
                        charsRead = NativeMethods.GetPrivateProfileString(section, key, s, stringBuilder, bufferSize, FileName);
                    } while (charsRead + 1U >= bufferSize && bufferSize < ushort.MaxValue);
                    return ConvertFromString(stringBuilder.ToString(), defaultValue, out var val) ? val : defaultValue;
                }
                catch (Exception ex)
                {
                    Trace.TraceError("IniConfig:Read failed: " + ex.Message);
                    return defaultValue;
                }
            }
        }


        /// <summary>
        /// The value is stored as its invariant converter string. Conversion and write errors are
        /// only logged, but a TimeoutException from Locked propagates.
        /// </summary>
        [PublicAPI]
        public virtual void Write<T>(string section, string key, T value)
        {
            lock (LockLock)
            {
                if (_autoWriteLock && _lockCount == 0)
                {
                    Locked(this, o => o.Write(section, key, value));
                    return;
                }
                try
                {
                    NativeMethods.WritePrivateProfileString(section, key, ConvertToString(value), FileName);
                }
                catch (Exception ex)
                {
                    Trace.TraceError("IniConfig:Write failed: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// For bool, true is written and false removes the key by passing null; for other types a
        /// null result from NullSet removes the key.
        /// </summary>
        [PublicAPI]
        public virtual void WriteOrDelete<T>(string section, string key, T value)
        {
            lock (LockLock)
            {
                if (_autoWriteLock && _lockCount == 0)
                {
                    Locked(this, o => o.WriteOrDelete(section, key, value));
                    return;
                }
                try
                {
                    if (value is bool)
                    {
                        NativeMethods.WritePrivateProfileString(section, key, (bool)((object)value) ? ConvertToString(value) : null, FileName);
                    }
                    else
                    {
                        NativeMethods.WritePrivateProfileString(section, key, ConvertToString(value).NullSet(), FileName);
                    }
                }
                catch (Exception ex)
                {
                    Trace.TraceError("IniConfig:Write failed: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Keeps one file lock over read, add and write, since the nested Read and Write see
        /// _lockCount above zero. A missing key reads as 0: stored 4 with step 1 writes and returns
        /// 5.
        /// </summary>
        public virtual int IncrementInt(string section, string key, int step = 1)
        {
            lock (LockLock)
            {
                return Locked(step, s =>
                {
                    var i = Read(section, key, 0);
                    i += step;
                    Write(section, key, i);
                    return i;
                });
            }
        }

        /// <summary>
        /// Result-returning work waits up to ten seconds for the file lock.
        /// </summary>
        protected virtual T Locked<TS, T>(TS obj, Func<TS, T> func)
        {
            return Locked(obj, func, TimeSpan.FromSeconds(10.0));
        }

        /// <summary>
        /// Depth of held file locks, changed only under LockLock.
        /// </summary>
        protected int _lockCount;
        protected readonly object LockLock = new object();

        /// <summary>
        /// Reentrant: with a lock already held, func runs at once. Otherwise it retries creating a
        /// Locker on FileName, tagged with the entry or executing assembly's file name, until
        /// HasFailed is false, and runs func before that Locker is disposed. Between failures it
        /// sleeps 0 or 1 ms and throws TimeoutException once timeout has passed. finally restores
        /// _lockCount on every exit.
        /// </summary>
        protected virtual T Locked<TS, T>(TS obj, Func<TS, T> func, TimeSpan timeout)
        {
            lock (LockLock)
            {
                if (_lockCount > 0)
                {
                    return func(obj);
                }
                else
                {
                    var dateTime = DateTime.Now;
                    ++_lockCount;
                    try
                    {
                        do
                        {
                            using (var locker = new Locker(FileName, Guid.Empty, Path.GetFileName((Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).Location), 0, "unbekannt"))
                            {
                                if (!locker.HasFailed)
                                {
                                    return func(obj);
                                }
                                Trace.TraceInformation("Lock auf " + FileName + " kann nicht angelegt werden: " + locker.LockedText);
                            }
                            if (DateTime.Now - dateTime > timeout)
                            {
                                throw new TimeoutException($"Sperre auf Datei {FileName} konnte auch nach {timeout.TotalMilliseconds} nicht bekommen werden");
                            }
                            Thread.Sleep(Crypto.Random.Next(0, 2));
                        } while (true);
                    }
                    finally
                    {
                        --_lockCount;
                    }
                }
            }
        }

        /// <summary>
        /// Work without a result waits up to five seconds.
        /// </summary>
        protected virtual void Locked<TS>(TS obj, Action<TS> action)
        {
            Locked(obj, action, TimeSpan.FromSeconds(5.0));
        }

        /// <summary>
        /// Same reentrancy, retry and timeout scheme as the Func overload.
        /// </summary>
        protected virtual void Locked<TS>(TS obj, Action<TS> action, TimeSpan timeout)
        {
            lock (LockLock)
            {
                if (_lockCount > 0)
                {
                    action(obj);
                }
                else
                {
                    var dateTime = DateTime.Now;
                    ++_lockCount;
                    try
                    {
                        do
                        {
                            using (var locker = new Locker(FileName, Guid.Empty, Path.GetFileName((Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).Location), 0, "unbekannt"))
                            {
                                if (!locker.HasFailed)
                                {
                                    action(obj);
                                    return;
                                }
                                Trace.TraceInformation("Lock auf " + FileName + " kann nicht angelegt werden: " +
                                                       locker.LockedText);
                            }
                            if (DateTime.Now - dateTime > timeout)
                            {
                                throw new TimeoutException($"Sperre auf Datei {FileName} konnte auch nach {timeout.TotalMilliseconds} nicht bekommen werden");
                            }
                            Thread.Sleep(Crypto.Random.Next(0, 2));
                        } while (true);
                    }
                    finally
                    {
                        --_lockCount;
                    }
                }
            }
        }

        /// <summary>
        /// Invariant culture keeps stored numbers and dates independent of the current locale.
        /// </summary>
        protected string ConvertToString<T>(T value)
        {
            return TypeDescriptor.GetConverter(typeof(T)).ConvertToInvariantString(value);
        }

        /// <summary>
        /// Throws NotSupportedException for types whose converter cannot parse strings; Read
        /// catches it and returns the default.
        /// </summary>
        protected TypeConverter GetConverter<T>()
        {
            var converter = TypeDescriptor.GetConverter(typeof(T));
            if (!converter.CanConvertFrom(typeof(string)))
            {
                throw new NotSupportedException($"Der TypeConverter {converter.GetType()} von {typeof(T)} kann nicht von String konvertieren.");
            }
            return converter;
        }

        protected bool ConvertFromString<T>(string stringValue, T defaultValue, out T value)
        {
            return ConvertFromString(stringValue, GetConverter<T>(), defaultValue, out value);
        }

        /// <summary>
        /// An empty or null string counts as success with defaultValue. A parse error returns false
        /// with default(T), so callers substitute their own default.
        /// </summary>
        protected bool ConvertFromString<T>(string stringValue, TypeConverter cnv, T defaultValue, out T value)
        {
            if (string.IsNullOrEmpty(stringValue))
            {
                value = defaultValue;
                return true;
            }
            try
            {
                value = (T)cnv.ConvertFromInvariantString(stringValue);
                return true;
            }
            catch (Exception)
            {
                value = default(T);
                return false;
            }
        }
    }
}
