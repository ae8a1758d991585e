using System.Collections.Generic;
using System.Linq;
using DrariRia;
using Vallalia.Data;
using Vallalia.Rechnungswesen;

namespace Vallalia
{
	/// <summary>
	/// Verwaltungsklasse für <see cref="MandantKontozuordnung"/> (die Kontenzuordnungen eines Wirtschaftsjahres).
	/// </summary>
	public class MandantKontozuordnungManager : ManagerBase<MandantKontozuordnung>
	{
		public MandantKontozuordnungManager(string laufwerk)
			: base(laufwerk)
		{
		}

		public MandantKontozuordnungManager(ManagerPool pool)
			: base(pool)
		{
		}

		/// <summary>
		/// Die Kontenzuordnungen des Wirtschaftsjahres mit der Id <paramref name="wirtschaftsjahrId"/>.
		/// </summary>
		public List<MandantKontozuordnung> LoadByWirtschaftsjahr(long wirtschaftsjahrId)
		{
			return LoadWhere("wirtschaftsjahrid = @WirtschaftsjahrId", wirtschaftsjahrId).Values.ToList();
		}

		/// <summary>
		/// Die Sachkonto-Ids der Kontenzuordnungen des Wirtschaftsjahres je Kontoart (Aufrufer: 087 KKEManager).
		/// </summary>
		public Dictionary<MandantKontozuordnungen, List<long>> LoadKontenzuordnungenDict(long wirtschaftsjahrId)
		{
			return LoadByWirtschaftsjahr(wirtschaftsjahrId).Where(z => !z.Geloescht && z.SachkontoId > 0)
				.GroupBy(z => z.Kontoart).ToDictionary(g => g.Key, g => g.Select(z => z.SachkontoId).Distinct().ToList());
		}

		/// <summary>
		/// Lädt die Sachkonten der Zuordnungen mit Daten und Kontonummern; schon geladene nur mit <paramref name="reload"/> erneut.
		/// </summary>
		public void LoadSachkonten(IEnumerable<MandantKontozuordnung> zuordnungen, bool reload)
		{
			List<MandantKontozuordnung> liste = zuordnungen.Where(z => z != null && z.SachkontoId > 0 && (reload || !z.SachkontoLoaded)).ToList();
			if (liste.Count == 0)
				return;
			Dictionary<long, Sachkonto> konten = GetManager<SachkontenManager>().LoadSachkonten(liste.Select(z => z.SachkontoId).Distinct());
			GetManager<SachkontenManager>().LoadKontenzuordnungen(konten.Values);
			foreach (MandantKontozuordnung z in liste)
			{
				if (konten.TryGetValue(z.SachkontoId, out Sachkonto konto))
				{
					z.SetSachkonto(konto, false);
					z.SachkontoLoaded = true;
				}
			}
		}
	}
}
