using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Eine Gliederung (Bilanz, GuV, BWA, ...) eines Mandanten oder der Vorlagen mit ihren Positionen.
	/// </summary>
	[Serializable]
	public class Gliederung : GliederungBase
	{
		private readonly List<GliederungPosition> positionenAll = new List<GliederungPosition>();
		private DateTime auswertungsdatum = DateTime.Today;
		private bool changedForUserEdit;

		public Gliederung()
		{
		}

		/// <summary>
		/// Eine neue, leere Gliederung des Mandanten (abgeleitet aus dem Aufrufer 113 ImportGliederungManager).
		/// </summary>
		public Gliederung(long mandantId)
		{
			MandantId = mandantId;
		}

		/// <summary>
		/// Eine neue, leere Gliederung des Archivs (abgeleitet aus dem Aufrufer 113 ImportGliederungManager).
		/// </summary>
		public Gliederung(ArchivKennzeichnen archivKz)
		{
			ArchivKz = archivKz;
		}

		/// <summary>
		/// Alle Positionen, auch die gelöschten.
		/// </summary>
		internal ReadOnlyCollection<GliederungPosition> PositionenAll
		{
			get { return positionenAll.AsReadOnly(); }
		}

		/// <summary>
		/// Gibt das Stichtagsdatum zurück, für das die Positionsdaten gelten, oder legt es fest.
		/// </summary>
		public DateTime Auswertungsdatum
		{
			get { return auswertungsdatum; }
			set
			{
				if (auswertungsdatum != value)
				{
					auswertungsdatum = value;
					ClearPositionCaches();
				}
			}
		}

		/// <summary>
		/// Zeigt an, ob Änderungen an der Gliederung als Benutzeränderung gelten.
		/// </summary>
		public bool ChangedForUserEdit
		{
			get { return changedForUserEdit; }
			set { changedForUserEdit = value; }
		}

		/// <summary>
		/// Der Schriftstil, mit dem Positionen ohne eigenen Schriftstil angezeigt werden.
		/// </summary>
		public new FontStyle FontStyleDefault
		{
			get { return (FontStyle)base.FontStyleDefault; }
			set { base.FontStyleDefault = (int)value; }
		}

		/// <summary>
		/// Die Schriftgröße, mit der Positionen ohne eigene Schriftgröße angezeigt werden.
		/// </summary>
		public float FontSizeDisplay
		{
			get { return FontSizeDefault > 0 ? (float)FontSizeDefault : 8f; }
		}

		/// <summary>
		/// Die Schriftart, mit der Positionen ohne eigene Schriftart angezeigt werden.
		/// </summary>
		public string FontNameDisplay
		{
			get { return String.IsNullOrEmpty(FontNameDefault) ? "Arial" : FontNameDefault; }
		}

		/// <summary>
		/// Sucht die nicht gelöschte Position mit der angegebenen Positionsnummer.
		/// </summary>
		public GliederungPosition FindPosition(int nummer)
		{
			return positionenAll.Find(p => !p.Geloescht && p.Nummer == nummer);
		}

		/// <summary>
		/// Sucht die nicht gelöschte Position mit der angegebenen Id.
		/// </summary>
		public GliederungPosition FindPosition(long id)
		{
			return positionenAll.Find(p => !p.Geloescht && p.Id == id);
		}

		/// <summary>
		/// Sucht die nicht gelöschte Position, die aus der Archivposition mit der angegebenen Id stammt.
		/// </summary>
		public GliederungPosition FindPositionByArchiv(long archivPositionId)
		{
			return positionenAll.Find(p => !p.Geloescht && p.ArchivPositionId == archivPositionId);
		}

		/// <summary>
		/// Gibt die nicht gelöschten Positionen in ihrer Reihenfolge zurück.
		/// </summary>
		public ReadOnlyCollection<GliederungPosition> GetPositionen()
		{
			return new ReadOnlyCollection<GliederungPosition>(positionenAll.FindAll(p => !p.Geloescht));
		}

		/// <summary>
		/// Gibt die Positionen unterhalb von <paramref name="position"/> zurück (bis zur nächsten Position derselben oder einer
		/// höheren Ebene); mit <paramref name="nurDirekte"/> nur die der ersten tieferen Ebene, wie PositionBilanzCollection.GetChildrens.
		/// </summary>
		public List<GliederungPosition> GetChildPositionen(GliederungPosition position, bool nurDirekte) // guess: the flag selects the direct children
		{
			var positionen = GetPositionen();
			var children = new List<GliederungPosition>();
			int childEbene = -1;
			for (int i = positionen.IndexOf(position) + 1; i > 0 && i < positionen.Count; i++)
			{
				if (positionen[i].Ebene <= position.Ebene)
					break;
				if (childEbene == -1)
					childEbene = positionen[i].Ebene;
				if (!nurDirekte || positionen[i].Ebene == childEbene)
					children.Add(positionen[i]);
			}
			return children;
		}

		/// <summary>
		/// Fügt am Ende eine neue Position mit der angegebenen Positionsnummer hinzu.
		/// </summary>
		public GliederungPosition AddPosition(int nummer)
		{
			return AddPosition(nummer, GetPositionen().Count);
		}

		/// <summary>
		/// Fügt eine neue Position mit der angegebenen Positionsnummer vor der nicht gelöschten Position mit dem Index
		/// <paramref name="index"/> ein (am Ende, wenn der Index hinter der letzten liegt).
		/// </summary>
		/// <exception cref="ArgumentException">Es gibt schon eine nicht gelöschte Position mit der Nummer.</exception>
		public GliederungPosition AddPosition(int nummer, int index)
		{
			if (FindPosition(nummer) != null)
				throw new ArgumentException("Die Positionsnummer ist bereits vergeben.", nameof(nummer));
			var position = new GliederungPosition();
			position.Nummer = nummer;
			position.Gliederung = this;
			var positionen = GetPositionen();
			if (index >= 0 && index < positionen.Count)
				positionenAll.Insert(positionenAll.IndexOf(positionen[index]), position);
			else
				positionenAll.Add(position);
			return position;
		}

		/// <summary>
		/// Entfernt die Position: nie gespeicherte (Id 0) und schon als gelöscht markierte fallen aus der Liste (so lässt
		/// GliederungFile sie aus der exportierten Kopie), gespeicherte werden als gelöscht markiert,
		/// damit das Löschen zurückgeschrieben werden kann.
		/// </summary>
		/// <returns><c>true</c>, falls die Position zur Gliederung gehörte und entfernt wurde.</returns>
		public bool RemovePosition(GliederungPosition position)
		{
			if (position == null)
				throw new ArgumentNullException(nameof(position));
			if (!positionenAll.Contains(position))
				return false;
			if (position.Id == 0 || position.Geloescht)
				positionenAll.Remove(position);
			else
				position.Geloescht = true;
			return true;
		}

		/// <summary>
		/// Verwirft die zwischengespeicherten aktuellen Daten aller Positionen.
		/// </summary>
		/// <summary>Setzt die geladenen Positionen, ohne eine Änderung auszulösen.</summary>
		internal void SetPositionen(IEnumerable<GliederungPosition> collection)
		{
			positionenAll.Clear();
			positionenAll.AddRange(collection);
			ClearPositionCaches();
		}

		public void ClearPositionCaches()
		{
			foreach (GliederungPosition position in positionenAll)
				position.ClearPositionCaches();
		}

		/// <summary>
		/// Zeigt an, ob die XBRL-Schlüssel aller Versionen an den Positionsdaten geladen sind
		/// (<see cref="GliederungManager.LoadGliederungXbrlKeys"/>).
		/// </summary>
		public bool XbrlKeysLoaded { get; set; }

		/// <summary>
		/// Die Gliederungen, mit denen diese im Verbund steht.
		/// </summary>
		public List<GliederungVerbund> Verbund { get; } = new List<GliederungVerbund>();

		/// <summary>
		/// Zeigt an, ob der Verbund geändert wurde.
		/// </summary>
		public bool ChangedVerbund { get; set; }

		/// <summary>
		/// Löst die Gliederung aus ihrem Verbund (die exportierbare Kopie in GliederungFile nimmt keine Partner mit).
		/// </summary>
		public void ClearVerbund()
		{
			if (Verbund.Count == 0)
				return;
			Verbund.Clear();
			ChangedVerbund = true;
		}

		/// <summary>
		/// Ordnet die Positionen für die Prüffeldliste: die Positionen eines Prüffelds folgen aufeinander, an der Stelle
		/// der ersten von ihnen; Positionen ohne Prüffeld bleiben an ihrem Platz, sonst bleibt die Reihenfolge
		/// (abgeleitet aus dem Aufrufer im GliederungCalculator, der aufeinanderfolgende Zeilen
		/// desselben Prüffelds zusammenfasst; Regel geraten).
		/// </summary>
		public static IEnumerable<GliederungPosition> SortPrueffelder(IEnumerable<GliederungPosition> positionen)
		{
			if (positionen == null)
				throw new ArgumentNullException(nameof(positionen));
			var list = positionen.ToList();
			var done = new HashSet<GliederungPosition>();
			foreach (GliederungPosition position in list)
			{
				if (!done.Add(position))
					continue;
				yield return position;
				long prueffeldId = position.CurrentDaten?.PrueffeldId ?? 0;
				if (prueffeldId == 0)
					continue;
				foreach (GliederungPosition weitere in list)
				{
					if (!done.Contains(weitere) && (weitere.CurrentDaten?.PrueffeldId ?? 0) == prueffeldId)
					{
						done.Add(weitere);
						yield return weitere;
					}
				}
			}
		}

		/// <summary>
		/// Ordnet die Positionen für eine Zusatzauswertung: zuerst die der Auswertung zugeordneten, dann die übrigen,
		/// je in der Reihenfolge der Gliederung (abgeleitet aus dem Aufrufer im GliederungCalculator;
		/// Regel geraten).
		/// </summary>
		public static IEnumerable<GliederungPosition> SortZusatzauswertung(IEnumerable<GliederungPosition> positionen, GliederungZusatzauswertung zusatzauswertung)
		{
			if (positionen == null)
				throw new ArgumentNullException(nameof(positionen));
			var list = positionen.ToList();
			return list.Where(p => p.CurrentDaten?.Zusatzauswertung == zusatzauswertung)
				.Concat(list.Where(p => p.CurrentDaten?.Zusatzauswertung != zusatzauswertung)).ToList();
		}

		/// <summary>
		/// Ob die Position in die Gewinnkorrektur (Unterschied Steuer- zu Handelsbilanz) eingeht: eine Position der Aktiva
		/// oder Passiva, die keine Summenzeile ist; mit <paramref name="onlyVisible"/> nur, wenn sie einen Wert zeigen kann
		/// (abgeleitet aus dem Aufrufer im GliederungCalculator; Regel geraten).
		/// </summary>
		public static bool IsPositionGewinnkorrektur(GliederungPosition position, bool onlyVisible)
		{
			if (position == null)
				throw new ArgumentNullException(nameof(position));
			if (position.Bereich != GliederungBereich.Aktiva && position.Bereich != GliederungBereich.Passiva)
				return false;
			if (position.IsSummenzeile)
				return false;
			return !onlyVisible || position.CanDisplayValue;
		}

		/// <summary>
		/// Ob Positionen des Typs Summenzeilen sind: Gruppen-, Zwischen- und alle Summen-Typen
		/// (abgeleitet aus den Aufrufern im GliederungCalculator).
		/// </summary>
		public static bool IsPositionstypSummenzeile(GliederungPositionstyp typ)
		{
			switch (typ)
			{
				case GliederungPositionstyp.Gruppensumme:
				case GliederungPositionstyp.Zwischensumme:
				case GliederungPositionstyp.SummeAktiva:
				case GliederungPositionstyp.SummePassiva:
				case GliederungPositionstyp.SummeGuV:
				case GliederungPositionstyp.SummeErtrag:
				case GliederungPositionstyp.SummeAufwand:
				case GliederungPositionstyp.SummeGuVFehlbetrag:
				case GliederungPositionstyp.SummeGuVUeberschuss:
				case GliederungPositionstyp.SummeSteuerlGewinnHinzurechnung:
				case GliederungPositionstyp.SummeSteuerlGewinnKorrektur:
				case GliederungPositionstyp.SummeBlattSeite:
				case GliederungPositionstyp.Summe:
				case GliederungPositionstyp.Summe1:
				case GliederungPositionstyp.Summe2:
				case GliederungPositionstyp.Summe3:
				case GliederungPositionstyp.Summe4:
				case GliederungPositionstyp.Summe5:
				case GliederungPositionstyp.Summe6:
				case GliederungPositionstyp.Summe7:
				case GliederungPositionstyp.Summe8:
				case GliederungPositionstyp.Summe9:
				case GliederungPositionstyp.Summe10:
				case GliederungPositionstyp.Summe11:
				case GliederungPositionstyp.Summe12:
				case GliederungPositionstyp.Summe13:
				case GliederungPositionstyp.Summenposition:
				case GliederungPositionstyp.Summe2Aktiva:
				case GliederungPositionstyp.Summe2Passiva:
				case GliederungPositionstyp.SummeErgebnisrechnung:
				case GliederungPositionstyp.SummeGewinnVerlust:
				case GliederungPositionstyp.SummeJahresfehlbetrag:
				case GliederungPositionstyp.SummeJahresueberschuss:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Das Zeichen der <paramref name="nummer"/>-ten Position (ab 1) in der Numerierungsart: A, B, C / I, II, III /
		/// 1, 2, 3 / a, b, c / aa, ab, ac; leer bei <see cref="GliederungNumerierung.None"/> oder einer Nummer unter 1.
		/// </summary>
		public static string GetNummerierung(GliederungNumerierung numerierung, int nummer)
		{
			if (nummer < 1)
				return string.Empty;
			switch (numerierung)
			{
				case GliederungNumerierung.Numerierung1: return Buchstaben(nummer).ToUpperInvariant();
				case GliederungNumerierung.Numerierung2: return Roemisch(nummer);
				case GliederungNumerierung.Numerierung3: return nummer.ToString(System.Globalization.CultureInfo.InvariantCulture);
				case GliederungNumerierung.Numerierung4: return Buchstaben(nummer);
				case GliederungNumerierung.Numerierung5: return "a" + Buchstaben(nummer);
				default: return string.Empty;
			}
		}

		private static string Buchstaben(int nummer)
		{
			// 1 = a ... 26 = z, 27 = aa, 28 = ab, ...
			string text = string.Empty;
			while (nummer > 0)
			{
				nummer--;
				text = (char)('a' + nummer % 26) + text;
				nummer /= 26;
			}
			return text;
		}

		private static string Roemisch(int nummer)
		{
			int[] werte = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
			string[] zeichen = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };
			var text = new System.Text.StringBuilder();
			for (int i = 0; i < werte.Length; i++)
			{
				while (nummer >= werte[i])
				{
					text.Append(zeichen[i]);
					nummer -= werte[i];
				}
			}
			return text.ToString();
		}

		/// <summary>
		/// Liest die Formelangaben der aktuellen Daten: ob die Position eine Formel hat, ob deren Wert in eine Summe
		/// übernommen wird (Wertübernahme Formel Summe Aktiva/Passiva, GuV oder steuerl. Gewinn) und ob sie wie eine Summe
		/// angezeigt wird.
		/// </summary>
		public static void IsPositionFormelUebernahmeInSumme(GliederungPosition position, out bool hasFormel, out bool formelUebernahmeInSumme, out BooleanDefaultable formelAnzeigenWieSum)
		{
			if (position == null)
				throw new ArgumentNullException(nameof(position));
			GliederungPositionDaten daten = position.CurrentDaten;
			hasFormel = daten != null && daten.FormelErlauben && !string.IsNullOrEmpty(daten.Formel);
			formelUebernahmeInSumme = hasFormel
				&& (daten.FormelWertuebernahme == GliederungWertuebernahmeFormel.InSumAP
					|| daten.FormelWertuebernahme == GliederungWertuebernahmeFormel.InSumGuV
					|| daten.FormelWertuebernahme == GliederungWertuebernahmeFormel.InSteuerlGew);
			formelAnzeigenWieSum = daten != null ? daten.FormelAnzeigenWieSum : BooleanDefaultable.Default;
		}

		/// <summary>
		/// Die Kulturen, in denen Positionstexte der Gliederung (aller Rechtsformen) hinterlegt sind, nach Namen sortiert
		/// (abgeleitet aus dem Aufrufer im GliederungCalculator).
		/// </summary>
		public static SortedDictionary<string, System.Globalization.CultureInfo> GetCulturesUsable(Gliederung gliederung)
		{
			if (gliederung == null)
				throw new ArgumentNullException(nameof(gliederung));
			var names = new List<string>();
			foreach (GliederungPosition position in gliederung.GetPositionen())
				foreach (GliederungPositionDaten daten in position.Daten)
					if (daten.Languages != null)
						names.AddRange(daten.Languages.GetCultureNames());
			return GetCulturesUsable(names);
		}

		/// <summary>
		/// Die Kultur zum Namen; <c>null</c>, wenn der Name leer oder unbekannt ist.
		/// </summary>
		public static System.Globalization.CultureInfo GetCulture(string cultureName)
		{
			SortedDictionary<string, System.Globalization.CultureInfo> cultures = GetCulturesUsable(new[] { cultureName });
			foreach (System.Globalization.CultureInfo culture in cultures.Values)
				return culture;
			return null;
		}

		/// <summary>
		/// Die neutralen Kulturen (nur Sprache, ohne Land; ohne die invariante), in denen Texte neu angelegt werden können,
		/// nach Namen sortiert (abgeleitet aus den Aufrufern 077 HeaderFooterControl und
		/// 095 DavonPositionenForm).
		/// </summary>
		public static SortedDictionary<string, System.Globalization.CultureInfo> GetCulturesNeutral()
		{
			var result = new SortedDictionary<string, System.Globalization.CultureInfo>(StringComparer.OrdinalIgnoreCase);
			foreach (System.Globalization.CultureInfo culture in System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.NeutralCultures))
			{
				if (!string.IsNullOrEmpty(culture.Name))
					result[culture.Name] = culture;
			}
			return result;
		}

		/// <summary>
		/// Die Kulturen zu den angegebenen Namen, nach Namen sortiert; unbekannte Namen werden übergangen.
		/// </summary>
		public static SortedDictionary<string, System.Globalization.CultureInfo> GetCulturesUsable(IEnumerable<string> culturesNames)
		{
			if (culturesNames == null)
				throw new ArgumentNullException(nameof(culturesNames));

			var result = new SortedDictionary<string, System.Globalization.CultureInfo>(StringComparer.OrdinalIgnoreCase);
			foreach (string name in culturesNames)
			{
				if (string.IsNullOrEmpty(name))
					continue;
				System.Globalization.CultureInfo culture;
				try
				{
					culture = System.Globalization.CultureInfo.GetCultureInfo(name);
				}
				catch (System.Globalization.CultureNotFoundException)
				{
					continue;
				}
				result[culture.Name] = culture;
			}
			return result;
		}
	}
}
