/*
 * Defines a fixed catalogue of report column kinds as a small comparable value type. Each kind
 * carries a number, a display label, a suggested horizontal alignment, a preset cell text and a
 * byte of packed flags for text cutting, summing and validity. The static constructor builds each
 * kind once, stores it in a named static field, then indexes all of them by number in a
 * dictionary. TryGetColumn uses that dictionary to turn a stored number back into its kind.
 * Equality, hashing and the == and != operators look only at the number, and ToString yields the
 * label.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen.Design
{
    /// <summary>
    /// Typ der sortierbare Spalte
    /// </summary>
    [Serializable]
    public struct ReportColumnType : IEquatable<ReportColumnType>
    {
        /// <summary>
        /// Identity of the kind. It is the dictionary key, the hash code and the only input to
        /// equality. The static constructor assigns each number from 1 to 154 once, with no gaps or
        /// repeats. A default-constructed value holds 0, which no catalogue entry uses.
        /// </summary>
        private readonly int nummer;
        /// <summary>
        /// Display label, also returned by ToString. It stays null in a default-constructed value.
        /// </summary>
        private readonly string bezeichnung;
        /// <summary>
        /// Suggested horizontal alignment for cells of this kind. Kinds 12 and 105 are the only
        /// ones built with Center; the rest use Right or Left.
        /// </summary>
        private readonly ReportAlignmentHorz defaultAlignmentHorz;
        /// <summary>
        /// Preset cell text. Most amount kinds get the N2-formatted zero captured once at type
        /// initialization, and the other kinds get string.Empty. A default-constructed value holds
        /// null here.
        /// </summary>
        private readonly string defaultValue;

        /// <summary>
        /// Holds the three boolean traits in one byte. The DefaultCutText, IsSumCol and IsValid
        /// properties each mask out one bit of it.
        /// </summary>
        private readonly ReportColumnType.RctBooleanProperties booleanProperty;

        #region Statische Objekte
        #region Spaltentypen

        /// <summary>
        /// 1: Formelspalte
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly ReportColumnType Calculation;

        /// <summary>
        /// 2: KontoNr
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly ReportColumnType KontoNr;

        /// <summary>
        /// 3: Kontobezeichnung
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly ReportColumnType KontoBez;

        /// <summary>
        /// 4: Eröffnungssaldo
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly ReportColumnType Eb;

        /// <summary>
        /// 5: Soll lfd. Jahr
        /// </summary>
        internal static readonly ReportColumnType JvzSoll;

        /// <summary>
        /// 6: Haben lfd. Jahr
        /// </summary>
        internal static readonly ReportColumnType JvzHaben;

        /// <summary>
        /// 7: Saldo lfd. Buchungsjahr
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly ReportColumnType Saldo;

        /// <summary>
        /// 8: Gegenkonto Nr
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly ReportColumnType GKontoNr;

        /// <summary>
        /// 9: Gegenkonto Kurzbezeichnung
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly ReportColumnType GKontoBez;

        /// <summary>
        /// 10: Belegdatum
        /// </summary>
        internal static readonly ReportColumnType Belegdatum;

        /// <summary>
        /// 11: Belegnummer
        /// </summary>
        internal static readonly ReportColumnType Belegnummer;

        /// <summary>
        /// 12: S/H - Kennzeichen
        /// </summary>
        internal static readonly ReportColumnType KzSollHaben;

        /// <summary>
        /// 13: Betrag
        /// </summary>
        internal static readonly ReportColumnType Betrag;

        /// <summary>
        /// 14: Erfassungstext
        /// </summary>
        internal static readonly ReportColumnType Erfassungstext;

        /// <summary>
        /// 15: Erfassungsnummer
        /// </summary>
        internal static readonly ReportColumnType Erfassungsnummer;

        /// <summary>
        /// 16: Belegnummer Text2 
        /// </summary>
        internal static readonly ReportColumnType Belegnummer2;

        /// <summary>
        /// 17: Steuerschluessel
        /// </summary>
        internal static readonly ReportColumnType Steuerschluessel;

        /// <summary>
        /// 18: Steuerschluessel Skonto
        /// </summary>
        internal static readonly ReportColumnType SteuerschluesselSkonto;

        /// <summary>
        /// 19: Skonto
        /// </summary>
        internal static readonly ReportColumnType Skonto;

        /// <summary>
        /// 20: Kostenstelle
        /// </summary>
        internal static readonly ReportColumnType Kostenstelle;

        /// <summary>
        /// 21: Kostentraeger
        /// </summary>
        internal static readonly ReportColumnType Kostentraeger;

        /// <summary>
        /// 22: Vorsteuer
        /// </summary>
        internal static readonly ReportColumnType Vorsteuer;

        /// <summary>
        /// 23: Umsatzsteuer
        /// </summary>
        internal static readonly ReportColumnType Umsatzsteuer;

        /// <summary>
        /// 24: Faelligkeitsdatum
        /// </summary>
        internal static readonly ReportColumnType Faelligkeitsdatum;

        /// <summary>
        /// 144: Leistungsdatum
        /// </summary>
        internal static readonly ReportColumnType Leistungsdatum;

        /// <summary>
        /// 145: Rechnungseingang
        /// </summary>
        internal static readonly ReportColumnType Rechnungseingang;

        /// <summary>
        /// 25: Umbuchungsnummer
        /// </summary>
        internal static readonly ReportColumnType Umbuchungsnummer;

        /// <summary>
        /// Kind 132, labelled Intervall: right-aligned, empty preset text, neither cuttable nor
        /// summed. Its number exists only as the literal passed in the static constructor.
        /// </summary>
        internal static readonly ReportColumnType Intervall;

        /// <summary>
        /// Kind 133, labelled Aktivierung: right-aligned, empty preset text, not a sum column.
        /// </summary>
        internal static readonly ReportColumnType Aktivierung;

        /// <summary>
        /// Kinds 134 to 136 are labelled as amounts (Betrag Bildung, Betrag aktiviert, Betrag
        /// offen). Unlike most amount kinds here, they are built with an empty preset text and
        /// without the sum flag. This field is kind 134.
        /// </summary>
        internal static readonly ReportColumnType RapBetragBildung;

        /// <summary>
        /// Kind 135, Betrag aktiviert: right-aligned, empty preset text, not summed.
        /// </summary>
        internal static readonly ReportColumnType RapBetragAktiviert;

        /// <summary>
        /// Kind 136, Betrag offen: right-aligned, empty preset text, not summed.
        /// </summary>
        internal static readonly ReportColumnType RapBetragOffen;

        /// <summary>
        /// 26: Umbuchung Soll
        /// </summary>
        internal static readonly ReportColumnType UmbSoll;

        /// <summary>
        /// 27: Umbuchung Haben
        /// </summary>
        internal static readonly ReportColumnType UmbHaben;

        /// <summary>
        /// 28 : Aktiva
        /// </summary>
        internal static readonly ReportColumnType HueAktiva;

        /// <summary>
        /// 29 : Passiva
        /// </summary>
        internal static readonly ReportColumnType HuePassiva;

        /// <summary>
        /// 30 : Aufwand
        /// </summary>
        internal static readonly ReportColumnType HueAufwand;

        /// <summary>
        /// 31 : Ertrag
        /// </summary>
        internal static readonly ReportColumnType HueErtrag;

        /// <summary>
        /// 32: Umbuchungsspalte
        /// </summary>
        internal static readonly ReportColumnType UmbSaldo;

        /// <summary>
        /// 33: Überschrift Bezeichnung
        /// </summary>
        public static readonly ReportColumnType Bezeichnung2;

        /// <summary>
        /// 51: Spalte Nummer
        /// </summary>
        public static readonly ReportColumnType Nummer2;

        /// <summary>
        /// 34: ProzentSumme
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal static readonly ReportColumnType ProzentSumme;

        /// <summary>
        /// 35: ProzentGruppe
        /// </summary>
        internal static readonly ReportColumnType ProzentGruppe;

        /// <summary>
        /// 36 Zugang
        /// </summary>
        internal static readonly ReportColumnType Zugang;

        /// <summary>
        /// 37: AbgangAHK
        /// </summary>
        internal static readonly ReportColumnType Abgang;

        /// <summary>
        /// 38: AfAAbgang
        /// </summary>
        internal static readonly ReportColumnType AfaAbgang;

        /// <summary>
        /// 39: Zuschreibungen
        /// </summary>
        internal static readonly ReportColumnType AfaZuschreibungen;

        /// <summary>
        /// 40: AHK
        /// </summary>
        internal static readonly ReportColumnType AfaAHK;

        /// <summary>
        /// 41: AfaAHKHist
        /// </summary>
        internal static readonly ReportColumnType AfaAHKHist;

        /// <summary>
        /// 42: AfaZugaengeZuschreibungUmbuchung
        /// </summary>
        internal static readonly ReportColumnType AfaZugaengeZuschreibungUmbuchung;

        /// <summary>
        /// 122: Zuschreibungen + pos. Umbuchungen
        /// </summary>
        internal static readonly ReportColumnType AfaZuschreibungUmbuchung;

        /// <summary>
        /// 43: AfaAbgangRBW
        /// </summary>
        internal static readonly ReportColumnType AfaAbgangRBW;

        /// <summary>
        /// 44: AfaAHKHistAbgang
        /// </summary>
        internal static readonly ReportColumnType AfaAHKHistAbgang;

        /// <summary>
        /// 45: AfaAHKHistAbgangUmbuchung
        /// </summary>
        internal static readonly ReportColumnType AfaAHKHistAbgangUmbuchung;

        /// <summary>
        /// 113: AfaAbgangRbwUmbuchung (Abgang RBW + neg. Umbuchungen)
        /// </summary>
        internal static readonly ReportColumnType AfaAbgangRbwUmbuchung;

        /// <summary>
        /// 46: lfd. AfA + S-AfA + Außerpl.AfA + AHK Abzugsbetrag
        /// </summary>
        internal static readonly ReportColumnType AfaLfdAfaPlusSAfaPlusAusserplAfaPlusAhkAbzug;

        /// <summary>
        /// 47: AfaKumVorjahr
        /// </summary>
        internal static readonly ReportColumnType AfaKumVorjahr;

        /// <summary>
        /// 48: AfaKumEndeAktJahr
        /// </summary>
        internal static readonly ReportColumnType AfaKumEndeAktJahr;

        /// <summary>
        /// 49: AfaAHKHistEndeWj
        /// </summary>
        internal static readonly ReportColumnType AfaAHKHistEndeWj;

        /// <summary>
        /// 50: AfaUmbuchungen
        /// </summary>
        internal static readonly ReportColumnType AfaUmbuchungen;

        /// <summary>
        /// 127: AfaKumUmbuchungen
        /// </summary>
        internal static readonly ReportColumnType AfaKumUmbuchungen;

        /// <summary>
        /// 128: AfaRbwUmbuchungen
        /// </summary>
        internal static readonly ReportColumnType AfaRbwUmbuchungen;

        /// <summary>
        /// 120 AfaFkZinsen
        /// </summary>
        internal static readonly ReportColumnType AfaFkZinsen;

        /// <summary>
        /// Kind 121, labelled Zugang + Fremdkapitalzinsen with a note about a new line. It is a
        /// right-aligned sum column with the N2-formatted zero as preset text.
        /// </summary>
        internal static readonly ReportColumnType AfaZugangFkZinsen;

        /// <summary>
        /// 125: Lfd. AfA Anteil an Zugängen
        /// </summary>
        internal static readonly ReportColumnType AfaLfdZugaenge;

        /// <summary>
        /// Kind 126, AfA Lfd. davon auf Zugänge, whose label also mentions a new line. It is a
        /// right-aligned sum column with the formatted zero as preset.
        /// </summary>
        internal static readonly ReportColumnType AfaLfdDavonAufZugaenge;

        /// <summary>
        /// 129: AfaAHKEndeWJBilRuG
        /// </summary>
        internal static readonly ReportColumnType AfaAHKEndeWJBilRuG;

        #region Stammdaten

        /// <summary>
        /// 52: AfaAnschaffungsdatum
        /// </summary>
        internal static readonly ReportColumnType AfaAnschaffungsdatum;

        /// <summary>
        /// 154: AfaWgStandort
        /// </summary>
        internal static readonly ReportColumnType AfaWgStandort;

        /// <summary>
        /// 53: AfaArt
        /// </summary>
        internal static readonly ReportColumnType AfaArt;

        /// <summary>
        /// 54: AfaErstesjahr
        /// </summary>
        internal static readonly ReportColumnType AfaErstesjahr;

        /// <summary>
        /// 55: AfaMonate
        /// </summary>
        internal static readonly ReportColumnType AfaMonate;

        /// <summary>
        /// 56: AfaAbschreibungsbeginn
        /// </summary>
        internal static readonly ReportColumnType AfaAbschreibungsbeginn;

        /// <summary>
        /// 57: AfaErinnerungswert
        /// </summary>
        internal static readonly ReportColumnType AfaErinnerungswert;

        /// <summary>
        /// 58: AfaSAfAArt
        /// </summary>
        internal static readonly ReportColumnType AfaSAfAArt;

        /// <summary>
        /// 59: AfaAfaProz
        /// </summary>
        internal static readonly ReportColumnType AfaAfaProz;

        #endregion Stammdaten

        #region VZ/IAB-Wirtschaftsgüter

        /// <summary>
        /// 60: AfaGesetzlicheGrundlage
        /// </summary>
        internal static readonly ReportColumnType AfaGesetzlicheGrundlage;

        /// <summary>
        /// 61: AfaGesetzlicheGrundlageSAfA
        /// </summary>
        internal static readonly ReportColumnType AfaGesetzlicheGrundlageSAfA;

        /// <summary>
        /// 62: AfaIABVoraussichtlichAHK
        /// </summary>
        internal static readonly ReportColumnType AfaIABVoraussichtlichAHK;

        /// <summary>
        /// 63: AfaIABGebildetFuerJahr
        /// </summary>
        internal static readonly ReportColumnType AfaIABGebildetFuerJahr;

        /// <summary>
        /// 64: AfaIABProzent
        /// </summary>
        internal static readonly ReportColumnType AfaIABProzent;

        /// <summary>
        /// 65: AfaIABAbzugsbetrag
        /// </summary>
        internal static readonly ReportColumnType AfaIABAbzugsbetrag;

        /// <summary>
        /// 123: AfaSummeAHKMinderungen
        /// </summary>
        internal static readonly ReportColumnType AfaSummeAHKMinderungen;

        /// <summary>
        /// 66: AfaIABFunktion
        /// </summary>
        internal static readonly ReportColumnType AfaIABFunktion;

        #region IAB

        /// <summary>
        /// 67 : AfaIABHinzurechnungsbetrag
        /// </summary>
        internal static readonly ReportColumnType AfaIABHinzurechnungsbetrag;

        /// <summary>
        /// 68: AfaIABGeminderteAHK
        /// </summary>
        internal static readonly ReportColumnType AfaIABGeminderteAHK;

        /// <summary>
        /// 69: AfaIABBetragRueckgaengigmachung
        /// </summary>
        internal static readonly ReportColumnType AfaIABBetragRueckgaengigmachung;

        /// <summary>
        /// 70: AfaIABJahrRueckgaengigmachung
        /// </summary>
        internal static readonly ReportColumnType AfaIABJahrRueckgaengigmachung;

        #endregion IAB

        #region Sonderbewertung

        /// <summary>
        /// 71: AfaLBAHKAbzug
        /// </summary>
        internal static readonly ReportColumnType AfaLBAHKAbzug;

        /// <summary>
        /// 72: AfaLBBwBeginn
        /// </summary>
        internal static readonly ReportColumnType AfaLBBwBeginn;

        /// <summary>
        /// 73: AfaLBAfaLfd
        /// </summary>
        internal static readonly ReportColumnType AfaLBAfaLfd;

        /// <summary>
        /// 74: AfaLBAfaKum
        /// </summary>
        internal static readonly ReportColumnType AfaLBAfaKum;

        /// <summary>
        /// 75: AfaLBRBW
        /// </summary>
        internal static readonly ReportColumnType AfaLBRBW;

        /// <summary>
        /// 76: AfaLBRestND
        /// </summary>
        internal static readonly ReportColumnType AfaLBRestND;

        /// <summary>
        /// 77: AfaLBSAfaVol
        /// </summary>
        internal static readonly ReportColumnType AfaLBSAfaVol;

        /// <summary>
        /// 78: AfaLBSAfaGeb
        /// </summary>
        internal static readonly ReportColumnType AfaLBSAfaGeb;

        /// <summary>
        /// 79: AfaLBSAfaLfd
        /// </summary>
        internal static readonly ReportColumnType AfaLBSAfaLfd;

        /// <summary>
        /// 80: AfaLBSAfaKum
        /// </summary>
        internal static readonly ReportColumnType AfaLBSAfaKum;

        /// <summary>
        /// 81: AfaLBSAfaRest
        /// </summary>
        internal static readonly ReportColumnType AfaLBSAfaRest;

        /// <summary>
        /// 82: AfaLBSAfaEnde
        /// </summary>
        internal static readonly ReportColumnType AfaLBSAfaEnde;

        /// <summary>
        /// 83: lfd. AfA + S-AfA
        /// </summary>
        internal static readonly ReportColumnType AfaLBLfdAfASAfA;

        /// <summary>
        /// 84: kum. AfA + S-AfA
        /// </summary>
        internal static readonly ReportColumnType AfaLBKumAfASAfA;

        /// <summary>
        /// 85: AfaLBZugaengeZuschreibung
        /// </summary>
        internal static readonly ReportColumnType AfaLBZugaengeZuschreibung;

        /// <summary>
        /// 86: AfaLBAHKHistZugang
        /// </summary>
        internal static readonly ReportColumnType AfaLBAHKHistZugang;

        /// <summary>
        /// Kind 124, AHK / Zugang / pos. Umbuchung: a sum column with the formatted zero. It is
        /// declared beside kind 86, but numbers come only from the constructor literals, not from
        /// declaration order.
        /// </summary>
        internal static readonly ReportColumnType AfaLBAHKZugangUmbuchung;


        /// <summary>
        /// 87: AfaLBAusserPlanAfA
        /// </summary>
        internal static readonly ReportColumnType AfaLBAusserPlanAfA;

        /// <summary>
        /// 88: AfaLBAfaKumMinusAfaAbgaengeWj
        /// </summary>
        internal static readonly ReportColumnType AfaLBAfaKumMinusAfaAbgaengeWj;

        /// <summary>
        /// 89: AfaLBSAfaGebPlusAhkAbzug
        /// </summary>
        internal static readonly ReportColumnType AfaLBSAfaGebPlusAhkAbzug;

        /// <summary>
        /// 90: AfaLBLfdAfaPlusAusserplAfa
        /// </summary>
        internal static readonly ReportColumnType AfaLBLfdAfaPlusAusserplAfa;

        /// <summary>
        /// 91: AfaEstAnteilProzent
        /// </summary>
        internal static readonly ReportColumnType AfaEstAnteilProzent;

        /// <summary>
        /// 92: AfaEstAnteilBetrag
        /// </summary>
        internal static readonly ReportColumnType AfaEstAnteilBetrag;

        /// <summary>
        /// 93: AfaLBAufwandErloes
        /// </summary>
        internal static readonly ReportColumnType AfaLBAufwandErloes;

        /// <summary>
        /// 94: AfaLBAufwandErtrag
        /// </summary>
        internal static readonly ReportColumnType AfaLBAufwandErtrag;

        /// <summary>
        /// 95: AfaLBAufwandErtragDatum
        /// </summary>
        internal static readonly ReportColumnType AfaLBAufwandErtragDatum;

        /// <summary>
        /// 96: AfaLBAfaAAfa
        /// </summary>
        internal static readonly ReportColumnType AfaLBAfaAAfa;

        /// <summary>
        /// 97: AfaSAfaLfdPlusAhkAbzug
        /// </summary>
        internal static readonly ReportColumnType AfaSAfaLfdPlusAhkAbzug;

        /// <summary>
        /// 98: AfaGrundAhkAbzug
        /// </summary>
        internal static readonly ReportColumnType AfaGrundAhkAbzug;

        /// <summary>
        /// 99: AfaAHKSummeGeminderteAHK
        /// </summary>
        internal static readonly ReportColumnType AfaAHKSummeGeminderteAHK;

        /// <summary>
        /// 100: AfaAHKGeminderteAHK
        /// </summary>
        internal static readonly ReportColumnType AfaAHKGeminderteAHK;

        /// <summary>
        /// Kind 130, the list variant of AHK Hist. + Zugänge - AHK-Minderungen. It is a
        /// right-aligned sum column with the formatted zero as preset.
        /// </summary>
        internal static readonly ReportColumnType AfaAHKHistListeAktWg;

        /// <summary>
        /// Kind 131, the list variant of AfA kum. + AfA-Abgänge WJ. It is a right-aligned sum
        /// column with the formatted zero as preset.
        /// </summary>
        internal static readonly ReportColumnType AfaAfaKumListeAktWg;

        #endregion Sonderbewertung

        #region zusaetzliche Felder
        #region Förderung

        /// <summary>
        /// 101: AfaFoerdererBetrag
        /// </summary>
        internal static readonly ReportColumnType AfaFoerdererBetrag;

        /// <summary>
        /// 102: AfaFoerdererBetragProzent
        /// </summary>
        internal static readonly ReportColumnType AfaFoerdererBetragProzent;

        /// <summary>
        /// 103: AfaFoerdererBemerkung
        /// </summary>
        internal static readonly ReportColumnType AfaFoerdererBemerkung;

        /// <summary>
        /// 104: AfaFoerdererVeraeusserungSperre (Text)
        /// </summary>
        internal static readonly ReportColumnType AfaFoerdererVeraeusserungSperre;

        #endregion Förderung

        #region Kennzeichnung abweichender Wert

        /// <summary>
        /// 105: AfaKzAbwWerte
        /// </summary>
        internal static readonly ReportColumnType AfaKzAbwWerte;

        #endregion Kennzeichnung abweichender Wert

        #endregion zusaetzliche Felder
        #region E-Bilanz
        /// <summary>
        /// Kind 106, Periode: right-aligned, empty preset text, not summed. It carries no number in
        /// a doc comment; the static constructor is the only source of its number.
        /// </summary>
        internal static readonly ReportColumnType Periode;

        /// <summary>
        /// 107: Fester/Wiederholter Text in Berichtsspalten
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static ReportColumnType FixText;

        /// <summary>
        /// 108: E-Bilanz Positiver Wert
        /// </summary>
        internal static readonly ReportColumnType PosWert;

        /// <summary>
        /// 109: E-Bilanz Wert
        /// </summary>
        internal static readonly ReportColumnType EBilanzWert;

        /// <summary>
        /// 110: Hinweis-/Erklärungstext in der Berichtsspalte
        /// </summary>
        internal static readonly ReportColumnType Hinweistext;

        /// <summary>
        /// 111: Betrag bei MA: der Abweichung zwischen MA-Buchung und Summe des Vorkontierungssatzes
        /// </summary>
        internal static readonly ReportColumnType AbweichungHbSb;
        #endregion

        #region Gewinnkorrektur/StDBericht
        /// <summary>
        /// 112 Gewinnkorrektur
        /// </summary>
        internal static readonly ReportColumnType Gewinnkorrektur;
        #endregion
        #region OpenPosten
        /// <summary>
        /// OP: Rechnung
        /// </summary>
        internal static readonly ReportColumnType OposRechnung;

        /// <summary>
        /// OP: Zahlung
        /// </summary>
        internal static readonly ReportColumnType OposZahlung;

        /// <summary>
        /// OP: Restbetrag SollHaben
        /// </summary>
        internal static readonly ReportColumnType OposRestbetrag;

        /// <summary>
        /// OP: Mahnzaehler
        /// </summary>
        internal static readonly ReportColumnType Mahnzaehler;

        /// <summary>
        /// OP: Faelligkeitsdatum als Differenz zum Stichtag
        /// </summary>
        internal static readonly ReportColumnType FaelligkeitsdatumTage;

        /// <summary>
        /// OP: Restbetrag SollHaben innerhalb des Fälligkeitsdatums
        /// </summary>
        internal static readonly ReportColumnType OposRestbetragFaelligkeitsdatum;
        #endregion OpenPosten

        /// <summary>
        /// Kind 137, AHK Hist. - Zuschüsse: right-aligned sum column, formatted zero as preset.
        /// </summary>
        internal static readonly ReportColumnType AfaLBAHKMinusZuschuss;

        /// <summary>
        /// Kind 138, AHK Abzugsbetrag aus Zuschuss: right-aligned sum column, formatted zero as
        /// preset.
        /// </summary>
        internal static readonly ReportColumnType AfaLBAHKAbzugsbetragZuschuss;

        // lfd. AfA + S-AfA + Außerpl.AfA + AHK Abzugsbetrag - AHK Abzugsbetrag aus Zuschuss
        internal static readonly ReportColumnType AfaLfdAfaPlusSAfaPlusAusserplAfaPlusAhkAbzugMinusAHKAbzugZuschuss;

        internal static readonly ReportColumnType AfaLBZugangMinusZuschuss;

        /// <summary>
        /// Kind 140, AfA Lfd. - Zuschüsse davon auf Zugänge: right-aligned sum column, formatted
        /// zero as preset.
        /// </summary>
        internal static readonly ReportColumnType AfaLBAfaLfdDavonAufZugaengeMinusZuschuss;

        //(Zugang) - (AHK-Abzug + Zuschuesse + FK-Zinsen)
        internal static readonly ReportColumnType AfaZugangMinusAhkAbzugZuschussFkZinsen;

        /// <summary>
        /// Kind 141, Kumulierte AfA zum Ende des Wj - Zuschüsse: right-aligned sum column,
        /// formatted zero as preset.
        /// </summary>
        internal static readonly ReportColumnType AfaKumEndeAktJahrMinusZuschuss;

        /// <summary>
        /// Kind 146, Afa zum VJ - Zuschüsse: right-aligned sum column, formatted zero as preset.
        /// Its number sits after 144 and 145, which belong to Leistungsdatum and Rechnungseingang.
        /// </summary>
        internal static readonly ReportColumnType AfaKumVorjahrJahrMinusZuschuss;

        /// <summary>
        /// Kind 143, AHK zum Ende des WJ - Zuschüsse: right-aligned sum column, formatted zero as
        /// preset.
        /// </summary>
        internal static readonly ReportColumnType AfaAHKHistEndeWjMinusZuschuss;
        #endregion VZ/IAB-Wirtschaftsgüter

        #region Kostenstellensystem

        /// <summary>
        /// Kinds 147 to 153 in this region share identical settings: right-aligned, empty preset
        /// text, neither cuttable nor summed. This field is 147, labelled Von Kostenstelle.
        /// </summary>
        internal static readonly ReportColumnType SolmerexVonKostenstelle;

        /// <summary>
        /// Kind 148, labelled Von Kostenträger.
        /// </summary>
        internal static readonly ReportColumnType SolmerexVonKostentraeger;

        /// <summary>
        /// Kind 149, labelled Von Konto.
        /// </summary>
        internal static readonly ReportColumnType SolmerexVonKonto;

        /// <summary>
        /// Kind 150, labelled An Kostenstelle.
        /// </summary>
        internal static readonly ReportColumnType SolmerexAnKostenstelle;

        /// <summary>
        /// Kind 151, labelled An Kostenträger.
        /// </summary>
        internal static readonly ReportColumnType SolmerexAnKostentraeger;

        /// <summary>
        /// Kind 152, labelled An Konto.
        /// </summary>
        internal static readonly ReportColumnType SolmerexAnKonto;

        /// <summary>
        /// Kind 153, labelled Umbuchungsart, the last of the seven kinds in this region.
        /// </summary>
        internal static readonly ReportColumnType SolmerexUmbuchungsart;
        #endregion Kostenstellensystem

        #endregion Spaltentypen

        #endregion Statische Objekte

        #region Konstruktoren

        /// <summary>
        /// Flag bits packed into one byte per instance. The enum has no access modifier, so as a
        /// nested type it is private to the struct. It is marked Serializable because the
        /// booleanProperty field of this Serializable struct holds a value of it.
        /// </summary>
        [Serializable]
        [Flags()]
        enum RctBooleanProperties : byte
        {
            /// <summary>
            /// No bit set. This is also the flag state of a default-constructed struct, which is
            /// why IsValid reads false for one.
            /// </summary>
            None = 0,
            /// <summary>
            /// Lets the text of a cell be cut. Only Kontobezeichnung (3), Gegenkonto Bez. (9) and
            /// Standort (154) pass true for it in the static constructor.
            /// </summary>
            DefaultCutText = 0x1,
            /// <summary>
            /// Marks a kind whose values are summed. It is set independently of the preset text and
            /// alignment.
            /// </summary>
            IsSumCol = 0x2,
            /// <summary>
            /// Set by every call of the private constructor, so it tells catalogue entries apart
            /// from default(ReportColumnType).
            /// </summary>
            IsValid = 0x4
        }

        #endregion Konstruktoren

        /// <summary>
        /// Private, so only the static constructor creates kinds, and the catalogue cannot grow
        /// from outside the struct. The two booleans are folded into the flag byte. Example:
        /// Calculation passes defaultCutText false and isSumCol true, giving IsSumCol | IsValid =
        /// 0x6. KontoBez passes true and false, giving DefaultCutText | IsValid = 0x5.
        /// </summary>
        private ReportColumnType(int nummer, string bezeichnung, ReportAlignmentHorz defaultAlignmentHorz, string defaultValue, bool defaultCutText, bool isSumCol)
        {
            // Assigned first because the |= steps below read the field. A struct constructor may
            // not read a field it has not yet assigned.
            booleanProperty = RctBooleanProperties.None;
            // These four values are stored as given, with no check. A duplicate nummer is caught
            // only later, by Dictionary.Add in the static constructor.
            this.nummer = nummer;
            this.bezeichnung = bezeichnung;
            this.defaultAlignmentHorz = defaultAlignmentHorz;
            this.defaultValue = defaultValue;
            // Adds bit 0x1 when the caller allows cutting. False leaves the bit clear.
            if (defaultCutText)
            {
                booleanProperty |= RctBooleanProperties.DefaultCutText;
            }
            // Adds bit 0x2 for summed kinds.
            if (isSumCol)
            {
                booleanProperty |= RctBooleanProperties.IsSumCol;
            }
            // Always set last, whatever the other arguments were. This guarantees IsValid is true
            // for every catalogue entry.
            booleanProperty |= RctBooleanProperties.IsValid;
        }

        #region Eigenschaften
        /// <summary>
        /// Liefert die Spaltennummer zurück
        /// </summary>
        public int Nummer
        {
            // Read-only; nummer is readonly and has no setter.
            get
            {
                // The same value serves as dictionary key, hash code and equality input. It is 0
                // for a default value.
                return nummer;
            }
        }

        /// <summary>
        /// Bezeichnung des Spaltentyps
        /// </summary>
        public string Bezeichnung
        {
            get
            {
                // Null for a default value, including the out value of a failed TryGetColumn.
                return bezeichnung;
            }
        }

        /// <summary>
        /// Liefert die Standardausrichtung als Alignment
        /// </summary>
        public ReportAlignmentHorz DefaultAlignmentHorz
        {
            get
            {
                // Only stored here; nothing in this struct applies the alignment.
                return defaultAlignmentHorz;
            }
        }

        /// <summary>
        /// Liefert den Standard-Text
        /// </summary>
        public string DefaultValue
        {
            get
            {
                // For most amount kinds this is the zero text made with format N2 in the culture
                // current at type initialization. For example, it is 0.00 under en-US and 0,00
                // under de-DE. For other kinds it is string.Empty.
                return defaultValue;
            }
        }

        /// <summary>
        /// Liefert 'True', wenn der Text abgeschnitten werden kann
        /// </summary>
        public bool DefaultCutText
        {
            get
            {
                // Masks one bit and compares the result with None. For KontoBez, 0x5 & 0x1 = 0x1,
                // so true. For Calculation, 0x6 & 0x1 = 0, so false.
                return (booleanProperty & RctBooleanProperties.DefaultCutText) != RctBooleanProperties.None;
            }
        }

        /// <summary>
        /// Liefert 'True', wenn es sich um eine Summenspalte handelt
        /// </summary>
        public bool IsSumCol
        {
            get
            {
                // For Calculation, 0x6 & 0x2 = 0x2, so true. Vorsteuer and Umsatzsteuer are summed
                // despite an empty preset text. ProzentSumme has the formatted zero but is not
                // summed.
                return (booleanProperty & RctBooleanProperties.IsSumCol) != RctBooleanProperties.None;
            }
        }

        /// <summary>
        /// Liefert 'True' wenn dieser Datentyp definiert wurde
        /// </summary>
        public bool IsValid
        {
            get
            {
                // True for every instance from the private constructor. It is false only for a
                // default value, such as the out value TryGetColumn returns on a miss.
                return (booleanProperty & RctBooleanProperties.IsValid) != RctBooleanProperties.None;
            }
        }
        #endregion

        #region Methoden

        /// <summary>
        /// Runs once, before the first access to any static member of the struct. Each statement
        /// assigns a new kind to its field and appends it to a list in the same expression; the
        /// list is then copied into the dictionary. The static fields have no initializers, so
        /// their declaration order has no effect; all catalogue values come from here.
        /// </summary>
        static ReportColumnType()
        {
            // Computed once with the culture current at this moment and shared by most amount
            // kinds as preset text. A later culture change does not alter any DefaultValue.
            // Example: 0.00 under en-US, 0,00 under de-DE.
            var numFormat = decimal.Zero.ToString("N2");
            // Collects the instances so the dictionary can be filled in one loop after all fields
            // are set.
            List<ReportColumnType> types = new List<ReportColumnType>();

            // Kind 1, Formelspalte: right-aligned, formatted zero, summed, flags 0x6.
            types.Add(Calculation = new ReportColumnType(1, "Formelspalte", ReportAlignmentHorz.Right, numFormat, false, true));
            // Kind 2 shows the usual settings of identifier columns: right-aligned, empty preset,
            // only IsValid set (flags 0x4).
            types.Add(KontoNr = new ReportColumnType(2, "Kontonummer", ReportAlignmentHorz.Right, string.Empty, false, false));
            // First of the three cuttable kinds. It is left-aligned text with flags 0x5.
            types.Add(KontoBez = new ReportColumnType(3, "Kontobezeichnung", ReportAlignmentHorz.Left, string.Empty, true, false));
            // Kinds 4 to 7 are balance-type amounts: right-aligned, formatted zero, summed.
            types.Add(Eb = new ReportColumnType(4, "EB-Wert", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(JvzSoll = new ReportColumnType(5, "Jvz Soll", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(JvzHaben = new ReportColumnType(6, "Jvz Haben", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(Saldo = new ReportColumnType(7, "Saldo", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(GKontoNr = new ReportColumnType(8, "Gegenkonto Nr", ReportAlignmentHorz.Right, string.Empty, false, false));
            // Cuttable like KontoBez, flags 0x5.
            types.Add(GKontoBez = new ReportColumnType(9, "Gegenkonto Bez.", ReportAlignmentHorz.Left, string.Empty, true, false));
            // Date kinds such as 10, 24, 52 and 144 are right-aligned with an empty preset and are
            // not summed.
            types.Add(Belegdatum = new ReportColumnType(10, "Belegdatum", ReportAlignmentHorz.Right, string.Empty, false, false));
            types.Add(Belegnummer = new ReportColumnType(11, "Belegnummer", ReportAlignmentHorz.Left, string.Empty, false, false));
            // Centered, flags 0x4. It shares Center alignment only with kind 105.
            types.Add(KzSollHaben = new ReportColumnType(12, "S/H Kennzeichen", ReportAlignmentHorz.Center, string.Empty, false, false));
            // Betrag is neither summed nor given the formatted zero, unlike Skonto (19).
            types.Add(Betrag = new ReportColumnType(13, "Betrag", ReportAlignmentHorz.Right, string.Empty, false, false));
            types.Add(Erfassungstext = new ReportColumnType(14, "Erfassungstext", ReportAlignmentHorz.Left, string.Empty, false, false));
            types.Add(Erfassungsnummer = new ReportColumnType(15, "Erfassungsnummer", ReportAlignmentHorz.Right, string.Empty, false, false));
            types.Add(Belegnummer2 = new ReportColumnType(16, "Belegnummer 2", ReportAlignmentHorz.Left, string.Empty, false, false));
            types.Add(Steuerschluessel = new ReportColumnType(17, "Steuerschlüssel", ReportAlignmentHorz.Right, string.Empty, false, false));
            types.Add(SteuerschluesselSkonto = new ReportColumnType(18, "Skonto Steuerschlüssel", ReportAlignmentHorz.Right, string.Empty, false, false));
            types.Add(Skonto = new ReportColumnType(19, "Skonto", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(Kostenstelle = new ReportColumnType(20, "Kostenstelle", ReportAlignmentHorz.Right, string.Empty, false, false));
            types.Add(Kostentraeger = new ReportColumnType(21, "Kostenträger", ReportAlignmentHorz.Right, string.Empty, false, false));
            // Kinds 22 and 23 are summed even though their preset text is empty rather than the
            // formatted zero.
            types.Add(Vorsteuer = new ReportColumnType(22, "Vorsteuer", ReportAlignmentHorz.Right, string.Empty, false, true));
            types.Add(Umsatzsteuer = new ReportColumnType(23, "Umsatzsteuer", ReportAlignmentHorz.Right, string.Empty, false, true));
            types.Add(Faelligkeitsdatum = new ReportColumnType(24, "Fälligkeitsdatum", ReportAlignmentHorz.Right, string.Empty, false, false));
            // Kind 25 is followed in number by 26 and 27, the Umb. Soll and Umb. Haben amounts.
            types.Add(Umbuchungsnummer = new ReportColumnType(25, "Umbuchungsnummer", ReportAlignmentHorz.Right, string.Empty, false, false));
            types.Add(UmbSoll = new ReportColumnType(26, "Umb. Soll", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(UmbHaben = new ReportColumnType(27, "Umb. Haben", ReportAlignmentHorz.Right, numFormat, false, true));
            // Kinds 28 to 31 share one pattern: right-aligned, empty preset, summed.
            types.Add(HueAktiva = new ReportColumnType(28, "Aktiva", ReportAlignmentHorz.Right, String.Empty, false, true));
            types.Add(HuePassiva = new ReportColumnType(29, "Passiva", ReportAlignmentHorz.Right, String.Empty, false, true));
            types.Add(HueAufwand = new ReportColumnType(30, "Aufwand", ReportAlignmentHorz.Right, String.Empty, false, true));
            types.Add(HueErtrag = new ReportColumnType(31, "Ertrag", ReportAlignmentHorz.Right, String.Empty, false, true));
            // Kind 32, Umb. Saldo: summed with the formatted zero, like Saldo (7).
            types.Add(UmbSaldo = new ReportColumnType(32, "Umb. Saldo", ReportAlignmentHorz.Right, numFormat, false, true));
            // Public field Bezeichnung2 with label Bezeichnung. It is left-aligned text, not
            // summed and not cuttable.
            types.Add(Bezeichnung2 = new ReportColumnType(33, "Bezeichnung", ReportAlignmentHorz.Left, String.Empty, false, false));
            // Kinds 34 and 35 are percentages: formatted zero as preset but not summed, so
            // IsSumCol is false for them.
            types.Add(ProzentSumme = new ReportColumnType(34, "Prozent zur Summe", ReportAlignmentHorz.Right, numFormat, false, false));
            types.Add(ProzentGruppe = new ReportColumnType(35, "Prozent zur Gruppe", ReportAlignmentHorz.Right, numFormat, false, false));
            types.Add(Zugang = new ReportColumnType(36, "Zugänge", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(Abgang = new ReportColumnType(37, "Abgang AHK", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaAbgang = new ReportColumnType(38, "AfA Abgänge", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaZuschreibungen = new ReportColumnType(39, "Zuschreibungen", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaAHK = new ReportColumnType(40, "AHK", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaAHKHist = new ReportColumnType(41, "AHK Ursprünglich", ReportAlignmentHorz.Right, numFormat, false, true));
            // Kind 42 carries the long label Zugänge (Zugänge + Zuschreibungen + Umbuchungen).
            // ToString returns this full text.
            types.Add(AfaZugaengeZuschreibungUmbuchung = new ReportColumnType(42, "Zugänge (Zugänge + Zuschreibungen + Umbuchungen)", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaAbgangRBW = new ReportColumnType(43, "Abgang RBW", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaAHKHistAbgang = new ReportColumnType(44, "Abgang bei ursprünglichen AHK", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaAHKHistAbgangUmbuchung = new ReportColumnType(45, "Abgang bei ursprünglichen AHK - Umbuchung", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaLfdAfaPlusSAfaPlusAusserplAfaPlusAhkAbzug = new ReportColumnType(46, "Abschreibung lfd. Jahr (lfd. AfA + S-AfA + Außerpl.AfA + AHK Abzugsbetrag)", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaKumVorjahr = new ReportColumnType(47, "Afa zum VJ", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaKumEndeAktJahr = new ReportColumnType(48, "Kumulierte AfA zum Ende des Wj", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaAHKHistEndeWj = new ReportColumnType(49, "AHK zum Ende des WJ (AHK Hist. - AHK Abgang)", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaUmbuchungen = new ReportColumnType(50, "Umbuchungen AfA", ReportAlignmentHorz.Right, numFormat, false, true));
            // Public Nummer2, kind 51. It is declared beside Bezeichnung2 but numbered after 50,
            // since numbers come only from these literals.
            types.Add(Nummer2 = new ReportColumnType(51, "Nummer", ReportAlignmentHorz.Right, String.Empty, false, false));
            types.Add(AfaAnschaffungsdatum = new ReportColumnType(52, "Anschaffungsdatum", ReportAlignmentHorz.Right, String.Empty, false, false));
            types.Add(AfaArt = new ReportColumnType(53, "AfA-Art", ReportAlignmentHorz.Left, String.Empty, false, false));
            types.Add(AfaErstesjahr = new ReportColumnType(54, "Erstes Jahr", ReportAlignmentHorz.Left, String.Empty, false, false));
            types.Add(AfaMonate = new ReportColumnType(55, "AfA Monate", ReportAlignmentHorz.Right, String.Empty, false, false));
            types.Add(AfaAbschreibungsbeginn = new ReportColumnType(56, "Abschreibungsbeginn", ReportAlignmentHorz.Right, String.Empty, false, false));
            types.Add(AfaErinnerungswert = new ReportColumnType(57, "Erinnerungswert", ReportAlignmentHorz.Left, String.Empty, false, false));
            types.Add(AfaSAfAArt = new ReportColumnType(58, "S-AfA-Art", ReportAlignmentHorz.Left, String.Empty, false, false));
            // Kinds 52 to 61 are master-data texts and dates. Each has an empty preset and no
            // flags besides IsValid.
            types.Add(AfaAfaProz = new ReportColumnType(59, "AfA %", ReportAlignmentHorz.Right, String.Empty, false, false));
            types.Add(AfaGesetzlicheGrundlage = new ReportColumnType(60, "Gesetzliche Grundlage AfA", ReportAlignmentHorz.Left, String.Empty, false, false));
            types.Add(AfaGesetzlicheGrundlageSAfA = new ReportColumnType(61, "Gesetzliche Grundlage S-AfA", ReportAlignmentHorz.Left, String.Empty, false, false));
            // Summed IAB amounts (62, 65, 67, 68, 69) use the formatted zero. The IAB year,
            // percent and function kinds use an empty preset.
            types.Add(AfaIABVoraussichtlichAHK = new ReportColumnType(62, "IAB: Voraussichtliche AHK", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaIABGebildetFuerJahr = new ReportColumnType(63, "IAB: gebildet für Jahr", ReportAlignmentHorz.Right, String.Empty, false, false));
            types.Add(AfaIABProzent = new ReportColumnType(64, "IAB: Prozent", ReportAlignmentHorz.Right, String.Empty, false, false));
            types.Add(AfaIABAbzugsbetrag = new ReportColumnType(65, "IAB: Abzugsbetrag", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaIABFunktion = new ReportColumnType(66, "IAB: Funktion", ReportAlignmentHorz.Left, String.Empty, false, false));
            types.Add(AfaIABHinzurechnungsbetrag = new ReportColumnType(67, "IAB: Hinzurechnungsbetrag", ReportAlignmentHorz.Right, numFormat, false, true));
            // Left-aligned although it is summed and preset with the formatted zero. Alignment,
            // preset and flags are chosen separately for each kind.
            types.Add(AfaIABGeminderteAHK = new ReportColumnType(68, "IAB: geminderte AHK", ReportAlignmentHorz.Left, numFormat, false, true));
            types.Add(AfaIABBetragRueckgaengigmachung = new ReportColumnType(69, "IAB: Betrag der Rückgängigmachung", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaIABJahrRueckgaengigmachung = new ReportColumnType(70, "IAB: Jahr der Rückgängigmachung", ReportAlignmentHorz.Right, String.Empty, false, false));
            types.Add(AfaLBAHKAbzug = new ReportColumnType(71, "AHK Abzugsbetrag", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaLBBwBeginn = new ReportColumnType(72, "BW Beginn WJ", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaLBAfaLfd = new ReportColumnType(73, "AfA Lfd.", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaLBAfaKum = new ReportColumnType(74, "AfA Kum.", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaLBRBW = new ReportColumnType(75, "RBW", ReportAlignmentHorz.Right, numFormat, false, true));
            // Rest-ND has the formatted zero but is not summed. Kind 82, S-AfA Ende, is built the
            // same way.
            types.Add(AfaLBRestND = new ReportColumnType(76, "Rest-ND", ReportAlignmentHorz.Right, numFormat, false, false));
            types.Add(AfaLBSAfaVol = new ReportColumnType(77, "S-AfA Vol.", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaLBSAfaGeb = new ReportColumnType(78, "S-AfA geb.", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaLBSAfaLfd = new ReportColumnType(79, "S-AfA Lfd.", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaLBSAfaKum = new ReportColumnType(80, "S-AfA Kum.", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaLBSAfaRest = new ReportColumnType(81, "S-AfA Rest", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaLBSAfaEnde = new ReportColumnType(82, "S-AfA Ende", ReportAlignmentHorz.Right, numFormat, false, false));
            types.Add(AfaLBLfdAfASAfA = new ReportColumnType(83, "lfd. AfA + S-AfA", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaLBKumAfASAfA = new ReportColumnType(84, "kum. AfA + S-AfA", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaLBZugaengeZuschreibung = new ReportColumnType(85, "Zugänge + Zuschreibung", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaLBAHKHistZugang = new ReportColumnType(86, "AHK Hist. / Zugang / pos. Umbuchung", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaLBAusserPlanAfA = new ReportColumnType(87, "Außerplanm. AfA", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaLBAfaKumMinusAfaAbgaengeWj = new ReportColumnType(88, "Afa Kum. - Afa Abgänge Wj", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaLBSAfaGebPlusAhkAbzug = new ReportColumnType(89, "S-AfA gebucht + AHK Abzugsbetrag", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaLBLfdAfaPlusAusserplAfa = new ReportColumnType(90, "lfd. AfA + Außerpl.AfA", ReportAlignmentHorz.Right, numFormat, false, true));
            // Kind 91 holds a percentage with an empty preset and no sum flag. Kind 92 next to it
            // is the summed amount.
            types.Add(AfaEstAnteilProzent = new ReportColumnType(91, "ESt. Anteil Prozent", ReportAlignmentHorz.Right, String.Empty, false, false));
            types.Add(AfaEstAnteilBetrag = new ReportColumnType(92, "ESt. Anteil Betrag", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaLBAufwandErloes = new ReportColumnType(93, "Aufwand/Erlös", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaLBAufwandErtrag = new ReportColumnType(94, "Aufwand/Ertrag", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaLBAufwandErtragDatum = new ReportColumnType(95, "LB: Datum Aufwand/Ertrag", ReportAlignmentHorz.Right, string.Empty, false, false));
            types.Add(AfaLBAfaAAfa = new ReportColumnType(96, "lfd. AfA + A-AfA", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaSAfaLfdPlusAhkAbzug = new ReportColumnType(97, "LB: S-AfA lfd. + AHK Abzugsbetrag", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaGrundAhkAbzug = new ReportColumnType(98, "Grund AHK-Abzug", ReportAlignmentHorz.Left, String.Empty, false, false));
            types.Add(AfaAHKSummeGeminderteAHK = new ReportColumnType(99, "geminderte AHK", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaAHKGeminderteAHK = new ReportColumnType(100, "geminderte AHK aus Übertrag", ReportAlignmentHorz.Right, numFormat, false, true));
            // Summed with an empty preset, as kinds 22, 23, 28 to 31 and 116 are.
            types.Add(AfaFoerdererBetrag = new ReportColumnType(101, "Förderbetrag absolut", ReportAlignmentHorz.Right, String.Empty, false, true));
            types.Add(AfaFoerdererBetragProzent = new ReportColumnType(102, "Förderbetrag Prozent", ReportAlignmentHorz.Right, String.Empty, false, false));
            types.Add(AfaFoerdererBemerkung = new ReportColumnType(103, "Bemerkung zur Förderung", ReportAlignmentHorz.Left, String.Empty, false, false));
            types.Add(AfaFoerdererVeraeusserungSperre = new ReportColumnType(104, "Förderung Veräußerungssperre", ReportAlignmentHorz.Right, String.Empty, false, false));
            // Kind 105 is centered with an empty preset, the other Center kind besides 12.
            types.Add(AfaKzAbwWerte = new ReportColumnType(105, "Kz. abw. Bilanzwerte", ReportAlignmentHorz.Center, String.Empty, false, false));
            types.Add(Periode = new ReportColumnType(106, "Periode", ReportAlignmentHorz.Right, string.Empty, false, false));
            // FixText is the only kind whose field is not readonly. The struct value is copied
            // into the list and then the dictionary here. After that, assigning the field does not
            // change what TryGetColumn(107) returns.
            types.Add(FixText = new ReportColumnType(107, "Fester-/Wiederholungstext", ReportAlignmentHorz.Left, string.Empty, false, false));
            types.Add(PosWert = new ReportColumnType(108, "Pos. Kontenwert", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(EBilanzWert = new ReportColumnType(109, "E-Bilanz Wert", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(Hinweistext = new ReportColumnType(110, "Hinweistext", ReportAlignmentHorz.Left, string.Empty, false, false));
            // Kinds 108, 109, 111 and 112 are summed amounts with the formatted zero.
            types.Add(AbweichungHbSb = new ReportColumnType(111, "Abweichung", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(Gewinnkorrektur = new ReportColumnType(112, "Gewinnkorrektur", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaAbgangRbwUmbuchung = new ReportColumnType(113, "Abgang RBW + neg. Umbuchungen", ReportAlignmentHorz.Right, numFormat, false, true));
            // Kinds 114 and 115 are summed with the formatted zero. Kind 116 is summed with an
            // empty preset.
            types.Add(OposRechnung = new ReportColumnType(114, "Rechnung", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(OposZahlung = new ReportColumnType(115, "Zahlung", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(OposRestbetrag = new ReportColumnType(116, "Restbetrag", ReportAlignmentHorz.Right, string.Empty, false, true));
            // MZ and Tage (117, 118) are counts without the sum flag and with an empty preset.
            types.Add(Mahnzaehler = new ReportColumnType(117, "MZ", ReportAlignmentHorz.Right, string.Empty, false, false));
            types.Add(FaelligkeitsdatumTage = new ReportColumnType(118, "Tage", ReportAlignmentHorz.Right, string.Empty, false, false));
            // Kind 119 returns to the summed, formatted-zero pattern.
            types.Add(OposRestbetragFaelligkeitsdatum = new ReportColumnType(119, "Restbetrag Fälligkeitszeitraum", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaFkZinsen = new ReportColumnType(120, "Fremdkapitalzinsen", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaZugangFkZinsen = new ReportColumnType(121, "Zugang + Fremdkapitalzinsen (in neuer Zeile)", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaZuschreibungUmbuchung = new ReportColumnType(122, "Zuschreibungen + pos. Umbuchungen", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaSummeAHKMinderungen = new ReportColumnType(123, "Summe AHK Minderungen", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaLBAHKZugangUmbuchung = new ReportColumnType(124, "AHK / Zugang / pos. Umbuchung", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaLfdZugaenge = new ReportColumnType(125, "Lfd. AfA Anteil an Zugängen", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaLfdDavonAufZugaenge = new ReportColumnType(126, "AfA Lfd. davon auf Zugänge (in neuer Zeile)", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaKumUmbuchungen = new ReportColumnType(127, "AfA Kum. Umbuchungen", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaRbwUmbuchungen = new ReportColumnType(128, "Umgebuchter Restbuchwert + AfA-Umbuchungen", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaAHKEndeWJBilRuG = new ReportColumnType(129, "AHK Ende Wirtschaftsjahr 13-spaltiger Anlagespiegel BilRuG", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaAHKHistListeAktWg = new ReportColumnType(130, "LB: AHK Hist. + Zugänge - AHK-Minderungen (Listen Wirtschaftsgüter)", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaAfaKumListeAktWg = new ReportColumnType(131, "LB: AfA kum. + AfA-Abgänge WJ (Listen Wirtschaftsgüter)", ReportAlignmentHorz.Right, numFormat, false, true));
            // Kinds 132 to 136 all use an empty preset and no sum flag.
            types.Add(Intervall = new ReportColumnType(132, "Intervall", ReportAlignmentHorz.Right, string.Empty, false, false));
            types.Add(Aktivierung = new ReportColumnType(133, "Aktivierung", ReportAlignmentHorz.Right, string.Empty, false, false));
            types.Add(RapBetragBildung = new ReportColumnType(134, "Betrag Bildung", ReportAlignmentHorz.Right, string.Empty, false, false));
            types.Add(RapBetragAktiviert = new ReportColumnType(135, "Betrag aktiviert", ReportAlignmentHorz.Right, string.Empty, false, false));
            types.Add(RapBetragOffen = new ReportColumnType(136, "Betrag offen", ReportAlignmentHorz.Right, string.Empty, false, false));
            // Kinds 137 to 143 and 146 are summed with the formatted zero.
            types.Add(AfaLBAHKMinusZuschuss = new ReportColumnType(137, "AHK Hist. - Zuschüsse", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaLBAHKAbzugsbetragZuschuss = new ReportColumnType(138, "AHK Abzugsbetrag aus Zuschuss", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaLfdAfaPlusSAfaPlusAusserplAfaPlusAhkAbzugMinusAHKAbzugZuschuss = new ReportColumnType(139, "Abschreibung lfd. Jahr (lfd. AfA + S-AfA + Außerpl.AfA + AHK Abzugsbetrag - AHK Abzugsbetrag aus Zuschuss)", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaLBAfaLfdDavonAufZugaengeMinusZuschuss = new ReportColumnType(140, "AfA Lfd. - Zuschüsse davon auf Zugänge(in neuer Zeile)", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaKumEndeAktJahrMinusZuschuss = new ReportColumnType(141, "Kumulierte AfA zum Ende des Wj - Zuschüsse", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaZugangMinusAhkAbzugZuschussFkZinsen = new ReportColumnType(142, "Zugang - Zuschüsse FK-Zinsen (in neuer Zeile)", ReportAlignmentHorz.Right, numFormat, false, true));
            types.Add(AfaAHKHistEndeWjMinusZuschuss = new ReportColumnType(143, "AHK zum Ende des WJ - Zuschüsse (AHK Hist. - AHK Abgang - Zuschüsse)", ReportAlignmentHorz.Right, numFormat, false, true));
            // Kinds 144 and 145 are dates: right-aligned, empty preset, not summed.
            types.Add(Leistungsdatum = new ReportColumnType(144, "Leistungsdatum", ReportAlignmentHorz.Right, String.Empty, false, false));
            types.Add(Rechnungseingang = new ReportColumnType(145, "Rechnungseingang", ReportAlignmentHorz.Right, String.Empty, false, false));
            types.Add(AfaKumVorjahrJahrMinusZuschuss = new ReportColumnType(146, "Afa zum VJ - Zuschüsse", ReportAlignmentHorz.Right, numFormat, false, true));
            // Start of the seven right-aligned, unflagged kinds 147 to 153.
            types.Add(SolmerexVonKostenstelle = new ReportColumnType(147, "Von Kostenstelle", ReportAlignmentHorz.Right, String.Empty, false, false));
            types.Add(SolmerexVonKostentraeger = new ReportColumnType(148, "Von Kostenträger", ReportAlignmentHorz.Right, String.Empty, false, false));
            types.Add(SolmerexVonKonto = new ReportColumnType(149, "Von Konto", ReportAlignmentHorz.Right, String.Empty, false, false));
            types.Add(SolmerexAnKostenstelle = new ReportColumnType(150, "An Kostenstelle", ReportAlignmentHorz.Right, String.Empty, false, false));
            types.Add(SolmerexAnKostentraeger = new ReportColumnType(151, "An Kostenträger", ReportAlignmentHorz.Right, String.Empty, false, false));
            types.Add(SolmerexAnKonto = new ReportColumnType(152, "An Konto", ReportAlignmentHorz.Right, String.Empty, false, false));
            types.Add(SolmerexUmbuchungsart = new ReportColumnType(153, "Umbuchungsart", ReportAlignmentHorz.Right, String.Empty, false, false));
            // Highest number, 154, and the third cuttable kind (flags 0x5). After this line the
            // list holds one entry for each number from 1 to 154.
            types.Add(AfaWgStandort = new ReportColumnType(154, "Standort", ReportAlignmentHorz.Left, String.Empty, true, false));

            // columns has no initializer, so this is its only assignment. It is filled only after
            // all instances exist.
            columns = new Dictionary<int, ReportColumnType>();

            // Dictionary.Add throws ArgumentException on a repeated number. That would make the
            // type initializer fail, and every later use of the struct would then throw
            // TypeInitializationException. Any new kind must therefore take an unused number.
            foreach (ReportColumnType type in types)
            {
                // The key is Nummer, matching GetHashCode and Equals, so the dictionary and
                // equality agree on identity.
                columns.Add(type.Nummer, type);
            }
        }

        /// <summary>
        /// Maps each number to its kind. It is filled once in the static constructor and only read
        /// afterwards, through TryGetColumn.
        /// </summary>
        static readonly Dictionary<int, ReportColumnType> columns;

        /// <summary>
        /// Turns a stored number back into its catalogue kind. Numbers outside 1 to 154, such as 0
        /// or 155, return false and set column to the default value, whose IsValid is false and
        /// Bezeichnung null. Example: TryGetColumn(3, out c) returns true with c equal to KontoBez.
        /// </summary>
        internal static bool TryGetColumn(int nr, out ReportColumnType column)
        {
            // Dictionary.TryGetValue writes the default value to the out parameter when the key is
            // missing.
            return columns.TryGetValue(nr, out column);
        }
        #endregion

        #region Operatoren
        /// <summary>
        /// Delegates to Equals, so two values are equal exactly when their numbers match.
        /// </summary>
        public static bool operator ==(ReportColumnType a, ReportColumnType b)
        {
            // Struct arguments are never null, so no null check is needed here.
            return a.Equals(b);
        }

        /// <summary>
        /// Negation of the same number comparison. Two default values therefore compare as not
        /// unequal.
        /// </summary>
        public static bool operator !=(ReportColumnType a, ReportColumnType b)
        {
            return !a.Equals(b);
        }
        #endregion

        #region Interfacemethoden
        /// <summary>
        /// Returns the number itself, which is consistent with Equals comparing only numbers.
        /// Catalogue kinds have distinct numbers, so their hash codes differ too.
        /// </summary>
        public override int GetHashCode()
        {
            return Nummer;
        }

        /// <summary>
        /// Accepts only a boxed ReportColumnType. A null argument or any other type returns false
        /// before any comparison.
        /// </summary>
        public override bool Equals(object obj)
        {
            ReportColumnType colType;
            // The is test fails for null, so null goes straight to the false branch.
            if (obj is ReportColumnType)
            {
                // Unboxes a copy, which is then compared by number only.
                colType = (ReportColumnType)obj;
            }
            else return false;
            // Calls the typed overload below, so both overloads share one rule.
            return Equals(colType);
        }

        /// <summary>
        /// Compares only Nummer; label, alignment, preset text and flags are ignored. Two default
        /// values are equal, both having number 0. A default value never equals a catalogue entry,
        /// because no entry uses 0.
        /// </summary>
        public bool Equals(ReportColumnType other)
        {
            return Nummer == other.Nummer;
        }

        /// <summary>
        /// Returns the label: Saldo for kind 7, Kontobezeichnung for kind 3, and null for a default
        /// value.
        /// </summary>
        public override string ToString()
        {
            return Bezeichnung;
        }
        #endregion

    }
}
