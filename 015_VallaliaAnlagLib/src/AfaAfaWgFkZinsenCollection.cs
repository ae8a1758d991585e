/*
 * Keeps an asset's loan interest entries in a list that is re-sorted by period end before each
 * enumeration that follows a change made through Add. Deleting only flags an entry, so flagged
 * entries stay in the list and still reach the save code, while totals skip them.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Vallalia.Anlag.Lib
{
	[Serializable]
	public class AfaAfaWgFkZinsenCollection : IEnumerable<AfaAfaWgFkZinsen>
	{
		#region private fields

		private bool isSorted = false;
		private readonly List<AfaAfaWgFkZinsen> lst;

		#endregion private fields

		#region constructor

		public AfaAfaWgFkZinsenCollection()
		{
			lst = new List<AfaAfaWgFkZinsen>();
		}

		#endregion constructor

		#region public methods

		public void Clear()
		{
			this.lst.Clear();
		}

		/// <summary>
		/// Returns the internal list itself; changes made through it do not reset isSorted.
		/// </summary>
		public List<AfaAfaWgFkZinsen> FkZinsenList
		{
			get
			{
				return this.lst;
			}
		}

		public void AddRange(IEnumerable<AfaAfaWgFkZinsen> zinsen)
		{
			foreach (AfaAfaWgFkZinsen zins in zinsen)
			{
				this.Add(zins);
			}
		}

		/// <summary>
		/// Entries with a positive Id are added only if no entry with the same Id exists yet;
		/// entries without a positive Id are always added.
		/// </summary>
		public void Add(AfaAfaWgFkZinsen zinsen)
		{
			if (zinsen == null)
			{
				throw new ArgumentNullException("zinsen");
			}
			if (zinsen.Id > 0)
			{
				if (!this.Exist(zinsen))
				{
					lst.Add(zinsen);
					isSorted = false;
				}
			}
			else
			{
				lst.Add(zinsen);
				isSorted = false;
			}
		}

		/// <summary>
		/// Only sets the Geloescht flag and keeps the entry in the list; returns true for a
		/// contained entry or for an unsaved one with Id 0.
		/// </summary>
		public bool Remove(AfaAfaWgFkZinsen zins)
		{
			if (this.Exist(zins) || zins.Id == 0)
			{
				zins.Geloescht = true;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Entries with Id 0 never count as existing, so unsaved entries can be added repeatedly.
		/// </summary>
		public bool Exist(AfaAfaWgFkZinsen zinsen)
		{
			if (this.lst.Count == 0 || zinsen.Id == 0)
			{
				return false;
			}
			else
			{
				return this.lst.Exists(find => zinsen.Id == find.Id);
			}
		}

		public decimal GetSummeFkZinsenImZeitraum(AfaZeitraum zr)
		{
			decimal zinsen = 0;
			foreach (AfaAfaWgFkZinsen zins in this)
			{
				if (zins.Geloescht)
				{
					continue;
				}
				// Entries match by Wirtschaftsjahr Id when both periods have one; otherwise the
				// code falls back to equal start and end dates, e.g. when only one side has a
				// Wirtschaftsjahr.
				if (zr.BasisWirtschaftsjahr != null
					&& zins.AfaZeitraum.BasisWirtschaftsjahr != null)
				{
					if (zr.BasisWirtschaftsjahr.Id == zins.AfaZeitraum.BasisWirtschaftsjahr.Id)
					{
						zinsen += zins.Betrag;
					}
				}
				else if (zr.Beginn == zins.AfaZeitraum.Beginn
					&& zr.Ende == zins.AfaZeitraum.Ende)
				{
					zinsen += zins.Betrag;
				}
			}
			return zinsen;
		}

		#endregion public methods

		#region internal methods

		internal void Sort()
		{
			if (lst == null) return;

			// Every entry must resolve to a period, otherwise reading its end throws.
			lst.Sort((x, y) => x.AfaZeitraum.Ende.CompareTo(y.AfaZeitraum.Ende));

			isSorted = true;
		}

		#endregion internal methods

		#region IEnumerable

		public IEnumerator<AfaAfaWgFkZinsen> GetEnumerator()
		{
			// Sorting happens lazily here, so foreach loops, including the total above and the
			// save loop, see entries in period order.
			if (!this.isSorted)
			{
				this.Sort();
			}
			foreach (AfaAfaWgFkZinsen item in this.lst)
			{
				yield return item;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		#endregion IEnumerable
	}
}
