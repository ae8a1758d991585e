using System;
using System.IO;

namespace Vallalia.Utils.Ini
{
	/// <summary>
	/// Liest eine INI-Datei Zeile für Zeile vorwärts: Abschnitte „[Name]“, Zeilen „Schlüssel=Wert“ und Kommentare
	/// (wie <see cref="IniDocument"/>: Zeilen, die mit „;“ oder „#“ beginnen).
	/// </summary>
	public class IniReader : IDisposable
	{
		private TextReader reader;

		public IniReader(TextReader reader)
		{
			if (reader == null)
			{
				throw new ArgumentNullException("reader");
			}
			this.reader = reader;
		}

		/// <summary>Die Art der zuletzt gelesenen Zeile.</summary>
		public IniType Type { get; private set; }

		/// <summary>Der Name des Abschnitts oder Schlüssels; bei einem Kommentar dessen Text.</summary>
		public string Name { get; private set; }

		/// <summary>Der Wert eines Schlüssels, sonst leer.</summary>
		public string Value { get; private set; }

		/// <summary>Die Nummer der zuletzt gelesenen Zeile (ab 1).</summary>
		public int LineNumber { get; private set; }

		/// <summary>Liest die nächste Zeile; <c>false</c> am Ende.</summary>
		public bool Read()
		{
			if (this.reader == null)
			{
				throw new ObjectDisposedException(this.GetType().Name);
			}
			string line = this.reader.ReadLine();
			if (line == null)
			{
				return false;
			}
			this.LineNumber++;
			string trimmed = line.Trim();
			this.Value = string.Empty;
			if (trimmed.Length == 0)
			{
				this.Type = IniType.Empty;
				this.Name = string.Empty;
			}
			else if (trimmed.StartsWith(";") || trimmed.StartsWith("#"))
			{
				this.Type = IniType.Comment;
				this.Name = trimmed.Substring(1).Trim();
			}
			else if (trimmed.StartsWith("[") && trimmed.EndsWith("]"))
			{
				this.Type = IniType.Section;
				this.Name = trimmed.Substring(1, trimmed.Length - 2).Trim();
			}
			else
			{
				this.Type = IniType.Property;
				int eq = trimmed.IndexOf('=');
				this.Name = eq < 0 ? trimmed : trimmed.Substring(0, eq).Trim();
				this.Value = eq < 0 ? string.Empty : trimmed.Substring(eq + 1).Trim();
			}
			return true;
		}

		/// <summary>Beendet das Lesen; der übergebene Reader bleibt offen.</summary>
		public void Close()
		{
			this.reader = null;
		}

		public void Dispose()
		{
			this.Close();
		}
	}
}
