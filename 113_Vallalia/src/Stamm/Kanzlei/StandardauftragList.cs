/*
 * Keeps the standard orders in a dictionary keyed by order code, compared case-insensitively and
 * kept sorted, so enumeration and positional access follow code order. Positional access through
 * the int indexer and the IList members uses an array snapshot of the values. The snapshot is
 * built on demand and discarded on every Add or Clear. As an IList the collection allows only
 * adding and clearing; insert, remove and assignment by index throw NotSupportedException.
 */
using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.Collections.Generic;
using System.ComponentModel;

using Vallalia.BusinessObjects;

namespace Vallalia.Stamm.Kanzlei
{
	/// <summary>
	/// Standard-Auftrag-Tabelle.
	/// </summary>
	[Serializable]
	[DebuggerDisplay("{Count}")]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class StandardauftragList : IEnumerable<Standardauftrag>, IList
	{
		/// <summary>
		/// Erstellt eine neue Auftrag-Liste.
		/// </summary>
		public StandardauftragList()
		{
			// OrdinalIgnoreCase both sorts and matches the keys, so "ab" and "AB" are the same
			// order and adding the second one throws.
			dict = new SortedDictionary<string, Standardauftrag>(StringComparer.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Prüft ob der angegebene Auftrag existiert.
		/// </summary>
		/// <param name="auftragscode">Code des Auftrags.</param>
		/// <returns>true, wenn der Auftrag existiert, andernfalls false.</returns>
		public bool Contains(string auftragscode)
		{
			// A null code makes the dictionary throw ArgumentNullException.
			return dict.ContainsKey(auftragscode);
		}

		/// <summary>
		/// Versucht die Auftrag-Beschreibung für den angegebenen Auftrag zurückzugeben. 
		/// </summary>
		/// <param name="code">Code des Auftrags.</param>
		/// <param name="auftrag">Variable für das gefundende Auftrag-Objekt.</param>
		/// <returns>true wenn der Auftrag gefunden wurde, andernfalls false.</returns>
		public bool TryGetAuftrag(string code, out Standardauftrag auftrag)
		{
			return dict.TryGetValue(code, out auftrag);
		}

		/// <summary>
		/// Anzahl an Standardaufträgen in der Liste.
		/// </summary>
		public int Count
		{
			get{ return dict.Count; }
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int IndexOf(string auftragscode)
		{
			int i = 0;
			// Walks the values in sorted order, so the result matches the int indexer's position;
			// a code that is not present gives -1.
			foreach(var code in dict.Values)
			{
				if(string.Equals(auftragscode, code.Code, StringComparison.OrdinalIgnoreCase))
					return i;
				i++;
			}
			return -1;
		}

		public void Add(Standardauftrag auftrag)
		{
			// Throws on a duplicate or null code; the snapshot is dropped only after a successful
			// add, so it never misses an entry.
			dict.Add(auftrag.Code, auftrag);
			this.array = null;
		}

		private readonly SortedDictionary<string, Standardauftrag> dict;
		[NonSerialized]
		private Array array;

		public Standardauftrag this[string auftragscode]
		{
			get
			{
				Standardauftrag auftrag;
				// Unlike TryGetAuftrag, this returns null for an unknown code instead of a flag.
				if(dict.TryGetValue(auftragscode, out auftrag))
					return auftrag;
				return null;
			}
		}

		public Standardauftrag this[int index]
		{
			get
			{
				CheckArray();
				// An index outside 0..Count-1 makes Array.GetValue throw IndexOutOfRangeException.
				return (Standardauftrag)array.GetValue(index);
			}
		}

		internal void Clear()
		{
			dict.Clear();
			this.array = null;
		}

		private void CheckArray()
		{
			if(this.array == null)
			{
				// Copies the values in sorted order; the copy stays valid until the next Add or
				// Clear resets the field.
				this.array = Array.CreateInstance(typeof(Standardauftrag), dict.Values.Count);
				((ICollection)dict.Values).CopyTo(this.array, 0);
			}
		}

		public static readonly StandardauftragList Empty = new StandardauftragList();

		#region IEnumerable<Standardauftrag> Members

		public IEnumerator<Standardauftrag> GetEnumerator()
		{
			return dict.Values.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion

		#region IList Members

		int IList.Add(object value)
		{
			if(value == null)
				throw new ArgumentNullException("value");
			var sa = value as Standardauftrag;
			if(sa == null)
				throw new ArgumentException(string.Format("Objekte vom Typ {0} können nicht in {1} hinzugefügt werden.", value.GetType().Name, this.GetType().Name), "value");
			this.Add(sa);
			// After adding, finds the new entry's sorted position by reference; e.g. adding code
			// "B" to "A" and "C" returns 1.
			int i = 0;
			foreach(var sa2 in dict.Values)
			{
				if(ReferenceEquals(sa2, sa))
					return i;
				i++;
			}
			return -1;
		}

		void IList.Clear()
		{
			this.Clear();
		}

		bool IList.Contains(object value)
		{
			var sa = value as Standardauftrag;
			if(sa == null) return false;
			// ContainsValue scans using Standardauftrag's own Equals, which matches on code
			// ignoring case, so a different instance with the same code counts as contained.
			return dict.ContainsValue(sa);
		}

		int IList.IndexOf(object value)
		{
			CheckArray();
			for(int i=0; i < array.Length; i++)
				if(array.GetValue(i) == value)
					return i;
			return -1;
		}

		void IList.Insert(int index, object value)
		{
			throw new NotSupportedException();
		}

		bool IList.IsFixedSize
		{
			get { return true; }
		}

		bool IList.IsReadOnly
		{
			get { return true; }
		}

		void IList.Remove(object value)
		{
			throw new NotSupportedException();
		}

		void IList.RemoveAt(int index)
		{
			throw new NotSupportedException();
		}

		object IList.this[int index]
		{
			get
			{
				CheckArray();
				return array.GetValue(index);
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		#endregion
		#region ICollection Members

		/// <summary>
		/// Copies straight from the dictionary values rather than from the snapshot array, again in
		/// sorted order.
		/// </summary>
		void ICollection.CopyTo(Array array, int index)
		{
			((ICollection)dict.Values).CopyTo(array, index);
		}

		bool ICollection.IsSynchronized
		{
			get { return ((ICollection)dict.Values).IsSynchronized; }
		}

		object ICollection.SyncRoot
		{
			get { return ((ICollection)dict.Values).SyncRoot; }
		}

		#endregion
	}
}
