/*
 * Holds the settings of the Kostenstellen reports and converts them to and from one delimited
 * text. ReportSettingsSolmerex keeps TypeSolmerex plus three nested lists, one per handled type.
 * CreateInheritedSettings writes the type, a BigIsolator, the text of the one list matching the
 * type, and a closing BigIsolator. ParseInheritedSettings reads the type first, then hands the
 * second part to the matching list. Each list splits its part on SmallIsolator and reads fields by
 * fixed position, so its ParseSettings and CreateSettings must keep the same index order. Changes
 * inside a list reach the outer object through the list's PropertyChanged event.
 */
namespace Vallalia.Rechnungswesen
{
    using Vallalia;
    using Vallalia.Rechnungswesen.Design;
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using Vallalia.ComponentModel;
    using Vallalia.Kanzlei;

    /// <summary>
    /// Report settings class für Kostenstellen
    /// </summary>
    [Serializable]
    public sealed class ReportSettingsSolmerex : ReportSettingsBase
    {
        /// <summary>
        /// Custom type for the specified report
        /// </summary>
        private ReportSolmerexTypes typeSolmerex;

        /// <summary>
        /// Auswertunssteller ReportSettingsSolmerex
        /// </summary>
        /// <param name="typeSolmerex">Typ der Kostenstellen-Auswertung</param>
        internal ReportSettingsSolmerex(ReportSolmerexTypes typeSolmerex)
        {
            // TypeSolmerex is set before the lists are built. It decides which list is written to and
            // read from the stored text.
            this.typeSolmerex = typeSolmerex;

            // All three lists are built whatever TypeSolmerex is, so a later
            // ParseInheritedSettings that reads a different type still finds its list ready. Each
            // list starts with field defaults: null strings, DateTime.MinValue dates, false flags,
            // zero numbers and enum value 0.
            this.ListeUmb = new UmbListe();
            // Each list forwards its own change events as one change of the matching list property
            // on this object. A change to any nested field therefore reaches listeners of
            // ReportSettingsSolmerex under the name ListeUmb, ListeKtoDruck or ListeBwaKomp. The lists
            // are created once here and never replaced, since the properties have no setter.
            this.ListeUmb.PropertyChanged += new PropertyChangedEventHandler((object os, PropertyChangedEventArgs oe) => { this.OnPropertyChanged("ListeUmb"); });
            // The KtoDruckListe enum fields start at value 0. That is KontoGegenkonto for
            // SortValue and GuVKonten for KontenChoice, the same values its ParseSettings uses
            // when a field is missing.
            this.ListeKtoDruck = new KtoDruckListe();
            // The handler ignores both the sender and the event arguments, so the nested property
            // name is lost. Code that needs to know which field of the list changed has to
            // subscribe to ListeKtoDruck directly.
            this.ListeKtoDruck.PropertyChanged += new PropertyChangedEventHandler((object os, PropertyChangedEventArgs oe) => { this.OnPropertyChanged("ListeKtoDruck"); });
            // BwaKompListe keeps its values in memory while another type is active, but
            // CreateInheritedSettings writes them only when TypeSolmerex is BWAKomplettuebersicht.
            this.ListeBwaKomp = new BwaKompListe();
            this.ListeBwaKomp.PropertyChanged += new PropertyChangedEventHandler((object os, PropertyChangedEventArgs oe) => { this.OnPropertyChanged("ListeBwaKomp"); });
        }

        /// <summary>
        /// Gets type of the report
        /// </summary>
        public override ReportTypes Type
        {
            // The value is the same for every TypeSolmerex. The individual report is told apart only by
            // TypeSolmerex.
            get
            {
                return ReportTypes.Kostenstellen;
            }
        }

        /// <summary>
        /// Gets or sets type of the settings
        /// </summary>
        public ReportSolmerexTypes TypeSolmerex
        {
            get { return this.typeSolmerex; }
            // The setter raises no PropertyChanged, so a type change made by ParseOwnSettings is
            // not reported to listeners of this object. The constructor writes the backing field
            // directly and does not go through this setter.
            private set { this.typeSolmerex = value; }
        }

        /// <summary>
        /// Gets or sets WertHerkunft
        /// </summary>
        public override BuchungBilanzTypen WertHerkunft
        {
            get
            {
                // The getter returns a fixed value, so the origin of the values for these reports
                // is always Finanzbuchhaltung.
                return BuchungBilanzTypen.Finanzbuchhaltung;
            }
            // The setter discards the assigned value. A caller that writes another
            // BuchungBilanzTypen value reads Finanzbuchhaltung back on the next get.
            set
            {
            }
        }

        /// <summary>
        /// Gets Auswertung Herkunft
        /// </summary>
        public override DokumentHerkunft AuswertungHerkunft
        {
            get
            {
                // Fixed for every TypeSolmerex, like Type, so all three reports share one document
                // origin.
                return DokumentHerkunft.AuswertungKostenstellen;
            }
        }

        /// <summary>
        /// Gets the Vallalia Mandanten Auswertungstype
        /// </summary>
        public override ProzAuswertungstyp VallaliaMandantAuswertungstyp
        {
            get
            {
                // The result depends only on TypeSolmerex. For example, TypeSolmerex Kontendruck
                // falls into the shared case and returns ProzAuswertungstyp.Kostenstellen, as do
                // Umbuchungsliste and BWAKomplettuebersicht.
                switch (this.TypeSolmerex)
                {
                    case ReportSolmerexTypes.Umbuchungsliste:
                    case ReportSolmerexTypes.Kontendruck:
                    case ReportSolmerexTypes.BWAKomplettuebersicht:
                        return ProzAuswertungstyp.Kostenstellen;
                    default:
                        return ProzAuswertungstyp.None;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether 'Konto-Verdichtung' shall be used or not
        /// </summary>
        public override bool UseVerdichtungskonto
        {
            get
            {
                // Konto-Verdichtung is not offered for these reports, since the getter is fixed to
                // false.
                return false;
            }

            // Assigning true is accepted without error but nothing is stored, so the next get
            // still returns false.
            set { return; }
        }

        /// <summary>
        /// Gets settings for type 'Umbuchungsliste'
        /// </summary>
        [DisplayName("Umbuchungsliste")]
        [Description("Einstellungen der Umbuchungsliste")]
        public UmbListe ListeUmb { get; }

        /// <summary>
        /// Gets settings for type 'Kontendruck'
        /// </summary>
        [DisplayName("Kontendruck")]
        [Description("Einstellungen für den Kontendruck der Kostenstellen")]
        public KtoDruckListe ListeKtoDruck { get; }

        /// <summary>
        /// Gets settings for type 'BWAKomplettuebersicht'
        /// </summary>
        [DisplayName("BWA-Komplettübersicht")]
        [Description("Einstellungen für die BWA-Komplettübersicht")]
        public BwaKompListe ListeBwaKomp { get; }

        /// <summary>
        /// Parses InheritedSettings
        /// </summary>
        /// <param name="inhString">inheritedSettings</param>
        public override void ParseInheritedSettings(string inhString)
        {
            // The text has two parts separated by BigIsolator. Part 0 holds this class's own
            // fields and part 1 holds the fields of the one list that matches TypeSolmerex. A null or
            // empty input becomes a single empty part, so nothing is parsed and TypeSolmerex stays as
            // it was.
            string[] inheritedSettings = (inhString ?? string.Empty).Split(new string[] { ReportUtils.BigIsolator }, StringSplitOptions.None);
            // String.Split with StringSplitOptions.None returns at least one element for any
            // input, including the empty string built from null. This check therefore always holds
            // and ParseOwnSettings runs on every call.
            if (inheritedSettings.Length >= 1)
                this.ParseOwnSettings(inheritedSettings[0]);

            // This runs after ParseOwnSettings on purpose. The list receiving part 1 is chosen by
            // the TypeSolmerex that was just read, not the one given to the constructor. Swapping the
            // two steps would send the text to the wrong list when the stored type differs.
            if (inheritedSettings.Length > 1)
            {
                // Only the list matching TypeSolmerex is reset by its ParseSettings; the other two
                // lists keep whatever values they held before. When TypeSolmerex matches none of
                // the three branches, nothing reads part 1 and every list keeps its values.
                if (this.TypeSolmerex == ReportSolmerexTypes.Umbuchungsliste)
                    this.ListeUmb.ParseSettings(inheritedSettings[1]);
                else if (this.TypeSolmerex == ReportSolmerexTypes.Kontendruck)
                    this.ListeKtoDruck.ParseSettings(inheritedSettings[1]);
                else if (this.TypeSolmerex == ReportSolmerexTypes.BWAKomplettuebersicht)
                    this.ListeBwaKomp.ParseSettings(inheritedSettings[1]);
            }
        }

        /// <summary>
        /// Creates InheritedSettings
        /// </summary>
        /// <returns>InheritedSettings</returns>
        public override string CreateInheritedSettings()
        {
            string ret = string.Empty;
            // CreateOwnSettings comes first because ParseInheritedSettings treats part 0 as the
            // own fields and needs the type from it before it can pick a list.
            ret += this.CreateOwnSettings();
            // This BigIsolator ends part 0. For TypeSolmerex Kontendruck the result reads: own
            // text, BigIsolator, KtoDruckListe text, BigIsolator.
            ret += ReportUtils.BigIsolator;

            // Only the list that belongs to TypeSolmerex is stored. Settings in the other two lists are
            // not saved. For a type outside the three handled here, the list part is empty but
            // both BigIsolators are still written.
            if (this.TypeSolmerex == ReportSolmerexTypes.Umbuchungsliste)
                ret += this.ListeUmb.CreateSettings();
            else if (this.TypeSolmerex == ReportSolmerexTypes.Kontendruck)
                ret += this.ListeKtoDruck.CreateSettings();
            else if (this.TypeSolmerex == ReportSolmerexTypes.BWAKomplettuebersicht)
                ret += this.ListeBwaKomp.CreateSettings();
            else
                ret += string.Empty;

            // The closing BigIsolator makes Split return a third part that is empty.
            // ParseInheritedSettings reads only parts 0 and 1 and ignores it.
            ret += ReportUtils.BigIsolator;

            return ret;
        }

        /// <summary>
        /// Parses own settings
        /// </summary>
        /// <param name="ownSettings">own settings</param>
        private void ParseOwnSettings(string ownSettings)
        {
            // Only field 0 is used. Any later fields produced by the split are ignored.
            string[] settings = (ownSettings ?? string.Empty).Split(new string[] { ReportUtils.SmallIsolator }, StringSplitOptions.None);
            int typeTypeValue;

            // TypeSolmerex is the only own field. A non-numeric or empty field leaves the current type
            // in place. A numeric value is cast without a range check, so an unknown number
            // becomes a TypeSolmerex that none of the branches handle; it saves an empty list part and
            // yields ProzAuswertungstyp.None.
            if (settings.Length >= 1 && int.TryParse(settings[0], out typeTypeValue))
                this.TypeSolmerex = (ReportSolmerexTypes)typeTypeValue;
        }

        /// <summary>
        /// Creates OwnSettings
        /// </summary>
        /// <returns>string containing OwnSettings</returns>
        private string CreateOwnSettings()
        {
            // The result is the integer value of TypeSolmerex followed by SmallIsolator, passed through
            // TrimUnusedIsolators. ParseOwnSettings reads only field 0, so any further own fields
            // must be appended after it.
            return ReportUtils.TrimUnusedIsolators(string.Empty + (int)this.TypeSolmerex + ReportUtils.SmallIsolator, ReportUtils.SmallIsolator);
        }

        /// <summary>
        /// Settings Class for 'ListeUmb'
        /// </summary>
        [Serializable]
        public sealed class UmbListe : INotifyPropertyChanged
        {
            /// <summary>
            /// The backing fields start as null strings, DateTime.MinValue dates and false flags.
            /// ParseSettings assigns string.Empty, not null, for an empty string field.
            /// </summary>
            private string kostenstelle;
            private string kostentraeger;
            /// <summary>
            /// DateTime.MinValue stands for no date. CreateSettings leaves the field empty for it
            /// and ParseSettings returns it for empty or unreadable text, so an unset date survives
            /// a round trip.
            /// </summary>
            private DateTime datumVon;
            private DateTime datumBis;
            private string kostenstelleSelektion;
            private string kostentraegerSelektion;
            /// <summary>
            /// Stored as the digit 1 when true and as an empty field when false.
            /// </summary>
            private bool kostenstelleGruppenauswertung;
            private bool kostentraegerGruppenauswertung;

            /// <summary>
            /// The constructor is internal, so instances come only from ReportSettingsSolmerex, which
            /// subscribes to PropertyChanged right after creating them.
            /// </summary>
            internal UmbListe() {}

            /// <summary>
            /// Gets or sets Kostenstelle
            /// Range-Angaben möglich
            /// </summary>
            [DisplayName("Kostenstelle")]
            [Description("Kostenstellenbereichangabe erlaubt, z.B.: '100;101;200 - 250'")]
            public string Kostenstelle
            {
                get
                {
                    return this.kostenstelle;
                }

                set
                {
                    // String inequality compares content, so assigning an equal string raises no
                    // event. Null and string.Empty count as different, so when the first
                    // ParseSettings on a new list reads an empty field, it turns null into
                    // string.Empty and raises Kostenstelle once.
                    if (this.kostenstelle != value)
                    {
                        this.kostenstelle = value;
                        this.OnPropertyChanged("Kostenstelle");
                    }
                }
            }

            /// <summary>
            /// Gets or sets Kostentraeger
            /// Range angaben möglich
            /// </summary>
            [DisplayName("Kostenträger")]
            [Description("Kostenträgerbereichangabe erlaubt, z.B.: '100;101;200 - 250'")]
            public string Kostentraeger
            {
                get
                {
                    return this.kostentraeger;
                }

                set
                {
                    // The event fires only when the text changes. A parse that reads the stored
                    // text back into an unchanged list raises nothing for this field.
                    if (this.kostentraeger != value)
                    {
                        this.kostentraeger = value;
                        this.OnPropertyChanged("Kostentraeger");
                    }
                }
            }

            /// <summary>
            /// "Gets or sets date von
            /// </summary>
            [Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")]
            [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
            public DateTime DatumVon
            {
                get
                {
                    return this.datumVon;
                }

                set
                {
                    // DateTime equality compares only the tick count, not DateTimeKind. Two values
                    // with the same ticks but a different kind therefore raise no event.
                    if (this.datumVon != value)
                    {
                        this.datumVon = value;
                        this.OnPropertyChanged("DatumVon");
                    }
                }
            }

            /// <summary>
            /// "Gets or sets date bis
            /// </summary>
            [Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")]
            [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
            public DateTime DatumBis
            {
                get
                {
                    return this.datumBis;
                }

                set
                {
                    // No order between DatumVon and DatumBis is checked here; both are stored as
                    // given.
                    if (this.datumBis != value)
                    {
                        this.datumBis = value;
                        this.OnPropertyChanged("DatumBis");
                    }
                }
            }

            /// <summary>
            /// Gets or sets KostenstelleSelektion
            /// </summary>
            [DisplayName("Kostenstelle Selektion")]
            [Description("Nur Kostenstellen laut Selektion heranziehen")]
            public string KostenstelleSelektion
            {
                get
                {
                    return this.kostenstelleSelektion;
                }

                set
                {
                    // An empty selection is written as an empty field and read back as
                    // string.Empty.
                    if (this.kostenstelleSelektion != value)
                    {
                        this.kostenstelleSelektion = value;
                        this.OnPropertyChanged("KostenstelleSelektion");
                    }
                }
            }

            /// <summary>
            /// Gets or sets KostentraegerSelektion
            /// </summary>
            [DisplayName("Kostenträger Selektion")]
            [Description("Nur Kostenträger laut Selektion heranziehen")]
            public string KostentraegerSelektion
            {
                get
                {
                    return this.kostentraegerSelektion;
                }

                set
                {
                    if (this.kostentraegerSelektion != value)
                    {
                        this.kostentraegerSelektion = value;
                        this.OnPropertyChanged("KostentraegerSelektion");
                    }
                }
            }

            /// <summary>
            /// Gets or sets KostenstelleGruppenauswertung
            /// Kostenstellen wie gruppiert auswerten
            /// </summary>
            [DisplayName("Kostenstelle Gruppenauswertung")]
            [Description("Kostenstellen als Gruppenauswertung ausgeben")]
            public bool KostenstelleGruppenauswertung
            {
                get
                {
                    return this.kostenstelleGruppenauswertung;
                }

                set
                {
                    // A flag setter raises its event only on a real flip from false to true or
                    // back.
                    if (this.kostenstelleGruppenauswertung != value)
                    {
                        this.kostenstelleGruppenauswertung = value;
                        this.OnPropertyChanged("KostenstelleGruppenauswertung");
                    }
                }
            }

            /// <summary>
            /// Gets or sets KostentraegerGruppenauswertung
            /// Kostenträger wie gruppiert auswerten
            /// </summary>
            [DisplayName("Kostenträger Gruppenauswertung")]
            [Description("Kostenträger als Gruppenauswertung ausgeben")]
            public bool KostentraegerGruppenauswertung
            {
                get
                {
                    return this.kostentraegerGruppenauswertung;
                }

                set
                {
                    if (this.kostentraegerGruppenauswertung != value)
                    {
                        this.kostentraegerGruppenauswertung = value;
                        this.OnPropertyChanged("KostentraegerGruppenauswertung");
                    }
                }
            }

            /// <summary>
            /// Parses Settings
            /// </summary>
            /// <param name="settings">settings to parse</param>
            public void ParseSettings(string settings)
            {
                // Field positions: 0 Kostenstelle, 1 Kostentraeger, 2 DatumVon, 3 DatumBis, 4
                // KostenstelleSelektion, 5 KostentraegerSelektion, 6 and 7 the two
                // Gruppenauswertung flags. Every property is assigned on each call, so a field
                // missing from the text resets its property to the default rather than keeping the
                // old value. Each assignment that changes a value raises its own event. One parse
                // can therefore raise up to eight events, each forwarded by the outer object as
                // ListeUmb.
                string[] sArr = (settings ?? string.Empty).Split(new string[] { ReportUtils.SmallIsolator }, StringSplitOptions.None);
                int tValue;
                DateTime dateValue;

                // After Split this length check always passes. The empty check keeps empty fields
                // away from ConvertFromEscaping; they become string.Empty directly.
                if (sArr.Length >= 1 && !string.IsNullOrEmpty(sArr[0]))
                    this.Kostenstelle = ReportUtils.ConvertFromEscaping(sArr[0]);
                else
                    this.Kostenstelle = string.Empty;

                if (sArr.Length > 1 && !string.IsNullOrEmpty(sArr[1]))
                    this.Kostentraeger = ReportUtils.ConvertFromEscaping(sArr[1]);
                else
                    this.Kostentraeger = string.Empty;

                // TryParseExact with a null provider uses the current culture. It requires a
                // two-digit day, two-digit month and four-digit year with no separators, which
                // matches what CreateSettings writes. Empty or malformed text gives
                // DateTime.MinValue.
                if (sArr.Length > 2 && DateTime.TryParseExact(sArr[2], "ddMMyyyy", null, DateTimeStyles.None, out dateValue))
                    this.DatumVon = dateValue;
                else
                    this.DatumVon = DateTime.MinValue;

                // DatumBis is read the same way from field 3 and is independent of DatumVon.
                if (sArr.Length > 3 && DateTime.TryParseExact(sArr[3], "ddMMyyyy", null, DateTimeStyles.None, out dateValue))
                    this.DatumBis = dateValue;
                else
                    this.DatumBis = DateTime.MinValue;

                if (sArr.Length > 4 && !string.IsNullOrEmpty(sArr[4]))
                    this.KostenstelleSelektion = ReportUtils.ConvertFromEscaping(sArr[4]);
                else
                    this.KostenstelleSelektion = string.Empty;

                if (sArr.Length > 5 && !string.IsNullOrEmpty(sArr[5]))
                    this.KostentraegerSelektion = ReportUtils.ConvertFromEscaping(sArr[5]);
                else
                    this.KostentraegerSelektion = string.Empty;

                // Any integer is accepted but only 1 yields true. The text '1' sets the flag,
                // while '0', '2' or an empty field all clear it.
                if (sArr.Length > 6 && int.TryParse(sArr[6], out tValue))
                    this.KostenstelleGruppenauswertung = tValue == 1;
                else
                    this.KostenstelleGruppenauswertung = false;

                if (sArr.Length > 7 && int.TryParse(sArr[7], out tValue))
                    this.KostentraegerGruppenauswertung = tValue == 1;
                else
                    this.KostentraegerGruppenauswertung = false;
            }

            /// <summary>
            /// Creates Settings
            /// </summary>
            /// <returns>string containing Settings</returns>
            public string CreateSettings()
            {
                // Builds the fields in the order ParseSettings reads them, each followed by
                // SmallIsolator, so before trimming the text holds eight isolators. Example: with
                // only KostentraegerGruppenauswertung set, the text is seven isolators, then '1',
                // then one more isolator.
                string ret = string.Empty;

                // Null and empty both produce an empty field, and ParseSettings reads an empty
                // field as string.Empty. A null value therefore comes back as string.Empty.
                if (!string.IsNullOrEmpty(this.Kostenstelle))
                    ret += ReportUtils.ConvertToEscaping(this.Kostenstelle);

                ret += ReportUtils.SmallIsolator;
                if (!string.IsNullOrEmpty(this.Kostentraeger))
                    ret += ReportUtils.ConvertToEscaping(this.Kostentraeger);
                ret += ReportUtils.SmallIsolator;

                // The default, MinValue, writes an empty field. ToString without a provider
                // formats with the current culture, as the parse side does.
                if (this.DatumVon > DateTime.MinValue)
                    ret += this.DatumVon.ToString("ddMMyyyy");

                ret += ReportUtils.SmallIsolator;
                if (this.DatumBis > DateTime.MinValue)
                    ret += this.DatumBis.ToString("ddMMyyyy");

                ret += ReportUtils.SmallIsolator;
                if (!string.IsNullOrEmpty(this.KostenstelleSelektion))
                    ret += ReportUtils.ConvertToEscaping(this.KostenstelleSelektion);

                ret += ReportUtils.SmallIsolator;
                if (!string.IsNullOrEmpty(this.KostentraegerSelektion))
                    ret += ReportUtils.ConvertToEscaping(this.KostentraegerSelektion);

                ret += ReportUtils.SmallIsolator;
                // Adding the int 1 to a string appends the text '1'. A false flag leaves the field
                // empty, which ParseSettings reads as false.
                if (this.KostenstelleGruppenauswertung)
                    ret += 1;

                ret += ReportUtils.SmallIsolator;
                if (this.KostentraegerGruppenauswertung)
                    ret += 1;
                ret += ReportUtils.SmallIsolator;

                // ParseSettings checks the array length before each index, so whatever this call
                // removes, absent fields are read as their defaults.
                ret = ReportUtils.TrimUnusedIsolators(ret, ReportUtils.SmallIsolator);

                return ret;
            }

            #region INotifyPropertyChanged Member

            /// <summary>
            /// PropertyChangedEventHandler
            /// </summary>
            [field: NonSerialized]
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// PropertyChanged Method
            /// </summary>
            /// <param name="propertyName">name of the changed property</param>
            private void OnPropertyChanged(string propertyName)
            {
                // The event field is marked NonSerialized. Subscribers, including the forwarding
                // handler from ReportSettingsSolmerex, are therefore not carried along with a
                // serialized copy.
                if (this.PropertyChanged != null)
                    this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
            #endregion
        }

        /// <summary>
        /// Settings Class for 'ListeKtoDruck'
        /// </summary>
        [Serializable]
        public sealed class KtoDruckListe : INotifyPropertyChanged
        {
            /// <summary>
            /// Fields 0 to 7 of the stored text share their layout with UmbListe. The sort,
            /// Kontensummen and KontenChoice fields follow after them.
            /// </summary>
            private string kostenstelle;
            private string kostentraeger;
            private DateTime datumVon;
            private DateTime datumBis;
            private string kostenstelleSelektion;
            private string kostentraegerSelektion;
            private bool kostenstelleGruppenauswertung;
            private bool kostentraegerGruppenauswertung;
            /// <summary>
            /// The default, KontoGegenkonto, is enum value 0. It is written as an empty field and
            /// is also what ParseSettings uses for an empty or non-numeric field.
            /// </summary>
            private KtoDruckListeSortValues sortValue;
            /// <summary>
            /// Stored as '1' when true, and read as true only for the integer 1.
            /// </summary>
            private bool kontensummen;
            /// <summary>
            /// The default, GuVKonten, is value 0 and is written as an empty field. BWAGliederung
            /// appears as 1 and Kontenauswahl as 2 in the stored text.
            /// </summary>
            private KtoDruckListeKontenChoice kontenChoice;
            /// <summary>
            /// Zero is treated as unset. CreateSettings writes an empty field for it and
            /// ParseSettings returns 0 for an empty field.
            /// </summary>
            private int kontenChoiceBwaGliederungNr;
            /// <summary>
            /// Kept separate from KontenChoice. CreateSettings writes it whatever KontenChoice is,
            /// so switching KontenChoice does not clear it.
            /// </summary>
            private string kontenChoiceKontenauswahl;

            /// <summary>
            /// The constructor is internal. The only instance is created and subscribed to by the
            /// ReportSettingsSolmerex constructor.
            /// </summary>
            internal KtoDruckListe() {}

            /// <summary>
            /// Gets or sets Kostenstelle
            /// Range-Angaben möglich
            /// </summary>
            [DisplayName("Kostenstelle")]
            [Description("Kostenstellenbereichangabe erlaubt, z.B.: '100;101;200-250'")]
            public string Kostenstelle
            {
                get
                {
                    return this.kostenstelle;
                }

                set
                {
                    // Each setter of this class stores the value and raises PropertyChanged only
                    // when the new value differs. Writing back an unchanged value produces no
                    // notification.
                    if (this.kostenstelle != value)
                    {
                        this.kostenstelle = value;
                        this.OnPropertyChanged("Kostenstelle");
                    }
                }
            }

            /// <summary>
            /// Gets or sets Kostentraeger
            /// Range angaben möglich
            /// </summary>
            [DisplayName("Kostenträger")]
            [Description("Kostenträgerbereichangabe erlaubt, z.B.: '100;101;200-250'")]
            public string Kostentraeger
            {
                get
                {
                    return this.kostentraeger;
                }

                set
                {
                    if (this.kostentraeger != value)
                    {
                        this.kostentraeger = value;
                        this.OnPropertyChanged("Kostentraeger");
                    }
                }
            }

            /// <summary>
            /// "Gets or sets date von
            /// </summary>
            [Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")]
            [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
            public DateTime DatumVon
            {
                get
                {
                    return this.datumVon;
                }

                set
                {
                    if (this.datumVon != value)
                    {
                        this.datumVon = value;
                        this.OnPropertyChanged("DatumVon");
                    }
                }
            }

            /// <summary>
            /// "Gets or sets date bis
            /// </summary>
            [Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")]
            [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
            public DateTime DatumBis
            {
                get
                {
                    return this.datumBis;
                }

                set
                {
                    if (this.datumBis != value)
                    {
                        this.datumBis = value;
                        this.OnPropertyChanged("DatumBis");
                    }
                }
            }

            /// <summary>
            /// Gets or sets KostenstelleSelektion
            /// </summary>
            [DisplayName("Kostenstelle Selektion")]
            [Description("Nur Kostenstellen laut Selektion heranziehen")]
            public string KostenstelleSelektion
            {
                get
                {
                    return this.kostenstelleSelektion;
                }

                set
                {
                    if (this.kostenstelleSelektion != value)
                    {
                        this.kostenstelleSelektion = value;
                        this.OnPropertyChanged("KostenstelleSelektion");
                    }
                }
            }

            /// <summary>
            /// Gets or sets KostentraegerSelektion
            /// </summary>
            [DisplayName("Kostenträger Selektion")]
            [Description("Nur Kostenträger laut Selektion heranziehen")]
            public string KostentraegerSelektion
            {
                get
                {
                    return this.kostentraegerSelektion;
                }

                set
                {
                    if (this.kostentraegerSelektion != value)
                    {
                        this.kostentraegerSelektion = value;
                        this.OnPropertyChanged("KostentraegerSelektion");
                    }
                }
            }

            /// <summary>
            /// Gets or sets KostenstelleGruppenauswertung
            /// Kostenstellen wie gruppiert auswerten
            /// </summary>
            [DisplayName("Kostenstelle Gruppenauswertung")]
            [Description("Kostenstellen als Gruppenauswertung ausgeben")]
            public bool KostenstelleGruppenauswertung
            {
                get
                {
                    return this.kostenstelleGruppenauswertung;
                }

                set
                {
                    if (this.kostenstelleGruppenauswertung != value)
                    {
                        this.kostenstelleGruppenauswertung = value;
                        this.OnPropertyChanged("KostenstelleGruppenauswertung");
                    }
                }
            }

            /// <summary>
            /// Gets or sets KostentraegerGruppenauswertung
            /// Kostenträger wie gruppiert auswerten
            /// </summary>
            [DisplayName("Kostenträger Gruppenauswertung")]
            [Description("Kostenträger als Gruppenauswertung ausgeben")]
            public bool KostentraegerGruppenauswertung
            {
                get
                {
                    return this.kostentraegerGruppenauswertung;
                }

                set
                {
                    if (this.kostentraegerGruppenauswertung != value)
                    {
                        this.kostentraegerGruppenauswertung = value;
                        this.OnPropertyChanged("KostentraegerGruppenauswertung");
                    }
                }
            }

            /// <summary>
            /// Gets or sets SortValue
            /// </summary>
            [DisplayName("sortieren nach")]
            [Description("Legt fest wonach sortiert werden soll")]
            public KtoDruckListeSortValues SortValue
            {
                get
                {
                    return this.sortValue;
                }

                set
                {
                    // Any KtoDruckListeSortValues value is stored as given and written back as its
                    // number, including one cast from an integer outside the three members.
                    if (this.sortValue != value)
                    {
                        this.sortValue = value;
                        this.OnPropertyChanged("SortValue");
                    }
                }
            }

            /// <summary>
            /// Gets or sets Kontensummen
            /// </summary>
            [TypeConverter(typeof(JaNeinConverter))]
            [DisplayName("Kontensummen")]
            [Description("Legt fest ob eine Kontensumme ausgewiesen werden soll (nur in Verbindung mit Sortierung laut Konto/Gegenkonto)")]
            public bool Kontensummen
            {
                get
                {
                    return this.kontensummen;
                }

                set
                {
                    // This setter accepts true with any SortValue.
                    if (this.kontensummen != value)
                    {
                        this.kontensummen = value;
                        this.OnPropertyChanged("Kontensummen");
                    }
                }
            }

            /// <summary>
            /// Gets or sets KontenChoice
            /// </summary>
            [DisplayName("Konten laut")]
            [Description("Legt fest wonach die Konten geliefert/ausgewählt werden sollen")]
            public KtoDruckListeKontenChoice KontenChoice
            {
                get
                {
                    return this.kontenChoice;
                }

                set
                {
                    // Changing KontenChoice leaves KontenChoiceBwaGliederungNr and
                    // KontenChoiceKontenauswahl untouched; both are stored whatever choice is
                    // active.
                    if (this.kontenChoice != value)
                    {
                        this.kontenChoice = value;
                        this.OnPropertyChanged("KontenChoice");
                    }
                }
            }

            /// <summary>
            /// Gets or sets KontenChoiceBwaGliederungNr
            /// </summary>
            public int KontenChoiceBwaGliederungNr
            {
                get
                {
                    return this.kontenChoiceBwaGliederungNr;
                }

                set
                {
                    // Stored at index 13 of the text, after KontenChoiceKontenauswahl, although it
                    // is declared before it.
                    if (this.kontenChoiceBwaGliederungNr != value)
                    {
                        this.kontenChoiceBwaGliederungNr = value;
                        this.OnPropertyChanged("KontenChoiceBwaGliederungNr");
                    }
                }
            }

            /// <summary>
            /// Gets or sets KontenChoiceKontenauswahl
            /// </summary>
            [DisplayName("Kontenauswahl")]
            [Description("Kontenbereichangabe erlaubt, z.B.: '1000;1001;8000-8300'")]
            public string KontenChoiceKontenauswahl
            {
                get
                {
                    return this.kontenChoiceKontenauswahl;
                }

                set
                {
                    // Stored at index 12, two places after KontenChoice, because index 11 is a
                    // field that is always empty.
                    if (this.kontenChoiceKontenauswahl != value)
                    {
                        this.kontenChoiceKontenauswahl = value;
                        this.OnPropertyChanged("KontenChoiceKontenauswahl");
                    }
                }
            }

            /// <summary>
            /// Parses Settings
            /// </summary>
            /// <param name="settings">settings to parse</param>
            public void ParseSettings(string settings)
            {
                // Field positions: 0 to 7 as in UmbListe, 8 SortValue, 9 Kontensummen, 10
                // KontenChoice, 12 KontenChoiceKontenauswahl, 13 KontenChoiceBwaGliederungNr.
                // Index 11 is never read. As in UmbListe, every property is reassigned on each
                // call, so absent fields fall back to defaults and each real change raises one
                // event.
                string[] sArr = (settings ?? string.Empty).Split(new string[] { ReportUtils.SmallIsolator }, StringSplitOptions.None);
                int tValue;
                DateTime dateValue;

                // An empty field yields string.Empty. Non-empty text goes through
                // ConvertFromEscaping, the counterpart of the ConvertToEscaping call in
                // CreateSettings.
                if (sArr.Length >= 1 && !string.IsNullOrEmpty(sArr[0]))
                    this.Kostenstelle = ReportUtils.ConvertFromEscaping(sArr[0]);
                else
                    this.Kostenstelle = string.Empty;

                if (sArr.Length > 1 && !string.IsNullOrEmpty(sArr[1]))
                    this.Kostentraeger = ReportUtils.ConvertFromEscaping(sArr[1]);
                else
                    this.Kostentraeger = string.Empty;

                // Dates use the same eight-digit ddMMyyyy layout as UmbListe, with
                // DateTime.MinValue for empty or malformed text.
                if (sArr.Length > 2 && DateTime.TryParseExact(sArr[2], "ddMMyyyy", null, DateTimeStyles.None, out dateValue))
                    this.DatumVon = dateValue;
                else
                    this.DatumVon = DateTime.MinValue;

                if (sArr.Length > 3 && DateTime.TryParseExact(sArr[3], "ddMMyyyy", null, DateTimeStyles.None, out dateValue))
                    this.DatumBis = dateValue;
                else
                    this.DatumBis = DateTime.MinValue;

                if (sArr.Length > 4 && !string.IsNullOrEmpty(sArr[4]))
                    this.KostenstelleSelektion = ReportUtils.ConvertFromEscaping(sArr[4]);
                else
                    this.KostenstelleSelektion = string.Empty;

                if (sArr.Length > 5 && !string.IsNullOrEmpty(sArr[5]))
                    this.KostentraegerSelektion = ReportUtils.ConvertFromEscaping(sArr[5]);
                else
                    this.KostentraegerSelektion = string.Empty;

                // The two Gruppenauswertung flags sit at positions 6 and 7, and only the integer 1
                // sets them.
                if (sArr.Length > 6 && int.TryParse(sArr[6], out tValue))
                    this.KostenstelleGruppenauswertung = tValue == 1;
                else
                    this.KostenstelleGruppenauswertung = false;

                if (sArr.Length > 7 && int.TryParse(sArr[7], out tValue))
                    this.KostentraegerGruppenauswertung = tValue == 1;
                else
                    this.KostentraegerGruppenauswertung = false;

                // The integer is cast without a range check. The text '1' gives Datum, '2' gives
                // Buchungsnummer, and any other number is stored as an unnamed enum value. Empty
                // or non-numeric text gives KontoGegenkonto.
                if (sArr.Length > 8 && int.TryParse(sArr[8], out tValue))
                    this.SortValue = (KtoDruckListeSortValues)tValue;
                else
                    this.SortValue = KtoDruckListeSortValues.KontoGegenkonto;

                // Index 9: the text '1' sets Kontensummen; anything else clears it.
                if (sArr.Length > 9 && int.TryParse(sArr[9], out tValue))
                    this.Kontensummen = tValue == 1;
                else
                    this.Kontensummen = false;

                // Index 10 is cast the same way. The text '1' gives BWAGliederung and '2' gives
                // Kontenauswahl; empty or non-numeric text gives GuVKonten.
                if (sArr.Length > 10 && int.TryParse(sArr[10], out tValue))
                    this.KontenChoice = (KtoDruckListeKontenChoice)tValue;
                else
                    this.KontenChoice = KtoDruckListeKontenChoice.GuVKonten;

                // Reads index 12 and skips index 11, which matches the two isolators written
                // together in CreateSettings.
                if (sArr.Length > 12 && !string.IsNullOrEmpty(sArr[12]))
                    this.KontenChoiceKontenauswahl = ReportUtils.ConvertFromEscaping(sArr[12]);
                else
                    this.KontenChoiceKontenauswahl = string.Empty;

                // Any integer is accepted, including negative ones. Empty or non-numeric text
                // gives 0.
                if (sArr.Length > 13 && int.TryParse(sArr[13], out tValue))
                    this.KontenChoiceBwaGliederungNr = tValue;
                else
                    this.KontenChoiceBwaGliederungNr = 0;
            }

            /// <summary>
            /// Creates Settings
            /// </summary>
            /// <returns>string containing Settings</returns>
            public string CreateSettings()
            {
                // Writes fields 0 to 13 in the order ParseSettings reads them, each closed by
                // SmallIsolator. With every property at its default, the text before trimming is
                // fourteen isolators and nothing else.
                string ret = string.Empty;

                if (!string.IsNullOrEmpty(this.Kostenstelle))
                    ret += ReportUtils.ConvertToEscaping(this.Kostenstelle);

                ret += ReportUtils.SmallIsolator;
                if (!string.IsNullOrEmpty(this.Kostentraeger))
                    ret += ReportUtils.ConvertToEscaping(this.Kostentraeger);
                ret += ReportUtils.SmallIsolator;

                if (this.DatumVon > DateTime.MinValue)
                    ret += this.DatumVon.ToString("ddMMyyyy");

                ret += ReportUtils.SmallIsolator;
                if (this.DatumBis > DateTime.MinValue)
                    ret += this.DatumBis.ToString("ddMMyyyy");

                ret += ReportUtils.SmallIsolator;
                if (!string.IsNullOrEmpty(this.KostenstelleSelektion))
                    ret += ReportUtils.ConvertToEscaping(this.KostenstelleSelektion);

                ret += ReportUtils.SmallIsolator;
                if (!string.IsNullOrEmpty(this.KostentraegerSelektion))
                    ret += ReportUtils.ConvertToEscaping(this.KostentraegerSelektion);

                ret += ReportUtils.SmallIsolator;
                if (this.KostenstelleGruppenauswertung)
                    ret += 1;

                ret += ReportUtils.SmallIsolator;
                if (this.KostentraegerGruppenauswertung)
                    ret += 1;

                ret += ReportUtils.SmallIsolator;
                // The default, KontoGegenkonto, is left out. Datum is written as '1' and
                // Buchungsnummer as '2'.
                if (this.SortValue != KtoDruckListeSortValues.KontoGegenkonto)
                    ret += (int)this.SortValue;

                ret += ReportUtils.SmallIsolator;
                if (this.Kontensummen)
                    ret += 1;

                ret += ReportUtils.SmallIsolator;
                // GuVKonten is left out, so an empty field 10 and a missing one both read back as
                // GuVKonten.
                if (this.KontenChoice != KtoDruckListeKontenChoice.GuVKonten)
                    ret += (int)this.KontenChoice;

                ret += ReportUtils.SmallIsolator;
                // This second isolator in a row writes index 11 as an always-empty field, so
                // KontenChoiceKontenauswahl lands at index 12 and the number at index 13. Dropping
                // it would shift both fields down by one, and ParseSettings would read them from
                // the wrong positions.
                ret += ReportUtils.SmallIsolator;
                if (!string.IsNullOrEmpty(this.KontenChoiceKontenauswahl))
                    ret += ReportUtils.ConvertToEscaping(this.KontenChoiceKontenauswahl);

                ret += ReportUtils.SmallIsolator;
                // Zero is left out and read back as 0 from the empty field.
                if (this.KontenChoiceBwaGliederungNr != 0)
                    ret += this.KontenChoiceBwaGliederungNr;

                ret += ReportUtils.SmallIsolator;
                // As in UmbListe, the length checks in ParseSettings cover whatever this call
                // removes.
                ret = ReportUtils.TrimUnusedIsolators(ret, ReportUtils.SmallIsolator);
                return ret;
            }

           #region INotifyPropertyChanged Member

            /// <summary>
            /// PropertyChangedEventHandler
            /// </summary>
            [field: NonSerialized]
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// PropertyChanged Method
            /// </summary>
            /// <param name="propertyName">name of the changed property</param>
            private void OnPropertyChanged(string propertyName)
            {
                // PropertyChanged is raised synchronously. The forwarding handler from
                // ReportSettingsSolmerex therefore runs and raises ListeKtoDruck before the setter
                // returns.
                if (this.PropertyChanged != null)
                    this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
            #endregion
        }

        /// <summary>
        /// Settings Class for 'ListeBwaKomp'
        /// </summary>
        [Serializable]
        public sealed class BwaKompListe : INotifyPropertyChanged
        {
            /// <summary>
            /// Declared first but stored last, at index 11 of the text.
            /// </summary>
            private int gliederungNr;
            private string kostenstelle;
            private string kostentraeger;
            /// <summary>
            /// One flag covers Kostenstellen and Kostentraeger alike. It is stored at index 3 as
            /// '1' when true.
            /// </summary>
            private bool kostenstelleTraegerKumulationVorjahre;
            private DateTime datumVon;
            private DateTime datumBis;
            private string kostenstelleSelektion;
            private string kostentraegerSelektion;
            private bool kostenstelleGruppenauswertung;
            private bool kostentraegerGruppenauswertung;
            /// <summary>
            /// Positionen is stored as text and escaped like the other strings. This class does not
            /// split or check the semicolon-separated numbers.
            /// </summary>
            private string positionen;

            /// <summary>
            /// The constructor is internal. The only instance is created and subscribed to by the
            /// ReportSettingsSolmerex constructor.
            /// </summary>
            internal BwaKompListe() {}

            /// <summary>
            /// Gets or sets BWA Gliederung Nr
            /// </summary>
            public int GliederungNr
            {
                get
                {
                    return this.gliederungNr;
                }

                set
                {
                    // A GliederungNr of 0 counts as unset and is written as an empty field.
                    if (this.gliederungNr != value)
                    {
                        this.gliederungNr = value;
                        this.OnPropertyChanged("GliederungNr");
                    }
                }
            }

            /// <summary>
            /// Gets or sets Kostenstelle
            /// Range-Angaben möglich
            /// </summary>
            [DisplayName("Kostenstelle")]
            [Description("Angabe wenn Wirtschaftsgüter nur von bestimmte Kostenstellen gedruckt werden sollen (Kostenstellenbereichangabe erlaubt, z.B.: '100;101;200-250'")]
            public string Kostenstelle
            {
                get
                {
                    return this.kostenstelle;
                }

                set
                {
                    if (this.kostenstelle != value)
                    {
                        this.kostenstelle = value;
                        this.OnPropertyChanged("Kostenstelle");
                    }
                }
            }

            /// <summary>
            /// Gets or sets Kostentraeger
            /// Range angaben möglich
            /// </summary>
            [DisplayName("Kostenträger")]
            [Description("Angabe wenn BWA nur von bestimmte Kostenträger gedruckt werden sollen (Kostenstellenbereichangabe erlaubt, z.B.: '100;101;200-250'")]
            public string Kostentraeger
            {
                get
                {
                    return this.kostentraeger;
                }

                set
                {
                    if (this.kostentraeger != value)
                    {
                        this.kostentraeger = value;
                        this.OnPropertyChanged("Kostentraeger");
                    }
                }
            }

            /// <summary>
            /// Gets or sets KostenstelleTraegerKumulationVorjahre
            /// </summary>
            [TypeConverter(typeof(JaNeinConverter))]
            [DisplayName("Kostenstellen mit Kumulation Vorjahre")]
            [Description("Legt fest ob die Kostenstellenwerte mit Kumulation der Vorjahre geliefert werden sollen")]
            public bool KostenstelleTraegerKumulationVorjahre
            {
                get
                {
                    return this.kostenstelleTraegerKumulationVorjahre;
                }

                set
                {
                    // Changing this flag raises KostenstelleTraegerKumulationVorjahre, which the
                    // outer object forwards as ListeBwaKomp.
                    if (this.kostenstelleTraegerKumulationVorjahre != value)
                    {
                        this.kostenstelleTraegerKumulationVorjahre = value;
                        this.OnPropertyChanged("KostenstelleTraegerKumulationVorjahre");
                    }
                }
            }

            /// <summary>
            /// "Gets or sets date von
            /// </summary>
            [Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")]
            [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
            public DateTime DatumVon
            {
                get
                {
                    return this.datumVon;
                }

                set
                {
                    if (this.datumVon != value)
                    {
                        this.datumVon = value;
                        this.OnPropertyChanged("DatumVon");
                    }
                }
            }

            /// <summary>
            /// "Gets or sets date bis
            /// </summary>
            [Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")]
            [TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
            public DateTime DatumBis
            {
                get
                {
                    return this.datumBis;
                }

                set
                {
                    if (this.datumBis != value)
                    {
                        this.datumBis = value;
                        this.OnPropertyChanged("DatumBis");
                    }
                }
            }

            /// <summary>
            /// Gets or sets KostenstelleSelektion
            /// </summary>
            [DisplayName("Kostenstelle Selektion")]
            [Description("Nur Kostenstellen laut Selektion heranziehen")]
            public string KostenstelleSelektion
            {
                get
                {
                    return this.kostenstelleSelektion;
                }

                set
                {
                    if (this.kostenstelleSelektion != value)
                    {
                        this.kostenstelleSelektion = value;
                        this.OnPropertyChanged("KostenstelleSelektion");
                    }
                }
            }

            /// <summary>
            /// Gets or sets KostentraegerSelektion
            /// </summary>
            [DisplayName("Kostenträger Selektion")]
            [Description("Nur Kostenträger laut Selektion heranziehen")]
            public string KostentraegerSelektion
            {
                get
                {
                    return this.kostentraegerSelektion;
                }

                set
                {
                    if (this.kostentraegerSelektion != value)
                    {
                        this.kostentraegerSelektion = value;
                        this.OnPropertyChanged("KostentraegerSelektion");
                    }
                }
            }

            /// <summary>
            /// Gets or sets KostenstelleGruppenauswertung
            /// Kostenstellen wie gruppiert auswerten
            /// </summary>
            [DisplayName("Kostenstelle Gruppenauswertung")]
            [Description("Kostenstellen als Gruppenauswertung ausgeben")]
            public bool KostenstelleGruppenauswertung
            {
                get
                {
                    return this.kostenstelleGruppenauswertung;
                }

                set
                {
                    if (this.kostenstelleGruppenauswertung != value)
                    {
                        this.kostenstelleGruppenauswertung = value;
                        this.OnPropertyChanged("KostenstelleGruppenauswertung");
                    }
                }
            }

            /// <summary>
            /// Gets or sets KostentraegerGruppenauswertung
            /// Kostenträger wie gruppiert auswerten
            /// </summary>
            [DisplayName("Kostenträger Gruppenauswertung")]
            [Description("Kostenträger als Gruppenauswertung ausgeben")]
            public bool KostentraegerGruppenauswertung
            {
                get
                {
                    return this.kostentraegerGruppenauswertung;
                }

                set
                {
                    if (this.kostentraegerGruppenauswertung != value)
                    {
                        this.kostentraegerGruppenauswertung = value;
                        this.OnPropertyChanged("KostentraegerGruppenauswertung");
                    }
                }
            }

            /// <summary>
            /// Gets or sets SettingsString with PositionsNr to print
            /// </summary>
            [DisplayName("Positionen")]
            [Description("Angabe der Positionen die als Spalten gedruckt werden sollen (Positionsangaben Semikolon getrennt z.B.: '200;300;600;800'")]
            public string Positionen
            {
                get
                {
                    return this.positionen;
                }

                set
                {
                    // The same change rule applies as for the other strings: an equal text raises
                    // nothing.
                    if (this.positionen != value)
                    {
                        this.positionen = value;
                        this.OnPropertyChanged("Positionen");
                    }
                }
            }

            /// <summary>
            /// Parses Settings
            /// </summary>
            /// <param name="settings">settings to parse</param>
            public void ParseSettings(string settings)
            {
                // Field positions: 1 Kostenstelle, 2 Kostentraeger, 3
                // KostenstelleTraegerKumulationVorjahre, 4 DatumVon, 5 DatumBis, 6 and 7 the
                // selections, 8 and 9 the Gruppenauswertung flags, 10 Positionen, 11 GliederungNr.
                // Index 0 is never read, and CreateSettings always leaves it empty.
                string[] sArr = (settings ?? string.Empty).Split(new string[] { ReportUtils.SmallIsolator }, StringSplitOptions.None);
                int tValue;
                DateTime dateValue;

                // Reading starts at index 1, so the length check needs at least two fields. Text
                // without any SmallIsolator sets Kostenstelle to string.Empty.
                if (sArr.Length > 1 && !string.IsNullOrEmpty(sArr[1]))
                    this.Kostenstelle = ReportUtils.ConvertFromEscaping(sArr[1]);
                else
                    this.Kostenstelle = string.Empty;

                if (sArr.Length > 2 && !string.IsNullOrEmpty(sArr[2]))
                    this.Kostentraeger = ReportUtils.ConvertFromEscaping(sArr[2]);
                else
                    this.Kostentraeger = string.Empty;

                // Only the integer 1 sets the Kumulation flag.
                if (sArr.Length > 3 && int.TryParse(sArr[3], out tValue))
                    this.KostenstelleTraegerKumulationVorjahre = tValue == 1;
                else
                    this.KostenstelleTraegerKumulationVorjahre = false;

                // Dates sit at positions 4 and 5 here, not 2 and 3 as in the other two lists. Code
                // that shares parse logic across the lists must use each list's own positions.
                if (sArr.Length > 4 && DateTime.TryParseExact(sArr[4], "ddMMyyyy", null, DateTimeStyles.None, out dateValue))
                    this.DatumVon = dateValue;
                else
                    this.DatumVon = DateTime.MinValue;

                if (sArr.Length > 5 && DateTime.TryParseExact(sArr[5], "ddMMyyyy", null, DateTimeStyles.None, out dateValue))
                    this.DatumBis = dateValue;
                else
                    this.DatumBis = DateTime.MinValue;

                if (sArr.Length > 6 && !string.IsNullOrEmpty(sArr[6]))
                    this.KostenstelleSelektion = ReportUtils.ConvertFromEscaping(sArr[6]);
                else
                    this.KostenstelleSelektion = string.Empty;

                if (sArr.Length > 7 && !string.IsNullOrEmpty(sArr[7]))
                    this.KostentraegerSelektion = ReportUtils.ConvertFromEscaping(sArr[7]);
                else
                    this.KostentraegerSelektion = string.Empty;

                if (sArr.Length > 8 && int.TryParse(sArr[8], out tValue))
                    this.KostenstelleGruppenauswertung = tValue == 1;
                else
                    this.KostenstelleGruppenauswertung = false;

                if (sArr.Length > 9 && int.TryParse(sArr[9], out tValue))
                    this.KostentraegerGruppenauswertung = tValue == 1;
                else
                    this.KostentraegerGruppenauswertung = false;

                // Positionen comes back through ConvertFromEscaping, and an empty field gives
                // string.Empty.
                if (sArr.Length > 10 && !string.IsNullOrEmpty(sArr[10]))
                    this.Positionen = ReportUtils.ConvertFromEscaping(sArr[10]);
                else
                    this.Positionen = string.Empty;

                // GliederungNr is read last, from index 11. Empty or non-numeric text gives 0.
                if (sArr.Length > 11 && int.TryParse(sArr[11], out tValue))
                    this.GliederungNr = tValue;
                else
                    this.GliederungNr = 0;
            }

            /// <summary>
            /// Creates Settings
            /// </summary>
            /// <returns>string containing Settings</returns>
            public string CreateSettings()
            {
                // Writes fields 0 to 11, each closed by SmallIsolator, which makes twelve
                // isolators in all before trimming.
                string ret = string.Empty;

                // Zweimaliger Isolator Beginn da ein Feld wegeliert wurde
                ret += ReportUtils.SmallIsolator;

                // Because of the empty field 0 written above, Kostenstelle lands at index 1, where
                // ParseSettings reads it.
                if (!string.IsNullOrEmpty(this.Kostenstelle))
                    ret += ReportUtils.ConvertToEscaping(this.Kostenstelle);

                ret += ReportUtils.SmallIsolator;
                if (!string.IsNullOrEmpty(this.Kostentraeger))
                    ret += ReportUtils.ConvertToEscaping(this.Kostentraeger);
                ret += ReportUtils.SmallIsolator;
                // The Kumulation flag at index 3 is '1' when true and empty when false.
                if (this.KostenstelleTraegerKumulationVorjahre)
                    ret += 1;

                ret += ReportUtils.SmallIsolator;
                if (this.DatumVon > DateTime.MinValue)
                    ret += this.DatumVon.ToString("ddMMyyyy");

                ret += ReportUtils.SmallIsolator;
                if (this.DatumBis > DateTime.MinValue)
                    ret += this.DatumBis.ToString("ddMMyyyy");

                ret += ReportUtils.SmallIsolator;
                if (!string.IsNullOrEmpty(this.KostenstelleSelektion))
                    ret += ReportUtils.ConvertToEscaping(this.KostenstelleSelektion);

                ret += ReportUtils.SmallIsolator;
                if (!string.IsNullOrEmpty(this.KostentraegerSelektion))
                    ret += ReportUtils.ConvertToEscaping(this.KostentraegerSelektion);

                ret += ReportUtils.SmallIsolator;
                if (this.KostenstelleGruppenauswertung)
                    ret += 1;

                ret += ReportUtils.SmallIsolator;
                if (this.KostentraegerGruppenauswertung)
                    ret += 1;

                ret += ReportUtils.SmallIsolator;
                // Positionen at index 10 is escaped like the other strings.
                if (!string.IsNullOrEmpty(this.Positionen))
                    ret += ReportUtils.ConvertToEscaping(this.Positionen);

                ret += ReportUtils.SmallIsolator;
                // GliederungNr at index 11 is left empty when it is 0.
                if (this.GliederungNr != 0)
                    ret += this.GliederungNr;

                ret += ReportUtils.SmallIsolator;
                // The text is trimmed with the same SmallIsolator it was built with, and
                // ParseSettings then reads it by position.
                ret = ReportUtils.TrimUnusedIsolators(ret, ReportUtils.SmallIsolator);

                return ret;
            }

           #region INotifyPropertyChanged Member

            /// <summary>
            /// PropertyChangedEventHandler
            /// </summary>
            [field: NonSerialized]
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// PropertyChanged Method
            /// </summary>
            /// <param name="propertyName">name of the changed property</param>
            private void OnPropertyChanged(string propertyName)
            {
                // The event is raised only when a handler is attached. Nested changes reach
                // ReportSettingsSolmerex through this path, through the handler set in its constructor.
                if (this.PropertyChanged != null)
                    this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
            #endregion
        }

        /// <summary>
        /// KTO Druck sortierung
        /// </summary>
        [TypeConverter(typeof(DescriptiveEnumConverter))]
        public enum KtoDruckListeSortValues
        {
            /// <summary>
            /// Alles innerhalb der Kostenstelle nach Konto/Gegenkonto sortiert
            /// </summary>
            [Description("Konto/Gegenkonto")]
            KontoGegenkonto,

            /// <summary>
            /// Alles innerhalb der Kostenstelle nach Datum sortiert
            /// </summary>
            Datum,

            /// <summary>
            /// Alles innerhalb der Kostenstelle nach Buchungsnummer sortiert
            /// </summary>
            Buchungsnummer
        }

        /// <summary>
        /// KtoDruckListe Konten Choice
        /// </summary>
        [TypeConverter(typeof(DescriptiveEnumConverter))]
        public enum KtoDruckListeKontenChoice
        {
            /// <summary>
            /// nur Ertrags- und Aufwandskonten
            /// </summary>
            [Description("alle GuV Konten")]
            GuVKonten,

            /// <summary>
            /// nur Konten mit Angabe in KostentraegerBWA oder KostentraegerBWA2
            /// </summary>
            [Description("lt. BWA-Gliederung")]
            BWAGliederung,

            /// <summary>
            /// Konten-Range angabe
            /// </summary>
            [Description("freie Kontenauswahl ")]
            Kontenauswahl
        }
    }
}
