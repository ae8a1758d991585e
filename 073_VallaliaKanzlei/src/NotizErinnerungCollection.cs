// Aus den Aufrufern (Notiz, NotizManager) geschrieben.
using System;
using System.ComponentModel;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Die Wiedervorlagen eines Vorgangs, höchstens eine je Sachbearbeiter.
	/// </summary>
	[Serializable]
	public class NotizErinnerungCollection : Vallalia.ComponentModel.BindingListView<NotizErinnerungBase>
	{
		private readonly NotizBase notiz;

		public NotizErinnerungCollection(NotizBase notiz)
		{
			this.notiz = notiz;
		}

		/// <summary>
		/// Gibt an, ob die Liste oder einer ihrer Einträge geändert wurde.
		/// </summary>
		public bool Changed { get; set; }

		public bool HasPendingChanges
		{
			get { return Changed; }
		}

		/// <summary>
		/// Die Wiedervorlage des Sachbearbeiters; mit <paramref name="create"/> wird eine fehlende angelegt.
		/// </summary>
		public NotizErinnerungBase GetSbErinnerung(DrariRia.SbBase sachbearbeiter, bool create)
		{
			if (sachbearbeiter == null)
				throw new ArgumentNullException(nameof(sachbearbeiter));

			NotizErinnerungBase erinnerung = GetSbErinnerung(sachbearbeiter.Id, false);
			if (erinnerung == null && create)
			{
				erinnerung = new NotizErinnerungBase { Notiz = notiz, Sachbearbeiter = sachbearbeiter };
				Add(erinnerung);
			}
			return erinnerung;
		}

		/// <summary>
		/// Die Wiedervorlage des Sachbearbeiters mit dieser Id, oder null (ohne Anlegen: keine Sachbearbeiterdaten).
		/// </summary>
		public NotizErinnerungBase GetSbErinnerung(long sachbearbeiterId, bool create)
		{
			NotizErinnerungBase erinnerung = Find(e => e.SachbearbeiterId == sachbearbeiterId);
			if (erinnerung == null && create)
			{
				erinnerung = new NotizErinnerungBase { Notiz = notiz, SachbearbeiterId = sachbearbeiterId };
				Add(erinnerung);
			}
			return erinnerung;
		}

		protected override void OnListChanged(ListChangedEventArgs e)
		{
			base.OnListChanged(e);
			if (e.ListChangedType != ListChangedType.Reset)
				Changed = true;
		}

		protected override void ClearItems()
		{
			bool hadItems = Count > 0;
			base.ClearItems();
			if (hadItems)
				Changed = true;
		}
	}
}
