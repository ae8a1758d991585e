/*
 * Edits one loan record (MdBestandDarlehen) in a tabbed WinForms control. Initialize stores the
 * drive path and passes it to the two embedded entries controls. Display then loads any missing
 * client data through a ManagerPool, binds the loan and its child collections to binding sources,
 * and refreshes tabs, columns and account boxes. After that, the loan's PropertyChanged event
 * calls CheckDarlehenart, CheckSondertilgung and SetKonten, so the layout follows edits to the
 * loan type, the special-repayment flag and the account source. Initialize must run before
 * Display, because Display and its loaders use the stored drive path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Vallalia;
using Vallalia.Stamm;
using C1.Win.C1FlexGrid;
using DrariRia.Controls;
using Vallalia.DALC;
using Vallalia.BusinessObjects;
using Vallalia.Connector;
using System.Runtime.CompilerServices;
using Vallalia.Common.Controls;
using DrariRia.Design;
using Vallalia.Common;
using Vallalia.ComponentModel;

namespace DrariRia.Controls.Edit
{
    public partial class EditMdBestandDarlehenControl : UserControl
    {

        /// <summary>
        /// Das Ereignis wird ausgelöst wenn Änderungen an der Bezeichnung vom Bestand vorgenommen wird.
        /// </summary>
        [Description("Das Ereignis wird ausgelöst wenn Änderungen an der Bezeichnung vom Bestand vorgenommen wird.")]
        public event EventHandler BezeichnungChanged;

        /// <summary>
        /// The loan currently shown, null until the first Display. Display compares the argument
        /// with it and moves the PropertyChanged subscription away from it before replacing it.
        /// </summary>
        private MdBestandDarlehen darlehen;
        /// <summary>
        /// Drive path set only by Initialize. It is handed to ManagerPool and to the cost-centre
        /// and period loaders.
        /// </summary>
        private string laufwerk;
        /// <summary>
        /// Grid column indexes, looked up once in the constructor by the designer's column names. A
        /// grid column renamed in the designer must also be renamed in the constructor.
        /// </summary>
        private readonly int colZiDatumAb;
        private readonly int colZiDatumBis;
        private readonly int colRTStichtag;
        private readonly int colRTProzentsatz;
        private readonly int colRTBetrag;
        private readonly int colSonderStichtag;
        /// <summary>
        /// Index of the correction grid's period column. CreateZeitraumsDataMap attaches the
        /// period-number-to-text map to this column.
        /// </summary>
        readonly int colErfKorZeitraum;
        readonly int colErfNr;
        /// <summary>
        /// Indexes of the cost-centre grid's description, number and percentage columns.
        /// </summary>
        readonly int colSolmerexBezeichnung;
        readonly int colSolmerexNr;
        readonly int colSolmerexProzentsatz;

        /// <summary>
        /// Four dictionaries keyed by loan instance: annuity and repayment schedules, each in a
        /// booked and a planning variant. They are created empty in the constructor.
        /// </summary>
        private readonly Dictionary<MdBestandDarlehen, AnnuitaetendarlehenCollection> annuitaetendarlehenCache;
        private readonly Dictionary<MdBestandDarlehen, TilgungsdarlehenCollection> tilgungsdarlehenCache;
        private readonly Dictionary<MdBestandDarlehen, AnnuitaetendarlehenCollection> planungAnnuitaetendarlehenCache;
        private readonly Dictionary<MdBestandDarlehen, TilgungsdarlehenCollection> planungTilgungsdarlehenCache;
        /// <summary>
        /// Turns MdBestandArtSicherheit values into the display texts used for the add-collateral
        /// menu items.
        /// </summary>
        private readonly DescriptiveEnumConverter artSicherheitDesc;
        /// <summary>
        /// Periods of the loan's client. Display reassigns this only when the client number is
        /// above zero; otherwise the field keeps whatever it held before.
        /// </summary>
        Zeitraeume zeitraeumeVp;
        /// <summary>
        /// Cost-centre list filled by Display. It is null when the loan has no client number above
        /// zero or no cost-centre shares.
        /// </summary>
        List< Kostenstelle> kostenstellenCache;

        private IContainer components;
        private TextBox bezeichnungTextBox;
        private Label bezeichnungLabel;
        private TextBox beschreibungTextBox;
        private Label beschreibungLabel;
        private TextBox zugangVonTextBox;
        private Label zugangVonLabel;
        private TextBox nummerTextBox;
        private Label nummerLabel;
        private TextBox kontoTextBox;
        private Label kontoLabel;
        private TextBox zustaendigTextBox;
        private Label zustaendigLabel;
        private TextBox darlehensummeTextBox;
        private Label darlehensummeLabel;
        private TextBox disagioTextBox;
        private Label disagioLabel;
        private TextBox auszahlungsbetragTextBox;
        private Label auszahlungsbetragLabel;
        private TextBox beginndatumTextBox;
        private Label beginndatumLabel;
        private ComboBox laufzeitartComboBox;
        private TextBox laufzeitTextBox;
        private Label laufzeitLabel;
        private ProfessionalFlexGrid zinsintervallGrid;
        private ToolStrip zinsintervallToolStrip;
        private ToolStripButton addZeitintervallToolStripButton;
        private ToolStripButton removeZeitintervallToolStripButton;
        private ProfessionalFlexGrid ratentilgungGrid;
        private Panel sumMaxSondertilgungPanel;
        private TextBox textBoxsumMaxSondertilgungTextBox;
        private Label sumMaxSondertilgungLabel;
        private Button selSbButton;
        private BindingSource darlehenBindingSource;
        private Button selKontoButton;
        private ErrorProvider darlehenErrorProvider;
        private BindingSource zinsintervallBindingSource;
        private TabControl tabControl;
        private TabPage allgemeinTabPage;
        private TabPage zinsintervallTabPage;
        private TabPage ratentilgungTabPage;
        private TextBox verbleibendeSondertilgungTextBox;
        private Label label2;
        private TextBox geleisteteSondertilgungTextBox;
        private Label label1;
        private ImageList imageList;
        private TabPage sicherheitTabPage;
        private ToolStrip sicherheitToolStrip;
        private ToolStripDropDownButton addSicherheitToolStripDropDownButton;
        private ToolStripButton removeBestandToolStripButton;
        private SplitContainer splitContainer1;
        private ProfessionalFlexGrid sicherheitenGrid;
        private Panel buergschaftPanel;
        private Panel festgeldPanel;
        private Panel hypothekPanel;
        private Button hypothekSelButton;
        private TextBox hypothekTextBox;
        private Label hypothekLabel;
        private Panel grundschuldPanel;
        private Button grundstueckSelButton;
        private TextBox grundstueckTextBox;
        private Label grundstueckLabel;
        private Panel datumPanel;
        private TextBox datumBisTextBox;
        private Label datumBisLabel;
        private TextBox datumAbTextBox;
        private Label datumAbLabel;
        private TextBox festgeldBetragTextBox;
        private Label festgeldbetragLabel;
        private Button festgeldBankSelButton;
        private TextBox festgeldBankTextBox;
        private Label festgeldBankLabel;
        private TextBox buergschaftBetragTextBox;
        private TextBox buergschaftPersonTextBox;
        private Label buergschaftBetragLabel;
        private Label buergschaftPersonLabel;
        private Button buergschaftPersonSelButton;
        private BindingSource sicherheitenBindingSource;
        private TextBox ktoNrTextBox;
        private Label kontonummerLabel;
        private BindingSource bankverbindungBindingSource;
        private Divider divider1;
        private ErrorProvider sicherheitenErrorProvider;
        private TextBox kontoinhaberTextBox;
        private Label kontoinhaberLabel;
        private CheckBox sondertilgungCheckBox;
        private ComboBox artComboBox;
        private Label sondertilgungLabel;
        private Label artLabel;
        private Button zinskontoSelButton;
        private TextBox zinskontoTextBox;
        private Label zinskontoLabel;
        private Panel tilgungZusatzPanel;
        private TextBox tilgungProzentTextBox;
        private Label tilgungsProzentLabel;
        private Panel annuitaetZusatzPanel;
        private TextBox rateTextBox;
        private Label rateLabel;
        private Panel allgeimeinPanel;
        private TabPage erfassungenTabPage;
        private MdBestandDarlehenErfassungenControl mdBestandDarlehenErfassungenControl;
        private TabPage sondertilgungTabPage;
        private ProfessionalFlexGrid sondertilgungGrid;
        private ToolStrip planSondertilgungToolStrip;
        private ToolStripButton addPlanSondertilgungToolStripButton;
        private ToolStripButton removePlanSondertilgungToolStripButton;
        private TabPage planungsuebersichtTabPage;
        private BindingSource planSondertilgungBindingSource;
        private MdBestandDarlehenErfassungenControl planungControl;
        private SplitButton zugangVonSplitButton;
        private ContextMenuStrip zugangVonContextMenuStrip;
        private ToolStripMenuItem zugangVonPersonToolStripMenuItem;
        private ToolStripMenuItem zugangVonBankToolStripMenuItem;
        private ToolStripMenuItem zugangVonGemeindeToolStripMenuItem;
        private Button ktoblattZinsButton;
        private Button ktoblattKontoButton;
        private ToolTip buttonToolTip;
        private CheckBox kontenAusVpCheckBox;
        private Label kontoAusVpLabel;
        private Label zahlungintervallLabel;
        private ComboBox zahlungsintervallComboBox;
        private TabPage erfassungskorrekturTabPage;
        private ProfessionalFlexGrid erfassungskorrekturenGrid;
        private ToolStrip korrekturToolStrip;
        private ToolStripButton addKorrekturToolStripButton;
        private ToolStripButton removeKorrekturToolStripButton;
        private BindingSource erfassungskorrekturenBindingSource;
        private TabPage kostenstellenTabPage;
        private ProfessionalFlexGrid kostenstelleGrid;
        private ToolStrip kostenstelleToolStrip;
        private ToolStripButton addKostenstelleToolStripButton;
        private ToolStripButton removeKostenstelleToolStripButton;
        private BindingSource kostenstellenBindingSource;
        private ToolStripLabel verteiltToolStripLabel;
        private ToolStripLabel infoImageToolStripLabel;

        public EditMdBestandDarlehenControl()
        {
            // InitializeComponent must run first, because every grid, tab page and combo box used
            // below is created there.
            InitializeComponent();

            BackColor = VallaliaColorTable.StammBackColor;

            // Registers the "Error" image under that key, so a tab page can show it through
            // ImageKey. Display resets all keys to empty.
            imageList.Images.Add("Error", Vallalia.Properties.Resources.Error);

            // Tab pages get the same background color as the control.
            foreach (TabPage t in tabControl.TabPages)
            {
                t.BackColor = BackColor;
            }

            colZiDatumAb = ((C1.Win.C1FlexGrid.RowCol)zinsintervallGrid.Cols["UnboundDatumAb"]).Index;
            colZiDatumBis = ((C1.Win.C1FlexGrid.RowCol)zinsintervallGrid.Cols["UnboundDatumBis"]).Index;

            colRTStichtag = ((C1.Win.C1FlexGrid.RowCol)ratentilgungGrid.Cols["Stichtag"]).Index;
            colRTProzentsatz = ((C1.Win.C1FlexGrid.RowCol)ratentilgungGrid.Cols["Prozentsatz"]).Index;
            colRTBetrag = ((C1.Win.C1FlexGrid.RowCol)ratentilgungGrid.Cols["Betrag"]).Index;

            colSonderStichtag = ((C1.Win.C1FlexGrid.RowCol)sondertilgungGrid.Cols["Stichtag"]).Index;

            colErfKorZeitraum = ((C1.Win.C1FlexGrid.RowCol)erfassungskorrekturenGrid.Cols["ZeitraumsnummerVp"]).Index;
            colErfNr = ((C1.Win.C1FlexGrid.RowCol)erfassungskorrekturenGrid.Cols["ErfassungsnummerVp"]).Index;

            colSolmerexBezeichnung = ((C1.Win.C1FlexGrid.RowCol)kostenstelleGrid.Cols["UnboundBezeichnungVp"]).Index;
            colSolmerexNr = ((C1.Win.C1FlexGrid.RowCol)kostenstelleGrid.Cols["KostenstelleNrVp"]).Index;
            colSolmerexProzentsatz = ((C1.Win.C1FlexGrid.RowCol)kostenstelleGrid.Cols["Prozentsatz"]).Index;


            // The combo boxes are bound to enum value arrays, so each selected item is the enum
            // value itself.
            laufzeitartComboBox.DataSource = Enum.GetValues(typeof(MdBestandLaufzeitart));

            zahlungsintervallComboBox.DataSource = Enum.GetValues(typeof(MdBestandZahlungsintervall));

            // The annuity combo box lists display items, so binding goes through their EnumValue
            // property while EnumText is what the user sees.
            artComboBox.DataSource = EnumDisplay.GetAnnuitaet();
            artComboBox.ValueMember = "EnumValue";
            artComboBox.DisplayMember = "EnumText";

            artSicherheitDesc = new DescriptiveEnumConverter(typeof(MdBestandArtSicherheit));
            // Adds one menu item for each collateral kind except Keine. Each item carries its enum
            // value and shares the same click handler.
            foreach (MdBestandArtSicherheit art in Enum.GetValues(typeof(MdBestandArtSicherheit)))
            {
                if (art != MdBestandArtSicherheit.Keine)
                {
                    string artStr = artSicherheitDesc.ConvertToString(art);
                    SicherheitToolStripMenuItem item = new SicherheitToolStripMenuItem(artStr, art, null, addSicherheitToolStripDropDownButton_Click);
                    addSicherheitToolStripDropDownButton.DropDownItems.Add(item);
                }
            }

            annuitaetendarlehenCache = new Dictionary<MdBestandDarlehen, AnnuitaetendarlehenCollection>();
            tilgungsdarlehenCache = new Dictionary<MdBestandDarlehen, TilgungsdarlehenCollection>();
            planungAnnuitaetendarlehenCache = new Dictionary<MdBestandDarlehen, AnnuitaetendarlehenCollection>();
            planungTilgungsdarlehenCache = new Dictionary<MdBestandDarlehen, TilgungsdarlehenCollection>();

            // CreateBindings attaches the collateral date boxes. CreateDataMap makes the
            // collateral grid show blank cells for the minimum and maximum dates.
            CreateBindings();
            CreateDataMap();
        }

        /// <summary>
        /// The loan passed to the last Display call, or null before the first call.
        /// </summary>
        public MdBestandDarlehen CurrentEditDarlehen { get { return darlehen; } }

        /// <summary>
        /// The collateral bound to the grid's current row. It is null when no row is current (Row
        /// is -1) or when the row's data source is not an MdBestandSicherheit.
        /// </summary>
        private MdBestandSicherheit SelectedSicherheit
        {
            get
            {
                if (sicherheitenGrid.Row > -1)
                {
                    Row row = sicherheitenGrid.Rows[sicherheitenGrid.Row];
                    return row.DataSource as MdBestandSicherheit;
                }
                else
                    return null;
            }
        }

        #region Public Members

        /// <summary>
        /// Throws ArgumentNullException for both a null and an empty path. Both embedded entries
        /// controls then receive the same path.
        /// </summary>
        public void Initialize(string laufwerk)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentNullException("laufwerk");

            this.laufwerk = laufwerk;

            mdBestandDarlehenErfassungenControl.Initialize(laufwerk);
            planungControl.Initialize( laufwerk );
        }

        /// <summary>
        /// Switches the control to another loan. The argument is dereferenced without a null check.
        /// The order matters: client data is loaded first, then periods, then the tab refresh, then
        /// the bindings, then the layout checks, and finally the account boxes.
        /// </summary>
        public void Display(MdBestandDarlehen darlehen)
        {
            // Early return when the same loan is shown again, so bindings, caches and the
            // PropertyChanged subscription are not redone. The two account boxes are cleared
            // after it, so they keep their content in that case.
            if ( this.darlehen == darlehen )
                return;

            // The account boxes are emptied here and refilled by SetKonten at the end of Display.
            kontoTextBox.Text = string.Empty;
            zinskontoTextBox.Text = string.Empty;

            bezeichnungTextBox.Focus();

            // Clears any error icon left on a tab by the previous loan.
            foreach (TabPage page in tabControl.TabPages)
                page.ImageKey = string.Empty;

            // The client, its business years and the current FiBu year's chart of accounts are
            // loaded only if missing. All three share one pool, which is disposed at the end of
            // the using block. The chart is loaded only when a current FiBu year exists.
            if (!darlehen.MandantLoaded || !darlehen.Mandant.WirtschaftsjahreLoaded)
            {
                using (ManagerPool pool = new ManagerPool(laufwerk))
                {
                    if (!darlehen.MandantLoaded)
                        pool.GetManager<MdBestandDarlehenManager>().LoadMandant(darlehen, false);

                    if (!darlehen.Mandant.WirtschaftsjahreLoaded)
                        pool.GetManager<MandantManager>().LoadWirtschaftsjahre(darlehen.Mandant);

                    if (darlehen.Mandant.AktuellesWirtschaftsjahrFiBu != null && !darlehen.Mandant.AktuellesWirtschaftsjahrFiBu.KontenplanLoaded)
                        pool.GetManager<WirtschaftsjahrManager>().LoadKontenplan(darlehen.Mandant.AktuellesWirtschaftsjahrFiBu, false);
                }
            }
            // Cost centres are fetched only when the loan has a client number above zero and
            // at least one cost-centre share. This runs for every newly shown loan, whether or
            // not its client was already loaded; otherwise the cache is emptied, so the
            // cost-centre picker loads the list of this loan's client.
            if (darlehen.VbMandantennummer > 0 && darlehen.Kostenstellen.Count > 0)
                 kostenstellenCache = KostenstellenManager.LoadKostenstellen(laufwerk, (uint) darlehen.VbMandantennummer);
            else
                 kostenstellenCache = null;


            // Unsubscribes from the previous loan before replacing it, so edits to that loan no
            // longer change this control's layout.
            if (this.darlehen != null)
                ((System.ComponentModel.INotifyPropertyChanged)this.darlehen).PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(darlehen_PropertyChanged);
            this.darlehen = darlehen;
            // Periods are fetched only for a client number above zero. The cast to uint relies on
            // that check.
            if (darlehen.VbMandantennummer > 0)
                zeitraeumeVp = ZeitraumManager.GetZeitraeume(laufwerk,(uint) darlehen.VbMandantennummer);

            // Rebuilt after the periods are loaded, so the correction grid shows this client's
            // period texts.
            CreateZeitraumsDataMap();

            // Runs the tab-selection handler for the tab already shown, as if it had just been
            // selected. This happens before the binding sources below are switched to the new
            // loan.
            tabControl_Selected(this, new TabControlEventArgs(tabControl.SelectedTab, tabControl.SelectedIndex, TabControlAction.Selected));

            ((System.ComponentModel.INotifyPropertyChanged)this.darlehen).PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(darlehen_PropertyChanged);
            // Each binding source gets its own child collection of the loan, so the grids and
            // boxes on every tab edit the loan object directly.
            darlehenBindingSource.DataSource = this.darlehen;
            zinsintervallBindingSource.DataSource = this.darlehen.Zinsintervall;

            sicherheitenBindingSource.DataSource = this.darlehen.Sicherheiten;
            planSondertilgungBindingSource.DataSource = this.darlehen.Sondertilgung;
            erfassungskorrekturenBindingSource.DataSource = this.darlehen.Erfassungskorrekturen;
            kostenstellenBindingSource.DataSource = this.darlehen.Kostenstellen;
            
            // Row 0 is the grid's header. With at least one collateral row, the first one is
            // selected, so SetSicherheit receives it instead of null.
            if (sicherheitenGrid.Rows.Count > 1)
                sicherheitenGrid.Select(1, 0, true);

            SetSicherheit(SelectedSicherheit);
            // Applies the type-specific tab text, columns and panels and adds or removes the
            // planning tab. Then SetKonten fills the account boxes for the new loan.
            CheckDarlehenart();
            CheckSondertilgung();

           
            SetKonten();
        }

        /// <summary>
        /// Maps period numbers (cast to short) to display text for the correction grid; key 0 shows
        /// "-". If two periods share a number, the first one wins. Example: periods 1 and 2 give
        /// {0:"-", 1:text of 1, 2:text of 2}. With no periods loaded, only "-" remains.
        /// </summary>
        private void CreateZeitraumsDataMap()
        {
            Dictionary<short, string> map = new Dictionary<short, string>();
            map.Add( 0, "-" );
            
            if ( zeitraeumeVp != null ) 
            foreach (Vallalia.Stamm.Zeitraum zeitraum in zeitraeumeVp)
            {
                if (!map.ContainsKey((short)zeitraum.Nummer))
                    map.Add((short)zeitraum.Nummer, zeitraum.ToString());
            }

            erfassungskorrekturenGrid.Cols[colErfKorZeitraum].DataMap = map;
        }
        /// <summary>
        /// With KontenbezugAusVp set, the boxes show the numeric accounts, and a value of zero or
        /// below shows empty. Otherwise the account objects are shown: formatted with the current
        /// FiBu year's chart number when both the year and the chart exist, else through ToString,
        /// and empty when the account is null.
        /// </summary>
        private void SetKonten()
        {
            if (darlehen.KontenbezugAusVp)
            {
                if (darlehen.DarlehenskontoVp > 0)
                    kontoTextBox.Text = darlehen.DarlehenskontoVp.ToString();
                else
                    kontoTextBox.Text = string.Empty;

                if (darlehen.ZinskontoVp > 0 )
                    zinskontoTextBox.Text = darlehen.ZinskontoVp.ToString();
                else
                    zinskontoTextBox.Text = string.Empty;
            }
            else
            {
                if (darlehen.Darlehenskonto != null && darlehen.Mandant.AktuellesWirtschaftsjahrFiBu != null && darlehen.Mandant.AktuellesWirtschaftsjahrFiBu.Kontenplan != null)
                    kontoTextBox.Text = darlehen.Darlehenskonto.GetKontonummer(darlehen.Mandant.AktuellesWirtschaftsjahrFiBu.Kontenplan.Nummer);
                else if (darlehen.Darlehenskonto != null)
                    kontoTextBox.Text = darlehen.Darlehenskonto.ToString();
                else
                    kontoTextBox.Text = string.Empty;

                if (darlehen.Zinskonto != null && darlehen.Mandant.AktuellesWirtschaftsjahrFiBu != null && darlehen.Mandant.AktuellesWirtschaftsjahrFiBu.Kontenplan != null)
                    zinskontoTextBox.Text = darlehen.Zinskonto.GetKontonummer(darlehen.Mandant.AktuellesWirtschaftsjahrFiBu.Kontenplan.Nummer);
                else if (darlehen.Zinskonto != null)
                    zinskontoTextBox.Text = darlehen.Zinskonto.ToString();
                else
                    zinskontoTextBox.Text = string.Empty;
            }
        }
        /// <summary>
        /// Sends the booked schedule to the entries control according to the loan type. Any other
        /// type leaves the control unchanged. The reload flag is passed on to the collection
        /// getters.
        /// </summary>
        private void DisplayErfassungen(bool reload)
        {
            if (darlehen.Art == MdBestandDarlehenart.Annuitaet)
                mdBestandDarlehenErfassungenControl.DisplayAnnuitaet(GetAnnuitaetendarlehenCollection(darlehen, reload));
            else if (darlehen.Art == MdBestandDarlehenart.ZinsTilgung)
                            mdBestandDarlehenErfassungenControl.DisplayTilgung(GetTilgungsdarlehenCollection(darlehen, reload));
        }

        /// <summary>
        /// Same dispatch as DisplayErfassungen, but using the planning collections and the planning
        /// control.
        /// </summary>
        private void DisplayPlanung(bool reload)
        {
            if (darlehen.Art == MdBestandDarlehenart.Annuitaet)
                planungControl.DisplayPlanungAnnuitaet(GetPlanungAnnuitaetendarlehenCollection(darlehen, reload));
            else if (darlehen.Art == MdBestandDarlehenart.ZinsTilgung)
                            planungControl.DisplayPlanungTilgung(GetPlanungTilgungsdarlehenCollection(darlehen, reload));
        }


        /// <summary>
        /// Redraw is switched off while the grid is rebuilt. Setting Rows.Count to Rows.Fixed
        /// removes every data row and keeps the header rows. The grid is then refilled from the
        /// schedule without reloading it.
        /// </summary>
        private void DisplayRatenTilgung()
        {
            ratentilgungGrid.Redraw = false;

            ratentilgungGrid.Rows.Count = ratentilgungGrid.Rows.Fixed;

            if (darlehen.Art == MdBestandDarlehenart.Annuitaet)
            {
                DisplayRaten(false);
            }
            else if (darlehen.Art == MdBestandDarlehenart.ZinsTilgung)
            {
                DisplayTilgung(false);
            }

            ratentilgungGrid.Redraw = true;
        }

        /// <summary>
        /// Adds a grid row only for items typed Tilgung, holding the date and the repayment
        /// percentage. Other item types in the schedule are skipped.
        /// </summary>
        private void DisplayTilgung(bool reload)
        {
            TilgungsdarlehenCollection tilgung = GetTilgungsdarlehenCollection(darlehen, reload);

            foreach (TilgungsdarlehenItem item in tilgung)
            {
                if (item.Typ == DarlehenItemTyp.Tilgung)
                {
                    Row row = ratentilgungGrid.Rows.Add();

                    row[colRTStichtag] = item.Datum;
                    row[colRTProzentsatz] = item.Tilgungsprozentsatz;
                }
            }
        }

        /// <summary>
        /// Adds a grid row only for items typed Rate, holding the date and the instalment amount.
        /// Other item types are skipped.
        /// </summary>
        private void DisplayRaten(bool reload)
        {
            AnnuitaetendarlehenCollection raten = GetAnnuitaetendarlehenCollection(darlehen, reload);

            foreach (AnnuitaetendarlehenItem item in raten)
            {
                if (item.Typ == DarlehenItemTyp.Rate)
                {
                    Row row = ratentilgungGrid.Rows.Add();

                    row[colRTStichtag] = item.Datum;
                    row[colRTBetrag] = item.Ratenbetrag;
                }
            }
        }
        

        /// <summary>
        /// Reacts to three loan properties by name. Any other property name is ignored here and is
        /// handled by the data bindings alone.
        /// </summary>
        private void darlehen_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Art")
                CheckDarlehenart();
            else if (e.PropertyName == "SondertilgungMoeglich")
                CheckSondertilgung();
            else if (e.PropertyName == "KontenbezugAusVp")
            {
                SetKonten();
            }
        }

        /// <summary>
        /// The data source is first set to the type, so the date bindings can be created before any
        /// loan is shown. OnValidation writes a typed date back only when the box validates, and
        /// bindingDate_Format formats the value for display.
        /// </summary>
        private void CreateBindings()
        {
            sicherheitenBindingSource.DataSource = typeof(MdBestandSicherheit);

            // Set up databindings
            var eb = default(Binding);
            sicherheitenBindingSource.BeginInit();
            eb = datumAbTextBox.DataBindings.Add("Text", sicherheitenBindingSource, "DatumAb", true, DataSourceUpdateMode.OnValidation);
            eb.Format += this.bindingDate_Format;
            eb = datumBisTextBox.DataBindings.Add("Text", sicherheitenBindingSource, "DatumBis", true, DataSourceUpdateMode.OnValidation);
            eb.Format += this.bindingDate_Format;
            sicherheitenBindingSource.EndInit();
        }

        /// <summary>
        /// Cells holding DateTime.MinValue or the date part of DateTime.MaxValue show as blank in
        /// both collateral date columns, so open-ended ranges display empty.
        /// </summary>
        private void CreateDataMap()
        {
            Dictionary<DateTime, string> dateConverter = new Dictionary<DateTime, string>();
            dateConverter.Add(DateTime.MinValue.Date, string.Empty);
            dateConverter.Add(DateTime.MaxValue.Date, string.Empty);

            ((C1.Win.C1FlexGrid.RowCol)sicherheitenGrid.Cols["DatumAb"]).DataMap = dateConverter;
            ((C1.Win.C1FlexGrid.RowCol)sicherheitenGrid.Cols["DatumBis"]).DataMap = dateConverter;
        }

        /// <summary>
        /// Remaining special repayment equals MaxSumSondertilgung minus the sum already paid for
        /// the loan's type, and paid is zero for any other type. Example: a maximum of 10,000 and
        /// 12,500 paid gives -2,500.00, shown in red. Both sums are formatted with N2.
        /// </summary>
        private void SetSumSondertilgung()
        {
            decimal geleistet = new decimal();

            if (darlehen.Art == MdBestandDarlehenart.Annuitaet)
                geleistet = GetAnnuitaetendarlehenCollection(darlehen, false).SummeSondertilgung;
            else if (darlehen.Art == MdBestandDarlehenart.ZinsTilgung)
                geleistet = GetTilgungsdarlehenCollection(darlehen, false).SummeSondertilgung;

            decimal verbleibend = darlehen.MaxSumSondertilgung - geleistet;

            // Both branches set the same back color; only the text color tells a negative
            // remaining sum apart.
            if (verbleibend < decimal.Zero)
            {
                verbleibendeSondertilgungTextBox.BackColor = SystemColors.Control;
                verbleibendeSondertilgungTextBox.ForeColor = Color.Red;
            }
            else
            {
                verbleibendeSondertilgungTextBox.BackColor = SystemColors.Control;
                verbleibendeSondertilgungTextBox.ForeColor = SystemColors.WindowText;
            }

            geleisteteSondertilgungTextBox.Text = geleistet.ToString("N2");
            verbleibendeSondertilgungTextBox.Text = verbleibend.ToString("N2");
        }

        /// <summary>
        /// Returns early when no loan is shown. Width -1 gives a grid column its default width and
        /// 0 hides it, so only the amount column (annuity) or the percentage column (repayment) is
        /// visible. Other loan types leave the layout as it was.
        /// </summary>
        private void CheckDarlehenart()
        {
            if (darlehen == null)
                return;

            SuspendLayout();

            switch (darlehen.Art)
            {
                case MdBestandDarlehenart.Annuitaet:
                    ratentilgungTabPage.Text = "Raten";
                    ratentilgungGrid.Cols[colRTBetrag].Width = -1;
                    ratentilgungGrid.Cols[colRTProzentsatz].Width = 0;
                    annuitaetZusatzPanel.Visible = true;
                    tilgungZusatzPanel.Visible = false;
                    break;
                case MdBestandDarlehenart.ZinsTilgung:
                    ratentilgungTabPage.Text = "Tilgung";
                    ratentilgungGrid.Cols[colRTBetrag].Width = 0;
                    ratentilgungGrid.Cols[colRTProzentsatz].Width = -1;
                    annuitaetZusatzPanel.Visible = false;
                    tilgungZusatzPanel.Visible = true;
                    break;
            }

            ResumeLayout();
        }

        /// <summary>
        /// The planning overview tab is removed when special repayment is not allowed. It is put
        /// back at index 3 only if it is absent, so repeated calls never add it twice.
        /// </summary>
        private void CheckSondertilgung()
        {
            if (!darlehen.SondertilgungMoeglich)
                tabControl.TabPages.Remove(planungsuebersichtTabPage);
            else if (!tabControl.TabPages.Contains(planungsuebersichtTabPage))
                tabControl.TabPages.Insert(3, planungsuebersichtTabPage);
        }

        #endregion
    }
}
