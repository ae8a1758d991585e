using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.IO;

namespace Vallalia.Stapelscan.V2.Models
{
    /// <summary>
    /// Klasse zum Zugriff auf INI-Dateien. Beim ersten Zugriff auf Abschnitte wird der komplette Abschnitt vorgeladen/-lesen
    /// und im Speicher der Instanz gehalten. Es kann nur mit dieser Klasse gespeichert werden. Bei allen 
    /// uns bekannten Anwendungen ist dies technisch aber kein Problem.
    /// </summary>
    internal class SimpleIniDocument
    {
        #region Klassenvariablen ***********************************************
        private readonly string _iniFileName;
        private DateTime _lastLoaded;
        private readonly Dictionary<string, string[]> _cachedSections;
        #endregion

        #region Konstruktor ****************************************************
        internal SimpleIniDocument(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException(@"Name der INI-Datei leer.", "fileName");
            }
            _iniFileName = fileName;
            _cachedSections = new Dictionary<string, string[]>();
        }
        #endregion

        #region Öffentliche Methoden *******************************************

        /// <summary>
        /// Holt eine Zeile aus einer INI-Datei aus dem Cache für bessere Performance
        /// </summary>
        /// <param name="sectionName">Name des Abschnitts in der INI-Datei (ohne eckige Klammern)</param>
        /// <param name="key">Zu suchender Schlüssel</param>
        /// <returns>Wert der gefundenen Zeile (Wert nach dem ersten =)</returns>
        internal string GetLineCached(string sectionName, string key)
        {
            return GetLineCached(sectionName, key, null);
        }

        /// <summary>
        /// Holt eine Zeile aus einer INI-Datei aus dem Cache für bessere Performance
        /// </summary>
        /// <param name="sectionName">Name des Abschnitts in der INI-Datei (ohne eckige Klammern)</param>
        /// <param name="key">Zu suchender Schlüssel</param>
        /// <param name="defaultValue">Ist die Zeile nicht vorhanden, wird dieser Wert zurückgegeben.</param>
        /// <returns>Wert der gefundenen Zeile (Wert nach dem ersten =)</returns>
        internal string GetLineCached(string sectionName, string key, string defaultValue)
        {
            foreach (string line in GetSection(sectionName))
            {
                // Matches the whole key before the '=', ignoring case: key "Port" does not match a line "PortB=1".
                // The first matching line in file order wins.
                if (MatchesKey(line, key) && line.IndexOf('=') >= 0)
                {
                    // Splits at the first '=' only, so values may contain '='. A matching line
                    // without '=' is skipped.
                    return line.Split(new[] { '=' }, 2)[1];
                }
            }
            return defaultValue;
        }

        #endregion

        #region Eigenschaften **************************************************

        internal string FileName { get { return _iniFileName; } }
        #endregion

        #region Private Methoden ***********************************************

        /// <summary>
        /// Holt gecachte Zeilen eines Abschnitts
        /// </summary>
        /// <param name="sectionName">Name des Abschnitts</param>
        internal string[] GetSection(string sectionName)
        {
            if (!File.Exists(_iniFileName))
            {
                return new string[0];
            }

            // Locks on the cache dictionary so that clearing it and filling it stay consistent
            // between threads sharing one instance.
            lock (_cachedSections)
            {
                try
                {
                    // read last write time of file
                    DateTime lastModified = File.GetLastWriteTime(_iniFileName);

                    // if cache is dirty, reset...
                    if (lastModified != _lastLoaded)
                    {
                        _cachedSections.Clear();
                        _lastLoaded = lastModified;
                    }

                    // read cached sections
                    if (_cachedSections.ContainsKey(sectionName.ToLower()))
                    {
                        return _cachedSections[sectionName.ToLower()];
                    }

                    // section not loaded? => load section and add it
                    string[] sectionData = LoadSection(sectionName, _iniFileName);
                    _cachedSections.Add(sectionName.ToLower(), sectionData);
                    return sectionData;
                }
                catch
                {
                    // Fehler beim Lesen der ini... deswegen immer ein leeres Array zurückgeben
                    return new string[0];
                }
            }
        }
        #endregion

        #region Interne statische Methoden *************************************

        internal static void WriteLine(string sectionName, string key, string value, string fileName)
        {
            // Reads the file directly, bypassing any instance cache; a cache only notices the
            // change through the file's last write time.
            var lines = LoadSection(sectionName, fileName);
            int i = 0;
            foreach (string line in lines)
            {
                if (MatchesKey(line, key))
                {
                    if (string.IsNullOrEmpty(value))
                    {
                        // An empty or null value blanks the line instead of writing "key=", and
                        // blank lines are dropped on the next load, so this deletes the key.
                        lines[i] = "";
                    }
                    else
                    {
                        lines[i] = key + "=" + value;
                    }
                    // Only the first line matching the key is replaced; later matches stay.
                    SaveSection(sectionName, lines, fileName);
                    return;
                }
                i++;
            }
            // Key not found: the line is appended to the section. An empty value still writes
            // "key=" here.
            string[] newLines = new string[lines.Length + 1];
            lines.CopyTo(newLines, 0);
            newLines[newLines.Length - 1] = key + "=" + value;
            SaveSection(sectionName, newLines, fileName);
        }

        internal static string GetLine(string sectionName, string key, string fileName)
        {
            return GetLine(sectionName, key, fileName, null);
        }

        internal static string GetLine(string sectionName, string key, string fileName, string defaultValue)
        {
            var lines = LoadSection(sectionName, fileName);
            foreach (string line in lines)
            {
                if (MatchesKey(line, key) && line.IndexOf('=') >= 0)
                {
                    return line.Split(new[] { '=' }, 2)[1];
                }
            }
            return defaultValue;
        }

        private static bool MatchesKey(string line, string key)
        {
            if (string.Compare(key, 0, line, 0, key.Length, true) != 0)
            {
                return false;
            }
            string rest = line.Substring(key.Length).TrimStart();
            return rest.Length == 0 || rest[0] == '=';
        }

        internal static string[] LoadSection(string sectionName, string fileName)
        {
            if (File.Exists(fileName))
            {
                var sr = new StreamReader(fileName, Encoding.Default);
                string content = sr.ReadToEnd();
                sr.Close();
                // Splitting on both '\r' and '\n' turns "\r\n" into an empty entry, which the
                // length check below drops; blank lines are never returned.
                string[] lines = content.Split(new[] { '\n', '\r' });
                bool inSect = false;
                var sectLines = new ArrayList();
                for (int i = 0; i < lines.Length; i++)
                {
                    if (lines[i].Length > 0)
                    {
                        if (lines[i].StartsWith("["))
                        {
                            // The header text is taken as everything between the first and last
                            // character, so "[Name]" yields "Name"; a trailing "]" is assumed, not
                            // checked.
                            if (string.Compare(sectionName, lines[i].Substring(1, lines[i].Length - 2), StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                inSect = true;
                                continue;
                            }
                            if (inSect)
                            {
                                // Reading stops at the next header, so if the section name appears
                                // twice, only the first block is returned.
                                break;
                            }
                        }
                        else
                        {
                            if (inSect)
                            {
                                sectLines.Add(lines[i]);
                            }
                        }
                    }
                }
                return (string[])sectLines.ToArray(typeof(string));
            }
            return new string[0];
        }

        internal static void SaveSection(string sectionName, string keysAndValues, string fileName)
        {
            // The header is always written back in lower case; lookups ignore case, so reading is
            // unaffected.
            sectionName = string.Concat("[", sectionName.ToLower(), "]");
            string lines = string.Empty;
            if (File.Exists(fileName))
            {
                var sr = new StreamReader(fileName, Encoding.Default);
                string content = sr.ReadToEnd();
                sr.Close();
                string[] allLines = content.Split(new[] { '\r', '\n' });
                bool inSect = false;
                var sectLines = new ArrayList();
                foreach (string lin in allLines)
                {
                    if (lin.Length > 0)
                    {
                        if (lin.StartsWith("["))
                        {
                            // Every block with this name is dropped and its lines are skipped
                            // while inSect is true; the new section is appended once at the end of
                            // the file.
                            if (string.Compare(lin, sectionName, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                inSect = true;
                            }
                            else
                            {
                                inSect = false;
                                sectLines.Add(lin);
                            }
                        }
                        else
                        {
                            if (!inSect)
                            {
                                sectLines.Add(lin);
                            }
                        }
                    }
                }

                // With no keys the section is simply removed, and its header is not written
                // either.
                if (keysAndValues.Length > 0)
                {
                    // The rest of the file is joined with "\r\n" and the section is placed after
                    // it, so a rewritten section moves to the end of the file and loses its blank
                    // lines.
                    lines = string.Concat(String.Join("\r\n", ((string[])sectLines.ToArray(typeof(string)))), "\r\n", sectionName, "\r\n", keysAndValues);
                }
                else
                {
                    lines = string.Concat(String.Join("\r\n", ((string[])sectLines.ToArray(typeof(string)))));
                }
            }
            else
            {
                if (keysAndValues.Length > 0)
                {
                    lines = String.Concat(sectionName, "\r\n", keysAndValues);
                }
            }
            // The file is always overwritten, even with no content; when the file is missing and
            // there are no keys, this creates an empty file.
            var sw = new StreamWriter(fileName, false, Encoding.Default);
            if (lines.Length > 0)
            {
                sw.Write(lines);
            }
            sw.Close();
        }

        internal static void SaveSection(string sectionName, string[] keysAndValues, string fileName)
        {
            SaveSection(sectionName, String.Join("\r\n", keysAndValues), fileName);
        }
        #endregion
    }
}
