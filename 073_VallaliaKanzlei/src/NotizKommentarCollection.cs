// Für diesen Build aus den Aufrufern (Notiz, NotizManager) geschrieben.
using System;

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

		public void ClearPendingChanges()
		{
			foreach (NotizKommentar k in this)
				k.Changed = false;
		}
	}
}
