/*
 * Holds the editable settings of a balance-sheet report block and decides which of them are
 * offered and which are forced back to defaults. Enum choices such as evaluation type, balance
 * area, compaction and asset schedule kind are kept in decimal fields behind hidden properties.
 * They are reached through enum-typed Helper properties that cast via int. Every property carries
 * RefreshProperties.All, so a change makes a property grid refresh all properties, and
 * VisibleProperties derives its list from the current values. Because VisibleProperties writes to
 * the options it hides, it both reports and normalizes state, and a call can clear options the
 * user had set.
 */
using Vallalia.Bilanz;
using Vallalia.Bilanz.Auswertung;
using Vallalia.Bilanz.Auswertung2;
using Vallalia.Beratung.UserControls;
using Vallalia.ComponentModel;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using Auswertung = Vallalia.Bilanz.Auswertung2.Auswertung;
using AnlagenspiegelArt = Vallalia.Bilanz.Auswertung2.AnlagenspiegelArt;
using AuswertungsVerdichtung = Vallalia.Bilanz.Auswertung2.AuswertungsVerdichtung;
using BilanzBereich = Vallalia.Bilanz.Auswertung2.BilanzBereich;


namespace Vallalia.Beratung.Editable
{
    /// <summary>
    /// Editable block for balance-sheet reports. The extra logic applies only when the block's
    /// Kuerzel object has type BerBilanzauswertung; otherwise the base property list is returned
    /// unchanged.
    /// </summary>
    [TypeConverter(typeof(Design.BausteinEditableConverter))]
    class BausteinEditableBerichtBilanz : BausteinEditableBase
    {
        /// <summary>
        /// Passes both arguments straight to BausteinEditableBase. All options start at their field
        /// defaults: false, 0, and enum values cast from 0.
        /// </summary>
        public BausteinEditableBerichtBilanz(Bausteintext kuerzel, string vallaliaLw)
            : base(kuerzel, vallaliaLw)
        {

        }

        /// <summary>
        /// Backing field for the import file path. The setter stores the text as given, and nothing
        /// in this class checks or expands it.
        /// </summary>
        string bilImportFile;
        [Category("Dateiimport")]
        [DisplayName("Datei")]
        [Description("Pfad zur Datei die geladen werden soll. Verwenden sie [m] um auf das Mandantenverzeichnis zuzugreifen!")]
        [RefreshProperties(RefreshProperties.All)]
        public string BilImportFile { get { return bilImportFile; } set { bilImportFile = value; } }

        /// <summary>
        /// Starts from the base list of property names. For balance evaluations it strips every NET
        /// option, re-adds only those that fit the current choices, and resets the hidden ones to
        /// false, 0 or None/Undefiniert. Decisions run top-down: first the evaluation type, then
        /// the asset schedule kind or balance area, then prior-year and column options, and last
        /// the compaction-dependent account options.
        /// </summary>
        public override List<string> VisibleProperties()
        {
            List<string> list = base.VisibleProperties();

            if (Kuerzel.Objekt.Typ == BausteinKuerzelTyp.BerBilanzauswertung)
            {
                // List.Remove returns false when a name is absent, so this pass does not fail on a
                // base list that lacks some of these names. After it, only names added below
                // remain visible.
                list.Remove("NETAnlagenSpiegelArt");
                list.Remove("NETAuswertungstyp");
                list.Remove("NETAnzahlVorjahre");
                list.Remove("NETBilanzBereich");
                list.Remove("NETDavonPosition");
                list.Remove("NETDavonPositionVorjahr");
                list.Remove("NETKontoNummerAnzeigen");
                list.Remove("NETLeerzeilenVorKonten");
                list.Remove("NETNurBewegtePositionen");
                list.Remove("NETNurEbWerte");
                list.Remove("NETVerdichtungsform");
                list.Remove("NETVorspalte");
                list.Remove("NETDifferenz");
                list.Remove("NETProzent");
                list.Remove("NETProzentZurSumme");
                list.Remove("NETProzentZurGruppe");
                list.Remove("NETVorjahreSummieren");
                list.Remove("NETKontoUndFremdbezeichnungAnzeigen");
                list.Remove("NETNurFremdbezeichnung");
                list.Remove("NETZusatzText");
                list.Remove("NETHauptspalteAnpassen");
                list.Remove("NETGruppenSummeHauptspalte");
                list.Remove("NETRemoveNewLinesInBez");
                list.Remove("NETIndentBezRight");
                list.Remove("NETIndentLeft");
                list.Remove("NETHeaderDateFullFormat");
                list.Remove("NETTKontenHeader");
                list.Remove("NETBisStichtag");

                // The enum-typed helper is shown in place of the hidden decimal NETAuswertungstyp.
                // It is offered even before an evaluation is picked.
                list.Add("NETAuswertungstypHelper");

                // Undefiniert means no evaluation has been picked. In that case the else branch
                // further down clears the evaluation-dependent options, and only the type selector
                // is added.
                if (NETAuswertungstypHelper != Auswertung.Undefiniert)
                {
                    // These display and cut-off options are added for every defined evaluation
                    // type.
                    list.Add("NETBilanzBereichHelper");
                    list.Add("NETVerdichtungsformHelper");
                    list.Add("NETRemoveNewLinesInBez");
                    list.Add("NETIndentBezRight");
                    list.Add("NETIndentLeft");
                    list.Add("NETHeaderDateFullFormat");
                    list.Add("NETBisStichtag");

                    // The asset schedule list works by schedule kind instead of balance area. The
                    // area is hidden and also cleared, so an old area value is not stored with it.
                    // The same holds for the column, prior-year and "davon" options of the other
                    // evaluations.
                    if (NETAuswertungstypHelper == Auswertung.AnlagenspiegelKontoList)
                    {
                        list.Add("NETAnlagenSpiegelArtHelper");
                        list.Remove("NETBilanzBereichHelper");
                        NETBilanzBereichHelper = BilanzBereich.None;
                        NETDifferenz = false;
                        NETProzent = false;
                        NETProzentZurSumme = false;
                        NETVorjahreSummieren = false;
                        NETHauptspalteAnpassen = false;
                        NETProzentZurGruppe = false;
                        NETDavonPositionVorjahr = false;
                        NETDavonPosition = false;
                        NETAnzahlVorjahre = 0;
                        NETVorspalte = false;

                        // Only-moved-positions and opening-balance-only are offered once a
                        // schedule kind is chosen. Until then they are forced off.
                        if (NETAnlagenSpiegelArtHelper != AnlagenspiegelArt.Undefiniert)
                        {
                            list.Add("NETNurBewegtePositionen");
                            list.Add("NETNurEbWerte");
                        }
                        else
                        {
                            NETNurBewegtePositionen = false;
                            NETNurEbWerte = false;
                        }
                    }
                    else
                    {
                        // Every evaluation other than the asset schedule list drops the schedule
                        // kind, so a value left from an earlier choice is not kept.
                        NETAnlagenSpiegelArtHelper = AnlagenspiegelArt.Undefiniert;

                        // For the detail evaluation the GuV and Summe flags are cleared from the
                        // balance area, and any other selected flags are kept. Example: an area
                        // holding GuV plus one other flag ends up holding just that other flag.
                        if (NETAuswertungstypHelper == Auswertung.DetailAuswertung)
                        {
                            NETBilanzBereichHelper &= ~BilanzBereich.GuV;
                            NETBilanzBereichHelper &= ~BilanzBereich.Summe;

                            // This swap happens before the compaction checks further down, so they
                            // see Kontoorientiert. The detail evaluation therefore never enters
                            // the LeerzeilenKontoorientiert branches below.
                            if (NETVerdichtungsformHelper == AuswertungsVerdichtung.LeerzeilenKontoorientiert)
                                NETVerdichtungsformHelper = AuswertungsVerdichtung.Kontoorientiert;

                            // The Aktiva/Passiva header option is offered for the detail
                            // evaluation alone. Other types never add it back after the removal
                            // pass.
                            list.Add("NETTKontenHeader");
                        }

                        list.Add("NETNurBewegtePositionen");
                        list.Add("NETNurEbWerte");
                        list.Add("NETAnzahlVorjahre");
                        list.Add("NETVorspalte");

                        // The posting journal gets no difference or percentage columns; every
                        // other type offers them.
                        if (NETAuswertungstypHelper != Auswertung.Buchungsjournal)
                        {
                            list.Add("NETDifferenz");
                            list.Add("NETProzent");
                            list.Add("NETProzentZurSumme");
                        }
                        else
                        {
                            NETDifferenz = false;
                            NETProzent = false;
                            NETProzentZurSumme = false;
                        }

                        // Summing prior years is offered only when three conditions all hold: a
                        // compaction other than Keine, the Vorspalte switch on, and a prior-year
                        // count above 0. Example: with Vorspalte on but 0 prior years, both
                        // VorjahreSummieren and HauptspalteAnpassen are turned off.
                        if (NETVerdichtungsformHelper != AuswertungsVerdichtung.Keine && NETVorspalte && NETAnzahlVorjahre > 0)
                        {
                            list.Add("NETVorjahreSummieren");

                            // The options form a chain: Vorspalte and prior years enable summing,
                            // and summing enables main-column adjustment.
                            if (NETVorjahreSummieren)
                            {
                                list.Add("NETHauptspalteAnpassen");
                            }
                            else
                            {
                                NETHauptspalteAnpassen = false;
                            }
                        }
                        else
                        {
                            NETVorjahreSummieren = false;
                            NETHauptspalteAnpassen = false;
                        }

                        // The group sum in the main column and the Vorspalte exclude each other.
                        // With a Vorspalte the group-sum option is hidden and forced off.
                        if (NETVorspalte)
                            NETGruppenSummeHauptspalte = false;
                        else
                            list.Add("NETGruppenSummeHauptspalte");

                        // With LeerzeilenKontoorientiert the davon options are dropped, and
                        // percent-to-group is offered only with a Vorspalte and a type other than
                        // the posting journal. With any other compaction it is the reverse: davon
                        // positions are offered and percent-to-group is off.
                        if (NETVerdichtungsformHelper == AuswertungsVerdichtung.LeerzeilenKontoorientiert)
                        {
                            NETDavonPositionVorjahr = false;
                            NETDavonPosition = false;

                            if (NETAuswertungstypHelper != Auswertung.Buchungsjournal && NETVorspalte)
                                list.Add("NETProzentZurGruppe");
                            else
                                NETProzentZurGruppe = false;
                        }
                        else
                        {
                            NETProzentZurGruppe = false;
                            list.Add("NETDavonPosition");

                            // The prior-year davon option is shown only while davon positions are
                            // on, and it is cleared otherwise.
                            if (NETDavonPosition)
                            {
                                list.Add("NETDavonPositionVorjahr");
                            }
                            else
                            {
                                NETDavonPositionVorjahr = false;
                            }
                        }
                    }

                    // The account options below apply to every defined type, the asset schedule
                    // list included, but only for LeerzeilenKontoorientiert compaction. Any other
                    // compaction switches all five off.
                    if (NETVerdichtungsformHelper == AuswertungsVerdichtung.LeerzeilenKontoorientiert)
                    {
                        list.Add("NETKontoNummerAnzeigen");
                        list.Add("NETLeerzeilenVorKonten");
                        list.Add("NETKontoUndFremdbezeichnungAnzeigen");
                        list.Add("NETNurFremdbezeichnung");
                        list.Add("NETZusatzText");

                        // KontoUndFremdbezeichnungAnzeigen and NurFremdbezeichnung exclude each
                        // other, and this check runs first. If both were true, the combined option
                        // wins: NurFremdbezeichnung is hidden and set false, so the second check
                        // finds it false and leaves the combined option visible.
                        if (NETKontoUndFremdbezeichnungAnzeigen)
                        {
                            list.Remove("NETNurFremdbezeichnung");
                            NETNurFremdbezeichnung = false;
                        }

                        if (NETNurFremdbezeichnung)
                        {
                            list.Remove("NETKontoUndFremdbezeichnungAnzeigen");
                            NETKontoUndFremdbezeichnungAnzeigen = false;
                        }
                    }
                    else
                    {
                        NETKontoNummerAnzeigen = false;
                        NETLeerzeilenVorKonten = false;
                        NETKontoUndFremdbezeichnungAnzeigen = false;
                        NETNurFremdbezeichnung = false;
                        NETZusatzText = false;
                    }
                }
                else
                {
                    // With no evaluation picked, the evaluation options are reset so none keeps a
                    // value from an earlier choice. Display options such as the indents, header
                    // date format, Bis Stichtag, T-account header and group sum in the main column
                    // are not touched here and keep their values.
                    NETDifferenz = false;
                    NETProzent = false;
                    NETProzentZurSumme = false;
                    NETVorjahreSummieren = false;
                    NETHauptspalteAnpassen = false;
                    NETProzentZurGruppe = false;
                    NETDavonPositionVorjahr = false;
                    NETDavonPosition = false;
                    NETNurFremdbezeichnung = false;
                    NETKontoUndFremdbezeichnungAnzeigen = false;
                    NETKontoNummerAnzeigen = false;
                    NETLeerzeilenVorKonten = false;
                    NETZusatzText = false;
                    NETNurBewegtePositionen = false;
                    NETNurEbWerte = false;
                    NETAnzahlVorjahre = 0;
                    NETVorspalte = false;
                    NETBilanzBereichHelper = BilanzBereich.None;
                    NETAnlagenSpiegelArtHelper = AnlagenspiegelArt.Undefiniert;
                    NETVerdichtungsformHelper = AuswertungsVerdichtung.Undefiniert;
                }
            }

            // The list is returned after the state changes above, so the names match the
            // normalized values.
            return list;
        }

        /// <summary>
        /// Raw stored value of the asset schedule kind. The decimal properties
        /// NETAnlagenSpiegelArt, NETAuswertungstyp, NETBilanzBereich and NETVerdichtungsform are
        /// hidden from the grid and hold the enum number, while the Helper properties are what the
        /// grid shows.
        /// </summary>
        decimal nETAnlagenSpiegelArt;

        [Browsable(false)]
        [RefreshProperties(RefreshProperties.All)]
        public decimal NETAnlagenSpiegelArt
        {
            get { return nETAnlagenSpiegelArt; }
            set { nETAnlagenSpiegelArt = value; }
        }

        [Category("Auswertung")]
        [DisplayName("2. Anlagenspiegel Art")]
        [Description("Definiert wie der Anlagenspiegel angezeigt wird.")]
        [Editor(typeof(Design.DescriptiveEnumUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter(typeof(DescriptiveEnumConverter))]
        [RefreshProperties(RefreshProperties.All)]
        public AnlagenspiegelArt NETAnlagenSpiegelArtHelper
        {
            // Conversion goes from decimal to int to enum: a stored 2m reads as the member with
            // value 2, and writing a member stores its number as a decimal. A fraction is
            // truncated by the int cast, and a value outside the int range makes the cast throw.
            get { return (AnlagenspiegelArt)(int)NETAnlagenSpiegelArt; }
            set { NETAnlagenSpiegelArt = (decimal)(int)value; }
        }

        decimal nETAuswertungstyp;

        [Browsable(false)]
        [RefreshProperties(RefreshProperties.All)]
        public decimal NETAuswertungstyp
        {
            get { return nETAuswertungstyp; }
            set { nETAuswertungstyp = value; }
        }

        [Category("Auswertung")]
        [DisplayName("1. Auswertung")]
        [Description("Wählt die Auswertung aus die angezeigt wird.")]
        [Editor(typeof(Design.DescriptiveEnumUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter(typeof(DescriptiveEnumConverter))]
        [RefreshProperties(RefreshProperties.All)]
        public Auswertung NETAuswertungstypHelper
        {
            // Uses the same decimal-int-enum round trip as the schedule kind. VisibleProperties
            // reads this property first to decide which options exist at all.
            get { return (Auswertung)(int)NETAuswertungstyp; }
            set { NETAuswertungstyp = (decimal)(int)value; }
        }

        decimal nETAnzahlVorjahre;

        [Category("Vorjahre")]
        [DisplayName("Vorjahre")]
        [Description("Definiert die Anzahl der Vorjahre.")]
        [RefreshProperties(RefreshProperties.All)]
        public decimal NETAnzahlVorjahre
        {
            get { return nETAnzahlVorjahre; }
            // Values below 0 or above 5 throw and leave the old count in place. Anything from 0 to
            // 5 inclusive is stored unchanged, with no rounding here. VisibleProperties writes 0
            // when it hides the option, which passes the check.
            set
            {
                if (value < 0)
                    throw new Exception("Wert darf nicht kleiner 0 sein");

                if (value > 5)
                    throw new Exception("Wert darf nicht größer 5 sein");

                nETAnzahlVorjahre = value;
            }
        }

        decimal nETBilanzBereich;

        [Browsable(false)]
        [RefreshProperties(RefreshProperties.All)]
        public decimal NETBilanzBereich
        {
            get { return nETBilanzBereich; }
            set { nETBilanzBereich = value; }
        }

        [Category("Auswertung")]
        [DisplayName("Bilanzbereich")]
        [Description("Definiert den Bereich der Bilanz der angezeigt wird.")]
        [TypeConverter(typeof(DescriptiveEnumConverter))]
        [Editor(typeof(Design.BilanzBereichUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [RefreshProperties(RefreshProperties.All)]
        public BilanzBereich NETBilanzBereichHelper
        {
            // VisibleProperties combines BilanzBereich values with bitwise operators, so a stored
            // number can hold several flags at once, and the int cast keeps all of them.
            get { return (BilanzBereich)(int)NETBilanzBereich; }
            set { NETBilanzBereich = (decimal)(int)value; }
        }

        /// <summary>
        /// Offered only for evaluations other than the asset schedule list whose compaction is not
        /// LeerzeilenKontoorientiert. NETDavonPositionVorjahr depends on it.
        /// </summary>
        bool nETDavonPosition;

        [Category("Davon-Positionen")]
        [DisplayName("Davon Positionen")]
        [Description("Definiert ob Davon Positionen angezeigt werden.")]
        [TypeConverter(typeof(JaNeinConverter))]
        [RefreshProperties(RefreshProperties.All)]
        public bool NETDavonPosition
        {
            get { return nETDavonPosition; }
            set { nETDavonPosition = value; }
        }

        bool nETDavonPositionVorjahr;

        [Category("Davon-Positionen")]
        [DisplayName("Davon Positionen Vorjahr")]
        [Description("Definiert ob Davon Positionen im Vorjahr angezeigt werden.")]
        [TypeConverter(typeof(JaNeinConverter))]
        [RefreshProperties(RefreshProperties.All)]
        public bool NETDavonPositionVorjahr
        {
            get { return nETDavonPositionVorjahr; }
            set { nETDavonPositionVorjahr = value; }
        }

        decimal nETVerdichtungsform;

        [Browsable(false)]
        [RefreshProperties(RefreshProperties.All)]
        public decimal NETVerdichtungsform
        {
            get { return nETVerdichtungsform; }
            set { nETVerdichtungsform = value; }
        }

        [Category("Auswertung")]
        [DisplayName("Verdichtungsform")]
        [Description("Definiert die Verdichtungsform der Auswertung.")]
        [TypeConverter(typeof(DescriptiveEnumConverter))]
        [Editor(typeof(Design.VerdichtungsformUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [RefreshProperties(RefreshProperties.All)]
        public AuswertungsVerdichtung NETVerdichtungsformHelper
        {
            // Reads and writes the backing field directly rather than through NETVerdichtungsform;
            // the stored value is the same either way.
            get { return (AuswertungsVerdichtung)(int)nETVerdichtungsform; }
            set { nETVerdichtungsform = (decimal)(int)value; }
        }

        bool nETRemoveNewLinesInBez;

        [Category("Darstellung")]
        [DisplayName("Pos. Bezeichnung ohne Leerzeilen")]
        [Description("Definiert ob bei den Positionsbezeichnungen die Leerzeilen entfernt werden sollen.")]
        [TypeConverter(typeof(JaNeinConverter))]
        [RefreshProperties(RefreshProperties.All)]
        public bool NETRemoveNewLinesInBez
        {
            get { return nETRemoveNewLinesInBez; }
            set { nETRemoveNewLinesInBez = value; }
        }


        decimal nETIndentBezRight;

        [Category("Darstellung")]
        [DisplayName("Bezeichnungsabstand rechts")]
        [Description("Definiert den rechten Abstand einer Positions- oder Kontenbezeichnung zu den Werten, in mm.")]
        [RefreshProperties(RefreshProperties.All)]
        public decimal NETIndentBezRight
        {
            get { return nETIndentBezRight; }
            // Values below 0 or above 50, and a value equal to the current one, are ignored
            // without an error. Accepted values are floored to whole millimetres: 12.7 becomes 12,
            // and a later 12.3 is floored to 12 again because it differs from the stored 12.
            set
            {
                if (nETIndentBezRight != value && value >= 0 && value <= 50)
                    nETIndentBezRight = Math.Floor(value);
            }
        }

        decimal nETIndentLeft;

        [Category("Darstellung")]
        [DisplayName("Einzug links")]
        [Description("Definiert den linken Einzug für die erzeugte Tabelle, in mm.")]
        [RefreshProperties(RefreshProperties.All)]
        public decimal NETIndentLeft
        {
            get { return nETIndentLeft; }
            // Follows the same rule as the right spacing: 0 to 50 is accepted and floored, so 49.9
            // becomes 49, while 50.9 is out of range and ignored.
            set
            {
                if (nETIndentLeft != value && value >= 0 && value <= 50)
                    nETIndentLeft = Math.Floor(value);
            }
        }

        bool nETHeaderDateFullFormat;

        [Category("Darstellung")]
        [DisplayName("Zr. Überschrift Vollformat")]
        [Description("Definiert ob die Zeitraumsüberschriften im vollem Format ('tt.mm.jjjj') angezeigt werden sollen.")]
        [TypeConverter(typeof(JaNeinConverter))]
        [RefreshProperties(RefreshProperties.All)]
        public bool NETHeaderDateFullFormat
        {
            get { return nETHeaderDateFullFormat; }
            set { nETHeaderDateFullFormat = value; }
        }

        /// <summary>
        /// Offered only for the detail evaluation and never reset by VisibleProperties, so it keeps
        /// its value while hidden.
        /// </summary>
        bool nETTKontenHeader;

        [Category("Darstellung")]
        [DisplayName("Aktiva/Passiva Überschrift")]
        [Description("Definiert ob Aktiva/Passiva als Überschrift bei der T-Kontenbilanz erscheinen sollen.")]
        [TypeConverter(typeof(JaNeinConverter))]
        [RefreshProperties(RefreshProperties.All)]
        public bool NETTKontenHeader
        {
            get { return nETTKontenHeader; }
            set { nETTKontenHeader = value; }
        }

        bool nETKontoNummerAnzeigen;

        [Category("Konto")]
        [DisplayName("Mit Kontonummer")]
        [Description("Definiert ob Kontonummern angezeigt werden.")]
        [TypeConverter(typeof(JaNeinConverter))]
        [RefreshProperties(RefreshProperties.All)]
        public bool NETKontoNummerAnzeigen
        {
            get { return nETKontoNummerAnzeigen; }
            set { nETKontoNummerAnzeigen = value; }
        }

        bool nETLeerzeilenVorKonten;

        [Category("Konto")]
        [DisplayName("Leerzeilen vor Konten")]
        [Description("Definiert ob Leerzeilen vor dem Konto angezeigt werden.")]
        [TypeConverter(typeof(JaNeinConverter))]
        [RefreshProperties(RefreshProperties.All)]
        public bool NETLeerzeilenVorKonten
        {
            get { return nETLeerzeilenVorKonten; }
            set { nETLeerzeilenVorKonten = value; }
        }

        /// <summary>
        /// Offered for every defined evaluation and never cleared by VisibleProperties.
        /// </summary>
        bool nETBisStichtag;

        [Category("Wert")]
        [DisplayName("Bis Stichtag")]
        [Description("Definiert ob die Werte nur bis zum Stichtag und nicht Wirtschaftsjahrende geliefert werden sollen.")]
        [TypeConverter(typeof(JaNeinConverter))]
        [RefreshProperties(RefreshProperties.All)]
        public bool NETBisStichtag
        {
            get { return nETBisStichtag; }
            set { nETBisStichtag = value; }
        }

        /// <summary>
        /// Offered for every defined type except an asset schedule list with no schedule kind. It
        /// is cleared in those cases and when no evaluation is picked.
        /// </summary>
        bool nETNurBewegtePositionen;

        [Category("Wert")]
        [DisplayName("Nur bewegte Positionen")]
        [Description("Definiert ob nur bewegte Positionen angezeigt werden.")]
        [TypeConverter(typeof(JaNeinConverter))]
        [RefreshProperties(RefreshProperties.All)]
        public bool NETNurBewegtePositionen
        {
            get { return nETNurBewegtePositionen; }
            set { nETNurBewegtePositionen = value; }
        }

        bool nETNurEbWerte;

        [Category("Wert")]
        [DisplayName("Nur EB-Werte")]
        [Description("Definiert ob nur Eröffnungbilanz Werte genommen werden.")]
        [TypeConverter(typeof(JaNeinConverter))]
        [RefreshProperties(RefreshProperties.All)]
        public bool NETNurEbWerte
        {
            get { return nETNurEbWerte; }
            set { nETNurEbWerte = value; }
        }

        bool nETGruppenSummeHauptspalte;

        [Category("Wert")]
        [DisplayName("Gruppensumme in Hauptspalte")]
        [Description("Definiert ob die Gruppensumme in der Hauptspalte ausgewiesen wird.")]
        [TypeConverter(typeof(JaNeinConverter))]
        [RefreshProperties(RefreshProperties.All)]
        public bool NETGruppenSummeHauptspalte
        {
            get { return nETGruppenSummeHauptspalte; }
            set { nETGruppenSummeHauptspalte = value; }
        }

        /// <summary>
        /// Gates several options in VisibleProperties: prior-year summing, percent-to-group, and
        /// the group sum in the main column, which it turns off.
        /// </summary>
        bool nETVorspalte;

        [Category("Spalten")]
        [DisplayName("Vorspalte")]
        [Description("Definiert ob eine Vorspalte angezeigt wird.")]
        [TypeConverter(typeof(JaNeinConverter))]
        [RefreshProperties(RefreshProperties.All)]
        public bool NETVorspalte
        {
            get { return nETVorspalte; }
            set { nETVorspalte = value; }
        }

        bool nETDifferenz;

        [Category("Spalten")]
        [DisplayName("Differenz")]
        [Description("Definiert ob die Differenz zum Vorjahr angezeigt wird.")]
        [TypeConverter(typeof(JaNeinConverter))]
        [RefreshProperties(RefreshProperties.All)]
        public bool NETDifferenz
        {
            get { return nETDifferenz; }
            set { nETDifferenz = value; }
        }

        bool nETProzent;

        [Category("Spalten")]
        [DisplayName("Prozent Differenz")]
        [Description("Definiert ob die prozentuale Differenz zum Vorjahr angezeigt wird.")]
        [TypeConverter(typeof(JaNeinConverter))]
        [RefreshProperties(RefreshProperties.All)]
        public bool NETProzent
        {
            get { return nETProzent; }
            set { nETProzent = value; }
        }

        bool nETProzentZurSumme;

        [Category("Spalten")]
        [DisplayName("Prozent zur Summe")]
        [Description("Definiert ob der prozentuale Anteil der Position zur Summe angezeigt wird.")]
        [TypeConverter(typeof(JaNeinConverter))]
        [RefreshProperties(RefreshProperties.All)]
        public bool NETProzentZurSumme
        {
            get { return nETProzentZurSumme; }
            set { nETProzentZurSumme = value; }
        }

        /// <summary>
        /// Offered only with LeerzeilenKontoorientiert compaction, a Vorspalte, and a type other
        /// than the posting journal. It is off in every other case.
        /// </summary>
        bool nETProzentZurGruppe;

        [Category("Spalten")]
        [DisplayName("Prozent zur Gruppe")]
        [Description("Definiert ob der prozentuale Anteil der Position zur Gruppe angezeigt wird.")]
        [TypeConverter(typeof(JaNeinConverter))]
        [RefreshProperties(RefreshProperties.All)]
        public bool NETProzentZurGruppe
        {
            get { return nETProzentZurGruppe; }
            set { nETProzentZurGruppe = value; }
        }

        /// <summary>
        /// Reset whenever the compaction is Keine, the Vorspalte is off, or the prior-year count is
        /// 0. NETHauptspalteAnpassen follows it.
        /// </summary>
        bool nETVorjahreSummieren;

        [Category("Vorjahre")]
        [DisplayName("Vorjahre Summieren")]
        [Description("Definiert ob Vorjahre summiert wird.")]
        [TypeConverter(typeof(JaNeinConverter))]
        [RefreshProperties(RefreshProperties.All)]
        public bool NETVorjahreSummieren
        {
            get { return nETVorjahreSummieren; }
            set { nETVorjahreSummieren = value; }
        }

        bool nETKontoUndFremdbezeichnungAnzeigen;

        [Category("Konto")]
        [DisplayName("Konto - und Frembezeichnung")]
        [Description("Definiert ob Konto- und Fremdbezeichnung angezeigt wird.")]
        [TypeConverter(typeof(JaNeinConverter))]
        [RefreshProperties(RefreshProperties.All)]
        public bool NETKontoUndFremdbezeichnungAnzeigen
        {
            get { return nETKontoUndFremdbezeichnungAnzeigen; }
            set { nETKontoUndFremdbezeichnungAnzeigen = value; }
        }

        /// <summary>
        /// Exclusive with NETKontoUndFremdbezeichnungAnzeigen; the order of the two checks in
        /// VisibleProperties decides which one survives.
        /// </summary>
        bool nETNurFremdbezeichnung;

        [Category("Konto")]
        [DisplayName("Nur Fremdbezeichnung")]
        [Description("Definiert ob nur die Fremdbezeichnung angezeigt wird.")]
        [TypeConverter(typeof(JaNeinConverter))]
        [RefreshProperties(RefreshProperties.All)]
        public bool NETNurFremdbezeichnung
        {
            get { return nETNurFremdbezeichnung; }
            set { nETNurFremdbezeichnung = value; }
        }

        bool nETZusatzText;

        [Category("Konto")]
        [DisplayName("Zusatztext anzeigen")]
        [Description("Definiert ob der Zusatztext angezeigt wird.")]
        [TypeConverter(typeof(JaNeinConverter))]
        [RefreshProperties(RefreshProperties.All)]
        public bool NETZusatzText
        {
            get { return nETZusatzText; }
            set { nETZusatzText = value; }
        }

        /// <summary>
        /// Offered only while NETVorjahreSummieren is on. It is forced off otherwise, including for
        /// the asset schedule list and an undefined type.
        /// </summary>
        bool nETHauptspalteAnpassen;

        [Category("Vorjahre")]
        [DisplayName("Hauptspalte anpassen")]
        [Description("Definiert ob die Hauptspalte angepasst wird.")]
        [TypeConverter(typeof(JaNeinConverter))]
        [RefreshProperties(RefreshProperties.All)]
        public bool NETHauptspalteAnpassen
        {
            get { return nETHauptspalteAnpassen; }
            set { nETHauptspalteAnpassen = value; }
        }
    }
}
