using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Vallalia.Rechnungswesen.Check {
	/// <summary>Eine Sammlung mit den Abweichungen von Daten zweier Konten oder Sachkonten.</summary>
	[Serializable()]
	public sealed class CheckedSachkonten {
		#region Felder für die Liste der geprüften Konten

		// Speichert die verwendeten Stellen der Konsonummern.
		private readonly List<Int32> listKonsoStellenUsed;

		/// <summary>
		/// The list keeps insertion order and the dictionary gives lookup by CurrentKontoId. Both
		/// must hold the same accounts, so change them only through CreateKonto and RemoveKonto.
		/// </summary>
		private readonly List<CheckedSachkonto> listKonten;
		private readonly Dictionary<Int64, CheckedSachkonto> dictKonten;

		#endregion // Felder für die Liste der geprüften Konten

		#region Felder für die Sammlung der globalen Unterschiede

		/// <summary>
		/// Same pairing as the account list, but keyed by global type. There can be at most one
		/// entry per CheckedSachkontenGlobalTypes value.
		/// </summary>
		private readonly List<CheckedSachkontenGlobal> listGlobal;
		private readonly Dictionary<CheckedSachkontenGlobalTypes, CheckedSachkontenGlobal> dictGlobal;

		#endregion // Felder für die Sammlung der globalen Unterschiede

		#region Konstruktoren

		/// <summary>
		/// Private, so instances come only from the factory methods. Each read-only view wraps its
		/// live list or dictionary, so the views show later additions without being rebuilt.
		/// </summary>
		private CheckedSachkonten(CheckedSachkontenTypes checkType, DateTime auswertungsdatum, Abschlussarten abschluss, Int64 kontenplanId, Int64 kontenplanNr, String kontenplanBez) {
			listKonsoStellenUsed = new List<int>();
			ListKonsoStellenUsed = new ReadOnlyCollection<int>(listKonsoStellenUsed);

			listKonten = new List<CheckedSachkonto>();
			ListKonten = new ReadOnlyCollection<CheckedSachkonto>(listKonten);
			dictKonten = new Dictionary<Int64, CheckedSachkonto>();
			DictKonten = new ReadOnlyDictionary<Int64, CheckedSachkonto>(dictKonten);

			listGlobal = new List<CheckedSachkontenGlobal>();
			ListGlobal = new ReadOnlyCollection<CheckedSachkontenGlobal>(listGlobal);
			dictGlobal = new Dictionary<CheckedSachkontenGlobalTypes, CheckedSachkontenGlobal>();
			DictGlobal = new ReadOnlyDictionary<CheckedSachkontenGlobalTypes, CheckedSachkontenGlobal>(dictGlobal);

			CheckType = checkType;
			Auswertungsdatum = auswertungsdatum;
			Abschluss = abschluss;
			KontenplanId = kontenplanId;
			KontenplanNr = kontenplanNr;
			KontenplanBez = kontenplanBez;
		}

		#endregion // Konstruktoren

		#region Eigenschaften

		/// <summary>Typ des Abgleichs.</summary>
		public CheckedSachkontenTypes CheckType { get; private set; }

		/// <summary>Auswertung bis zu diesem Datum.</summary>
		public DateTime Auswertungsdatum { get; private set; }

		/// <summary>Abschlussart des aktuellen Vergleiches.</summary>
		public Abschlussarten Abschluss { get; private set; }

		#region Eigenschaften des verwendeten Kontenplans

		/// <summary>Kontenplan-ID, welcher die verglichenen Konten enthält.</summary>
		public Int64 KontenplanId { get; private set; }

		/// <summary>KontenplanNr, welche die verglichenen Konten enthält.</summary>
		public Int64 KontenplanNr { get; private set; }

		/// <summary>KontenplanBez, welche die verglichenen Konten enthält.</summary>
		public String KontenplanBez { get; private set; }
		#endregion // Eigenschaften des verwendeten Kontenplans

		#region Eigenschaften des aktuellen Archivs und der sich daraus ergebenden Vergleichsarchives

		/// <summary>Kennzeichnung des aktuellen Archivs.</summary>
		public ArchivKennzeichnen CurrentArchiv { get; private set; }
		/// <summary>Kennzeichnung der aktuellen Mandanten-ID.</summary>
		public Int64 CurrentMandantId { get; private set; }
		/// <summary>Kennzeichnung der aktuellen MandantenNr.</summary>
		public Int32 CurrentMandantNr { get; private set; }
		/// <summary>Kennzeichnung der aktuellen MandantenBez.</summary>
		public String CurrentMandantBez { get; private set; }

		/// <summary>Kennzeichnung des aktuellen Archivs.</summary>
		public ArchivKennzeichnen CompareArchiv { get; private set; }
		/// <summary>Kennzeichnung der aktuellen Mandanten-ID.</summary>
		public Int64 CompareMandantId { get; private set; }
		/// <summary>Kennzeichnung der aktuellen MandantenNr.</summary>
		public Int32 CompareMandantNr { get; private set; }
		/// <summary>Kennzeichnung der aktuellen MandantenBez.</summary>
		public String CompareMandantBez { get; private set; }

		/// <summary>Enthält die Konsonummer-Erweiterung des Kontenplans, welcher für die Vergleichsdaten verwendet wird. Wenn 0 gibt es keinen Vergleichsdatenbestand wenn es kein Mandanten-Vergleich ist.</summary>
		public Int32 CompareMandantKontoStellenerweiterung { get; private set; }
		/// <summary>Enthält die Angabe, ob bei der Konstensoerweiterung für die Vergleichsdaten nach <see cref="CompareMandantKontoStellenerweiterung"/> abgeschnitten (wahr) oder die Erweiterung hinzugefügt werden soll (falsch). Gilt nur wenn es kein Mandanten-Vergleich ist.</summary>
		public Boolean CompareMandantKontoStellenerweiterungTruncate { get; private set; }
		#endregion // Eigenschaften des aktuellen Archivs und der sich daraus ergebenden Vergleichsarchives

		#region Eigenschaften für die Sammlung der geprüften Konten

		/// <summary>Alle aktuell verwendeten Stellen der Konsonummern.</summary>
		public ReadOnlyCollection<int> ListKonsoStellenUsed { get; }

		/// <summary>Die geprüften Konten.</summary>
		public ReadOnlyCollection<CheckedSachkonto> ListKonten { get; }

		/// <summary>Die geprüften Konten.</summary>
		public ReadOnlyDictionary<Int64, CheckedSachkonto> DictKonten { get; }
		#endregion // Eigenschaften für die Sammlung der geprüften Konten

		#region Eigenschaften für die Sammlung der globalen Unterschiede

		/// <summary>Alle globalen Abweichungen.</summary>
		public ReadOnlyCollection<CheckedSachkontenGlobal> ListGlobal { get; }

		/// <summary>Alle globalen Abweichungen.</summary>
		public ReadOnlyDictionary<CheckedSachkontenGlobalTypes, CheckedSachkontenGlobal> DictGlobal { get; }
		#endregion // Eigenschaften für die Sammlung der globalen Unterschiede
		#endregion

		#region Interne Hilfsfunktionen

		/// <summary>
		/// Keeps the list free of duplicates and sorted ascending after each addition. Example:
		/// adding 4 then 2 then 4 gives [2, 4].
		/// </summary>
		internal void AddKonsoStellen(Int32 stellen) {
			if(this.listKonsoStellenUsed.Contains(stellen)) return;
			this.listKonsoStellenUsed.Add(stellen);
			this.listKonsoStellenUsed.Sort();
		}
		#endregion // Interne Hilfsfunktionen

		#region Externe Hilfsfunktionen für das hinzufügen, Entfernen und Prüfen von Konten

		/// <summary>Fügt ein neues zu prüfendes Konto hinzu.</summary>
		internal CheckedSachkonto CreateKonto(Int64 currentKontoId, String currentKontoNr, String currentKontoBez, Int64 compareKontoId, String compareKontoNr, String compareKontoBez) {
			// The dictionary is filled first. A duplicate CurrentKontoId throws there before the
			// list is touched, so the two collections stay in step.
			var konto = new CheckedSachkonto(this, currentKontoId, currentKontoNr, currentKontoBez, compareKontoId, compareKontoNr, compareKontoBez);
			this.dictKonten.Add(konto.CurrentKontoId, konto);
			this.listKonten.Add(konto);
			return konto;
		}

		/// <summary>Entfernt ein nicht benötigtes Konto aus der Auflistung.</summary>
		internal Boolean RemoveKonto(CheckedSachkonto konto) {
			if(null == konto) throw new ArgumentNullException("konto");
			// The list decides whether the account was present. The dictionary entry is removed
			// only on success, so an account from another collection leaves this one unchanged.
			if(this.listKonten.Remove(konto)) {
				this.dictKonten.Remove(konto.CurrentKontoId);
				return true;
			}
			return false;
		}

		/// <summary>Fügt ein neues globales zu prüfendes Objekt hinzu.</summary>
		internal CheckedSachkontenGlobal CreateGlobal(CheckedSachkontenGlobalTypes globalType, String infoText) {
			// Adding a second entry of the same GlobalType throws ArgumentException from the
			// dictionary before the list is changed.
			var global = new CheckedSachkontenGlobal(this, globalType, infoText);
			this.dictGlobal.Add(global.GlobalType, global); this.listGlobal.Add(global);
			return global;
		}

		/// <summary>Entfernt eine globale Abweichung aus der Auflistung.</summary>
		internal Boolean RemoveGlobal(CheckedSachkontenGlobal global) {
			if(null == global) throw new ArgumentNullException("global");
			if(this.listGlobal.Remove(global)) {
				this.dictGlobal.Remove(global.GlobalType);
				return true;
			}
			return false;
		}

		/// <summary>Interne Hilfsfunktion: Prüft anhand der mitgegebenen Parameter, ob der Vergleich für die mitgegebene Eigenschaft zulässig ist.</summary>
		public Boolean IsCheckable(CheckedSachkontoPropertyTypes propertyType) {
			// Returns false for Undefiniert and HauptKonto. HauptKonto is therefore never
			// checkable, regardless of the client check further down.
			if(CheckedSachkontoPropertyTypes.None == propertyType) return false;
			if(CheckedSachkontoPropertyTypes.HauptKonto == propertyType) return false;
			// Each closing type drops the check field that does not exist for it. With Abschluss
			// undefiniert, both BilanzGuv fields stay checkable.
			if(CheckedSachkontoPropertyTypes.BilanzGuv == propertyType && Abschlussarten.Guv == this.Abschluss) return false; // Bei der Einnahmen-Überschuss-Rechnung gibt es das Prüffeld BilanzGuv nicht.
			if(CheckedSachkontoPropertyTypes.BilanzGuv43 == propertyType && Abschlussarten.Bilanz == this.Abschluss) return false; // Bei der Bilanz-Rechnung gibt es das Prüffeld BilanzGuv43 nicht.
			if(CheckedSachkontoPropertyTypes.HauptKonto == propertyType && (0 == this.CurrentMandantId || 0 == this.CompareMandantId)) return false; // Wenn es keinen Mandanten gib...
			return true;
		}

		/// <summary>
		/// Interne Hilfsfunktion: Prüft anhand der mitgegebenen Parameter, ob der Vergleich für die 
		/// mitgegebene globale Eigenschaft zulässig ist.
		/// </summary>
		/// <remarks>
		/// Hier können Globale prüfeigenschaften an- und auch ausgeschaltet werden.
		/// </remarks>
		public Boolean IsCheckable(CheckedSachkontenGlobalTypes globalType) {
			if(CheckedSachkontenGlobalTypes.None == globalType) return false; // Wenn es ein unbekannter Typ ist.
			// Global checks apply only when at most one side is an archive. The archive-to-archive
			// factory sets both sides, so it never gets global checks.
			if(ArchivKennzeichnen.None != this.CurrentArchiv && ArchivKennzeichnen.None != this.CompareArchiv) return false; // Beim Vergleich zweier Archive gibt es keine globalen Prüfungen.
			return true;
		}
		#endregion // Externe Hilfsfunktionen für das hinzufügen, Entfernen und Prüfen von Konten

		#region Statische Factory-Methoden

		/// <summary>Erstellt eine <see cref="CheckedSachkonten"/>-Instanz, um einen Mandanten in Kanzlei mit einem Mandanten im PG zu vergleichen.</summary>
		public static CheckedSachkonten CreateCheckMandantKanzlei(DateTime auswertungsdatum, Abschlussarten abschluss, Int64 kontenplanId, Int64 kontenplanNr, String kontenplanBez, Int64 currentMandantId, Int32 currentMandantNr, String currentMandantBez) {
			// The compare client fields stay 0 and null here. Only the compare archive is set, and
			// CurrentArchiv stays Undefiniert.
			var result = new CheckedSachkonten(CheckedSachkontenTypes.MandantKanzlei, auswertungsdatum, abschluss, kontenplanId, kontenplanNr, kontenplanBez) {
				CurrentMandantId = currentMandantId, CurrentMandantNr = currentMandantNr, CurrentMandantBez = currentMandantBez, // Aktuelle Mandanten (das im PG!)
				CompareArchiv = ArchivKennzeichnen.Kanzlei, // Kanzlei ist immer das Vorarchiv, also das Archiv welches bei diesem Vergleich weniger wichtig ist. 
			};
			return result;
		}

		/// <summary>Erstellt eine <see cref="CheckedSachkonten"/>-Instanz, um einen Mandanten im PG mit einem Mandanten im PG zu vergleichen.</summary>
		public static CheckedSachkonten CreateCheckMandantMandant(DateTime auswertungsdatum, Abschlussarten abschluss, Int64 kontenplanId, Int64 kontenplanNr, String kontenplanBez, Int64 currentMandantId, Int32 currentMandantNr, String currentMandantBez, Int64 compareMandantId, Int32 compareMandantNr, String compareMandantBez, Int32 compareMandantKontoStellenerweiterung, Boolean compareMandantKontoStellenerweiterungTruncate) {
			// Neither archive is set, so both stay Undefiniert. Per IsCheckable, global checks are
			// therefore allowed for this comparison.
			var result = new CheckedSachkonten(CheckedSachkontenTypes.MandantMandant, auswertungsdatum, abschluss, kontenplanId, kontenplanNr, kontenplanBez) {
				CurrentMandantId = currentMandantId, CurrentMandantNr = currentMandantNr, CurrentMandantBez = currentMandantBez, // Aktuelle Mandanten (das im PG!)
				CompareMandantId = compareMandantId, CompareMandantNr = compareMandantNr, CompareMandantBez = compareMandantBez,
				CompareMandantKontoStellenerweiterung = compareMandantKontoStellenerweiterung, CompareMandantKontoStellenerweiterungTruncate = compareMandantKontoStellenerweiterungTruncate,
			};
			return result;
		}

		/// <summary>Erstellt eine <see cref="CheckedSachkonten"/>-Instanz, um ein Archiv "Kanzlei" mit einem Archiv "Vallalia" zu vergleichen.</summary>
		public static CheckedSachkonten CreateCheckArchivKanzleiVallalia(DateTime auswertungsdatum, Abschlussarten abschluss, Int64 kontenplanId, Int64 kontenplanNr, String kontenplanBez) {
			// No client IDs are set, so CurrentMandantId and CompareMandantId stay 0.
			var result = new CheckedSachkonten(CheckedSachkontenTypes.ArchivKanzleiVallalia, auswertungsdatum, abschluss, kontenplanId, kontenplanNr, kontenplanBez) {
				CurrentArchiv = ArchivKennzeichnen.Kanzlei, // Kanzlei ist immer das Vorarchiv, also das Archiv welches bei diesem Vergleich weniger wichtig ist. 
				CompareArchiv = ArchivKennzeichnen.Vallalia, // Im Vergleichsarchiv nur die VALLALIA-Daten.
			};
			return result;
		}
		#endregion // Statische Factory-Methoden
	}
}
