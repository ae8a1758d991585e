using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;

namespace Vallalia.Utils.Ini
{
	/// <summary>
	/// Ein INI-Reader.
	/// </summary>
	/// <remarks>
	/// <alert>
	/// Die Java- und Dot.Net-Implementationen unterscheiden sich im Umgang mit Vorkommen
	/// von doppelten Einträgen in einem Abschnitt. Die Bibliothek von Dot.Net liefert den
	/// zuletzt gefundenen Eintrag. Die Java-Klasse <c>java.util.Properties</c> interpretiert
	/// die Groß-/Kleinschreibung der Einträge, sodass sowohl <c>foo=bar</c> als auch
	/// <c>FOO=batz</c> in einem Abschnitt vorkommen können.
	/// </alert>
	/// </remarks>
	[Obsolete("Vallalia.Config.IniFile verwenden.", true)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SimpleIniDocument
	{
		private readonly string iniFileName;
		private readonly Dictionary<string, IDictionary<string, string>> cachedSections;
		private DateTime lastLoaded;

		/// <summary>
		/// Erzeugt eine neue Instanz der Klasse <see cref="SimpleIniDocument"/>.
		/// </summary>
		/// <param name="fileName">Der Name der INI-Datei.</param>
		public SimpleIniDocument(string fileName)
		{
			if (string.IsNullOrEmpty(fileName))
			{
				throw new ArgumentException("Name der INI-Datei leer.", "fileName");
			}

			this.iniFileName = fileName;
			this.cachedSections = new Dictionary<string, IDictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Ruft den Namen der INI-Datei ab.
		/// </summary>
		public string FileName
		{
			get	{ return this.iniFileName; }
		}

		/// <summary>
		/// Ermittelt, ob die INI-Datei neu geladen werden muss.
		/// </summary>
		[Browsable(false)]
		public bool IsOutOfDate
		{
			get
			{
				try 
				{
					if (this.lastLoaded == DateTime.MinValue)
					{
						return true;
					} 
					else if (File.GetLastWriteTime(this.iniFileName) != this.lastLoaded)
					{
						// Resetting the timestamp makes every later check report stale, even one
						// made while the cache is being rebuilt. The flag is cleared only by the
						// next reload.
						this.lastLoaded = DateTime.MinValue;
						return true;
					}
					else
					{
						return false;
					}
				}
				catch 
				{ 
					// Any failure while reading the write time, such as a missing file or no
					// access, counts as stale, so the next read reloads the file.
					return true;
				}
			}
		}

		/// <summary>
		/// Ruft den Wert des angegebenen Schlüssel-Wert-Paars im angegebenen Abschnitt muss.
		/// </summary>
		/// <param name="sectionName">Der Name des Abschnitts.</param>
		/// <param name="key">Der Name des Schlüssels.</param>
		/// <returns>
		/// Ein Zeichenfolge, die den Wert des angeforderte Schlüssel-Wert-Paar im angegebenen
		/// Abschnitt enthält; andernfalls <c>null</c>, falls der Abschnitt oder der Schlüssel nicht
		/// existieren.
		/// </returns>
		public string GetLineCached(string sectionName, string key)
		{
			return this.GetLineCached(sectionName, key, null);
		}

		/// <summary>
		/// Ruft den Wert des angegebenen Schlüssel-Wert-Paars im angegebenen Abschnitt muss.
		/// </summary>
		/// <param name="sectionName">Der Name des Abschnitts.</param>
		/// <param name="key">Der Name des Schlüssels.</param>
		/// <param name="defaultValue">Der Wert, der geliefert wird, falls der Schlüssel nicht gefunden wird.</param>
		/// <returns>
		/// Ein Zeichenfolge, die den Wert des angeforderten Schlüssel-Wert-Paar im angegebenen Abschnitt
		/// enthält; falls der Abschnitt oder der Schlüssel nicht vorhanden sind, der Wert von <paramref name="defaultValue"/>.
		/// </returns>
		public string GetLineCached(string sectionName, string key, string defaultValue)
		{
			string result;

			if (this.GetValues(sectionName).TryGetValue(key, out result))
			{
				return result;
			}
			else
			{
				return defaultValue;
			}
		}

		/// <summary>
		/// Ruft alle Schlüssel-Wert-Paare eines Abschnitts ab.
		/// </summary>
		/// <param name="sectionName">Der Name des Abschnitts.</param>
		/// <returns>
		/// Eine Aufzählung aller Schlüssel-Wert-Paare des angegebenen Ausschnitts, ohne
		/// definierende Zeichen der INI-Datei („<c>[</c>“, „<c>]</c>“ und „<c>=</c>“).
		/// </returns>
		/// <exception cref="FormatException">In der INI-Datei enthaltene Zeile ungültiges Format</exception>
		[Obsolete("GetValues(string) verwenden.", true)]
		public string[] GetSection(string sectionName)
		{
			IDictionary<string, string> result = this.GetValues(sectionName);
			List<string> lines = new List<string>(result.Count);

			foreach (KeyValuePair<string, string> pair in result)
			{
				lines.Add(pair.Key + "=" + pair.Value);
			}

			return lines.ToArray();
		}

		/// <summary>
		/// Ruft alle Schlüssel-Wert-Paare eines Abschnitts ab.
		/// </summary>
		/// <param name="sectionName">Der Name des Abschnitts.</param>
		/// <returns>
		/// Eine Aufzählung aller Schlüssel-Wert-Paare des angegebenen Ausschnitts, ohne
		/// definierende Zeichen der INI-Datei („<c>[</c>“, „<c>]</c>“ und „<c>=</c>“).
		/// </returns>
		/// <exception cref="FormatException">In der INI-Datei enthaltene Zeile ungültiges Format</exception>
		public IDictionary<string, string> GetValues(string sectionName)
		{
			lock (this.cachedSections) 
			{
				try 
				{
					IDictionary<string, string> result;

					if (this.IsOutOfDate) 
					{
						// A stale file drops every cached section, not just the requested one.
						// This is because a single write time covers the whole file.
						this.cachedSections.Clear();
					}
					else if (cachedSections.TryGetValue(sectionName, out result)) 
					{
						return result;
					}
			
					// The load fills lastLoaded with the file's write time. A cache filled after
					// this point stays valid until that time changes.
					result = ParseSection(LoadSection(sectionName, this.iniFileName, out this.lastLoaded));
					this.cachedSections.Add(sectionName, result);

					return result;
				}
				catch
				{
					// All read errors are swallowed and the caller gets an empty dictionary.
					// Nothing is cached for that call, so the next call tries again.
					return new Dictionary<string, string>();
				}
			}
		}

		internal static string[] LoadSection(string sectionName, string fileName, out DateTime lastWriteTime)
		{
			if (File.Exists(fileName))
			{
				lastWriteTime = File.GetLastWriteTime(fileName);

				string iniContent;
				using (StreamReader reader = new StreamReader(
					fileName, 
					Encoding.Default))
				{
					iniContent = reader.ReadToEnd();
				}

				// Splitting on both CR and LF with empty entries removed handles any line ending.
				// It also means blank lines never reach the parser.
				string[] lines = iniContent.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);

				bool found = false;
				List<string> result = new List<string>(lines.Length);

				string builder = "[" + sectionName + "]";
				for (int i = 0; i < lines.Length; ++i)
				{
					string line = lines[i];

					// Neuer Abschnitt?
					if (line.StartsWith("["))
					{
						// selbiger, nach dem wir suchen?
						// dann finden
						if (string.Equals(builder, line, StringComparison.OrdinalIgnoreCase))
						{
							found = true;
							continue;
						}
						// sonst: schon gefunden? dann fertig
						else if (found)
						{
							// Reading stops at the first section that follows the target. A second
							// block with the same name further down is never read.
							break;
						}
					}

					// akt. Abschnitt gefunden?
					else if (found)
					{
						result.Add(line);
					}
				}

				return result.ToArray();
			}
			else 
			{
				lastWriteTime = DateTime.MinValue;
				return new string[] {};
			}
		}

		private static IDictionary<string, string> ParseSection(string[] lines)
		{
			Dictionary<string, string> result = new Dictionary<string, string>(lines.Length, StringComparer.OrdinalIgnoreCase);

			foreach (string line in lines)
			{
				if (!string.IsNullOrEmpty(line) && !line.StartsWith(";"))
				{
					// Only the first '=' splits, so "a=b=c" yields key "a" and value "b=c". A line
					// with no value, such as "a=", gives one part and is skipped.
					string[] kv = line.Split(new char[]{'='}, 2, StringSplitOptions.RemoveEmptyEntries);
					if (kv.Length == 2) 
					{
						// A later duplicate key overwrites an earlier one, and keys compare
						// ignoring case.
						result[kv[0].Trim()] = kv[1].Trim();
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Ermittelt den Wert eines Abschnitts.
		/// </summary>
		/// <param name="section">Der Name des Abschnitts.</param>
		/// <param name="key">Der gesuchte Schlüssel.</param>
		/// <param name="value">Der Wert des Schlüssels; falls der Schlüssel nicht gefunden wird, wird <c>null</c> geliefert.</param>
		/// <returns>
		/// true, falls der gesuchte Schlüssel gefunden wird; andernfalls false.
		/// </returns>
		public bool TryGetSetting(string section, string key, out string value)
		{
			return this.GetValues(section).TryGetValue(key, out value);
		}

		/// <summary>
		/// Ermittelt, ob die Datei vorhanden ist.
		/// </summary>
		public bool Exists
		{
			get { return File.Exists(this.iniFileName); }
		}

		/// <summary>
		/// Schreibt einen Konfigurationsschlüssel in eine bestimmte Ini-Datei.
		/// </summary>
		/// <param name="section">The section.</param>
		/// <param name="key">The key.</param>
		/// <param name="value">The value.</param>
		public void WriteLine(string section, string key, string value)
		{
			WriteLine(section, key, value, this.FileName);
			// Forcing a reload makes the next read pick up the line just written, even if the
			// file's write time has not changed.
			this.lastLoaded = DateTime.MinValue;
		}

		/// <summary>
		/// Schreibt einen Konfigurationsschlüssel in eine bestimmte Ini-Datei.
		/// </summary>
		/// <param name="sectionName">The section name.</param>
		/// <param name="key">The key.</param>
		/// <param name="value">The value.</param>
		/// <param name="fileName">Name of the file.</param>
		public static void WriteLine(string sectionName, string key, string value, string fileName)
		{
			if (string.IsNullOrEmpty(key) || key.Trim().Length == 0)
			{
				throw new ArgumentException("Kein Schlüsselnamen angegeben.");
			}

			Dictionary<string, string> values = new Dictionary<string, string>();
			values.Add(key, value);
			AddToSection(fileName, sectionName, values);
		}

		/// <summary>
		/// Ergänzt oder erstellt einen Ini-Abschnitt mit Key-Value-Paaren.
		/// </summary>
		/// <param name="fileName">Der Name der Ini-Datei.</param>
		/// <param name="sectionName">Der Name des Abschnitts.</param>
		/// <param name="keysAndValues">Ein Aufzählung von Schlüssel-Wert-Paaren.</param>
		public static void AddToSection(
			string fileName, 
			string sectionName, 
			IDictionary<string, string> keysAndValues)
		{
			if (keysAndValues == null)
			{
				throw new ArgumentNullException("values");
			}

			if (string.IsNullOrEmpty(sectionName) || sectionName.Trim().Length == 0)
			{
				throw new ArgumentException("Kein Abschnitt angegeben.");
			}

			if (string.IsNullOrEmpty(fileName))
			{
				throw new ArgumentException("Kein Dateiname angegeben.");
			}

			if (keysAndValues.Count == 0)
			{
				return;
			}

			using (FileStream stream = File.Open(
					fileName, 
					FileMode.OpenOrCreate, 
					FileAccess.ReadWrite, 
					FileShare.None))
			{
				Dictionary<string, string> values = new Dictionary<string, string>(
					keysAndValues, StringComparer.OrdinalIgnoreCase);
				List<string> found = new List<string>(values.Count);
				string builder = "[" + sectionName + "]";

				// Datei ist nicht leer: Inhalt laden
				if (stream.Length > 0)
				{
					byte[] contents = new byte[stream.Length];
					// The cast to int limits this path to files under 2 GB.
					stream.Read(contents, 0, (int)stream.Length);

					// Lines are split on Environment.NewLine and on bare LF, so files with either
					// line ending are read line by line.
					string[] lines = Encoding.Default.GetString(contents).Split(
						new string[] { Environment.NewLine, "\n" }, StringSplitOptions.None);

					bool sectionFound = false;
					bool changed = false;
					int insertPosition = -1;
					int length = lines.Length;

					// vorhandene Schlüssel übernehmen oder ändern
					for (int i = 0; i < length; i++)
					{
						string line = lines[i];

						// Kommentar? ignorieren
						if (line.StartsWith(";"))
						{ 
							continue;
						}

						// Abschnittstrennzeichen?
						if (line.StartsWith("["))
						{
							// Abschnitt gefunden?
							if (string.Equals(builder, line.Trim(), StringComparison.OrdinalIgnoreCase))
							{
								sectionFound = true;
								continue;
							} 
							// falls wir bereits im Zielabschnitt sind,
							// ist jeder weitere Abschnitt der
							// richtige Punkt, um neue Werte einzufügen
							else if (sectionFound && insertPosition == -1) 
							{
								// New keys go just before the next section header. The end of the
								// target section is found only when another section follows it.
								insertPosition = i;
								break;
							}

						}

						// sind wir im richtigen Abschnitt, oder
						// können wir ihn erstmal noch ignorieren?
						else if (sectionFound)
						{
							// Key=Value auftrennen
							string[] splitted = line.Split(new char[] { '=' }, 2);
							// String.Split always returns at least one element, so this check
							// never skips a line.
							if (splitted.Length < 1) 
							{
								continue;
							}
							string key = splitted[0].Trim();

							// gesuchter Key?
							string value;
							if (values.TryGetValue(key, out value)) 
							{
								// RHS abweichend? Dann korrigieren.
								if (splitted.Length != 2 || splitted[1] != value)
								{
									lines[i] = key + "=" + value;
									// Keys are stored in lower case so the missing-key check below
									// can match them regardless of case.
									if (!found.Contains(key.ToLower()))
									{
										found.Add(key.ToLower());
									}
									changed = true;
								}
								// Alles schon wie gewünscht? Nichts tun
								else if (!found.Contains(key.ToLower()))
								{
									found.Add(key.ToLower());
								}
							}
						}
					}

					// alle Keys gefunden?
					if (found.Count == values.Count)
					{
						// Inhalt geändert?
						if (changed)
						{
							// zurückschreiben
							contents = Encoding.Default.GetBytes(string.Join(
								Environment.NewLine,
								lines));
						} 
						else 
						{
							// Nee? Dann nichts machen
							return;
						}
					}
					// fehlende Keys ergänzen
					else 
					{
						string[] newLines;
						
						if (sectionFound && insertPosition > -1)
						{
							// Example: 10 lines, 3 values and 1 found gives 12 slots. The 2
							// missing keys go in at insertPosition and the rest of the file is
							// shifted down.
							newLines = new string[length + values.Count - found.Count];
							Array.Copy(lines, 0, newLines, 0, insertPosition);
							int j = insertPosition;
							foreach (KeyValuePair<string, string> pair in values) 
							{
								if (!found.Contains(pair.Key.ToLower())) 
								{
									newLines[j++] = pair.Key + "=" + pair.Value;
								}
							}
							Array.Copy(lines, insertPosition, newLines, j, length - insertPosition);
						} 
						else 
						{
							// One extra slot is reserved for the "[name]" header when the section
							// does not exist yet. Otherwise the section ended at the end of the
							// file and the keys are simply appended.
							newLines = new string[length + values.Count - found.Count + (sectionFound ? 0 : 1)];
							Array.Copy(lines, newLines, length);
							int j = length;
							if (!sectionFound) 
							{
								newLines[j++] = builder;
							}

							foreach (KeyValuePair<string, string> pair in values) 
							{
								if (!found.Contains(pair.Key.ToLower())) 
								{
									newLines[j++] = pair.Key + "=" + pair.Value;
								}
							}
						}
						contents = Encoding.Default.GetBytes(string.Join(
							Environment.NewLine,
							newLines));
					}

					// Inhalt der Ini-Datei ersetzen und schreiben
					stream.Seek(0, SeekOrigin.Begin);
					stream.Write(contents, 0, contents.Length);
					// Truncating after the write removes leftover bytes whenever the new content
					// is shorter than the old.
					stream.SetLength(contents.Length);
				}
					// andernfalls: Ini-Datei neu anlegen
				else 
				{
					StringBuilder content = new StringBuilder();
					content.AppendLine(builder);

					foreach (KeyValuePair<string, string> pair in values) 
					{
						content.AppendLine(pair.Key + "=" + pair.Value);
					}

					byte[] contents = Encoding.Default.GetBytes(content.ToString());
					stream.Write(contents, 0, contents.Length);
				}
			}
		}

		/// <summary>
		/// Speichert einen Verbindungs-Abschnitt.
		/// </summary>
		/// <param name="fileName">The file name.</param>
		/// <param name="sectionName">The section name.</param>
		/// <param name="values">The keys and values.</param>
		public static void SaveSection(
			string fileName, 
			string sectionName, 
			IDictionary<string, string> values)
		{
			StringBuilder sb = new StringBuilder();
			if (values != null && values.Count > 0) 
			{
				foreach (KeyValuePair<string, string> keyAndValue in values) 
				{
					// Pairs with an empty key or an empty or null value are dropped. Passing only
					// such pairs removes the whole section.
					if (keyAndValue.Key.Length > 0 && !string.IsNullOrEmpty(keyAndValue.Value))
					{
						sb.AppendLine(string.Format("{0}={1}", keyAndValue.Key, keyAndValue.Value));
					}
				}
			}

			SaveSection(sectionName, sb.ToString(), fileName);
		}

		/// <summary>
		/// Liest einen Konfigurationsschlüssel aus
		/// </summary>
		/// <param name="sectionName">The section.</param>
		/// <param name="key">The key.</param>
		/// <param name="fileName">Name of the file.</param>
		/// <returns></returns>
		public static string GetLine(string sectionName, string key, string fileName)
		{
			return GetLine(sectionName, key, fileName, null);
		}

		/// <summary>
		/// Gets the line.
		/// </summary>
		/// <param name="sectionName">Name of the section.</param>
		/// <param name="key">The key.</param>
		/// <param name="fileName">Name of the file.</param>
		/// <param name="defaultValue">The default value.</param>
		/// <returns></returns>
		public static string GetLine(string sectionName, string key, string fileName, string defaultValue)
		{
			DateTime IniLastWriteTime;

			foreach(string line in LoadSection(sectionName, fileName, out IniLastWriteTime)) 
			{
				// The whole key before '=' is compared ignoring case. Lines without '=' are skipped.
				string[] kv = line.Split(new char[]{'='}, 2);
				if (kv.Length == 2 && string.Equals(key, kv[0].Trim(), StringComparison.OrdinalIgnoreCase))
				{
					return kv[1];

				}
		
			}

			return defaultValue;
		}

		internal static void SaveSection(
			string sectionName, 
			string sectionContent,
			string fileName)
		{
			sectionName = "[" + sectionName + "]";
			string newContent = string.Empty;

			using (FileStream stream = File.Open(
					fileName, 
					FileMode.OpenOrCreate, 
					FileAccess.ReadWrite, 
					FileShare.None))
			{
				// Datei ist nicht leer: Inhalt laden
				if (stream.Length > 0)
				{
					byte[] content = new byte[stream.Length];
					stream.Read(content, 0, (int)stream.Length);

					string tmp = Encoding.Default.GetString(content);

					bool lastWriteThis = false;
					string[] lines = tmp.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
					List<string> tmp2 = new List<string>(lines.Length);
					foreach (string line in lines) 
					{
						// Empty lines are dropped, so the rewrite compacts all blank lines in the
						// file.
						if (line.Length > 0) 
						{
							if (line.StartsWith("[")) 
							{
								if (string.Equals(line, sectionName, StringComparison.OrdinalIgnoreCase)) 
								{
									// Every block with this name is dropped, including repeated
									// ones. The new content is always appended at the end of the
									// file.
									lastWriteThis = true;
								} 
								else 
								{
									lastWriteThis = false;
									tmp2.Add(line);
								}
							} 
							else 
							{
								if (!lastWriteThis) 
								{
									tmp2.Add(line);
								}
							}
						}
					}

					if (sectionContent.Length > 0)
					{
						newContent = string.Join("\r\n", tmp2.ToArray())
							+ "\r\n" + sectionName + "\r\n" + sectionContent;
					}
					else 
					{
						newContent = string.Join("\r\n", tmp2.ToArray());
					}
				}

				// andernfalls: Ini-Datei neu anlegen
				else if (sectionContent.Length > 0)
				{
					newContent = sectionName + "\r\n" + sectionContent;
				}

				if (newContent.Length > 0)
				{
					// Inhalt der Ini-Datei ersetzen und schreiben
					stream.Seek(0, SeekOrigin.Begin);
					byte[] content = Encoding.Default.GetBytes(newContent);
					stream.Write(content, 0, content.Length);
					stream.SetLength(content.Length);
				} 
				else 
				{
					// When there is nothing left to write, the file is truncated to zero length
					// instead of being deleted.
					stream.SetLength(0);
				}
			}
		}

		internal static void SaveSection(string sectionName, string[] keysAndValues, string fileName)
		{
			SaveSection(sectionName, string.Join("\r\n", keysAndValues), fileName);
		}
	}
}
