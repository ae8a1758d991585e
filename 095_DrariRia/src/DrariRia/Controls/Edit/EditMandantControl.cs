/*
 * Sets up a WinForms edit control, derived from EditBaseControl, for entering a Mandant into the
 * master data. Its tab pages hold grids for Gesellschafter, Geschaeftsfuehrer,
 * Aufsichtsratsmitglied and Wirtschaftsjahr records. Each of these four record kinds gets a
 * BindingListView that becomes the DataSource of its BindingSource, plus a Dictionary keyed by the
 * record. The constructor runs a fixed order of steps: InitializeComponent, CreateBindings,
 * caching of grid column and tab page positions, cell styles, binding lists, tab colours, combo
 * box sources, and last CreateDataMaps and CheckButtonsAndCaptions. The cached positions are
 * readonly fields, so every later use of them sees the values fixed at construction.
 */
using C1.Win.C1FlexGrid;
using Vallalia.BusinessObjects;
using Vallalia.BusinessObjects.WfRundschreiben;
using Vallalia.COM.Interop;
using Vallalia.Common.Controls;
using Vallalia.ComponentModel;
using Vallalia.Connector;
using Vallalia.DALC.DataServices;
using Vallalia.Fibu.BelegmasterLib;
using Vallalia.Fibu.Clearing;
using Vallalia.Framework;
using Vallalia.Kanzlei.NetArchivV2;
using Vallalia.Korrespondenz;
using Vallalia.Korrespondenz.Controls;
using Vallalia.Messaging;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Buchen;
using Vallalia.Security;
using DrariRia.BusinessObjects;
using DrariRia.BusinessObjects.WfRundschreiben;
using DrariRia.Controls.CheckListen.Mandant;
using DrariRia.Controls.Kapitalkonten;
using DrariRia.Controls.Kapitalkonten.Importieren;
using DrariRia.Controls.Kapitalkonten.KapitalkontoForms.Abrechnungen;
using DrariRia.Controls.Kapitalkonten.KapitalkontoForms.Bescheinigungen;
using DrariRia.Controls.MasterData;
using DrariRia.Controls.PersonenAuswahl;
using DrariRia.Controls.StFremdFormulare;
using DrariRia.Controls.WfRundschreiben;
using DrariRia.Forms;
using DrariRia.Forms.Anlag;
using DrariRia.Forms.Dokumente;
using DrariRia.Forms.ErstelleEinkommensteuererklaerung;
using DrariRia.Forms.Export;
using DrariRia.Forms.Steuerberater;
using DrariRia.Forms.Supseq;
using DrariRia.Models;
using DrariRia.Support;
using DrariRia.Support.BwHelper;
using DrariRia.Support.CustomTypeConverter;
using DrariRia.Support.DesignerDataMaps;
using DrariRia.Update;
using DrariRia.Update.Rechtsformen;
using DrariRia.Update.ServiceProxies;
using Vallalia.Utility.BusinessObjects;
using VallaliaBasis;
using VallaliaBasis.Forms;
using VallaliaBasis.Models;
using VallaliaBasis.Support;
using VallaliaBasis.Update;
using VallaliaSecAgent;
using DrariRia;
using DrariRia.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace DrariRia.Controls.Edit
{
  [Description("Steuerelement für Eingabe eines Mandanten in die Stammdaten"), DesignerCategory("UserControl")]
  public partial class EditMandantControl : EditBaseControl
  {
    /// <summary>
    /// The constructor assigns none of these reference fields, so they stay null until other code
    /// sets them; anything that reads them right after construction must allow for null.
    /// </summary>
    private Mandant mandant;
    private Fusion fusion;
    private Anschrift mdSitzderGesellschaft;
    /// <summary>
    /// The constructor sets none of these flags or the other plain bool fields below, so each of
    /// them starts as false.
    /// </summary>
    private bool lizenzVallalia;
    private bool lizenzCogitax;
    private bool lizenzSonderbilanz;
    private bool lizenzErgaenzungsbilanz;
    private bool lizenz_Pflegeabgelaufen;
    private bool lizenzPortal;
    private bool lizenzSkyMaster;
    private bool checkImport;
    private bool changingBinding;
    private bool importDlgIsShown;
    /// <summary>
    /// Each Dictionary is paired with the BindingListView on the next line for the same record
    /// type, and maps a record to a string. Both are readonly and created in the constructor. The
    /// binding source is pointed at that exact list instance, so the list can never be swapped out
    /// from under the binding.
    /// </summary>
    private readonly Dictionary<Gesellschafter, string> errorListGesellschafter;
    private readonly BindingListView<Gesellschafter> bindListGesellschafter;
    /// <summary>
    /// Created in the constructor with Styles.Add on gesellschafterGrid under the names
    /// "Ausgeschieden" and "Geloescht". The first uses an italic font, the second a strikeout font.
    /// </summary>
    private readonly C1.Win.C1FlexGrid.CellStyle styleGesellAusgeschieden;
    private readonly C1.Win.C1FlexGrid.CellStyle styleGesellGeloescht;
    private readonly Dictionary<Geschaeftsfuehrer, string> errorListGeschaeftsfuehrer;
    private readonly BindingListView<Geschaeftsfuehrer> bindListGeschaeftsfuehrer;
    /// <summary>
    /// Each grid keeps its own style collection. This "Ausgeschieden" style on
    /// geschaeftsfuehrerGrid therefore does not clash with the style of the same name on the other
    /// grids.
    /// </summary>
    private readonly C1.Win.C1FlexGrid.CellStyle styleGeschAusgeschieden;
    private bool nurEinGeschaeftsfuehrer;
    private readonly Dictionary<Aufsichtsratsmitglied, string> errorListAufsichtsrat;
    private readonly BindingListView<Aufsichtsratsmitglied> bindListAufsichtsrat;
    /// <summary>
    /// Only gesellschafterGrid also gets a "Geloescht" style; the Aufsichtsrat and
    /// Geschaeftsfuehrer grids have just the italic "Ausgeschieden" style.
    /// </summary>
    private readonly C1.Win.C1FlexGrid.CellStyle styleAufsichtAusgeschieden;
    private bool isSaved;
    private readonly Dictionary<Wirtschaftsjahr, string> errorListWirtschaftsjahre;
    private readonly BindingListView<Wirtschaftsjahr> bindListWirtschaftsjahre;
    /// <summary>
    /// Keyed by long and created empty in the constructor; nothing shown here fills it.
    /// </summary>
    private readonly Dictionary<long, bool> hasWjOposBuchungen;
    /// <summary>
    /// Wirtschaftsjahr grid column positions, looked up once by column name in the constructor.
    /// Because they are readonly, they hold the positions the columns had at that moment for the
    /// whole life of the control.
    /// </summary>
    private readonly int colWjBeginndatum;
    private readonly int colWjEndedatum;
    private readonly int colWjVersteuerungsart;
    private readonly int colWjVersteuerungAb;
    private readonly int colWjGroessenklasse;
    private readonly int colWjStatusAbschluss;
    private readonly int colWjStatusFibu;
    private readonly int colWjKostentraeger;
    private readonly int colWjKostenstellen;
    private readonly int colWjKontenplan;
    /// <summary>
    /// Tab page positions taken with TabPages.IndexOf during construction. If
    /// geschaeftsfuehrerTabPage were the third page, the field would hold 2. IndexOf yields -1 for
    /// a page that is not in the collection at that moment.
    /// </summary>
    private readonly int defaultPageIndexGeschaeftsfuehrer;
    private readonly int defaultPageIndexGesellschafter;
    private readonly int defaultPageIndexAufsichtsrat;
    /// <summary>
    /// Gesellschafter grid column positions, filled the same way as the Wirtschaftsjahr ones. The
    /// three capital columns are looked up under names with the prefix "Unbound".
    /// </summary>
    private readonly int colHaftungsart;
    private readonly int colHaftend;
    private readonly int colGeselEintrittsdatum;
    private readonly int colGeselSonderbilanz;
    private readonly int colGeselErgaenzungsbilanz;
    private readonly int colGeselNegativbilanz;
    private readonly int colGeselKapitalanteil;
    private readonly int colGeselKapitalEinbezahlt;
    private readonly int colGeselKapitalOffen;
    /// <summary>
    /// Null until assigned; the constructor does not take a lock.
    /// </summary>
    private Vallalia.ObjectLock currentLock;
    private UserAgent _userAgent;
    private bool hotlinemodusAktiv;
    private bool init;
    private bool _isEtlLizenz;
    /// <summary>
    /// The control, container and binding source fields from here on are read by the constructor
    /// only after InitializeComponent. C# leaves them null until something assigns them.
    /// </summary>
    private IContainer components;
    private BindingSource bindingSource;
    private ErrorProvider errorProvider;
    private Panel allgPanel;
    private Label bezeichnungLb;
    private TextBox bezeichnungTxt;
    private Label nummerLb;
    private Button personBn;
    private BindingSource firmenBindingSource;
    private Label freigabeLabel;
    private ToolTip toolTip1;
    private TabControl tabControl;
    private TabPage allgemeinTabPage;
    private TabPage gesellschafterTabPage;
    private SplitContainer gesellschafterSplitContainer;
    private EditGesellschafterControl editGesellschafterControl;
    private ProfessionalFlexGrid gesellschafterGrid;
    private ToolStripEx gesellschafterToolStrip;
    private ToolStripButton gesellschafterRemoveStripBn;
    private BindingSource gesellschafterBindingSource;
    private TabPage geschaeftsfuehrerTabPage;
    private SplitContainer geschaeftsfuehrerSplitContainer;
    private ProfessionalFlexGrid geschaeftsfuehrerGrid;
    private ToolStripEx geschaeftsfuehrerToolStripEx;
    private ToolStripButton geschaeftsfuehrerRemoveStripBn;
    private BindingSource geschaeftsfuehrerBindingSource;
    private ImageList imageList;
    private TabPage wirtschaftszeitraeumeTabPage;
    private ToolStripEx wirtschaftsjahreToolStripEx;
    private ToolStripButton wirtschaftsjahreAddStripBn;
    private ToolStripButton wirtschaftsjahreRemoveStripBn;
    private ProfessionalFlexGrid wirtschaftsjahreGrid;
    private BindingSource wirtschaftsjahreBindingSource;
    private EditGeschaeftsfuehrerControl editGeschaeftsfuehrerControl;
    private EditBaseControl editWjControl;
    private SplitContainer wirtschaftszeitraumSplitContainer;
    private Label wjEndeLb;
    private TextBox wjEndeTxt;
    private Label wjBeginnLb;
    private TextBox wjBeginnTxt;
    private Label wjVersteuerungsartLb;
    private ComboBox wjVersteuerungsartCb;
    private Label wjGroessenklasseLb;
    private ComboBox wjGroessenklasseCb;
    private ToolStripDropDownButton geschaeftsfuehrerAddStripDDBn;
    private ToolStripMenuItem geschaeftsfuehrerAddNewStripMenu;
    private ToolStripMenuItem geschaeftsfuehrerAddExistingStripMenu;
    private ToolStripDropDownButton gesellschafterAddStripDDBn;
    private ToolStripMenuItem gesellschafterAddNewStripMen;
    private ToolStripMenuItem gesellschafterAddExistingStripMenu;
    private ToolStripMenuItem gesellschafterAddNewNatStripMenu;
    private ToolStripMenuItem gesellschafterAddNewJurStripMenu;
    private CheckBox wjKostenstellenChk;
    private CheckBox wjKostenTraegerChk;
    private Label wjKontenplanLb;
    private Button wjKontenplanBn;
    private Label gegenstandDesUnternLb;
    private TabPage registrierungTabPage;
    private Label label1;
    private TextBox edReweNummerTxt;
    private TextBox edLohnNummerTxt;
    private Label label2;
    private Button zusatzinformationBn;
    private Button erweiterteFirmBn;
    private BindingSource fusionBindingSource;
    private Button gotoPersonBn;
    private Button sitzderGesellschaftBn;
    private Label label5;
    private Label zusatzinfoLabel;
    private Label label3;
    private Button firmenfreigabeBn;
    private BindingSource adressenBindingSource;
    private System.ComponentModel.BackgroundWorker adressenSyncBw;
    private Label syncLockLb;
    private CheckBox syncLockCb;
    private Panel mdPanel;
    private Panel syncLockPanel;
    private GroupBox angabenGesellschafterGB;
    private Button rechtsformBn;
    private Label label6;
    private Label abschlussLb;
    private Button abschlussBn;
    private TabPage aufsichtsratTabPage;
    private ToolStripEx aufsichtsratToolStripEx;
    private ToolStripDropDownButton aufsichtsratAddStripDDBn;
    private ToolStripMenuItem aufsichtsratAddNewStripMenu;
    private ToolStripMenuItem aufsichtsratAddExistingStripMenu;
    private ToolStripButton aufsichtsratRemoveStripBn;
    private SplitContainer aufsichtsratSplitContainer;
    private ProfessionalFlexGrid aufsichtsratGrid;
    private BindingSource aufsichtsratBindingSource;
    private Button aufsichtsratPersonBn;
    private Label aufsichtsratPersonLb;
    private Label aufsichtsratGueltigBisLb;
    private TextBox aufsichtsratGueltigBisTxt;
    private Label aufsichtsratGueltigAbLb;
    private TextBox aufsichtsratGueltigAbTxt;
    private EditBaseControl editAufsichtsratControl;
    private CheckBox aufsichtsratStellvertreterChk;
    private CheckBox aufsichtsratVorsitzenderChk;
    private Label aufsichtsratStellvertreterLb;
    private Label aufsichtsratVorsitzenderLb;
    private Label bezeichnungErweitertLb;
    private TextBox bezeichnungErweitertTxt;
    private Button aufsichtsratPersonSelectBn;
    private ToolStripMenuItem natPersonAddNewToolStripMenuItem;
    private ToolStripMenuItem jurPersonAddNewToolStripMenuItem;
    private Panel sonst1Panel;
    private Panel allgFirmenfreigabePanel;
    private Panel sonst2Panel;
    private Panel allgSteuerIdNrPanel;
    private Label steuerIdNrLabel;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripButton showHideDelGesTsb;
    private ContextMenuStrip gesellschafterContextMenuStrip;
    private ToolStripMenuItem gesellKapitalentwicklungTsmi;
    private ToolStripSeparator toolStripSeparator2;
    private ToolStripButton gesKapitalentwicklungTsb;
    private ToolStripSeparator toolStripSeparator3;
    private ToolStripButton gesKontoUebersichtTsb;
    private Label steuerIdInfoLabel;
    private ToolStripButton satzungTsb;
    private ToolStripSeparator gesellSatzungToolStripSeparator;
    private ToolStripButton kapitalOffenTsb;
    private ToolStripSeparator toolStripSeparator4;
    private Button fibuBn;
    private Label fibuLabel;
    private ToolStripLabel kapitalTsl;
    private ToolStripLabel KapitalbetragTsl;
    private Panel steuerNrPanel;
    private Label steuernummernLabel;
    private ProfessionalFlexGrid steuerNrGrid;
    private Button steuerNrBn;
    private ToolStripButton bezahltTsb;
    private ToolStripButton offenTsb;
    private Label aufsichtsratPersonInfoLabel;
    private TabPage konsolidierungTabPage;
    private BindingSource konsolidierungBindingSource;
    private HauptbetriebOverviewControl hauptbetriebOverviewControl;
    private Panel mdLockInfoPanel;
    private PictureBox mdLockPictureBox;
    private Label mdLockInfoLabel;
    private ToolStripMenuItem abschlussTsmi;
    private ToolStripMenuItem openBilanzMandantTsmi;
    private ToolStripMenuItem sonderbilanzTsmi;
    private ToolStripMenuItem ergaenzungsbilanzTsmi;
    private ToolStripMenuItem negativbilanzTsmi;
    private TextBox rechtsformInfoTxt;
    private TextBox fibuInfoTxt;
    private TextBox abschlussInfoTxt;
    private TextBox gegenstandDesUnternehmensInfoTxt;
    private TextBox sitzDerGesellschaftInfoTxt;
    private TextBox erweiterteFirmenangabenInfoTxt;
    private TextBox mdnrInfoTxt;
    private TextBox zusatzinformationInfoTxt;
    private TextBox steuerIdInfoTxt;
    private Panel fstwertePanel;
    private Button fstwerteBn;
    private Label fstwerteLabel;
    private TextBox importMandantTxt;
    private Label importMandant;
    private Button importMandantBn;
    private Button anlagBn;
    private Label anlagLabel;
    private TextBox anlagInfoTxt;
    private Button gegenstandTestBn;
    private Button beraterBn;
    private TextBox beraterInfoTxt;
    private Label beraterLabel;
    private ToolStripMenuItem openAbschlussSonderbilanzTsmi;
    private ToolStripMenuItem openAbschlussErgaenzungsbilanzTsmi;
    private ToolStripMenuItem openAbschlussNegativbilanzTsmi;
    private Label importAusFirmaLb;
    private TextBox importAusFirmaTxt;
    private Label vorprogrammMdNrLb;
    private TextBox vorprogrammMdNrTxt;
    private TextBox wjKontenplanTxt;
    private TextBox wjSammelKreditorenTxt;
    private Button wjSammelKreditorenBn;
    private Label wjSammelKreditorenLb;
    private TextBox wjSammelDebitorenTxt;
    private Button wjSammelDebitorenBn;
    private Label wjSammelDebitorenLb;
    private TabPage bvTabPage;
    private EditPersonBankverbindungenControl editPersonBankverbindungenControl;
    private ToolStripSeparator toolStripSeparator5;
    private ToolStripMenuItem gesellschafterImportCsvStripMenu;
    private TabPage bestandTabPage;
    private NumericUpDown anzahlAzubisNumericUpDown;
    private NumericUpDown anzahlAngestellteNnumericUpDown;
    private NumericUpDown anzahlArbeiterNumericUpDown;
    private Label label8;
    private Label label7;
    private Label label4;
    private Button sammelkontenGesamtergebnisButton;
    private Label label9;
    private CheckBox wjOposSachkontenChk;
    private CheckBox wjOposKreditorenChk;
    private CheckBox wjOposDebitorenChk;
    private Panel estPersonPanel;
    private TextBox estPersonTextBox;
    private Label label10;
    private TextBox creditorIdentifierTxt;
    private Label label11;
    private Panel wjSteuerbefreitPanel;
    private Button wjStsKreditorenBn;
    private TextBox wjStsKreditorenTxt;
    private Label wjStsKreditorenLb;
    private Button wjStsDebitorenBn;
    private TextBox wjStsDebitorenTxt;
    private Label wjStsDebitorenLb;
    private Panel panel2;
    private ToolStripButton undeleteGesellschafterTsb;
    private Label typLabel;
    private Button importinformationButton;
    private TextBox importFirmaNameTextBox;
    private Button estePersonenButton;
    private TabPage betriebsstaettenTabPage;
    private SplitContainer splitContainer1;
    private ProfessionalFlexGrid betriebsstaettenGrid;
    private ToolStripEx betriebsstaettenToolStripEx;
    private ToolStripButton addBetriebsstaetteToolStripButton;
    private ToolStripButton removeBetriebsstaetteToolStripButton;
    private EditBetriebsstaetteControl editBetriebsstaetteControl;
    private BindingSource betriebsstaettenBindingSource;
    private EditMdBestandControl editBestandControl;
    private Panel portaltransferPanel;
    private Label portaltransferLb;
    private CheckBox portaltransferChk;
    private Panel glaeubigeridPanel;
    private Panel rewePanel;
    private Panel panel6;
    private Panel importMandantPanel;
    private Panel panel4;
    private Panel mandantenbezeichnungerweitertPanel;
    private Panel panel1;
    private TextBox mandantentypTextBox;
    private Panel panel3;
    private Button empfangsvollmachtenButton;
    private Label label12;
    private Panel skyMasterPanel;
    private CheckBox skymasterDebSchluesselChk;
    private Label teilnahmeSkyMasterLb;
    private CheckBox teilnahmeSkyMasterChk;
    private Panel wjTantiemePanel;
    private TextBox wjTantiemeKontoRueckstellungTxt;
    private Button wjTantiemeKontoRueckstellungBn;
    private Label wjTantiemeKontoRueckstellungLb;
    private TextBox wjTantiemeKontoForderungTxt;
    private Button wjTantiemeKontoForderungBn;
    private Label wjTantiemeKontoForderungLb;
    private TextBox wjTantiemeKontoAufwandTxt;
    private Button wjTantiemeKontoAufwandBn;
    private Label wjTantiemeKontoAufwandLb;
    private TextBox ortDerGeschaeftsleitungTextBox;
    private Label label13;
    /// <summary>
    /// The step order matters: controls must exist before columns, styles and tab pages are read.
    /// Lists are attached before CreateDataMaps and CheckButtonsAndCaptions run at the very end.
    /// </summary>
    public EditMandantControl()
    {
      // Must run first, because every following line dereferences grids, tab pages, binding
      // sources or combo boxes held in the fields above.
      InitializeComponent();
      // Stored under the key "Error", so later code can fetch the image by that key instead of by
      // position.
      imageList.Images.Add("Error", Vallalia.Properties.Resources.Error);
      // Runs before the BindingListView instances are created and assigned further down. At this
      // point the four record binding sources have not yet received their lists from this
      // constructor.
      CreateBindings();
      // Resolves each named column to its numeric index once, so later code can address grid cells
      // by number. Since the fields are readonly, this is the only place they can be set.
      colWjBeginndatum = wirtschaftsjahreGrid.Cols["Beginndatum"].Index;
      colWjEndedatum = wirtschaftsjahreGrid.Cols["Endedatum"].Index;
      colWjVersteuerungsart = wirtschaftsjahreGrid.Cols["Versteuerungsart"].Index;
      colWjVersteuerungAb = wirtschaftsjahreGrid.Cols["VersteuerungAb"].Index;
      colWjGroessenklasse = wirtschaftsjahreGrid.Cols["Groessenklasse"].Index;
      colWjKostentraeger = wirtschaftsjahreGrid.Cols["Kostentraeger"].Index;
      colWjKostenstellen = wirtschaftsjahreGrid.Cols["Kostenstellen"].Index;
      colWjKontenplan = wirtschaftsjahreGrid.Cols["Kontenplan"].Index;
      // The field colWjStatusAbschluss is taken from the column named "Status", while
      // colWjStatusFibu comes from "StatusFiBu".
      colWjStatusAbschluss = wirtschaftsjahreGrid.Cols["Status"].Index;
      colWjStatusFibu = wirtschaftsjahreGrid.Cols["StatusFiBu"].Index;
      colHaftungsart = gesellschafterGrid.Cols["HaftendArt"].Index;
      colHaftend = gesellschafterGrid.Cols["Haftend"].Index;
      colGeselEintrittsdatum = gesellschafterGrid.Cols["Eintrittsdatum"].Index;
      colGeselSonderbilanz = gesellschafterGrid.Cols["Sonderbilanz"].Index;
      colGeselErgaenzungsbilanz = gesellschafterGrid.Cols["Ergaenzungsbilanz"].Index;
      colGeselNegativbilanz = gesellschafterGrid.Cols["Negativbilanz"].Index;
      // The Kapital columns are read from columns named UnboundKapitalanteil,
      // UnboundKapitalEinbezahlt and UnboundKapitalOffen.
      colGeselKapitalanteil = gesellschafterGrid.Cols["UnboundKapitalanteil"].Index;
      colGeselKapitalEinbezahlt = gesellschafterGrid.Cols["UnboundKapitalEinbezahlt"].Index;
      colGeselKapitalOffen = gesellschafterGrid.Cols["UnboundKapitalOffen"].Index;
      // These indices record where the three pages sit in tabControl right after
      // InitializeComponent.
      defaultPageIndexGeschaeftsfuehrer = tabControl.TabPages.IndexOf(geschaeftsfuehrerTabPage);
      defaultPageIndexGesellschafter = tabControl.TabPages.IndexOf(gesellschafterTabPage);
      defaultPageIndexAufsichtsrat = tabControl.TabPages.IndexOf(aufsichtsratTabPage);
      // Styles.Add with a base style creates a new named style derived from the grid's Normal
      // style. The following line then changes only its font.
      styleGesellAusgeschieden = gesellschafterGrid.Styles.Add("Ausgeschieden",
        gesellschafterGrid.Styles.Normal);
      // new Font(prototype, style) applies exactly the given style and does not merge it with the
      // prototype's. If Normal were bold, the result would be italic without bold.
      styleGesellAusgeschieden.Font = new Font(gesellschafterGrid.Styles.Normal.Font, FontStyle.Italic);
      styleGesellGeloescht = gesellschafterGrid.Styles.Add("Geloescht",
        gesellschafterGrid.Styles.Normal);
      // The strikeout font is only on gesellschafterGrid; it is built from that grid's Normal
      // font, in the same way as the italic style.
      styleGesellGeloescht.Font = new Font(gesellschafterGrid.Styles.Normal.Font, FontStyle.Strikeout);
      // Each grid's style is based on that grid's own Normal style, so a difference in their
      // Normal fonts carries over into their "Ausgeschieden" fonts.
      styleGeschAusgeschieden = geschaeftsfuehrerGrid.Styles.Add("Ausgeschieden",
        geschaeftsfuehrerGrid.Styles.Normal);
      styleGeschAusgeschieden.Font = new Font(geschaeftsfuehrerGrid.Styles.Normal.Font, FontStyle.Italic);
      styleAufsichtAusgeschieden = aufsichtsratGrid.Styles.Add("Ausgeschieden",
        aufsichtsratGrid.Styles.Normal);
      styleAufsichtAusgeschieden.Font = new Font(aufsichtsratGrid.Styles.Normal.Font, FontStyle.Italic);
      // All four tool strips are made visible explicitly here, whatever their visibility was after
      // InitializeComponent.
      gesellschafterToolStrip.Visible = true;
      geschaeftsfuehrerToolStripEx.Visible = true;
      aufsichtsratToolStripEx.Visible = true;
      wirtschaftsjahreToolStripEx.Visible = true;
      // Each pair is created here and its list is assigned to the matching BindingSource right
      // away. These are the only assignments these readonly fields can ever receive.
      errorListGesellschafter = new Dictionary<Gesellschafter, string>();
      bindListGesellschafter = new BindingListView<Gesellschafter>();
      gesellschafterBindingSource.DataSource = bindListGesellschafter;
      errorListGeschaeftsfuehrer = new Dictionary<Geschaeftsfuehrer, string>();
      bindListGeschaeftsfuehrer = new BindingListView<Geschaeftsfuehrer>();
      geschaeftsfuehrerBindingSource.DataSource = bindListGeschaeftsfuehrer;
      errorListAufsichtsrat = new Dictionary<Aufsichtsratsmitglied, string>();
      bindListAufsichtsrat = new BindingListView<Aufsichtsratsmitglied>();
      aufsichtsratBindingSource.DataSource = bindListAufsichtsrat;
      errorListWirtschaftsjahre = new Dictionary<Wirtschaftsjahr, string>();
      bindListWirtschaftsjahre = new BindingListView<Wirtschaftsjahr>();
      wirtschaftsjahreBindingSource.DataSource = bindListWirtschaftsjahre;
      // Starts empty; the constructor adds no entries.
      hasWjOposBuchungen = new Dictionary<long, bool>();
      // Setzen der Hintergrundfarbe auf alle TabPages
      foreach (TabPage tabPage in tabControl.TabPages)
      {
        // The control's BackColor is copied once into each page. This loop runs only in the
        // constructor, so a later change to the control's BackColor is not passed on to the pages
        // by this code.
        tabPage.BackColor = BackColor;
      }
      // Enum.GetValues returns the members sorted by their underlying numeric value, not in
      // declaration order, and the combo box shows them in that order. Its items are boxed enum
      // values of Vallalia.Versteuerungsart.
      wjVersteuerungsartCb.DataSource = Enum.GetValues(typeof(Vallalia.Versteuerungsart));
      // The same sorting applies to Vallalia.RechtsformGroessenklassen; the combo box holds its
      // members as boxed enum values.
      wjGroessenklasseCb.DataSource = Enum.GetValues(typeof(Vallalia.RechtsformGroessenklassen));
      // These two calls run last, so they can rely on the lists, styles, cached column indices and
      // combo box data sources set up above.
      CreateDataMaps();
      CheckButtonsAndCaptions();
    }
  }
}
