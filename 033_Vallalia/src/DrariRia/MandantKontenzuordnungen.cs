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
	}
}
