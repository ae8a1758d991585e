/*
 * Holds report settings for listings whose columns come from the properties of SachkontoHistory,
 * PersonenkontoHistory, KostenstelleHistory or KostenstellengruppeHistory, and turns them into and
 * out of one delimited string. ReportSettingsStamm carries a TypeStamm plus four nested
 * list-setting objects, all created up front. TypeStamm decides which one of those lists
 * CreateInheritedSettings writes and ParseInheritedSettings reads back. Each list builds its
 * selectable PropertyColumn entries by reflection and keeps its own fixed field layout between
 * SmallIsolator separators. Change notifications bubble upward: a column reports its change, its
 * list reports PropertyColumns, and the outer object reports the list's property name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Collections.ObjectModel;
using System.Reflection;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen.Design;
using Vallalia.Kanzlei;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Report settings whose Type is always Stamm. Which nested list settings are persisted depends
    /// on TypeStamm, which the constructor sets and ParseOwnSettings may later replace.
    /// </summary>
    [Serializable()]
    public sealed class ReportSettingsStamm : ReportSettingsBase
    {
        /// <summary>
        /// One settings object per list kind. All four exist for every instance, whatever TypeStamm
        /// is, but only the one matching TypeStamm goes into the inherited-settings string.
        /// </summary>
        private readonly SachkontenListe listeSachkonten;
        private readonly PersonenkontenListe listePersonenkonten;
        private readonly SolmerexKtrListe listeSolmerexKtr;
        private readonly SolmerexKtrGruppeListe listeSolmerexKtrGruppe;

        /// <summary>
        /// Creates all four list settings and forwards each one's PropertyChanged as a change of
        /// the matching outer property. A toggle of a single column's Selected in the Sachkonten
        /// list therefore ends up as a ListeSachkonten notification on this object.
        /// </summary>
        internal ReportSettingsStamm(ReportStammTypes typeStamm)
        {
            TypeStamm = typeStamm;
            listeSachkonten = new SachkontenListe();
            // The sender and event args are dropped, so listeners on this object learn only which
            // list changed, not which member inside it.
            listeSachkonten.PropertyChanged += (os, oe) => OnPropertyChanged("ListeSachkonten");
            listePersonenkonten = new PersonenkontenListe();
            listePersonenkonten.PropertyChanged += (os, oe) => OnPropertyChanged("ListePersonenkonten");
            listeSolmerexKtr = new SolmerexKtrListe();
            listeSolmerexKtr.PropertyChanged += (os, oe) => OnPropertyChanged("ListeSolmerexKtr");
            listeSolmerexKtrGruppe = new SolmerexKtrGruppeListe();
            listeSolmerexKtrGruppe.PropertyChanged += (os, oe) => OnPropertyChanged("ListeSolmerexKtrGruppe");
        }


        /// <summary>
        /// Fixed to Stamm. There is no setter, so the report type always matches this class.
        /// </summary>
        public override ReportTypes Type
        {
            get { return ReportTypes.Stamm; }
        }

        /// <summary>
        /// Backing field for HotlineShowObjectIds. Like the two hotline values below, it is not
        /// part of the string built by CreateInheritedSettings, so it lives only in the object
        /// itself.
        /// </summary>
        bool hotlineShowObjectIds;
        public bool HotlineShowObjectIds
        {
            get { return hotlineShowObjectIds; }
            set
            {
                // Assigning the value already stored raises no notification. Every notifying
                // setter in this file uses the same guard.
                if (hotlineShowObjectIds != value)
                {
                    hotlineShowObjectIds = value;
                    OnPropertyChanged("HotlineShowObjectIds");
                }
            }
        }


        /// <summary>
        /// Hotline archive marker, compared with the type's != operator before assignment, so the
        /// notification fires only when the value differs.
        /// </summary>
        Vallalia.ArchivKennzeichnen hotlineFromArchiv;
        public Vallalia.ArchivKennzeichnen HotlineFromArchiv
        {
            get { return hotlineFromArchiv; }
            set
            {
                if (hotlineFromArchiv != value)
                {
                    hotlineFromArchiv = value;
                    OnPropertyChanged("HotlineFromArchiv");
                }
            }
        }


        /// <summary>
        /// Kontenplan number belonging to HotlineFromArchiv. It stays 0 until it is set.
        /// </summary>
        long hotlineFromArchivKontenplanNr;
        public long HotlineFromArchivKontenplanNr
        {
            get { return hotlineFromArchivKontenplanNr; }
            set
            {
                if (hotlineFromArchivKontenplanNr != value)
                {
                    hotlineFromArchivKontenplanNr = value;
                    OnPropertyChanged("HotlineFromArchivKontenplanNr");
                }
            }
        }


        /// <summary>
        /// Hidden from property grids and IntelliSense. Each read returns a freshly constructed
        /// default BuchungBilanzTypen and writes are discarded, so nothing assigned here is kept.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public sealed override BuchungBilanzTypen WertHerkunft
        {
            get { return new BuchungBilanzTypen(); }
            set { }
        }

        /// <summary>
        /// The same constant origin for every Stamm report.
        /// </summary>
        public sealed override DokumentHerkunft AuswertungHerkunft
        {
            get { return DokumentHerkunft.Auswertung_Sonstige; }
        }

        /// <summary>
        /// Always None for this settings class.
        /// </summary>
        public override ProzAuswertungstyp VallaliaMandantAuswertungstyp
        {
            get { return ProzAuswertungstyp.None; }
        }

        /// <summary>
        /// Always false, and the setter ignores its value, so assigning true is dropped without
        /// error. It is hidden from designers like WertHerkunft.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool UseVerdichtungskonto
        {
            get { return false; }
            set { }
        }

        /// <summary>
        /// Selects which nested list is persisted. The private setter is used by the constructor
        /// and by ParseOwnSettings, which overwrites it when a stored string carries a numeric
        /// type.
        /// </summary>
        public ReportStammTypes TypeStamm
        {
            get;
            private set;
        }


        /// <summary>
        /// Always the instance created in the constructor. There is no setter, so callers change
        /// the returned object rather than replacing it.
        /// </summary>
        [DisplayName("Sachkonten")]
        [Description("Einstellungen der Sachkontenliste")]
        public SachkontenListe ListeSachkonten
        {
            get
            {
                return listeSachkonten;
            }
        }


        [DisplayName("Personenkonten")]
        [Description("Einstellungen der Personenkontenliste")]
        public PersonenkontenListe ListePersonenkonten
        {
            get
            {
                return listePersonenkonten;
            }
        }


        [DisplayName("Kostenstellen/-träger")]
        [Description("Einstellungen für die Liste der Kostenstellen/-träger")]
        public SolmerexKtrListe ListeSolmerexKtr
        {
            get
            {
                return listeSolmerexKtr;
            }
        }


        [DisplayName("Gruppen der Kostenstellen/-träger")]
        [Description("Einstellungen für die Liste der Gruppen der Kostenstellen/-träger")]
        public SolmerexKtrGruppeListe ListeSolmerexKtrGruppe
        {
            get
            {
                return listeSolmerexKtrGruppe;
            }
        }


        /// <summary>
        /// Reads a string produced by CreateInheritedSettings. Part 0, before the first
        /// BigIsolator, holds the own settings; part 1 holds the settings of the list chosen by
        /// TypeStamm; any further parts are ignored. Order matters: the own settings are parsed
        /// first because they may change TypeStamm, and the updated value decides which list
        /// receives part 1.
        /// </summary>
        public override void ParseInheritedSettings(string inhString)
        {
            // Null becomes an empty string. StringSplitOptions.None keeps empty parts, so
            // positions stay fixed; for empty input, Split returns one empty element.
            string[] inheritedSettings = (inhString ?? string.Empty).Split(new string[] { ReportUtils.BigIsolator }, StringSplitOptions.None);

            // Split always yields at least one element, so this holds. An empty own part leaves
            // TypeStamm unchanged because int.TryParse fails on it.
            if (inheritedSettings.Length > 0)
            {
                // Parse ownSettings
                ParseOwnSettings(inheritedSettings[0]);
            }
            // Input without any BigIsolator leaves every list untouched. An empty second part is
            // different: the list's ParseSettings turns it into that list's defaults.
            if (inheritedSettings.Length > 1)
            {
                // Parse innerSettings
                if (TypeStamm == ReportStammTypes.Sachkonten)
                {
                    // Debitoren and Kreditoren share ListePersonenkonten. Kostenstellen and
                    // Kostentraeger share ListeSolmerexKtr, and their group types share
                    // ListeSolmerexKtrGruppe. A TypeStamm that matches none of the four branches
                    // parses nothing.
                    ListeSachkonten.ParseSettings(inheritedSettings[1]);
                }
                else if (TypeStamm == ReportStammTypes.Debitoren || TypeStamm == ReportStammTypes.Kreditoren)
                {
                    ListePersonenkonten.ParseSettings(inheritedSettings[1]);
                }
                else if (TypeStamm == ReportStammTypes.Kostenstellen || TypeStamm == ReportStammTypes.Kostentraeger)
                {
                    ListeSolmerexKtr.ParseSettings(inheritedSettings[1]);
                }
                else if (TypeStamm == ReportStammTypes.Kostenstellengruppen || TypeStamm == ReportStammTypes.Kostentraegergruppen)
                {
                    ListeSolmerexKtrGruppe.ParseSettings(inheritedSettings[1]);
                }
            }
        }

        /// <summary>
        /// Builds own settings, BigIsolator, the chosen list's settings, BigIsolator. Only the list
        /// matching TypeStamm is written; the other three are not saved and are not restored by
        /// ParseInheritedSettings.
        /// </summary>
        public override string CreateInheritedSettings()
        {
            string ret = string.Empty;

            ret += CreateOwnSettings();
            // Appended even when the list part turns out empty, so for any TypeStamm with a list,
            // ParseInheritedSettings finds part 1 and resets that list.
            ret += ReportUtils.BigIsolator;

            if (TypeStamm == ReportStammTypes.Sachkonten)
            {
                ret += ListeSachkonten.CreateSettings();
            }
            else if (TypeStamm == ReportStammTypes.Debitoren || TypeStamm == ReportStammTypes.Kreditoren)
            {
                ret += ListePersonenkonten.CreateSettings();
            }
            else if (TypeStamm == ReportStammTypes.Kostenstellen || TypeStamm == ReportStammTypes.Kostentraeger)
            {
                ret += ListeSolmerexKtr.CreateSettings();
            }
            else if (TypeStamm == ReportStammTypes.Kostenstellengruppen || TypeStamm == ReportStammTypes.Kostentraegergruppen)
            {
                ret += ListeSolmerexKtrGruppe.CreateSettings();
            }
            else
            {
                // A TypeStamm outside the four groups writes an empty middle part, and
                // ParseInheritedSettings likewise skips every list for it.
                ret += string.Empty;
            }

            // The closing BigIsolator makes a third, empty part on split, which
            // ParseInheritedSettings does not read.
            ret += ReportUtils.BigIsolator;

            return ret;
        }

        /// <summary>
        /// Own settings are SmallIsolator-separated. Only the first field, the numeric TypeStamm,
        /// is read; further fields are ignored.
        /// </summary>
        private void ParseOwnSettings(string ownSettings)
        {
            string[] parts = (ownSettings ?? string.Empty).Split(new string[] { ReportUtils.SmallIsolator }, StringSplitOptions.None);
            int tmp;

            // A non-numeric or empty first field keeps the TypeStamm given to the constructor or
            // set by an earlier parse.
            if (parts.Length > 0 &&
                int.TryParse(parts[0], out tmp))
            {
                TypeStamm = (ReportStammTypes)tmp;
            }
        }

        /// <summary>
        /// Writes TypeStamm as its integer value, not its name, then hands the text to
        /// TrimUnusedIsolators. ParseOwnSettings reads it back with int.TryParse.
        /// </summary>
        private string CreateOwnSettings()
        {
            string ret = string.Empty;

            // int plus string concatenates, so a type whose value is 3 becomes "3" followed by
            // SmallIsolator.
            ret += (int)TypeStamm + ReportUtils.SmallIsolator;

            return ReportUtils.TrimUnusedIsolators(ret, ReportUtils.SmallIsolator);
        }


        /// <summary>
        /// Settings for the SachkontoHistory list: a Konto filter, a history flag, two archive-link
        /// flags, column selection, sort column and sort direction. They are stored as seven
        /// SmallIsolator fields in that order.
        /// </summary>
        [Serializable()]
        public sealed class SachkontenListe : INotifyPropertyChanged
        {
            /// <summary>
            /// Sort column used when none is stored or the stored name matches no column.
            /// CreateSettings writes it as an empty field.
            /// </summary>
            private const string defaultSortColumn = "Id";
            private string konto;
            private bool mitHistorie;
            private bool archivverbindungenAnzeigen;
            private bool archivverbindungenFarblich;
            /// <summary>
            /// Filled once in the constructor and never added to or removed from afterwards. Only
            /// each column's Selected changes, and list position equals OrderNr.
            /// </summary>
            private List<PropertyColumn> columns;
            /// <summary>
            /// Refers to one of the entries in columns, or is null if the history type has no Id
            /// property.
            /// </summary>
            private PropertyColumn sortColumn;
            private bool sortDesc;

            /// <summary>
            /// Creates one PropertyColumn per browsable SachkontoHistory property, in the order
            /// GetPropertiesListBrowsable returns them. It preselects Id and BezeichnungFibu and
            /// starts with Id as the sort column.
            /// </summary>
            internal SachkontenListe()
            {
                columns = new List<PropertyColumn>();
                foreach (PropertyInfo pInfo in SachkontoHistory.GetPropertiesListBrowsable())
                {
                    PropertyColumn col = new PropertyColumn();
                    col.Name = pInfo.Name;
                    // The property name is the label whenever no DisplayNameAttribute is found.
                    col.DisplayName = pInfo.Name;
                    col.Description = string.Empty;

                    // inherit is false, so attributes declared only on a base property are not
                    // picked up. Only the first attribute returned is used.
                    object[] attr = pInfo.GetCustomAttributes(typeof(DisplayNameAttribute), false);
                    if (attr != null &&
                        attr.Length > 0)
                    {
                        DisplayNameAttribute dNameAttr = attr[0] as DisplayNameAttribute;
                        if (dNameAttr != null)
                        {
                            col.DisplayName = dNameAttr.DisplayName;
                        }
                    }

                    attr = pInfo.GetCustomAttributes(typeof(DescriptionAttribute), false);
                    if (attr != null &&
                        attr.Length > 0)
                    {
                        DescriptionAttribute descAttr = attr[0] as DescriptionAttribute;
                        if (descAttr != null)
                        {
                            col.Description = descAttr.Description;
                        }
                    }

                    // Zero-based position in columns; the third property gets 2.
                    col.OrderNr = columns.Count;
                    // Selection is set before the handler is attached, so the initial defaults
                    // raise no notification to this list.
                    col.Selected = IsDefaultPropertyColumn(col.Name);
                    columns.Add(col);
                    // From now on, any change on this column is reported by the list as a
                    // PropertyColumns change.
                    col.PropertyChanged += propertyColumn_PropertyChanged;
                }

                // FirstOrDefault yields null when there is no Id property. CreateSettings checks
                // SortColumn for null before reading its name.
                sortColumn = columns.FirstOrDefault(x => x.Name == defaultSortColumn);
            }


            /// <summary>
            /// Kept as free text. The range syntax is not checked here; it is only escaped when
            /// CreateSettings writes it.
            /// </summary>
            [DisplayName("Konto")]
            [Description("Angabe wenn nur bestimmte Konten gedruckt werden sollen (Kontenbereichangabe erlaubt, z.B.: \"50;51;1000 - 2000\")")]
            public string Konto
            {
                get { return konto; }
                set
                {
                    if (konto != value)
                    {
                        konto = value;
                        OnPropertyChanged("Konto");
                    }
                }
            }


            [DisplayName("Mit Historie")]
            [Description("Ob die historischen Stammdatenänderungen angezeigt werden sollen")]
            public bool MitHistorie
            {
                get { return mitHistorie; }
                set
                {
                    if (mitHistorie != value)
                    {
                        mitHistorie = value;
                        OnPropertyChanged("MitHistorie");
                    }
                }
            }


            [DisplayName("Archivverbindungen anzeigen")]
            [Description("Ob mit ausgegebenen werden soll welche Eigenschaften mit dem Archiv verbunden sind")]
            public bool ArchivverbindungenAnzeigen
            {
                get { return archivverbindungenAnzeigen; }
                set
                {
                    if (archivverbindungenAnzeigen != value)
                    {
                        archivverbindungenAnzeigen = value;
                        OnPropertyChanged("ArchivverbindungenAnzeigen");
                    }
                }
            }


            [DisplayName("Archivverbindungen farblich")]
            [Description("Wenn Archivverbindungen angzeigt werden sollen ob diese farblich dargestellt werden sollen")]
            public bool ArchivverbindungenFarblich
            {
                get { return archivverbindungenFarblich; }
                set
                {
                    if (archivverbindungenFarblich != value)
                    {
                        archivverbindungenFarblich = value;
                        OnPropertyChanged("ArchivverbindungenFarblich");
                    }
                }
            }

            /// <summary>
            /// Returns a new read-only wrapper over the same list on each call. Callers can change
            /// a column's Selected but cannot add, remove or reorder columns.
            /// </summary>
            public ReadOnlyCollection<PropertyColumn> PropertyColumns
            {
                get { return columns.AsReadOnly(); }
            }


            /// <summary>
            /// The setter compares by reference, since PropertyColumn defines no equality of its
            /// own.
            /// </summary>
            [DisplayName("Sortierspalte")]
            [Description("Spalte nach der Konten sortiert werden sollen")]
            public PropertyColumn SortColumn
            {
                get { return sortColumn; }
                set
                {
                    if (sortColumn != value)
                    {
                        sortColumn = value;
                        OnPropertyChanged("SortColumn");
                    }
                }
            }


            /// <summary>
            /// The TypeConverter attribute only affects how designers convert the value.
            /// CreateSettings still writes it as 1 or nothing.
            /// </summary>
            [DisplayName("Sortierung Absteigend")]
            [Description("Bestimmt ob die Konten absteigend sortiert werden sollen")]
            [TypeConverter(typeof(JaNeinConverter))]
            public bool SortDesc
            {
                get { return sortDesc; }
                set
                {
                    if (sortDesc != value)
                    {
                        sortDesc = value;
                        OnPropertyChanged("SortDesc");
                    }
                }
            }


            /// <summary>
            /// Applies a string from CreateSettings as a full reset, not a merge. Each of the seven
            /// fields that is missing, empty or unparsable sets its property back to the default.
            /// ParseSettings("") or ParseSettings(null) therefore gives an empty Konto, all flags
            /// off, Id and BezeichnungFibu selected, and Id ascending.
            /// </summary>
            public void ParseSettings(string settings)
            {
                string[] parts = (settings ?? string.Empty).Split(new string[] { ReportUtils.SmallIsolator }, StringSplitOptions.None);
                int tmp;

                // An empty first field gives string.Empty. Non-empty text is unescaped with
                // ConvertFromEscaping, the counterpart of ConvertToEscaping in CreateSettings.
                if (parts.Length > 0 &&
                    !string.IsNullOrEmpty(parts[0]))
                {
                    Konto = ReportUtils.ConvertFromEscaping(parts[0]);
                }
                else
                {
                    Konto = string.Empty;
                }

                // Only the number 1 means true; "0", "2" or an empty field give false. This
                // matches CreateSettings, which writes 1 or nothing.
                if (parts.Length > 1 &&
                    int.TryParse(parts[1], out tmp))
                {
                    MitHistorie = tmp == 1;
                }
                else
                {
                    MitHistorie = false;
                }

                // A non-empty column field replaces the whole selection. An empty one restores the
                // default pair Id and BezeichnungFibu.
                if (parts.Length > 2 &&
                    !string.IsNullOrEmpty(parts[2]))
                {
                    // Clearing first means that columns absent from the string end up unselected.
                    // Each actual change raises a PropertyColumns notification through the column
                    // handler.
                    foreach (var col in PropertyColumns)
                    {
                        col.Selected = false;
                    }
                    // The field is unescaped as a whole before splitting by TinyIsolator. The
                    // trailing TinyIsolator that CreateSettings adds leaves a last empty name,
                    // which matches no column.
                    string[] columnParts = ReportUtils.ConvertFromEscaping(parts[2]).Split(new string[] { ReportUtils.TinyIsolator }, StringSplitOptions.None);
                    foreach (string col in columnParts)
                    {
                        // Names are matched exactly and case-sensitively; names no current
                        // property has are skipped. The order in the string changes neither
                        // OrderNr nor column order.
                        var pCol = PropertyColumns.FirstOrDefault(x => x.Name == col);
                        if (pCol != null)
                        {
                            pCol.Selected = true;
                        }
                    }
                }
                else
                {
                    // Same default pair the constructor uses, applied column by column.
                    foreach (var col in PropertyColumns)
                    {
                        col.Selected = IsDefaultPropertyColumn(col.Name);
                    }
                }

                // Fields 3 and 4 exist only in this list's layout. The other three lists keep sort
                // column and direction at 3 and 4, so settings strings are not interchangeable
                // between list kinds.
                if (parts.Length > 3 &&
                    int.TryParse(parts[3], out tmp))
                {
                    ArchivverbindungenAnzeigen = tmp == 1;
                }
                else
                {
                    ArchivverbindungenAnzeigen = false;
                }

                if (parts.Length > 4 &&
                    int.TryParse(parts[4], out tmp))
                {
                    ArchivverbindungenFarblich = tmp == 1;
                }
                else
                {
                    ArchivverbindungenFarblich = false;
                }

                // Field 5 holds the sort column by name. An empty field, which is how the default
                // is written, selects Id.
                if (parts.Length > 5 &&
                    !string.IsNullOrEmpty(parts[5]))
                {
                    var propName = ReportUtils.ConvertFromEscaping(parts[5]);
                    PropertyColumn sortCol = PropertyColumns.FirstOrDefault(x => x.Name == propName);
                    // A stored name that matches no column falls back to Id rather than keeping
                    // the previous sort column.
                    if (sortCol == null)
                    {
                        sortCol = PropertyColumns.FirstOrDefault(x => x.Name == defaultSortColumn);
                    }
                    SortColumn = sortCol;
                }
                else
                {
                    SortColumn = PropertyColumns.FirstOrDefault(x => x.Name == defaultSortColumn);
                }

                if (parts.Length > 6 &&
                    int.TryParse(parts[6], out tmp))
                {
                    SortDesc = tmp == 1;
                }
                else
                {
                    SortDesc = false;
                }
            }

            /// <summary>
            /// Writes the seven fields in the order ParseSettings reads them, each followed by
            /// SmallIsolator, then passes the result through TrimUnusedIsolators. Example, with S
            /// and T for SmallIsolator and TinyIsolator: Konto "50;51", history on, Id and
            /// BezeichnungFibu selected, everything else default gives esc("50;51") S 1 S esc("Id"
            /// T "BezeichnungFibu" T) S S S S S before trimming.
            /// </summary>
            public string CreateSettings()
            {
                string ret = string.Empty;

                // Null and empty Konto both give an empty field, which ParseSettings reads back as
                // string.Empty.
                if (!string.IsNullOrEmpty(Konto))
                {
                    ret += ReportUtils.ConvertToEscaping(this.Konto);
                }
                ret += ReportUtils.SmallIsolator;

                // ret += 1 appends the digit "1". False appends nothing, giving an empty field
                // that ParseSettings reads as false.
                if (MitHistorie)
                {
                    ret += 1;
                }
                ret += ReportUtils.SmallIsolator;

                string spCol = string.Empty;
                // Lists selected columns in PropertyColumns order, each name followed by
                // TinyIsolator. The joined text is escaped once as a whole, the inverse of the
                // unescape-then-split in ParseSettings.
                foreach (var col in this.PropertyColumns.Where(x => x.Selected))
                {
                    spCol += col.Name + ReportUtils.TinyIsolator;
                }
                ret += ReportUtils.ConvertToEscaping(spCol);
                ret += ReportUtils.SmallIsolator;

                if (ArchivverbindungenAnzeigen)
                {
                    ret += 1;
                }
                ret += ReportUtils.SmallIsolator;

                if (ArchivverbindungenFarblich)
                {
                    ret += 1;
                }
                ret += ReportUtils.SmallIsolator;

                // A null sort column and the default Id column are both written as an empty field,
                // which ParseSettings turns back into Id.
                if (SortColumn != null &&
                    SortColumn.Name != defaultSortColumn)
                {
                    ret += ReportUtils.ConvertToEscaping(SortColumn.Name);
                }
                ret += ReportUtils.SmallIsolator;

                if (SortDesc)
                {
                    ret += 1;
                }
                ret += ReportUtils.SmallIsolator;

                // Every field is appended first so positions stay fixed. ParseSettings checks
                // parts.Length for each field, so a shortened tail reads back as defaults.
                ret = ReportUtils.TrimUnusedIsolators(ret, ReportUtils.SmallIsolator);

                return ret;
            }

            /// <summary>
            /// Columns preselected by the constructor, and by ParseSettings when no selection is
            /// stored.
            /// </summary>
            private bool IsDefaultPropertyColumn(string name)
            {
                return name == defaultSortColumn ||
                    name == "BezeichnungFibu";
            }

            /// <summary>
            /// Reports any column change, not only Selected, as PropertyColumns. The sender column
            /// is not passed on.
            /// </summary>
            private void propertyColumn_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                OnPropertyChanged("PropertyColumns");
            }

            /// <summary>
            /// The delegate field is excluded from serialization. Subscribers, including the
            /// forwarding set up by ReportSettingsStamm's constructor, are therefore not present on
            /// a deserialized copy.
            /// </summary>
            [field: NonSerialized()]
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Raises PropertyChanged only when a handler is attached, with this list as sender.
            /// </summary>
            private void OnPropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }


        /// <summary>
        /// Same pattern as SachkontenListe for PersonenkontoHistory, used for both Debitoren and
        /// Kreditoren. It has five fields (Konto, history, columns, sort column, sort direction)
        /// and no archive-link settings.
        /// </summary>
        [Serializable()]
        public sealed class PersonenkontenListe : INotifyPropertyChanged
        {
            private const string defaultSortColumn = "Id";
            private string konto;
            private bool mitHistorie;
            private List<PropertyColumn> columns;
            private PropertyColumn sortColumn;
            private bool sortDesc;

            /// <summary>
            /// Preselects Id and BezeichnungFibu like the Sachkonten list and, unlike the Solmerex
            /// lists, keeps the attribute label for Id.
            /// </summary>
            internal PersonenkontenListe()
            {
                columns = new List<PropertyColumn>();
                foreach (PropertyInfo pInfo in PersonenkontoHistory.GetPropertiesListBrowsable())
                {
                    PropertyColumn col = new PropertyColumn();
                    col.Name = pInfo.Name;
                    col.DisplayName = pInfo.Name;
                    col.Description = string.Empty;

                    object[] attr = pInfo.GetCustomAttributes(typeof(DisplayNameAttribute), false);
                    if (attr != null &&
                        attr.Length > 0)
                    {
                        DisplayNameAttribute dNameAttr = attr[0] as DisplayNameAttribute;
                        if (dNameAttr != null)
                        {
                            col.DisplayName = dNameAttr.DisplayName;
                        }
                    }

                    attr = pInfo.GetCustomAttributes(typeof(DescriptionAttribute), false);
                    if (attr != null &&
                        attr.Length > 0)
                    {
                        DescriptionAttribute descAttr = attr[0] as DescriptionAttribute;
                        if (descAttr != null)
                        {
                            col.Description = descAttr.Description;
                        }
                    }

                    col.OrderNr = columns.Count;
                    col.Selected = IsDefaultPropertyColumn(col.Name);
                    columns.Add(col);
                    col.PropertyChanged += propertyColumn_PropertyChanged;
                }

                sortColumn = columns.FirstOrDefault(x => x.Name == defaultSortColumn);
            }

            [DisplayName("Konto")]
            [Description("Angabe wenn nur bestimmte Konten gedruckt werden sollen (Kontenbereichangabe erlaubt, z.B.: \"50;51;1000 - 2000\")")]
            public string Konto
            {
                get { return konto; }
                set
                {
                    if (konto != value)
                    {
                        konto = value;
                        OnPropertyChanged("Konto");
                    }
                }
            }


            [DisplayName("Mit Historie")]
            [Description("Ob die historischen Stammdatenänderungen angezeigt werden sollen")]
            public bool MitHistorie
            {
                get { return mitHistorie; }
                set
                {
                    if (mitHistorie != value)
                    {
                        mitHistorie = value;
                        OnPropertyChanged("MitHistorie");
                    }
                }
            }

            public ReadOnlyCollection<PropertyColumn> PropertyColumns
            {
                get { return columns.AsReadOnly(); }
            }


            [DisplayName("Sortierspalte")]
            [Description("Spalte nach der Konten sortiert werden sollen")]
            public PropertyColumn SortColumn
            {
                get { return sortColumn; }
                set
                {
                    if (sortColumn != value)
                    {
                        sortColumn = value;
                        OnPropertyChanged("SortColumn");
                    }
                }
            }


            [DisplayName("Sortierung Absteigend")]
            [Description("Bestimmt ob die Konten absteigend sortiert werden sollen")]
            [TypeConverter(typeof(JaNeinConverter))]
            public bool SortDesc
            {
                get { return sortDesc; }
                set
                {
                    if (sortDesc != value)
                    {
                        sortDesc = value;
                        OnPropertyChanged("SortDesc");
                    }
                }
            }


            /// <summary>
            /// Five-field reset parse. Missing or invalid fields fall back to an empty Konto, no
            /// history, the default columns, and Id ascending.
            /// </summary>
            public void ParseSettings(string settings)
            {
                string[] parts = (settings ?? string.Empty).Split(new string[] { ReportUtils.SmallIsolator }, StringSplitOptions.None);
                int tmp;

                if (parts.Length > 0 &&
                    !string.IsNullOrEmpty(parts[0]))
                {
                    Konto = ReportUtils.ConvertFromEscaping(parts[0]);
                }
                else
                {
                    Konto = string.Empty;
                }

                if (parts.Length > 1 &&
                    int.TryParse(parts[1], out tmp))
                {
                    MitHistorie = tmp == 1;
                }
                else
                {
                    MitHistorie = false;
                }

                if (parts.Length > 2 &&
                    !string.IsNullOrEmpty(parts[2]))
                {
                    foreach (var col in PropertyColumns)
                    {
                        col.Selected = false;
                    }
                    string[] columnParts = ReportUtils.ConvertFromEscaping(parts[2]).Split(new string[] { ReportUtils.TinyIsolator }, StringSplitOptions.None);
                    foreach (string col in columnParts)
                    {
                        var pCol = PropertyColumns.FirstOrDefault(x => x.Name == col);
                        if (pCol != null)
                        {
                            pCol.Selected = true;
                        }
                    }
                }
                else
                {
                    foreach (var col in PropertyColumns)
                    {
                        col.Selected = IsDefaultPropertyColumn(col.Name);
                    }
                }

                // The sort column is at index 3 here, two positions earlier than in
                // SachkontenListe, because this layout has no archive fields.
                if (parts.Length > 3 &&
                    !string.IsNullOrEmpty(parts[3]))
                {
                    var propName = ReportUtils.ConvertFromEscaping(parts[3]);
                    PropertyColumn sortCol = PropertyColumns.FirstOrDefault(x => x.Name == propName);
                    if (sortCol == null)
                    {
                        sortCol = PropertyColumns.FirstOrDefault(x => x.Name == defaultSortColumn);
                    }
                    SortColumn = sortCol;
                }
                else
                {
                    SortColumn = PropertyColumns.FirstOrDefault(x => x.Name == defaultSortColumn);
                }

                // SortDesc is true only when index 4 holds the number 1.
                if (parts.Length > 4 &&
                    int.TryParse(parts[4], out tmp))
                {
                    SortDesc = tmp == 1;
                }
                else
                {
                    SortDesc = false;
                }
            }

            /// <summary>
            /// Example: default settings with only SortDesc on give an empty Konto field, an empty
            /// history field, esc("Id" T "BezeichnungFibu" T), an empty sort field and then 1. Each
            /// field is followed by SmallIsolator before trimming.
            /// </summary>
            public string CreateSettings()
            {
                string ret = string.Empty;

                if (!string.IsNullOrEmpty(Konto))
                {
                    ret += ReportUtils.ConvertToEscaping(this.Konto);
                }
                ret += ReportUtils.SmallIsolator;

                if (MitHistorie)
                {
                    ret += 1;
                }
                ret += ReportUtils.SmallIsolator;

                string spCol = string.Empty;
                foreach (var col in this.PropertyColumns.Where(x => x.Selected))
                {
                    spCol += col.Name + ReportUtils.TinyIsolator;
                }
                ret += ReportUtils.ConvertToEscaping(spCol);
                ret += ReportUtils.SmallIsolator;

                // Only a sort column other than Id is named; Id is left empty and restored by
                // ParseSettings.
                if (SortColumn != null &&
                    SortColumn.Name != defaultSortColumn)
                {
                    ret += ReportUtils.ConvertToEscaping(SortColumn.Name);
                }
                ret += ReportUtils.SmallIsolator;

                if (SortDesc)
                {
                    ret += 1;
                }
                ret += ReportUtils.SmallIsolator;

                ret = ReportUtils.TrimUnusedIsolators(ret, ReportUtils.SmallIsolator);

                return ret;
            }

            private bool IsDefaultPropertyColumn(string name)
            {
                return name == defaultSortColumn ||
                    name == "BezeichnungFibu";
            }

            private void propertyColumn_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                OnPropertyChanged("PropertyColumns");
            }

            [field: NonSerialized()]
            public event PropertyChangedEventHandler PropertyChanged;

            private void OnPropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }


        /// <summary>
        /// Settings for the KostenstelleHistory list, shared by the Kostenstellen and Kostentraeger
        /// types. Field 0 is the SolmerexKtr filter; the other fields follow PersonenkontenListe's
        /// five-field layout.
        /// </summary>
        [Serializable()]
        public sealed class SolmerexKtrListe : INotifyPropertyChanged
        {
            private const string defaultSortColumn = "Id";
            private string solmerexKtr;
            private bool mitHistorie;
            private List<PropertyColumn> columns;
            private PropertyColumn sortColumn;
            private bool sortDesc;

            /// <summary>
            /// Preselects Id and Bezeichnung rather than BezeichnungFibu, and labels the Id column
            /// "Nummer".
            /// </summary>
            internal SolmerexKtrListe()
            {
                columns = new List<PropertyColumn>();
                foreach (PropertyInfo pInfo in KostenstelleHistory.GetPropertiesListBrowsable())
                {
                    PropertyColumn col = new PropertyColumn();
                    col.Name = pInfo.Name;
                    col.DisplayName = pInfo.Name;
                    col.Description = string.Empty;

                    object[] attr = pInfo.GetCustomAttributes(typeof(DisplayNameAttribute), false);
                    if (attr != null &&
                        attr.Length > 0)
                    {
                        DisplayNameAttribute dNameAttr = attr[0] as DisplayNameAttribute;
                        if (dNameAttr != null)
                        {
                            col.DisplayName = dNameAttr.DisplayName;
                        }
                    }

                    attr = pInfo.GetCustomAttributes(typeof(DescriptionAttribute), false);
                    if (attr != null &&
                        attr.Length > 0)
                    {
                        DescriptionAttribute descAttr = attr[0] as DescriptionAttribute;
                        if (descAttr != null)
                        {
                            col.Description = descAttr.Description;
                        }
                    }

                    // Overrides whatever DisplayNameAttribute gave for Id, so this list always
                    // shows that column as "Nummer". Name stays Id, and Name is what the settings
                    // strings store.
                    col.DisplayName = col.Name == defaultSortColumn ? "Nummer" : col.DisplayName;
                    col.OrderNr = columns.Count;
                    col.Selected = IsDefaultPropertyColumn(col.Name);
                    columns.Add(col);
                    col.PropertyChanged += propertyColumn_PropertyChanged;
                }

                sortColumn = columns.FirstOrDefault(x => x.Name == defaultSortColumn);
            }


            /// <summary>
            /// Free-text filter, stored escaped in field 0 and not validated here.
            /// </summary>
            [DisplayName("Kostenstelle/-träger")]
            [Description("Angabe wenn nur bestimmte Kostenstelle/-träger gedruckt werden sollen (Bereichsangabe erlaubt, z.B.: \"50;51;100 - 200\")")]
            public string SolmerexKtr
            {
                get { return solmerexKtr; }
                set
                {
                    if (solmerexKtr != value)
                    {
                        solmerexKtr = value;
                        OnPropertyChanged("SolmerexKtr");
                    }
                }
            }


            [DisplayName("Mit Historie")]
            [Description("Ob die historischen Stammdatenänderungen angezeigt werden sollen")]
            public bool MitHistorie
            {
                get { return mitHistorie; }
                set
                {
                    if (mitHistorie != value)
                    {
                        mitHistorie = value;
                        OnPropertyChanged("MitHistorie");
                    }
                }
            }

            public ReadOnlyCollection<PropertyColumn> PropertyColumns
            {
                get { return columns.AsReadOnly(); }
            }


            [DisplayName("Sortierspalte")]
            [Description("Spalte nach der Kostenstellen/-träger sortiert werden sollen")]
            public PropertyColumn SortColumn
            {
                get { return sortColumn; }
                set
                {
                    if (sortColumn != value)
                    {
                        sortColumn = value;
                        OnPropertyChanged("SortColumn");
                    }
                }
            }


            [DisplayName("Sortierung Absteigend")]
            [Description("Bestimmt ob die Kostenstellen/-träger absteigend sortiert werden sollen")]
            [TypeConverter(typeof(JaNeinConverter))]
            public bool SortDesc
            {
                get { return sortDesc; }
                set
                {
                    if (sortDesc != value)
                    {
                        sortDesc = value;
                        OnPropertyChanged("SortDesc");
                    }
                }
            }


            /// <summary>
            /// Same five-field reset parse as PersonenkontenListe, with SolmerexKtr in field 0 and
            /// Bezeichnung in the default selection.
            /// </summary>
            public void ParseSettings(string settings)
            {
                string[] parts = (settings ?? string.Empty).Split(new string[] { ReportUtils.SmallIsolator }, StringSplitOptions.None);
                int tmp;

                if (parts.Length > 0 &&
                    !string.IsNullOrEmpty(parts[0]))
                {
                    SolmerexKtr = ReportUtils.ConvertFromEscaping(parts[0]);
                }
                else
                {
                    SolmerexKtr = string.Empty;
                }

                if (parts.Length > 1 &&
                    int.TryParse(parts[1], out tmp))
                {
                    MitHistorie = tmp == 1;
                }
                else
                {
                    MitHistorie = false;
                }

                if (parts.Length > 2 &&
                    !string.IsNullOrEmpty(parts[2]))
                {
                    foreach (var col in PropertyColumns)
                    {
                        col.Selected = false;
                    }
                    string[] columnParts = ReportUtils.ConvertFromEscaping(parts[2]).Split(new string[] { ReportUtils.TinyIsolator }, StringSplitOptions.None);
                    foreach (string col in columnParts)
                    {
                        var pCol = PropertyColumns.FirstOrDefault(x => x.Name == col);
                        if (pCol != null)
                        {
                            pCol.Selected = true;
                        }
                    }
                }
                else
                {
                    foreach (var col in PropertyColumns)
                    {
                        col.Selected = IsDefaultPropertyColumn(col.Name);
                    }
                }

                if (parts.Length > 3 &&
                    !string.IsNullOrEmpty(parts[3]))
                {
                    var propName = ReportUtils.ConvertFromEscaping(parts[3]);
                    PropertyColumn sortCol = PropertyColumns.FirstOrDefault(x => x.Name == propName);
                    if (sortCol == null)
                    {
                        sortCol = PropertyColumns.FirstOrDefault(x => x.Name == defaultSortColumn);
                    }
                    SortColumn = sortCol;
                }
                else
                {
                    SortColumn = PropertyColumns.FirstOrDefault(x => x.Name == defaultSortColumn);
                }

                if (parts.Length > 4 &&
                    int.TryParse(parts[4], out tmp))
                {
                    SortDesc = tmp == 1;
                }
                else
                {
                    SortDesc = false;
                }
            }

            /// <summary>
            /// Mirrors ParseSettings field by field. Columns are stored by Name, so the "Nummer"
            /// label never appears in the string.
            /// </summary>
            public string CreateSettings()
            {
                string ret = string.Empty;

                if (!string.IsNullOrEmpty(SolmerexKtr))
                {
                    ret += ReportUtils.ConvertToEscaping(this.SolmerexKtr);
                }
                ret += ReportUtils.SmallIsolator;

                if (MitHistorie)
                {
                    ret += 1;
                }
                ret += ReportUtils.SmallIsolator;

                string spCol = string.Empty;
                foreach (var col in this.PropertyColumns.Where(x => x.Selected))
                {
                    spCol += col.Name + ReportUtils.TinyIsolator;
                }
                ret += ReportUtils.ConvertToEscaping(spCol);
                ret += ReportUtils.SmallIsolator;

                if (SortColumn != null &&
                    SortColumn.Name != defaultSortColumn)
                {
                    ret += ReportUtils.ConvertToEscaping(SortColumn.Name);
                }
                ret += ReportUtils.SmallIsolator;

                if (SortDesc)
                {
                    ret += 1;
                }
                ret += ReportUtils.SmallIsolator;

                ret = ReportUtils.TrimUnusedIsolators(ret, ReportUtils.SmallIsolator);

                return ret;
            }

            /// <summary>
            /// Defaults differ from the account lists: Bezeichnung instead of BezeichnungFibu.
            /// </summary>
            private bool IsDefaultPropertyColumn(string name)
            {
                return name == defaultSortColumn ||
                    name == "Bezeichnung";
            }

            private void propertyColumn_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                OnPropertyChanged("PropertyColumns");
            }

            [field: NonSerialized()]
            public event PropertyChangedEventHandler PropertyChanged;

            private void OnPropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }


        /// <summary>
        /// Settings for the lists of cost-centre and cost-unit groups, with the same five-field
        /// layout as SolmerexKtrListe. Columns come from KostenstellengruppeHistory.
        /// </summary>
        [Serializable()]
        public sealed class SolmerexKtrGruppeListe : INotifyPropertyChanged
        {
            private const string defaultSortColumn = "Id";
            private string gruppe;
            private bool mitHistorie;
            private List<PropertyColumn> columns;
            private PropertyColumn sortColumn;
            private bool sortDesc;

            /// <summary>
            /// Preselects Id and Bezeichnung and sorts by Id until ParseSettings states otherwise.
            /// </summary>
            internal SolmerexKtrGruppeListe()
            {
                columns = new List<PropertyColumn>();
                foreach (PropertyInfo pInfo in KostenstellengruppeHistory.GetPropertiesListBrowsable())
                {
                    PropertyColumn col = new PropertyColumn();
                    col.Name = pInfo.Name;
                    col.DisplayName = pInfo.Name;
                    col.Description = string.Empty;

                    object[] attr = pInfo.GetCustomAttributes(typeof(DisplayNameAttribute), false);
                    if (attr != null &&
                        attr.Length > 0)
                    {
                        DisplayNameAttribute dNameAttr = attr[0] as DisplayNameAttribute;
                        if (dNameAttr != null)
                        {
                            col.DisplayName = dNameAttr.DisplayName;
                        }
                    }

                    attr = pInfo.GetCustomAttributes(typeof(DescriptionAttribute), false);
                    if (attr != null &&
                        attr.Length > 0)
                    {
                        DescriptionAttribute descAttr = attr[0] as DescriptionAttribute;
                        if (descAttr != null)
                        {
                            col.Description = descAttr.Description;
                        }
                    }

                    // Like SolmerexKtrListe, this shows Id as "Nummer" no matter what its attribute
                    // says.
                    col.DisplayName = col.Name == defaultSortColumn ? "Nummer" : col.DisplayName;
                    col.OrderNr = columns.Count;
                    col.Selected = IsDefaultPropertyColumn(col.Name);
                    columns.Add(col);
                    col.PropertyChanged += propertyColumn_PropertyChanged;
                }

                sortColumn = columns.FirstOrDefault(x => x.Name == defaultSortColumn);
            }

            /// <summary>
            /// Group filter text, escaped in field 0 of the settings string and otherwise
            /// unchecked.
            /// </summary>
            [DisplayName("Gruppe")]
            [Description("Angabe wenn nur bestimmte Gruppen gedruckt werden sollen (Bereichsangabe erlaubt, z.B.: \"50;51;100 - 200\")")]
            public string Gruppe
            {
                get { return gruppe; }
                set
                {
                    if (gruppe != value)
                    {
                        gruppe = value;
                        OnPropertyChanged("Gruppe");
                    }
                }
            }


            [DisplayName("Mit Historie")]
            [Description("Ob die historischen Stammdatenänderungen angezeigt werden sollen")]
            public bool MitHistorie
            {
                get { return mitHistorie; }
                set
                {
                    if (mitHistorie != value)
                    {
                        mitHistorie = value;
                        OnPropertyChanged("MitHistorie");
                    }
                }
            }

            public ReadOnlyCollection<PropertyColumn> PropertyColumns
            {
                get { return columns.AsReadOnly(); }
            }


            [DisplayName("Sortierspalte")]
            [Description("Spalte nach der Gruppe sortiert werden sollen")]
            public PropertyColumn SortColumn
            {
                get { return sortColumn; }
                set
                {
                    if (sortColumn != value)
                    {
                        sortColumn = value;
                        OnPropertyChanged("SortColumn");
                    }
                }
            }


            [DisplayName("Sortierung Absteigend")]
            [Description("Bestimmt ob die Gruppen absteigend sortiert werden sollen")]
            [TypeConverter(typeof(JaNeinConverter))]
            public bool SortDesc
            {
                get { return sortDesc; }
                set
                {
                    if (sortDesc != value)
                    {
                        sortDesc = value;
                        OnPropertyChanged("SortDesc");
                    }
                }
            }


            /// <summary>
            /// Resets every setting from the string. An empty string gives an empty Gruppe, no
            /// history, Id and Bezeichnung selected, and Id ascending.
            /// </summary>
            public void ParseSettings(string settings)
            {
                string[] parts = (settings ?? string.Empty).Split(new string[] { ReportUtils.SmallIsolator }, StringSplitOptions.None);
                int tmp;

                if (parts.Length > 0 &&
                    !string.IsNullOrEmpty(parts[0]))
                {
                    Gruppe = ReportUtils.ConvertFromEscaping(parts[0]);
                }
                else
                {
                    Gruppe = string.Empty;
                }

                if (parts.Length > 1 &&
                    int.TryParse(parts[1], out tmp))
                {
                    MitHistorie = tmp == 1;
                }
                else
                {
                    MitHistorie = false;
                }

                if (parts.Length > 2 &&
                    !string.IsNullOrEmpty(parts[2]))
                {
                    foreach (var col in PropertyColumns)
                    {
                        col.Selected = false;
                    }
                    string[] columnParts = ReportUtils.ConvertFromEscaping(parts[2]).Split(new string[] { ReportUtils.TinyIsolator }, StringSplitOptions.None);
                    foreach (string col in columnParts)
                    {
                        var pCol = PropertyColumns.FirstOrDefault(x => x.Name == col);
                        if (pCol != null)
                        {
                            pCol.Selected = true;
                        }
                    }
                }
                else
                {
                    foreach (var col in PropertyColumns)
                    {
                        col.Selected = IsDefaultPropertyColumn(col.Name);
                    }
                }

                if (parts.Length > 3 &&
                    !string.IsNullOrEmpty(parts[3]))
                {
                    var propName = ReportUtils.ConvertFromEscaping(parts[3]);
                    PropertyColumn sortCol = PropertyColumns.FirstOrDefault(x => x.Name == propName);
                    if (sortCol == null)
                    {
                        sortCol = PropertyColumns.FirstOrDefault(x => x.Name == defaultSortColumn);
                    }
                    // Unknown names fall back to Id, so SortColumn ends up null only if no Id
                    // column exists.
                    SortColumn = sortCol;
                }
                else
                {
                    SortColumn = PropertyColumns.FirstOrDefault(x => x.Name == defaultSortColumn);
                }

                if (parts.Length > 4 &&
                    int.TryParse(parts[4], out tmp))
                {
                    SortDesc = tmp == 1;
                }
                else
                {
                    SortDesc = false;
                }
            }

            /// <summary>
            /// Reverse of ParseSettings. A default object yields only separators plus the escaped
            /// default column names before trimming.
            /// </summary>
            public string CreateSettings()
            {
                string ret = string.Empty;

                if (!string.IsNullOrEmpty(Gruppe))
                {
                    ret += ReportUtils.ConvertToEscaping(this.Gruppe);
                }
                ret += ReportUtils.SmallIsolator;

                if (MitHistorie)
                {
                    ret += 1;
                }
                ret += ReportUtils.SmallIsolator;

                string spCol = string.Empty;
                foreach (var col in this.PropertyColumns.Where(x => x.Selected))
                {
                    spCol += col.Name + ReportUtils.TinyIsolator;
                }
                ret += ReportUtils.ConvertToEscaping(spCol);
                ret += ReportUtils.SmallIsolator;

                if (SortColumn != null &&
                    SortColumn.Name != defaultSortColumn)
                {
                    ret += ReportUtils.ConvertToEscaping(SortColumn.Name);
                }
                ret += ReportUtils.SmallIsolator;

                if (SortDesc)
                {
                    ret += 1;
                }
                ret += ReportUtils.SmallIsolator;

                ret = ReportUtils.TrimUnusedIsolators(ret, ReportUtils.SmallIsolator);

                return ret;
            }

            private bool IsDefaultPropertyColumn(string name)
            {
                return name == defaultSortColumn ||
                    name == "Bezeichnung";
            }

            private void propertyColumn_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                OnPropertyChanged("PropertyColumns");
            }

            [field: NonSerialized()]
            public event PropertyChangedEventHandler PropertyChanged;

            private void OnPropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }


        /// <summary>
        /// One selectable output column. Name is the property name used in settings strings,
        /// DisplayName and Description come from the property's attributes, and Selected marks
        /// whether the column is chosen.
        /// </summary>
        [Serializable()]
        public sealed class PropertyColumn : INotifyPropertyChanged
        {
            private bool selected;

            /// <summary>
            /// Columns are created only inside this assembly, by the list settings classes from
            /// reflected properties.
            /// </summary>
            internal PropertyColumn() { }

            public string Name
            {
                get;
                internal set;
            }


            public string DisplayName
            {
                get;
                internal set;
            }


            public string Description
            {
                get;
                internal set;
            }


            /// <summary>
            /// Set to the column's index when the list is built. ParseSettings never changes it, so
            /// order stays the reflection order.
            /// </summary>
            internal int OrderNr
            {
                get;
                set;
            }


            /// <summary>
            /// Raises the notification that the owning list relays as PropertyColumns.
            /// </summary>
            public bool Selected
            {
                get { return selected; }
                set
                {
                    if (selected != value)
                    {
                        selected = value;
                        OnPropertyChanged("Selected");
                    }
                }
            }
            

            /// <summary>
            /// Returns DisplayName, so controls that show objects through ToString, such as a
            /// drop-down for SortColumn, show the label rather than the property name.
            /// </summary>
            public override string ToString()
            {
                return DisplayName;
            }

            /// <summary>
            /// Not serialized, so the owning list's handler is not present on a deserialized copy
            /// of a column.
            /// </summary>
            [field: NonSerialized()]
            public event PropertyChangedEventHandler PropertyChanged;

            private void OnPropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }
    }
}
