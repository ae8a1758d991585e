// Aus den Aufrufern (Notiz, NotizManager) geschrieben.
using System;
using System.Collections.Generic;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Die an einem Vorgang beteiligten Sachbearbeiter, höchstens ein Eintrag je Sachbearbeiter.
	/// </summary>
	[Serializable]
	public class VorgangSachbearbeiterCollection : Vallalia.ComponentModel.BindingListView<VorgangSachbearbeiter>
	{
		private readonly Notiz vorgang;

		public VorgangSachbearbeiterCollection(Notiz vorgang)
		{
			this.vorgang = vorgang;
		}

		/// <summary>
		/// Der Eintrag des Sachbearbeiters mit dieser Id, oder null.
		/// </summary>
		public VorgangSachbearbeiter this[long sachbearbeiterId]
		{
			get { return Find(sb => sb.SachbearbeiterId == sachbearbeiterId); }
		}

		public bool Contains(long sachbearbeiterId)
		{
			return Exists(sb => sb.SachbearbeiterId == sachbearbeiterId);
		}

		/// <summary>
		/// Fügt den Sachbearbeiter als Beteiligten hinzu und gibt seinen neuen Eintrag zurück.
		/// </summary>
		/// <param name="sachbearbeiter">Der Sachbearbeiter.</param>
		/// <param name="geloescht">Löschkennzeichen des neuen Eintrags (guess: die Aufrufer geben nur false).</param>
		public VorgangSachbearbeiter Add(DrariRia.Sachbearbeiter sachbearbeiter, bool geloescht)
		{
			var sb = new VorgangSachbearbeiter(sachbearbeiter, vorgang) { Geloescht = geloescht };
			Add(sb);
			return sb;
		}

		/// <summary>
		/// Gibt an, ob ein Eintrag neu oder geändert ist.
		/// </summary>
		public bool ContainsChangedItems
		{
			get { return Exists(sb => sb.Changed); }
		}

		public IEnumerable<VorgangSachbearbeiter> NotDeleted
		{
			get
			{
				foreach (VorgangSachbearbeiter sb in this)
				{
					if (!sb.Geloescht)
						yield return sb;
				}
			}
		}

		public int NotDeletedCount
		{
			get
			{
				int count = 0;
				foreach (VorgangSachbearbeiter sb in this)
				{
					if (!sb.Geloescht)
						count++;
				}
				return count;
			}
		}

		public void ClearPendingChanges()
		{
			foreach (VorgangSachbearbeiter sb in this)
				sb.Changed = false;
		}
	}
}
