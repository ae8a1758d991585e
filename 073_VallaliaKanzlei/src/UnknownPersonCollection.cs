// Aus den Aufrufern (Notiz, UnknownPerson, NotizManager) geschrieben.
using System;
using System.Collections.Generic;
using Vallalia.Stamm;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Liste der an einem Vorgang beteiligten Personen und Adressen. Jede Änderung der Liste
	/// setzt <see cref="Changed"/>.
	/// </summary>
	[Serializable]
	public class UnknownPersonCollection : Vallalia.ComponentModel.BindingListView<UnknownPerson>
	{
		/// <summary>
		/// Gibt an, ob die Liste seit dem letzten Zurücksetzen geändert wurde.
		/// </summary>
		public bool Changed { get; set; }

		/// <summary>
		/// Die Einträge, die eine Adresse haben.
		/// </summary>
		public IEnumerable<UnknownPerson> Adressen
		{
			get
			{
				foreach (UnknownPerson person in this)
				{
					if (person.Adresse != null)
						yield return person;
				}
			}
		}

		/// <summary>
		/// Der als Standard markierte Eintrag, oder null.
		/// </summary>
		public UnknownPerson Standard
		{
			get { return Find(p => p.IsStandard); }
		}

		public bool Contains(BereichAdresse adresse)
		{
			if (adresse == null)
				throw new ArgumentNullException(nameof(adresse));
			return Contains(adresse.BereichNr, adresse.Adresscode);
		}

		public bool Contains(int bereichNr, string adresscode)
		{
			return Exists(p => p.Adresse != null && p.BereichNr == bereichNr &&
				string.Equals(p.Adresscode, adresscode, StringComparison.OrdinalIgnoreCase));
		}

		public bool Contains(DrariRia.Person person)
		{
			if (person == null)
				throw new ArgumentNullException(nameof(person));
			return Contains(person.Id);
		}

		public bool Contains(long personId)
		{
			return Exists(p => p.Person != null && p.PersonId == personId);
		}

		/// <summary>
		/// Fügt eine Person hinzu und gibt ihren Eintrag zurück.
		/// </summary>
		public UnknownPerson Add(NotizPerson person)
		{
			var up = new UnknownPerson(person);
			Add(up);
			return up;
		}

		/// <summary>
		/// Fügt eine Adresse mit ihrer Zuordnung hinzu und gibt ihren Eintrag zurück.
		/// </summary>
		public UnknownPerson Add(BereichAdresse adresse, NotizAdresse zuordnung)
		{
			var up = new UnknownPerson(adresse, zuordnung);
			Add(up);
			return up;
		}

		protected override void InsertItem(int index, UnknownPerson item)
		{
			base.InsertItem(index, item);
			Changed = true;
		}

		protected override void RemoveItem(int index)
		{
			base.RemoveItem(index);
			Changed = true;
		}

		protected override void SetItem(int index, UnknownPerson item)
		{
			base.SetItem(index, item);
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
