/*
 * Provides a WinForms user control for editing one person record, which is either a natural or a
 * juristic person; IsNatuerlich and IsJuristisch only test which of the two typed fields is
 * non-null. The constructor sets up data bindings, the validation error grid, tab page tags and
 * combo box sources before any person is shown, and OnLoad then calls Display(null). Selection
 * properties such as SelectedKontaktId or SelectedAnschriftId pass straight through to the child
 * editor controls. Changed combines the base flag, customer-info values and groups, company links
 * and each child editor's own flag. Persons edited from here are gathered in changedPersonen and
 * exposed, keyed by id, through ChangedPersonen.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Vallalia.Anlag.BusinessObjects;
using Vallalia.Auth;
using Vallalia.Auth.Client;
using Vallalia.BusinessObjects;
using Vallalia.Common;
using Vallalia.Common.Controls;
using Vallalia.ComponentModel;
using Vallalia.Constants;
using Vallalia.CryptoService.Interface;
using Vallalia.M4;
using Vallalia.Office;
using Vallalia.Protokoll;
using Vallalia.Scan;
using Vallalia.Scan.BetreuungsdatenErfassung;
using Vallalia.Stamm;
using Vallalia.Steuern;
using Vallalia.Steuern.Lib;
using Vallalia.Steuerung;
using Vallalia.Steuerung.Templates;
using Vallalia.Stp;
using Vallalia.Translations;
using Vallalia.UI;
using Vallalia.UI.SDI;
using Vallalia.UI.SDI.ControlCenter;
using Vallalia.BusinessObjects.Experts.Free;

namespace DrariRia.Controls.Edit
{
    /// <summary>
    /// Steuerelement für Eingabe der Person in die Stammdaten
    /// </summary>
    [DesignerCategory("UserControl")]
    [Description("Steuerelement für Eingabe der Person in die Stammdaten")]
    public partial class EditPersonControl : EditBaseControl
    {
        /// <summary>
        /// Gibt den Maximalen Platz an den das Error Grid einnehmen darf
        /// </summary>        
        private const int maxErrorsHeight = 240;
        /// <summary>
        /// The person being edited; Changed returns false and Text returns a fixed hint while this
        /// is null.
        /// </summary>
        private Person person;
        /// <summary>
        /// Non-null exactly when a natural person is loaded; IsNatuerlich tests only this field,
        /// and SelectedKind and SelectedKindPersonId return null or 0 when it is null.
        /// </summary>
        private NatuerlichePerson personNatuerlich;
        /// <summary>
        /// Counterpart for a juristic person; IsJuristisch tests this field for null.
        /// </summary>
        private JuristischePerson personJuristisch;
        private NatuerlichePerson origNatuerlichePerson;
        /// <summary>
        /// Persons edited through this control, added by AddChangedPerson, which keeps each
        /// reference at most once; ChangedPersonen reduces it to persons with a positive id, keyed
        /// by id.
        /// </summary>
        private readonly List<Person> changedPersonen;
        private bool allowCreatePerson;
        private bool changingBinding;
        private bool unbekanntNachLedig;
        /// <summary>
        /// Static, so a value set through UseLedigAsDefaultFamilienstand on one instance is shared
        /// by every EditPersonControl in the process, while the forwarding to personendatenControl
        /// reaches only the instance whose setter ran.
        /// </summary>
        private static bool useLedigAsDefaultFamilienstand;
        /// <summary>
        /// Created in the constructor and handed to errorsBindingSource inside a
        /// ReadOnlyCollection, so the error grid reads its entries but cannot change the collection
        /// through the binding.
        /// </summary>
        private readonly ValidationResultCollection validationResults;
        /// <summary>
        /// Grid style named DeletedEhegatte, built in the constructor from natEhegatteGrid's Normal
        /// style with a strikeout font.
        /// </summary>
        private readonly C1.Win.C1FlexGrid.CellStyle styleDeletedEhegatte;

        private bool betreuungsdatenLizenzOk;
        private readonly List<long> allrdyConvertedPersonsCache;
        /// <summary>
        /// Created in the constructor from the base control's Laufwerk value.
        /// </summary>
        private readonly StrassenConvertManager strConvertMgr;

        /// <summary>
        /// Customer-info state of the person; Changed walks all three containers and reports a
        /// change when an entry is changed, with a filter for values only.
        /// </summary>
        private List<KundeninfoGruppePerson> zisPersonGroups;
        private Dictionary<long, KundeninfoWertPerson> zisValuesPerson;
        private Dictionary<long, KundeninfoGruppePersAus> zisGroupsPersAus;
        private Vallalia.Stamm.Adresse accessAdresse;
        /// <summary>
        /// These lists are readonly and created empty in the constructor, so their contents can
        /// change but each field keeps pointing to the same list.
        /// </summary>
        private readonly List<Vallalia.Stamm.AdressenSelektion> adressenSelektionen;
        private readonly List<Vallalia.Stamm.Selektionbezeichnung> accessSelektionen;
        private readonly List<Vallalia.Stamm.Preisgruppe> accessPreisgruppen;

        private bool hotlinemodusAktiv;

        private bool init;

        private bool _copyPlzOrtFromGemeindeAfterSelection;

        #region Steuerelemente
        private IContainer components;
        private EditPersonendatenControl personendatenControl;
        private EditBaseControl natPerControl;
        private TabControl tabControl;
        private TabPage allgemeinTabPage;
        private TabPage bankverbindungTabPage;
        private Label natGeburtsortLb;
        private TextBox natGeburtsortTxt;
        private TextBox natGeburtsdatumTxt;
        private Label natGeburtsdatumLb;
        private TextBox natGeburtsnameTxt;
        private Label natGeburtsnameLb;
        private TextBox natTodestagTxt;
        private Label natTodestagLb;
        private EditPersonBankverbindungenControl personBankverbindungenControl;
        private TabPage kontakteTabPage;
        private EditKontakteControl personKontakteControl;
        private BindingSource bindingSource;
        private BindingSource bindingSourceNat;
        private BindingSource bindingSourceJur;
        private ErrorProvider errorProvider;
        private ImageList imageList;
        private TabPage natKinderTabPage;
        private EditPersonNatKinderControl personKinderControl;
        private TabPage anschriftenTabPage;
        private EditPersonAnschriftenControl personAnschriftenControl;
        private TabPage steuernTabPage;
        private EditPersonSteuernControl personSteuernControl;
        private EditBaseControl natSteuerIdControl;
        private Label natSteuerIdLb;
        private TextBox natSteuerIdTxt;
        private SplitContainer splitContainer;
        private BindingSource errorsBindingSource;
        private ErrorProvider natErrorProvider;
        private ErrorProvider jurErrorProvider;
        private Vallalia.Common.Controls.ProfessionalFlexGrid errorGrid;
        private Panel panel2;
        private TabPage natEhegatteTabPage;
        private EditPersonSimpleControl natEhegattePersonSimpleControl;
        private Panel panel1;
        private Vallalia.Common.Controls.ToolStripEx natEhegatteToolStrip;
        private ToolStripDropDownButton natEhegatteAddStripBn;
        private ToolStripButton natEhegatteRemoveStripBn;
        private ToolStripMenuItem natEhegatteAddNewStripBn;
        private ToolStripMenuItem natEhegatteAddExistingStripBn;
        private Vallalia.Common.Controls.ProfessionalFlexGrid natEhegatteGrid;
        private Panel persondataZusatzPanel;
        private Label briefanrede2Lb;
        private Label briefanredeLb;
        private ComboBox briefanrede2Cb;
        private ComboBox briefanredeCb;
        private Button zusatzinformationBn;
        private Label label1;
        private Panel syncLockPanel;
        private CheckBox syncLockCb;
        private Label syncLb;
        private Panel briefanredePanel;
        private Panel vollmachtsdatenbankPanel;
        private Panel zusatzinfoPanel;
        private Button vollmachtsdatenbankRemoveBn;
        private Label vollmachtsdatenbankLabel;
        private Button vollmachtsdatenbankAddBn;
        private OpenFileDialog openFileDialog;
        private Label vollmachtsdatenbankDatumLabel;
        private TextBox vollmachtsdatenbankDatumTxt;
        private ToolTip toolTip;
        private ContextMenuStrip vollmachtsdatenbankContextMenuStrip;
        private ToolStripMenuItem scannenTsmi;
        private ToolStripMenuItem durchsuchenTsmi;
        private PictureBox vdbGeburtsdatumPictureBox;
        private PictureBox vdbSteuerIdPictureBox;
        private Label firmaLb;
        private Label adresscodeLb;
        private TextBox firmaTxt;
        private TextBox adresscodeTxt;
        private TabPage zisTabPage;
        private SplitContainer zisSplitContainer;
        private EditKundeninfoPersonControl editKundeninfoPersonControl;
        private Panel accessPanel;
        private Label label2;
        private TextBox kdnrTextBox;
        private Label kundennummerLabel;
        private TextBox betriebsnummerTextBox;
        private Label label7;
        private TextBox grussformelTextBox;
        private Label label6;
        private TextBox kanzleigruppeTextBox;
        private Label label5;
        private C1.Win.C1FlexGrid.C1FlexGrid selektionZweiGrid;
        private C1.Win.C1FlexGrid.C1FlexGrid selektionEinsGrid;
        private Label label4;
        private Label label3;
        private C1.Win.C1FlexGrid.C1FlexGrid adressartGrid;
        private BindingSource accessBindingSource;
        private TextBox gruendungTextBox;
        private Label label8;
        private TabPage reweTabPage;
        private TextBox ustidTextBox;
        private Label label9;
        private CheckBox steuerbefreiungCheckBox;
        private TextBox skonti4ProzentTextBox;
        private TextBox skonti3ProzentTextBox;
        private TextBox skonti2ProzentTextBox;
        private TextBox skonti1ProzentTextBox;
        private TextBox skonti4TageTextBox;
        private Label label21;
        private TextBox skonti3TageTextBox;
        private Label label19;
        private TextBox skonti2TageTextBox;
        private Label label17;
        private Label label20;
        private TextBox skonti1TageTextBox;
        private Label label18;
        private Label label15;
        private Label label16;
        private TextBox nettotageTextBox;
        private Label label14;
        private TextBox lastschriftDatumTextBox;
        private Label label13;
        private TextBox mandatsreferenzTextBox;
        private Label label12;
        private Label label11;
        private ComboBox versandartComboBox;
        private ComboBox preisgruppeComboBox;
        private TextBox faxnummerTextBox;
        private TextBox emailTextBox;
        private TextBox rabattTextBox;
        private Label label25;
        private Label label26;
        private Label label24;
        private Label label23;
        private Label label22;
        private ComboBox zahlungsmethodeComboBox;
        private Label label10;
        private EditBaseControl reweEditBaseControl;
        private Panel panel3;
        private ToolStrip toolStrip1;
        private ToolStripButton editAdressselektionenToolStripButton;
        private Panel panel5;
        private ToolStrip toolStrip3;
        private ToolStripButton editSelektionZweiToolStripButton;
        private Panel panel4;
        private ToolStrip toolStrip2;
        private ToolStripButton editSelektionEinsToolStripButton;
        private TabPage korrespondenzadressenTabPage;
        private EditKorrespondenzadressenControl editKorrespondenzadressenControl;
        private Button importinformationenButton;
        private KundenInfoGruppenPersonControl kundenInfoGruppenPersonControl1;
        private Panel mailingPanel;
        private CheckBox noWerbebriefeCheckBox;
        private Label label27;
        private CheckBox dsgvoCheckBox;
        private Label label28;
        private Panel firmenfreigabePanel;
        private Button firmenfreigabeButton;
        private Label label29;
        private TextBox uebermittlungsdatumTxt;
        private Label label30;
        #endregion

        #region Konstruktor
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="EditPersonControl"/> Klasse.
        /// </summary>
        public EditPersonControl()
        {
            // Must run first, because every later step touches designer-created controls such as
            // imageList, natEhegatteGrid and the tab pages.
            InitializeComponent();

            // Registers the error image under the key Error, so controls using this image list can
            // refer to it by name.
            imageList.Images.Add("Error", Vallalia.Properties.Resources.Error);

            allrdyConvertedPersonsCache = new List<long>();

            // Binds controls to the Person, NatuerlichePerson and JuristischePerson types, so the
            // bindings exist before any person is loaded.
            CreateBindings();
            CreateBindingsAccess();

            // Creates a style named DeletedEhegatte based on the grid's Normal style, so Normal
            // itself is not changed by the font below.
            styleDeletedEhegatte = natEhegatteGrid.Styles.Add("DeletedEhegatte", natEhegatteGrid.Styles.Normal);
            // The Font(Font, FontStyle) constructor sets the style to Strikeout alone, so any bold
            // or italic from the base font is dropped.
            styleDeletedEhegatte.Font = new Font(styleDeletedEhegatte.Font, FontStyle.Strikeout);

            //Aus Performancegründen Tabpages in den background legen
            allgemeinTabPage.BackColor = this.BackColor;
            bankverbindungTabPage.BackColor = this.BackColor;
            kontakteTabPage.BackColor = this.BackColor;
            anschriftenTabPage.BackColor = this.BackColor;
            steuernTabPage.BackColor = this.BackColor;
            natEhegatteTabPage.BackColor = this.BackColor;
            natKinderTabPage.BackColor = this.BackColor;

            // Each tab page gets a fixed string tag, leaving the page text shown to the user
            // unchanged.
            allgemeinTabPage.Tag = "Allgemein";
            bankverbindungTabPage.Tag = "Bankverbindungen";
            kontakteTabPage.Tag = "Kontakte";
            anschriftenTabPage.Tag = "Anschriften";
            steuernTabPage.Tag = "Steuern";
            natEhegatteTabPage.Tag = "Ehegatte";
            natKinderTabPage.Tag = "Kinder";

            // Readonly and created here, so AddChangedPerson and ChangedPersonen can rely on the
            // list being non-null.
            changedPersonen = new List<Person>();

            #region Fehleranzeige bindings

            // Maps each validation result level to an icon; the capacity of 2 matches the two
            // entries, Warning and Error.
            Dictionary<ValidationResult.Results, Image> warningErrorImages = new Dictionary<ValidationResult.Results, Image>(2)
                                                                             {
                                                                                 {ValidationResult.Results.Warning, Vallalia.Properties.Resources.Warning},
                                                                                 {ValidationResult.Results.Error, Vallalia.Properties.Resources.Error}
                                                                             };

            // The Result column's ImageMap makes the grid draw the icon mapped to each cell's
            // value, Warning or Error.
            errorGrid.Cols["Result"].ImageMap = warningErrorImages;

            // The assignment inside the argument creates validationResults and wraps that same
            // instance, so the read-only wrapper reads through to whatever is later added to
            // validationResults.
            errorsBindingSource.DataSource = new ReadOnlyCollection<ValidationResult>(validationResults = new ValidationResultCollection());
            #endregion

            // Outside the designer the error panel starts collapsed, so the control first shows
            // without the error grid.
            if (!DesignMode)
                splitContainer.Panel2Collapsed = true;

            // The main person data control shows validity periods and its bottom panel and allows
            // editing every input field.
            personendatenControl.VisibleGueltigkeiten = true;
            personendatenControl.VisibleBottomPanel = true;
            personendatenControl.EditFields = EditPersonendatenControl.InputField.All;

            natEhegattePersonSimpleControl.VisibleGueltigkeiten = true;
            natEhegatteToolStrip.Visible = true;

            // The bitwise OR adds NatBerufAusgeuebt to the fields the spouse control already
            // allows, leaving the existing flags set.
            natEhegattePersonSimpleControl.PersonendatenControl.EditFields |= EditPersonendatenControl.InputField.NatBerufAusgeuebt;

            strConvertMgr = new StrassenConvertManager(Laufwerk);

            // These fields are not readonly, which is why Changed still checks each of them for
            // null before iterating.
            zisPersonGroups = new List<KundeninfoGruppePerson>();
            zisValuesPerson = new Dictionary<long, KundeninfoWertPerson>();
            zisGroupsPersAus = new Dictionary<long, KundeninfoGruppePersAus>();

            adressenSelektionen = new List<Vallalia.Stamm.AdressenSelektion>();
            accessSelektionen = new List<Vallalia.Stamm.Selektionbezeichnung>();
            accessPreisgruppen = new List<Vallalia.Stamm.Preisgruppe>();

            // Enum.GetValues returns every member of Zahlungsmethoden, ordered by underlying
            // value, so the combo box lists all of them in that order.
            zahlungsmethodeComboBox.DataSource = Enum.GetValues(typeof(Vallalia.Stamm.Zahlungsmethoden));

            var versandArten = new List<Vallalia.Stamm.RechnungVersandart>();
            // With an ETL licence the list offers Elektronisch, ElektronischBrief, ElektronischFax
            // and ElektronischPoststelle; without it, Elektronisch, Manuell and
            // ElektronischPoststelle. So Manuell can be chosen only without the licence, and
            // ElektronischBrief and ElektronischFax only with it.
            if (Vallalia.Common.VallaliaLizenz.IstETLLizenz())
            {
                versandArten.Add(RechnungVersandart.Elektronisch);
                versandArten.Add(RechnungVersandart.ElektronischBrief);
                versandArten.Add(RechnungVersandart.ElektronischFax);
                versandArten.Add(RechnungVersandart.ElektronischPoststelle);
            }
            else
            {
                versandArten.Add(RechnungVersandart.Elektronisch);
                versandArten.Add(RechnungVersandart.Manuell);
                versandArten.Add(RechnungVersandart.ElektronischPoststelle);
            }

            // The list is built once here, so the licence check is not repeated while the control
            // exists.
            versandartComboBox.DataSource = versandArten;

            // Only the display and value members are set; once a DataSource is assigned, its items
            // need Bezeichnung and Id properties for the combo box to show names and return ids.
            preisgruppeComboBox.DisplayMember = "Bezeichnung";
            preisgruppeComboBox.ValueMember = "Id";

        }
        #endregion
        #region Properties

        /// <summary>
        /// Gets or sets the text associated with this control.
        /// </summary>
        /// <value>
        /// 	Der Name der Person, die zur Zeit im Control angezeigt wird.
        /// </value>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string Text
        {
            get
            {
                // Returns a fixed German hint while no person is set, otherwise the person's own
                // ToString text.
                if (person == null)
                    return "Keine Person zum Bearbeiten gesetzt";

                return ((Person) person).ToString();
            }
            // The setter ignores any value, so text assigned by the designer or by callers never
            // changes what Text returns.
            set
            {
            }

        }


        /// <summary>
        /// Gets the person.
        /// </summary>
        /// <value>The person.</value>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Person Person
        {
            get { return person; }
        }
        /// <summary>
        /// Gets or sets the current datum id.
        /// </summary>
        /// <value>The current datum id.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal long CurrentDatenId
        {
            set
            {
                // Searches the person data control's display list for the entry whose Daten.Id
                // equals the value; an id with no match leaves the current selection unchanged.
                EditablePerson.EditableDaten data = personendatenControl.DisplayDatenList.Find(delegate(EditablePerson.EditableDaten item) { return item.Daten.Id == value; });

                if (data != null)
                {
                    personendatenControl.CurrentDisplayDaten = data;
                    // ValidateData runs only when the found entry was not yet current. Example:
                    // setting id 7 while entry 7 is current only assigns CurrentDisplayDaten; if
                    // entry 5 was current, entry 7 is marked current and the data is validated
                    // again.
                    if (!data.CurrentDaten)
                    {
                        data.CurrentDaten = true;
                        //damit in den Kinder-Banken etc. auch die richtigen Zeiträume aktiv sind
                        ValidateData();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the current datum id.
        /// </summary>
        /// <value>The current datum id.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal long CurrentDatenIdEhegatte
        {
            set
            {
                // Same lookup and rule as CurrentDatenId, but against the spouse control's display
                // list; it calls the same ValidateData.
                EditablePerson.EditableDaten data = natEhegattePersonSimpleControl.DisplayDatenList.Find(delegate(EditablePerson.EditableDaten item) { return item.Daten.Id == value; });

                if (data != null)
                {
                    natEhegattePersonSimpleControl.CurrentDisplayDaten = data;
                    if (!data.CurrentDaten)
                    {
                        data.CurrentDaten = true;
                        //damit in den Kinder-Banken etc. auch die richtigen Zeiträume aktiv sind
                        ValidateData();
                    }
                }
            }
        }

        /// <summary>
        /// Gets the selected kind.
        /// </summary>
        /// <value>The selected kind.</value>
        internal Kind SelectedKind
        {
            get
            {
                // For a juristic person, or while no person is set, there is no child selection to
                // report, so null is returned.
                if (!IsNatuerlich)
                    return null;
                return personKinderControl.SelectedKind;
            }
        }

        /// <summary>
        /// Gets or sets the selected kind person id.
        /// </summary>
        /// <value>The selected kind person id.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal long SelectedKindPersonId
        {
            get
            {
                // Returns 0 instead of the child control's value when the person is not natural;
                // the setter likewise ignores the value in that case.
                if (!IsNatuerlich)
                    return 0;
                return personKinderControl.SelectedKindPersonId;
            }
            set
            {
                if (IsNatuerlich)
                    personKinderControl.SelectedKindPersonId = value;
            }
        }

        /// <summary>
        /// Gets the selected bankverbindung.
        /// </summary>
        /// <value>The selected bankverbindung.</value>
        internal Bankverbindung SelectedBankverbindung
        {
            get { return personBankverbindungenControl.SelectedBankverbindung; }
        }
        /// <summary>
        /// Gets or sets the selected bankverbindung id.
        /// </summary>
        /// <value>The selected bankverbindung id.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal long SelectedBankverbindungId
        {
            get
            {
                return personBankverbindungenControl.SelectedBankverbindungId;
            }
            set
            {
                personBankverbindungenControl.SelectedBankverbindungId = value;
            }
        }
        /// <summary>
        /// Gets the selected kontakt.
        /// </summary>
        /// <value>The selected kontakt.</value>
        internal Kontakt SelectedKontakt
        {
            // A null selection from the child control is passed on as null; otherwise the selected
            // item's Kontakt is returned.
            get { return personKontakteControl.SelectedKontakt == null ? null : personKontakteControl.SelectedKontakt.Kontakt; }
        }
        /// <summary>
        /// Gets or sets the selected kontakt id.
        /// </summary>
        /// <value>The selected kontakt id.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal long SelectedKontaktId
        {
            get
            {
                return personKontakteControl.SelectedKontaktId;
            }
            set
            {
                personKontakteControl.SelectedKontaktId = value;
            }
        }
        /// <summary>
        /// Gets the selected steuerpflicht.
        /// </summary>
        /// <value>The selected steuerpflicht.</value>
        internal Vallalia.Steuern.Steuerpflicht SelectedSteuerpflicht
        {
            get { return personSteuernControl.SelectedSteuerpflicht; }
        }
        /// <summary>
        /// Gets or sets the selected steuerpflicht id.
        /// </summary>
        /// <value>The selected steuerpflicht id.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal long SelectedSteuerpflichtId
        {
            // Write-only: the id goes to the taxes control, and there is no getter to read it back
            // through this control.
            set
            {
                personSteuernControl.SelectedSteuerpflichtId = value;
            }
        }
        /// <summary>
        /// Gets the selected anschrift.
        /// </summary>
        /// <value>The selected anschrift.</value>
        internal Anschrift SelectedAnschrift
        {
            get { return personAnschriftenControl.SelectedAnschrift; }
        }
        /// <summary>
        /// Gets or sets the selected anschrift id.
        /// </summary>
        /// <value>The selected anschrift id.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal long SelectedAnschriftId
        {
            set
            {
                personAnschriftenControl.SelectedAnschriftId = value;
            }
        }


        /// <summary>
        /// Gets or sets a value indicating whether [allow create person].
        /// </summary>
        /// <value><c>true</c> if [allow create person]; otherwise, <c>false</c>.</value>
        [DefaultValue(false), Description("ob bei Auswahl einer Person (z.B.: Ehegatte) auch neue Personen angelegt werden dürfen")]
        public bool AllowCreatePerson
        {
            get { return allowCreatePerson; }
            set
            {
                // Returns early when the value is unchanged, so the child controls are updated
                // only on a real change.
                if (allowCreatePerson == value)
                    return;
                // Forwarded to the person data, children and taxes controls only; the other child
                // editors keep their own setting.
                allowCreatePerson = value;
                personendatenControl.AllowCreatePerson = value;
                personKinderControl.AllowCreatePerson = value;
                personSteuernControl.AllowCreatePerson = value;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether [use ledig as default familienstand].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [use ledig as default familienstand]; otherwise, <c>false</c>.
        /// </value>
        [DefaultValue(false), Description("ob der Familienstand beim Laden automatisch von unbekannt auf ledig geändert werden soll")]
        public bool UseLedigAsDefaultFamilienstand
        {
            get { return useLedigAsDefaultFamilienstand; }
            set
            {
                // Unlike AllowCreatePerson, there is no equality check, so every assignment is
                // forwarded to personendatenControl.
                useLedigAsDefaultFamilienstand = value;
                personendatenControl.UseLedigAsDefaultFamilienstand = value;
            }
        }
        /// <summary>
        /// Gibt an ob es sich um eine Naürliche Person handelt
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is natuerlich; otherwise, <c>false</c>.
        /// </value>
        [Browsable(false)]
        private bool IsNatuerlich
        {
            get
            {
                return personNatuerlich != null;
            }
        }
        /// <summary>
        /// Gibt an ob es sich um eine juristische Person handelt
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is juristisch; otherwise, <c>false</c>.
        /// </value>
        [Browsable(false)]
        private bool IsJuristisch
        {
            get
            {
                return personJuristisch != null;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="EditPersonControl"/> is changed.
        /// </summary>
        /// <value><c>true</c> if changed; otherwise, <c>false</c>.</value>
        [Browsable(false)]
        public override bool Changed
        {
            get
            {
                // With no person there is nothing to save, so this check comes before any member
                // of person is read.
                if (person == null) return false;
                // immer speichern wenn neu erstellt
                if (this.person.Id == 0) return true;
                // Each check returns at the first hit, so the later checks and the child editors
                // are asked only when nothing earlier reported a change.
                if (base.Changed) return true;

                if (zisValuesPerson != null)
                {
                    // A value counts only if it is stored (Id not 0), differs from its default, or
                    // has a comment, and then only if it is not a runtime value and is changed.
                    // Example: an unstored default value with an empty comment is skipped even
                    // when its Changed is true.
                    foreach (KundeninfoWertPerson value in zisValuesPerson.Values)
                    {
                        // Leere Werte ausblenden, aber leere eingetragene Werte beachten
                        if (value.Id != 0 || value.IsDefaultWert == false || !string.IsNullOrEmpty(value.Kommentar))
                            if (!value.KundeninfoWert.IsRuntimeWert && value.Changed) return true;
                    }
                }

                if (this.zisPersonGroups != null)
                {
                    // Groups and group options count on their own Changed flag, with no filter.
                    foreach (KundeninfoGruppePerson value in zisPersonGroups)
                    {
                        if (value.Changed) return true;
                    }
                }
                if (zisGroupsPersAus != null)
                {
                    foreach (KundeninfoGruppePersAus value in zisGroupsPersAus.Values)
                    {
                        if (value.Changed) return true;
                    }
                }
                // Company links are checked directly on the person, not through a child control.
                if (this.person.Firmen != null)
                {
                    foreach (PersonFirmen pf in person.Firmen)
                    {
                        if (pf.Changed) return true;
                    }
                }

                // If none of the above reported a change, any child editor's change makes the
                // whole control changed; the spouse control is asked even for a juristic person,
                // since no person type check is made here.
                return personendatenControl.Changed
                    || personBankverbindungenControl.Changed
                    || personKontakteControl.Changed
                    || personKinderControl.Changed
                    || personAnschriftenControl.Changed
                    || personSteuernControl.Changed
                    || natEhegattePersonSimpleControl.Changed;
            }
            set
            {
                // Setting true sets only the base flag, and the getter then returns true through
                // base.Changed; the child controls keep their own flags.
                base.Changed = value;

                // Clearing resets the base flag and each child editor, but not the customer-info
                // entries or company links. So Changed can still return true afterwards when one
                // of those is changed, and it returns true for a person whose Id is 0.
                if (value == false)
                {
                    // Hier auch noch die einzelnen Controls
                    personendatenControl.Changed = false;
                    personBankverbindungenControl.Changed = false;
                    personKontakteControl.Changed = false;
                    personKinderControl.Changed = false;
                    personAnschriftenControl.Changed = false;
                    personSteuernControl.Changed = false;
                    natEhegattePersonSimpleControl.Changed = false;
                }
            }
        }
        /// <summary>
        /// Enthält alle von diesem Control aus veränderten Personen
        /// </summary>
        internal Dictionary<long, Person> ChangedPersonen
        {
            get
            {
                // Builds a new dictionary on every read, so callers get a snapshot that later
                // additions to changedPersonen do not affect.
                Dictionary<long, Person> result = new Dictionary<long, Person>();

                // Persons with an Id of 0 or below are left out, and for duplicate ids the first
                // occurrence in the list is kept. Example: two different objects with id 12 and
                // one with id 0 yield a single entry, key 12, mapped to the first of the two.
                foreach (Person p in changedPersonen.FindAll(delegate(Person item) { return item.Id > 0; }))
                {
                    if (!result.ContainsKey(p.Id))
                        result.Add(p.Id, p);
                }

                return result;
            }
        }
        #endregion
        #region Overrides
        /// <summary>
        /// Raises the <see cref="Control.Load"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            Display(null);
        }
        /// <summary>
        /// Raises the <see cref="EditBaseControl.OnReadOnlyChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnReadOnlyChanged(EventArgs e)
        {
            // The base handler runs first, so the new read-only state is already in place when
            // CheckReadOnlyControls runs.
            base.OnReadOnlyChanged(e);

            CheckReadOnlyControls();
        }
        #endregion
        #region Methoden
        /// <summary>
        /// Adds the changed person.
        /// </summary>
        /// <param name="pers">The pers.</param>
        private void AddChangedPerson(Person pers)
        {
            // A null person is rejected with ArgumentNullException instead of being stored.
            if (pers == null) throw new ArgumentNullException("pers");
            // A person already in the list returns early, so each entry appears once and the list
            // keeps the order in which persons were first added.
            if (changedPersonen.Contains(pers))
                return;
            int idx = changedPersonen.FindIndex(delegate(Person item) { return item == pers; });
            if (idx == -1)
                changedPersonen.Add(pers);
            else changedPersonen[idx] = pers;
        }

        private void CreateBindings()
        {
            // Assigning types instead of instances gives each binding source that type's property
            // list, so the bindings below can be created before any person is loaded.
            bindingSource.DataSource = typeof(Person);
            bindingSourceNat.DataSource = typeof(NatuerlichePerson);
            bindingSourceJur.DataSource = typeof(JuristischePerson);

            ((ISupportInitialize)(bindingSource)).BeginInit();
            ((ISupportInitialize)(bindingSourceNat)).BeginInit();
            ((ISupportInitialize)(bindingSourceJur)).BeginInit();

            // Bindings without formatting use OnPropertyChanged and update the person as soon as
            // the control's value changes; the formatted bindings below use OnValidation and write
            // back only when their control validates.
            briefanredeCb.DataBindings.Add("Text", bindingSource, "Briefanrede", false, DataSourceUpdateMode.OnPropertyChanged);
            briefanrede2Cb.DataBindings.Add("Text", bindingSource, "Briefanrede2", false, DataSourceUpdateMode.OnPropertyChanged);

            // With formatting enabled, the binding converts between the date property and the text
            // box string.
            vollmachtsdatenbankDatumTxt.DataBindings.Add("Text", bindingSource, "VollmachtsdatenbankDatum", true, DataSourceUpdateMode.OnValidation);
            // The Parse handler is attached to this one binding only, so typed formats are
            // normalised for VMUebermitteltAm but not for VollmachtsdatenbankDatum or the birth
            // and death dates.
            uebermittlungsdatumTxt.DataBindings.Add("Text", bindingSource, "VMUebermitteltAm", true, DataSourceUpdateMode.OnValidation).Parse += UebermittlungsdatumBindingOnParse;

            // Natural-person fields bind to bindingSourceNat, so they show values only while that
            // source holds a NatuerlichePerson; no control is bound to bindingSourceJur here.
            natGeburtsortTxt.DataBindings.Add("Text", bindingSourceNat, "Geburtsort", false, DataSourceUpdateMode.OnPropertyChanged);
            natGeburtsdatumTxt.DataBindings.Add("Text", bindingSourceNat, "Geburtsdatum", true, DataSourceUpdateMode.OnValidation);
            natGeburtsnameTxt.DataBindings.Add("Text", bindingSourceNat, "Geburtsname", false, DataSourceUpdateMode.OnPropertyChanged);
            natTodestagTxt.DataBindings.Add("Text", bindingSourceNat, "Todestag", true, DataSourceUpdateMode.OnValidation);
            // The tax id is bound with formatting and OnValidation, like the dates.
            natSteuerIdTxt.DataBindings.Add("Text", bindingSourceNat, "SteuerIDNr", true, DataSourceUpdateMode.OnValidation);

            kdnrTextBox.DataBindings.Add("Text", bindingSource, "Kundennummer", false, DataSourceUpdateMode.OnPropertyChanged);

            // Check boxes bind their Checked state, which is written back as soon as the box
            // changes.
            noWerbebriefeCheckBox.DataBindings.Add("Checked", bindingSource, "KeineWerbebriefeVersenden", false, DataSourceUpdateMode.OnPropertyChanged);
            dsgvoCheckBox.DataBindings.Add("Checked", bindingSource, "Dsgvo", false, DataSourceUpdateMode.OnPropertyChanged);
            ((ISupportInitialize)(bindingSource)).EndInit();
            ((ISupportInitialize)(bindingSourceNat)).EndInit();
            ((ISupportInitialize)(bindingSourceJur)).EndInit();
        }

        /// <summary>
        /// Runs when the binding writes the typed text back. TryParseExact with a null provider
        /// uses the current culture and accepts only the three listed patterns. Example: 010224 and
        /// 01022024 both become 01.02.2024.
        /// </summary>
        private void UebermittlungsdatumBindingOnParse(object sender, ConvertEventArgs e)
        {
            DateTime t;
            // Input matching none of the patterns leaves e.Value as typed, and the binding
            // converts the raw text itself. Example: 1.2.2024 fails, because dd and MM require two
            // digits.
            if (DateTime.TryParseExact((string)e.Value, new string[] { "ddMMyy", "ddMMyyyy", "dd.MM.yyyy" }, null, System.Globalization.DateTimeStyles.None, out  t))
            // When the text parses, the value handed back to the binding is a string in dd.MM.yyyy form, so the
            // later conversion to VMUebermitteltAm sees one uniform format whatever shape was
            // typed.
                e.Value = String.Format("{0:dd.MM.yyyy}", t);
        }
        #endregion
    }
}
