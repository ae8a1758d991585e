using System;
using Vallalia.ComponentModel;

namespace DrariRia
{
	/// <summary>
	/// The accounts and account ranges assigned to a client for one fiscal year (Wirtschaftsjahr).
	/// </summary>
	[Serializable]
	public class MandantKontenzuordnungen : BindingListView<MandantKontozuordnung>
	{
		public MandantKontenzuordnungen(Wirtschaftsjahr wirtschaftsjahr)
		{
			Wirtschaftsjahr = wirtschaftsjahr ?? throw new ArgumentNullException(nameof(wirtschaftsjahr));
		}

		/// <summary>The fiscal year the assignments belong to.</summary>
		public Wirtschaftsjahr Wirtschaftsjahr { get; }

		/// <summary>
		/// Replaces the assignments with copies of another year's list, bound to this list's year
		/// (an assignment belongs to one year, so the source's entries stay with the source).
		/// </summary>
		public void AssignFrom(MandantKontenzuordnungen source)
		{
			if (source == null) throw new ArgumentNullException(nameof(source));
			if (ReferenceEquals(source, this)) return;
			Clear();
			foreach (MandantKontozuordnung item in source)
			{
				var copy = new MandantKontozuordnung { Wirtschaftsjahr = Wirtschaftsjahr, Kontoart = item.Kontoart };
				if (item.Sachkonto != null)
					copy.Sachkonto = item.Sachkonto;
				else
					copy.SachkontoId = item.SachkontoId;
				Add(copy);
			}
		}

		/// <summary>
		/// Assigns the account to the kind: an entry of that kind and account that is marked deleted is taken back, an
		/// existing one is kept, else a new one is added (caller: MandantKontenzuordnungenForm).
		/// </summary>
		public MandantKontozuordnung AddNew(Vallalia.Rechnungswesen.Sachkonto sachkonto, Vallalia.MandantKontozuordnungen kontoart)
		{
			if (sachkonto == null) throw new ArgumentNullException(nameof(sachkonto));
			foreach (MandantKontozuordnung item in this)
			{
				if (item.Kontoart == kontoart && item.SachkontoId == sachkonto.Id)
				{
					if (item.Geloescht)
						item.Geloescht = false;
					return item;
				}
			}
			var neu = new MandantKontozuordnung { Wirtschaftsjahr = Wirtschaftsjahr, Kontoart = kontoart, Sachkonto = sachkonto };
			Add(neu);
			return neu;
		}

		/// <summary>
		/// Takes the account off the kind: a stored entry is marked deleted (the save removes it), a new one leaves the list.
		/// </summary>
		/// <returns><c>true</c> when there was such an entry.</returns>
		public bool Remove(Vallalia.MandantKontozuordnungen kontoart, long sachkontoId)
		{
			foreach (MandantKontozuordnung item in this)
			{
				if (item.Kontoart == kontoart && item.SachkontoId == sachkontoId && !item.Geloescht)
				{
					if (item.IsNew)
						Remove(item);
					else
						item.Geloescht = true;
					return true;
				}
			}
			return false;
		}
	}
}
