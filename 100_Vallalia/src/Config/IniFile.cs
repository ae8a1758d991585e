using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;

namespace Vallalia.Config
{
	/// <summary>
	/// Eine Ini-Datei (Abschnitte in eckigen Klammern, Einträge Schlüssel=Wert). Der Inhalt wird im Speicher gehalten
	/// und neu eingelesen, sobald sich die Datei auf dem Datenträger geändert hat. Abschnitte und Schlüssel
	/// werden ohne Rücksicht auf Groß-/Kleinschreibung gesucht; jede Änderung wird sofort in die Datei geschrieben.
	/// </summary>
	public class IniFile
	{
		readonly string fileName;
		readonly object sync = new object();
		List<string> lines;
		bool loadedExists;
		DateTime loadedStamp;
		long loadedLength;

		public IniFile(string fileName)
		{
			if (string.IsNullOrEmpty(fileName)) {
				throw new ArgumentException("Kein Dateiname angegeben.", "fileName");
			}
			this.fileName = Path.GetFullPath(fileName);
		}

		/// <summary>
		/// Der vollständige Name der Datei.
		/// </summary>
		public string FileName
		{
			get { return fileName; }
		}

		/// <summary>
		/// True, wenn die Datei vorhanden ist.
		/// </summary>
		public bool Exists
		{
			get { return File.Exists(fileName); }
		}

		/// <summary>
		/// True, wenn die Werte im Speicher nicht dem Stand der Datei entsprechen (noch nicht gelesen,
		/// seitdem geändert, angelegt oder gelöscht).
		/// </summary>
		public bool IsOutOfDate
		{
			get {
				lock (sync) {
					if (lines == null) {
						return true;
					}
					var info = new FileInfo(fileName);
					return info.Exists != loadedExists || (info.Exists && (info.LastWriteTimeUtc != loadedStamp || info.Length != loadedLength));
				}
			}
		}

		/// <summary>
		/// True, wenn die Datei geschrieben (bzw. im vorhandenen Verzeichnis angelegt) werden kann.
		/// </summary>
		public bool IsWritable
		{
			get {
				try {
					if (File.Exists(fileName)) {
						using (new FileStream(fileName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite)) { }
						return true;
					}
					var dir = Path.GetDirectoryName(fileName);
					return Directory.Exists(dir) && (new DirectoryInfo(dir).Attributes & FileAttributes.ReadOnly) == 0;
				} catch (IOException) {
					return false;
				} catch (UnauthorizedAccessException) {
					return false;
				}
			}
		}

		/// <summary>
		/// True, wenn die Datei vorhanden ist und gelesen werden kann.
		/// </summary>
		public bool CanRead
		{
			get {
				try {
					using (new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) { }
					return true;
				} catch (IOException) {
					return false;
				} catch (UnauthorizedAccessException) {
					return false;
				}
			}
		}

		/// <summary>
		/// Gibt den Wert zurück, oder null, wenn der Eintrag fehlt.
		/// </summary>
		public string GetValue(string section, string key)
		{
			return GetValue(section, key, null);
		}

		/// <summary>
		/// Gibt den Wert zurück, oder defaultValue, wenn der Eintrag fehlt.
		/// </summary>
		public string GetValue(string section, string key, string defaultValue)
		{
			lock (sync) {
				EnsureLoaded();
				int sectionLine = FindSection(section);
				if (sectionLine < 0) {
					return defaultValue;
				}
				int keyLine = FindKey(sectionLine, key);
				return keyLine < 0 ? defaultValue : ValueOf(lines[keyLine]);
			}
		}

		/// <summary>
		/// Gibt den Wert als T zurück (invariante Kultur). Fehlt der Eintrag, ist er leer oder lässt er sich
		/// nicht umwandeln, wird defaultValue zurückgegeben.
		/// </summary>
		public T GetValue<T>(string section, string key, T defaultValue)
		{
			var s = GetValue(section, key, null);
			if (string.IsNullOrEmpty(s)) {
				return defaultValue;
			}
			if (typeof(T) == typeof(string)) {
				return (T)(object)s;
			}
			try {
				var converter = TypeDescriptor.GetConverter(typeof(T));
				return (T)converter.ConvertFromString(null, CultureInfo.InvariantCulture, s.Trim());
			} catch (Exception ex) when (ex is FormatException || ex is NotSupportedException || ex is ArgumentException || ex.InnerException is FormatException || ex.InnerException is OverflowException) {
				return defaultValue;
			}
		}

		public T GetValue<T>(string section, string key)
		{
			return GetValue(section, key, default(T));
		}

		/// <summary>
		/// Alle Einträge eines Abschnitts (leer, wenn der Abschnitt fehlt).
		/// </summary>
		public IDictionary<string, string> GetValues(string section)
		{
			var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			lock (sync) {
				EnsureLoaded();
				int sectionLine = FindSection(section);
				if (sectionLine >= 0) {
					for (int i = sectionLine + 1; i < lines.Count && !IsSection(lines[i]); i++) {
						var k = KeyOf(lines[i]);
						if (k != null && !result.ContainsKey(k)) {
							result.Add(k, ValueOf(lines[i]));
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Schreibt den Wert; null löscht den Eintrag.
		/// </summary>
		public void SetValue(string section, string key, string value)
		{
			lock (sync) {
				EnsureLoaded();
				Set(section, key, value);
				Save();
			}
		}

		/// <summary>
		/// Schreibt den Wert in invarianter Kultur; null löscht den Eintrag.
		/// </summary>
		public void SetValue<T>(string section, string key, T value)
		{
			SetValue(section, key, value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Liest einen Wert aus der Datei fileName.
		/// </summary>
		public static string GetValue(string fileName, string section, string key, string defaultValue)
		{
			return new IniFile(fileName).GetValue(section, key, defaultValue);
		}

		/// <summary>
		/// Schreibt einen Wert in die Datei fileName; null löscht den Eintrag.
		/// </summary>
		public static void SetValue(string section, string key, string value, string fileName)
		{
			new IniFile(fileName).SetValue(section, key, value);
		}

		/// <summary>
		/// Schreibt alle Einträge von values in den Abschnitt section der Datei fileName.
		/// </summary>
		public static void SaveSection(string fileName, string section, IDictionary<string, string> values)
		{
			var ini = new IniFile(fileName);
			lock (ini.sync) {
				ini.EnsureLoaded();
				foreach (var pair in values) {
					ini.Set(section, pair.Key, pair.Value);
				}
				ini.Save();
			}
		}

		void EnsureLoaded()
		{
			if (!IsOutOfDate) {
				return;
			}
			var info = new FileInfo(fileName);
			loadedExists = info.Exists;
			if (loadedExists) {
				loadedStamp = info.LastWriteTimeUtc;
				loadedLength = info.Length;
				lines = new List<string>(File.ReadAllLines(fileName, Encoding.Default));
			} else {
				lines = new List<string>();
			}
		}

		void Save()
		{
			File.WriteAllLines(fileName, lines.ToArray(), Encoding.Default);
			var info = new FileInfo(fileName);
			loadedExists = true;
			loadedStamp = info.LastWriteTimeUtc;
			loadedLength = info.Length;
		}

		void Set(string section, string key, string value)
		{
			int sectionLine = FindSection(section);
			if (sectionLine < 0) {
				if (value == null) {
					return;
				}
				lines.Add("[" + section + "]");
				lines.Add(key + "=" + value);
				return;
			}
			int keyLine = FindKey(sectionLine, key);
			if (value == null) {
				if (keyLine >= 0) {
					lines.RemoveAt(keyLine);
				}
			} else if (keyLine >= 0) {
				lines[keyLine] = key + "=" + value;
			} else {
				// Hinter den letzten Eintrag des Abschnitts, vor folgende Leerzeilen.
				int insert = sectionLine + 1;
				for (int i = sectionLine + 1; i < lines.Count && !IsSection(lines[i]); i++) {
					if (lines[i].Trim().Length > 0) {
						insert = i + 1;
					}
				}
				lines.Insert(insert, key + "=" + value);
			}
		}

		int FindSection(string section)
		{
			for (int i = 0; i < lines.Count; i++) {
				if (IsSection(lines[i])) {
					var t = lines[i].Trim();
					if (string.Equals(t.Substring(1, t.IndexOf(']') - 1).Trim(), section, StringComparison.OrdinalIgnoreCase)) {
						return i;
					}
				}
			}
			return -1;
		}

		int FindKey(int sectionLine, string key)
		{
			for (int i = sectionLine + 1; i < lines.Count && !IsSection(lines[i]); i++) {
				if (string.Equals(KeyOf(lines[i]), key, StringComparison.OrdinalIgnoreCase)) {
					return i;
				}
			}
			return -1;
		}

		static bool IsSection(string line)
		{
			var t = line.TrimStart();
			return t.StartsWith("[") && t.IndexOf(']') > 0;
		}

		static string KeyOf(string line)
		{
			var t = line.TrimStart();
			if (t.StartsWith(";") || t.StartsWith("#")) {
				return null;
			}
			int eq = t.IndexOf('=');
			return eq <= 0 ? null : t.Substring(0, eq).Trim();
		}

		static string ValueOf(string line)
		{
			var v = line.Substring(line.IndexOf('=') + 1).Trim();
			if (v.Length >= 2 && ((v[0] == '"' && v[v.Length - 1] == '"') || (v[0] == '\'' && v[v.Length - 1] == '\''))) {
				v = v.Substring(1, v.Length - 2);
			}
			return v;
		}
	}
}
