using System;
using System.Collections.Generic;

namespace Vallalia.Utils.Ini
{
	/// <summary>
	/// Ein Abschnitt einer INI-Datei: sein Name und seine Schlüssel-Wert-Paare in der Reihenfolge der Datei.
	/// Kommentarzeilen bleiben an ihrer Stelle erhalten. Schlüssel werden ohne Groß-/Kleinschreibung verglichen.
	/// </summary>
	public class IniSection
	{
		private readonly string name;
		// Each line is either a key/value pair (Key != null) or a comment line kept as it was read (Key == null).
		private readonly List<KeyValuePair<string, string>> lines = new List<KeyValuePair<string, string>>();

		public IniSection(string name)
		{
			if (name == null)
			{
				throw new ArgumentNullException("name");
			}
			this.name = name;
		}

		/// <summary>Der Name des Abschnitts (ohne „[“ und „]“).</summary>
		public string Name
		{
			get { return this.name; }
		}

		/// <summary>Anzahl der Schlüssel.</summary>
		public int ItemCount
		{
			get { return this.GetKeys().Length; }
		}

		/// <summary>Liefert den Wert des Schlüssels oder <c>null</c>, falls er fehlt.</summary>
		public string GetValue(string key)
		{
			int index = this.IndexOf(key);
			return index < 0 ? null : this.lines[index].Value;
		}

		/// <summary>Setzt den Wert des Schlüssels; ein neuer Schlüssel wird angehängt.</summary>
		public void Set(string key, string value)
		{
			if (key == null)
			{
				throw new ArgumentNullException("key");
			}
			int index = this.IndexOf(key);
			var line = new KeyValuePair<string, string>(index < 0 ? key : this.lines[index].Key, value ?? string.Empty);
			if (index < 0)
			{
				this.lines.Add(line);
			}
			else
			{
				this.lines[index] = line;
			}
		}

		/// <summary>Ermittelt, ob der Schlüssel vorhanden ist.</summary>
		public bool Contains(string key)
		{
			return this.IndexOf(key) >= 0;
		}

		/// <summary>Entfernt den Schlüssel.</summary>
		public void Remove(string key)
		{
			int index = this.IndexOf(key);
			if (index >= 0)
			{
				this.lines.RemoveAt(index);
			}
		}

		/// <summary>Die Schlüssel in der Reihenfolge der Datei.</summary>
		public string[] GetKeys()
		{
			var result = new List<string>();
			foreach (var line in this.lines)
			{
				if (line.Key != null)
				{
					result.Add(line.Key);
				}
			}
			return result.ToArray();
		}

		internal void AddComment(string comment)
		{
			this.lines.Add(new KeyValuePair<string, string>(null, comment));
		}

		internal IEnumerable<KeyValuePair<string, string>> Lines
		{
			get { return this.lines; }
		}

		private int IndexOf(string key)
		{
			if (key != null)
			{
				for (int i = 0; i < this.lines.Count; i++)
				{
					if (this.lines[i].Key != null && string.Equals(this.lines[i].Key, key, StringComparison.OrdinalIgnoreCase))
					{
						return i;
					}
				}
			}
			return -1;
		}
	}
}
