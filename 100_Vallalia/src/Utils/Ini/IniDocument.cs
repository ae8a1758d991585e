using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Vallalia.Utils.Ini
{
	/// <summary>
	/// Eine INI-Datei im Speicher: Abschnitte „[Name]“ mit Zeilen „Schlüssel=Wert“.
	/// Zeilen, die mit „;“ oder „#“ beginnen, sind Kommentare und bleiben beim Speichern erhalten.
	/// Gelesen und geschrieben wird mit <see cref="Encoding.Default"/> wie die übrigen INI-Leser des Projekts.
	/// </summary>
	public class IniDocument
	{
		private readonly IniSectionCollection sections = new IniSectionCollection();
		// Comment lines before the first section.
		private readonly List<string> header = new List<string>();

		public IniDocument()
		{
		}

		/// <summary>Lädt die angegebene Datei.</summary>
		public IniDocument(string filePath)
		{
			this.Load(filePath);
		}

		public IniDocument(TextReader reader)
		{
			this.Load(reader);
		}

		/// <summary>Die Abschnitte in der Reihenfolge der Datei.</summary>
		public IniSectionCollection Sections
		{
			get { return this.sections; }
		}

		public void Load(string filePath)
		{
			using (var reader = new StreamReader(filePath, Encoding.Default, true))
			{
				this.Load(reader);
			}
		}

		public void Load(TextReader reader)
		{
			foreach (IniSection old in new List<IniSection>(this.Enumerate()))
			{
				this.sections.Remove(old.Name);
			}
			this.header.Clear();

			IniSection current = null;
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				string trimmed = line.Trim();
				if (trimmed.Length == 0)
				{
					continue;
				}
				if (trimmed.StartsWith(";") || trimmed.StartsWith("#"))
				{
					if (current == null)
					{
						this.header.Add(trimmed);
					}
					else
					{
						current.AddComment(trimmed);
					}
					continue;
				}
				if (trimmed.StartsWith("[") && trimmed.EndsWith("]"))
				{
					string name = trimmed.Substring(1, trimmed.Length - 2).Trim();
					// A section that appears twice is read into the first one.
					current = this.sections.Contains(name) ? this.sections[name] : null;
					if (current == null)
					{
						current = new IniSection(name);
						this.sections.Add(current);
					}
					continue;
				}
				if (current == null)
				{
					// Keys before any section have no place in this model; they are kept as comments.
					this.header.Add(trimmed);
					continue;
				}
				int eq = trimmed.IndexOf('=');
				if (eq < 0)
				{
					current.Set(trimmed, string.Empty);
				}
				else
				{
					current.Set(trimmed.Substring(0, eq).Trim(), trimmed.Substring(eq + 1).Trim());
				}
			}
		}

		public void Save(string filePath)
		{
			using (var writer = new StreamWriter(filePath, false, Encoding.Default))
			{
				this.Save(writer);
			}
		}

		public void Save(TextWriter writer)
		{
			foreach (string comment in this.header)
			{
				writer.WriteLine(comment);
			}
			bool first = true;
			foreach (IniSection section in this.Enumerate())
			{
				if (!first || this.header.Count > 0)
				{
					writer.WriteLine();
				}
				first = false;
				writer.WriteLine("[" + section.Name + "]");
				foreach (KeyValuePair<string, string> item in section.Lines)
				{
					writer.WriteLine(item.Key == null ? item.Value : item.Key + "=" + item.Value);
				}
			}
			writer.Flush();
		}

		private IEnumerable<IniSection> Enumerate()
		{
			foreach (object section in this.sections)
			{
				yield return (IniSection)section;
			}
		}
	}
}
