// Aus den Aufrufern (Notiz, NotizManager) geschrieben.
using System;
using System.Collections.Generic;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Die Kommentare eines Vorgangs. Neue, noch nicht gespeicherte Kommentare (Id 0) sind die
	/// ausstehenden Änderungen.
	/// </summary>
	[Serializable]
	public class NotizKommentarCollection : Vallalia.ComponentModel.BindingListView<NotizKommentar>
	{
		public bool HasPendingChanges
		{
			get { return Exists(k => k.Id == 0 && k.Changed); }
		}

		/// <summary>
		/// Sortiert nach dem Erstellungsdatum, das neueste zuerst.
		/// </summary>
		public void SortByDateDescending()
		{
			Sort((a, b) => b.ErstelltAm.CompareTo(a.ErstelltAm));
		}

		/// <summary>
		/// Die Kommentare vom Typ <typeparamref name="T"/>; gelöschte nur mit <paramref name="includeDeleted"/>.
		/// </summary>
		/// <param name="includeDeleted">guess: the flag the callers pass (true) takes deleted links too.</param>
		public IEnumerable<T> FindAll<T>(bool includeDeleted) where T : NotizKommentar
		{
			foreach (NotizKommentar k in this)
			{
				if (k is T item && (includeDeleted || !k.Geloescht))
					yield return item;
			}
		}

		public void ClearPendingChanges()
		{
			foreach (NotizKommentar k in this)
				k.Changed = false;
		}
	}
}
