/*
 * Defines a fixed, closed set of column descriptors for printed lists. Each descriptor pairs a
 * short identifier with a display name, a numeric flag and the list group it belongs to: asset
 * register columns first, then the groups tagged hue, umb and anlagSTAnlage. Every descriptor is
 * created once as a public static field. The private constructor registers each one in two
 * case-insensitive lookup tables, so the set of instances is exactly those fields. Callers resolve
 * a stored identifier with GetByType or a display name with GetByName, enumerate all columns
 * through All, and get the display name when a column is used as a string.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Beschreibt die einzelnen Spalten im Anlageverzeichnis
	/// </summary>
	[Serializable]
	public class AnlagSpalte
	{
		/// <summary>
		/// Maps identifiers such as "AKTO" to their column, ignoring case, so "akto" and "AKTO"
		/// find the same entry. Both tables must stay declared above the static instances. Static
		/// initializers run in textual order, and each instance's constructor adds itself to these
		/// tables, so declaring them later would leave them null during that constructor and make
		/// the type fail to initialize.
		/// </summary>
		private static readonly Dictionary<string, AnlagSpalte> identifierDict =
			new Dictionary<string, AnlagSpalte>(StringComparer.OrdinalIgnoreCase);
		/// <summary>
		/// Maps display names to their column with the same case-insensitive comparison, so looking
		/// up "lb: rbw" finds SpalteAfaLBRBW.
		/// </summary>
		private static readonly Dictionary<string, AnlagSpalte> bezeichnerDict =
			new Dictionary<string, AnlagSpalte>(StringComparer.OrdinalIgnoreCase);


		#region Statische Instanzen

		/// <summary>
		/// Columns of the anlag group. Every identifier and every display name in this class must
		/// be unique ignoring case, because the constructor uses Dictionary.Add, which throws on a
		/// duplicate key and breaks initialization of the whole type. The third argument becomes
		/// IsNumber; here it is false for the number, name, date, type, percentage and legal-basis
		/// columns and true for the amount columns.
		/// </summary>
		public static readonly AnlagSpalte SpalteAfaWGNummer = new AnlagSpalte("AKTO", "WG-Nummer", false, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaWGBezeichnung = new AnlagSpalte("AKTOB", "WG-Bezeichnung", false, DruckSpaltenZugehoerigkeit.anlag);

		public static readonly AnlagSpalte SpalteAfaSolmerexNummer = new AnlagSpalte("AKSTN", "Solmerex-Nummer", false, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaSolmerexBezeichnung = new AnlagSpalte("AKSTB", "Solmerex-Bezeichnung", false, DruckSpaltenZugehoerigkeit.anlag);

		public static readonly AnlagSpalte SpalteAfaKtrNummer = new AnlagSpalte("AKTRN", "Ktr-Nummer", false, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaKtrBezeichnung = new AnlagSpalte("AKTRB", "Ktr-Bezeichnung", false, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaAnschaffungsdatum = new AnlagSpalte("AAN", "Anschaffungsdatum", false, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaArt = new AnlagSpalte("AART", "AfA-Art", false, DruckSpaltenZugehoerigkeit.anlag);

		public static readonly AnlagSpalte SpalteAfaErstesjahr = new AnlagSpalte("AEJ", "Erstes Jahr", false, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaMonate = new AnlagSpalte("AM", "AfA Monate", false, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaAbschreibungsbeginn = new AnlagSpalte("AABBEG", "Abschreibungsbeginn", false, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaErinnerungswert = new AnlagSpalte("AERW", "Erinnerungswert", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaSAfAArt = new AnlagSpalte("ASARTS", "S-AfA-Art", false, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaAfaProz = new AnlagSpalte("APROZ", "AfA %", false, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaGesetzlicheGrundlage = new AnlagSpalte("AGG", "Gesetzliche Grundlage AfA", false, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaGesetzlicheGrundlageSAfA = new AnlagSpalte("AGGS", "Gesetzliche Grundlage S-AfA", false, DruckSpaltenZugehoerigkeit.anlag);


		/// <summary>
		/// IAB columns: the AHK, deduction, addition and reversal amounts are flagged numeric,
		/// while the year, percent and function columns are not.
		/// </summary>
		public static readonly AnlagSpalte SpalteAfaIABVoraussichtlichAHK = new AnlagSpalte("AIVAHK", "IAB: Voraussichtliche AHK", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaIABGebildetFuerJahr = new AnlagSpalte("AIJ", "IAB: gebildet für Jahr", false, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaIABProzent = new AnlagSpalte("AIP", "IAB: Prozent", false, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaIABAbzugsbetrag = new AnlagSpalte("AIA", "IAB: Abzugsbetrag", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaIABFunktion = new AnlagSpalte("AIF", "IAB: Funktion", false, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaIABHinzurechnungsbetrag = new AnlagSpalte("AIHIB", "IAB: Hinzurechnungsbetrag", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaIABGeminderteAHK = new AnlagSpalte("AIGAHK", "IAB: geminderte AHK", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaIABBetragRueckgaengigmachung = new AnlagSpalte("AIBRG", "IAB: Betrag der Rückgängigmachung", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaIABJahrRueckgaengigmachung = new AnlagSpalte("AIJRG", "IAB: Jahr der Rückgängigmachung", false, DruckSpaltenZugehoerigkeit.anlag);

		/// <summary>
		/// Columns with the "LB:" display prefix, still in the anlag group. All are flagged numeric
		/// except ESTAP, ALDATAUERT and GAHKABZUG further down.
		/// </summary>
		public static readonly AnlagSpalte SpalteAfaLBAHKHist = new AnlagSpalte("ALAH", "LB: AHK Hist.", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaLBAHK = new AnlagSpalte("ALA", "LB: AHK", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaLBAHKAbzug = new AnlagSpalte("ALAAB", "LB: AHK Abzugsbetrag", true, DruckSpaltenZugehoerigkeit.anlag);

		public static readonly AnlagSpalte SpalteAfaLBBwBeginn = new AnlagSpalte("ALBWB", "LB: BW Beginn WJ", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaLBZugang = new AnlagSpalte("ALZU", "LB: Zugang", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaLBAbgang = new AnlagSpalte("ALAB", "LB: Abgang AHK", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaLBAbgangRBW = new AnlagSpalte("ALABR", "LB: Abgang RBW", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaLBAfaLfd = new AnlagSpalte("ALALFD", "LB: AfA Lfd.", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaLBAfaKum = new AnlagSpalte("ALAKUM", "LB: AfA Kum.", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaLBZuschWj = new AnlagSpalte("ALAZUW", "LB: Zuschr. WJ", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaLBRBW = new AnlagSpalte("ALRBW", "LB: RBW", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaLBRestND = new AnlagSpalte("ALRND", "LB: Rest-ND", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaLBSAfaVol = new AnlagSpalte("ALSAV", "LB: S-AfA Vol.", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaLBSAfaGeb = new AnlagSpalte("ALSAG", "LB: S-AfA geb.", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaLBSAfaLfd = new AnlagSpalte("ALSAL", "LB: S-AfA Lfd.", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaLBSAfaKum = new AnlagSpalte("ALSAK", "LB: S-AfA Kum.", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaLBSAfaRest = new AnlagSpalte("ALSAR", "LB: S-AfA Rest", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaLBSAfaEnde = new AnlagSpalte("ALSAE", "LB: S-AfA Ende", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaLBUmb = new AnlagSpalte("ALUMB", "LB: Umbuchungen", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaLBLfdAfASAfA = new AnlagSpalte("ALLASA", "LB: lfd. AfA + S-AfA", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaLBKumAfASAfA = new AnlagSpalte("ALKASA", "LB: kum. AfA + S-AfA", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaLBZugaengeZuschreibung = new AnlagSpalte("ALZZ", "LB: Zugänge + Zuschreibung", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaLBAHKHistZugang = new AnlagSpalte("ALAHZU", "LB: AHK Hist. / Zugang", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaLBAusserPlanAfA = new AnlagSpalte("ALAPA", "LB: Außerplanm. AfA", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaLBAfaKumMinusAfaAbgaengeWj = new AnlagSpalte("ALAKMA", "LB: Afa Kum. - Afa Abgänge Wj", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaLBLfdAfaPlusSAfaPlusAusserplAfaPlusAhkAbzug = new AnlagSpalte("ALLASAAA", "LB: lfd. AfA + S-AfA + Außerpl.AfA + AHK Abzug", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaLBSAfaGebPlusAhkAbzug = new AnlagSpalte("ALSAAA", "LB: S-AfA gebucht + AHK Abzugsbetrag", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaLBLfdAfaPlusAusserplAfa = new AnlagSpalte("ALLAAA", "LB: lfd. AfA + Außerpl.AfA", true, DruckSpaltenZugehoerigkeit.anlag);
		/// <summary>
		/// The ESt share columns differ in naming from their neighbours but still belong to the
		/// anlag group; the percentage is not flagged numeric, the amount is.
		/// </summary>
		public static readonly AnlagSpalte SpalteEstAnteilProzent = new AnlagSpalte("ESTAP", "LB: ESt. Anteil Prozent", false, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteEstAnteilBetrag = new AnlagSpalte("ESTAB", "LB: ESt. Anteil Betrag", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaLBAufwandErloes = new AnlagSpalte("ALAUERL", "LB: Aufwand/Erlös", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaLBAufwandErtrag = new AnlagSpalte("ALAUERT", "LB: Aufwand/Ertrag", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaLBAufwandErtragDatum = new AnlagSpalte("ALDATAUERT", "LB: Datum Aufwand/Ertrag", false, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaLBAfaAAfa = new AnlagSpalte("ALAAFA", "LB: lfd. AfA + A-AfA", true, DruckSpaltenZugehoerigkeit.anlag);

		/// <summary>
		/// Twelve monthly columns whose identifiers run from AABS01 to AABS12, one per calendar
		/// month, all flagged numeric.
		/// </summary>
		public static readonly AnlagSpalte SpalteAfaAbschr01Jan = new AnlagSpalte("AABS01", "LB: Abschr. 01 Jan", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaAbschr02Feb = new AnlagSpalte("AABS02", "LB: Abschr. 02 Feb", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaAbschr03Mae = new AnlagSpalte("AABS03", "LB: Abschr. 03 Mae", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaAbschr04Apr = new AnlagSpalte("AABS04", "LB: Abschr. 04 Apr", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaAbschr05Mai = new AnlagSpalte("AABS05", "LB: Abschr. 05 Mai", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaAbschr06Jun = new AnlagSpalte("AABS06", "LB: Abschr. 06 Jun", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaAbschr07Jul = new AnlagSpalte("AABS07", "LB: Abschr. 07 Jul", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaAbschr08Aug = new AnlagSpalte("AABS08", "LB: Abschr. 08 Aug", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaAbschr09Sep = new AnlagSpalte("AABS09", "LB: Abschr. 09 Sep", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaAbschr10Okt = new AnlagSpalte("AABS10", "LB: Abschr. 10 Okt", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaAbschr11Nov = new AnlagSpalte("AABS11", "LB: Abschr. 11 Nov", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAfaAbschr12Dez = new AnlagSpalte("AABS12", "LB: Abschr. 12 Dez", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteSAfaLfdPlusAhkAbzug = new AnlagSpalte("ALSALAA", "LB: S-AfA lfd. + AHK Abzugsbetrag", true, DruckSpaltenZugehoerigkeit.anlag);

		public static readonly AnlagSpalte SpalteGrundAhkAbzug = new AnlagSpalte("GAHKABZUG", "LB: Grund AHK-Abzug", false, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAHKSummeGeminderteAHK = new AnlagSpalte("SGEMAHK", "LB: geminderte AHK", true, DruckSpaltenZugehoerigkeit.anlag);
		public static readonly AnlagSpalte SpalteAHKGeminderteAHK = new AnlagSpalte("GEMAHKUWG", "LB: geminderte AHK aus Übertrag", true, DruckSpaltenZugehoerigkeit.anlag);

		/// <summary>
		/// The group changes here: the account number and name columns and the HÜ columns belong to
		/// hue, so filtering on GehoertZu separates them from the asset columns above.
		/// </summary>
		public static readonly AnlagSpalte SpalteKTONummer = new AnlagSpalte("KTONR", "Konto-Nummer", false, DruckSpaltenZugehoerigkeit.hue);
		public static readonly AnlagSpalte SpalteKTOBezeichner = new AnlagSpalte("KTOBEZ", "Konto-Bezeichner", false, DruckSpaltenZugehoerigkeit.hue);

		public static readonly AnlagSpalte SpalteHueEBWert = new AnlagSpalte("HUEEBW", "HÜ: EB-Wert", true, DruckSpaltenZugehoerigkeit.hue);
		public static readonly AnlagSpalte SpalteHueJVZSoll = new AnlagSpalte("HUEJVZS", "HÜ: JVZ-Soll", true, DruckSpaltenZugehoerigkeit.hue);
		public static readonly AnlagSpalte SpalteHueJVZHaben = new AnlagSpalte("HUEJVZH", "HÜ: JVZ-Haben", true, DruckSpaltenZugehoerigkeit.hue);
		public static readonly AnlagSpalte SpalteHueUmbSoll = new AnlagSpalte("HUEUMBS", "HÜ: Umb.Soll", true, DruckSpaltenZugehoerigkeit.hue);
		public static readonly AnlagSpalte SpalteHueUmbHaben = new AnlagSpalte("HUEUMBH", "HÜ: Umb.Haben", true, DruckSpaltenZugehoerigkeit.hue);
		public static readonly AnlagSpalte SpalteHueUmbSaldo = new AnlagSpalte("HUEUMBSAL", "HÜ: Umb.Saldo", true, DruckSpaltenZugehoerigkeit.hue);
		public static readonly AnlagSpalte SpalteHueAktiva = new AnlagSpalte("HUEAKT", "HÜ: Aktiva", true, DruckSpaltenZugehoerigkeit.hue);
		public static readonly AnlagSpalte SpalteHuePassiva = new AnlagSpalte("HUEPASS", "HÜ: Passiva", true, DruckSpaltenZugehoerigkeit.hue);
		public static readonly AnlagSpalte SpalteHueAufwand = new AnlagSpalte("HUEAUFW", "HÜ: Aufwand", true, DruckSpaltenZugehoerigkeit.hue);
		public static readonly AnlagSpalte SpalteHueErtrag = new AnlagSpalte("HUEERT", "HÜ: Ertrag", true, DruckSpaltenZugehoerigkeit.hue);


		/// <summary>
		/// Columns of the umb group; the amount, VSt, USt and Skonto columns are numeric, while the
		/// number, side, key, accounts, dates, document and text are not.
		/// </summary>
		public static readonly AnlagSpalte SpalteUmbNummer = new AnlagSpalte("UMBNUMMER", "UMB: Nummer", false, DruckSpaltenZugehoerigkeit.umb);
		public static readonly AnlagSpalte SpalteUmbBetrag = new AnlagSpalte("UMBBETRAG", "UMB: Betrag", true, DruckSpaltenZugehoerigkeit.umb);
		public static readonly AnlagSpalte SpalteUmbSollHaben = new AnlagSpalte("UMBSOHA", "UMB: Soll/Haben", false, DruckSpaltenZugehoerigkeit.umb);
		public static readonly AnlagSpalte SpalteUmbSteuerS = new AnlagSpalte("UMBSTEUERS", "UMB: Steuer-Schlüssel", false, DruckSpaltenZugehoerigkeit.umb);
		public static readonly AnlagSpalte SpalteUmbGKonto = new AnlagSpalte("UMBGKONTO", "UMB: GKonto", false, DruckSpaltenZugehoerigkeit.umb);
		public static readonly AnlagSpalte SpalteUmbKonto = new AnlagSpalte("UMBKONTO", "UMB: Konto", false, DruckSpaltenZugehoerigkeit.umb);
		public static readonly AnlagSpalte SpalteUmbDatum = new AnlagSpalte("UMBDATUM", "UMB: Datum", false, DruckSpaltenZugehoerigkeit.umb);
		public static readonly AnlagSpalte SpalteUmbBeleg1 = new AnlagSpalte("UMBBELEG1", "UMB: Beleg", false, DruckSpaltenZugehoerigkeit.umb);
		public static readonly AnlagSpalte SpalteUmbText = new AnlagSpalte("UMBTEXT", "UMB: Text", false, DruckSpaltenZugehoerigkeit.umb);
		public static readonly AnlagSpalte SpalteUmbDatumF = new AnlagSpalte("UMBDATUMF", "UMB: Datum fällig", false, DruckSpaltenZugehoerigkeit.umb);
		public static readonly AnlagSpalte SpalteUmbVSt = new AnlagSpalte("UMBVST", "UMB: VSt", true, DruckSpaltenZugehoerigkeit.umb);
		public static readonly AnlagSpalte SpalteUmbUSt = new AnlagSpalte("UMBUST", "UMB: USt", true, DruckSpaltenZugehoerigkeit.umb);
		public static readonly AnlagSpalte SpalteUmbSkonto = new AnlagSpalte("UMBSKONTO", "UMB: Skonto", true, DruckSpaltenZugehoerigkeit.umb);

		/// <summary>
		/// The anlagSTAnlage group has two columns: a text name and a numeric amount.
		/// </summary>
		public static readonly AnlagSpalte SpalteSTAnlageBezeichnung = new AnlagSpalte("STBEZ", "ST: Bezeichnung", false, DruckSpaltenZugehoerigkeit.anlagSTAnlage);
		public static readonly AnlagSpalte SpalteSTAnlageBetrag = new AnlagSpalte("STBETR", "ST: Betrag", true, DruckSpaltenZugehoerigkeit.anlagSTAnlage);
		#endregion

		/// <summary>
		/// Set only in the constructor, so a column's identifier, name, numeric flag and group
		/// never change once the type is initialized.
		/// </summary>
		readonly string identifier;
		readonly string bezeichnung;
		readonly bool isNumber;
		readonly DruckSpaltenZugehoerigkeit gehoertZu;

		public string Identifier
		{
			get { return identifier; }
		}
		public string Bezeichnung
		{
			get { return bezeichnung; }
		}
		public bool IsNumber
		{
			get { return isNumber; }
		}
		public DruckSpaltenZugehoerigkeit GehoertZu
		{
			get { return gehoertZu; }
		}

		/// <summary>
		/// Returns the Values collection of the identifier table, which holds one entry per static
		/// instance above. It is typed as IEnumerable, so callers only read the columns through it.
		/// </summary>
		public static IEnumerable<AnlagSpalte> All
		{
			get { return identifierDict.Values; }
		}

		/// <summary>
		/// Looks up a column by identifier, ignoring case, and returns null instead of throwing
		/// when nothing matches. For example, "aabs03" yields SpalteAfaAbschr03Mae, and an unknown
		/// identifier such as "XYZ" yields null.
		/// </summary>
		public static AnlagSpalte GetByType(string spaltentyp)
		{
			// Dictionary.TryGetValue throws ArgumentNullException on a null key, so null is
			// replaced first. No column has an empty identifier, so a null argument ends in a null
			// result.
			if (spaltentyp == null)
				spaltentyp = "";
			AnlagSpalte result;
			if (identifierDict.TryGetValue(spaltentyp, out result))
				return result;
			return null;
		}

		/// <summary>
		/// Looks up a column by its display name, ignoring case, and returns null when no name
		/// matches. Unlike GetByType, a null argument is passed straight to TryGetValue, which
		/// throws ArgumentNullException.
		/// </summary>
		public static AnlagSpalte GetByName(string spaltenbezeichner)
		{
			AnlagSpalte result;
			if (bezeichnerDict.TryGetValue(spaltenbezeichner, out result))
				return result;
			return null;
		}

		/// <summary>
		/// Private, so the only instances are the static fields, and each registers itself in both
		/// tables as it is created. Serializer deserialization does not run this constructor, so a
		/// deserialized instance is not registered and is not reference-equal to the matching
		/// static field; compare by Identifier in that case.
		/// </summary>
		private AnlagSpalte(string identifier, string bezeichnung, bool isNumber, DruckSpaltenZugehoerigkeit gehoertZu)
		{
			this.identifier = identifier;
			this.bezeichnung = bezeichnung;
			this.isNumber = isNumber;
			this.gehoertZu = gehoertZu;
			// The identifier is registered first, so on a duplicate display name the identifier
			// entry already exists when the second Add throws; the type still fails to initialize.
			identifierDict.Add(identifier, this);
			bezeichnerDict.Add(bezeichnung, this);
		}



		/// <summary>
		/// Returns the display name, not the identifier, so a column in string formatting reads
		/// "UMB: Text" rather than "UMBTEXT".
		/// </summary>
		public override string ToString()
		{
			return bezeichnung;
		}

		/// <summary>
		/// Lets a column be assigned to a string; the result is the display name from ToString, so
		/// code that needs the identifier must read Identifier. A null column converts to null
		/// instead of throwing.
		/// </summary>
		public static implicit operator string(AnlagSpalte anlagSpalte)
		{
			return anlagSpalte == null ? null : anlagSpalte.ToString();
		}

	}
}
