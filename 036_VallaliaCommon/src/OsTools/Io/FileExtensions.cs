/*
 * Extension methods for file-system chores: reading an assembly's file version, listing files
 * recursively, finding free numbered names for copies, moves and new files, writing byte arrays to
 * the temp folder, deleting files without throwing, and mapping a file extension to a display name
 * through a fixed table. CopyToTemp, Backup, UniqueFilename and SaveToTemp share one naming
 * scheme: the plain name is tried first, then name_ plus a zero-padded counter before the
 * extension. SaveToTemp keeps a static hash-to-path dictionary so that identical content can reuse
 * an earlier temp file. The three GetDocumentTypeNameFromFileName overloads look up the same
 * extension table and fall back to the bare extension plus "-Datei".
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Common.OsTools.Text;

namespace Vallalia.Common.OsTools.Io
{
    using Math = global::System.Math;
    public static class FileExtensions
    {
        /// <summary>
        /// Returns an empty Version (0.0) when the assembly is null, when its Location does not
        /// name an existing file, or when reading or parsing the version fails, so no exception
        /// leaves the method.
        /// </summary>
        public static Version FileVersion(this Assembly assembly)
        {
            if (assembly == null)
            {
                Trace.TraceInformation(@"Utility.FileVersion: assembly is null");
                return new Version();
            }
            // An assembly loaded without a file on disk has an empty Location, which File.Exists
            // rejects here before FileVersionInfo is asked.
            if (!File.Exists(assembly.Location))
            {
                Trace.TraceInformation($"Utility.FileVersion: assembly.Location is not valid");
                return new Version();
            }

            try
            {
                // The Version constructor throws for a null version string or for text it cannot
                // parse, such as a trailing suffix; the catch below turns that into an empty
                // Version.
                return new Version( FileVersionInfo.GetVersionInfo(assembly.Location ?? "").FileVersion);
            }
            catch (Exception ex)
            {
                Trace.TraceInformation(@"Utility.FileVersion: " + assembly.Location + " Bumm " + ex.Formatted());
                return new Version();
            }
        }
        
        /// <summary>
        /// Each entry holds lower-case extensions without a dot (Item1), a German display name
        /// (Item2) and a MIME type (Item3). Lookups take the first entry whose Item1 contains the
        /// extension.
        /// </summary>
        private static readonly Tuple<string[], string, string>[] Extensions =
        {
          new Tuple<string[], string, string>(new []{@"aif", @"aifc", @"aiff"}, @"Audio Interchange File Format", @"audio/aiff"),
          new Tuple<string[], string, string>(new []{@"avi"}, @"Audio Video Interleave Video", @"video/avi"),
          new Tuple<string[], string, string>(new []{@"bmp"}, @"Bitmap", @"image/bmp"),
          new Tuple<string[], string, string>(new []{@"css"}, @"Cascading Style Sheets", @"text/css"),
          new Tuple<string[], string, string>(new []{@"doc",@"docx"}, @"Microsoft Word Dokument", @"application/msword"),
          new Tuple<string[], string, string>(new []{@"dot",@"dotx"}, @"Microsoft Word Vorlage", @"application/msword"),
          new Tuple<string[], string, string>(new []{@"dwg",@"dxf"}, @"AutoCAD-Zeichnung", @"application/acad"),
          new Tuple<string[], string, string>(new []{@"eps"}, @"Encapsulated Postscript", @"application/postscript"),
          new Tuple<string[], string, string>(new []{@"gz",@"gzip"}, @"Gnu-ZIP Datei", @"application/x-gzip"),
          new Tuple<string[], string, string>(new []{@"htm",@"html"}, @"Web-Dokument", @"text/html"),
          new Tuple<string[], string, string>(new []{@"jpg",@"jpe",@"jpeg"}, @"Joint Photographic Experts Group Grafik", @"image/jpeg"),
          new Tuple<string[], string, string>(new []{@"log",@"txt",@"text"}, @"Textdatei", @"text/plain"),
          new Tuple<string[], string, string>(new []{@"mpg",@"mpeg",@"mp2",@"mp3",@"mpa"}, @"Moving Picture Experts Group Video", @"video/mpeg"),
          new Tuple<string[], string, string>(new []{@"pdf"}, @"Portables Dokument Format Dokument", @"application/pdf"),
          new Tuple<string[], string, string>(new []{@"png"}, @"Portable Netzwerk Grafik", @"image/png"),
          new Tuple<string[], string, string>(new []{@"pps",@"ppsx"}, @"Microsoft Powerpoint Vortrag", @"application/mspowerpoint"),
          new Tuple<string[], string, string>(new []{@"ppt",@"pptx"}, @"Microsoft Powerpoint Vorlage", @"application/mspowerpoint"),
          new Tuple<string[], string, string>(new []{@"rtf"}, @"Rich Text Format Dokument", @"application/rtf"),
          new Tuple<string[], string, string>(new []{@"tif",@"tiff"}, @"Tagged Image Format", @"image/tiff"),
          new Tuple<string[], string, string>(new []{@"xla",@"xls",@"xlsx"}, @"Microsoft Excel Tabellenkalkulation", @"application/msexcel"),
          new Tuple<string[], string, string>(new []{@"zip"}, @"Komprimiertes Archiv", @"application/zip")
        };
        
        /// <summary>
        /// With handMade false this is plain Directory.GetFiles. With handMade true the method
        /// walks the tree itself: the current folder's matching files first, then a recursive call
        /// for each subfolder, each failure traced and skipped so one unreadable folder does not
        /// end the whole listing. In that mode the walk always descends into subfolders, whatever
        /// searchOption says.
        /// </summary>
        [PublicAPI]
        public static string[] GetAllFiles(this string path, string searchPattern, SearchOption searchOption, bool handMade)
        {
            if (!handMade)
                return Directory.GetFiles(path, searchPattern, searchOption);
            var res = new List<string>();
            try
            {
                var files = Directory.GetFiles(path, searchPattern, SearchOption.TopDirectoryOnly);
                res.AddRange(files);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceInformation("ex: Cannot read " + path + ": " + ex.Message);
            }

            try
            {
                // The subfolder list ignores searchPattern, so folders are entered even when their
                // names would not match it.
                var dirs = Directory.GetDirectories(path, "*.*", SearchOption.TopDirectoryOnly);
                foreach (var dir in dirs)
                {
                    try
                    {
                        var res1 = dir.GetAllFiles(searchPattern, searchOption, true);
                        res.AddRange(res1);
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.TraceInformation("ex: Cannot read " + dir + ": " + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceInformation("Cannot read " + path + ": " + ex.Message);
            }

            return res.ToArray();
        }

        /// <summary>
        /// Copies the file into the user's temp folder under the first free name and returns that
        /// path. Names already taken are skipped without counting as failures. A failed copy is
        /// traced and the next number is tried, and once the counter is above maxTries a failed
        /// copy rethrows.
        /// </summary>
        [PublicAPI]
        public static string CopyToTemp(this string fullName, int maxTries = 1000)
        {
            var folder = Path.GetTempPath();
            var name = Path.GetFileNameWithoutExtension(fullName);
            var ext = Path.GetExtension(fullName);
            var i = 0;
            string fn = null;
            while (true)
            {
                // For C:\data\report.pdf and i = 7 this gives <temp>\report_007.pdf, and i = 0
                // gives <temp>\report.pdf. The "000" format widens past 999, so i = 1234 gives
                // report_1234.pdf.
                fn = Path.Combine(folder, name) + (i == 0 ? "" : "_") + (i == 0 ? "" : i.ToString(@"000")) + ext;
                if (!File.Exists(fn))
                {
                    try
                    {
                        File.Copy(fullName, fn);
                        return fn;
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.TraceError("Kann Datei " + fullName + " nicht in Backup " + folder + " schupsen: " + ex.Message);
                        if(i > maxTries)
                            throw;
                    }
                }

                i++;
            }
        }

        /// <summary>
        /// Moves the file, not a copy, into folder and returns the new path. A folder that is not
        /// rooted is taken relative to the file's own directory, and a missing folder is created.
        /// Null means the source does not exist or no move succeeded for counters 0 to maxTries.
        /// </summary>
        [PublicAPI]
        public static string Backup(this string fullName, string folder, int maxTries = 1000)
        {
            if (!File.Exists(fullName))
                return null;
            if (!Path.IsPathRooted(folder))
                folder = Path.Combine(Path.GetDirectoryName(fullName), folder);
            if (!Directory.Exists(folder))
                Directory.CreateDirectory(folder);

            var name = Path.GetFileNameWithoutExtension(fullName) ?? "";
            var ext = Path.GetExtension(fullName);
            var i = 0;
            do
            {
                var fn = Path.Combine(folder, name) + (i == 0 ? "" : "_") + (i == 0 ? "" : i.ToString(@"000")) + ext;
                if (!File.Exists(fn))
                {
                    try
                    {
                        File.Move(fullName, fn);
                        return fn;
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.TraceError("Kann Datei " + fullName + " nicht in Backup " + folder + " schupsen: " + ex.Message);
                        if (i > maxTries)
                            return null;
                    }
                }

                i++;
            } while (i <= maxTries);

            return null;
        }

        private static Regex _regexNumberedFilePattern;

        /// <summary>
        /// Built on first use. It splits a name ending in an underscore and exactly four digits, so
        /// report_0042 gives start "report" and count 42, a_b_0001 gives start "a_b", and
        /// report_042 does not match.
        /// </summary>
        private static Regex RegexNumberedFilePattern => _regexNumberedFilePattern ?? (_regexNumberedFilePattern = new Regex("(?<start>.+)_(?<count>\\d{4})$", RegexOptions.Compiled));

        /// <summary>
        /// Returns a path in the file's folder that does not exist yet and creates the folder but
        /// not the file. A trailing _NNNN in the name sets the starting counter, so report_0005.txt
        /// starts at 5. The requested name is returned if free. Otherwise a binary search between
        /// that counter and maxTries looks for a free number, with a descending scan from maxTries
        /// as the last step. Null means nothing free was found or the starting counter is above
        /// maxTries.
        /// </summary>
        [PublicAPI]
        public static string UniqueFilename(this string fullName, int maxTries = 9999)
        {
            var dir = Path.GetDirectoryName(fullName) ?? "";
            var name = Path.GetFileNameWithoutExtension(fullName) ?? "";
            var ext = Path.GetExtension(fullName) ?? "";
            var count = 0;

            // Vorhandene Dateinummern entfernen 
            var match = RegexNumberedFilePattern.Match(name);
            if (match.Success)
            {
                name = match.Groups["start"].Value;
                int.TryParse(match.Groups["count"].Value, out count);
            }

            // A relative folder is resolved against the current working directory.
            if (!Path.IsPathRooted(dir))
                dir = Path.GetFullPath(dir);

            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);

            var fn = Path.Combine(dir, name) + (count == 0 ? @"" : @"_") + (count == 0 ? @"" : count.ToString(@"0000")) + ext;
            if (!File.Exists(fn))
                return fn;

            if (count > maxTries)
                return null;

            // l starts on a taken number and h at maxTries. Example with report.txt and
            // report_0001 to report_0003 present: h halves down to 4, l climbs to 3, the l ==
            // count step sets l to 4, h narrows back to 4, and report_0004 is returned.
            var l = count;
            var h = maxTries;
            while (true)
            {
                count = l + (h - l) / 2;
                fn = Path.Combine(dir, name) + (count == 0 ? "" : "_") + (count == 0 ? "" : count.ToString("0000")) + ext;

                if (File.Exists(fn))
                {
                    // The bounds have met on a taken name, so the search stops and the linear scan
                    // below takes over.
                    if (h == l)
                        break;
                    // When the midpoint equals l, as with h = l + 1, setting l = count would not
                    // move. Stepping l past it and widening h by one, capped at maxTries, keeps
                    // the search moving.
                    if (l == count)
                    {
                        l = count + 1;
                        h = Math.Min(maxTries, h + 1);
                    }
                    else
                        l = count;
                }
                else
                {
                    if (h == l)
                        return fn;
                    h = count;
                }

            }

            // Tries numbers from maxTries down to 1. The plain, unnumbered name is not tried here.
            for (count = maxTries; count > 0; count--)
            {
                fn = Path.Combine(dir, name) + (count == 0 ? "" : "_") + (count == 0 ? "" : count.ToString("0000")) + ext;
                if (!File.Exists(fn))
                    return fn;
            }

            return null;
        }

        /// <summary>
        /// Writes content to the temp folder under fileName's name and returns the path. Null or
        /// empty content, and any exception, give string.Empty instead of throwing. With cache set,
        /// the content's Hash() is looked up, and a path written earlier for the same hash is
        /// returned if that file still exists; its current bytes are not compared.
        /// </summary>
        [PublicAPI]
        public static string SaveToTemp(this byte[] content, string fileName, bool cache = false)
        {
            try
            {
                if (content == null || content.Length == 0)
                    return string.Empty;

                var hash   = string.Empty;
                var tmpName = string.Empty;
                if (cache)
                {
                    hash = content.Hash();
                    if (TempFileNameCache.TryGetValue(hash, out tmpName) && File.Exists(tmpName))
                        return tmpName;
                }

                int i ;
                var name = Path.GetFileNameWithoutExtension(fileName);
                var ext  = Path.GetExtension(fileName);
                for (i = 0; i < 1000; i++)
                {
                    // The D3 format gives, for example, name_012.ext at i = 12, and i = 0 gives
                    // name.ext.
                    tmpName = Path.Combine(Path.GetTempPath(), name + (i == 0 ? @"" : @"_") + (i == 0 ? @"" : i.ToString(@"D3")) + ext);
                    if (!File.Exists(tmpName))
                        break;
                }

                // All of name_001 to name_999 are taken. Path.GetTempFileName creates a new empty
                // .tmp file, and the extension is appended to its name, giving something like
                // tmpAB12.tmp.pdf.
                if (i == 1000)
                    tmpName = Path.GetTempFileName() + ext;

                if(tmpName == null)
                    return string.Empty;

                File.WriteAllBytes(tmpName, content);

                if (cache)
                    TempFileNameCache[hash] = tmpName;

                return tmpName;
            }
            catch (Exception ex)
            {
                Trace.TraceError("Fehler beim Speichern des Dateiinhalts " + fileName + " nach Temp: " + ex.Formatted());
                return string.Empty;
            }
        }

        /// <summary>
        /// Maps a content hash to the temp path written for it. It is static, so one map lives for
        /// the process and is shared by every SaveToTemp call. Entries are only added or
        /// overwritten.
        /// </summary>
        private static readonly Dictionary<string, string> TempFileNameCache = new Dictionary<string, string>();

        /// <summary>
        /// Returns true for a null or empty name, a missing file, or a successful delete, and false
        /// when deleting throws. An IOException, such as from a file another process holds open, is
        /// swallowed untraced even with trace set. Other exceptions are traced only when trace is
        /// true.
        /// </summary>
        [PublicAPI]
        public static bool TryDeleteFile(this string fileName, bool trace = false)
        {
            if (string.IsNullOrEmpty(fileName))
                return true;
            try
            {
                if (File.Exists(fileName))
                    File.Delete(fileName);
                return true;
            }
            catch (IOException)
            {
            }
            catch (Exception ex)
            {
                if(trace)
                    Trace.TraceError("Kann Datei " + fileName + " nicht löschen: " + ex.Formatted());
            }

            return false;
        }

        /// <summary>
        /// Throws ArgumentException for a null or empty name or one without an extension. The
        /// extension is lower-cased without its dot and looked up in Extensions, so Report.PDF
        /// gives "Portables Dokument Format Dokument" and Report.xyz gives "xyz-Datei".
        /// </summary>
        [PublicAPI]
        public static string GetDocumentTypeNameFromFileName(this string fileName)
        {
            if(string.IsNullOrEmpty(fileName))
                throw new ArgumentException("Kein Dateityp ohne Dateiname");

            var ext = Path.GetExtension(fileName);
            if(string.IsNullOrEmpty(ext))
                throw new ArgumentException("Kein Dateityp ohne Dateierweiterung");

            ext = ext.Trim(new[] {'.'}).ToLower();

            return Extensions.FirstOrDefault(f => f.Item1.Contains(ext))?.Item2 ?? ext + @"-Datei";
        }

        /// <summary>
        /// Same lookup. extensions receives every extension of the matching entry, so photo.JPE
        /// gives jpg, jpe, jpeg, or just the extension itself when nothing matches.
        /// </summary>
        [PublicAPI]
        public static string GetDocumentTypeNameFromFileName(this string fileName, out string[] extensions)
        {
            if(string.IsNullOrEmpty(fileName))
                throw new ArgumentException("Kein Dateityp ohne Dateiname");

            var ext = Path.GetExtension(fileName);
            if(string.IsNullOrEmpty(ext))
                throw new ArgumentException("Kein Dateityp ohne Dateierweiterung");

            ext = ext.Trim(new[] {'.'}).ToLower();

            var found = Extensions.FirstOrDefault(f => f.Item1.Contains(ext));
            if (found != null)
            {
                extensions = found.Item1;
                return found.Item2;
            }

            extensions = new[] {ext};
            return ext + @"-Datei";
        }

        [PublicAPI]
        public static string GetDocumentTypeNameFromFileName(this string fileName, out string extensionsConcat)
        {
            if(string.IsNullOrEmpty(fileName))
                throw new ArgumentException("Kein Dateityp ohne Dateiname");

            var ext = Path.GetExtension(fileName);
            if(string.IsNullOrEmpty(ext))
                throw new ArgumentException("Kein Dateityp ohne Dateierweiterung");

            ext = ext.Trim(new[] {'.'}).ToLower();

            var found = Extensions.FirstOrDefault(f => f.Item1.Contains(ext));
            if (found != null)
            {
                // For a doc file, Aggregate builds ";*.doc;*.docx" and Trim drops the leading
                // semicolon, giving the file-dialog pattern "*.doc;*.docx". An unknown extension
                // gives "*.xyz".
                extensionsConcat = found.Item1.Aggregate("", (s, c) => s + ";*." + c).Trim(';');
                return found.Item2;
            }

            extensionsConcat = "*." + ext;
            return ext + @"-Datei";
        }

        /// <summary>
        /// These Path wrappers return an empty string for null or empty input instead of passing it
        /// to Path.
        /// </summary>
        [PublicAPI, NotNull]
        public static string FileName(this string path)
        {
            return !string.IsNullOrEmpty(path) ? Path.GetFileName(path) : "";
        }

        [PublicAPI, NotNull]
        public static string FileNameWithoutExtension(this string path)
        {
            return !string.IsNullOrEmpty(path) ? Path.GetFileNameWithoutExtension(path) : "";
        }

        [PublicAPI, NotNull]
        public static string Extension(this string path)
        {
            return !string.IsNullOrEmpty(path) ? Path.GetExtension(path) : "";
        }

        [PublicAPI, NotNull]
        public static string DirectoryName(this string path)
        {
            // Path.GetDirectoryName returns null for a root such as C:\, so the outer ?? keeps the
            // NotNull result.
            return (!string.IsNullOrEmpty(path) ? Path.GetDirectoryName(path) : "") ?? "";
        }

        /// <summary>
        /// Returns its input so the call can be chained, and it does nothing when the folder
        /// already exists.
        /// </summary>
        [PublicAPI, NotNull]
        public static string CreateDirectory(this string directoryName)
        {
            if (!Directory.Exists(directoryName))
                Directory.CreateDirectory(directoryName);
            return directoryName;
        }

        /// <summary>
        /// Empty input gives c:\. A leading a–z letter, optionally followed by a colon and a
        /// backslash, is turned into lower-case x:\, so d, D: and D:\ all give d:\. Anything after
        /// the third character is dropped, so D:\data also gives d:\. Input whose first character
        /// is not an a–z letter, whose second is not a colon, or whose third is not a backslash is
        /// returned unchanged, as with D:/data.
        /// </summary>
        [PublicAPI, NotNull]
        public static string Laufwerkify(this string laufwerk)
        {
            if (string.IsNullOrEmpty(laufwerk))
                return @"c:\";

            var lfw = laufwerk.ToLower()[0];
            if (lfw < 'a' || lfw > 'z')
                return laufwerk;

            if (laufwerk.Length > 1 && laufwerk[1] != ':')
                return laufwerk;

            if (laufwerk.Length > 2 && laufwerk[2] != '\\')
                return laufwerk;

            return $@"{lfw}:\";
        }

    }
}
