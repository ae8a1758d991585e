/*
 * Wraps a List<Sachbearbeiter> and exposes it through the generic and non-generic list interfaces.
 * It adds lookup by Sachbearbeiter number and a view of the records whose Ausgetreten flag is
 * false. The LoadAll overloads read all records through SachbearbeiterManager over a Stamm
 * connection; when given a drive path, they open the connection themselves and dispose it
 * afterwards. Most other members forward straight to the inner list.
 */
using Vallalia.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Vallalia.Stamm.Sachbearbeiter
{
	[Serializable()]
	[DebuggerDisplay("Count: {Count}")]
	public class SachbearbeiterCollection : ICollection<Sachbearbeiter>, IEnumerable<Sachbearbeiter>, IEnumerable, IList<Sachbearbeiter>, IList, ICollection
	{
		private readonly List<Sachbearbeiter> list;

		public SachbearbeiterCollection()
		{
			this.list = new List<Sachbearbeiter>();
		}

		/// <summary>
		/// Copies the sequence into a new list; a null argument makes the List constructor throw
		/// ArgumentNullException.
		/// </summary>
		public SachbearbeiterCollection(IEnumerable<Sachbearbeiter> sachbearbeiter)
		{
			this.list = new List<Sachbearbeiter>(sachbearbeiter);
		}

		/// <summary>
		/// Loads with bereichNr 0.
		/// </summary>
		public static SachbearbeiterCollection LoadAll(string wmDrive)
		{
			return LoadAll(wmDrive, 0);
		}

		[CLSCompliant(false)]
		public static SachbearbeiterCollection LoadAll(string wmDrive, uint bereichNr)
		{
			// The connection is disposed when LoadAll returns, and the returned collection holds
			// only the loaded objects.
			using (VallaliaDbConnection org = new VallaliaDbConnection(wmDrive, VallaliaDbTypEnum.Stamm, bereichNr, true))
			{
				return LoadAll(org);
			}
		}

		public static SachbearbeiterCollection LoadAll(VallaliaDbConnection org)
		{
			return new SachbearbeiterCollection(SachbearbeiterManager.LoadAll<Sachbearbeiter>(org, false));
		}

		/// <summary>
		/// Marked obsolete as an error, so any call fails to compile; both overloads only forward
		/// to SachbearbeiterManager.
		/// </summary>
		[Obsolete("SachbearbeiterManager verwenden.", true)]
		[CLSCompliant(false)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static T LoadSachbearbeiter<T>(string wmDrive, uint sachbearbeiter) where T : Sachbearbeiter, new()
		{
			return LoadSachbearbeiter<T>(wmDrive, 0, sachbearbeiter);
		}

		[Obsolete("SachbearbeiterManager verwenden.", true)]
		[CLSCompliant(false)]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static T LoadSachbearbeiter<T>(string wmDrive, uint bereichNr, uint sachbearbeiter) where T : Sachbearbeiter, new()
		{
			return SachbearbeiterManager.LoadSachbearbeiter<T>(wmDrive, bereichNr, sachbearbeiter);
		}

		/// <summary>
		/// Linear search that returns the first record with the number, or null. With duplicate
		/// numbers, later records are never reached through this indexer.
		/// </summary>
		[CLSCompliant(false)]
		public Sachbearbeiter this[uint nummer]
		{
			get
			{
				return this.list.Find(
					delegate (Sachbearbeiter item)
					{
						return item.Nummer == nummer;
					});
			}
		}

		/// <summary>
		/// Returns true exactly when the indexer finds a record.
		/// </summary>
		[CLSCompliant(false)]
		public bool TryGetSachbearbeiter(uint nummer, out Sachbearbeiter sachbearbeiter)
		{
			sachbearbeiter = this[nummer];
			return sachbearbeiter != null;
		}

		public void Add(Sachbearbeiter item)
		{
			this.list.Add(item);
		}

		public void AddRange(IEnumerable<Sachbearbeiter> items)
		{
			this.list.AddRange(items);
		}

		public void Clear()
		{
			this.list.Clear();
		}

		[CLSCompliant(false)]
		public bool Contains(uint nummer)
		{
			return this.list.Exists(delegate (Sachbearbeiter sb) { return sb.Nummer == nummer; });
		}

		/// <summary>
		/// Lazy: each enumeration checks Ausgetreten per record and skips those whose flag is true.
		/// Changing the collection during enumeration makes the list enumerator throw
		/// InvalidOperationException.
		/// </summary>
		public IEnumerable<Sachbearbeiter> Aktive
		{
			get
			{
				using (IEnumerator<Sachbearbeiter> enumerator = GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						Sachbearbeiter sb = enumerator.Current;
						if (!sb.Ausgetreten)
						{
							yield return sb;
						}
					}
				}
			}
		}

		/// <summary>
		/// Index of the first match in list order, or -1 when none matches.
		/// </summary>
		public int FindIndex(Predicate<Sachbearbeiter> match)
		{
			return this.list.FindIndex(match);
		}

		public List<Sachbearbeiter> FindAll(Predicate<Sachbearbeiter> match)
		{
			return list.FindAll(match);
		}

		#region IList<Sachbearbeiter> Members

		int IList<Sachbearbeiter>.IndexOf(Sachbearbeiter item)
		{
			return this.list.IndexOf(item);
		}

		void IList<Sachbearbeiter>.Insert(int index, Sachbearbeiter item)
		{
			this.list.Insert(index, item);
		}

		void IList<Sachbearbeiter>.RemoveAt(int index)
		{
			this.list.RemoveAt(index);
		}

		Sachbearbeiter IList<Sachbearbeiter>.this[int index]
		{
			get
			{
				return this.list[index];
			}
			set
			{
				this.list[index] = value;
			}
		}

		#endregion

		#region ICollection<Sachbearbeiter> Members


		public bool Contains(Sachbearbeiter item)
		{
			return this.list.Contains(item);
		}

		public void CopyTo(Sachbearbeiter[] array, int arrayIndex)
		{
			this.list.CopyTo(array, arrayIndex);
		}

		public int Count
		{
			get { return this.list.Count; }
		}

		/// <summary>
		/// Reports true, although Add, Remove and Clear still change the list.
		/// </summary>
		public bool IsReadOnly
		{
			get { return true; }
		}

		public bool Remove(Sachbearbeiter item)
		{
			return this.list.Remove(item);
		}

		#endregion

		#region IEnumerable<Sachbearbeiter> Members

		/// <summary>
		/// Returns the list's own enumerator, so adding or removing during a foreach throws.
		/// </summary>
		public IEnumerator<Sachbearbeiter> GetEnumerator()
		{
			return this.list.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		#endregion

		#region IList Members

		/// <summary>
		/// Goes through the non-generic IList of List&lt;T&gt;, which throws ArgumentException for
		/// a value that is not a Sachbearbeiter.
		/// </summary>
		int IList.Add(object value)
		{
			return ((IList)this.list).Add(value);
		}

		bool IList.Contains(object value)
		{
			return ((IList)this.list).Contains(value);
		}

		int IList.IndexOf(object value)
		{
			return ((IList)this.list).IndexOf(value);
		}

		void IList.Insert(int index, object value)
		{
			((IList)this.list).Insert(index, value);
		}

		/// <summary>
		/// Reports true, although IList.Add, Insert and Remove change the size.
		/// </summary>
		bool IList.IsFixedSize
		{
			get { return true; }
		}

		void IList.Remove(object value)
		{
			((IList)this.list).Remove(value);
		}

		void IList.RemoveAt(int index)
		{
			this.list.RemoveAt(index);
		}

		object IList.this[int index]
		{
			get
			{
				return this.list[index];
			}
			set
			{
				((IList)this.list)[index] = value;
			}
		}

		#endregion

		#region ICollection Members

		void ICollection.CopyTo(Array array, int index)
		{
			((ICollection)this.list).CopyTo(array, index);
		}

		bool ICollection.IsSynchronized
		{
			get { return ((ICollection)this.list).IsSynchronized; }
		}

		/// <summary>
		/// Returns the inner list's sync object; SachbearbeiterCache locks its own object, not this
		/// one.
		/// </summary>
		object ICollection.SyncRoot
		{
			get { return ((ICollection)this.list).SyncRoot; }
		}

		#endregion
	}
}
