using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using Vallalia.Common.Code;
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Common.OsTools.Diagnostics;
using Random = Vallalia.Common.OsTools.Text.Crypto.Random;

namespace Vallalia.Common.OsTools.Io
{
    using Math = global::System.Math;
    [PublicAPI]
    public static class FileUtils
    {
        private const int TimeoutLower = 0;
        private const int TimeoutUpper = 5;

        public static string CreateUniqueIncrementalFileName(string path, string prefix, string postfix, string extension, int numberLength)
        {
            return CreateUniqueIncrementalFileName(path, prefix, postfix, extension, numberLength, 0);
        }

        [DllImport("mpr.dll")]
        private static extern int WNetGetUniversalNameA(string lpLocalPath, int dwInfoLevel, IntPtr lpBuffer, ref int lpBufferSize);

        /// <summary>
        /// Finds the lowest free number by binary search, which assumes the numbered files form a
        /// gap-free run starting at lowerBound. With a gap, a number inside the gap may be returned
        /// even though higher numbers exist.
        /// </summary>
        private static string CreateUniqueIncrementalFileName(string path, string prefix, string postfix, string extension, int numberLength, int lowerBound)
        {
            // Largest number that fits in numberLength digits, e.g. 3 digits gives 10^3 - 1 = 999.
            var max = Convert.ToInt32(Math.Floor(Math.Pow(10, numberLength))) - 1;

            // When the highest number of this width is taken, search the next width from max + 1,
            // e.g. after "rep999.txt" the search continues with 4 digits from 1000.
            if (File.Exists(Path.Combine(path, prefix + max.ToString("D" + numberLength) + postfix + extension)))
            {
                return CreateUniqueIncrementalFileName(path, prefix, postfix, extension, numberLength + 1, max + 1);
            }

            var l = lowerBound;
            var u = max;

            while (true)
            {
                // Written as l + (u - l) / 2 so that l + u cannot overflow. With l = 0 and u =
                // 999, the first probe is 499.
                var mid = l + ((u - l) / 2);
                var candidate = Path.Combine(path, prefix + mid.ToString("D" + numberLength) + postfix + extension);

                if (File.Exists(candidate))
                {
                    // mid exists, so the free number lies above it. u always points at a number
                    // known to be free (max was checked above) or at the upper end of the range.
                    l = mid;

                    // Adjacent bounds with l taken mean u is the first free number.
                    if (l + 1 == u)
                    {
                        return Path.Combine(path, prefix + u.ToString("D" + numberLength) + postfix + extension);
                    }
                }
                else
                {
                    // mid is free, so the answer is mid or lower, and u moves down to it.
                    u = mid;

                    // Only reachable when the free mid equals lowerBound, so that number itself is
                    // returned.
                    if (l == u)
                    {
                        return candidate;
                    }
                }
            }
        }

        /// <summary>
        /// Versucht, einen Pfad einer Netzwerkfreigabe in UNC-Schreibweise umzurechnen. Ist das nicht möglich, wird der Originalpfad
        /// zurückgegeben.
        /// </summary>
        /// <param name="path">Der originale Pfad</param>
        /// <returns></returns>
        public static string TryResolveToUnc(this string path)
        {
            if (string.IsNullOrEmpty(path))
                return path;

            if (!TryGetDriveLetter(path, out char driveLetter))
                return path;

            if (!IsNetworkDrive(driveLetter))
                return path;

            var freigabe = GetFreigabeForLaufwerk(driveLetter);

            // Substring(3) drops the "x:\" prefix, so "m:\data\a.txt" becomes the share path
            // combined with "data\a.txt".
            return string.IsNullOrEmpty(freigabe) ? path : Path.Combine(freigabe, path.Substring(3));
        }

        /// <summary>
        /// Created lazily without a lock. A race can at worst build two equivalent instances.
        /// </summary>
        private static Regex DriveLetterRegex => _driveLetterRegex ?? (_driveLetterRegex = new Regex(@"^[a-z]:\\", RegexOptions.IgnoreCase));

        private static Regex _driveLetterRegex;

        /// <summary>
        /// Versucht, einen Pfad auf einen Laufwerksbuchstaben zu prüfen. Gibt true zurück; falls das gelingt. Das Ergebnis steht
        /// in <paramref name="driveLetter"/>. Falls der Pfad keinen Laufwerksbuchstaben enthält, wird <paramref name="driveLetter"/>
        /// mit "\0" belegt und false zurückgegeben.
        /// </summary>
        /// <param name="path">Der zu analysierende Pfad</param>
        /// <param name="driveLetter">Der gefundene Laufwerksbuchstabe oder "\0"</param>
        /// <returns></returns>
        public static bool TryGetDriveLetter(this string path, out char driveLetter)
        {
            // Requires a backslash after the colon, so "c:" or "c:foo" is not treated as having a
            // drive letter. A null path throws here.
            if (DriveLetterRegex.IsMatch(path))
            {
                // Lowercased so that callers always receive 'a' to 'z'.
                driveLetter = path.ToLowerInvariant()[0];

                return true;
            }

            driveLetter = '\0';

            return false;
        }

        /// <summary>
        /// Prüft, ob der angegebene Laufwerksbuchstabe eine lokale Festplatte bezeichnet. 
        /// </summary>
        /// <param name="driveLetter">Der Laufwerksbuchstabe</param>
        /// <returns></returns>
        public static bool IsLocalHardDrive(this char driveLetter)
        {
            // Compares only the first character of the drive name, case-insensitively. A letter
            // with no matching drive returns false.
            var drive = DriveInfo.GetDrives().FirstOrDefault(d => d.Name.ToLowerInvariant().Substring(0, 1) == driveLetter.ToString().ToLowerInvariant());

            if (drive == null)
                return false;

            switch (drive.DriveType)
            {
                case DriveType.CDRom:
                    return false;
                case DriveType.Fixed:
                    return true;
                case DriveType.Network:
                    return false;
                case DriveType.NoRootDirectory:
                    return false;
                case DriveType.Ram:
                    // RAM disks count as local hard drives here.
                    return true;
                case DriveType.Removable:
                    return false;
                case DriveType.Unknown:
                    return false;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Prüft, ob der angegebene Laufwerksbuchstabe eine Netzwerkfreigabe bezeichnet.
        /// </summary>
        /// <param name="driveLetter">Der Laufwerksbuchstabe</param>
        /// <returns></returns>
        public static bool IsNetworkDrive(this char driveLetter)
        {
            var drive = DriveInfo.GetDrives().FirstOrDefault(d => d.Name.ToLowerInvariant().Substring(0, 1) == driveLetter.ToString().ToLowerInvariant());

            if (drive == null)
                return false;

            switch (drive.DriveType)
            {
                case DriveType.CDRom:
                    return false;
                case DriveType.Fixed:
                    return false;
                case DriveType.Network:
                    return true;
                case DriveType.NoRootDirectory:
                    return false;
                case DriveType.Ram:
                    return false;
                case DriveType.Removable:
                    return false;
                case DriveType.Unknown:
                    return false;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Prüft, ob der angegebene Laufwerksbuchstabe eine Wechselplatte bezeichnet
        /// </summary>
        /// <param name="driveLetter">Der Laufwerksbuchstabe</param>
        /// <returns></returns>
        public static bool IsRemovableDrive(this char driveLetter)
        {
            var drive = DriveInfo.GetDrives().FirstOrDefault(d => d.Name.ToLowerInvariant().Substring(0, 1) == driveLetter.ToString().ToLowerInvariant());

            if (drive == null)
                return false;

            switch (drive.DriveType)
            {
                case DriveType.CDRom:
                    return false;
                case DriveType.Fixed:
                    return false;
                case DriveType.Network:
                    return false;
                case DriveType.NoRootDirectory:
                    return false;
                case DriveType.Ram:
                    return false;
                case DriveType.Removable:
                    return true;
                case DriveType.Unknown:
                    return false;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Prüft, ob der angegebene Path gültige Zeichen enthält.
        /// </summary>
        /// <param name="pathName">Lauwerksbuchstabe, Verzeichnisname - bzw. beides</param>
        /// <returns></returns>
        public static bool HasOnlyCorrectPathCharacters(this string pathName)
        {
            // Null or empty counts as valid, so callers must check separately for a missing value.
            return string.IsNullOrEmpty(pathName) || !Path.GetInvalidPathChars().Any(c => pathName.Any(cc => cc == c));
        }

        /// <summary>
        /// Prüft, ob der angegebene Dateiname gültige Zeichen enthält.
        /// </summary>
        /// <param name="fileName">Der Name einer Datei - allein und ohne Pfad. In diesem Sinne ist ein führendes Rootsegment auch falsch</param>
        /// <returns></returns>
        public static bool HasOnlyCorrectFileCharacters(this string fileName)
        {
            // The invalid file name characters include the path separators, so any value
            // containing a directory part fails.
            return string.IsNullOrEmpty(fileName) || !Path.GetInvalidFileNameChars().Any(c => fileName.Any(cc => cc == c));
        }

        /// <summary>
        /// Ermittelt für ein Netzwerklaufwerk einen UNC-Pfad.
        /// </summary>
        /// <param name="driveLetter">Der Buchstabe des Netzwerkfreigabe</param>
        /// <returns></returns>
        public static string GetFreigabeForLaufwerk(this char driveLetter)
        {
            // WNetGetUniversalNameA is queried with the drive root only, e.g. 'm' becomes "m:\".
            var localName = driveLetter + ":\\";

            var remotePath = LocalToUnc(localName);

            // An unmapped drive can come back unchanged. That case is reported as an empty string,
            // the same as a failure.
            if ((remotePath == null) || (remotePath.ToLowerInvariant() == localName.ToLowerInvariant()))
                return string.Empty;

            return remotePath;
        }

        /// <summary>
        /// Ermittelt für ein Netzwerklaufwerk den UNC-Pfad.
        /// </summary>
        /// <param name="localPath">Der lokale Pfad des Netzwerklaufwerks im Format <c>x:\verzeichnis</c>.</param>
        /// <param name="maxLen">Die maximal erlaubte Länge des UNC-Pfad-Strings zur Ergebnisrückgabe.</param>
        /// <returns>Der ermittelte UNC-Pfad oder <see langword="null"/>.</returns>
        internal static string LocalToUnc(string localPath, int maxLen = 2000)
        {
            var bufferPtr = IntPtr.Zero;

            try
            {
                // maxLen is both the buffer size and the size passed in to the API, which may
                // overwrite it with the required size.
                bufferPtr = Marshal.AllocHGlobal(maxLen);
            }
            catch (OutOfMemoryException omEx)
            {
                Trace.TraceError("LocalToUnc: Da reicht der Speicher nicht: " + omEx.Formatted());
                return null;
            }

            try
            {
                // Info level 1 returns a structure whose first field is a pointer to the UNC
                // string inside the same buffer, so the pointer is read first and then the string.
                // Any nonzero result means failure and gives null.
                var res = WNetGetUniversalNameA(localPath, 1, bufferPtr, ref maxLen);

                return res != 0 ? null : Marshal.PtrToStringAnsi(Marshal.ReadIntPtr(bufferPtr));
            }
            catch (Exception ex)
            {
                Trace.TraceError("LocalToUnc: Da reicht der Speicher nicht: " + ex.Formatted());
                return null;
            }
            finally
            {
                // Runs on every path after allocation succeeds, including early returns from the
                // catch.
                Marshal.FreeHGlobal(bufferPtr);
            }
        }

        /// <summary>
        /// Ermittelt für den im <see cref="subfolder"/> angegebenen Quellcode-Pfad den VALLALIA-Binaries-Ordner.
        /// </summary>
        /// <param name="subfolder">Das gewünschte Unterverzeichnis im Vallalia-Binaries-Ordner; kann leer sein, um den
        /// <see href="Vallalia"/>-Ordner zu bekommen.</param>
        /// <returns></returns>
        public static string GetVallaliaBinariesFolder(string subfolder = null)
        {
            // The entry assembly is null when hosted from unmanaged code or test runners, so the
            // executing assembly is used instead.
            var path = Assembly.GetEntryAssembly()?.Location ?? Assembly.GetExecutingAssembly().Location;

            if (string.IsNullOrWhiteSpace(path))
                return null;

            var fileInfo = new FileInfo(path);

            if (!fileInfo.Exists)
                return null;

            var dirInfo = fileInfo.Directory;

            while (dirInfo != null)
            {
                // Walks up to the nearest ancestor named "Source". Binaries are expected in a
                // sibling folder "Binaries\vallalia".
                if (!string.Equals(dirInfo.Name, "Source", StringComparison.OrdinalIgnoreCase))
                {
                    dirInfo = dirInfo.Parent;
                    continue;
                }

                // Only the first "Source" found counts. If its sibling folder is missing, the
                // search stops rather than checking higher ancestors.
                if (dirInfo.Parent == null)
                    return null;

                var tmpPath = Path.Combine(dirInfo.Parent.FullName, @"Binaries\vallalia");

                if (!Directory.Exists(tmpPath))
                    return null;

                if (string.IsNullOrWhiteSpace(subfolder))
                    return tmpPath;

                tmpPath = Path.Combine(tmpPath, subfolder);

                return Directory.Exists(tmpPath) ? tmpPath : null;
            }

            return null;
        }

        /// <summary>
        /// Ermittelt aus einem angegebenen Pfad den Buchstaben des Laufwerks
        /// </summary>
        /// <param name="path">Der Pfad</param>
        /// <returns></returns>
        public static char GetDriveLetter(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
                throw new ArgumentException("Leerer Pfad hat selten Laufwerksbuchstaben", nameof(path));

            path = path.ToLowerInvariant();

            // Only the first character is checked. No colon or root is required after it.
            if ((path[0] < 'a') || (path[0] > 'z'))
                throw new ArgumentException("Laufwerksbuchstaben sind BUCHSTABEN", nameof(path));

            return path[0];
        }

        /// <summary>
        /// Prüft, ob der im Parameter <see cref="path"/> angegebene Pfad ein vollständig qualifizierter Verzeichnis- oder Dateipfad
        /// ist. Diese Methode stellt eine alternative Implementierung dar für eine nichtkonforme Implementierung von
        /// <see cref="Path.IsPathRooted"/> auf installierten Fremdrechnern. Hier wird ein UNC-Pfad wie <c>\\server\share\foo</c> fälschlich
        /// als nicht vollständig qualifiziert angesehen.
        /// </summary>
        /// <param name="path">Der Pfad</param>
        /// <returns></returns>
        public static bool IsPathRooted(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
                return false;

            // Paths shorter than three characters, such as "c:" or "\\", are never rooted here.
            if (path.Length < 3)
                return false;

            // Rejects a single leading backslash, e.g. "\x", which the framework would report as
            // rooted.
            if ((path[0] == '\\') && (path[1] != '\\')) // eigentlich überflüssig, aber verhindert, daß "\x" als rooted angenommen wird. Auf lokalem System läuft der Check anders.
                return false;

            return Path.IsPathRooted(path);
        }

        /// <summary>
        /// Ermittelt zu einem Laufwerksbuchstaben den Laufwerksnamen.
        /// </summary>
        /// <param name="driveLetter">Der Laufwerksbuchstabe</param>
        /// <returns></returns>
        public static string Root(char driveLetter)
        {
            // Normalised to lowercase with the current culture before the range check.
            driveLetter = driveLetter.ToString().ToLower()[0];

            if ((driveLetter < 'a') || (driveLetter > 'z'))
                throw new ArgumentException("Laufwerksbuchstaben sind BUCHSTABEN", nameof(driveLetter));

            return $@"{driveLetter}:\";
        }

        public static ulong ReadLong(string fileName)
        {
            var sw = new Stopwatch();

            sw.Start();

            try
            {
                // Retries for up to TimeoutUpper seconds, which is 5 s, while another process
                // holds the file.
                while (sw.ElapsedMilliseconds < TimeoutUpper * 1000)
                {
                    try
                    {
                        using (var fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                        {
                            var buf = new byte[8];

                            ulong result = 0;

                            // A file shorter than 8 bytes reads as 0, the same as a missing file.
                            if (fs.Read(buf, 0, 8) == 8)
                            {
                                // The byte order follows the machine (little-endian on Windows).
                                // All writers must use BitConverter in the same way.
                                result = BitConverter.ToUInt64(buf, 0);
                            }

                            fs.Close();

                            return result;
                        }
                    }
                    catch (FileNotFoundException)
                    {
                        return 0;
                    }
                    catch (IOException)
                    {
                        // Random.Next(0, 5) sleeps only 0 to 4 ms between attempts, so retries are
                        // frequent.
                        Thread.Sleep(Random.Next(TimeoutLower, TimeoutUpper));
                    }
                    catch (Exception ex)
                    {
                        // Unexpected errors do not leave the loop. They are retried until the time
                        // limit is reached.
                        Console.WriteLine(ex);
                    }
                }

                // ulong.MaxValue signals a timeout or failure to callers, so it cannot be a real
                // counter value.
                return ulong.MaxValue;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                return ulong.MaxValue;
            }
            finally
            {
                sw.Stop();
            }
        }

        /// <summary>
        /// Läst aus einem im Netzwerk freigegebenen Format vom FileReader.Filename angegebenen Bestand die aktuelle Laufnummer
        /// und inkrementiert die um den angegebenen Wert.
        /// </summary>
        /// <param name="fileName">Bestand mit der aktuellen Laufnummer</param>
        /// <param name="step">Um diesen Wert wird die Laufnummer erhöht</param>
        /// <returns></returns>
        public static ulong IncrementLong(string fileName, ulong step = 1)
        {
            var sw = new Stopwatch();

            sw.Start();

            try
            {
                while (sw.ElapsedMilliseconds < TimeoutUpper * 1000)
                {
                    try
                    {
                        // FileShare.None locks the file for the whole read-modify-write, so
                        // concurrent incrementers serialise through the IOException retry.
                        // OpenOrCreate starts a missing counter at 0.
                        using (var fs = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
                        {
                            var buf = new byte[8];

                            ulong result = 0;

                            if (fs.Read(buf, 0, 8) == 8)
                            {
                                result = BitConverter.ToUInt64(buf, 0);
                            }

                            // Unchecked arithmetic by default, so the value wraps past
                            // ulong.MaxValue.
                            result += step;

                            // Rewinds so the new value overwrites the old 8 bytes in place.
                            fs.Seek(0, SeekOrigin.Begin);
                            buf = BitConverter.GetBytes(result);
                            fs.Write(buf, 0, 8);
                            fs.Close();

                            return result;
                        }
                    }
                    catch (IOException)
                    {
                        Thread.Sleep(Random.Next(TimeoutLower, TimeoutUpper));
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex);
                    }
                }

                // The same failure sentinel as ReadLong. The file is left unchanged in this case.
                return ulong.MaxValue;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                return ulong.MaxValue;
            }
            finally
            {
                sw.Stop();
            }
        }
    }
}
