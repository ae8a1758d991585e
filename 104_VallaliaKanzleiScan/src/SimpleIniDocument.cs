#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

#endregion

namespace Vallalia.Kanzlei.Scan {
  #region

  /// <summary>
  /// Factory-Klasse zum Laden und Speichern von Ini-Dateien.
  /// </summary>

  #endregion

  internal class SimpleIniDocument {
    #region Private Fields

    private String iniFileName;
    private DateTime lastLoaded;
    private Dictionary<String, String[]> cachedSections;

    #endregion

    #region Constructors

    /// <summary>
    /// Standard-Konstruktor für ein NEUES Ini-Dokument.
    /// </summary>
    /// <param name="fileName">Name des Ini-Dokuments.</param>
    public SimpleIniDocument(String fileName) {
      if (String.IsNullOrEmpty(fileName))
        throw new ArgumentException("Name der INI-Datei leer.", "fileName");

      this.iniFileName = fileName;
      this.cachedSections = new Dictionary<String, String[]>();
    }

    #endregion

    #region Public Static Methods

    /// <summary>
    /// Schreibt einen Wert in INI-Datei.
    /// </summary>
    /// <param name="sectionName">Abschnitt im Ini-Dokument</param>
    /// <param name="key">Schlüssel im Abschnitt.</param>
    /// <param name="value">Zu setzender Wert.</param>
    /// <param name="fileName">Name des Ini-Dokuments.</param>
    public static void WriteLine(String sectionName, String key, String value, String fileName) {
      String[] lines = LoadSection(sectionName, fileName);

      int index = 0;
      foreach (String line in lines) {
        // Case-insensitive match on the key followed by '=', blanks allowed before the '=': key
        // "Scan" does not match a line "ScanPath=...". A line shorter than the key compares as
        // different rather than throwing.
        if (MatchesKey(line, key)) {
          // An empty or null value blanks the line instead of removing it; SaveSection joins the
          // array, so the blank stays in the joined text but is dropped on the next read because
          // empty lines are skipped.
          if (String.IsNullOrEmpty(value))
            lines[index] = "";
          else
            lines[index] = key + "=" + value;
          SaveSection(sectionName, lines, fileName);
          return;
        }

        index++;
      }

      // Neues Element anlegen
      String[] newLines = new String[lines.Length + 1];
      lines.CopyTo(newLines, 0);
      newLines[newLines.Length - 1] = key + "=" + value;

      SaveSection(sectionName, newLines, fileName);
    }

    /// <summary>
    /// Liest einen Wert aus dem angegebenen Ini-Dokument.
    /// </summary>
    /// <param name="sectionName"></param>
    /// <param name="key">Name des Wertes</param>
    /// <param name="fileName">Name des Ini-Dokuments.</param>
    /// <returns>Gelesenen Wert.</returns>
    public static String GetLine(String sectionName, String key, String fileName) {
      return GetLine(sectionName, key, fileName, null);
    }

    /// <summary>
    /// Liest einen Wert aus dem angegebenen Ini-Dokument.
    /// </summary>
    /// <param name="sectionName"></param>
    /// <param name="key">Name des Wertes.</param>
    /// <param name="defaultValue">Vorgabewert wenn kein Eintrag in den Einstellungen gefunden wird.</param>
    /// <param name="fileName">Name des Ini-Dokuments.</param>
    /// <returns>Gelesenen Wert.</returns>
    public static String GetLine(String sectionName, String key, String fileName, String defaultValue) {
      foreach (String line in LoadSection(sectionName, fileName))
        if (MatchesKey(line, key))
          return line.Split(new char[] { '=' }, 2)[1];

      return defaultValue;
    }

    /// <summary>
    /// Liest einen Wert aus dem angegebenen Abschnitt (Section) im Cache.
    /// </summary>
    /// <param name="sectionName"></param>
    /// <param name="key">Name des Wertes.</param>
    /// <returns></returns>
    public String GetLineCached(String sectionName, String key) {
      return GetLineCached(sectionName, key, null);
    }

    /// <summary>
    /// Liest einen Wert aus dem angegebenen Abschnitt (Section) im Cache.
    /// </summary>
    /// <param name="sectionName"></param>
    /// <param name="key">Name des Wertes.</param>
    /// <param name="defaultValue">Vorgabewert wenn kein Eintrag in den Einstellungen gefunden wird.</param>
    /// <returns></returns>
    public String GetLineCached(String sectionName, String key, String defaultValue) {
      foreach (String line in GetSection(sectionName))
        if (MatchesKey(line, key))
          return line.Split(new char[] { '=' }, 2)[1];

      return defaultValue;
    }
    #endregion

    #region Eigenschaften

    /// <summary>
    /// Liefert dem Namen des INI-Dokuments zurück.
    /// </summary>
    public string FileName {
      get { return iniFileName; }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Liefert die gewünschte Section.
    /// </summary>
    /// <param name="sectionName">Name der gewünschten Section.</param>
    /// <returns>String-Array mit den Key-Value-Pairs als String; ansonsten ein leeres Array.</returns>
    public String[] GetSection(String sectionName) {
      // Checked outside the lock; a missing file returns an empty array without touching the cache
      // or lastLoaded.
      if (!File.Exists(iniFileName))
        return new String[] { };

      lock (cachedSections) {
        try {
          // The cache is keyed on the file's last write time: any change, including one made by
          // WriteLine, empties the whole cache on the next call. Writes within the file system's
          // timestamp resolution may go unnoticed.
          DateTime thisLastWriteTime = File.GetLastWriteTime(iniFileName);
          if (thisLastWriteTime != lastLoaded) {
            // Änderung an der Datei geschehen, damit noch mal neuladen
            cachedSections.Clear();
            lastLoaded = thisLastWriteTime;
          }

          String[] section;
          // Cache keys are lower-cased so "Scan" and "scan" share one entry, matching the
          // case-insensitive header comparison in LoadSection.
          if (cachedSections.ContainsKey(sectionName.ToLower())) {
            section = cachedSections[sectionName.ToLower()];
          } else {
            String[] thisSection = LoadSection(sectionName, iniFileName);
            cachedSections.Add(sectionName.ToLower(), thisSection);
            section = thisSection;
          }
          return section;
        } catch {
          return new String[] { };
        }
      }
    }

    #endregion

    #region Interne Methoden

    private static Boolean MatchesKey(String line, String key) {
      return String.Compare(key, 0, line, 0, key.Length, true) == 0 && line.Substring(key.Length).TrimStart().StartsWith("=");
    }

    /// <summary>
    /// Liest die Einträge einer Section in ein String-Array ein.
    /// </summary>
    /// <param name="sectionName">Name der Section, die geladen werden soll.</param>
    /// <returns>String-Array mit den Key-Value-Pairs als String; ansonsten ein leeres Array.</returns>
    internal static String[] LoadSection(String sectionName, String fileName) {
      if (File.Exists(fileName)) {
        StreamReader sr = new StreamReader(fileName, Encoding.Default);
        String allText = sr.ReadToEnd();
        sr.Close();

        // Splitting on both '\r' and '\n' turns each CRLF into one empty entry, which the length
        // check below skips.
        String[] lines = allText.Split('\n', '\r');
        Boolean isCorrectSection = false;
        ArrayList sectionLines = new ArrayList();

        for (Int32 i = 0; i < lines.Length; i++) {
          String line = lines[i];
          if (line.Length > 0) {
            if (line.StartsWith("[")) { //: Section
              // Assumes the header ends in ']' and drops the last character; "[scan]" yields
              // "scan". A lone "[" makes Substring(1, -1) throw.
              if (String.Compare(sectionName, line.Substring(1, line.Length - 2), true) == 0)
                isCorrectSection = true;
              else if (isCorrectSection)
                break; // Gelesener Bereich endet, da nächstes Section-Tag gefunden wurde.
            } else {
              if (isCorrectSection)
                sectionLines.Add(line);
            }
          }
        }
        return (String[])sectionLines.ToArray(typeof(String));
      } else {
        return new String[] { };
      }
    }

    /// <summary>
    /// Schreibt die Einträge einer Section in das Ini-Dokument.
    /// </summary>
    /// <param name="sectionName">Name der Section, die gespeichert werden soll.</param>
    /// <param name="keysAndValues"></param>
    internal static void SaveSection(String sectionName, String keysAndValues, String fileName) {
      // The header is always written lower-cased; lookups compare without case, so "[Scan]" on
      // disk is still found and replaced.
      sectionName = "[" + sectionName.ToLower() + "]";
      String newFileContent = "";

      if (File.Exists(fileName)) { // Datei existiert, Section entfernen und dann neue anfügen.
        StreamReader sr = new StreamReader(fileName, Encoding.Default);
        String allText = sr.ReadToEnd();
        sr.Close();

        Boolean isCorrectSection = false;
        ArrayList sectionLines = new ArrayList();

        String[] lines = allText.Split('\r', '\n');
        foreach (String line in lines) {
          if (line.Length > 0) {
            if (line.StartsWith("[")) { //: Section
              // Every block with this header is dropped, including duplicates, while other
              // sections keep their order; the rewritten section is always appended at the end of
              // the file.
              if (String.Compare(line, sectionName, true) == 0) {
                isCorrectSection = true;
              } else {
                isCorrectSection = false;
                sectionLines.Add(line);
              }
            } else if (!isCorrectSection)
              sectionLines.Add(line);
          }
        }
        // Empty content removes the section entirely, header included.
        if (keysAndValues.Length > 0)
          newFileContent = String.Join("\r\n", (String[])sectionLines.ToArray(typeof(String))) + "\r\n" +
                           sectionName + "\r\n" + keysAndValues;
        else
          newFileContent = String.Join("\r\n", (String[])sectionLines.ToArray(typeof(String)));
      } else { // Datei existiert nicht, dann einfach den Text anhängen
        if (keysAndValues.Length > 0)
          newFileContent = sectionName + "\r\n" + keysAndValues;
      }

      // The file is truncated and rewritten in full; if the write fails partway, the previous
      // content is lost. Nothing serialises concurrent writers.
      StreamWriter sw = new StreamWriter(fileName, false, Encoding.Default);
      if (newFileContent.Length > 0)
        sw.Write(newFileContent);
      sw.Close();
    }

    /// <summary>
    /// Schreibt die Einträge einer Section in das Ini-Dokument.
    /// </summary>
    /// <param name="sectionName">Name der Section, die gespeichert werden soll.</param>
    /// <param name="keysAndValues">Array mit Key-Value-Paaren (Key1=Value1)</param>
    internal static void SaveSection(String sectionName, String[] keysAndValues, String fileName) {
      SaveSection(sectionName, string.Join("\r\n", keysAndValues), fileName);
    }

    #endregion
  }
}
