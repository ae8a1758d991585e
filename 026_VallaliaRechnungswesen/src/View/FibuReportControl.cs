/*
 * Hosts a BaseReportControl and adds the option pages for the accounting report lists on a tab
 * control without tab headers: account list, posting list, BWA, open-items list, standing
 * postings, accruals, info letters and trial balance. The constructor fills every combo box and
 * grid with its choices first and calls SetBindings last. The Report and ReportSettings setters
 * hand the new object to the inner control and then call SetBindings again. PreviewStichtag,
 * VisibleBaseSettings and DokNameInvokeCheckShowDialog simply pass through to the inner control.
 * HeightSpecial gives a pixel height based on the report type, and the explicit interface members
 * let a dynamic loader set the report and settings through their base types.
 */
using C1.Win.C1FlexGrid;
using Vallalia.Common.Controls;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen.Design;
using Vallalia.Rechnungswesen.Lib;
using Vallalia.Rechnungswesen.Library;
using Vallalia.Reporting;
using DrariRia.Library;
using Vallalia.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Vallalia.Rechnungswesen.View
{
    public partial class FibuReportControl : UserControl, DynamicLoaderReportControl.IDynamicControlLoader
    {
        /// <summary>
        /// Filled elsewhere. In the constructor bwaListeGliederungIdCb gets its own new list rather
        /// than this one, so adding items here does not by itself change that combo box.
        /// </summary>
        private readonly List<GliederungBase> gliederungen;
        /// <summary>
        /// Not assigned in the constructor and not readonly, so it stays null until some other code
        /// sets it; any code that reads it must allow for null.
        /// </summary>
        private Dictionary<int, List<DisplayableCulture>> culturesGliederungenByNr;
        /// <summary>
        /// Like gliederungen, this is a separate list from the empty one that
        /// erfListeUserDbInitialCreatedCb gets in the constructor.
        /// </summary>
        private readonly List<ErfListeUserDbInitial> erfListeUserDbs;
        /// <summary>
        /// Readonly, and each one is the DataSource of its Kontenfunktionen grid from the
        /// constructor onward; to change a grid's rows, refill this instance, because a new list
        /// could not be assigned to the field anyway.
        /// </summary>
        private readonly BindingListView<SelectableKontenfunktion> ktoListeKontenfunktionen, saldenbilanzListeKontenfunktionen;
        /// <summary>
        /// Backing field for IsActiveAtRuntimeViewType; set it through the property so that
        /// CheckReadOnlyOrVisibility runs.
        /// </summary>
        private bool isActiveAtRuntimeViewType;
        private long lastLoadingMandantId, lastLoadingWirtschaftsjahrId;
        private bool auswWithLeistungsdatumAktiv;
        private IContainer components;
        /// <summary>
        /// Report, ReportSettings, PreviewStichtag, VisibleBaseSettings and
        /// DokNameInvokeCheckShowDialog are all stored here; this control keeps no copy of its own.
        /// </summary>
        private BaseReportControl baseReportControl;
        private Panel panel1;
        private GroupBox ansichtGroup;
        /// <summary>
        /// Holds one page per list type; the constructor gives every page this control's ForeColor
        /// and BackColor.
        /// </summary>
        private TabControlWithoutTabs ansichtTabControl;
        private TabPage ktoListePage;
        private TabPage erfListePage;
        private TabPage emptyPage;
        private BindingSource kontenlisteBindingSource;
        private BindingSource erfassungslisteBindingSource;
        private Panel ktoListeKontenklassePanel;
        /// <summary>
        /// The constructor stores a Kontenklassen value in each of the ten class check boxes' Tag
        /// (Klasse0 in ktoListeKontenklasse0Chk through Klasse9 in ktoListeKontenklasse9Chk), so
        /// code can read the class from a check box without knowing its name.
        /// </summary>
        private CheckBox ktoListeKontenklasse9Chk;
        private CheckBox ktoListeKontenklasse8Chk;
        private CheckBox ktoListeKontenklasse7Chk;
        private CheckBox ktoListeKontenklasse6Chk;
        private CheckBox ktoListeKontenklasse5Chk;
        private CheckBox ktoListeKontenklasse4Chk;
        private CheckBox ktoListeKontenklasse3Chk;
        private CheckBox ktoListeKontenklasse2Chk;
        private CheckBox ktoListeKontenklasse1Chk;
        private Label ktoListeKontenklasseLb;
        private CheckBox ktoListeKontenklasse0Chk;
        private Label ktoListeKontoBisLb;
        private TextBox ktoListeKontoBisTxt;
        private Label ktoListeKontoVonLb;
        private TextBox ktoListeKontoVonTxt;
        private Label erfListeNummerVonLb;
        private TextBox erfListeNummerVonTxt;
        private Label erfListeKontoLb;
        private TextBox erfListeNummerBisTxt;
        private Label erfListeNummerBisLb;
        private TextBox erfListeSteuerschluesselTxt;
        private Label erfListeSteuerschluesselLb;
        private TextBox erfListeSearchInTextTxt;
        private Label erfListeSearchInTextLb;
        private TextBox erfListeSearchInBelegNr1Txt;
        private Label erfListeSearchInBelegNr1Lb;
        private Label erfListeKostentraegerLb;
        private Label erfListeKostenstelleLb;
        private Label erfListeSortLb;
        private ComboBox erfListeSortColumnCb;
        private ComboBox erfListeSortDescCb;
        private Panel ktoListeExtendedPanel;
        private Panel ktoListeNormalPanel;
        private Label ktoListeKontentypLb;
        private ComboBox ktoListeKontentypCb;
        private TabPage bwaListePage;
        private ComboBox bwaListeGliederungIdCb;
        private Label bwaListeGliederungIdLb;
        private CheckBox bwaListeMitKontenChk;
        private BindingSource bwaBindingSource;
        private BindingSource oposBindingSource;
        private TabPage oposListePage;
        private ComboBox oposSortKtoCb;
        private ComboBox oposVerdichtungCb;
        private Label label1;
        private ComboBox oposSortBelegDirCb;
        private ComboBox oposSortKtoDirCb;
        private ComboBox oposSortBelegCb;
        private Label label3;
        private Label label2;
        private Label label5;
        private TextBox oposKtoVonTextBox;
        private TextBox oposKtoBisTextBox;
        private Label label6;
        private CheckBox oposSummeCheckBox;
        private CheckBox oposAdresseCheckBox;
        private Label label4;
        private ComboBox oposAnzeigeCb;
        private TextBox oposKtoSelektionTextBox;
        private Label label7;
        private Label label8;
        private Panel panel2;
        private Panel oposListeExtendedPanel;
        private Label oposListeKontentypLb;
        private ComboBox oposListeKontentypCb;
        private Label erfListeAnzeigeGeloeschteLb;
        private ComboBox erfListeAnzeigeGeloeschteCb;
        private Label erfListeUserDbInitialCreatedLb;
        private ComboBox erfListeUserDbInitialCreatedCb;
        private CheckBox bwaListeUseVerdichtungskontoChk;
        private CheckBox erfListeAnzeigeProtokollGeloeschterDoksChk;
        private Label bwaListeKostentraegerLb;
        private Label bwaListeKostenstelleLb;
        private ComboBox bwaListeKostenstellenHandlingCb;
        private Label bwaListeKostenstellenHandlingLb;
        private Panel bwaListeKostenstellenPanel;
        private Panel bwaListeAllgemeinPanel;
        private CheckBox bwaListeKumuVjChk;
        private CheckBox oposErfassungstextCheckBox;
        private Panel oposListeErfassungstextPanel;
        private Panel oposListeFilterPanel;
        private TextBox erfListeKontoSelektionTxt;
        private Label erfListeKontoSelektionLb;
        private TextBox ktoListeKontoSelektionTxt;
        private Label ktoListeKontoSelektionLb;
        private CheckBox erfListeOhneUmbuchungenAusAbschlussChk;
        private Label ktoListeKontenfunktionenLb;
        /// <summary>
        /// Bound to ktoListeKontenfunktionen in the constructor;
        /// saldenbilanzListeKontenfunktionenGrid is bound to the matching list for the trial
        /// balance in the same way.
        /// </summary>
        private C1FlexGrid ktoListeKontenfunktionenGrid;
        private SelectionContextMenuStrip selectionContextMenuStrip;
        private CheckBox ktoListeOhneUmbuchungenAusAbschlussChk;
        private CheckBox bwaListeOhneUmbuchungenAusAbschlussChk;
        private TabPage dauerbuchungenListePage;
        private ComboBox dauListeSortDescCb;
        private Label dauListeSortLabel;
        private ComboBox dauListeSortColCb;
        private Label label10;
        private BindingSource dauerbuchungBindingSource;
        private ComboBox dauListeGeloeschteCb;
        private TabPage rapListePage;
        private ComboBox rapListeGeloeschteCb;
        private Label label9;
        private ComboBox rapListeSortDescCb;
        private Label rapListeSortLabel;
        private ComboBox rapListeSortColCb;
        private BindingSource rapBindingSource;
        private CheckBox rapListeSummeChk;
        private Label label11;
        private TabPage infobriefListePage;
        private Label label14;
        private NumericUpDown infoListeAntwortzeilenNum;
        private Label label13;
        private ComboBox infoListeAuswahlCb;
        private ComboBox infoListeSortDescCb;
        private Label label12;
        private ComboBox infoListeSortColCb;
        private BindingSource infobriefBindingSource;
        private TextBox erfListeDatumBisTxt;
        private Label erfListeDatumBisLb;
        private TextBox erfListeDatumVonTxt;
        private Label erfListeDatumVonLb;
        private ComboBox bwaListeAlternativeWertHerkunftCb;
        private Label bwaListeAlternativeWertHerkunftLb;
        private CheckBox bwaListeKonsolidiertChk;
        private Panel bwaListeProzentPanel;
        /// <summary>
        /// This check box and bwaListeExtraColumnsProzentSummeChk carry a BwaListeExtraColumns
        /// value in their Tag, which the constructor sets.
        /// </summary>
        private CheckBox bwaListeExtraColumnsProzentGruppeChk;
        private CheckBox bwaListeExtraColumnsProzentSummeChk;
        private TabPage saldenbilanzListePage;
        private Panel saldenbilanzListeKontenklassePanel;
        private Label saldenbilanzListeKontenfunktionenLb;
        private C1FlexGrid saldenbilanzListeKontenfunktionenGrid;
        /// <summary>
        /// Tagged with Kontenklassen values in the constructor in the same way as the account list
        /// check boxes, using the same index for each class.
        /// </summary>
        private CheckBox saldenbilanzListeKontenklasse9Chk;
        private CheckBox saldenbilanzListeKontenklasse8Chk;
        private CheckBox saldenbilanzListeKontenklasse7Chk;
        private CheckBox saldenbilanzListeKontenklasse6Chk;
        private CheckBox saldenbilanzListeKontenklasse5Chk;
        private CheckBox saldenbilanzListeKontenklasse4Chk;
        private CheckBox saldenbilanzListeKontenklasse3Chk;
        private CheckBox saldenbilanzListeKontenklasse2Chk;
        private CheckBox saldenbilanzListeKontenklasse1Chk;
        private Label saldenbilanzListeKontenklasseLb;
        private CheckBox saldenbilanzListeKontenklasse0Chk;
        private TextBox saldenbilanzListeKontoSelektionTxt;
        private Label saldenbilanzListeKontoSelektionLb;
        private Label saldenbilanzListeKontoBisLb;
        private TextBox saldenbilanzListeKontoBisTxt;
        private Label saldenbilanzListeKontoVonLb;
        private TextBox saldenbilanzListeKontoVonTxt;
        private BindingSource saldenbilanzListeBindingSource;
        private TextBox bwaListeDatumBisTxt;
        private Label bwaListeDatumBisLb;
        private TextBox bwaListeDatumVonTxt;
        private Label bwaListeDatumVonLb;
        private Label erfListeSearchDateLb;
        private ComboBox erfListeSearchDateCb;
        private PictureBox erfListeSearchDateInfoPic;
        private ToolTip toolTip;
        private PictureBox ktoListeWertLautInfoPic;
        private Label ktoListeWertLautLb;
        private ComboBox ktoListeWertLautCb;
        private Panel ktoListeWertLautPanel;
        private Panel erfListeNormal1Panel;
        private Panel erfListeSearchDatePanel;
        private Panel erfListeNormal2Panel;
        private Label ktoListeMit0SaldenLb;
        private ComboBox ktoListeMit0SaldenCb;
        /// <summary>
        /// The cost-unit and cost-centre filter controls of the posting list, the BWA and the
        /// account list are all of this type.
        /// </summary>
        private FilterSolmerexKtrControl erfListeKostentraegerFilter;
        private FilterSolmerexKtrControl erfListeKostenstelleFilter;
        private FilterSolmerexKtrControl bwaListeKostentraegerFilter;
        private FilterSolmerexKtrControl bwaListeKostenstelleFilter;
        private Label bwaListeKostentraegerSelektionLb;
        private TextBox bwaListeKostentraegerSelektionTxt;
        private Label bwaListeKostenstelleSelektionLb;
        private TextBox bwaListeKostenstelleSelektionTxt;
        private CheckBox erfListeKostentraegerGruppenauswertungChk;
        private CheckBox erfListeKostenstelleGruppenauswertungChk;
        private Label erfListeKostentraegerSelektionLb;
        private TextBox erfListeKostentraegerSelektionTxt;
        private Label erfListeKostenstelleSelektionLb;
        private TextBox erfListeKostenstelleSelektionTxt;
        private Panel ktoListeKostenstellenPanel;
        private CheckBox ktoListeKostentraegerGruppenauswertungChk;
        private CheckBox ktoListeKostenstelleGruppenauswertungChk;
        private Label ktoListeKostentraegerSelektionLb;
        private TextBox ktoListeKostentraegerSelektionTxt;
        private Label ktoListeKostenstelleSelektionLb;
        private TextBox ktoListeKostenstelleSelektionTxt;
        private FilterSolmerexKtrControl ktoListeKostentraegerFilter;
        private FilterSolmerexKtrControl ktoListeKostenstelleFilter;
        private Label ktoListeKostenstelleLb;
        private Label ktoListeKostentraegerLb;
        private CheckBox bwaListeKostentraegerGruppenauswertungChk;
        private CheckBox bwaListeKostenstelleGruppenauswertungChk;
        private FilterKontenControl erfListeKontoFilter;
        private Label label17;
        private Label label15;
        private TextBox rapListeKtoVonTextBox;
        private TextBox rapListeKtoBisTextBox;
        private Label label16;
        private ComboBox erfListeAnzeigeKorrekturenCb;
        private Label erfListeAnzeigeKorrekturenLb;
        /// <summary>
        /// Die Steuerelemente des Designers entstehen vor den Bindungen; danach werden die Listen und die
        /// Auswahllisten der Kombinationsfelder angelegt (wie im BilanzReportControl).
        /// </summary>
        public FibuReportControl()
        {
            // Must come first, because every designer field is null until InitializeComponent runs
            // and every later line uses them.
            InitializeComponent();
            // Runs once here; SetBindings, which the property setters also call, runs only at the
            // end, after all data sources exist.
            CreateBindings();

            // Fixes the document name mode of the inner control to Fibu for every instance.
            baseReportControl.DokNameMode = ReportDokumentNameModes.Fibu;

            // Readonly fields can only be assigned in the constructor, so these four collections
            // exist for the whole lifetime of the control.
            gliederungen = new List<GliederungBase>();
            erfListeUserDbs = new List<ErfListeUserDbInitial>();
            ktoListeKontenfunktionen = new BindingListView<SelectableKontenfunktion>();
            saldenbilanzListeKontenfunktionen = new BindingListView<SelectableKontenfunktion>();

            // Kontenliste
            ktoListeKontentypCb.DataSource = Enum.GetValues(typeof(ReportKontenTypenExtended));
            // Offers only the two bool values, with false first, so the selected item is a bool.
            ktoListeMit0SaldenCb.DataSource = new List<bool> { false, true };
            ktoListeWertLautCb.DataSource = Enum.GetValues(typeof(ReportSettingsFibu.KtoListeWerteLaut));
            // The index of each class must match the index of its check box in both arrays below:
            // all three arrays have ten entries in the same order 0 to 9.
            var kontenklassen = new[] { Kontenklassen.Klasse0, Kontenklassen.Klasse1, Kontenklassen.Klasse2, Kontenklassen.Klasse3, Kontenklassen.Klasse4,
                Kontenklassen.Klasse5, Kontenklassen.Klasse6, Kontenklassen.Klasse7, Kontenklassen.Klasse8, Kontenklassen.Klasse9 };
            var ktoListeKlassenChks = new[] { ktoListeKontenklasse0Chk, ktoListeKontenklasse1Chk, ktoListeKontenklasse2Chk, ktoListeKontenklasse3Chk, ktoListeKontenklasse4Chk,
                ktoListeKontenklasse5Chk, ktoListeKontenklasse6Chk, ktoListeKontenklasse7Chk, ktoListeKontenklasse8Chk, ktoListeKontenklasse9Chk };
            var saldenbilanzKlassenChks = new[] { saldenbilanzListeKontenklasse0Chk, saldenbilanzListeKontenklasse1Chk, saldenbilanzListeKontenklasse2Chk, saldenbilanzListeKontenklasse3Chk, saldenbilanzListeKontenklasse4Chk,
                saldenbilanzListeKontenklasse5Chk, saldenbilanzListeKontenklasse6Chk, saldenbilanzListeKontenklasse7Chk, saldenbilanzListeKontenklasse8Chk, saldenbilanzListeKontenklasse9Chk };
            // Example: for i = 3, ktoListeKontenklasse3Chk.Tag and
            // saldenbilanzListeKontenklasse3Chk.Tag both get Kontenklassen.Klasse3.
            for (int i = 0; i < kontenklassen.Length; i++)
            {
                ktoListeKlassenChks[i].Tag = kontenklassen[i];
                saldenbilanzKlassenChks[i].Tag = kontenklassen[i];
            }
            // Assigned before SetBindings, so the grids already show the Kontenfunktion lists when
            // the bindings are set up.
            ktoListeKontenfunktionenGrid.DataSource = ktoListeKontenfunktionen;
            saldenbilanzListeKontenfunktionenGrid.DataSource = saldenbilanzListeKontenfunktionen;

            // Erfassungsliste
            foreach (var sortDescCb in new[] { erfListeSortDescCb, oposSortKtoDirCb, oposSortBelegDirCb, dauListeSortDescCb, rapListeSortDescCb, infoListeSortDescCb })
            {
                // Each combo box gets its own new list. If several combo boxes bound the same list
                // object in the same BindingContext, WinForms would share one current position
                // among them, and choosing a sort direction in one would change the others.
                sortDescCb.DataSource = new List<DisplayableSort>(DisplayableSort.GetItems());
                sortDescCb.DisplayMember = "Bezeichnung";
                // SelectedValue is therefore the Descending value of the chosen DisplayableSort,
                // while Bezeichnung is the text the user sees.
                sortDescCb.ValueMember = "Descending";
            }
            // Enum.GetValues returns a new array on every call, so these three combo boxes do not
            // share a binding position even though they list the same enum.
            erfListeAnzeigeGeloeschteCb.DataSource = Enum.GetValues(typeof(ReportSettingsFibu.ErfListeAnzeigeGeloeschte));
            dauListeGeloeschteCb.DataSource = Enum.GetValues(typeof(ReportSettingsFibu.ErfListeAnzeigeGeloeschte));
            rapListeGeloeschteCb.DataSource = Enum.GetValues(typeof(ReportSettingsFibu.ErfListeAnzeigeGeloeschte));
            erfListeAnzeigeKorrekturenCb.DataSource = Enum.GetValues(typeof(ReportSettingsFibu.ErfListeAnzeigeKorrekturen));
            // Only these three search dates are offered, in this order, with Default first; no
            // other BuchungSearchDates value is listed.
            erfListeSearchDateCb.DataSource = new List<BuchungSearchDates> { BuchungSearchDates.Default, BuchungSearchDates.OnlyBelegdatum, BuchungSearchDates.OnlyLeistungsdatum };
            // An empty placeholder list; its entries show Plaintext, and SelectedValue gives
            // DbInitial.
            erfListeUserDbInitialCreatedCb.DataSource = new List<ErfListeUserDbInitial>();
            erfListeUserDbInitialCreatedCb.DisplayMember = "Plaintext";
            erfListeUserDbInitialCreatedCb.ValueMember = "DbInitial";

            // BWA
            bwaListeGliederungIdCb.DataSource = new List<GliederungBase>();
            // The BWA combo box shows each structure's Bezeichnung, and its SelectedValue is the
            // Nummer.
            bwaListeGliederungIdCb.DisplayMember = "Bezeichnung";
            bwaListeGliederungIdCb.ValueMember = "Nummer";
            bwaListeKostenstellenHandlingCb.DataSource = Enum.GetValues(typeof(ReportSettingsFibu.BwaListeKostenstellenHandling));
            bwaListeAlternativeWertHerkunftCb.DataSource = Enum.GetValues(typeof(ReportSettingsFibu.BwaListeAlternativeWerteherkunft));
            // These Tags tell which BwaListeExtraColumns value each percentage check box stands
            // for.
            bwaListeExtraColumnsProzentSummeChk.Tag = ReportSettingsFibu.BwaListeExtraColumns.ProzentUebSummeTot;
            bwaListeExtraColumnsProzentGruppeChk.Tag = ReportSettingsFibu.BwaListeExtraColumns.ProzentUebSummeGrp;

            // OP-Liste
            oposListeKontentypCb.DataSource = Enum.GetValues(typeof(ReportKontenTypenExtended));
            oposVerdichtungCb.DataSource = Enum.GetValues(typeof(ReportSettingsFibu.OposVerdichtungen));
            oposAnzeigeCb.DataSource = Enum.GetValues(typeof(ReportSettingsFibu.OposAnzeigeoptionen));

            // Info-Briefe
            infoListeAuswahlCb.DataSource = Enum.GetValues(typeof(ReportSettingsFibu.InfobriefKommentare));

            // Copies the colours once at construction; this loop does not pass later changes to
            // ForeColor or BackColor on to the pages.
            foreach (TabPage page in ansichtTabControl.TabPages)
            {
                page.ForeColor = ForeColor;
                page.BackColor = BackColor;
            }

            // Called last, so every combo box and grid already has its DataSource when the
            // bindings are created.
            SetBindings();
        }

        /// <summary>
        /// DefaultValue only affects designer serialization; the property starts as false because
        /// that is the default of bool.
        /// </summary>
        [Description("Bestimmt ob erstellt Von bei der Erfassungsliste mit geladen und auswählbar sein soll"),
         DefaultValue(false)]
        public bool DeactivateErfassungslisteErstelltVon { get; set; }

        /// <summary>
        /// Always reads false, and the setter ignores the value, so setting it has no effect.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Hotlinemodus
        {
            get { return false; }
            set { /* ignorieren */ }
        }

        /// <summary>
        /// Passed straight through to the inner report control, which holds the callback.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ReportDokumentNameControl.CheckShowDialogDokumentNameCallback DokNameInvokeCheckShowDialog
        {
            get { return baseReportControl.DokNameInvokeCheckShowDialog; }
            set { baseReportControl.DokNameInvokeCheckShowDialog = value; }
        }

        /// <summary>
        /// Takes the type from the report when there is one that gives a type, otherwise from the
        /// settings, otherwise None. Example: with no report and settings whose TypeFibu is BWA,
        /// the result is 260. None, and any type not listed in the switch, give 0.
        /// </summary>
        internal int HeightSpecial
        {
            get
            {
                switch ((Report as ReportBaseEx)?.UnderlyingTyp ?? ReportSettings?.TypeFibu ?? ReportFibuTypes.None)
                {
                    case ReportFibuTypes.None:
                        return 0;
                    case ReportFibuTypes.Kontenliste:
                        return 220;
                    case ReportFibuTypes.Oposliste:
                        return 300;
                    case ReportFibuTypes.BWA:
                        return 260;
                    case ReportFibuTypes.Erfassungsliste:
                        return 300;
                    case ReportFibuTypes.Dauerbuchungen:
                    case ReportFibuTypes.Rechnungsabgrenzungen:
                    case ReportFibuTypes.Infobrief:
                        return 120;
                }

                return 0;
            }
        }

        /// <summary>
        /// The getter casts with as, so it returns null if the inner control holds a report of
        /// another type.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ReportFibu Report
        {
            get { return baseReportControl.Report as ReportFibu; }
            set
            {
                // The report is stored first, so that SetBindings works with the new one.
                baseReportControl.Report = value;
                SetBindings();
            }
        }

        /// <summary>
        /// The getter casts with as; if the inner control holds settings of another type, it
        /// returns null and no PropertyChanged handler is attached.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ReportSettingsFibu ReportSettings
        {
            get { return baseReportControl.ReportSettings as ReportSettingsFibu; }
            set
            {
                // Detaches from the old settings before they are replaced, so the old object no
                // longer refers to this control and no change on it reaches the handler.
                if (this.ReportSettings != null)
                    this.ReportSettings.ListeBwa.PropertyChanged -= ListeBwa_PropertyChanged;

                baseReportControl.ReportSettings = value;
                SetBindings();

                // Attached after SetBindings, so changes made while binding do not reach
                // ListeBwa_PropertyChanged. Setting the same instance twice still leaves one
                // subscription, because it is detached first. With null only the detach step runs.
                if (this.ReportSettings != null)
                    this.ReportSettings.ListeBwa.PropertyChanged += ListeBwa_PropertyChanged;
            }
        }

        /// <summary>
        /// The setter casts with as, so a report that is not a ReportFibu ends up as null in the
        /// inner control.
        /// </summary>
        ReportBaseEx DynamicLoaderReportControl.IDynamicControlLoader.Report
        {
            get { return Report; }
            set { Report = value as ReportFibu; }
        }

        /// <summary>
        /// Same as for Report: settings that are not ReportSettingsFibu are passed on as null and
        /// get no BWA handler.
        /// </summary>
        ReportSettingsBase DynamicLoaderReportControl.IDynamicControlLoader.ReportSettings
        {
            get { return ReportSettings; }
            set { ReportSettings = value as ReportSettingsFibu; }
        }

        /// <summary>
        /// Stored in the inner control; this control does not read the value itself.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime PreviewStichtag
        {
            get { return baseReportControl.PreviewStichtag; }
            set { baseReportControl.PreviewStichtag = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool VisibleBaseSettings
        {
            get { return baseReportControl.VisibleBaseSettings; }
            set { baseReportControl.VisibleBaseSettings = value; }
        }

        /// <summary>
        /// Reads true if either panel is visible, so it can be true while one panel is hidden. The
        /// setter always sets both panels to the same value.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool VisibleExtendedSettings
        {
            get { return ktoListeExtendedPanel.Visible || oposListeExtendedPanel.Visible; }
            set
            {
                ktoListeExtendedPanel.Visible = value;
                oposListeExtendedPanel.Visible = value;
            }
        }

        /// <summary>
        /// The setter calls CheckReadOnlyOrVisibility every time, even when the value has not
        /// changed.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsActiveAtRuntimeViewType
        {
            get { return isActiveAtRuntimeViewType; }
            set
            {
                isActiveAtRuntimeViewType = value;
                CheckReadOnlyOrVisibility();
            }
        }
    }
}
