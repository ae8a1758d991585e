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
		/// Die nicht gelöschten Daten der Position, nach Gültig-ab-Datum geordnet.
		/// </summary>
		public ReadOnlyCollection<GliederungPositionDaten> Daten
		{
			get { return new ReadOnlyCollection<GliederungPositionDaten>(datenAll.FindAll(item => !item.Geloescht)); }
		}

		/// <summary>
		/// Überprüft, ob die Position für das angegebene Datum nicht gelöschte Daten besitzt.
		/// </summary>
		public bool ExistsDaten(DateTime gueltigAb)
		{
			return datenAll.Exists(item => item.GueltigAb.Date == gueltigAb.Date && !item.Geloescht);
		}

		/// <summary>
		/// Fügt der Position für das angegebene Datum Daten hinzu. Bestehen schon Daten, werden die aktuell gültigen
		/// geklont; die neuen Daten sind ungespeichert (Id 0).
		/// </summary>
		/// <exception cref="ArgumentException">Für das Datum existieren bereits Daten.</exception>
		public GliederungPositionDaten AddDaten(DateTime gueltigAb)
		{
			if (ExistsDaten(gueltigAb))
				throw new ArgumentException("Für das angegebene Datum existieren bereits Daten.", nameof(gueltigAb));
			var lastData = CurrentDaten;
			var newData = lastData != null ? (GliederungPositionDaten)lastData.Clone() : new GliederungPositionDaten(this, gueltigAb);
			newData.Id = 0;
			newData.Position = this;
			newData.GueltigAb = gueltigAb;
			datenAll.Add(newData);
			datenAll.Sort();
			ClearPositionCaches();
			return newData;
		}

		/// <summary>
		/// Entfernt die Daten: nie gespeicherte (Id 0) und schon als gelöscht markierte fallen aus der Liste, gespeicherte
		/// werden als gelöscht markiert.
		/// Die letzten nicht gelöschten Daten bleiben stehen. Fallen Daten mit leerem Gültig-ab-Datum weg, gelten die
		/// folgenden ab dem leeren Datum.
		/// </summary>
		/// <returns><c>true</c>, falls die Daten entfernt wurden.</returns>
		public bool RemoveDaten(GliederungPositionDaten dat)
		{
			if (dat == null)
				throw new ArgumentNullException(nameof(dat));
			if ((Daten.Count <= 1 && !dat.Geloescht) || !datenAll.Contains(dat))
				return false;
			var isZeroDate = dat.GueltigAb == DateTime.MinValue && !dat.Geloescht;
			if (dat.Id == 0 || dat.Geloescht)
				datenAll.Remove(dat);
			else
				dat.Geloescht = true;
			if (isZeroDate)
				datenAll.Find(item => !item.Geloescht).GueltigAb = DateTime.MinValue;
			datenAll.Sort();
			ClearPositionCaches();
			return true;
		}

		/// <summary>
		/// Verwirft die zwischengespeicherten aktuellen Daten.
		/// </summary>
		/// <summary>Setzt die geladenen Daten, ohne eine Änderung auszulösen.</summary>
		internal void SetDaten(IEnumerable<GliederungPositionDaten> collection)
		{
			datenAll.Clear();
			datenAll.AddRange(collection);
			datenAll.Sort();
			ClearPositionCaches();
		}

		public void ClearPositionCaches()
		{
			currentDaten = null;
		}

		/// <summary>
		/// Der Text der Position nach den aktuellen Daten (abgeleitet aus den Aufrufern im GliederungCalculator).
		/// </summary>
		public string Gliederungstext
		{
			get { return CurrentDaten?.Gliederungstext; }
		}

		/// <summary>
		/// Ob die Position nach ihrem Positionstyp eine Summenzeile ist (siehe <see cref="Rechnungswesen.Gliederung.IsPositionstypSummenzeile"/>).
		/// </summary>
		public bool IsSummenzeile
		{
			get { return CurrentDaten != null && Rechnungswesen.Gliederung.IsPositionstypSummenzeile(CurrentDaten.Positionstyp); }
		}

		/// <summary>
		/// Ob die Position einen Wert zeigen kann: Text-, Leer-, Überschrifts- und Beginnzeilen zeigen keinen
		/// (abgeleitet aus den Aufrufern im GliederungCalculator; die Auswahl der Typen ist eine Annahme).
		/// </summary>
		public bool CanDisplayValue
		{
			get
			{
				if (CurrentDaten == null)
					return false;
				switch (CurrentDaten.Positionstyp)
				{
					case GliederungPositionstyp.Textzeile:
					case GliederungPositionstyp.Leerzeile:
					case GliederungPositionstyp.UeberschriftHell:
					case GliederungPositionstyp.UeberschriftDunkel:
					case GliederungPositionstyp.UeberschriftDunkelFett:
						return false;
				}
				return BereichVonBeginn(CurrentDaten.Positionstyp) == null;
			}
		}

		/// <summary>
		/// Die Zielposition des Gliederungswechsels der aktuellen Daten (leer, wenn es keine gibt).
		/// </summary>
		public List<GliederungPosition> GliederungswechselList
		{
			get
			{
				var list = new List<GliederungPosition>();
				if (CurrentDaten?.Gliederungswechsel is GliederungPosition wechsel)
					list.Add(wechsel);
				return list;
			}
		}

		/// <summary>
		/// Der Bereich, in dem die Position steht: ihn eröffnet die letzte Beginn-Position (Beginn Aktiva, Beginn Passiva,
		/// Beginn GuV, ...) vor ihr oder sie selbst; vor der ersten Beginn-Position <see cref="GliederungBereich.None"/>.
		/// </summary>
		public GliederungBereich Bereich
		{
			get
			{
				if (Gliederung == null)
					return BereichVonBeginn(CurrentDaten?.Positionstyp ?? GliederungPositionstyp.None) ?? GliederungBereich.None;
				GliederungBereich bereich = GliederungBereich.None;
				foreach (GliederungPosition position in Gliederung.GetPositionen())
				{
					GliederungBereich? beginn = BereichVonBeginn(position.CurrentDaten?.Positionstyp ?? GliederungPositionstyp.None);
					if (beginn.HasValue)
						bereich = beginn.Value;
					if (position == this)
						break;
				}
				return bereich;
			}
		}

		private static GliederungBereich? BereichVonBeginn(GliederungPositionstyp typ)
		{
			switch (typ)
			{
				case GliederungPositionstyp.BeginnAktiva: return GliederungBereich.Aktiva;
				case GliederungPositionstyp.BeginnPassiva: return GliederungBereich.Passiva;
				case GliederungPositionstyp.BeginnErtrag: return GliederungBereich.Ertrag;
				case GliederungPositionstyp.BeginnAufwand: return GliederungBereich.Aufwand;
				case GliederungPositionstyp.BeginnGuV: return GliederungBereich.GuV;
				case GliederungPositionstyp.BeginnSteuerlGewinnHinzurechnung:
				case GliederungPositionstyp.BeginnSteuerlGewinnKorrektur: return GliederungBereich.SteuernGewinn;
				case GliederungPositionstyp.BeginnErgaenzendeAngaben: return GliederungBereich.Ergaenzung;
				case GliederungPositionstyp.BeginnKreditwuerdigkeitspruefung: return GliederungBereich.Kreditwuerdigkeitspruefung;
				default: return null;
			}
		}
	}
}
