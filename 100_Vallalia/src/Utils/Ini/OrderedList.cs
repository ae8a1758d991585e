using System;
using System.Collections;
using System.Collections.Generic;

namespace Vallalia.Utils.Ini
{
	/// <summary>
	/// Liste von Werten, die sowohl über ihre Position als auch über einen Schlüssel erreicht werden.
	/// Die Reihenfolge ist die des Einfügens; Aufzählen und Kopieren liefern die Werte.
	/// </summary>
	public class OrderedList : ICollection
	{
		private readonly List<object> keys = new List<object>();
		private readonly Hashtable values = new Hashtable();

		/// <summary>Ruft den Wert an der angegebenen Position ab.</summary>
		public object this[int index]
		{
			get { return this.values[this.keys[index]]; }
		}

		/// <summary>Ruft den Wert zum Schlüssel ab oder setzt ihn; ein fehlender Schlüssel liefert <c>null</c>.</summary>
		public object this[object key]
		{
			get { return this.values[key]; }
			set
			{
				if (!this.values.ContainsKey(key))
				{
					this.keys.Add(key);
				}
				this.values[key] = value;
			}
		}

		public int Count
		{
			get { return this.keys.Count; }
		}

		public object SyncRoot
		{
			get { return this.values.SyncRoot; }
		}

		public bool IsSynchronized
		{
			get { return false; }
		}

		/// <summary>Die Schlüssel in der Reihenfolge des Einfügens.</summary>
		public ICollection Keys
		{
			get { return this.keys.ToArray(); }
		}

		/// <summary>Fügt einen Wert an; ein vorhandener Schlüssel löst <see cref="ArgumentException"/> aus.</summary>
		public void Add(object key, object value)
		{
			if (key == null)
			{
				throw new ArgumentNullException("key");
			}
			if (this.values.ContainsKey(key))
			{
				throw new ArgumentException("Schlüssel bereits vorhanden: " + key, "key");
			}
			this.values.Add(key, value);
			this.keys.Add(key);
		}

		/// <summary>Ermittelt, ob der Schlüssel vorhanden ist.</summary>
		public bool Contains(object key)
		{
			return key != null && this.values.ContainsKey(key);
		}

		public void Remove(object key)
		{
			if (this.Contains(key))
			{
				this.values.Remove(key);
				this.keys.Remove(key);
			}
		}

		public void RemoveAt(int index)
		{
			this.Remove(this.keys[index]);
		}

		public void Clear()
		{
			this.keys.Clear();
			this.values.Clear();
		}

		public void CopyTo(Array array, int index)
		{
			foreach (object key in this.keys)
			{
				array.SetValue(this.values[key], index++);
			}
		}

		public IEnumerator GetEnumerator()
		{
			foreach (object key in this.keys.ToArray())
			{
				yield return this.values[key];
			}
		}
	}
}
