/*
 * Edits a person's master data (natural or juristic) as a series of dated entries, each an
 * EditablePerson.EditableDaten shown in the grid and in the text and combo boxes below it.
 * SetPersonendaten loads every dated entry through LoadPersonendatendaten and wraps the person in
 * an EditablePerson. Display then copies its DatenList into _bindListDaten, which feeds
 * bindingSource, and shows or hides the input panels from EditFields and the person type. User
 * edits flow through the data bindings into the current entry. bindingSource_ListChanged reacts to
 * changes of validity dates, marital status and spouse, which can sort the list, ask the user to
 * confirm, or add a new dated entry. Changes are reported through Changed and the public events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Vallalia.Common.Controls;
using C1.Win.C1FlexGrid;

using Data = global::Vallalia.Data;
namespace DrariRia.Controls.Edit
{
    [DesignerCategory("UserControl")]
    [Description("Steuerelement für Eingabe der Personendaten in den Stammdaten")]
    [Designer(typeof(EditPersonendatenControlDesigner))]
    internal partial class EditPersonendatenControl : EditBaseControl
    {
        #region foelder
        /// <summary>
        /// The person being edited, or null when none is set. While it is null, the natural-person
        /// panels and the Branche panel stay visible, and the single-proprietor panels are hidden.
        /// </summary>
        private EditablePerson _person;
        /// <summary>
        /// Set by Display while it refills the list and restores the position, so
        /// bindingSource_CurrentItemChanged does not treat that refill as a user edit.
        /// </summary>
        private bool _changingBinding;
        /// <summary>
        /// The list behind bindingSource and the grid. The constructor assigns it even though it
        /// starts as null. Display, DatenAdd and DatenRemove rebuild it from _person.DatenList by
        /// clearing it and adding the entries back.
        /// </summary>
        private readonly Vallalia.ComponentModel.BindingListView<EditablePerson.EditableDaten> _bindListDaten = null;
        /// <summary>
        /// Flag set that decides which input groups are shown. The constructor sets it to All
        /// directly, and SetEditControls reads it through EditFields.
        /// </summary>
        private InputField _editFields;
        /// <summary>
        /// Countries keyed by Id, read by staatsangehoerigBinding_Format, which looks up key 0 as a
        /// fallback. The handler dereferences it without a null check, so it must be filled before
        /// the nationality binding formats.
        /// </summary>
        private Dictionary<long, Land> _laender = null;
        private Land _landDeutschland = null;
        /// <summary>
        /// Grid column indices, -1 until the constructor resolves them by column name. Because they
        /// are readonly, they cannot change after construction.
        /// </summary>
        private readonly int _colStichGueltigAb = -1;
        private readonly int _colStichName1 = -1;
        private readonly int _colStichNatTitel1 = -1;
        private readonly int _colStichNatVorname1 = -1;
        private readonly int _colStichNatFamilienstand = -1;
        private readonly int _colStichNatFamilienstandSeit = -1;
        private readonly int _colStichNatKonfession = -1;
        /// <summary>
        /// Backs UseLedigAsDefaultFamilienstand. CreateDataMap and bindingSource_BindingComplete
        /// both read it.
        /// </summary>
        private bool _useLedigAsDefaultFamilienstand;
        /// <summary>
        /// Makes the Unbekannt-to-Ledig conversion in bindingSource_BindingComplete run once per
        /// loaded person. SetPersonendaten resets it to false.
        /// </summary>
        private bool _familienstandChecked;

        /// <summary>
        /// Each single value is one bit, so groups can be combined and tested with "&amp;".
        /// NatStaatsangehoerig (8192) is declared after the natural-person values but numerically
        /// follows JurFusion (4096). The composite members are OR-combinations of the single bits.
        /// For example, SimpleEdit is 1+2+4+8+16+16384+32768+65536 = 114719.
        /// </summary>
        [Flags]
        public enum InputField
        {
            /// <summary>
            /// Zero. For None the test "(None &amp; x) == None" is always true, but GetPanel
            /// returns no panels for it, so it never changes visibility.
            /// </summary>
            None = 0,
            NatAnrede = 1,
            Name1 = 2,
            Name2 = 4,
            NatVorname1 = 8,
            NatVorname2 = 16,
            NatTitel = 32,
            NatBerufErlernt = 64,
            NatKonfession = 128,
            NatFamilienstand = 256,
            NatBerufAusgeuebt = 512,
            NatStaatsangehoerig = 8192,
            JurGegenstand = 1024,
            JurBranche = 2048,
            JurFusion = 4096,
            JurGeschlecht = 16384,
            JurTitel = 32768,
            JurVorname1 = 65536,
            /// <summary>
            /// felder für einfaches bearbeiten
            /// </summary>
            SimpleEdit = EditPersonendatenControl.InputField.NatAnrede | EditPersonendatenControl.InputField.Name1 | EditPersonendatenControl.InputField.Name2 | EditPersonendatenControl.InputField.NatVorname1 | EditPersonendatenControl.InputField.NatVorname2
            | EditPersonendatenControl.InputField.JurGeschlecht | EditPersonendatenControl.InputField.JurTitel | EditPersonendatenControl.InputField.JurVorname1,
            /// <summary>
            /// All combines every single bit from 1 to 65536, which is 131071. ModeAllgemein plus
            /// ModeErweiterteDaten together do not contain NatStaatsangehoerig, so their union is
            /// 131071 - 8192 = 122879.
            /// </summary>
            All = EditPersonendatenControl.InputField.NatAnrede | EditPersonendatenControl.InputField.Name1 | EditPersonendatenControl.InputField.Name2 | EditPersonendatenControl.InputField.NatVorname1 | EditPersonendatenControl.InputField.NatVorname2 | EditPersonendatenControl.InputField.NatTitel | EditPersonendatenControl.InputField.NatBerufErlernt | EditPersonendatenControl.InputField.NatKonfession | EditPersonendatenControl.InputField.NatFamilienstand | EditPersonendatenControl.InputField.NatBerufAusgeuebt
            | EditPersonendatenControl.InputField.NatStaatsangehoerig | EditPersonendatenControl.InputField.JurGegenstand | EditPersonendatenControl.InputField.JurBranche | EditPersonendatenControl.InputField.JurFusion | EditPersonendatenControl.InputField.JurGeschlecht | EditPersonendatenControl.InputField.JurTitel | EditPersonendatenControl.InputField.JurVorname1,
            /// <summary>
            /// Holds the basic fields: the name, first-name and title fields, the practised
            /// profession, and the three single-proprietor fields.
            /// </summary>
            ModeAllgemein = EditPersonendatenControl.InputField.NatAnrede | EditPersonendatenControl.InputField.Name1 | EditPersonendatenControl.InputField.Name2 | EditPersonendatenControl.InputField.NatVorname1 | EditPersonendatenControl.InputField.NatVorname2 | EditPersonendatenControl.InputField.NatTitel | EditPersonendatenControl.InputField.NatBerufAusgeuebt | EditPersonendatenControl.InputField.JurGeschlecht | EditPersonendatenControl.InputField.JurTitel | EditPersonendatenControl.InputField.JurVorname1,
            /// <summary>
            /// Holds the extended fields: learned profession, confession, marital status, and the
            /// juristic Gegenstand, Branche and Fusion fields.
            /// </summary>
            ModeErweiterteDaten = EditPersonendatenControl.InputField.NatBerufErlernt | EditPersonendatenControl.InputField.NatKonfession | EditPersonendatenControl.InputField.NatFamilienstand | EditPersonendatenControl.InputField.JurGegenstand | EditPersonendatenControl.InputField.JurBranche | EditPersonendatenControl.InputField.JurFusion,
        }

        /// <summary>
        /// Tooltip text shown on every small marker picture next to the title, first-name and name
        /// fields.
        /// </summary>
        private const string VdbRelevant = "Vollmachtsdatenbank relevant";
        #endregion

        #region ereignisse
        /// <summary>
        /// Ereignis wird ausgelöst, wenn Änderungen an den personendaten vorgenommen wurden
        /// </summary>
        [Description("Ereignis wird ausgelöst, wenn Änderungen an den personendaten vorgenommen wurden")]
        public event EventHandler PersonendatenChanged = null;
        /// <summary>
        /// Das Ereignis wird ausgelöst, wenn neue akt. Daten gesetzt werden
        /// </summary>
        [Description("Das Ereignis wird ausgelöst, wenn neue akt. Daten gesetzt werden")]
        public event EventHandler CurrentDatenChanged = null;
        /// <summary>
        /// Das Ereignis wird ausgelöst, wenn neue akt. Daten gesetzt werden
        /// </summary>
        [Description("Das Ereignis wird ausgelöst, wenn neue akt. Daten gesetzt werden")]
        public event EventHandler FamilienstandChanged = null;
        /// <summary>
        /// Das Ereignis wird ausgelöst, wenn der aktuelle Familienstand automatisch von unbekannt nach ledig geändert wurde.
        /// </summary>
        [Description("Das Ereignis wird ausgelöst, wenn der aktuelle Familienstand automatisch von unbekannt nach ledig geändert wurde.")]
        public event EventHandler UnbekanntNachLedig = null;

        /// <summary>
        /// Das Ereignis wird ausgelöst, wenn die TextBox von Name1 den Focus verliert.
        /// </summary>
        [Description("Das Ereignis wird ausgelöst, wenn die TextBox von Name1 den Focus verliert.")]
        public event EventHandler Name1TextBoxLeave = null;
        #endregion

        #region aufbau

        /// <summary>
        /// The order matters. CreateBindings needs the designer controls, and it binds against the
        /// EditableDaten type. Only afterwards does bindingSource get the live list, which rebinds
        /// every existing binding to that list. The grid column indices are resolved by name in
        /// between.
        /// </summary>
        public EditPersonendatenControl()
            : base()
        {
            {
                // Every later step uses fields that this call creates, so it must run first.
                InitializeComponent();
                SetToolTips();
                this.CreateBindings();
                // These names must match the columns defined in the grid's ColumnInfo resource.
                // The indices are later used for column visibility, owner drawing and editor
                // handling.
                this._colStichGueltigAb = this.stichGrid.Cols["GueltigAb"].Index;
                this._colStichName1 = this.stichGrid.Cols["Name1"].Index;
                this._colStichNatTitel1 = this.stichGrid.Cols["NatTitel1"].Index;
                this._colStichNatVorname1 = this.stichGrid.Cols["NatVorname1"].Index;
                this._colStichNatFamilienstand = this.stichGrid.Cols["NatFamilienstand"].Index;
                this._colStichNatFamilienstandSeit = this.stichGrid.Cols["NatFamilienstandSeit"].Index;
                this._colStichNatKonfession = this.stichGrid.Cols["NatKonfession"].Index;

                // The list is created after the bindings, so assigning it as DataSource re-points
                // the already created bindings instead of creating new ones.
                this._bindListDaten = new Vallalia.ComponentModel.BindingListView<EditablePerson.EditableDaten>();
                // This handler listens on the list itself. bindingSource_ListChanged listens on
                // bindingSource, and both see the same property changes.
                this._bindListDaten.ListChanged += new ListChangedEventHandler(this.bindListDaten_ListChanged);
                this.bindingSource.DataSource = this._bindListDaten;

                // The enum values themselves are the items, so the SelectedItem binding exchanges
                // Geschlechter values directly with NatGeschlecht and JurGeschlecht.
                this.natGeschlechtCb.DataSource = Enum.GetValues(typeof(Vallalia.Geschlechter));
                this.jurGeschlechtCb.DataSource = Enum.GetValues(typeof(Vallalia.Geschlechter));
                // Supplies the display texts that the sort below compares.
                var cKon = new Vallalia.ComponentModel.DescriptiveEnumConverter(typeof(Vallalia.Konfessionen));
                var inhalte = new List<Vallalia.Konfessionen>((Vallalia.Konfessionen[])Enum.GetValues(typeof(Vallalia.Konfessionen)));
                // Religions are sorted ordinally by display text. Then Unbekannt,
                // KeineReligion and RoemischKatholisch are moved to positions
                // 0 to 2 (this version has no "nicht ausgewiesen"). Each move relies on the earlier inserts: removing an item shifts the
                // ones before it.
                inhalte.Sort((x, y) =>
                {
                    return string.CompareOrdinal(cKon.ConvertToString(x), cKon.ConvertToString(y));
                });

                // verschieben
                inhalte.Remove(Vallalia.Konfessionen.Unbekannt);
                // Worked example with placeholder letters. A sorted list [X, K, R, U] becomes [U,
                // X, K, R] after the Unbekannt move, [U, K, X, R] after the KeineReligion move,
                // and [U, K, R, X] after the RoemischKatholisch move.
                inhalte.Insert(0, Vallalia.Konfessionen.Unbekannt);

                inhalte.Remove(Vallalia.Konfessionen.KeineReligion);
                inhalte.Insert(1, Vallalia.Konfessionen.KeineReligion);

                inhalte.Remove(Vallalia.Konfessionen.RoemischKatholisch);
                inhalte.Insert(2, Vallalia.Konfessionen.RoemischKatholisch);

                // SelectedItem of this combo is bound to NatKonfession, so every Konfessionen
                // value must be in this list to be displayable.
                this.natKonfessionCb.DataSource = inhalte;
            }
            // Written to the field, not to EditFields, so SetEditControls does not run here. The
            // panels are first laid out when Display runs in OnLoad.
            this._editFields = InputField.All;

            // Hides the whole dated-entry area and, through CheckVisibleGueltigkeiten, sets the
            // grid and the button states.
            this.VisibleGueltigkeiten = false;
            this.VisibleBottomPanel = false;
        }

        /// <summary>
        /// Gives each of the eight marker pictures the same VdbRelevant tooltip.
        /// </summary>
        private void SetToolTips()
        {
            vdbRelevantToolTip.SetToolTip(vdbTitlePictureBox, VdbRelevant);
            vdbRelevantToolTip.SetToolTip(vdbTitle2PictureBox, VdbRelevant);
            vdbRelevantToolTip.SetToolTip(vdbTitle3PictureBox, VdbRelevant);
            vdbRelevantToolTip.SetToolTip(vdbTitle4PictureBox, VdbRelevant);

            vdbRelevantToolTip.SetToolTip(vdbVorname1PictureBox, VdbRelevant);
            vdbRelevantToolTip.SetToolTip(vdbVorname2PictureBox, VdbRelevant);

            vdbRelevantToolTip.SetToolTip(vdbName1PictureBox, VdbRelevant);
            vdbRelevantToolTip.SetToolTip(vdbName2PictureBox, VdbRelevant);
        }
        #endregion

        #region eigenschaften
        /// <summary>
        /// Exposes the live list. Callers that change it change what the grid and the bindings
        /// show.
        /// </summary>
        internal Vallalia.ComponentModel.BindingListView<EditablePerson.EditableDaten> DisplayDatenList { get { return this._bindListDaten; } }

        /// <summary>
        /// The entry at bindingSource's current position, or null when the list is empty.
        /// </summary>
        internal EditablePerson.EditableDaten CurrentDisplayDaten
        {
            get
            {
                return this.bindingSource.Current as EditablePerson.EditableDaten;
            }
            set
            {
                // A null value, or one that is not in the list (IndexOf returns -1), is ignored,
                // and the position stays where it was.
                if (value != null)
                {
                    var index = this._bindListDaten.IndexOf(value);
                    if (index > -1)
                    {
                        this.bindingSource.Position = index;
                    }
                }
            }
        }

        /// <summary>
        /// The Personendaten behind the current entry, reached through
        /// StichtagZuordnung.Eigenschaft. It is null when there is no current entry or when that
        /// object is not Personendaten.
        /// </summary>
        private Personendaten CurrentDaten
        {
            get
            {
                return this.CurrentDisplayDaten?.StichtagZuordnung.Eigenschaft as Personendaten;
            }
            set
            {
                // Selects the entry whose Eigenschaft compares equal (==) to value. If Find yields
                // nothing, the setter of CurrentDisplayDaten ignores the null and the position is
                // unchanged.
                var ed = this._bindListDaten.Find(item => item.StichtagZuordnung.Eigenschaft == value);
                this.CurrentDisplayDaten = ed;
            }
        }

        /// <summary>
        /// Null unless the current data is JurPersDaten. Unlike CurrentDatenNatuerlich, this setter
        /// rejects null.
        /// </summary>
        private JurPersDaten CurrentDatenJuristisch
        {
            get { return this.CurrentDaten as JurPersDaten; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");
                this.CurrentDaten = value;
            }
        }

        private NatPersDaten CurrentDatenNatuerlich
        {
            get { return this.CurrentDaten as NatPersDaten; }
            set { this.CurrentDaten = value; }
        }

        /// <summary>
        /// The validity date may be edited only while there are at least two entries. With a single
        /// entry, gueltigAbTxt is read-only and stichGrid_BeforeEdit cancels edits in the GueltigAb
        /// cell.
        /// </summary>
        private bool GueltigkeitEditable
        {
            get
            {
                return _bindListDaten.Count > 1;
            }
        }

        [DefaultValue(false)]
        [Description("ob Stichtagsbezogene Eingabe der Personendaten möglich ist")]
        public bool VisibleGueltigkeiten
        {
            // Control.Visible reports false while any parent is hidden, so this can read false
            // even after true was set, if the control itself is not shown.
            get { return this.stichPanel.Visible; }
            set
            {
                // Re-evaluates grid, date panel and button states after the panel visibility
                // changes.
                this.stichPanel.Visible = value;
                CheckVisibleGueltigkeiten();
            }
        }
        /// <summary>
        /// Stored as the check state of the toolbar toggle. Changing it raises CheckedChanged,
        /// which runs CheckVisibleGueltigkeiten.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        private bool VisibleGueltigkeitenGrid
        {
            get { return this.stichVisibleStripBn.Checked; }
            set { this.stichVisibleStripBn.Checked = value; }
        }

        /// <summary>
        /// Shows the empty panel at the bottom of controlPanel, which callers fill through
        /// PanelBottom.
        /// </summary>
        [Description("Anzeige eines unteren Panels zum übergeben eigener Controls von außen")]
        [DefaultValue(false)]
        public bool VisibleBottomPanel
        {
            get { return this.bottomPanel.Visible; }
            set { this.bottomPanel.Visible = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Panel PanelBottom { get { return this.bottomPanel; } }

        [Description("Ob nur einige Standardfelder für die Eignabe angezeigt werden sollen (false - alle Felder anzeigen)")]
        [DefaultValue(false)]
        public bool SimpleEdit
        {
            // True only when EditFields equals SimpleEdit exactly. Setting false restores All, not
            // the set that was in effect before.
            get { return this.EditFields == InputField.SimpleEdit; }
            set { this.EditFields = value ? InputField.SimpleEdit : InputField.All; }
        }
        [Description("Welche Eingabefelder angezeigt werden sollen")]
        [DefaultValue(InputField.All)]
        public InputField EditFields
        {
            get { return this._editFields; }
            // When the value differs, all groups are applied first and then the requested set, so
            // SetEditControls runs twice. An equal value does nothing.
            set
            {
                if (this._editFields != value)
                {
                    this._editFields = InputField.All;
                    this.SetEditControls();
                    this._editFields = value;
                    this.SetEditControls();
                }
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        private bool IsNatuerlich
        {
            // False when no person is loaded, and for juristic persons.
            get { return this._person?.PersonNatuerlich != null; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        private bool IsJuristisch
        {
            // False when no person is loaded, and for natural persons.
            get { return this._person?.PersonJuristisch != null; }
        }

        /// <summary>
        /// Passed to Selector.ShowDialogPersonen in jurFusionMitBn_Click, where it decides whether
        /// the dialog may create a new person.
        /// </summary>
        [DefaultValue(false)]
        [Description("ob bei Auswahl einer Person (z.B.: Ehegatte auch neue Personen angelegt werden dürfen)")]
        public bool AllowCreatePerson { get; set; }

        /// <summary>
        /// Also decides whether Unbekannt appears in the marital-status map built by CreateDataMap.
        /// Once bindingSource_BindingComplete has converted a person, changing this value does not
        /// undo or redo the conversion.
        /// </summary>
        [DefaultValue(false)]
        [Description("ob der Familienstand beim Laden automatisch von unbekannt ledig geändert werden soll")]
        public bool UseLedigAsDefaultFamilienstand
        {
            get { return _useLedigAsDefaultFamilienstand; }
            set { _useLedigAsDefaultFamilienstand = value; }
        }

        /// <summary>
        /// True if the base flag is set or any entry's Daten reports a change. With no person, only
        /// the base flag counts.
        /// </summary>
        public override bool Changed
        {
            get
            {
                if (base.Changed)
                    return true;
                if (this._person != null)
                {
                    foreach (var ed in this._person.DatenList)
                    {
                        if (ed.Daten.Changed)
                            return true;
                    }
                }
                return false;
            }
        }
        #endregion

        #region methoden
        /// <summary>
        /// Display runs after base.OnLoad, so the panel visibility and the list reflect EditFields
        /// and any person already set before the first showing.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            {
                base.OnLoad(e);
                this.Display();
            }
        }

        /// <summary>
        /// Builds the value-to-text maps for the marital-status and confession grid columns. With
        /// UseLedigAsDefaultFamilienstand set, Unbekannt is left out of the marital-status map, so
        /// only the other states are offered in the grid.
        /// </summary>
        private void CreateDataMap()
        {
            var converter = new Vallalia.ComponentModel.DescriptiveEnumConverter(typeof(Vallalia.Familienstaende));
            var familienstaende = new Dictionary<Vallalia.Familienstaende, string>();
            foreach (Vallalia.Familienstaende fs in Enum.GetValues(typeof(Vallalia.Familienstaende)))
            {
                if (fs == Vallalia.Familienstaende.Unbekannt)
                {
                    if (!_useLedigAsDefaultFamilienstand)
                        familienstaende.Add(fs, converter.ConvertToString(fs));
                }
                else
                    familienstaende.Add(fs, converter.ConvertToString(fs));
            }
            var cKon = new Vallalia.ComponentModel.DescriptiveEnumConverter(typeof(Vallalia.Konfessionen));
            var konfessionen = new Dictionary<Vallalia.Konfessionen, string>();
            foreach (Vallalia.Konfessionen fs in Enum.GetValues(typeof(Vallalia.Konfessionen)))
            {
                konfessionen.Add(fs, cKon.ConvertToString(fs));
            }
            this.stichGrid.Cols[this._colStichNatFamilienstand].DataMap = familienstaende;
            this.stichGrid.Cols[this._colStichNatKonfession].DataMap = konfessionen;
        }

        /// <summary>
        /// Binds against the EditableDaten type before any data exists, so property names resolve
        /// at design time. The two date boxes use formatting and write back on validation, that is,
        /// when the box is left. All other boxes write back on every property change, which for
        /// Text means every keystroke.
        /// </summary>
        private void CreateBindings()
        {
            this.bindingSource.DataSource = typeof(EditablePerson.EditableDaten);
            this.bindingSource.BeginInit();
            {
                // bindingGueltig_Format shows a date equal to DateTime.MaxValue as empty text.
                Binding bgueltig = this.gueltigAbTxt.DataBindings.Add("Text", this.bindingSource, "GueltigAb", true, DataSourceUpdateMode.OnValidation);
                bgueltig.Format += new ConvertEventHandler(this.bindingGueltig_Format);

                this.baseName1Txt.DataBindings.Add("Text", this.bindingSource, "Name1", false, DataSourceUpdateMode.OnPropertyChanged);
                this.baseName2Txt.DataBindings.Add("Text", this.bindingSource, "Name2", false, DataSourceUpdateMode.OnPropertyChanged);
                this.natVorname1Txt.DataBindings.Add("Text", this.bindingSource, "NatVorname1", false, DataSourceUpdateMode.OnPropertyChanged);
                this.natVorname2Txt.DataBindings.Add("Text", this.bindingSource, "NatVorname2", false, DataSourceUpdateMode.OnPropertyChanged);
                this.natGeschlechtCb.DataBindings.Add("SelectedItem", this.bindingSource, "NatGeschlecht", false, DataSourceUpdateMode.OnPropertyChanged);
                this.natFamilienstandCb.DataBindings.Add("SelectedItem", this.bindingSource, "NatFamilienstand", false, DataSourceUpdateMode.OnPropertyChanged);
                this.natFamilienstandSeitTxt.DataBindings.Add("Text", this.bindingSource, "NatFamilienstandSeit", true, DataSourceUpdateMode.OnValidation);
                this.natTitel1Txt.DataBindings.Add("Text", this.bindingSource, "NatTitel1", false, DataSourceUpdateMode.OnPropertyChanged);
                this.natTitel2Txt.DataBindings.Add("Text", this.bindingSource, "NatTitel2", false, DataSourceUpdateMode.OnPropertyChanged);
                this.natTitel3Txt.DataBindings.Add("Text", this.bindingSource, "NatTitel3", false, DataSourceUpdateMode.OnPropertyChanged);
                this.natTitel4Txt.DataBindings.Add("Text", this.bindingSource, "NatTitel4", false, DataSourceUpdateMode.OnPropertyChanged);
                this.natBerufTaetigTxt.DataBindings.Add("Text", this.bindingSource, "NatBerufTaetig", false, DataSourceUpdateMode.OnPropertyChanged);
                this.natKonfessionCb.DataBindings.Add("SelectedItem", this.bindingSource, "NatKonfession", false, DataSourceUpdateMode.OnPropertyChanged);

                // Formatting is enabled with null as the null value and an empty format string.
                // The Parse and Format handlers translate between Land objects from _laender and
                // the NatStaatsangehoerig value.
                Binding bsta = this.natStaatsangehoerigCb.DataBindings.Add("SelectedItem", this.bindingSource, "NatStaatsangehoerig", true, DataSourceUpdateMode.OnPropertyChanged, null, string.Empty);
                bsta.Parse += new ConvertEventHandler(this.staatsangehoerigBinding_Parse);
                bsta.Format += new ConvertEventHandler(this.staatsangehoerigBinding_Format);

                this.jurBrancheTxt.DataBindings.Add("Text", this.bindingSource, "JurBranche", false, DataSourceUpdateMode.OnPropertyChanged);
                this.jurGeschlechtCb.DataBindings.Add("SelectedItem", this.bindingSource, "JurGeschlecht", false, DataSourceUpdateMode.OnPropertyChanged);
                this.jurTitel1Txt.DataBindings.Add("Text", this.bindingSource, "JurTitel1", false, DataSourceUpdateMode.OnPropertyChanged);
                this.jurVorname1Txt.DataBindings.Add("Text", this.bindingSource, "JurVorname1", false, DataSourceUpdateMode.OnPropertyChanged);

                // Fires after every push or pull of a binding. The handler returns at once after
                // its first successful run for a person.
                bindingSource.BindingComplete += new BindingCompleteEventHandler(this.bindingSource_BindingComplete);
            }
            this.bindingSource.EndInit();
        }

        /// <summary>
        /// On the first binding completion after a natural person is loaded with the ledig default
        /// on, every entry whose marital status is Unbekannt is set to Ledig. UnbekanntNachLedig is
        /// raised only for the entry flagged CurrentDaten. For example, with three entries, two of
        /// them Unbekannt and one of those current, two entries change and the event fires once.
        /// For juristic persons, or with the option off, the flag stays false and the check repeats
        /// on each completion.
        /// </summary>
        void bindingSource_BindingComplete(object sender, BindingCompleteEventArgs e)
        {
            if (_familienstandChecked) return;
            if (this._person?.PersonNatuerlich != null &&
                _useLedigAsDefaultFamilienstand)
            {
                foreach (var ed in this._person.DatenList)
                {
                    if (ed.NatFamilienstand == Vallalia.Familienstaende.Unbekannt)
                    {
                        ed.NatFamilienstand = Vallalia.Familienstaende.Ledig;
                        if (ed.CurrentDaten)
                            OnUnbekanntNachLedig(EventArgs.Empty);
                    }
                }
                _familienstandChecked = true;
            }
        }

        /// <summary>
        /// Called from Dispose so the controls drop their bindings to bindingSource. Any binding
        /// added in CreateBindings must also be cleared here.
        /// </summary>
        private void RemoveBindings()
        {
            this.gueltigAbTxt.DataBindings.Clear();
            this.baseName1Txt.DataBindings.Clear();
            this.baseName2Txt.DataBindings.Clear();
            this.natVorname1Txt.DataBindings.Clear();
            this.natVorname2Txt.DataBindings.Clear();
            this.natGeschlechtCb.DataBindings.Clear();
            this.natFamilienstandCb.DataBindings.Clear();
            this.natFamilienstandSeitTxt.DataBindings.Clear();
            this.natTitel1Txt.DataBindings.Clear();
            this.natTitel2Txt.DataBindings.Clear();
            this.natTitel3Txt.DataBindings.Clear();
            this.natTitel4Txt.DataBindings.Clear();
            this.natBerufTaetigTxt.DataBindings.Clear();
            this.natKonfessionCb.DataBindings.Clear();
            this.natStaatsangehoerigCb.DataBindings.Clear();
            this.jurBrancheTxt.DataBindings.Clear();
            this.jurGeschlechtCb.DataBindings.Clear();
            this.jurTitel1Txt.DataBindings.Clear();
            this.jurVorname1Txt.DataBindings.Clear();
        }

        /// <summary>
        /// Sets each input panel's Visible from EditFields and from the person type, with layout
        /// suspended so the docked panels reflow once.
        /// </summary>
        private void SetEditControls()
        {
            {
                this.controlPanel.SuspendLayout();

                // This fixed order is the order in which visibility is applied. The loop below
                // appends the enum values not listed (None and the composite values). Those reach
                // the default case and get no panels from GetPanel, so they have no effect.
                var inputFields = new List<InputField>
                {
                    InputField.JurVorname1,
                    InputField.JurTitel,
                    InputField.JurGeschlecht,
                    InputField.NatAnrede,
                    InputField.Name1,
                    InputField.Name2,
                    InputField.NatVorname1,
                    InputField.NatVorname2,
                    InputField.NatTitel,
                    InputField.NatBerufErlernt,
                    InputField.NatKonfession,
                    InputField.NatFamilienstand,
                    InputField.NatBerufAusgeuebt,
                    InputField.NatStaatsangehoerig,
                    InputField.JurGegenstand,
                    InputField.JurBranche,
                    InputField.JurFusion
                };
                foreach(var vF in Enum.GetValues(typeof(InputField)).OfType<InputField>())
                {
                    if(!inputFields.Contains(vF))
                        inputFields.Add(vF);
                }
                foreach (var inputField in inputFields)
                {
                    var panels = this.GetPanel(inputField);
                    foreach (var panel in panels)
                    {
                        // A group counts as enabled only when all its bits are in EditFields. For
                        // example, with SimpleEdit (114719) and NatTitel (32), 114719 & 32 is 0,
                        // so both title panels are hidden.
                        var visible = (inputField & this.EditFields) == inputField;

                        switch (inputField)
                        {
                            case InputField.NatAnrede:
                            case InputField.NatVorname1:
                            case InputField.NatVorname2:
                            case InputField.NatTitel:
                            case InputField.NatBerufErlernt:
                            case InputField.NatKonfession:
                            case InputField.NatFamilienstand:
                            case InputField.NatBerufAusgeuebt:
                            case InputField.NatStaatsangehoerig:
                                // Natural-person panels show for natural persons, and also while
                                // no person is loaded.
                                panel.Visible = (this.IsNatuerlich || this._person == null) && visible;
                                break;
                            case InputField.JurGegenstand:
                            case InputField.JurBranche:
                            case InputField.JurFusion:
                                // Only JurBranche has a panel here. GetPanel returns none for
                                // JurGegenstand and JurFusion.
                                panel.Visible = (this.IsJuristisch || this._person == null) && visible;
                                break;
                            case InputField.JurGeschlecht:
                            case InputField.JurTitel:
                            case InputField.JurVorname1:
                                // The single-proprietor fields need a juristic person flagged as
                                // Einzelunternehmen, so they stay hidden when no person is loaded.
                                panel.Visible = (this.IsJuristisch && this._person?.IsEinzelunternehmen == true) && visible;
                                break;
                            case InputField.Name1:
                            case InputField.Name2:
                                // Name panels depend only on EditFields, whatever the person type.
                                panel.Visible = visible;
                                break;
                            default:
                                break;
                        }
                    }
                }

                this.controlPanel.ResumeLayout();
            }
        }

        /// <summary>
        /// Opens the person selector for juristic persons, starting at the current fusion partner.
        /// Choosing the person itself is ignored. Otherwise the old partner's back link is cleared
        /// if it pointed at the current data's Id. A newly chosen partner gets a back link to this
        /// person, and the current data then points at the choice. A null or non-juristic choice
        /// clears the link.
        /// </summary>
        private void jurFusionMitBn_Click(object sender, EventArgs e)
        {
            if (this._person == null || this.CurrentDatenJuristisch == null)
                return;

            Person persFusion = this.CurrentDatenJuristisch.FusionMit;
            var dr = Selector.ShowDialogPersonen(this, this.Laufwerk, PersonExtendedTypes.Juristisch, this.AllowCreatePerson, ref persFusion);
            if (dr)
            {
                var jur = persFusion as JuristischePerson;
                if (jur == null || jur.Id != this._person.Person.Id)
                {
                    if (this.CurrentDatenJuristisch.FusionMit?.Daten.Eigenschaft.FusionMitId == this.CurrentDatenJuristisch.Id)
                        this.CurrentDatenJuristisch.FusionMit.Daten.Eigenschaft.FusionMit = null;
                    if (jur != null)
                        jur.Daten.Eigenschaft.FusionMit = this._person.PersonJuristisch;

                    this.CurrentDatenJuristisch.FusionMit = jur;
                }
            }
        }

        /// <summary>
        /// Errors are cleared while the old current entry is still selected. Types other than
        /// NatuerlichePerson and JuristischePerson are rejected, and null empties the control.
        /// After Display, the entry holding the person's own Daten is selected. Changed is reset
        /// last, so position changes during loading do not count as edits.
        /// </summary>
        public void SetPersonendaten(Person pers, Personendaten persdaten, Data.VallaliaDbConnection connection)
        {
            {
                this.ClearErrors();
            }

            if (pers != null)
            {
                if (!(pers is NatuerlichePerson) && !(pers is JuristischePerson))
                    throw new ArgumentException("Personentyp " + pers.GetType().Name + " unbekannt.");
            }

            {
                this._person = null;

                if (pers != null)
                {
                    bool isEinzelunternehmen;
                    // Fills all dated entries and spouse, nationality and fusion references before
                    // EditablePerson builds its DatenList from them.
                    LoadPersonendatendaten(pers, this.Laufwerk, connection, this.StichtagInit, true, out isEinzelunternehmen);
                    this._person = new EditablePerson(pers) { IsEinzelunternehmen = isEinzelunternehmen };
                    // A newly loaded person must go through the Unbekannt-to-Ledig check again.
                    this._familienstandChecked = false;
                }
                this.Display();

                if (this._person != null)
                {
                    Personendaten pd = this._person.PersonNatuerlich != null ? (Personendaten)this._person.PersonNatuerlich.Daten.Eigenschaft : this._person.PersonJuristisch.Daten.Eigenschaft;
                    this.bindingSource.Position = this._person.DatenList.IndexOf(this._person.DatenList.Find(item => item.Daten == pd));
                }
                this.Changed = false;
            }
        }

        private void ClearErrors()
        {
            if (this.CurrentDaten != null)
            {
                ClearInvalidBindingErrorsEx(errorProvider, this.CurrentDisplayDaten);
            }
        }

        /// <summary>
        /// Loads a person's dated entries (up to stichtagInit, or DateTime.MaxValue when it is
        /// null) and their references, all within one ManagerPool that is disposed at the end. For
        /// natural persons, the spouse and nationality are copied from the person's main Daten when
        /// the Ids match. Otherwise they are collected and loaded in one batch per kind.
        /// isEinzelunternehmen can only become true for juristic persons. It stays false for
        /// natural persons and for null.
        /// </summary>
        internal static void LoadPersonendatendaten(Person pers, string laufwerk, Data.VallaliaDbConnection connection, DateTime? stichtagInit, bool loadEhegattenDaten, out bool isEinzelunternehmen)
        {
            {
                isEinzelunternehmen = false;

                if (pers == null)
                    return;

                using (var man = new Vallalia.ManagerPool(laufwerk, connection))
                {
                    var natPers = pers as NatuerlichePerson;
                    if (natPers != null)
                    {
                        if (!natPers.DatenAllLoaded)
                        {
                            var nperMan = man.GetManager<NatuerlichePersonManager>();
                            natPers.SetDatenAll(nperMan.LoadAllDaten(natPers.Id, stichtagInit ?? DateTime.MaxValue));
                        }
                        var lstEh = new List<NatPersDaten>();
                        var lstSt = new List<NatPersDaten>();
                        foreach (var d in natPers.DatenAll)
                        {
                            ((System.ComponentModel.ISupportInitialize)(d.Eigenschaft)).BeginInit();
                            // BeginInit and EndInit on each entry are paired through finally, so
                            // EndInit runs even when an assignment throws.
                            try
                            {
                                // The Contains check keeps the same entry from being queued twice
                                // when DatenAll repeats it.
                                if (d.Eigenschaft.EhegatteLoaded == false && 
                                    d.Eigenschaft.EhegatteId > 0 && 
                                    !lstEh.Contains(d.Eigenschaft))
                                {
                                    if (natPers.Daten.Eigenschaft.Ehegatte != null && natPers.Daten.Eigenschaft.EhegatteId == d.Eigenschaft.EhegatteId)
                                    {
                                        d.Eigenschaft.EhegatteLoaded = true;
                                        d.Eigenschaft.Ehegatte = natPers.Daten.Eigenschaft.Ehegatte;
                                    }
                                    else
                                        lstEh.Add(d.Eigenschaft);
                                }
                                if (d.Eigenschaft.StaatsangehoerigLoaded == false &&
                                    d.Eigenschaft.StaatsangehoerigId > 0 &&
                                    !lstSt.Contains(d.Eigenschaft))
                                {
                                    if (natPers.Daten.Eigenschaft.Staatsangehoerig != null && natPers.Daten.Eigenschaft.StaatsangehoerigId == d.Eigenschaft.StaatsangehoerigId)
                                    {
                                        d.Eigenschaft.StaatsangehoerigLoaded = true;
                                        d.Eigenschaft.Staatsangehoerig = natPers.Daten.Eigenschaft.Staatsangehoerig;
                                    }
                                    else
                                        lstSt.Add(d.Eigenschaft);
                                }
                            }
                            finally
                            {
                                ((System.ComponentModel.ISupportInitialize)(d.Eigenschaft)).EndInit();
                            }
                        }
                        // Each kind of reference is loaded with one batch call for all queued
                        // entries, not one call per entry.
                        if (lstEh.Count > 0)
                        {
                            var pdMan = man.GetManager<NatPersDatenManager>();
                            pdMan.LoadEhegatte<NatuerlichePerson>(lstEh, null);
                        }
                        if (lstSt.Count > 0)
                        {
                            var pdMan = man.GetManager<NatPersDatenManager>();
                            pdMan.LoadStaatsangehoerig<Land>(lstSt, null);
                        }
                        // Also loads the spouses' full dated data. Each spouse is collected once
                        // even when several entries share it, using the same cut-off date.
                        if (loadEhegattenDaten)
                        {
                            var lstEhegatten = new List<NatuerlichePerson>();
                            foreach (var d in natPers.DatenAll)
                            {
                                if (d.Eigenschaft.Ehegatte != null && !d.Eigenschaft.Ehegatte.DatenAllLoaded && !lstEhegatten.Contains(d.Eigenschaft.Ehegatte))
                                {
                                    lstEhegatten.Add(d.Eigenschaft.Ehegatte);
                                }
                            }
                            foreach (var eh in lstEhegatten)
                            {   
                                if (!eh.DatenAllLoaded)
                                {
                                    var nperMan = man.GetManager<NatuerlichePersonManager>();
                                    eh.SetDatenAll(nperMan.LoadAllDaten(eh.Id, stichtagInit ?? DateTime.MaxValue));
                                }
                            }
                        }
                    }

                    var jurPers = pers as JuristischePerson;
                    if (jurPers != null)
                    {
                        if (!jurPers.DatenAllLoaded)
                        {
                            var jperMan = man.GetManager<JuristischePersonManager>();
                            jurPers.SetDatenAll(jperMan.LoadAllDaten(jurPers.Id, stichtagInit ?? DateTime.MaxValue));
                        }
                        var jurPersDatenMan = man.GetManager<JurPersDatenManager>();
                        foreach (var d in jurPers.DatenAll)
                        {
                            if (d.Eigenschaft.FusionMitId > 0 && !d.Eigenschaft.FusionMitLoaded)
                            {
                                // With a cut-off date, the batch overload loads the partner as of
                                // that date. Without one, the single-entry overload is used.
                                if (stichtagInit != null)
                                    jurPersDatenMan.LoadFusionMit(new JurPersDaten[] { d.Eigenschaft }, stichtagInit.Value);
                                else
                                    jurPersDatenMan.LoadFusionMit(d.Eigenschaft, false);
                            }
                        }

                        var mgr = man.GetManager<JuristischePersonManager>();
                        isEinzelunternehmen = mgr.IsEinzelunternehmen(jurPers.Id);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the list from the current person and restores the previously selected entry
        /// when it is still present. Grid columns are shown or hidden by person type and
        /// EditFields. Marital-status columns need both a natural person and the NatFamilienstand
        /// group.
        /// </summary>
        internal void Display()
        {
            {
                // The selection is remembered before Clear because clearing the list drops the
                // current position.
                var currentItem = this.CurrentDisplayDaten;
                this._bindListDaten.Clear();

                this.SetEditControls();

                var isNatuerlich = this.IsNatuerlich;
                this.stichGrid.Cols[this._colStichNatTitel1].Visible = isNatuerlich;
                this.stichGrid.Cols[this._colStichNatVorname1].Visible = isNatuerlich;
                this.stichGrid.Cols[this._colStichNatFamilienstand].Visible = isNatuerlich && (this.EditFields & InputField.NatFamilienstand) == InputField.NatFamilienstand;
                this.stichGrid.Cols[this._colStichNatFamilienstandSeit].Visible = isNatuerlich && (this.EditFields & InputField.NatFamilienstand) == InputField.NatFamilienstand;
                this.stichGrid.Cols[this._colStichNatKonfession].Visible = isNatuerlich && (this.EditFields & InputField.NatKonfession) == InputField.NatKonfession;

                // Guards the refill and the position restore, so the CurrentItemChanged events
                // they raise do not set Changed.
                this._changingBinding = true;
                if (this._person != null)
                {
                    // Brings the person's DatenList into shape before its entries are copied into
                    // the bound list.
                    this._person.CheckDatenList();
                    this._bindListDaten.AddRange(this._person.DatenList);
                }
                this.CurrentDisplayDaten = currentItem;
                this.StyleDeletedBindingFields();
                this.CheckReadOnlyControls();
                this._changingBinding = false;

                // The marker pictures by Name 1 and Name 2 are shown only for natural persons.
                // With no person loaded, they keep their previous state.
                if (this._person != null)
                {
                    vdbName1PictureBox.Visible = this._person.PersonNatuerlich != null;
                    vdbName2PictureBox.Visible = this._person.PersonNatuerlich != null;
                }
            }
        }



        /// <summary>
        /// Returns false when nothing is loaded or selected. Otherwise it clears old error icons
        /// and checks the current entry's bound fields, with errors shown through errorProvider. It
        /// returns true when no field is invalid.
        /// </summary>
        public virtual bool ValidSettings()
        {
            if (this._person == null || this.CurrentDisplayDaten == null)
                return false;

            this.ClearErrors();
            return !this.InvalidBindingFieldsEx(errorProvider, this.CurrentDisplayDaten, true);
        }

        internal void FocusFirstField()
        {
            // Natural persons start at the salutation combo. All others start at Name 1.
            if (this.IsNatuerlich)
                this.natGeschlechtCb.Focus();
            else
                this.baseName1Txt.Focus();
        }

        /// <summary>
        /// Returns the data property names covered by the enabled groups. These differ from the
        /// binding names (for example "Geschlecht" versus "NatGeschlecht"). With SimpleEdit the
        /// result has 8 names: Geschlecht, Name1, Name2, Vorname1, Vorname2 and the three
        /// Einzelunternehmen names.
        /// </summary>
        internal List<string> ValidBindingFields()
        {
            var ret = new List<string>();
            if ((this.EditFields & InputField.NatAnrede) == InputField.NatAnrede)
                ret.Add("Geschlecht");
            if ((this.EditFields & InputField.Name1) == InputField.Name1)
                ret.Add("Name1");
            if ((this.EditFields & InputField.Name2) == InputField.Name2)
                ret.Add("Name2");
            if ((this.EditFields & InputField.NatVorname1) == InputField.NatVorname1)
                ret.Add("Vorname1");
            if ((this.EditFields & InputField.NatVorname2) == InputField.NatVorname2)
                ret.Add("Vorname2");
            if ((this.EditFields & InputField.NatTitel) == InputField.NatTitel)
                ret.AddRange(new string[] { "Titel1", "Titel2", "Titel3", "Titel4" });
            if ((this.EditFields & InputField.NatBerufErlernt) == InputField.NatBerufErlernt)
                ret.Add("BerufErlernt");
            if ((this.EditFields & InputField.NatKonfession) == InputField.NatKonfession)
                ret.Add("Konfession");
            if ((this.EditFields & InputField.NatFamilienstand) == InputField.NatFamilienstand)
                ret.AddRange(new string[] { "Familienstand", "FamilienstandSeit" });
            if ((this.EditFields & InputField.NatBerufAusgeuebt) == InputField.NatBerufAusgeuebt)
                ret.Add("BerufTaetig");
            if ((this.EditFields & InputField.NatStaatsangehoerig) == InputField.NatStaatsangehoerig)
                ret.Add("Staatsangehoerig");
            if ((this.EditFields & InputField.JurGegenstand) == InputField.JurGegenstand)
                ret.Add("GegenstandDesUnternehmens");
            if ((this.EditFields & InputField.JurBranche) == InputField.JurBranche)
                ret.Add("Branche");
            if ((this.EditFields & InputField.JurFusion) == InputField.JurFusion)
                ret.AddRange(new string[] { "FusionMit", "Fusionsdatum" });
            if ((this.EditFields & InputField.JurGeschlecht) == InputField.JurGeschlecht)
                ret.Add("EinzelunternehmenAnrede");
            if ((this.EditFields & InputField.JurTitel) == InputField.JurTitel)
                ret.Add("EinzelunternehmenTitel1");
            if ((this.EditFields & InputField.JurVorname1) == InputField.JurVorname1)
                ret.Add("EinzelunternehmenVorname1");
            return ret;
        }

        /// <summary>
        /// NatTitel maps to two panels. NatBerufErlernt, JurGegenstand, JurFusion, None and the
        /// composite values return an empty array, so SetEditControls changes no panel for them.
        /// </summary>
        private Panel[] GetPanel(InputField inputField)
        {
            switch (inputField)
            {
                case InputField.NatAnrede:
                    return new Panel[] { this.natAnredePanel };
                case InputField.Name1:
                    return new Panel[] { this.natName1Panel };
                case InputField.Name2:
                    return new Panel[] { this.natName2Panel };
                case InputField.NatVorname1:
                    return new Panel[] { this.natVorname1Panel };
                case InputField.NatVorname2:
                    return new Panel[] { this.natVorname2Panel };
                case InputField.NatTitel:
                    return new Panel[] { this.natTitel1Panel, this.natTitel234Panel };
                case InputField.NatBerufAusgeuebt:
                    return new Panel[] { this.natBerufAusgeuebtPanel };
                case InputField.NatKonfession:
                    return new Panel[] { this.natKonfessionPanel };
                case InputField.NatFamilienstand:
                    return new Panel[] { this.natFamilienstandPanel };
                case InputField.NatStaatsangehoerig:
                    return new Panel[] { this.natStaatsangehoerigPanel };
                case InputField.JurBranche:
                    return new Panel[] { this.jurBranchePanel };
                case InputField.JurGeschlecht:
                    return new Panel[] { this.jurAnredePanel };
                case InputField.JurTitel:
                    return new Panel[] { this.jurTitel1Panel };
                case InputField.JurVorname1:
                    return new Panel[] { this.jurVorname1Panel };
                default:
                    return Array.Empty<Panel>();
            }
        }
        #endregion

        #region ereignishandler
        /// <summary>
        /// Moving focus to Name 1 and back makes the combo box pass through Leave and validation
        /// right after a selection. As a side effect, Name 1's Leave handler runs, which validates
        /// and raises Name1TextBoxLeave.
        /// </summary>
        private void cbs_SelectionChangeCommitted(object sender, EventArgs e)
        {
            {
                this.baseName1Txt.Focus();
                ((Control)sender).Focus();
            }
        }

        /// <summary>
        /// Re-applies the read-only state of the date box and the add and remove buttons whenever
        /// ReadOnly changes.
        /// </summary>
        protected override void OnReadOnlyChanged(EventArgs e)
        {
            base.OnReadOnlyChanged(e);
            this.CheckReadOnlyControls();
        }

        private void CheckReadOnlyControls()
        {
            // The validity date is read-only when the control is read-only or when only one entry
            // exists.
            gueltigAbTxt.ReadOnly = ReadOnly || !GueltigkeitEditable;
            CheckVisibleGueltigkeiten();
        }

        /// <summary>
        /// The toolbar and its toggle stay enabled even when read-only, so the grid can always be
        /// shown. Add and remove need an editable control and a visible grid.
        /// </summary>
        private void CheckVisibleGueltigkeiten()
        {
            stichGrid.Visible = VisibleGueltigkeitenGrid;
            stichDatePanel.Visible = VisibleGueltigkeitenGrid;
            stichToolStrip.Enabled = true;
            stichVisibleStripBn.Enabled = true;
            this.stichAddStripBn.Enabled = !ReadOnly && VisibleGueltigkeitenGrid;
            this.stichRemoveStripBn.Enabled = !ReadOnly && VisibleGueltigkeitenGrid;
        }

        /// <summary>
        /// First tries the instance as given. If it is the current entry's Daten, it tries the same
        /// name on the editable entry, then with a "Nat" or "Jur" prefix for the person type. For
        /// example, "Familienstand" on a natural person becomes "NatFamilienstand".
        /// </summary>
        public override bool SelectBindingField(object instance, string propertyName)
        {
            if (base.SelectBindingField(instance, propertyName)) return true;
            else if (this.CurrentDisplayDaten != null && this.CurrentDisplayDaten.Daten == instance)
            {
                if (base.SelectBindingField(this.CurrentDisplayDaten, propertyName)) return true;
                else
                {
                    var eigname = propertyName;
                    if (this._person.Person is NatuerlichePerson)
                        eigname = "Nat" + propertyName;
                    else if (this._person.Person is JuristischePerson)
                        eigname = "Jur" + propertyName;
                    return base.SelectBindingField(this.CurrentDisplayDaten, eigname);
                }
            }
            else return false;
        }

        /// <summary>
        /// Only property-level changes are handled. A change of an entry's CurrentDaten raises
        /// CurrentDatenChanged and refreshes every bound control. NatFamilienstand raises
        /// FamilienstandChanged, while bindingSource_ListChanged handles the same change
        /// separately.
        /// </summary>
        private void bindListDaten_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.PropertyDescriptor == null)
                return;
            if (string.Equals(e.PropertyDescriptor.Name, "CurrentDaten", StringComparison.OrdinalIgnoreCase))
            {
                this.OnCurrentDatenChanged(EventArgs.Empty);
                this.bindingSource.ResetBindings(false);
            }
            else if (string.Equals(e.PropertyDescriptor.Name, "NatFamilienstand", StringComparison.OrdinalIgnoreCase))
            {
                this.OnFamilienstandChanged(EventArgs.Empty);
            }
        }
        /// <summary>
        /// The result of ValidSettings is ignored. The call only refreshes the error icons before
        /// the event is raised.
        /// </summary>
        private void baseName1Txt_Leave(object sender, EventArgs e)
        {
            ValidSettings();
            OnName1TextBoxLeave();
        }
        #endregion

        #region stichtag

        /// <summary>
        /// Shows or hides the grid and the date panel and updates the button states.
        /// </summary>
        private void stichVisibleStripBn_CheckedChanged(object sender, EventArgs e)
        {
            this.CheckVisibleGueltigkeiten();
        }

        private void stichAddStripBn_Click(object sender, EventArgs e)
        {
            {
                this.DatenAdd();
            }
        }

        private void stichRemoveStripBn_Click(object sender, EventArgs e)
        {
            {
                this.DatenRemove();
            }
        }

        /// <summary>
        /// Only the date part is compared, so any time on the MaxValue day also shows as empty.
        /// </summary>
        private void bindingGueltig_Format(object sender, ConvertEventArgs e)
        {
            {
                if(e.Value?.GetType() == typeof(DateTime) && ((DateTime)e.Value).Date == DateTime.MaxValue.Date)
                {
                    e.Value = null;
                }
            }
        }

        /// <summary>
        /// Ignores e.Value and sets the combo's selection itself from _laender by the current
        /// nationality's Id. When there is no nationality or the Id is unknown, the entry under key
        /// 0 is selected, or null if key 0 is missing.
        /// </summary>
        private void staatsangehoerigBinding_Format(object sender, ConvertEventArgs e)
        {
            {
                Land sel;
                if(this.CurrentDisplayDaten?.NatStaatsangehoerig != null && this._laender.TryGetValue(this.CurrentDisplayDaten.NatStaatsangehoerig.Id, out sel))
                    this.natStaatsangehoerigCb.SelectedItem = sel;
                else
                {
                    this._laender.TryGetValue(0, out sel);
                    this.natStaatsangehoerigCb.SelectedItem = sel;
                }
            }
        }

        /// <summary>
        /// Writes only when the chosen Land has a different Id than before, and stores the Id 0
        /// entry as null. For example, with Id 5 stored, picking Id 0 clears the nationality, while
        /// picking Id 5 again changes nothing.
        /// </summary>
        private void staatsangehoerigBinding_Parse(object sender, ConvertEventArgs e)
        {
            {
                var orgId = this.CurrentDisplayDaten?.NatStaatsangehoerig?.Id ?? 0;

                if(this.CurrentDisplayDaten != null)
                {
                    var staat = e.Value as Land;
                    if (staat != null && orgId != staat.Id)
                    {
                        this.CurrentDisplayDaten.NatStaatsangehoerig = staat.Id == 0 ? null : staat;
                    }
                }
            }
        }

        /// <summary>
        /// Raised on position changes and on property changes of the current entry. Outside a
        /// Display refill, and with a person loaded, it marks the control changed and raises
        /// PersonendatenChanged.
        /// </summary>
        private void bindingSource_CurrentItemChanged(object sender, EventArgs e)
        {
            {
                if (this._person != null && !this._changingBinding)
                {
                    this.Changed = true;
                    this.OnPersonendatenChanged(EventArgs.Empty);
                }
            }
        }

        private void bindingSource_ListChanged(object sender, ListChangedEventArgs e)
        {
            {
                if (e.PropertyDescriptor != null && this.CurrentDisplayDaten != null)
                {
                    if (string.Equals("GueltigAb", e.PropertyDescriptor.Name, StringComparison.OrdinalIgnoreCase) ||
                        string.Equals("GueltigBis", e.PropertyDescriptor.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        // A validity date changed, so the list is re-sorted. The sort can move the
                        // edited entry, so it is selected again afterwards.
                        this.stichGrid.Invalidate();

                        var currentDaten = this.CurrentDisplayDaten;
                        this._bindListDaten.Sort();
                        this.CurrentDisplayDaten = currentDaten;

                        this.CheckReadOnlyControls();
                    }
                    else if (string.Equals("NatFamilienstand", e.PropertyDescriptor.Name, StringComparison.OrdinalIgnoreCase) ||
                        string.Equals("NatFamilienstandSeit", e.PropertyDescriptor.Name, StringComparison.OrdinalIgnoreCase) ||
                        string.Equals("NatEhegatte", e.PropertyDescriptor.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        // Changing to Ledig or Unbekannt while a spouse is set and the old status
                        // was neither of these asks for confirmation. Answering No restores the
                        // old status with RaisPropertyChanged off, so the restore does not
                        // re-enter this handler.
                        if(string.Equals("NatFamilienstand", e.PropertyDescriptor.Name, StringComparison.OrdinalIgnoreCase))
                        {
                            if(this.CurrentDisplayDaten.NatFamilienstand == Vallalia.Familienstaende.Ledig || this.CurrentDisplayDaten.NatFamilienstand == Vallalia.Familienstaende.Unbekannt)
                            {
                                if(this.CurrentDisplayDaten.NatEhegatte != null && 
                                   this.CurrentDisplayDaten.NatFamilienstandOld != Vallalia.Familienstaende.Ledig && 
                                   this.CurrentDisplayDaten.NatFamilienstandOld != Vallalia.Familienstaende.Unbekannt)
                                {
                                    var conv = new Vallalia.ComponentModel.DescriptiveEnumConverter(typeof(Vallalia.Familienstaende));
                                    if (MessageBox.Show(this.FindForm(), "Möchten Sie wirklich den Familienstand auf " + conv.ConvertToString(this.CurrentDisplayDaten.NatFamilienstand) + " ändern und damit den Ehegatten rausnehmen?", "Familienstand ändern?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                                    { 
                                            this.CurrentDisplayDaten.RaisPropertyChanged = false;
                                            this.CurrentDisplayDaten.NatFamilienstand = this.CurrentDisplayDaten.NatFamilienstandOld;
                                            this.bindingSource.ResetBindings(false);
                                            this.CurrentDisplayDaten.RaisPropertyChanged = true;
                                            return;
                                    }
                                }
                                // Confirmed, or with no prior married-like status: the spouse is
                                // removed from the current entry.
                                if(this.CurrentDisplayDaten.NatEhegatte != null)
                                {
                                    this._person.ChangeOldEhegatte(this.CurrentDisplayDaten, null);
                                }
                            }
                            // Any status change resets the since-date to MinValue. Should that
                            // raise its own list change, the MinValue check on the since-date
                            // branch keeps it from creating an entry.
                            this.CurrentDisplayDaten.NatFamilienstandSeit = DateTime.MinValue;
                            this.bindingSource.ResetBindings(false);
                        }

                        // A real since-date was set. If the status equals NatFamilienstandOrg and
                        // the date differs from the previous one, the user is asked whether this
                        // is a correction. Yes sets mustCreateNew, which skips the block below, so
                        // the date stays on the current entry.
                        if(string.Equals("NatFamilienstandSeit", e.PropertyDescriptor.Name, StringComparison.OrdinalIgnoreCase) && this.CurrentDisplayDaten.NatFamilienstandSeit != DateTime.MinValue)
                        {
                            var mustCreateNew = false;
                            var ed = this.CurrentDisplayDaten;
                            if(ed.NatFamilienstand == ed.NatFamilienstandOrg)
                            {
                                if(ed.NatFamilienstandSeit != ed.NatFamilienstandSeitOld)
                                {
                                    var result = MessageBox.Show(this.FindForm(),
                                            string.Format("Sie haben den Familienstand seit von {0:dd.MM.yyyy} auf {1:dd.MM.yyyy} geändert.\r\nHandelt es sich hierbei um eine Korrektur?", ed.NatFamilienstandSeitOld, ed.NatFamilienstandSeit),
                                            "Korrektur?",
                                            MessageBoxButtons.YesNo,
                                            MessageBoxIcon.Question);
                                    if (result == DialogResult.Yes)
                                    {
                                        mustCreateNew = true;
                                    }
                                }
                            }

                            if(!mustCreateNew)
                            {
                                EditablePerson.EditableDaten editDaten;
                                bool bnew;
                                // Reuses an entry whose validity date equals the since-date,
                                // comparing the date part only, or creates one copied from
                                // ed.Daten. For example, with a since-date of 01.03.2020 and an
                                // existing entry valid from 01.03.2020, that entry is reused.
                                editDaten = this.DatenAddCheck(ed.Daten, ed.NatFamilienstandSeit, out bnew);
                                // When another entry was chosen, the new status and date move to
                                // it, and the current entry gets back its previous values.
                                if (ed != editDaten)
                                {
                                    editDaten.NatFamilienstand = ed.NatFamilienstand;
                                    editDaten.NatFamilienstandSeit = ed.NatFamilienstandSeit;
                                    ed.NatFamilienstand = ed.NatFamilienstandOld;
                                    ed.NatFamilienstandSeit = ed.NatFamilienstandSeitOld;
                                }
                                // Mirrors the status and date onto the spouse's entries matching
                                // both the old and the new entry.
                                if(ed.NatEhegatte != null)
                                {
                                    var edEh = this._person.CheckCreateEhegatteDaten(editDaten.NatEhegatte, ed);
                                    edEh.NatFamilienstand = ed.NatFamilienstand;
                                    edEh.NatFamilienstandSeit = ed.NatFamilienstandSeit;
                                    var edEhNeu = this._person.CheckCreateEhegatteDaten(editDaten.NatEhegatte, editDaten);
                                    edEhNeu.NatFamilienstand = editDaten.NatFamilienstand;
                                    edEhNeu.NatFamilienstandSeit = editDaten.NatFamilienstandSeit;
                                    this.OnFamilienstandChanged(EventArgs.Empty);
                                }
                            }
                            this.bindingSource.ResetBindings(false);
                        }
                        // After either branch, the spouse's matching entry takes the current
                        // status and date, and gets this person as its spouse if it has none.
                        if(this.CurrentDisplayDaten.NatEhegatte != null)
                        {
                            var ehdat = this._person.CheckCreateEhegatteDaten(this.CurrentDisplayDaten.NatEhegatte, this.CurrentDisplayDaten);
                            if (ehdat != null)
                            {
                                if (ehdat.NatEhegatte == null)
                                    ehdat.NatEhegatte = this._person.PersonNatuerlich;
                                ehdat.NatFamilienstand = this.CurrentDisplayDaten.NatFamilienstand;
                                ehdat.NatFamilienstandSeit = this.CurrentDisplayDaten.NatFamilienstandSeit;
                            }
                        }
                        // The entry count may have changed, which decides whether the validity
                        // date is editable.
                        this.CheckReadOnlyControls();
                    }
                }
            }
        }

        /// <summary>
        /// Adds an entry copied from the current entry's data and valid from now. It requires a
        /// current entry.
        /// </summary>
        private EditablePerson.EditableDaten DatenAdd()
        {
            return this.DatenAdd(this.CurrentDisplayDaten.Daten, DateTime.Now);
        }

        private EditablePerson.EditableDaten DatenAddCheck(Personendaten daten, DateTime gueltigAb, out bool bNew)
        {
            // Matches on the date part only, so any time of day on the same date finds the same
            // entry.
            var dat = this._person.DatenList.Find(item => item.GueltigAb.Date == gueltigAb.Date);
            if(dat != null)
            {
                bNew = false;
                return dat;
            }
            bNew = true;
            return this.DatenAdd(daten, gueltigAb);
        }

        /// <summary>
        /// The new entry is selected and flagged CurrentDaten. Refreshing read-only state matters
        /// because going from one to two entries makes the validity date editable.
        /// </summary>
        private EditablePerson.EditableDaten DatenAdd(Personendaten daten, DateTime gueltigAb)
        {
            {
                var ed = this._person.DatenAdd(daten, gueltigAb);

                this._bindListDaten.Clear();
                this._bindListDaten.AddRange(this._person.DatenList);
                this.CurrentDisplayDaten = ed;
                ed.CurrentDaten = true;

                this.bindingSource.ResetBindings(false);
                this.CheckReadOnlyControls();
                return ed;
            }
        }

        private void DatenRemove()
        {
            {
                // Read before removal, because the entry is gone from the list afterwards.
                bool oldCurrentWasCurrent = this.CurrentDisplayDaten.CurrentDaten;
                if (this._person.DatenRemove(this.CurrentDisplayDaten))
                {
                    this._bindListDaten.Clear();
                    this._bindListDaten.AddRange(this._person.DatenList);

                    // When the removed entry had been the current one, the entry whose validity
                    // covers today is flagged current and selected. This relies on some remaining
                    // entry covering today.
                    if (oldCurrentWasCurrent)
                    {
                        var dt = DateTime.Today;
                        var bind = this._bindListDaten.Find(item => item.GueltigAb.Date <= dt && item.GueltigBis.Date >= dt);
                        bind.CurrentDaten = true;
                        this.CurrentDisplayDaten = bind;
                    }

                    this.bindingSource.ResetBindings(false);
                    this.CheckReadOnlyControls();
                }
            }

        }

        /// <summary>
        /// Shows an empty cell instead of the minimum date in the GueltigAb column.
        /// </summary>
        private void stichGrid_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            if (e.Row > -1)
            {
                if (e.Col == this._colStichGueltigAb)
                {
                    var ed = this.stichGrid.Rows[e.Row].DataSource as EditablePerson.EditableDaten;
                    if (ed != null)
                    {
                        if (e.Col == this._colStichGueltigAb)
                        {
                            if(ed.GueltigAb.Date == DateTime.MinValue.Date)
                                e.Text = string.Empty;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Puts the date into the cell editor as dd.MM.yyyy for the validity and since-date
        /// columns.
        /// </summary>
        private void stichGrid_SetupEditor(object sender, RowColEventArgs e)
        {
            if (e.Row > -1)
            {
                if (e.Col == this._colStichGueltigAb || e.Col == this._colStichNatFamilienstandSeit)
                {
                    var ed = this.stichGrid.Rows[e.Row].DataSource as EditablePerson.EditableDaten;
                    if (ed != null)
                    {
                        if (e.Col == this._colStichGueltigAb)
                        {
                            stichGrid.Editor.Text = ed.GueltigAb.ToString("dd.MM.yyyy");
                        }
                        else if (e.Col == this._colStichNatFamilienstandSeit)
                        {
                            stichGrid.Editor.Text = ed.NatFamilienstandSeit.ToString("dd.MM.yyyy");
                        }

                    }
                }
            }
        }
        /// <summary>
        /// Accepts only digits without separators, as ddMMyy or ddMMyyyy in the current culture.
        /// For example, "010320" gives 1 March 2020. Text that matches neither form, including the
        /// dotted text from SetupEditor, leaves the entry unchanged here.
        /// </summary>
        private void stichGrid_ValidateEdit(object sender, ValidateEditEventArgs e)
        {
            if (e.Row > -1)
            {
                if (e.Col == this._colStichGueltigAb || e.Col == this._colStichNatFamilienstandSeit)
                {
                    var ed = this.stichGrid.Rows[e.Row].DataSource as EditablePerson.EditableDaten;
                    DateTime date;
                    if (ed != null && DateTime.TryParseExact(stichGrid.Editor.Text, new string[] { "ddMMyy", "ddMMyyyy" }, null, System.Globalization.DateTimeStyles.None, out date))
                    {
                        if (e.Col == this._colStichGueltigAb)
                        {
                            ed.GueltigAb = date;
                        }
                        else if (e.Col == this._colStichNatFamilienstandSeit)
                        {
                            ed.NatFamilienstandSeit = date;
                        }

                    }
                }
            }
        }
        private void stichGrid_BeforeEdit(object sender, RowColEventArgs e)
        {
            if (e.Row > -1)
            {
                if (e.Col == this._colStichGueltigAb)
                {
                    // With a single entry, editing the validity-date cell is cancelled, matching
                    // gueltigAbTxt being read-only.
                    e.Cancel = !GueltigkeitEditable;
                }
            }
        }
        #endregion


        /// <summary>
        /// These methods raise the public events. Derived controls can override them to react
        /// before or instead of the subscribers.
        /// </summary>
        protected virtual void OnPersonendatenChanged(EventArgs e)
        {
            PersonendatenChanged?.Invoke(this, e);
        }

        protected virtual void OnCurrentDatenChanged(EventArgs e)
        {
            CurrentDatenChanged?.Invoke(this, e);
        }

        protected virtual void OnFamilienstandChanged(EventArgs e)
        {
            FamilienstandChanged?.Invoke(this, e);
        }

        protected virtual void OnUnbekanntNachLedig(EventArgs e)
        {
            UnbekanntNachLedig?.Invoke(this, e);
        }

        protected virtual void OnName1TextBoxLeave()
        {
            Name1TextBoxLeave?.Invoke(this, EventArgs.Empty);
        }

        private void jurVorname1Panel_VisibleChanged(object sender, EventArgs e)
        {

        }
    }
}
