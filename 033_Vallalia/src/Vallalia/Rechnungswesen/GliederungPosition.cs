using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Eine Position einer <see cref="Gliederung"/> mit ihren ab einem Datum gültigen Daten.
	/// </summary>
	[Serializable]
	public class GliederungPosition : GliederungPosBase
	{
		private readonly List<GliederungPositionDaten> datenAll = new List<GliederungPositionDaten>();
		[NonSerialized]
		private GliederungPositionDaten currentDaten;
		private DateTime currentDatenAuswDate;

		public new Gliederung Gliederung
		{
			get { return (Gliederung)base.Gliederung; }
			set { base.Gliederung = value; }
		}

		/// <summary>
		/// Alle Daten der Position, auch die gelöschten.
		/// </summary>
		internal ReadOnlyCollection<GliederungPositionDaten> DatenAll
		{
			get { return datenAll.AsReadOnly(); }
		}

		/// <summary>
		/// Die Daten, die zum Auswertungsdatum der Gliederung gelten.
		/// </summary>
		public GliederungPositionDaten CurrentDaten
		{
			get
			{
				DateTime datum = Gliederung != null ? Gliederung.Auswertungsdatum : DateTime.Today;
				if (currentDaten == null || currentDatenAuswDate != datum)
				{
					currentDaten = FindDaten(datum);
					currentDatenAuswDate = datum;
				}
				return currentDaten;
			}
		}

		/// <summary>
		/// Gibt die nicht gelöschten Daten mit dem spätesten Gültig-ab-Datum, das nicht nach <paramref name="datum"/> liegt, zurück.
		/// </summary>
		public GliederungPositionDaten FindDaten(DateTime datum)
		{
			GliederungPositionDaten found = null;
			foreach (GliederungPositionDaten item in datenAll)
			{
				if (!item.Geloescht && item.GueltigAb <= datum && (found == null || found.GueltigAb < item.GueltigAb))
					found = item;
			}
			return found;
		}

		/// <summary>
		/// Verwirft die zwischengespeicherten aktuellen Daten.
		/// </summary>
		public void ClearPositionCaches()
		{
			currentDaten = null;
		}
	}
}
