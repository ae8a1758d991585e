/*
 * Declares a table definition whose columns cover depreciation (AfA) master data, funding, IAB and
 * Lagerbuch values, and exposes them through overrides of TabellenDefinition. GetSpaltenTypen
 * builds the master list. GetAllowedToCreateSpalten shrinks a copy of it, dropping types for which
 * ExistsSpaltenTyp is true, except SpalteText and a block of Lagerbuch types. CreateSpaltenObject
 * turns a chosen type into one of three definition classes or hands it to the base.
 * GetDefaultDefinitions supplies preset layouts that address columns by the short codes given in
 * the field declarations.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.BilanzPos.AnlageVermoegen;
using Vallalia.Rechnungswesen.Buchen;
using Vallalia.Rechnungswesen.GebAuszug;
using Vallalia.Rechnungswesen.Kontenrahmen.Kontenplaene;
using Vallalia.Rechnungswesen.Kontenrahmen.Kontenplaene.Itemtypen;

namespace Vallalia.Beratung.Tabellarisch
{
    /// <summary>
    /// Tabelle Korrespondenz, Berechnung 
    /// 
    /// Afa Bezeichnungen zu Zusammenstellung aus Auslegungsrilinie NR-64-03, Anlage 7
    /// und Eigene zusatzfelder
    /// </summary>
    internal class TabelleAfaNetWGs : TabellenDefinition
    {
        /// <summary>
        /// Forwards null as the Baustein to the other constructor, so both ways of constructing set
        /// the same display flags; what the base class does with a null Baustein is decided there,
        /// not here.
        /// </summary>
        public TabelleAfaNetWGs()
            : this( null )
        {
        }

        /// <summary>
        /// Hands the Baustein to TabellenDefinition first, then overwrites the display mode, so the
        /// flags set below win over anything the base constructor assigned to Anzeige.
        /// </summary>
        public TabelleAfaNetWGs( Vallalia.Beratung.Editable.BausteinEditableBase currentBaustein )
            : base( currentBaustein )
        {
            // The starting display combines four flags: rows with positive, negative and zero
            // balance, plus the title. This is only the initial value; AllowChangeAnzeige below
            // returns the full set, so none of these flags is locked.
            this.Anzeige = TabellenAnzeigeArten.MitPositiven | TabellenAnzeigeArten.MitNegativen | TabellenAnzeigeArten.MitSaldo0 | TabellenAnzeigeArten.MitTitel;
        }

        /// <summary>
        /// Browsable(false) hides the property from PropertyGrid-style designers. The getter
        /// ignores the Baustein and instance state and returns TabellenAnzeigeArten.All, so every
        /// display kind counts as changeable for this table.
        /// </summary>
        [System.ComponentModel.Browsable( false )]
        public override TabellenAnzeigeArten AllowChangeAnzeige { get { return TabellenAnzeigeArten.All; } }

        #region AfA-Arten
        /// <summary>
        /// Ausführliche Liste der AfA-Stammbetreibe aus den Auslegungsrichtlinien 12-03.
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteAfaKonto = new TabellenSpaltenTypen( "Kontonummer", "AKTO", SpaltenDarstellung.None, true, SpaltenSummen.None );
        /// <summary>
        /// Each column type is built from a display name, a short code, SpaltenDarstellung.None, a
        /// flag and a SpaltenSummen mode. The short code is how the preset strings in
        /// GetDefaultDefinitions address a column: "1=AKTOB" puts this account description at
        /// position 1 of both Anlagevermögen presets. Changing a code therefore changes which
        /// column those presets resolve.
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteAfaKontoBezeichnung = new TabellenSpaltenTypen( "Kontobezeichnung", "AKTOB", SpaltenDarstellung.None, false, SpaltenSummen.None );
        /// <summary>
        /// Code AAN is the date column of several presets: position 7 in the "quer" development
        /// preset and in "Vorschau der Abschreibung", position 5 in both IAB Hinzurechnung presets,
        /// and position 3 in both lists and the § 5 register.
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteAfaAnschaffungsdatum = new TabellenSpaltenTypen( "Anschaffungsdatum", "AAN", SpaltenDarstellung.None, true, SpaltenSummen.None );
        /// <summary>
        /// AART and, two lines below, AM sit beside APROZ in the "quer" and "Vorschau" presets, at
        /// positions 5, 4 and 6, each with SpaltenSummen.None, so these master-data values are
        /// shown per row and not summed.
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteAfaArt = new TabellenSpaltenTypen( "AfA-Art", "AART", SpaltenDarstellung.None, false, SpaltenSummen.None );
        public static readonly TabellenSpaltenTypen SpalteAfaErstesjahr = new TabellenSpaltenTypen( "Erstes Jahr", "AEJ", SpaltenDarstellung.None, false, SpaltenSummen.None );
        /// <summary>
        /// Code AM also opens the § 5 EStG register preset at position 1, directly after the number
        /// column NR, with the short header "ND".
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteAfaMonate = new TabellenSpaltenTypen( "AfA Monate", "AM", SpaltenDarstellung.None, true, SpaltenSummen.None );
        public static readonly TabellenSpaltenTypen SpalteAfaAbschreibungsbeginn = new TabellenSpaltenTypen( "Abschreibungsbeginn", "AABBEG", SpaltenDarstellung.None, true, SpaltenSummen.None );
        public static readonly TabellenSpaltenTypen SpalteAfaErinnerungswert = new TabellenSpaltenTypen( "Erinnerungswert", "AERW", SpaltenDarstellung.None, false, SpaltenSummen.None );
        public static readonly TabellenSpaltenTypen SpalteAfaSAfAArt = new TabellenSpaltenTypen( "S-AfA-Art", "ASARTS", SpaltenDarstellung.None, false, SpaltenSummen.None );
        /// <summary>
        /// Code APROZ appears at position 6 of the "quer" and "Vorschau" presets; like the other
        /// master-data percentages here it uses SpaltenSummen.None.
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteAfaAfaProz = new TabellenSpaltenTypen( "AfA %", "APROZ", SpaltenDarstellung.None, true, SpaltenSummen.None );
        /// <summary>
        /// AGG and AGGS, the two legal-basis columns, are used by the § 5 EStG preset at positions
        /// 11 and 7. A TEXT column sits just before each of them, at positions 10 and 6.
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteAfaGesetzlicheGrundlage = new TabellenSpaltenTypen( "Gesetzliche Grundlage AfA", "AGG", SpaltenDarstellung.None, false, SpaltenSummen.None );
        public static readonly TabellenSpaltenTypen SpalteAfaGesetzlicheGrundlageSAfA = new TabellenSpaltenTypen( "Gesetzliche Grundlage S-AfA", "AGGS", SpaltenDarstellung.None, false, SpaltenSummen.None );
        /// <summary>
        /// The five Förderer columns all use SpaltenSummen.None. CreateSpaltenObject builds them as
        /// SpaltenDefinitionWertEinfach, the same class as the AfA master data above.
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteFoerdererBezeichnung = new TabellenSpaltenTypen( "Bezeichnung Förderer", "FBEZ", SpaltenDarstellung.None, false, SpaltenSummen.None );
        public static readonly TabellenSpaltenTypen SpalteFoerdererBetrag = new TabellenSpaltenTypen( "Förderbetrag absolut", "FBETRAGABS", SpaltenDarstellung.None, false, SpaltenSummen.None );
        public static readonly TabellenSpaltenTypen SpalteFoerdererBetragProzent = new TabellenSpaltenTypen( "Förderbetrag Prozent", "FBETRAGPROZ", SpaltenDarstellung.None, false, SpaltenSummen.None );
        public static readonly TabellenSpaltenTypen SpalteFoerdererBemerkung = new TabellenSpaltenTypen( "Bemerkung zur Förderung", "FBEMERKUNG", SpaltenDarstellung.None, false, SpaltenSummen.None );
        /// <summary>
        /// Declared after SpalteFoerdererBemerkung, but GetSpaltenTypen adds it before Bemerkung.
        /// List order comes from the Add calls, not from the order of these fields.
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteFoerdererVeraeusserungSperre = new TabellenSpaltenTypen( "Förderung Veräußerungssperre", "FVERSPERR", SpaltenDarstellung.None, false, SpaltenSummen.None );
        
        #endregion

        #region Ivestitionsabzugsbetrag
        /// <summary>
        /// Liste der Investitionsabzugsbeträge aus der Auslegungsrichtlinie 12-01
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteAfaIABNummer = new TabellenSpaltenTypen( "IAB: IAB Nummer", "AIANR", SpaltenDarstellung.None, false, SpaltenSummen.None );
        /// <summary>
        /// IAB codes start with AI. SpalteAfaIABNummer and this description are declared first in
        /// the block but appended last among the IAB columns in GetSpaltenTypen.
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteAfaIABBezeichung = new TabellenSpaltenTypen( "IAB: IAB Bezeichnung", "AIABEZ", SpaltenDarstellung.None, false, SpaltenSummen.None );
        /// <summary>
        /// AIVAHK is the planned AHK in all four IAB presets (position 3 in the two Bildung/geplant
        /// presets, position 2 in both Hinzurechnung presets) and one of the IAB columns marked
        /// SpaltenSummen.Sum.
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteAfaIABVoraussichtlichAHK = new TabellenSpaltenTypen( "IAB: Voraussichtliche AHK", "AIVAHK", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
        /// <summary>
        /// AIJ, the year the amount was formed for, uses SpaltenSummen.None, unlike the
        /// neighbouring amount columns.
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteAfaIABGebildetFuerJahr = new TabellenSpaltenTypen( "IAB: gebildet für Jahr", "AIJ", SpaltenDarstellung.None, true, SpaltenSummen.None );
        public static readonly TabellenSpaltenTypen SpalteAfaIABProzent = new TabellenSpaltenTypen( "IAB: Prozent", "AIP", SpaltenDarstellung.None, true, SpaltenSummen.None );
        /// <summary>
        /// AIA, the deduction amount, closes the two IAB formation presets at position 6 and sits
        /// at position 4 in both Hinzurechnung presets.
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteAfaIABAbzugsbetrag = new TabellenSpaltenTypen( "IAB: Abzugsbetrag", "AIA", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        public static readonly TabellenSpaltenTypen SpalteAfaIABFunktion = new TabellenSpaltenTypen( "IAB: Funktion", "AIF", SpaltenDarstellung.None, false, SpaltenSummen.None );
        /// <summary>
        /// AIHIB (position 7) and AIGAHKAktZr (position 8) follow the ALA column in both
        /// Hinzurechnung presets. AIGAHKAktZr also appears in the § 5 EStG preset at position 5,
        /// next to ALAHZU.
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteAfaIABHinzurechnungsbetrag = new TabellenSpaltenTypen( "IAB: Hinzurechnungsbetrag", "AIHIB", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        public static readonly TabellenSpaltenTypen SpalteAfaIABAbzugsbetragWj = new TabellenSpaltenTypen( "IAB: Abzugsbetrag Wirtschaftsjahr", "AIAWJ", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        public static readonly TabellenSpaltenTypen SpalteAfaIABAhkAufstockungsbetragWj = new TabellenSpaltenTypen( "IAB: AHK Aufstockungsbetrag Wirtschaftsjahr", "AIAAHKSTWJ", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        public static readonly TabellenSpaltenTypen SpalteAfaIABAufstockungsprozentWj = new TabellenSpaltenTypen( "IAB: Aufstockungsprozent Wirtschaftsjahr", "AIAPROZSTWJ", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        /// <summary>
        /// The increase date column uses SpaltenSummen.None, as do the other date and year columns
        /// in this block (AIJ, AIJRG).
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteAfaIABAufstockungsDatum = new TabellenSpaltenTypen( "IAB: Aufstockung Datum Wirtschaftsjahr", "AIAWJDAT", SpaltenDarstellung.None, false, SpaltenSummen.None );
        public static readonly TabellenSpaltenTypen SpalteAfaIABGeminderteAHKAktuellerZeitraum = new TabellenSpaltenTypen( "IAB: geminderte AHK im aktuellen Zeitraum", "AIGAHKAktZr", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        public static readonly TabellenSpaltenTypen SpalteAfaIABGeminderteAHKGesamt = new TabellenSpaltenTypen( "IAB: geminderte AHK gesamt", "AIGAHKGES", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        /// <summary>
        /// AIBRG and, on the next line, AIJRG take positions 9 and 10 of both Hinzurechnung
        /// presets: the amount is marked Sum and the year None.
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteAfaIABBetragRueckgaengigmachung = new TabellenSpaltenTypen( "IAB: Betrag der Rückgängigmachung", "AIBRG", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        public static readonly TabellenSpaltenTypen SpalteAfaIABJahrRueckgaengigmachung = new TabellenSpaltenTypen( "IAB: Jahr der Rückgängigmachung", "AIJRG", SpaltenDarstellung.None, false, SpaltenSummen.None );
        public static readonly TabellenSpaltenTypen SpalteAfaIABAbzugsbetragImJahrDerBildung = new TabellenSpaltenTypen( "IAB: Abzugsbetrag im Jahr der Bildung", "AIAIJB", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        public static readonly TabellenSpaltenTypen SpalteAfaIABProzentImJahrDerBildung = new TabellenSpaltenTypen( "IAB: Prozent im Jahr der Bildung", "AIPIJB", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        /// <summary>
        /// The Folgejahr 1 and 2 columns come in matching triples of AHK increase, percent and
        /// deduction. GetSpaltenTypen adds each triple as AHK, then percent, then deduction, which
        /// is not the declaration order.
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteAfaAbzugsbetragAufstockungFolgejahr1 = new TabellenSpaltenTypen( "IAB: Abzugsbetrag Aufstockung Folgejahr 1", "AIABZUGAFJ1", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        public static readonly TabellenSpaltenTypen SpalteAfaAbzugsbetragAufstockungFolgejahr2 = new TabellenSpaltenTypen( "IAB: Abzugsbetrag Aufstockung Folgejahr 2", "AIABZUGAFJ2", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        public static readonly TabellenSpaltenTypen SpalteAfaIABAufstockungAhkFolgejahr1 = new TabellenSpaltenTypen( "IAB: AHK Aufstockung im Folgejahr 1", "AIAUFAHKFJ1", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        public static readonly TabellenSpaltenTypen SpalteAfaIABAufstockungAhkFolgejahr2 = new TabellenSpaltenTypen( "IAB: AHK Aufstockung im Folgejahr 2", "AIAUFAHJKFJ2", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        public static readonly TabellenSpaltenTypen SpalteAfaIABAufstockungProzentFolgejahr1 = new TabellenSpaltenTypen( "IAB: Prozent Aufstockung im Folgejahr 1", "AIAUFPROZFJ1", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        public static readonly TabellenSpaltenTypen SpalteAfaIABAufstockungProzentFolgejahr2 = new TabellenSpaltenTypen( "IAB: Prozent Aufstockung im Folgejahr 2", "AIAUFPROZFJ2", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        public static readonly TabellenSpaltenTypen SpalteAfaIABSummeAhk = new TabellenSpaltenTypen( "IAB: AHK gesamt nach Aufstockung", "AIASUMAHK", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        /// <summary>
        /// The three "vor Rückgängigmachung" columns (AIARGM…) are followed by three "tatsächliche"
        /// counterparts (AIAREALRGM…), one for the year of formation and one for each of the two
        /// following years; all six are marked Sum.
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteAfaIABRgmImJahrDerBildung = new TabellenSpaltenTypen( "IAB: Betrag vor Rückgängigmachung im Jahr der Bildung", "AIARGMJBILD", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        public static readonly TabellenSpaltenTypen SpalteAfaIABRgmAufstFolgejahr1 = new TabellenSpaltenTypen( "IAB: Betrag vor Rückgängigmachung Aufstockung Folgejahr 1", "AIARGMFJ1", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        public static readonly TabellenSpaltenTypen SpalteAfaIABRgmAufstFolgejahr2 = new TabellenSpaltenTypen( "IAB: Betrag vor Rückgängigmachung Aufstockung Folgejahr 2", "AIARGMFJ2", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        public static readonly TabellenSpaltenTypen SpalteAfaIABRealRgmImJahrDerBildung = new TabellenSpaltenTypen( "IAB: Betrag tatsächliche Rückgängigmachung im Jahr der Bildung", "AIAREALRGMJBILD", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        public static readonly TabellenSpaltenTypen SpalteAfaIABRealRgmAufstFolgejahr1 = new TabellenSpaltenTypen( "IAB: Betrag tatsächliche Rückgängigmachung Aufstockung Folgejahr 1", "AIAREALRGMFJ1", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        public static readonly TabellenSpaltenTypen SpalteAfaIABRealRgmAufstFolgejahr2 = new TabellenSpaltenTypen( "IAB: Betrag tatsächliche Rückgängigmachung Aufstockung Folgejahr 2", "AIAREALRGMFJ2", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        #endregion

        #region Lagerbuch
        /// <summary>
        /// Auflistung der AfA-Stammbetreibe nach Lagerbuchstyle
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteAfaLBAHKHist = new TabellenSpaltenTypen( "LB: AHK Hist.", "ALAH", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        /// <summary>
        /// Lagerbuch codes mostly start with AL. CreateSpaltenObject builds every column of this
        /// region as SpaltenDefinitionWertZeitraum. Those declared from SpalteAfaLBAHKHist through
        /// SpalteSAfaLfdPlusAhkAbzug are also exempt from the existence filter in
        /// GetAllowedToCreateSpalten.
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteAfaLBAHK = new TabellenSpaltenTypen( "LB: AHK", "ALA", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        public static readonly TabellenSpaltenTypen SpalteAfaLBAHKAbzug = new TabellenSpaltenTypen( "LB: AHK Abzugsbetrag", "ALAAB", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        /// <summary>
        /// ALBWB, the book value at the start of the year, is position 5 of the "hoch" and 9 of the
        /// "quer" development preset; its header carries a #19(...)# placeholder, while the period
        /// columns use #20...#.
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteAfaLBBwBeginn = new TabellenSpaltenTypen( "LB: BW Beginn WJ", "ALBWB", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        /// <summary>
        /// ALZU is shown separately in the "quer" preset, while the "hoch" preset instead uses
        /// ALZZ, the combined Zugänge + Zuschreibung column declared further down.
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteAfaLBZugang = new TabellenSpaltenTypen( "LB: Zugang", "ALZU", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        public static readonly TabellenSpaltenTypen SpalteAfaLBAbgang = new TabellenSpaltenTypen( "LB: Abgang AHK", "ALAB", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        /// <summary>
        /// ALABR, the disposal at residual book value, appears in both development presets and in
        /// "Liste der Wirtschaftsgüter mit Abgang" at position 7; that column is the only
        /// difference from the plain list preset.
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteAfaLBAbgangRBW = new TabellenSpaltenTypen( "LB: Abgang RBW", "ALABR", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        public static readonly TabellenSpaltenTypen SpalteAfaLBAfaLfd = new TabellenSpaltenTypen( "LB: AfA Lfd.", "ALALFD", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        public static readonly TabellenSpaltenTypen SpalteAfaLBAfaKum = new TabellenSpaltenTypen( "LB: AfA Kum.", "ALAKUM", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        public static readonly TabellenSpaltenTypen SpalteAfaLBZuschWj = new TabellenSpaltenTypen( "LB: Zuschr. WJ", "ALAZUW", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        /// <summary>
        /// ALRBW ends each development preset and both asset lists. "Vorschau der Abschreibung"
        /// uses it twice, at positions 10 and 15.
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteAfaLBRBW = new TabellenSpaltenTypen( "LB: RBW", "ALRBW", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        /// <summary>
        /// Remaining useful life uses SpaltenSummen.None, as do SAfaEnde, EstAnteilProzent and the
        /// Aufwand/Ertrag date in this region; the other Lagerbuch value columns are marked Sum.
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteAfaLBRestND = new TabellenSpaltenTypen( "LB: Rest-ND", "ALRND", SpaltenDarstellung.None, true, SpaltenSummen.None );
        public static readonly TabellenSpaltenTypen SpalteAfaLBSAfaVol = new TabellenSpaltenTypen( "LB: S-AfA Vol.", "ALSAV", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        public static readonly TabellenSpaltenTypen SpalteAfaLBSAfaGeb = new TabellenSpaltenTypen( "LB: S-AfA geb.", "ALSAG", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        public static readonly TabellenSpaltenTypen SpalteAfaLBSAfaLfd = new TabellenSpaltenTypen( "LB: S-AfA Lfd.", "ALSAL", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        public static readonly TabellenSpaltenTypen SpalteAfaLBSAfaKum = new TabellenSpaltenTypen( "LB: S-AfA Kum.", "ALSAK", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        public static readonly TabellenSpaltenTypen SpalteAfaLBSAfaRest = new TabellenSpaltenTypen( "LB: S-AfA Rest", "ALSAR", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        public static readonly TabellenSpaltenTypen SpalteAfaLBSAfaEnde = new TabellenSpaltenTypen( "LB: S-AfA Ende", "ALSAE", SpaltenDarstellung.None, true, SpaltenSummen.None );
        public static readonly TabellenSpaltenTypen SpalteAfaLBUmb = new TabellenSpaltenTypen( "LB: Umbuchungen", "ALUMB", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        /// <summary>
        /// ALLASA fills positions 11 to 14 of "Vorschau der Abschreibung". Positions are keyed, so
        /// one code may occupy several slots, each with its own header placeholder #20(1)# to
        /// #20(4)#.
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteAfaLBLfdAfASAfA = new TabellenSpaltenTypen( "LB: lfd. AfA + S-AfA", "ALLASA", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        public static readonly TabellenSpaltenTypen SpalteAfaLBKumAfASAfA = new TabellenSpaltenTypen( "LB: kum. AfA + S-AfA", "ALKASA", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        /// <summary>
        /// ALZZ is the combined Zugänge + Zuschreibung column used at position 6 of the "hoch"
        /// development preset, in place of the separate ALZU and ALAZUW columns used by "quer".
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteAfaLBZugaengeZuschreibung = new TabellenSpaltenTypen( "LB: Zugänge + Zuschreibung", "ALZZ", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        /// <summary>
        /// ALAHZU is the AHK column of both asset lists and of the § 5 EStG register (position 4 in
        /// each).
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteAfaLBAHKHistZugang = new TabellenSpaltenTypen( "LB: AHK Hist. / Zugang / NeuUmbuchung", "ALAHZU", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        public static readonly TabellenSpaltenTypen SpalteAfaLBAHKZugangUmbuchung = new TabellenSpaltenTypen( "LB: AHK / Zugang / NeuUmbuchung", "ALAHKZU", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        public static readonly TabellenSpaltenTypen SpalteAfaLBAusserPlanAfA = new TabellenSpaltenTypen( "LB: Außerplanm. AfA", "ALAPA", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        public static readonly TabellenSpaltenTypen SpalteAfaLBAfaKumMinusAfaAbgaengeWj = new TabellenSpaltenTypen( "LB: Afa Kum. - Afa Abgänge Wj", "ALAKMA", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        /// <summary>
        /// ALLASAAA, the sum of running AfA, S-AfA, unscheduled AfA and AHK deduction, is the
        /// depreciation column of both development presets (position 9 in "hoch", 13 in "quer").
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteAfaLBLfdAfaPlusSAfaPlusAusserplAfaPlusAhkAbzug = new TabellenSpaltenTypen( "LB: lfd. AfA + S-AfA + Außerpl.AfA + AHK Abzug", "ALLASAAA", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        /// <summary>
        /// ALSAAA, booked S-AfA plus AHK deduction, is position 6 of both asset lists under the
        /// header "S-AfA kum.".
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteAfaLBSAfaGebPlusAhkAbzug = new TabellenSpaltenTypen( "LB: S-AfA gebucht + AHK Abzugsbetrag", "ALSAAA", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        public static readonly TabellenSpaltenTypen SpalteAfaLBLfdAfaPlusAusserplAfa = new TabellenSpaltenTypen( "LB: lfd. AfA + Außerpl.AfA", "ALLAAA", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        /// <summary>
        /// The income-tax share appears twice: the percent (ESTAP) uses SpaltenSummen.None and the
        /// amount (ESTAB) uses Sum. GetSpaltenTypen adds the amount first.
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteEstAnteilProzent = new TabellenSpaltenTypen( "LB: ESt. Anteil Prozent", "ESTAP", SpaltenDarstellung.None, true, SpaltenSummen.None );
        public static readonly TabellenSpaltenTypen SpalteEstAnteilBetrag = new TabellenSpaltenTypen( "LB: ESt. Anteil Betrag", "ESTAB", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        public static readonly TabellenSpaltenTypen SpalteAfaLBAufwandErloes = new TabellenSpaltenTypen( "LB: Aufwand/Erlös", "ALAUERL", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        public static readonly TabellenSpaltenTypen SpalteAfaLBAufwandErtrag = new TabellenSpaltenTypen( "LB: Aufwand/Ertrag", "ALAUERT", SpaltenDarstellung.None, true, SpaltenSummen.Sum );
        public static readonly TabellenSpaltenTypen SpalteAfaLBAufwandErtragDatum = new TabellenSpaltenTypen( "LB: Datum Aufwand/Ertrag", "ALDATAUERT", SpaltenDarstellung.None, true, SpaltenSummen.None );
        public static readonly TabellenSpaltenTypen SpalteAfaLBAfaAAfa = new TabellenSpaltenTypen("LB: lfd. AfA + A-AfA", "ALAAFA", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
        public static readonly TabellenSpaltenTypen SpalteSAfaLfdPlusAhkAbzug = new TabellenSpaltenTypen("LB: S-AfA lfd. + AHK Abzugsbetrag", "ALSALAA", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
        /// <summary>
        /// From here to the end of the region, the types are still built as
        /// SpaltenDefinitionWertZeitraum. They are absent from the skip chain in
        /// GetAllowedToCreateSpalten, so they are dropped there once ExistsSpaltenTyp reports them.
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteGrundAhkAbzug = new TabellenSpaltenTypen("LB: Grund AHK-Abzug", "GAHKABZUG", SpaltenDarstellung.None, false, SpaltenSummen.Sum);
        public static readonly TabellenSpaltenTypen SpalteAHKSummeGeminderteAHK = new TabellenSpaltenTypen("LB: geminderte AHK", "SGEMAHK", SpaltenDarstellung.None, false, SpaltenSummen.Sum);
        public static readonly TabellenSpaltenTypen SpalteAHKGeminderteAHK = new TabellenSpaltenTypen("LB: geminderte AHK aus Übertrag", "GEMAHKUWG", SpaltenDarstellung.None, false, SpaltenSummen.Sum);
        public static readonly TabellenSpaltenTypen SpalteSummeAHKAbzugsbetraege = new TabellenSpaltenTypen("LB: Summe der Abzugsbeträge eines Wirtschaftsgutes", "SAHKABZUGWG", SpaltenDarstellung.None, false, SpaltenSummen.Sum);
        public static readonly TabellenSpaltenTypen SpalteSummeSAfaPlusAHKAbzugsbetraege = new TabellenSpaltenTypen("LB: Summe der S-AfA gebucht + Abzugsbeträge eines Wirtschaftsgutes", "SSAFAAHKABZUGWG", SpaltenDarstellung.None, false, SpaltenSummen.Sum);
        /// <summary>
        /// Declared in the Lagerbuch region but with a display name without the "LB:" prefix and a
        /// code outside the AL pattern. CreateSpaltenObject still treats it like the other
        /// Lagerbuch types.
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteAbgangRbwUmbuchung = new TabellenSpaltenTypen("Abgang RBW + neg. Umbuchungen", "WGABGRBWNU", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
        public static readonly TabellenSpaltenTypen SpalteKumAfaUmbuchung = new TabellenSpaltenTypen("LB: Kum. AfA Umbuchungen", "ALKUMAFAUMB", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
        /// <summary>
        /// The two "Listen Wirtschaftsgüter" columns are the last declared types; they are added
        /// just before SpalteText in GetSpaltenTypen and get the last explicit branches in
        /// CreateSpaltenObject.
        /// </summary>
        public static readonly TabellenSpaltenTypen SpalteAHKHistListeAktWg = new TabellenSpaltenTypen("LB: AHK Hist. + Zugänge - AHK-Minderungen(Listen Wirtschaftsgüter)", "AHKHISTAKTWG", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
        public static readonly TabellenSpaltenTypen SpalteAfaKumListeAktWg = new TabellenSpaltenTypen("LB: AfA kum. + AfA-Abgänge WJ (Listen Wirtschaftsgüter)", "ALBKUMAFAABGAFA", SpaltenDarstellung.None, true, SpaltenSummen.Sum);
        
        #endregion
        /// <summary>
        /// An iterator, so the presets are built only as the caller enumerates, and each
        /// enumeration creates fresh DefaultDefinition objects. Each yields a title and a
        /// pipe-separated layout string. The string opens with the number format, then "index=code"
        /// pairs that fix column order, followed by further index-keyed sections and the header
        /// texts.
        /// </summary>
        public override IEnumerable<DefaultDefinition> GetDefaultDefinitions()
        {
            // "#,##0.00" is a .NET custom numeric format: group separators and two decimals, e.g.
            // 1234.5 shows as 1,234.50 under an English culture. The eleven columns run from
            // account data (AKTO, AKTOB, NR, BEZ) to book value at the start, additions,
            // disposals, reclassifications, depreciation and closing ALRBW.
            yield return new DefaultDefinition( "Enwicklung des Anlagevermögens (hoch)", "#,##0.00|0=AKTO;1=AKTOB;2=NR;3=BEZ;4=ALAH;5=ALBWB;6=ALZZ;7=ALABR;8=ALUMB;9=ALLASAAA;10=ALRBW|||511|0=14;1=42;2=8;3=42;4=19;5=19;6=18;7=18;8=18;9=19;10=19|0=WG-Nr./!r!n Konto!r!n;1=Bezeichnung!r!n!r!n;2=WG-Nr.;3=Bezeichnung;4=AK/HK!r!n!r!nEUR;5=Buchwert!r!n#19(0, '''', JA)#!r!nEUR;6=Zugänge!r!n#20(0, !'yyyy!')#!r!nEUR;7=Abgang !r!n#20(0, !'yyyy!')#!r!nEUR;8=Umbuchungen!r!n#20(0, !'yyyy!')#!r!nEUR;9=Abschreibung!r!n#20(0, !'yyyy!')#!r!nEUR;10=Buchwert!r!n#21#!r!nEUR||43,43|0=2;1=3;-1=-1;-1=-1|1=1;3=1");
            // Same asset development as above, but spread over sixteen columns. It inserts AM,
            // AART, APROZ and AAN after the descriptions and shows additions (ALZU) and write-ups
            // (ALAZUW) separately, where the "hoch" variant uses the combined ALZZ.
            yield return new DefaultDefinition( "Entwicklung des Anlagevermögens (quer)", "#,##0.00|0=AKTO;1=AKTOB;2=NR;3=BEZ;4=AM;5=AART;6=APROZ;7=AAN;8=ALAH;9=ALBWB;10=ALZU;11=ALABR;12=ALUMB;13=ALLASAAA;14=ALAZUW;15=ALRBW|||503|0=17;1=60;3=56;4=6;5=7;6=9;7=14;8=21;9=22;10=19;11=19;12=21;13=20;14=20;15=22|0=WG-Nr./!r!n Konto!r!n;1=Bezeichnung WG!r!nBezeichnung Konto;2=WG-Nr.!r!n;3=Bezeichnung!r!n;4=ND!r!nMte.!r!n;5=AfA-!r!n Art!r!n;6=AfA!r!n %!r!n;7=Datum !r!nAK/HK!r!n;8=AK/HK!r!n!r!nEUR;9=Buchwert!r!n#19(0, '''', JA)#!r!nEUR;10=Zugänge!r!n#20(0, !'yyyy!')#!r!nEUR;11=Abgänge !r!n#20(0, !'yyyy!')#!r!nEUR;12=Umbuchungen!r!n#20(0, !'yyyy!')#!r!nEUR;13=Abschreibung!r!n#20(0, !'yyyy!')#!r!nEUR;14=Zuschreibung!r!n#20(0, !'yyyy!')#!r!nEUR;15=Buchwert!r!n#21#!r!nEUR||27,28|0=2;1=3;-1=-1;-1=-1|1=1;3=1" );
            // The section after the column list, "11=1;12=2;13=3;14=4;15=4", pairs positions 11 to
            // 15 with the values that reappear in their headers as #20(1)# to #20(4)#. Example:
            // position 12 holds ALLASA with value 2 and header #20(2)#, while position 15 repeats
            // ALRBW with value 4.
            yield return new DefaultDefinition("Vorschau der Abschreibung", "#,##0.00|0=AKTO;1=AKTOB;2=NR;3=BEZ;4=AM;5=AART;6=APROZ;7=AAN;8=ALA;9=ALKASA;10=ALRBW;11=ALLASA;12=ALLASA;13=ALLASA;14=ALLASA;15=ALRBW|11=1;12=2;13=3;14=4;15=4||511|0=15;1=54;3=56;4=7;5=7;6=11;8=23;9=21;10=22;11=19;12=19;13=19;14=19;15=22|0=WG-Nr./!r!n Konto;1=Bezeichnung;2=WG-Nr.;3=Bezeichnung;4=ND!r!nMte.;5=AfA-!r!n Art;6=AfA!r!n %;7=Datum !r!nAK/HK;8=AHK!r!n!r!n;9=AfA/SAfA kum.!r!n#20#;10=RBW!r!n#20#!r!n;11=AfA!r!n#20(1)#!r!n;12=AfA!r!n#20(2)#!r!n;13=AfA!r!n#20(3)#!r!n;14=AfA!r!n#20(4)#!r!n;15=RBW!r!n#20(4)#!r!n|9=1|26,26|0=2;1=3;-1=-1;-1=-1|");
            // Seven IAB columns without account data: number, description, function, planned AHK,
            // year, percent and deduction amount.
            yield return new DefaultDefinition("IAB - Bildung aktuelles WJ", "#,##0.00|0=NR;1=BEZ;2=AIF;3=AIVAHK;4=AIJ;5=AIP;6=AIA|||271|0=12;1=48;2=38;3=29;4=16;5=14;6=28|0=WG-Nr.;1=Bezeichnung WG;2=Funktion;3=geplante AK/HK;4=gebildet für WJ;5=max.40% d. gepl.AK/HK|||");
            // "quer" and "hoch" on the next line share the column list and the "6=1" entry for ALA
            // at position 6. They differ in the later numeric sections and in the number of
            // trailing empty sections.
            yield return new DefaultDefinition("IAB - Hinzurechnung - Rückgängigmachung (quer)", "#,##0.00|0=NR;1=BEZ;2=AIVAHK;3=AIJ;4=AIA;5=AAN;6=ALA;7=AIHIB;8=AIGAHKAktZr;9=AIBRG;10=AIJRG|6=1||271|0=11;1=54;2=26;3=12;4=26;5=17;6=26;7=23;8=27;9=27;10=26|0=WG-Nr.;1=Bezeichnung;2=geplante AK / HK;3=gebildet für WJ;4=Abzugsbetrag||28,29|");
            yield return new DefaultDefinition("IAB - Hinzurechnung - Rückgängigmachung (hoch)", "#,##0.00|0=NR;1=BEZ;2=AIVAHK;3=AIJ;4=AIA;5=AAN;6=ALA;7=AIHIB;8=AIGAHKAktZr;9=AIBRG;10=AIJRG|6=1||271|0=13;1=32;2=19;3=10;4=15;5=13;6=19;7=15;8=20;9=16;10=14|0=WG-Nr.;1=Bezeichnung;2=geplante AK / HK;3=gebildet für WJ;4=Abzugsbetrag||28,29||");
            // Same column codes and order as "IAB - Bildung aktuelles WJ", with different header
            // texts and numeric values.
            yield return new DefaultDefinition("IAB - alle geplante Investitionen", "#,##0.00|0=NR;1=BEZ;2=AIF;3=AIVAHK;4=AIJ;5=AIP;6=AIA|||271|0=13;1=48;2=43;3=26;4=15;5=15;6=23|0=WG-Nr.;1=Bezeichnung Wirtschaftsgut;2=Funktion;3=geplante AK / HK;4=gebildet für WJ;5=in % (max. 40% der gepl. AHK);6=Abzugsbetrag|||");
            // Differs from the plain list on the next line only by ALABR at position 7, which
            // shifts RBW to position 8. Both end with the section "2=1", which refers to the
            // description column at index 2.
            yield return new DefaultDefinition("Liste der Wirtschaftsgüter mit Abgang", "#,##0.00|0=AKTO;1=NR;2=BEZ;3=AAN;4=ALAHZU;5=ALAKUM;6=ALSAAA;7=ALABR;8=ALRBW|||63|0=15;1=15;2=35;3=16;4=20;5=20;6=20;7=22;8=22|0=Konto;1=WG-Nr.;2=Bezeichnung;3=Zugangsdatum;4=AHK;5=AfA kum.;6=S-AfA kum.;7=Abgang RBW;8=RBW||||2=1");
            yield return new DefaultDefinition("Liste der Wirtschaftsgüter", "#,##0.00|0=AKTO;1=NR;2=BEZ;3=AAN;4=ALAHZU;5=ALAKUM;6=ALSAAA;7=ALRBW|||63|0=15;1=15;2=40;3=17;4=26;5=24;6=24;7=24|0=Konto;1=WG-Nr.;2=Bezeichnung;3=Zugangsdatum;4=AHK;5=AfA kum.;6=S-AfA kum.;7=RBW||||2=1");
            // Mixes master data (AM, AGGS, AGG), the IAB column AIGAHKAktZr and Lagerbuch values
            // in one preset, and places the TEXT code at positions 6 and 10. TEXT, NR and BEZ are
            // codes not declared in this class.
            yield return new DefaultDefinition("Steuerliches Verzeichnis § 5 Abs. 1 EStG", "#,##0.00|0=NR;1=AM;2=BEZ;3=AAN;4=ALAHZU;5=AIGAHKAktZr;6=TEXT;7=AGGS;8=ALSAG;9=ALSAL;10=TEXT;11=AGG;12=ALALFD;13=ALAKUM;14=ALRBW|||271|0=14;1=7;2=40;3=20;4=25;5=26;6=2;7=18;8=22;9=22;10=2;11=17;12=19;13=22;14=23|0=WG-Nr.;1=ND;2=Bezeichnung des!r!nWirtschaftsgutes;3=Datum der!r!nAnschaffung!r!nHerstellung;4=Anschaffungs-/!r!nHerstellungskosten;9=S-AfA !r!nlfd. Jahr;12=AfA!r!nlfd. Jahr;13=kumulierte AfA!r!ninkl. lfd. Jahr;14=Buchwert des WG!r!nzum Ende des WJ||||");
        }

        /// <summary>
        /// Builds a new list on every call, so callers may change the result without touching any
        /// shared state. GetAllowedToCreateSpalten depends on this, because it removes entries from
        /// the list it receives.
        /// </summary>
        public override List<TabellenSpaltenTypen> GetSpaltenTypen()
        {
            // Order of the Add calls below: base number and description, AfA master data,
            // Förderer, IAB, Lagerbuch, and SpalteText last.
            List<TabellenSpaltenTypen> cols = new List<TabellenSpaltenTypen>();

            // SpalteNummer and SpalteBezeichnung come from TabellenSpaltenTypen itself.
            // CreateSpaltenObject has no branch for them, so base.CreateSpaltenObject builds them.
            cols.Add( TabellenSpaltenTypen.SpalteNummer );
            cols.Add( TabellenSpaltenTypen.SpalteBezeichnung );
            cols.Add( SpalteAfaKonto );
            cols.Add( SpalteAfaKontoBezeichnung );
            cols.Add( SpalteAfaAnschaffungsdatum );
            cols.Add( SpalteAfaArt );
            cols.Add( SpalteAfaErstesjahr );
            cols.Add( SpalteAfaMonate );
            cols.Add( SpalteAfaAbschreibungsbeginn );
            cols.Add( SpalteAfaErinnerungswert );
            cols.Add( SpalteAfaSAfAArt );
            cols.Add( SpalteAfaAfaProz );
            cols.Add( SpalteAfaGesetzlicheGrundlage );
            cols.Add( SpalteAfaGesetzlicheGrundlageSAfA );
            cols.Add( SpalteFoerdererBezeichnung );
            cols.Add( SpalteFoerdererBetrag );
            cols.Add( SpalteFoerdererBetragProzent );
            // Veräußerungssperre is added before Bemerkung, the reverse of their declaration
            // order.
            cols.Add( SpalteFoerdererVeraeusserungSperre );
            cols.Add( SpalteFoerdererBemerkung );
            // The IAB block starts with planned AHK. Number and description (SpalteAfaIABNummer,
            // SpalteAfaIABBezeichung) are added further down, after the Rückgängigmachung columns.
            cols.Add( SpalteAfaIABVoraussichtlichAHK );
            cols.Add( SpalteAfaIABGebildetFuerJahr );
            cols.Add( SpalteAfaIABProzent );
            cols.Add( SpalteAfaIABAbzugsbetrag );
            cols.Add( SpalteAfaIABFunktion );
            cols.Add( SpalteAfaIABHinzurechnungsbetrag );
            cols.Add( SpalteAfaIABAbzugsbetragWj );
            cols.Add( SpalteAfaIABAhkAufstockungsbetragWj );
            cols.Add( SpalteAfaIABAufstockungsprozentWj );
            cols.Add( SpalteAfaIABAufstockungsDatum );
            cols.Add( SpalteAfaIABGeminderteAHKAktuellerZeitraum );
            cols.Add( SpalteAfaIABGeminderteAHKGesamt );
            cols.Add( SpalteAfaIABBetragRueckgaengigmachung );
            cols.Add( SpalteAfaIABJahrRueckgaengigmachung );
            cols.Add( SpalteAfaIABAbzugsbetragImJahrDerBildung );
            cols.Add( SpalteAfaIABProzentImJahrDerBildung );
            // For each following year the order is AHK increase, percent, then deduction amount,
            // while the declarations list the deduction columns first.
            cols.Add( SpalteAfaIABAufstockungAhkFolgejahr1 );
            cols.Add( SpalteAfaIABAufstockungProzentFolgejahr1 );
            cols.Add( SpalteAfaAbzugsbetragAufstockungFolgejahr1 );
            cols.Add( SpalteAfaIABAufstockungAhkFolgejahr2 );
            cols.Add( SpalteAfaIABAufstockungProzentFolgejahr2 );
            cols.Add( SpalteAfaAbzugsbetragAufstockungFolgejahr2 );
            cols.Add( SpalteAfaIABSummeAhk );
            cols.Add( SpalteAfaIABRgmImJahrDerBildung );
            cols.Add( SpalteAfaIABRgmAufstFolgejahr1 );  
            cols.Add( SpalteAfaIABRgmAufstFolgejahr2 );
            cols.Add( SpalteAfaIABRealRgmImJahrDerBildung );
            cols.Add( SpalteAfaIABRealRgmAufstFolgejahr1 );
            cols.Add( SpalteAfaIABRealRgmAufstFolgejahr2 );
            // The IAB number and description close the IAB block here, although they are declared
            // at its top.
            cols.Add( SpalteAfaIABNummer );
            cols.Add( SpalteAfaIABBezeichung );
            // From here to SpalteSAfaLfdPlusAhkAbzug, the types match the continue branches in
            // GetAllowedToCreateSpalten, which keep them in the result even when already present.
            cols.Add( SpalteAfaLBAHKHist );
            cols.Add( SpalteAfaLBAHK );
            cols.Add( SpalteAfaLBAHKAbzug );
            cols.Add( SpalteAfaLBBwBeginn );
            cols.Add( SpalteAfaLBZugang );
            cols.Add( SpalteAfaLBAbgang );
            cols.Add( SpalteAfaLBAbgangRBW );
            cols.Add( SpalteAfaLBAfaLfd );
            cols.Add( SpalteAfaLBAfaKum );
            cols.Add( SpalteAfaLBZuschWj );
            cols.Add( SpalteAfaLBRBW );
            cols.Add( SpalteAfaLBRestND );
            cols.Add( SpalteAfaLBSAfaVol );
            cols.Add( SpalteAfaLBSAfaGeb );
            cols.Add( SpalteAfaLBSAfaLfd );
            cols.Add( SpalteAfaLBSAfaKum );
            cols.Add( SpalteAfaLBSAfaRest );
            cols.Add( SpalteAfaLBSAfaEnde );
            cols.Add( SpalteAfaLBUmb );
            cols.Add( SpalteAfaLBLfdAfASAfA );
            cols.Add( SpalteAfaLBKumAfASAfA );
            cols.Add( SpalteAfaLBZugaengeZuschreibung );
            cols.Add( SpalteAfaLBAHKHistZugang );
            cols.Add( SpalteAfaLBAHKZugangUmbuchung );
            cols.Add( SpalteAfaLBAusserPlanAfA );
            cols.Add( SpalteAfaLBAfaKumMinusAfaAbgaengeWj );
            cols.Add( SpalteAfaLBLfdAfaPlusSAfaPlusAusserplAfaPlusAhkAbzug );
            cols.Add( SpalteAfaLBSAfaGebPlusAhkAbzug );
            cols.Add( SpalteAfaLBLfdAfaPlusAusserplAfa );
            // The ESt amount is added before the percent, opposite to the declaration order.
            cols.Add( SpalteEstAnteilBetrag );
            cols.Add( SpalteEstAnteilProzent );
            cols.Add( SpalteAfaLBAufwandErloes );
            cols.Add( SpalteAfaLBAufwandErtrag );
            cols.Add( SpalteAfaLBAufwandErtragDatum );
            cols.Add( SpalteAfaLBAfaAAfa );
            cols.Add( SpalteSAfaLfdPlusAhkAbzug );
            // The types from here up to SpalteAfaKumListeAktWg are Lagerbuch types that are not
            // exempt from the existence filter.
            cols.Add( SpalteGrundAhkAbzug );
            cols.Add( SpalteAHKSummeGeminderteAHK );
            cols.Add( SpalteAHKGeminderteAHK );
            cols.Add( SpalteSummeAHKAbzugsbetraege );
            cols.Add( SpalteSummeSAfaPlusAHKAbzugsbetraege );  
            cols.Add( SpalteAbgangRbwUmbuchung );
            cols.Add( SpalteKumAfaUmbuchung );
            cols.Add(SpalteAHKHistListeAktWg);
            cols.Add(SpalteAfaKumListeAktWg);
            // SpalteText comes from the base type. It is the first type skipped in
            // GetAllowedToCreateSpalten, so a table can offer it repeatedly; the § 5 preset uses
            // TEXT twice.
            cols.Add( TabellenSpaltenTypen.SpalteText );
            return cols;
        }

        /// <summary>
        /// TabellenSpaltenTypen die erstellt werden dürfen!
        /// </summary>
        /// <returns></returns>
        public override List<TabellenSpaltenTypen> GetAllowedToCreateSpalten()
        {
            // A private copy that this method shrinks and returns. Because GetSpaltenTypen builds
            // a new list each time, removals here do not affect other callers.
            List<TabellenSpaltenTypen> cols = GetSpaltenTypen();

            // The loop runs over a second, separate list from GetSpaltenTypen. Removing from a
            // List<T> that a foreach is enumerating throws InvalidOperationException, so iterating
            // one list while removing from the other avoids that.
            foreach (TabellenSpaltenTypen t in GetSpaltenTypen())
            {
                // Types matched in this chain bypass the existence check below and stay in the
                // result. They are SpalteText and the Lagerbuch types declared from
                // SpalteAfaLBAHKHist through SpalteSAfaLfdPlusAhkAbzug. The comparisons use ==
                // against the static instances, so a type constructed anywhere else would not
                // match these branches.
                if (t == TabellenSpaltenTypen.SpalteText)
                    continue;
                else if (t == SpalteAfaLBAHKHist)
                    continue;
                else if (t == SpalteAfaLBAHK)
                    continue;
                else if (t == SpalteAfaLBAHKAbzug)
                    continue;
                else if (t == SpalteAfaLBBwBeginn)
                    continue;
                else if (t == SpalteAfaLBZugang)
                    continue;
                else if (t == SpalteAfaLBAbgang)
                    continue;
                else if (t == SpalteAfaLBAbgangRBW)
                    continue;
                else if (t == SpalteAfaLBAfaLfd)
                    continue;
                else if (t == SpalteAfaLBAfaKum)
                    continue;
                else if (t == SpalteAfaLBZuschWj)
                    continue;
                else if (t == SpalteAfaLBRBW)
                    continue;
                else if (t == SpalteAfaLBRestND)
                    continue;
                else if (t == SpalteAfaLBSAfaVol)
                    continue;
                else if (t == SpalteAfaLBSAfaGeb)
                    continue;
                else if (t == SpalteAfaLBSAfaLfd)
                    continue;
                else if (t == SpalteAfaLBSAfaKum)
                    continue;
                else if (t == SpalteAfaLBSAfaRest)
                    continue;
                else if (t == SpalteAfaLBSAfaEnde)
                    continue;
                else if (t == SpalteAfaLBUmb)
                    continue;
                else if (t == SpalteAfaLBLfdAfASAfA)
                    continue;
                else if (t == SpalteAfaLBKumAfASAfA)
                    continue;
                else if (t == SpalteAfaLBZugaengeZuschreibung)
                    continue;
                else if (t == SpalteAfaLBAHKHistZugang)
                    continue;
                else if (t == SpalteAfaLBAHKZugangUmbuchung)
                    continue;
                else if (t == SpalteAfaLBAusserPlanAfA)
                    continue;
                else if (t == SpalteAfaLBAfaKumMinusAfaAbgaengeWj)
                    continue;
                else if (t == SpalteAfaLBLfdAfaPlusSAfaPlusAusserplAfaPlusAhkAbzug)
                    continue;
                else if (t == SpalteAfaLBSAfaGebPlusAhkAbzug)
                    continue;
                else if (t == SpalteAfaLBLfdAfaPlusAusserplAfa)
                    continue;
                else if (t == SpalteEstAnteilProzent)
                    continue;
                else if (t == SpalteEstAnteilBetrag)
                    continue;
                else if (t == SpalteAfaLBAufwandErloes)
                    continue;
                else if (t == SpalteAfaLBAufwandErtrag)
                    continue;
                else if (t == SpalteAfaLBAufwandErtragDatum)
                    continue;
                else if (t == SpalteAfaLBAfaAAfa)
                    continue;
                else if (t == SpalteSAfaLfdPlusAhkAbzug)
                    continue;

                // Every type not skipped above is removed as soon as ExistsSpaltenTyp(t) is true.
                // Example: a table holding AKTO, ALRBW and SGEMAHK loses AKTO and SGEMAHK from the
                // result but keeps ALRBW, since ALRBW is in the skip chain and SGEMAHK is not.
                if (ExistsSpaltenTyp(t))
                    cols.Remove(t);
            }

            // If ExistsSpaltenTyp is false for every type, the result holds the same types in the
            // same order as GetSpaltenTypen.
            return cols;
        }

        /// <summary>
        /// Chooses the definition class by comparing typ with each static instance in turn. The
        /// first match returns, and anything not listed falls through to base.CreateSpaltenObject,
        /// including SpalteNummer, SpalteBezeichnung and SpalteText. A new type declared here needs
        /// its own branch, or the base decides how to build it.
        /// </summary>
        public override SpaltenDefinition CreateSpaltenObject( TabellenSpaltenTypen typ )
        {
            // Only the account number and account description get a plain SpaltenDefinition. The
            // AfA master data, Förderer and IAB types get SpaltenDefinitionWertEinfach, and every
            // Lagerbuch-region type, from SpalteAfaLBAHKHist down to SpalteAfaKumListeAktWg, gets
            // SpaltenDefinitionWertZeitraum. Each constructor receives this table and the type.
            if ( typ == SpalteAfaKonto )
                return new SpaltenDefinition(this, typ);
            else if ( typ == SpalteAfaKontoBezeichnung )
                return new SpaltenDefinition(this, typ);
            else if ( typ == SpalteAfaAnschaffungsdatum )
                return new SpaltenDefinitionWertEinfach(this, typ);
            else if ( typ == SpalteAfaArt )
                return new SpaltenDefinitionWertEinfach(this, typ);
            else if ( typ == SpalteAfaErstesjahr )
                return new SpaltenDefinitionWertEinfach(this, typ);
            else if ( typ == SpalteAfaMonate )
                return new SpaltenDefinitionWertEinfach(this, typ);
            else if ( typ == SpalteAfaAbschreibungsbeginn )
                return new SpaltenDefinitionWertEinfach(this, typ);
            else if ( typ == SpalteAfaErinnerungswert )
                return new SpaltenDefinitionWertEinfach(this, typ);
            else if ( typ == SpalteAfaSAfAArt )
                return new SpaltenDefinitionWertEinfach(this, typ);
            else if ( typ == SpalteAfaAfaProz )
                return new SpaltenDefinitionWertEinfach(this, typ);
            else if ( typ == SpalteAfaGesetzlicheGrundlage )
                return new SpaltenDefinitionWertEinfach(this, typ);
            else if ( typ == SpalteAfaGesetzlicheGrundlageSAfA )
                return new SpaltenDefinitionWertEinfach(this, typ);
            else if ( typ == SpalteFoerdererBezeichnung)
                return new SpaltenDefinitionWertEinfach(this, typ);
            else if ( typ == SpalteFoerdererBetrag)
                return new SpaltenDefinitionWertEinfach(this, typ);
            else if ( typ == SpalteFoerdererBetragProzent)
                return new SpaltenDefinitionWertEinfach(this, typ);
            else if ( typ == SpalteFoerdererVeraeusserungSperre)
                return new SpaltenDefinitionWertEinfach(this, typ);
            else if ( typ == SpalteFoerdererBemerkung)
                return new SpaltenDefinitionWertEinfach(this, typ);
            else if ( typ == SpalteAfaIABVoraussichtlichAHK )
                return new SpaltenDefinitionWertEinfach(this, typ);
            else if ( typ == SpalteAfaIABGebildetFuerJahr )
                return new SpaltenDefinitionWertEinfach(this, typ);
            else if ( typ == SpalteAfaIABProzent )
                return new SpaltenDefinitionWertEinfach(this, typ);
            else if ( typ == SpalteAfaIABAbzugsbetrag )
                return new SpaltenDefinitionWertEinfach(this, typ);
            else if ( typ == SpalteAfaIABFunktion )
                return new SpaltenDefinitionWertEinfach(this, typ);
            else if ( typ == SpalteAfaIABHinzurechnungsbetrag )
                return new SpaltenDefinitionWertEinfach(this, typ);
            else if ( typ == SpalteAfaIABAbzugsbetragWj )
                return new SpaltenDefinitionWertEinfach(this, typ);
            else if ( typ == SpalteAfaIABAhkAufstockungsbetragWj )
                return new SpaltenDefinitionWertEinfach(this, typ);
            else if ( typ == SpalteAfaIABAufstockungsprozentWj )
                return new SpaltenDefinitionWertEinfach(this, typ);
            else if ( typ == SpalteAfaIABAufstockungsDatum )
                return new SpaltenDefinitionWertEinfach(this, typ);
            else if ( typ == SpalteAfaIABGeminderteAHKAktuellerZeitraum )
                return new SpaltenDefinitionWertEinfach(this, typ);
            else if ( typ == SpalteAfaIABGeminderteAHKGesamt )
                return new SpaltenDefinitionWertEinfach(this, typ);
            else if ( typ == SpalteAfaIABBetragRueckgaengigmachung )
                return new SpaltenDefinitionWertEinfach(this, typ);
            else if ( typ == SpalteAfaIABJahrRueckgaengigmachung )
                return new SpaltenDefinitionWertEinfach(this, typ);
            else if ( typ == SpalteAfaIABAbzugsbetragImJahrDerBildung )
                return new SpaltenDefinitionWertEinfach(this, typ);
            else if ( typ == SpalteAfaIABProzentImJahrDerBildung )
                return new SpaltenDefinitionWertEinfach(this, typ);
            else if ( typ == SpalteAfaIABAufstockungAhkFolgejahr1 )
                return new SpaltenDefinitionWertEinfach(this, typ);
            else if ( typ == SpalteAfaIABAufstockungProzentFolgejahr1 )
                return new SpaltenDefinitionWertEinfach(this, typ);
            else if ( typ == SpalteAfaAbzugsbetragAufstockungFolgejahr1 )
                return new SpaltenDefinitionWertEinfach(this, typ);
            else if ( typ == SpalteAfaIABAufstockungAhkFolgejahr2 )
                return new SpaltenDefinitionWertEinfach(this, typ);
            else if ( typ == SpalteAfaIABAufstockungProzentFolgejahr2 )
                return new SpaltenDefinitionWertEinfach(this, typ);
            else if ( typ == SpalteAfaAbzugsbetragAufstockungFolgejahr2 )
                return new SpaltenDefinitionWertEinfach(this, typ);
            else if ( typ == SpalteAfaIABRealRgmImJahrDerBildung )
                return new SpaltenDefinitionWertEinfach(this, typ);
            else if ( typ == SpalteAfaIABRealRgmAufstFolgejahr1 )
                return new SpaltenDefinitionWertEinfach(this, typ);
            else if ( typ == SpalteAfaIABRealRgmAufstFolgejahr2 )
                return new SpaltenDefinitionWertEinfach(this, typ);
            else if ( typ == SpalteAfaIABSummeAhk )
                return new SpaltenDefinitionWertEinfach(this, typ);
            else if ( typ == SpalteAfaIABRgmImJahrDerBildung )
                return new SpaltenDefinitionWertEinfach(this, typ);
            else if ( typ == SpalteAfaIABRgmAufstFolgejahr1 )
                return new SpaltenDefinitionWertEinfach(this, typ);
            else if ( typ == SpalteAfaIABRgmAufstFolgejahr2 )
                return new SpaltenDefinitionWertEinfach(this, typ);
            else if ( typ == SpalteAfaIABNummer )
                return new SpaltenDefinitionWertEinfach(this, typ);
            else if ( typ == SpalteAfaIABBezeichung )
                return new SpaltenDefinitionWertEinfach(this, typ);
            else if ( typ == SpalteAfaLBAHKHist )
                return new SpaltenDefinitionWertZeitraum( this, typ );
            else if ( typ == SpalteAfaLBAHK )
                return new SpaltenDefinitionWertZeitraum( this, typ );
            else if ( typ == SpalteAfaLBAHKAbzug )
                return new SpaltenDefinitionWertZeitraum( this, typ );
            else if ( typ == SpalteAfaLBBwBeginn )
                return new SpaltenDefinitionWertZeitraum( this, typ );
            else if ( typ == SpalteAfaLBZugang )
                return new SpaltenDefinitionWertZeitraum( this, typ );
            else if ( typ == SpalteAfaLBAbgang )
                return new SpaltenDefinitionWertZeitraum( this, typ );
            else if ( typ == SpalteAfaLBAbgangRBW )
                return new SpaltenDefinitionWertZeitraum( this, typ );
            else if ( typ == SpalteAfaLBAfaLfd )
                return new SpaltenDefinitionWertZeitraum( this, typ );
            else if ( typ == SpalteAfaLBAfaKum )
                return new SpaltenDefinitionWertZeitraum( this, typ );
            else if ( typ == SpalteAfaLBZuschWj )
                return new SpaltenDefinitionWertZeitraum( this, typ );
            else if ( typ == SpalteAfaLBRBW )
                return new SpaltenDefinitionWertZeitraum( this, typ );
            else if ( typ == SpalteAfaLBRestND )
                return new SpaltenDefinitionWertZeitraum( this, typ );
            else if ( typ == SpalteAfaLBSAfaVol )
                return new SpaltenDefinitionWertZeitraum( this, typ );
            else if ( typ == SpalteAfaLBSAfaGeb )
                return new SpaltenDefinitionWertZeitraum( this, typ );
            else if ( typ == SpalteAfaLBSAfaLfd )
                return new SpaltenDefinitionWertZeitraum( this, typ );
            else if ( typ == SpalteAfaLBSAfaKum )
                return new SpaltenDefinitionWertZeitraum( this, typ );
            else if ( typ == SpalteAfaLBSAfaRest )
                return new SpaltenDefinitionWertZeitraum( this, typ );
            else if ( typ == SpalteAfaLBSAfaEnde )
                return new SpaltenDefinitionWertZeitraum( this, typ );
            else if ( typ == SpalteAfaLBUmb )
                return new SpaltenDefinitionWertZeitraum( this, typ );
            else if ( typ == SpalteAfaLBLfdAfASAfA )
                return new SpaltenDefinitionWertZeitraum( this, typ );
            else if ( typ == SpalteAfaLBKumAfASAfA )
                return new SpaltenDefinitionWertZeitraum( this, typ );
            else if ( typ == SpalteAfaLBZugaengeZuschreibung )
                return new SpaltenDefinitionWertZeitraum( this, typ );
            else if ( typ == SpalteAfaLBAHKHistZugang )
                return new SpaltenDefinitionWertZeitraum( this, typ );
            else if ( typ == SpalteAfaLBAHKZugangUmbuchung )
                return new SpaltenDefinitionWertZeitraum( this, typ );
            else if ( typ == SpalteAfaLBAusserPlanAfA )
                return new SpaltenDefinitionWertZeitraum( this, typ );
            else if ( typ == SpalteAfaLBAfaKumMinusAfaAbgaengeWj )
                return new SpaltenDefinitionWertZeitraum( this, typ );
            else if ( typ == SpalteAfaLBLfdAfaPlusSAfaPlusAusserplAfaPlusAhkAbzug )
                return new SpaltenDefinitionWertZeitraum( this, typ );
            else if ( typ == SpalteAfaLBSAfaGebPlusAhkAbzug )
                return new SpaltenDefinitionWertZeitraum( this, typ );
            else if ( typ == SpalteAfaLBLfdAfaPlusAusserplAfa )
                return new SpaltenDefinitionWertZeitraum( this, typ );
            else if ( typ == SpalteEstAnteilProzent )
                return new SpaltenDefinitionWertZeitraum( this, typ );
            else if ( typ == SpalteEstAnteilBetrag )
                return new SpaltenDefinitionWertZeitraum( this, typ );
            else if ( typ == SpalteAfaLBAufwandErloes )
                return new SpaltenDefinitionWertZeitraum( this, typ );
            else if ( typ == SpalteAfaLBAufwandErtrag )
                return new SpaltenDefinitionWertZeitraum( this, typ );
            else if ( typ == SpalteAfaLBAufwandErtragDatum)
                return new SpaltenDefinitionWertZeitraum( this, typ );
            else if (typ == SpalteAfaLBAfaAAfa)
                return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == SpalteSAfaLfdPlusAhkAbzug)
                return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == SpalteGrundAhkAbzug)
                return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == SpalteAHKSummeGeminderteAHK)
                return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == SpalteAHKGeminderteAHK)
                return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == SpalteSummeAHKAbzugsbetraege)
                return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == SpalteSummeSAfaPlusAHKAbzugsbetraege)
                return new SpaltenDefinitionWertZeitraum(this, typ);
            else if ( typ == SpalteAbgangRbwUmbuchung )
                return new SpaltenDefinitionWertZeitraum( this, typ );
            else if ( typ == SpalteKumAfaUmbuchung )
                return new SpaltenDefinitionWertZeitraum( this, typ );
            else if (typ == SpalteAHKHistListeAktWg)
                return new SpaltenDefinitionWertZeitraum(this, typ);
            else if (typ == SpalteAfaKumListeAktWg)
                return new SpaltenDefinitionWertZeitraum(this, typ);

            else
                return base.CreateSpaltenObject( typ );
        }
    }
}
