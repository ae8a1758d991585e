/*
 * A Windows Forms control for editing a ledger account (Sachkonto) across several tab pages. The
 * constructor builds the designer controls and their bindings, then caches column positions of the
 * allocation grid and binds that grid to an empty list. It also fills each combo box from an enum
 * or from the settable account functions. Afterwards it makes the tool strips visible and gives
 * every tab page the control's background colour. The edited account is exposed read-only, and an
 * internal runtime-only flag records whether the account number may be edited.
 */
using System;
using C1.Win.C1FlexGrid;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Vallalia;
using Vallalia.Common.Controls;
using Vallalia.ComponentModel;
using Vallalia.Properties;
using Vallalia.Rechnungswesen;

namespace DrariRia.Controls.Edit
{
	[DesignerCategory("UserControl")]
	[Description("Steuerelement zum bearbeiten eines Sachkontos")]

	internal partial class EditKontenindexControl : EditBaseControl
	{
		#region Membervariablen

		/// <summary>
		/// Account being edited, returned by the Sachkonto property; the constructor leaves it
		/// null.
		/// </summary>
		private Sachkonto sachkonto;
		private Sachkonto archivkonto;
		/// <summary>
		/// Created once in the constructor and assigned as zuordnungGrid's DataSource; being
		/// readonly, the grid stays bound to this one instance, so rows are changed by editing this
		/// list rather than replacing it.
		/// </summary>
		private readonly BindingListView<KtoZuordnung> ktoZuordnungen;
		/// <summary>
		/// Created empty in the constructor and keyed by allocation object, so each KtoZuordnung
		/// can carry at most one string.
		/// </summary>
		private readonly Dictionary<KtoZuordnung, string> illigaleMultipleAllocation;
		/// <summary>
		/// Grid column positions looked up by name once in the constructor and fixed for the
		/// lifetime of the control.
		/// </summary>
		private readonly int colZuordnungKontonummer;
		private readonly int colZuordnungBezeichnungFibu;
		private readonly int colZuordnungBezeichnungJAB;
		private readonly int colZuordnungBezeichnungFremd;
		private readonly int colZuordnungBezeichnungFremdJAB;
		/// <summary>
		/// Not initialised in the constructor, so it is null until assigned.
		/// </summary>
		private Dictionary<long, Kontenplan> kontenplaene;
		/// <summary>
		/// Maps each Kontenfachbereiche value to the DisplayEnum object shown in fachbereichCb, so
		/// a value can be turned into the exact item instance held by the combo box.
		/// </summary>
		private readonly Dictionary<Kontenfachbereiche, DisplayEnum> kontenfachbereiche;
		/// <summary>
		/// Backing field for EditableNummer; defaults to false.
		/// </summary>
		private bool editableNummer;

		#endregion

		#region Steuerelemente

		private IContainer components;
		private TextBox nummerTxt;
		private Label nummerLb;
		private TextBox beginnKontoTxt;
		private Label beginnKontoLb;
		private TextBox endeKontoTxt;
		private Label endeKontoLb;
		private CheckBox buchungssperreChk;
		private Label buchungssperreLb;
		private Label anzeigeOPOSLb;
		private CheckBox anzeigeOPOSChk;
		private TextBox konteninfoTxt;
		private Label konteninfoLb;
		private Label mengeLb;
		private CheckBox mengeChk;
		private Label mengeNachkommaLb;
		private TextBox mengeNachkommaTxt;
		private Label anlagLb;
		private CheckBox anlagChk;
		private Label funktionLb;
		private ComboBox funktionCb;
		private Label kontenklasseLb;
		private ComboBox kontenklasseCb;
		private Button konsoKontoBn;
		private TextBox konsoKontoTxt;
		private Label konsoKontoLb;
		private Button hauptKontoBn;
		private TextBox hauptKontoTxt;
		private Label hauptKontoLb;
		private Label bezeichnungFremdLb;
		private TextBox bezeichnungFremdTxt;
		private Label bezeichnungJABLb;
		private TextBox bezeichnungJABTxt;
		private Label bezeichnungFibuLb;
		private TextBox bezeichnungFibuTxt;
		private TabControl tabControl;
		private TabPage allgemeinTabPage;
		private TabPage zeitraumTabPage;
		private Label bilanzGuv43Lb;
		private ComboBox bilanzGuv43Cb;
		private Label bilanzGuvLb;
		private ComboBox bilanzGuvCb;
		private Label saldenkontrolleLb;
		private TextBox saldenkontrolleTxt;
		private Button kostentraegerBn;
		private TextBox kostentraegerTxt;
		private Label kostentraegerLb;
		private Button kostenstelleBn;
		private TextBox kostenstelleTxt;
		private Label kostenstelleLb;
		private Button ebKontoBn;
		private TextBox ebKontoTxt;
		private Label ebKontoLb;
		private Label jahreswechselLb;
		private CheckBox jahreswechselChk;
		private Button steuerschluesselBn;
		private TextBox steuerschluesselTxt;
		private Label steuerschluesselLb;
		private Label steuerbereichLb;
		private ComboBox steuerbereichCb;
		private Label privatkontoLb;
		private CheckBox privatkontoChk;
		private BindingSource kontoBindingSource;
		private BindingSource zeitraumsdatenBindingSource;
		private Label dokZwangLb;
		private CheckBox dokZwangChk;
		private Button zinsKontoBn;
		private TextBox zinsKontoTxt;
		private Label zinsKontoLb;
		private ToolStripEx datenToolStrip;
		private ToolStripTextBox datenGueltigAbStripTxt;
		private ToolStripButton datenNewStripBn;
		private ToolStripButton datenEditStripBn;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton datenLeftStripBn;
		private ToolStripButton datenRightStripBn;
		private ErrorProvider errorProvider;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripButton datenDelStripBn;
		private ImageList imageList;
		private TabPage zuordnungTabPage;
		private ProfessionalFlexGrid zuordnungGrid;
		private ToolStripEx davonToolStrip;
		private ToolStripButton davonNewStripBn;
		private ToolStripButton davonDelStripBn;
		private ProfessionalFlexGrid davonGrid;
		private Label gegenstandswerte43Lb;
		private ComboBox gegenstandswerte43Cb;
		private Label gegenstandswerteBilanzLb;
		private ComboBox gegenstandswerteBilanzCb;
		private Button kontoAutoUmbBn;
		private TextBox kontoAutoUmbTxt;
		private Label kontoAutoUmbLb;
		private Panel funkBankkontoPanel;
		private Button interimskontoBn;
		private TextBox interimskontoTxt;
		private Label interimskontoLb;
		private Panel funkAnlagevermoegenPanel;
		private Button kontoFoerdermittelBn;
		private TextBox kontoFoerdermittelTxt;
		private Label kontoFoerdermittelLb;
		private Button kontoSonderAfaBn;
		private TextBox kontoSonderAfaTxt;
		private Label kontoSonderAfaLb;
		private Button kontoLfdAfABn;
		private TextBox kontoLfdAfATxt;
		private Label kontoLfdAfALb;
		private Panel panel1;
		private Panel panel2;
		private SachkontoArchivControl skaKtoDatBezeichnungFibuControl;
		private SachkontoArchivControl skaKtoDatBezeichnungFremdControl;
		private SachkontoArchivControl skaKtoDatBezeichnungJABControl;
		private SachkontoArchivControl skaKtoDatSaldenkontrolleControl;
		private SachkontoArchivControl skaKtoDatKtrControl;
		private SachkontoArchivControl skaKtoDatSolmerexControl;
		private SachkontoArchivControl skaKtoDatInterimskontoControl;
		private SachkontoArchivControl skaKtoDatKontoFoerdermittelControl;
		private SachkontoArchivControl skaKtoDatKontoSonderAfaControl;
		private SachkontoArchivControl skaKtoDatKontoLfdAfaControl;
		private SachkontoArchivControl skaKtoDatKontoAutoUmbControl;
		private SachkontoArchivControl skaKtoDatZinsKontoControl;
		private SachkontoArchivControl skaKtoDatEbKontoControl;
		private SachkontoArchivControl skaKtoDatKonsoKontoControl;
		private SachkontoArchivControl skaKtoDatHauptKontoControl;
		private SachkontoArchivControl skaKtoDatPrivatkontoControl;
		private SachkontoArchivControl skaKtoDatJahreswechselControl;
		private SachkontoArchivControl skaKtoDatSteuerschluesselControl;
		private SachkontoArchivControl skaKtoDatSteuerbereichControl;
		private SachkontoArchivControl skaKtoDatBilanzGuv43Control;
		private SachkontoArchivControl skaKtoDatBilanzGuvControl;
		private SachkontoArchivControl skaKtoDatDavonPositionenControl;
		private SachkontoArchivControl skaKtoKonteninfoControl;
		private SachkontoArchivControl skaKtoDokZwangControl;
		private SachkontoArchivControl skaKtoMengeNachkommaControl;
		private SachkontoArchivControl skaKtoMengeControl;
		private SachkontoArchivControl skaKtoAnlagControl;
		private SachkontoArchivControl skaKtoAnzeigeOposControl;
		private SachkontoArchivControl skaKtoGegenstandswerte43Control;
		private SachkontoArchivControl skaKtoGegenstandswerteBilanzControl;
		private SachkontoArchivControl skaKtoKontenklasseControl;
		private SachkontoArchivControl skaKtoFunktionControl;
		private SachkontoArchivControl skaKtoBuchungssperreControl;
		private SachkontoArchivControl skaKtoEndeKontoControl;
		private SachkontoArchivControl skaKtoBeginnKontoControl;
		private TabControl zeitraumTabControl;
		private TabPage allgemeinZeitraumTabPage;
		private TabPage davonPositionTabPage;
		private SachkontoArchivControl skaKtoKontenzuordnungControl;
		private ToolTip toolTip;
		private TabPage tabPage1;
		private SachkontoArchivControl skaKontoUmbKontoTypControl;
		private ComboBox umbKontoTypCB;
		private Label umbKontoTypLabel;
		private SachkontoArchivControl skaKtoUmbKontoControl;
		private Label umbKontoLabel;
		private TextBox umbKontoTxt;
		private Button vorsteuerUmbKontoBn;
		private SachkontoArchivControl skaKtoUmbKontoProzentControl;
		private TextBox umbKontoProzentTxt;
		private Label umbKontoProzent;
		private SachkontoArchivControl skaKtoDatbezeichnungFremdAbschlussControl;
		private TextBox bezeichnungFremdAbschlussTxt;
		private Label bezeichnungFremdAbschlussLabel;
		private ComboBox fachbereichCb;
		private Label fachbereichLb;
		private TabPage kamTabPage;
		private EditBankverbindungControl kamEditBankverbindungControl;
		private BindingSource kamBindingSource;
		private Panel kamSachkontoPanel;
		private RadioButton kamValutadatumRadioButton;
		private Label kamImportBankdatenDatumLabel;
		private RadioButton kamBuchungsDatumRadioButton;
		private TextBox kamkontoauszuegeAbTextBox;
		private Label kamKontoauszuegeAbLabel;
		private CheckBox kamVerwendungszweckCheckBox;
		private TextBox kamMusterBelegsucheTextBox;
		private Label kamMusterBelegSucheLabel;
		private TextBox kamAutoSkontiSatzTextBox;
		private Label kamAutoSkontoSatzLabel;
		private Label kamAutoDebiLabel;
		private Panel kamAutoDebiPanel;
		private ProfessionalFlexGrid autoprofessionalFlexGrid;
		private ToolStrip kamAutoDebToolStrip;
		private ToolStripButton kamNeuAutoDebToolStripButton;
		private ToolStripButton kamEditAutoDebToolStripButton;
		private ToolStripButton kamDeleteAutoDebToolStripButton;
		private BindingSource kamMandantSettingsBindingSource;
		private RadioButton kamAutoSkontoGenauRadioButton;
		private RadioButton kamAutoSkontoBisRadioButton;
		private Panel kamDatumPanel;
		private Panel kamSelectBankverbindungPanel;
		private ToolStrip kamBankverbindungToolStrip;
		private ToolStripButton addExistingToolStripButton;
		private ToolStripButton removeExistingBankverbindungToolStripButton;
		private ToolStripButton addNewBankverbindungToolStripButton;
		private ToolStripButton editExistingToolStripButton;
		private SachkontoArchivControl skaBelegOnlineControl;
		private Label belegOnlineLb;
		private CheckBox belegOnlineChk;
		private SachkontoArchivControl skaKtoKKEEntwZuordControl;
		private Label kKEEntwZuordLb;
		private ComboBox kKEEntwZuordCb;
		private SachkontoArchivControl skaKtoDatInterimskontoKreditorControl;
		private Button interimskontoKreditorBn;
		private TextBox interimskontoKreditorTxt;
		private Label interimskontoKreditorLb;
		private SachkontoArchivControl skaKtoDatInterimskontoDebitorControl;
		private Button interimskontoDebitorBn;
		private TextBox interimskontoDebitorTxt;
		private Label interimskontoDebitorLb;
		private FolderBrowserDialog _folderBrowserDialog;
		private Button _btnExportUeExportPath;
		private Button _btnSelectLsExportPath;
		private TextBox txUeExportPath;
		private TextBox txLsExportPath;
		private Label label2;
		private Label lbExportPathLs;
		private Button _btnRemoveUeExportPath;
		private Button _btnRemoveLsExportPath;
		private SachkontoArchivControl skaKtoDatAbstimmenControl;
		private Label abstimmenLb;
		private CheckBox abstimmenChk;
		private TextBox selektionTxt;
		private Label selektionLb;
		private SachkontoArchivControl skaKtoDatKeineUstVaZuordnungControl;
		private Label keineUstVaZuordnungLb;
		private CheckBox keineUstVaZuordnungChk;

		#endregion

		#region Konstruktoren

		/// <summary>
		/// Order matters: controls and bindings first, then grid columns, then lists and combo
		/// data, then visual adjustments.
		/// </summary>
		public EditKontenindexControl()
		{
			// Has to run before the rest of the constructor, because every later line dereferences
			// controls such as imageList, zuordnungGrid and the combo boxes, and the constructor
			// sets none of these fields itself.
			InitializeComponent();
			// Runs right after the controls exist, before any combo box receives its DataSource.
			CreateBindings();

			// Stored under the key "Error" so the image can later be fetched by name rather than
			// by position.
			imageList.Images.Add("Error", Resources.Error);

			// Each name must match a column defined on zuordnungGrid; if a name is missing, the
			// lookup yields no column and reading Index fails, so construction fails.
			colZuordnungKontonummer = zuordnungGrid.Cols["Kontonummer"].Index;
			colZuordnungBezeichnungFibu = zuordnungGrid.Cols["BezeichnungFibu"].Index;
			colZuordnungBezeichnungJAB = zuordnungGrid.Cols["BezeichnungJAB"].Index;
			colZuordnungBezeichnungFremd = zuordnungGrid.Cols["BezeichnungFremd"].Index;
			colZuordnungBezeichnungFremdJAB = zuordnungGrid.Cols["BezeichnungFremdJAB"].Index;

			illigaleMultipleAllocation = new Dictionary<KtoZuordnung, string>();

			// Bound only after the column indexes have been read, so the cached positions refer to
			// the columns as they were before any data arrived.
			ktoZuordnungen = new BindingListView<KtoZuordnung>();
			zuordnungGrid.DataSource = ktoZuordnungen;

			kontenfachbereiche = new Dictionary<Kontenfachbereiche, DisplayEnum>();

			// Filled in the order Enum.GetValues returns, which is ascending by underlying value,
			// so the combo lists the areas in that order.
			List<DisplayEnum> cbData = new List<DisplayEnum>();

			DescriptiveEnumConverter dec = new DescriptiveEnumConverter(typeof(Kontenfachbereiche));
			foreach (Kontenfachbereiche kfb in Enum.GetValues(typeof(Kontenfachbereiche)))
			{
				// Display text is the area number, then " - ", then the enum's descriptive text;
				// for a number "N" and description "D" the combo shows "N - D".
				DisplayEnum de = new DisplayEnum
				{
					Wert = kfb,
					Bezeichnung = SachkontoFormatNummer.GetFachbereichNr(kfb) + " - " + dec.ConvertToString(kfb)
				};

				// Dictionary.Add throws on a duplicate key, and Enum.GetValues returns one entry
				// per enum name, so two names sharing a value would make the constructor throw.
				kontenfachbereiche.Add(kfb, de);
				cbData.Add(de);
			}

			// Uses the same DisplayEnum instances as kontenfachbereiche, which keeps a dictionary
			// lookup and the combo's items reference-equal.
			fachbereichCb.DataSource = cbData;

			// Only the functions returned by Sachkonto.DefaultSettableStammFunktionen are offered,
			// sorted by descriptive text rather than by enum value.
			var decKtoFun = new DescriptiveEnumConverter(typeof(Kontenfunktionen));
			// ToList is required because ComboBox.DataSource accepts only an IList or IListSource,
			// not a plain LINQ query; it also fixes the sort once.
			funktionCb.DataSource = Sachkonto.DefaultSettableStammFunktionen()
				.OrderBy(x => decKtoFun.ConvertToString(x))
				.ToList();
			
			// The array from Enum.GetValues implements IList, so it can serve as DataSource
			// directly; items are the enum values in ascending numeric order.
			kontenklasseCb.DataSource = Enum.GetValues(typeof(Kontenklassen));
			// Both balance-sheet/P&L combos get separate arrays from their own GetValues call, so
			// each combo keeps its own list and selection.
			bilanzGuvCb.DataSource = Enum.GetValues(typeof(Kontenzuordnung));
			bilanzGuv43Cb.DataSource = Enum.GetValues(typeof(Kontenzuordnung));
			steuerbereichCb.DataSource = Enum.GetValues(typeof(Steuerbereiche));
			gegenstandswerteBilanzCb.DataSource = Enum.GetValues(typeof(KontenGegenstandswerte));
			gegenstandswerte43Cb.DataSource = Enum.GetValues(typeof(KontenGegenstandswerte));
			// Each of these combos is bound to every value of its enum, with no filtering or
			// sorting applied.
			umbKontoTypCB.DataSource = Enum.GetValues(typeof(SachkontoUmbKontotyp));
			kKEEntwZuordCb.DataSource = Enum.GetValues(typeof(KKEEntwicklungsarten));

			// All four tool strips are forced visible here, whatever their state after
			// InitializeComponent.
			datenToolStrip.Visible = true;

			davonToolStrip.Visible = true;

			kamAutoDebToolStrip.Visible = true;

			kamBankverbindungToolStrip.Visible = true;

			// BackColor is copied once at construction, so a later change to the control's
			// BackColor does not reach these pages.
			foreach (TabPage tp in tabControl.TabPages)
				tp.BackColor = BackColor;

			// The nested period tab pages get the same one-time colour copy as the outer ones.
			foreach (TabPage tp in zeitraumTabControl.TabPages)
				tp.BackColor = BackColor;
		}

		#endregion

		#region Eigenschaften

		/// <summary>
		/// No setter: callers can read the edited account but cannot replace it through this
		/// property.
		/// </summary>
		public Sachkonto Sachkonto
		{
			get { return sachkonto; }
		}

		/// <summary>
		/// Hidden from the property grid and never written into designer-generated code, so the
		/// flag can only be set by code at runtime and starts out false.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal bool EditableNummer
		{
			get { return editableNummer; }
			set { editableNummer = value; }
		}

		#endregion
	}
}
