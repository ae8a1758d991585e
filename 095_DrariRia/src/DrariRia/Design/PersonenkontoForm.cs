/*
 * Edits one debtor or creditor Personenkonto in a modal dialog. The first tab holds fields that
 * apply to the whole account, and the second holds date-ranged Personenkontodaten, shown one
 * period at a time. OnShown finds a Wirtschaftsjahr and its Kontenplan, loads the referenced
 * records of every period, and fills the country and bank lists. It then binds kontoBindingSource
 * to the account and zeitraumsdatenBindingSource to its CurrentDaten. Moving between periods sets
 * the account's Auswertungsdatum and calls DisplayDaten, which rebinds and refills the bank
 * fields, which are not data-bound. Save validates through ValidData, copies the bank controls
 * into the current period and stores the account; OnFormClosing offers to save pending changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using Vallalia;
using Vallalia.Anlag.Lib;
using Vallalia.BusinessObjects;
using Vallalia.Common;
using Vallalia.Rechnungswesen;
using Vallalia.Kanzlei;
using Vallalia.Config;
using DrariRia.Controls.Edit;
using Vallalia.Fibu.BelegmasterLib;
using Vallalia.Properties;
using Vallalia.Steuern;
using Vallalia.DALC;
using Vallalia.Fibu.Clearing.Sepa;
using Vallalia.ImageRepository;
using Vallalia.Scan;


namespace DrariRia.Design
{
    /// <summary>
    /// Callers must use the internal constructor, because the parameterless one is private and only
    /// builds controls and bindings. All database loading waits for OnShown, so the window is
    /// already visible while data arrives.
    /// </summary>
    internal sealed class PersonenkontoForm : PositionedForm
    {

        /// <summary>
        /// Central drive path, handed to every ManagerPool, manager and selector dialog the form
        /// opens; the constructor refuses null or empty values.
        /// </summary>
        private readonly string _laufwerk;
        /// <summary>
        /// The caller's own account object: bindings and handlers write straight into this
        /// reference, so edits are in it whether or not Save runs.
        /// </summary>
        private readonly Vallalia.Rechnungswesen.Personenkonto _currentKonto;
        /// <summary>
        /// Client id used to find Wirtschaftsjahre, to load cost centres and cost objects, for the
        /// account selectors and for the Sachkonto number clash check in ValidData.
        /// </summary>
        private readonly long _mandantId;
        /// <summary>
        /// Not readonly because OnShown fills it when the caller passed null; ValidData later reads
        /// its Kontenplan for the digit count and the plan number.
        /// </summary>
        private Wirtschaftsjahr _wirtschaftsjahr;

        /// <summary>
        /// Cost centres by Id, filled on first use by LoadKostenstelle; an empty dictionary means
        /// nothing has been loaded yet.
        /// </summary>
        private readonly SortedDictionary<long, Vallalia.Rechnungswesen.Kostenstelle> _kostenstellenById;
        /// <summary>
        /// Entries from LoadKostentraegerMandant by Id, filled on first use by LoadKostentraeger;
        /// empty means not loaded yet.
        /// </summary>
        private readonly SortedDictionary<long, Vallalia.Rechnungswesen.Kostenstelle> _kostentraegerById;
        /// <summary>
        /// Countries by Id, loaded in OnShown; landBinding_Format looks up the period's LandId
        /// here, so it must be filled before the first binding pass.
        /// </summary>
        private Dictionary<long, Land> _laender;
        /// <summary>
        /// Blank placeholder country that heads the combo list and stands for "no country"; Save
        /// compares by reference against this instance and turns it back into null.
        /// </summary>
        private readonly Land _tmpLand;
        /// <summary>
        /// Five lists with the same banks, one per combo box; separate instances keep the combo
        /// boxes from sharing one CurrencyManager, which would make their selections follow each
        /// other.
        /// </summary>
        private List<BankDisplay> _bank1List;
        private List<BankDisplay> _bank2List;
        private List<BankDisplay> _bank3List;
        private List<BankDisplay> _bank4List;
        private List<BankDisplay> _bank5List;

        #region InitializeComponent
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage allgemeinTabPage;
        private System.Windows.Forms.TextBox nummerTxt;
        private System.Windows.Forms.Label nummerLb;
        private System.Windows.Forms.Label anzeigeOPOSLb;
        private System.Windows.Forms.TextBox endeKontoTxt;
        private System.Windows.Forms.Label endeKontoLb;
        private System.Windows.Forms.TextBox konteninfoTxt;
        private System.Windows.Forms.Label buchungssperreLb;
        private System.Windows.Forms.CheckBox anzeigeOPOSChk;
        private System.Windows.Forms.CheckBox buchungssperreChk;
        private System.Windows.Forms.TextBox beginnKontoTxt;
        private System.Windows.Forms.Label konteninfoLb;
        private System.Windows.Forms.Label beginnKontoLb;
        private System.Windows.Forms.TabPage zeitraumTabPage;
        private Vallalia.Common.Controls.ToolStripEx datenToolStrip;
        private System.Windows.Forms.ToolStripTextBox datenGueltigAbStripTxt;
        private System.Windows.Forms.ToolStripButton datenNewStripBn;
        private System.Windows.Forms.ToolStripButton datenEditStripBn;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton datenDelStripBn;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton datenLeftStripBn;
        private System.Windows.Forms.ToolStripButton datenRightStripBn;
        /// <summary>
        /// Receives the "Error" image in the constructor; tab pages show it through ImageKey when
        /// ValidData finds problems.
        /// </summary>
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.ToolTip toolTip;
        /// <summary>
        /// ValidData attaches messages here, and ClearErrors removes them before each check.
        /// </summary>
        private System.Windows.Forms.ErrorProvider errorProvider;
        /// <summary>
        /// Bound to the whole account; the designer types it to Personenkonto until OnShown assigns
        /// the real object.
        /// </summary>
        private System.Windows.Forms.BindingSource kontoBindingSource;
        /// <summary>
        /// The designer chains it to kontoBindingSource through CurrentDaten, but DisplayDaten
        /// replaces its DataSource with the current period object directly.
        /// </summary>
        private System.Windows.Forms.BindingSource zeitraumsdatenBindingSource;
        /// <summary>
        /// Hosts the tab control and supplies ReadOnly plus the binding-based field checks and
        /// error clearing used by ValidData, ValidSachkontodaten and ClearErrors.
        /// </summary>
        private DrariRia.Controls.Edit.EditBaseControl editBaseControl;
        private System.Windows.Forms.Panel buttonPanel;
        private System.Windows.Forms.Button saveButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.TabControl zdtabControl;
        private System.Windows.Forms.TabPage zdAllgemeinTabPage;
        private System.Windows.Forms.TextBox personTextBox;
        private System.Windows.Forms.TextBox bezeichnungFibuTxt;
        private System.Windows.Forms.Button sammelKontoBn;
        private System.Windows.Forms.TextBox sammelKontoTxt;
        private System.Windows.Forms.Button kostentraegerBn;
        private System.Windows.Forms.Label sammelKontoLb;
        private System.Windows.Forms.Label landLabel;
        private System.Windows.Forms.Label personLabel;
        private System.Windows.Forms.TextBox kostenstelleTxt;
        private System.Windows.Forms.Label bezeichnungFibuLb;
        private System.Windows.Forms.Label kostenstelleLb;
        private System.Windows.Forms.TextBox kostentraegerTxt;
        private System.Windows.Forms.Label konsoKontoLb;
        private System.Windows.Forms.Label kostentraegerLb;
        private System.Windows.Forms.Button kostenstelleBn;
        private System.Windows.Forms.TextBox konsoKontoTxt;
        private System.Windows.Forms.Button personButton;
        private System.Windows.Forms.Button konsoKontoBn;
        private System.Windows.Forms.TabPage zdBankverbindungenTabPage;
        private System.Windows.Forms.TabPage zdSkontotabPage;
        private System.Windows.Forms.TextBox tage5TextBox;
        private System.Windows.Forms.TextBox tage4TextBox;
        private System.Windows.Forms.TextBox tage3TextBox;
        private System.Windows.Forms.TextBox tage2TextBox;
        private System.Windows.Forms.TextBox tage1TextBox;
        private System.Windows.Forms.TextBox skonto5TextBox;
        private System.Windows.Forms.TextBox skonto4TextBox;
        private System.Windows.Forms.TextBox skonto3TextBox;
        private System.Windows.Forms.TextBox skonto2TextBox;
        private System.Windows.Forms.TextBox skonto1TextBox;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.ComboBox landComboBox;
        private System.Windows.Forms.GroupBox bank5GroupBox;
        private System.Windows.Forms.Button bankSel5Button;
        private System.Windows.Forms.TextBox iban5TextBox;
        private System.Windows.Forms.TextBox kto5TextBox;
        private System.Windows.Forms.Label iban5Label;
        private System.Windows.Forms.Label kto5Label;
        private System.Windows.Forms.Label bank5Label;
        private System.Windows.Forms.GroupBox bank4GroupBox;
        private System.Windows.Forms.Button bankSel4Button;
        private System.Windows.Forms.TextBox iban4TextBox;
        private System.Windows.Forms.TextBox kto4TextBox;
        private System.Windows.Forms.Label iban4Label;
        private System.Windows.Forms.Label kto4Label;
        private System.Windows.Forms.Label bank4Label;
        private System.Windows.Forms.GroupBox bank3GroupBox;
        private System.Windows.Forms.Button bankSel3Button;
        private System.Windows.Forms.TextBox iban3TextBox;
        private System.Windows.Forms.TextBox kto3TextBox;
        private System.Windows.Forms.Label iban3Label;
        private System.Windows.Forms.Label kto3Label;
        private System.Windows.Forms.Label bank3Label;
        private System.Windows.Forms.GroupBox bank2GroupBox;
        private System.Windows.Forms.Button bankSel2Button;
        private System.Windows.Forms.TextBox iban2TextBox;
        private System.Windows.Forms.TextBox kto2TextBox;
        private System.Windows.Forms.Label iban2Label;
        private System.Windows.Forms.Label kto2Label;
        private System.Windows.Forms.Label bank2Label;
        private System.Windows.Forms.GroupBox bank1GroupBox;
        private System.Windows.Forms.Button bankSel1Button;
        private System.Windows.Forms.TextBox iban1TextBox;
        private System.Windows.Forms.TextBox kto1TextBox;
        private System.Windows.Forms.Label iban1Label;
        private System.Windows.Forms.Label kto1Label;
        private System.Windows.Forms.Label bank1Label;
        private System.Windows.Forms.ComboBox blz5ComboBox;
        private System.Windows.Forms.ComboBox blz4ComboBox;
        private System.Windows.Forms.ComboBox blz3ComboBox;
        private System.Windows.Forms.ComboBox blz2ComboBox;
        private System.Windows.Forms.ComboBox blz1ComboBox;
        private System.Windows.Forms.TabPage mahnbriefTabPage;
        private System.Windows.Forms.CheckBox mFremdwaehrungCheckBox;
        private System.Windows.Forms.CheckBox mMahnsperreCheckBox;
        private System.Windows.Forms.Label mVorlageLabel;
        /// <summary>
        /// Shown by OnShown only for creditor accounts.
        /// </summary>
        private System.Windows.Forms.Panel zhlgKreditorenPanel;
        private System.Windows.Forms.Label kreditorSkontosperreBetraglabel;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.Panel skontoAllgemeinPanel;
        private System.Windows.Forms.Button selKonzernButton;
        private System.Windows.Forms.TextBox konzernTextBox;
        private System.Windows.Forms.Label konzernLabel;
        private System.Windows.Forms.Button mVorlageAddButton;
        private System.Windows.Forms.Button vollmachtsdatenbankRemoveBn;
        /// <summary>
        /// Used by AddMahnvorlage to choose the file that becomes the dunning template.
        /// </summary>
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.TextBox iDNummerTxt;
        private System.Windows.Forms.Label iDNummerLb;
        private System.Windows.Forms.TextBox selektionTxt;
        private System.Windows.Forms.Label selektionLb;
        private System.Windows.Forms.CheckBox mhngOhneZinsenChk;
        private System.Windows.Forms.CheckBox mhngOhneGebuehrChk;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label nettotageLb;
        private System.Windows.Forms.TextBox nettotageTxt;
        private System.Windows.Forms.TextBox kundennummerTxt;
        private System.Windows.Forms.Label kundennummerLb;
        private System.Windows.Forms.CheckBox zahlungssperreChk;
        #endregion InitializeComponent

        #region construction and destruction

        /// <summary>
        /// Runs InitializeComponent first, because the font change and the bindings that follow
        /// need the controls to exist.
        /// </summary>
        private PersonenkontoForm()
        {
            // Bindings werden im Designermodus im InitializeComponent belassen, um keine Fehler im VSDesigner zu provozieren!!

            InitializeComponent();

            this.Font = SystemFonts.MessageBoxFont;

            // Here we will programatically add bindings
            CreateBindings();

            // The key "Error" must match the ImageKey that ValidData sets on tab pages and that
            // ClearErrors resets.
            this.imageList.Images.Add("Error", Resources.Error);

            // Both caches start empty; LoadKostenstelle and LoadKostentraeger treat an empty cache
            // as "load now".
            _kostenstellenById = new SortedDictionary<long, Vallalia.Rechnungswesen.Kostenstelle>();
            _kostentraegerById = new SortedDictionary<long, Vallalia.Rechnungswesen.Kostenstelle>();
        }
        /// <summary>
        /// Chains to the private constructor, so controls and bindings exist before the fields are
        /// set. A null wirtschaftsjahr is accepted and resolved in OnShown; mandantId is not
        /// checked here.
        /// </summary>
        internal PersonenkontoForm(string laufwerk, Vallalia.Rechnungswesen.Personenkonto personenkonto, long mandantId, Wirtschaftsjahr wirtschaftsjahr)
            : this()
        {
            // Nun brauchen wir ein Wirtschaftsjahr.........
            // Da ein Mandant aber auch ein Wirtschaftsjahr zum Fibuimportstart haben kann, soll diese Form 
            // auch ohne definiertes Fibu-Wirtschaftsjahr arbeiten können

            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentException(@"Kein Zentrallaufwerk angegeben.", @"laufwerk");
            }
            if (personenkonto == null)
            {
                throw new ArgumentNullException("personenkonto");
            }


            _laufwerk = laufwerk;
            _currentKonto = personenkonto;
            _mandantId = mandantId;
            _wirtschaftsjahr = wirtschaftsjahr;


            // Id 0 marks an account not yet stored; the flag is set before any binding exists, so
            // the checkbox shows it on first display.
            if (personenkonto.Id == 0)
            {
                // Beim neuen Anlegen eines Personenkontos soll die Opos-Verarbeitung freigegeben sein
                personenkonto.AnzeigeOpos = true;
            }


            // Created once per form, so the reference comparison in Save recognises the same
            // placeholder instance that heads the combo list.
            _tmpLand = new Land();
        }

        /// <summary>
        /// Bindings are cleared while the controls still exist; the components container then
        /// disposes the designer-created image list, tooltip, error provider and binding sources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                RemoveBindings();
            }
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion construction and destruction

        /// <summary>
        /// Gets the edited personenkonto.
        /// </summary>
        internal Vallalia.Rechnungswesen.Personenkonto Personenkonto => _currentKonto;

        #region private structures

        /// <summary>
        /// Bank subclass used for the combo box entries; its only change is how an empty entry is
        /// shown.
        /// </summary>
        [Serializable]
        internal class BankDisplay : Bank
        {
            /// <summary>
            /// An entry with BLZ 0 and no name shows as an empty line, which is how LoadBanken's
            /// inserted blank entry appears; every other entry uses Bank.ToString.
            /// </summary>
            public override string ToString()
            {
                if (BLZ == 0 && string.IsNullOrEmpty(Name))
                {
                    return string.Empty;
                }
                return base.ToString();
            }
        }

        #endregion private structures

        #region Databinding

        /// <summary>
        /// Adds bindings in code rather than in the designer. Account fields bind to
        /// kontoBindingSource, and period fields to zeitraumsdatenBindingSource. Most use
        /// OnPropertyChanged, so the object follows each change of the control. BeginInit and
        /// EndInit bracket the additions.
        /// </summary>
        private void CreateBindings()
        {
            ((ISupportInitialize)(this.kontoBindingSource)).BeginInit();
            ((ISupportInitialize)(this.zeitraumsdatenBindingSource)).BeginInit();

            this.nummerTxt.DataBindings.Add("Text", this.kontoBindingSource, "Nummer");
            // Start and end account use formatting and OnValidation, so the text is converted and
            // written back only when the field validates, usually on leaving it.
            this.beginnKontoTxt.DataBindings.Add("Text", this.kontoBindingSource, "BeginnKonto", true, DataSourceUpdateMode.OnValidation);
            this.endeKontoTxt.DataBindings.Add("Text", this.kontoBindingSource, "EndeKonto", true, DataSourceUpdateMode.OnValidation);
            this.buchungssperreChk.DataBindings.Add("Checked", this.kontoBindingSource, "Buchungssperre", false, DataSourceUpdateMode.OnPropertyChanged);
            this.anzeigeOPOSChk.DataBindings.Add("Checked", this.kontoBindingSource, "AnzeigeOPOS", false, DataSourceUpdateMode.OnPropertyChanged);
            this.konteninfoTxt.DataBindings.Add("Text", this.kontoBindingSource, "Konteninfo", false, DataSourceUpdateMode.OnPropertyChanged);

            this.iDNummerTxt.DataBindings.Add("Text", this.kontoBindingSource, "IDNummer", false, DataSourceUpdateMode.OnPropertyChanged);
            this.kundennummerTxt.DataBindings.Add("Text", this.kontoBindingSource, "Kundennummer", false, DataSourceUpdateMode.OnPropertyChanged);
            this.zahlungssperreChk.DataBindings.Add("Checked", this.kontoBindingSource, "Zahlungssperre", false, DataSourceUpdateMode.OnPropertyChanged);

            this.bezeichnungFibuTxt.DataBindings.Add("Text", this.zeitraumsdatenBindingSource, "BezeichnungFibu", false, DataSourceUpdateMode.OnPropertyChanged);
            this.konsoKontoTxt.DataBindings.Add("Text", this.zeitraumsdatenBindingSource, "KonsoKonto", false, DataSourceUpdateMode.OnPropertyChanged);
            this.sammelKontoTxt.DataBindings.Add("Text", this.zeitraumsdatenBindingSource, "SammelKonto", false, DataSourceUpdateMode.OnPropertyChanged);
            // The cost centre box shows the period's Solmerex property, which kostenstelleBn_Click
            // sets; the box itself is read-only in the designer.
            this.kostenstelleTxt.DataBindings.Add("Text", this.zeitraumsdatenBindingSource, "Solmerex", false, DataSourceUpdateMode.OnPropertyChanged);
            this.kostentraegerTxt.DataBindings.Add("Text", this.zeitraumsdatenBindingSource, "Ktr", false, DataSourceUpdateMode.OnPropertyChanged);
            // Konzern and Selektion use formatting, so the bound objects are turned into display
            // text by the binding.
            this.konzernTextBox.DataBindings.Add("Text", this.zeitraumsdatenBindingSource, "Konzern", true, DataSourceUpdateMode.OnPropertyChanged);
            this.selektionTxt.DataBindings.Add("Text", this.zeitraumsdatenBindingSource, "Selektion", true, DataSourceUpdateMode.OnPropertyChanged);

            this.mhngOhneGebuehrChk.DataBindings.Add("Checked", this.zeitraumsdatenBindingSource, "MhngOhneGebuehr", false, DataSourceUpdateMode.OnPropertyChanged);
            this.mhngOhneZinsenChk.DataBindings.Add("Checked", this.zeitraumsdatenBindingSource, "MhngOhneZinsen", false, DataSourceUpdateMode.OnPropertyChanged);

            this.tage1TextBox.DataBindings.Add("Text", this.zeitraumsdatenBindingSource, "Skontotage1", false, DataSourceUpdateMode.OnPropertyChanged);
            this.tage2TextBox.DataBindings.Add("Text", this.zeitraumsdatenBindingSource, "Skontotage2", false, DataSourceUpdateMode.OnPropertyChanged);
            this.tage3TextBox.DataBindings.Add("Text", this.zeitraumsdatenBindingSource, "Skontotage3", false, DataSourceUpdateMode.OnPropertyChanged);
            this.tage4TextBox.DataBindings.Add("Text", this.zeitraumsdatenBindingSource, "Skontotage4", false, DataSourceUpdateMode.OnPropertyChanged);
            this.tage5TextBox.DataBindings.Add("Text", this.zeitraumsdatenBindingSource, "Skontotage5", false, DataSourceUpdateMode.OnPropertyChanged);

            this.skonto1TextBox.DataBindings.Add("Text", this.zeitraumsdatenBindingSource, "Skontosatz1", false, DataSourceUpdateMode.OnPropertyChanged);
            this.skonto2TextBox.DataBindings.Add("Text", this.zeitraumsdatenBindingSource, "Skontosatz2", false, DataSourceUpdateMode.OnPropertyChanged);
            this.skonto3TextBox.DataBindings.Add("Text", this.zeitraumsdatenBindingSource, "Skontosatz3", false, DataSourceUpdateMode.OnPropertyChanged);
            this.skonto4TextBox.DataBindings.Add("Text", this.zeitraumsdatenBindingSource, "Skontosatz4", false, DataSourceUpdateMode.OnPropertyChanged);
            this.skonto5TextBox.DataBindings.Add("Text", this.zeitraumsdatenBindingSource, "Skontosatz5", false, DataSourceUpdateMode.OnPropertyChanged);

            this.nettotageTxt.DataBindings.Add("Text", this.zeitraumsdatenBindingSource, "Nettotage", false, DataSourceUpdateMode.OnPropertyChanged);

            // Country binding with custom Parse and Format handlers and an empty string as null
            // value; Format chooses the list item, and Parse writes only real Land values back.
            Binding _tmp = this.landComboBox.DataBindings.Add("SelectedItem", this.zeitraumsdatenBindingSource, "Land", false, DataSourceUpdateMode.OnPropertyChanged, null, string.Empty);
            _tmp.Parse += landBinding_Parse;
            _tmp.Format += landBinding_Format;

            this.mMahnsperreCheckBox.DataBindings.Add("Checked", this.zeitraumsdatenBindingSource, "Mahnsperre", false, DataSourceUpdateMode.OnPropertyChanged);
            this.mFremdwaehrungCheckBox.DataBindings.Add("Checked", this.zeitraumsdatenBindingSource, "Fremdwaehrung", false, DataSourceUpdateMode.OnPropertyChanged);

            ((ISupportInitialize)(this.kontoBindingSource)).EndInit();
            ((ISupportInitialize)(this.zeitraumsdatenBindingSource)).EndInit();
        }

        /// <summary>
        /// Called from Dispose to detach the listed controls from their binding sources.
        /// </summary>
        private void RemoveBindings()
        {
            this.nummerTxt.DataBindings.Clear();
            this.beginnKontoTxt.DataBindings.Clear();
            this.endeKontoTxt.DataBindings.Clear();
            this.buchungssperreChk.DataBindings.Clear();
            this.anzeigeOPOSChk.DataBindings.Clear();
            this.konteninfoTxt.DataBindings.Clear();
            this.iDNummerTxt.DataBindings.Clear();
            this.kundennummerTxt.DataBindings.Clear();
            this.zahlungssperreChk.DataBindings.Clear();
            this.bezeichnungFibuTxt.DataBindings.Clear();
            this.konsoKontoTxt.DataBindings.Clear();
            this.sammelKontoTxt.DataBindings.Clear();
            this.kostenstelleTxt.DataBindings.Clear();
            this.kostentraegerTxt.DataBindings.Clear();
            this.konzernTextBox.DataBindings.Clear();
            this.selektionTxt.DataBindings.Clear();
            this.mhngOhneGebuehrChk.DataBindings.Clear();
            this.mhngOhneZinsenChk.DataBindings.Clear();
            this.tage1TextBox.DataBindings.Clear();
            this.tage2TextBox.DataBindings.Clear();
            this.tage3TextBox.DataBindings.Clear();
            this.tage4TextBox.DataBindings.Clear();
            this.tage5TextBox.DataBindings.Clear();
            this.skonto1TextBox.DataBindings.Clear();
            this.skonto2TextBox.DataBindings.Clear();
            this.skonto3TextBox.DataBindings.Clear();
            this.skonto4TextBox.DataBindings.Clear();
            this.skonto5TextBox.DataBindings.Clear();
            this.nettotageTxt.DataBindings.Clear();
        }

        /// <summary>
        /// Ignores the converted value and sets the combo selection itself, so the selected item is
        /// an instance from _laender, the same dictionary that fills the list. Example: LandId 5
        /// present in _laender selects that country; a LandId missing there, or no Land, selects
        /// the blank placeholder.
        /// </summary>
        private void landBinding_Format(object sender, ConvertEventArgs e)
        {
            if (_currentKonto.CurrentDaten.Land != null && _laender.TryGetValue(_currentKonto.CurrentDaten.LandId, out Land land))
            {
                landComboBox.SelectedItem = land;
                return;
            }
            landComboBox.SelectedItem = _tmpLand;
        }

        /// <summary>
        /// Writes only when the combo value is a Land; picking the blank entry stores the
        /// placeholder, which Save later replaces with null.
        /// </summary>
        private void landBinding_Parse(object sender, ConvertEventArgs e)
        {
            // This local named _tmpLand is the chosen combo value, not the placeholder field of
            // the same name.
            var _tmpLand = e.Value as Land;
            if (_tmpLand != null)
            {
                _currentKonto.CurrentDaten.Land = _tmpLand;
            }
        }


        #endregion

        #region methods

        /// <summary>
        /// Factory for a new, unsaved account. Exactly one owner is required: an archive mark other
        /// than None, or a positive client id. Only debtor and creditor accounts are allowed.
        /// Example: None with client 0 throws, and an archive mark with client 12 also throws.
        /// </summary>
        internal static Vallalia.Rechnungswesen.Personenkonto CreatePersonenkonto(ArchivKennzeichnen archivKz,
                long mandantId, Kontenarten kontotyp)
        {
            if (archivKz == ArchivKennzeichnen.None && mandantId <= 0)
            {
                throw new ArgumentException("Weder Mandant noch Archiv angegeben.");
            }
            if (archivKz != ArchivKennzeichnen.None && mandantId > 0)
            {
                throw new ArgumentException("Es wurde Mandant und Archiv angegeben.");
            }
            if (kontotyp != Kontenarten.Debitor && kontotyp != Kontenarten.Kreditor)
            {
                throw new ArgumentException("Es dürfen nur Personenkonten für Debitor oder Kreditor erstellt werden.", "kontotyp");
            }

            // Casts give both branches the common base type that the conditional operator needs.
            Vallalia.Rechnungswesen.Personenkonto konto = kontotyp == Kontenarten.Debitor
                ? (Vallalia.Rechnungswesen.Personenkonto)new Debitor()
                : (Vallalia.Rechnungswesen.Personenkonto)new Kreditor();
            if (mandantId > 0)
            {
                konto.MandantId = mandantId;
            }
            else if (archivKz != ArchivKennzeichnen.None)
            {
                konto.ArchivKz = archivKz;
            }
            // Adds the single starting period from DateTime.MinValue; the toolbar shows that date
            // as empty and keeps its date from being edited.
            konto.AddDaten(DateTime.MinValue);
            return konto;
        }
        /// <summary>
        /// Loads everything after the window is shown. The cursor is set to wait during loading and
        /// restored in finally. Any exception is shown and closes the form.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {

            base.OnShown(e);

            // Paints the form before the wait cursor and the database work start.
            this.Refresh();

            UseWaitCursor = true;
            Cursor = Cursors.WaitCursor;
            try
            {
                // Prepares the edit container with the central drive path before any validation
                // helpers of it are used.
                editBaseControl.Init(_laufwerk, null);

                // One pool serves all loads below and is disposed at the end of the block, before
                // the bindings are attached.
                using (var pool = new ManagerPool(_laufwerk))
                {
                    SetWindowTitle();

                    // The creditor-only payment panel is shown or hidden by account type.
                    zhlgKreditorenPanel.Visible = _currentKonto.Kontenart == Kontenarten.Kreditor;

                    // The account number can be typed only while the account is new (Id 0).
                    nummerTxt.ReadOnly = _currentKonto.Id > 0;

                    // Wirtschaftsjahr
                    if (_wirtschaftsjahr == null)
                    {
                        // Wenn kein Wirtschaftsjahr übergeben wurde, dann dieses suchen
                        var wirtschaftsjahreTmp = pool.GetManager<WirtschaftsjahrManager>().LoadMandantWirtschaftsjahre(_mandantId, false);
                        // Chooses a year in one pass: one whose StatusFiBu is Aktuell wins over
                        // one whose Status is Aktuell, and within each kind the last match in
                        // enumeration order is kept. Because of the else-if, a year with
                        // StatusFiBu Aktuell never counts as the second kind. Example: 2022 with
                        // Status Aktuell and 2023 with StatusFiBu Aktuell gives 2023.
                        Wirtschaftsjahr wirtschaftsjahrClearing = null;
                        Wirtschaftsjahr wirtschaftsjahrRechnungswesen = null;
                        foreach (var wj in wirtschaftsjahreTmp)
                        {
                            if (wj.Value.StatusFiBu == WirtschaftsjahrStatus.Aktuell)
                            {
                                wirtschaftsjahrClearing = wj.Value;
                            }
                            else if (wj.Value.Status == WirtschaftsjahrStatus.Aktuell)
                            {
                                wirtschaftsjahrRechnungswesen = wj.Value;
                            }
                        }
                        //Fibu-Wirtschaftsjahr bevorzugen - wegen Fibu teil
                        if (wirtschaftsjahrClearing != null)
                        {
                            _wirtschaftsjahr = wirtschaftsjahrClearing;
                        }
                        else if (wirtschaftsjahrRechnungswesen != null)
                        {
                            _wirtschaftsjahr = wirtschaftsjahrRechnungswesen;
                        }
                    }
                    // With a year, its Kontenplan is loaded on demand; without a year, or without
                    // a Kontenplan, the user is told and Close is called.
                    if (_wirtschaftsjahr != null)
                    {
                        //Jetzt erst den Kontenplan laden, falls noch nicht erfolgt
                        if (!_wirtschaftsjahr.KontenplanLoaded)
                        {
                            pool.GetManager<WirtschaftsjahrManager>().LoadKontenplan(_wirtschaftsjahr, false);
                        }

                        if (_wirtschaftsjahr.Kontenplan == null)
                        {
                            MessageBox.Show(this, $"Für das Wirtschaftsjahr ({_wirtschaftsjahr}) ist kein gültiger Kontenplan hinterlegt. Bitte tragen Sie diesen nach.", "Kontenplan fehlt",
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            // Close does not leave this method, so the remaining loads still run
                            // before the form closes.
                            Close();
                        }
                    }
                    else
                    {
                        MessageBox.Show(this, "Zu diesem Mandant existiert kein aktives Fibu/Bilanz Wirtschaftsjahr. Bitte ergänzen Sie dies.", "Kein gültiges Wirtschaftsjahr", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        Close();
                    }

                    // Both calls take an array, so this single account uses the batch loaders for
                    // referenced accounts and bank connections.
                    var personenkontenManager = pool.GetManager<Vallalia.Rechnungswesen.PersonenkontenManager>();
                    personenkontenManager.LoadPersonenkontodatenReferencedKonten<Personenkonto>(new[] {_currentKonto});
                    personenkontenManager.LoadPersonenkontodatenBankverbindungen<Personenkonto>(new[] { _currentKonto });

                    // Fills gaps in every period, not only the current one, so later navigation
                    // between periods needs no further loading.
                    Vallalia.Rechnungswesen.PersonenkontodatenManager kdm = pool.GetManager<Vallalia.Rechnungswesen.PersonenkontodatenManager>();

                    foreach (Vallalia.Rechnungswesen.Personenkontodaten kd in _currentKonto.Daten)
                    {
                        // Each reference is loaded only when its Id is set and the object is still
                        // null, so objects already present are kept.
                        if (kd.PersonId > 0 && kd.Person == null)
                        {
                            kdm.LoadPersonEx(kd, true);
                        }
                        if (kd.LandId > 0 && kd.Land == null)
                        {
                            kdm.LoadLand(kd, true);
                        }
                        if (kd.KonsoKontoId > 0 && kd.KonsoKonto == null)
                        {
                            kdm.LoadKonsoKonto(kd, true);
                        }
                        if (kd.SammelKontoId > 0 && kd.SammelKonto == null)
                        {
                            kdm.LoadSammelKonto(kd, true);
                        }
                        if (kd.SolmerexId > 0 && kd.Solmerex == null)
                        {
                            kdm.LoadSolmerex(kd, true);
                        }
                        if (kd.KtrId > 0 && kd.Ktr == null)
                        {
                            kdm.LoadKtr(kd, true);
                        }
                        if (kd.Bankverbindung1Id > 0 && kd.Bankverbindung1 == null)
                        {
                            kdm.LoadBankverbindung1(kd, true);
                        }
                        if (kd.Bankverbindung2Id > 0 && kd.Bankverbindung2 == null)
                        {
                            kdm.LoadBankverbindung2(kd, true);
                        }
                        if (kd.Bankverbindung3Id > 0 && kd.Bankverbindung3 == null)
                        {
                            kdm.LoadBankverbindung3(kd, true);
                        }
                        if (kd.Bankverbindung4Id > 0 && kd.Bankverbindung4 == null)
                        {
                            kdm.LoadBankverbindung4(kd, true);
                        }
                        if (kd.Bankverbindung5Id > 0 && kd.Bankverbindung5 == null)
                        {
                            kdm.LoadBankverbindung5(kd, true);
                        }
                        if (kd.MahnbriefVorlageId > 0 && kd.MahnbriefVorlage == null)
                        {
                            kdm.LoadMahnbriefVorlage(kd, true);
                        }
                    }


                    // Countries are indexed by Id for landBinding_Format; the combo list is the
                    // blank placeholder followed by all countries sorted by name.
                    LandManager landManager = pool.GetManager<LandManager>();
                    _laender = landManager.LoadLaenderRewe(false).Values.ToDictionary(x => x.Id, x => x);
                    List<Land> _laenderDataSource = new List<Land> { _tmpLand };
                    _laenderDataSource.AddRange(_laender.Values.OrderBy(x => x.Name));
                    this.landComboBox.DataSource = _laenderDataSource;


                    // Must run before DisplayDaten, because DisplayBankverbindungen searches these
                    // bank lists.
                    LoadBanken(pool);
                }

                // The account is bound only after all loading, so the first binding pass already
                // sees loaded references.
                kontoBindingSource.DataSource = _currentKonto;

                // Keeps the window title in step with name changes; OnFormClosing removes the
                // handler.
                _currentKonto.CurrentDatenPropertyChanged += currentKonto_CurrentDatenPropertyChanged;

                // Binds the current period and fills the controls that are not bound.
                DisplayDaten();
            }
            catch (Exception ex)
            {
                // Any load failure is reported and the dialog closes instead of staying
                // half-filled.
                ExceptionHandler.Show(this, ex);

                Close();
            }
            finally
            {
                // Runs even after Close, so the cursor never stays in the wait state.
                Cursor = Cursors.Default;
                UseWaitCursor = false;
            }
        }

        /// <summary>
        /// Base runs first, so other closing handlers can cancel. The save prompt appears only if
        /// closing is still on and DialogResult is neither OK nor Abort, for example after Cancel,
        /// Esc or the window's close box.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);

            // OK means Save already succeeded through saveButton_Click, so no prompt is needed.
            if (e.Cancel == false && DialogResult != DialogResult.Abort && DialogResult != DialogResult.OK)
            {
                if (Personenkonto.ChangedDatas)
                {
                    DialogResult dr = MessageBox.Show(this,
                        "Sie haben Änderungen am Personenkonto vorgenommen. Möchten Sie diese speichern?",
                        "Änderungen speichern?", MessageBoxButtons.YesNoCancel);
                    // Cancel keeps the dialog open; No closes without saving, though the edits
                    // stay in the caller's object.
                    if (dr == DialogResult.Cancel)
                    {
                        e.Cancel = true;
                    }
                    else if (dr == DialogResult.Yes)
                    {
                        // A failed save keeps the dialog open, so the user can correct the data.
                        if (Save() == false)
                        {
                            e.Cancel = true;
                        }
                        else
                        {
                            // Reports the save to the caller just as saveButton_Click does.
                            DialogResult = DialogResult.OK;
                        }
                    }
                }
            }

            // The handler is removed only when the form is really closing; a cancelled close
            // leaves the form in use.
            if (e.Cancel == false)
            {
                _currentKonto.CurrentDatenPropertyChanged -= currentKonto_CurrentDatenPropertyChanged;
            }
        }

        /// <summary>
        /// Refreshes the title when any property whose name starts with "Bezeichnung" changes,
        /// case-insensitively, such as BezeichnungFibu.
        /// </summary>
        private void currentKonto_CurrentDatenPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.StartsWith("Bezeichnung", StringComparison.OrdinalIgnoreCase))
            {
                SetWindowTitle();
            }
        }

        /// <summary>
        /// Builds the title from kind, number and period name. Example: a new creditor gives "Neuen
        /// Kreditor anlegen"; debtor 10001 with name X gives "Debitor bearbeiten: 10001 - X".
        /// </summary>
        private void SetWindowTitle()
        {
            if (_currentKonto == null)
            {
                this.Text = @"Personenkonto bearbeiten";
            }
            else
            {
                var typ = @"Personenkonto";
                if (_currentKonto.Kontenart == Kontenarten.Debitor)
                {
                    typ = @"Debitor";
                }
                else if (_currentKonto.Kontenart == Kontenarten.Kreditor)
                {
                    typ = @"Kreditor";
                }

                // Id 0 marks an account not yet stored; otherwise the current period's name is
                // shown next to the number.
                this.Text = _currentKonto.Id == 0
                    ? @"Neuen " + typ + @" anlegen"
                    : typ + @" bearbeiten: " + _currentKonto.Nummer + @" - " + _currentKonto.CurrentDaten.BezeichnungFibu;
            }
        }

        /// <summary>
        /// Saves the edited personenkonto data.
        /// </summary>
        private bool Save()
        {
            // Returns true only after a successful store. The steps are: clear the placeholder
            // country, validate, copy the bank controls into the current period, store the
            // account, and for client accounts start an external updater. Exceptions are shown and
            // give false.
            try
            {
                // Reference check against the placeholder instance, so an unset country is stored
                // as null.
                if (_currentKonto.CurrentDaten.Land == _tmpLand)
                {
                    _currentKonto.CurrentDaten.Land = null;
                }
                // One pool serves validation and storage.
                using (var pool = new ManagerPool(_laufwerk))
                {
                    // On failure the fields and tabs already carry their error marks from
                    // ValidData.
                    if (!ValidData(pool))
                    {
                        MessageBox.Show(this, @"Bitte überprüfen Sie die Angaben.", @"Fehlerhafte Angaben",
                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return false;
                    }

                    // The bank controls are not data-bound, so their values are written into the
                    // period that is current at save time, just before storing.
                    CheckBankverbindungenControls();

                    var personenkontenManager = pool.GetManager<PersonenkontenManager>();
                    personenkontenManager.SavePersonenkonto(Personenkonto);

                    // Only accounts with a client id start the updater; archive accounts skip it.
                    if (Personenkonto.MandantId > 0)
                    {
                        // The updater path is the assemblies folder below the local program
                        // directory; nothing starts when the file is missing.
                        var smpStammsatzUpdDir = System.IO.Path.Combine(Winmenue.LocalVallaliaDir, "assemblies", @"SMPStammdatenUpd.exe");
                        if (System.IO.File.Exists(smpStammsatzUpdDir))
                        {
                            // Passes the client and account id as /mid and /kontoid; the process
                            // is started without the shell and is not waited for.
                            Process.Start(new ProcessStartInfo(smpStammsatzUpdDir, $"/mid:{Personenkonto.MandantId} /kontoid:{Personenkonto.Id}")
                            {
                                UseShellExecute = false
                            });
                        }
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                // Errors are shown to the user and reported as false, so callers keep the dialog
                // open.
                ExceptionHandler.Show(this, e);
                return false;
            }
        }

        /// <summary>
        /// Löscht die Fehlermeldungen aus den Control der Binding z.B. NotEmpty()
        /// </summary>
        /// <param name="onlyzeitraumsdat"></param>
        private void ClearErrors(bool onlyzeitraumsdat)
        {
            // Returns early when there is no account. Period field errors are cleared first; with
            // onlyzeitraumsdat true, as CheckCurrentDaten uses it, the method stops there.
            if (Personenkonto == null)
            {
                return;
            }

            // Only the period selected by Auswertungsdatum is cleared, not every period.
            var currentDaten = Personenkonto.CurrentDaten;
            if (currentDaten != null)
            {
                this.editBaseControl.ClearInvalidBindingErrorsEx(errorProvider, currentDaten);
            }

            // Account-level errors, the manual number and ID messages, and the tab icons stay in
            // place when only the period is being checked.
            if (onlyzeitraumsdat)
            {
                return;
            }

            // Clears account-level binding errors; the two manual messages that follow are set by
            // ValidData itself and need explicit removal.
            this.editBaseControl.ClearInvalidBindingErrorsEx(errorProvider, Personenkonto);

            //Label mit Errormeldungen versehen.
            errorProvider.SetError(this.nummerTxt, string.Empty);
            errorProvider.SetError(this.iDNummerTxt, string.Empty);
            // Removes the error icons that ValidData placed on the tabs.
            allgemeinTabPage.ImageKey = string.Empty;
            zeitraumTabPage.ImageKey = string.Empty;
        }

        /// <summary>
        /// Collects problems into two flags: first for the account tab and second for the period
        /// tab; both must hold. A null pool throws. The cursor is restored in finally.
        /// </summary>
        private bool ValidData(ManagerPool pool)
        {
            if (pool == null)
            {
                throw new ArgumentNullException("managerPool");
            }

            // The previous cursor is saved, because this method also runs while OnShown-style wait
            // states may already be active.
            var oldCursor = Cursor;
            Cursor = Cursors.WaitCursor;
            try
            {
                // Earlier error marks are removed first, so only the current problems are shown.
                ClearErrors(false);

                // Without an account there is nothing to check, so it counts as valid.
                if (Personenkonto == null)
                {
                    return true;
                }

                var kontenmanager = pool.GetManager<PersonenkontenManager>();

                // first starts as the result of the binding-based field checks on the account
                // itself.
                bool first = !this.editBaseControl.InvalidBindingFieldsEx(this.errorProvider, Personenkonto);

                // An empty ID number is allowed; a non-empty one must pass UstIdChecker, and the
                // checker's message appears at the field.
                if (!string.IsNullOrEmpty(Personenkonto.IDNummer))
                {
                    if (UstIdChecker.Check(Personenkonto.IDNummer, out var msg))
                    {
                        //ok
                    }
                    else
                    {
                        errorProvider.SetError(iDNummerTxt, msg);
                        first = false;
                    }
                }

                //Auswertungsdatum zurücksetzen
                var tmpTime = Personenkonto.Auswertungsdatum;
                // The loop sets Auswertungsdatum to each period's GueltigAb, which makes that
                // period current, validates it, and stops at the first failure. Example: periods
                // from MinValue and 01.01.2024 with the second invalid leave Auswertungsdatum at
                // 01.01.2024.
                var second = true;
                //Alle Datensätze durchschauen, da eine Änderung aller Datensätze bei einer Fehlermeldung erfolgen muss.
                foreach (Personenkontodaten daten in Personenkonto.Daten)
                {
                    Personenkonto.Auswertungsdatum = daten.GueltigAb;
                    if (!(second = ValidSachkontodaten()))//Einzelzuweisung nie verwenden, dadurch wird second dauerhaft auf false gesetzt
                    {
                        break;
                    }
                }
                // The earlier date is put back only when every period passed; after a failure the
                // failing period stays current.
                if (second)
                {
                    Personenkonto.Auswertungsdatum = tmpTime;
                }

                // An empty number and "0" both count as missing.
                if (string.IsNullOrEmpty(Personenkonto.Nummer) || Personenkonto.Nummer == "0")
                {
                    this.errorProvider.SetError(this.nummerTxt, "Keine Nummer angegeben.");
                    first = false;
                }
                else
                {
                    // The number must be longer than the Kontenplan's digit count. Example: with 4
                    // digits, "1234" is refused and "12345" passes this check.
                    if (Personenkonto.Nummer.Length <= _wirtschaftsjahr.Kontenplan.Stellen)
                    {
                        this.errorProvider.SetError(this.nummerTxt, "Die angegebene Nummer ist zu klein.");
                        first = false;
                    }
                    // The duplicate check among Personenkonten runs only when the format check
                    // passes.
                    if (!Vallalia.Rechnungswesen.Personenkonto.CheckFormatNummer(Personenkonto.Nummer, out var errTxt))
                    {
                        this.errorProvider.SetError(this.nummerTxt, errTxt);
                        first = false;
                    }
                    else if (kontenmanager.ExistsPersonenkontoNummer(Personenkonto))
                    {
                        this.errorProvider.SetError(this.nummerTxt, "Die angegebene Nummer wird bereits verwendet.");
                        first = false;
                    }
                
                    // Runs whenever a number is present: any Sachkonto in the same client and
                    // Kontenplan with this number is refused.
                    if (pool.GetManager<SachkontenManager>().FindKontoIdWithKontonummer(
                        _mandantId, _wirtschaftsjahr.Kontenplan.Nummer, ArchivKennzeichnen.None,
                        new List<string>() { Personenkonto.Nummer}).Count>0)
                    {
                        this.errorProvider.SetError(this.nummerTxt,
                            "Die angegebene Nummer wird bereits als Sachkonto verwendet.");
                        first = false;
                    }
                }

                // Marks each tab that has problems with the "Error" image.
                if (!first)
                {
                    allgemeinTabPage.ImageKey = "Error";
                }
                if (!second)
                {
                    zeitraumTabPage.ImageKey = "Error";
                }
                // Both parts must pass for the data to count as valid.
                return (first && second);
            }
            finally
            {
                Cursor = oldCursor;
            }
        }

        /// <summary>
        /// Checks only the period currently selected by Auswertungsdatum; with no current period it
        /// returns true.
        /// </summary>
        private bool ValidSachkontodaten()
        {
            var currentDaten = Personenkonto.CurrentDaten;
            if (currentDaten == null)
            {
                return true;
            }
            return (!this.editBaseControl.InvalidBindingFieldsEx(errorProvider, currentDaten));
        }

        #endregion

        #region GUI
        /// <summary>
        /// The number stays editable only when the edit container is writable, an account exists
        /// and that account is new.
        /// </summary>
        private void CheckReadOnlyControls()
        {
            nummerTxt.ReadOnly = this.editBaseControl.ReadOnly || Personenkonto == null || (Personenkonto.Id > 0);
        }

        /// <summary>
        /// Sets the period toolbar from the account. MinValue shows an empty date. Edit needs a
        /// real date; delete needs more than one period; the arrows need a neighbour. All of them
        /// need a writable edit container. Example: current period from 01.01.2024 with one earlier
        /// period enables edit, delete and left, and disables right.
        /// </summary>
        private void CheckDisplayDatenToolStrip()
        {
            if (Personenkonto == null)
            {
                datenGueltigAbStripTxt.Text = string.Empty;
                datenEditStripBn.Enabled = false;
                datenLeftStripBn.Enabled = false;
                datenRightStripBn.Enabled = false;
            }
            else
            {
                // The starting period of MinValue is shown as an empty date.
                datenGueltigAbStripTxt.Text = Personenkonto.CurrentDaten.GueltigAb == DateTime.MinValue
                    ? string.Empty
                    : Personenkonto.CurrentDaten.GueltigAb.ToString("dd.MM.yyyy");

                // A period starting at MinValue cannot have its date edited.
                datenEditStripBn.Enabled = (this.editBaseControl.ReadOnly == false && Personenkonto.CurrentDaten.GueltigAb != DateTime.MinValue);
                // The last remaining period cannot be deleted.
                datenDelStripBn.Enabled = (this.editBaseControl.ReadOnly == false && Personenkonto.Daten.Count > 1);
                datenLeftStripBn.Enabled = (this.editBaseControl.ReadOnly == false && Personenkonto.CurrentDatenPrevious != null);
                datenRightStripBn.Enabled = (this.editBaseControl.ReadOnly == false && Personenkonto.CurrentDatenNext != null);
            }
        }

        /// <summary>
        /// Shows the period that is current for the account's Auswertungsdatum. Changed is saved
        /// before the rebind and the refill of the controls and restored afterwards, so showing a
        /// period does not mark it as edited.
        /// </summary>
        private void DisplayDaten()
        {
            // Refreshes the account fields without rebuilding their metadata.
            kontoBindingSource.ResetBindings(false);
            // Replaces the designer chaining with the current period object; without an account,
            // only the type is bound.
            this.zeitraumsdatenBindingSource.DataSource = _currentKonto != null ? _currentKonto.CurrentDaten : typeof(Personenkontodaten);
            zeitraumsdatenBindingSource.ResetBindings(false);
            // Read before the controls are refilled, since writing them back can set the flag.
            var hasChanged = _currentKonto.CurrentDaten.Changed;
            landComboBox.SelectedItem = null;
            if (_currentKonto.CurrentDaten.Person != null)
            {
                personTextBox.Text = _currentKonto.CurrentDaten.Person.GetFullName();
            }
            else
            {
                personTextBox.Text = string.Empty;
            }

            DisplayBankverbindungen();

            // Puts back the flag saved before the refill.
            _currentKonto.CurrentDaten.Changed = hasChanged;


            // The toolbar and the template buttons depend on the period just shown.
            this.CheckDisplayDatenToolStrip();
            this.CheckMahnvorlage();
        }


        /// <summary>
        /// The bank fields are not bound, so all five slots are cleared and then filled from the
        /// current period. The bank is chosen in that slot's list by BankId; if no entry has that
        /// Id, the combo box stays empty, but the account number and IBAN are still shown.
        /// </summary>
        private void DisplayBankverbindungen()
        {
            // An index of -1 clears the selection of each combo box.
            this.blz1ComboBox.SelectedIndex = -1;
            this.blz2ComboBox.SelectedIndex = -1;
            this.blz3ComboBox.SelectedIndex = -1;
            this.blz4ComboBox.SelectedIndex = -1;
            this.blz5ComboBox.SelectedIndex = -1;
            this.kto1TextBox.Text = string.Empty;
            this.kto2TextBox.Text = string.Empty;
            this.kto3TextBox.Text = string.Empty;
            this.kto4TextBox.Text = string.Empty;
            this.kto5TextBox.Text = string.Empty;
            this.iban1TextBox.Text = string.Empty;
            this.iban2TextBox.Text = string.Empty;
            this.iban3TextBox.Text = string.Empty;
            this.iban4TextBox.Text = string.Empty;
            this.iban5TextBox.Text = string.Empty;


            // A slot without a Bankverbindung keeps the cleared controls.
            if (_currentKonto.CurrentDaten.Bankverbindung1 != null)
            {
                if (_currentKonto.CurrentDaten.Bankverbindung1.BankId > 0)
                {
                    // Every matching entry is selected in turn, so if several shared an Id, the
                    // last one would remain.
                    foreach (var ss in _bank1List.Where(ss => ss.Id == _currentKonto.CurrentDaten.Bankverbindung1.BankId))
                    {
                        this.blz1ComboBox.SelectedItem = ss;
                    }
                }
                // Account number and IBAN are shown even when the bank itself was not found in the
                // list.
                this.kto1TextBox.Text = _currentKonto.CurrentDaten.Bankverbindung1.Kontonummer;
                this.iban1TextBox.Text = _currentKonto.CurrentDaten.Bankverbindung1.IBAN;
            }

            if (_currentKonto.CurrentDaten.Bankverbindung2 != null)
            {
                if (_currentKonto.CurrentDaten.Bankverbindung2.BankId > 0)
                {
                    foreach (var ss in _bank2List.Where(ss => ss.Id == _currentKonto.CurrentDaten.Bankverbindung2.BankId))
                    {
                        this.blz2ComboBox.SelectedItem = ss;
                    }
                }
                this.kto2TextBox.Text = _currentKonto.CurrentDaten.Bankverbindung2.Kontonummer;
                this.iban2TextBox.Text = _currentKonto.CurrentDaten.Bankverbindung2.IBAN;
            }

            if (_currentKonto.CurrentDaten.Bankverbindung3 != null)
            {
                if (_currentKonto.CurrentDaten.Bankverbindung3.BankId > 0)
                {
                    foreach (var ss in _bank3List.Where(ss => ss.Id == _currentKonto.CurrentDaten.Bankverbindung3.BankId))
                    {
                        this.blz3ComboBox.SelectedItem = ss;
                    }
                }
                this.kto3TextBox.Text = _currentKonto.CurrentDaten.Bankverbindung3.Kontonummer;
                this.iban3TextBox.Text = _currentKonto.CurrentDaten.Bankverbindung3.IBAN;
            }

            if (_currentKonto.CurrentDaten.Bankverbindung4 != null)
            {
                if (_currentKonto.CurrentDaten.Bankverbindung4.BankId > 0)
                {
                    foreach (var ss in _bank4List.Where(ss => ss.Id == _currentKonto.CurrentDaten.Bankverbindung4.BankId))
                    {
                        this.blz4ComboBox.SelectedItem = ss;
                    }
                }
                this.kto4TextBox.Text = _currentKonto.CurrentDaten.Bankverbindung4.Kontonummer;
                this.iban4TextBox.Text = _currentKonto.CurrentDaten.Bankverbindung4.IBAN;
            }

            if (_currentKonto.CurrentDaten.Bankverbindung5 != null)
            {
                if (_currentKonto.CurrentDaten.Bankverbindung5.BankId > 0)
                {
                    foreach (var ss in _bank5List.Where(ss => ss.Id == _currentKonto.CurrentDaten.Bankverbindung5.BankId))
                    {
                        this.blz5ComboBox.SelectedItem = ss;
                    }
                }
                this.kto5TextBox.Text = _currentKonto.CurrentDaten.Bankverbindung5.Kontonummer;
                this.iban5TextBox.Text = _currentKonto.CurrentDaten.Bankverbindung5.IBAN;
            }
        }



        /// <summary>
        /// Chooses a consolidation account from accounts of the opposite kind: a debtor picks among
        /// creditors, anything else among debtors. The current one is preselected through the ref
        /// list.
        /// </summary>
        private void konsoKontoBn_Click(object sender, EventArgs e)
        {
            if (Personenkonto == null || Personenkonto.CurrentDaten == null)
            {
                return;
            }

            var vorhandeneKonten = new List<Personenkonto>();

            // A KonsoKonto that is not a Personenkonto is not preselected.
            var konto = _currentKonto.CurrentDaten.KonsoKonto as Personenkonto;
            if (konto != null)
            {
                vorhandeneKonten.Add(konto);
            }
            // The list is passed by ref; after OK it holds the new choice.
            if (Selector.ShowDialogPersonenkonten(this, _laufwerk, _mandantId, false, true, _currentKonto.Kontenart == Kontenarten.Debitor ? KontenTypen.Kreditor : KontenTypen.Debitor, ref vorhandeneKonten))
            {
                // An emptied list clears the consolidation account.
                _currentKonto.CurrentDaten.KonsoKonto = vorhandeneKonten.Count > 0 ? vorhandeneKonten[0] : null;
            }
        }

        /// <summary>
        /// Chooses a collective Sachkonto; the dialog is limited to the account function that
        /// matches the account type.
        /// </summary>
        private void sammelKontoBn_Click(object sender, EventArgs e)
        {
            if (Personenkonto == null || Personenkonto.CurrentDaten == null)
            {
                return;
            }

            Konto sammelKonto = Personenkonto.CurrentDaten.SammelKonto;

            // Creditors are offered creditor collective accounts, and every other type is offered
            // debtor collective accounts.
            if (SelectKonto(ref sammelKonto, Personenkonto.Typ == KontenTypen.Kreditor ? Kontenfunktionen.Kreditoren_Sammelkonto : Kontenfunktionen.Debitoren_Sammelkonto))
            {
                // SelectKonto only returns accounts from SelectedSachkonten, so the cast to
                // Sachkonto matches what it delivers.
                Personenkonto.CurrentDaten.SammelKonto = (Sachkonto)sammelKonto;
            }
        }

        /// <summary>
        /// Returns true only when the choice actually changed, and then updates the ref value.
        /// Cancel gives false; no old account and no new one gives false; the same Id as before
        /// gives false. Example: current Id 40, user picks 40 gives false; picks 41 gives true;
        /// clears the choice gives true with null.
        /// </summary>
        private bool SelectKonto(ref Konto selectedKonto, Kontenfunktionen? funktion)
        {
            // The dialog is opened for this account's client and archive, with the current
            // account's Id preselected when there is one.
            using (var sachkontenAuswahl = new SachkontenAuswahlEx(_laufwerk, Personenkonto.MandantId, Personenkonto.ArchivKz, null, false, true, 0, selectedKonto != null ? new[] { selectedKonto.Id } : Array.Empty<long>(), null))
            {
                if (funktion != null)
                {
                    sachkontenAuswahl.Filter.OnlyIncludeFunktionen.Add((Kontenfunktionen)funktion);
                }

                if (sachkontenAuswahl.ShowDialog(this) != DialogResult.OK)
                {
                    return false;
                }

                // Nothing was chosen before and nothing is chosen now, so nothing changed.
                if (selectedKonto == null && sachkontenAuswahl.SelectedSachkonten.Count == 0)
                {
                    return false;
                }
                else if (selectedKonto != null && sachkontenAuswahl.SelectedSachkonten.Count > 0 &&
                         selectedKonto.Id == sachkontenAuswahl.SelectedSachkonten[0].Id)
                {
                    // The same account was picked again, so nothing changed.
                    return false;
                }

                // An empty choice clears the account.
                selectedKonto = (sachkontenAuswahl.SelectedSachkonten.Count > 0)
                    ? sachkontenAuswahl.SelectedSachkonten[0]
                    : null;
                return true;
            }
        }


        /// <summary>
        /// Loads the cost centres on first use and passes them to the shared selector, which
        /// receives the current Solmerex by ref and returns the choice.
        /// </summary>
        private void kostenstelleBn_Click(object sender, EventArgs e)
        {
            // Must run before the selector call, since the dialog is fed from the cache.
            LoadKostenstelle();

            var solmerex = _currentKonto.CurrentDaten.Solmerex;
            // The same selector as in kostentraegerBn_Click; only the list and the boolean
            // argument differ.
            if (Selector.ShowDialogKostenstelleKostentraeger(this, _laufwerk, _kostenstellenById.Values, false, ref solmerex))
            {
                _currentKonto.CurrentDaten.Solmerex = solmerex;
            }
        }

        /// <summary>
        /// Loads the cost objects on first use and lets the shared selector change the period's
        /// Ktr.
        /// </summary>
        private void kostentraegerBn_Click(object sender, EventArgs e)
        {
            LoadKostentraeger();

            var ktr = _currentKonto.CurrentDaten.Ktr;
            if (Selector.ShowDialogKostenstelleKostentraeger(this, _laufwerk, _kostentraegerById.Values, true, ref ktr))
            {
                _currentKonto.CurrentDaten.Ktr = ktr;
            }
        }

        /// <summary>
        /// Loads once per form. Because emptiness means "not loaded", a client with no cost centres
        /// queries again on every click. The Ids must be distinct, since SortedDictionary.Add
        /// throws on a repeated key.
        /// </summary>
        private void LoadKostenstelle()
        {
            // The cache is already filled.
            if (_kostenstellenById.Count > 0)
            {
                return;
            }
            using (var manager = new KostenstelleManager(_laufwerk))
            {
                var kostenstellen = manager.LoadKostenstellenMandant(_mandantId);
                // Clearing before filling keeps the cache free of stale entries.
                _kostenstellenById.Clear();
                foreach (var value in kostenstellen.Values)
                {
                    _kostenstellenById.Add(value.Id, value);
                }
            }
        }

        /// <summary>
        /// Same one-time loading as LoadKostenstelle, using LoadKostentraegerMandant.
        /// </summary>
        private void LoadKostentraeger()
        {
            if (_kostentraegerById.Count > 0)
            {
                return;
            }
            using (var manager = new KostenstelleManager(_laufwerk))
            {
                var kostenstellen = manager.LoadKostentraegerMandant(_mandantId);
                _kostentraegerById.Clear();
                foreach (var value in kostenstellen.Values)
                {
                    _kostentraegerById.Add(value.Id, value);
                }
            }
        }

        /// <summary>
        /// Edits the person already linked to the current period; with no person, nothing happens.
        /// The editor may return another instance, which is stored.
        /// </summary>
        private void personButton_Click(object sender, EventArgs e)
        {
            if (_currentKonto == null || _currentKonto.CurrentDaten == null)
            {
                return;
            }
            var person = _currentKonto.CurrentDaten.Person;
            // A period without a person cannot start the editor.
            if (person == null)
            {
                return;
            }
            // personTextBox is not bound, so the changed name appears the next time DisplayDaten
            // runs.
            if (Editor.ShowDialogPersonkontoPerson(this, _laufwerk, ref person))
            {
                _currentKonto.CurrentDaten.Person = person;
            }
        }

        /// <summary>
        /// Moves to the next period: the current period must pass CheckCurrentDaten first, and then
        /// Auswertungsdatum is set to the next period's start, which makes that period current.
        /// </summary>
        private void datenRightStripBn_Click(object sender, EventArgs e)
        {
            if (_currentKonto == null || _currentKonto.CurrentDatenNext == null)
            {
                return;
            }

            // Leaving an incomplete period is refused, and the user is told why.
            if (!CheckCurrentDaten()) return;

            // Setting the evaluation date is what switches CurrentDaten.
            _currentKonto.Auswertungsdatum = _currentKonto.CurrentDatenNext.GueltigAb;
            DisplayDaten();
        }

        /// <summary>
        /// Mirror of datenRightStripBn_Click for the earlier period.
        /// </summary>
        private void datenLeftStripBn_Click(object sender, EventArgs e)
        {
            if (_currentKonto == null || _currentKonto.CurrentDatenPrevious == null)
            {
                return;
            }

            if (!CheckCurrentDaten()) return;

            _currentKonto.Auswertungsdatum = _currentKonto.CurrentDatenPrevious.GueltigAb;
            DisplayDaten();
        }

        /// <summary>
        /// Removes the shown period after confirmation and then shows whichever period the account
        /// reports as current.
        /// </summary>
        private void datenDelStripBn_Click(object sender, EventArgs e)
        {
            if (_currentKonto == null || _currentKonto.CurrentDaten == null)
            {
                return;
            }
            // The confirmation has no owner window, unlike the prompts in OnFormClosing.
            if (MessageBox.Show(@"Möchten Sie diese Zeitraumsdaten wirklich entfernen?", @"Zeitraumsdaten entfernen?",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }

            // When the account refuses the removal, the display is left as it was.
            if (!_currentKonto.RemoveDaten(_currentKonto.CurrentDaten))
            {
                return;
            }

            // Re-anchors the evaluation date on the period that is now current.
            _currentKonto.Auswertungsdatum = _currentKonto.CurrentDaten.GueltigAb;
            DisplayDaten();
        }

        /// <summary>
        /// Changes the start date of the current period. More than one period is required, and
        /// InsertForm checks the new date against the other periods.
        /// </summary>
        private void datenEditStripBn_Click(object sender, EventArgs e)
        {
            // A single period is not redated.
            if (_currentKonto == null || _currentKonto.CurrentDaten == null || _currentKonto.Daten.Count <= 1)
            {
                return;
            }

            var gueltigAb = _currentKonto.CurrentDaten.GueltigAb;
            // Passing the current period lets its own unchanged date pass the duplicate check.
            if (!InsertForm.ShowDialogGueltigAb(null, _currentKonto, _currentKonto.CurrentDaten, ref gueltigAb))
            {
                return;
            }

            // The evaluation date follows the new start, so the same period stays current.
            _currentKonto.CurrentDaten.GueltigAb = gueltigAb;
            _currentKonto.Auswertungsdatum = gueltigAb;
            DisplayDaten();
        }

        /// <summary>
        /// Adds a period: the current one must be complete, then a unique start date is asked for
        /// and the new period becomes current.
        /// </summary>
        private void datenNewStripBn_Click(object sender, EventArgs e)
        {
            if (_currentKonto == null)
            {
                return;
            }

            // An incomplete current period blocks the new one.
            if (!CheckCurrentDaten()) return;

            // MinValue makes InsertForm start with an empty text box.
            var gueltigAb = DateTime.MinValue;
            if (!InsertForm.ShowDialogGueltigAb(null, _currentKonto, null, ref gueltigAb))
            {
                return;
            }

            // The new period is made current by the evaluation date on the next line.
            _currentKonto.AddDaten(gueltigAb);
            _currentKonto.Auswertungsdatum = gueltigAb;
            DisplayDaten();
        }

        /// <summary>
        /// Chooses the group account (Konzern) from accounts of the opposite kind, the same way
        /// konsoKontoBn_Click chooses the consolidation account.
        /// </summary>
        private void selKonzernButton_Click(object sender, EventArgs e)
        {
            List<Vallalia.Rechnungswesen.Personenkonto> konzerne = new List<Personenkonto>();
            if (_currentKonto.CurrentDaten.Konzern != null)
            {
                konzerne.Add(_currentKonto.CurrentDaten.Konzern);
            }

            // An emptied list clears Konzern.
            if (Selector.ShowDialogPersonenkonten(this, _laufwerk, _mandantId, false, true, _currentKonto.Kontenart == Kontenarten.Debitor ? KontenTypen.Kreditor : KontenTypen.Debitor, ref konzerne))
            {
                _currentKonto.CurrentDaten.Konzern = (konzerne.Count > 0 ? konzerne[0] : null);
            }
        }

        /// <summary>
        /// Validates only the current period. On failure it shows the period tab and a message and
        /// returns false, which stops navigation and new-period creation.
        /// </summary>
        private bool CheckCurrentDaten()
        {
            // Only period errors are cleared, so account-level marks from a previous save attempt
            // stay visible.
            ClearErrors(true);

            if (_currentKonto == null)
            {
                return true;
            }
            if (ValidSachkontodaten())
            {
                return true;
            }
            // Brings the period tab to the front, where the error marks are shown.
            tabControl.SelectedTab = zeitraumTabPage;
            MessageBox.Show(@"Bitte füllen Sie vorher noch die fehlenden Angaben aus.", @"Fehlende Angaben",
                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            return false;
        }

        /// <summary>
        /// Saves and, on success, closes the dialog.
        /// </summary>
        private void saveButton_Click(object sender, EventArgs e)
        {

            if (Save())
            {
                // Setting DialogResult on a modal form closes it, and OnFormClosing then skips its
                // prompt because the result is OK.
                DialogResult = DialogResult.OK;
            }
        }


        #endregion

        /// <summary>
        /// Focus leaves the country box and comes back, so the box runs its leave and validation
        /// steps right after a choice.
        /// </summary>
        private void landComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            this.konsoKontoTxt.Focus();
            this.landComboBox.Focus();
        }

        /// <summary>
        /// Builds the bank choices once per form and gives each of the five combo boxes its own
        /// list copy.
        /// </summary>
        private void LoadBanken(ManagerPool pool)
        {
            // Loads banks valid as of now, keyed by Id, with no Id filter.
            List<BankDisplay> display = new List<BankDisplay>(pool.GetManager<BankManager>().LoadList<BankDisplay>(new long[] { }, DateTime.Now, null).Values);
            // The blank entry is inserted before deleted banks are removed and the list is sorted;
            // SelBank finds it again through Id 0.
            display.Insert(0, new BankDisplay());
            // Banks marked as deleted are not offered, so a period that still points to one shows
            // an empty bank box.
            display.RemoveAll(b => b.Geloescht);
            // Sorted by bank code, so an entry with BLZ 0 comes before every positive code.
            display.Sort((x, y) => x.BLZ.CompareTo(y.BLZ));
            // Each slot gets its own list with the same entries.
            _bank1List = new List<BankDisplay>();
            _bank1List.AddRange(display);
            _bank2List = new List<BankDisplay>();
            _bank2List.AddRange(display);
            _bank3List = new List<BankDisplay>();
            _bank3List.AddRange(display);
            _bank4List = new List<BankDisplay>();
            _bank4List.AddRange(display);
            _bank5List = new List<BankDisplay>();
            _bank5List.AddRange(display);
            // Assigning DataSource fills each combo box from its own list.
            this.blz1ComboBox.DataSource = _bank1List;
            this.blz2ComboBox.DataSource = _bank2List;
            this.blz3ComboBox.DataSource = _bank3List;
            this.blz4ComboBox.DataSource = _bank4List;
            this.blz5ComboBox.DataSource = _bank5List;
        }

        /// <summary>
        /// Writes a slot back only when a real bank is chosen or an IBAN is typed. Because
        /// &amp;&amp; binds tighter than ||, either condition is enough. Slots meeting neither keep
        /// the Bankverbindung they already had. Example: slot 2 with the blank bank and no IBAN but
        /// a typed account number is not written.
        /// </summary>
        private void CheckBankverbindungenControls()
        {
            var blz1 = this.blz1ComboBox.SelectedItem as BankDisplay;
            var blz2 = this.blz2ComboBox.SelectedItem as BankDisplay;
            var blz3 = this.blz3ComboBox.SelectedItem as BankDisplay;
            var blz4 = this.blz4ComboBox.SelectedItem as BankDisplay;
            var blz5 = this.blz5ComboBox.SelectedItem as BankDisplay;

            // The selected item is null or the blank entry when no bank was chosen.
            if (blz1 != null && blz1.Id > 0 || !string.IsNullOrEmpty(this.iban1TextBox.Text))
            {
                CheckBankverbindung(1, blz1, this.kto1TextBox.Text, this.iban1TextBox.Text);
            }
            if (blz2 != null && blz2.Id > 0 || !string.IsNullOrEmpty(this.iban2TextBox.Text))
            {
                CheckBankverbindung(2, blz2, this.kto2TextBox.Text, this.iban2TextBox.Text);
            }
            if (blz3 != null && blz3.Id > 0 || !string.IsNullOrEmpty(this.iban3TextBox.Text))
            {
                CheckBankverbindung(3, blz3, this.kto3TextBox.Text, this.iban3TextBox.Text);
            }
            if (blz4 != null && blz4.Id > 0 || !string.IsNullOrEmpty(this.iban4TextBox.Text))
            {
                CheckBankverbindung(4, blz4, this.kto4TextBox.Text, this.iban4TextBox.Text);
            }
            if (blz5 != null && blz5.Id > 0 || !string.IsNullOrEmpty(this.iban5TextBox.Text))
            {
                CheckBankverbindung(5, blz5, this.kto5TextBox.Text, this.iban5TextBox.Text);
            }
        }

        /// <summary>
        /// Gets the slot's existing Bankverbindung, or a new one, overwrites bank, account number
        /// and IBAN, and assigns it back to the same slot.
        /// </summary>
        private void CheckBankverbindung(int bvnummer, BankDisplay bd, string ktoNr, string iban)
        {
            Bankverbindung bv = null;
            switch (bvnummer)
            {
                case 1:
                    bv = _currentKonto.CurrentDaten.Bankverbindung1;
                    break;
                case 2:
                    bv = _currentKonto.CurrentDaten.Bankverbindung2;
                    break;
                case 3:
                    bv = _currentKonto.CurrentDaten.Bankverbindung3;
                    break;
                case 4:
                    bv = _currentKonto.CurrentDaten.Bankverbindung4;
                    break;
                case 5:
                    bv = _currentKonto.CurrentDaten.Bankverbindung5;
                    break;
            }
            // An empty slot gets a new connection object.
            if (bv == null)
            {
                bv = new Bankverbindung();
            }
            bv.Bank = bd;
            bv.Kontonummer = ktoNr;
            bv.IBAN = iban;

            // Assigning back also stores new objects, which were not yet attached to the period.
            switch (bvnummer)
            {
                case 1:
                    _currentKonto.CurrentDaten.Bankverbindung1 = bv;
                    break;
                case 2:
                    _currentKonto.CurrentDaten.Bankverbindung2 = bv;
                    break;
                case 3:
                    _currentKonto.CurrentDaten.Bankverbindung3 = bv;
                    break;
                case 4:
                    _currentKonto.CurrentDaten.Bankverbindung4 = bv;
                    break;
                case 5:
                    _currentKonto.CurrentDaten.Bankverbindung5 = bv;
                    break;
            }
        }

        /// <summary>
        /// Clears text typed into a bank box that does not match a list entry, so free text never
        /// stands in for a bank.
        /// </summary>
        private void ValidatingBlz(ComboBox blzComboBox)
        {
            // Only a real list entry counts as a selection.
            if (blzComboBox.SelectedItem == null || !(blzComboBox.SelectedItem is BankDisplay))
            {
                blzComboBox.Text = string.Empty;
            }
        }

        /// <summary>
        /// The five Validating handlers differ only in the combo box they pass.
        /// </summary>
        private void blz1ComboBox_Validating(object sender, CancelEventArgs e)
        {
            ValidatingBlz(blz1ComboBox);
        }

        private void blz2ComboBox_Validating(object sender, CancelEventArgs e)
        {
            ValidatingBlz(blz2ComboBox);
        }

        private void blz3ComboBox_Validating(object sender, CancelEventArgs e)
        {
            ValidatingBlz(blz3ComboBox);
        }

        private void blz4ComboBox_Validating(object sender, CancelEventArgs e)
        {
            ValidatingBlz(blz4ComboBox);
        }

        private void blz5ComboBox_Validating(object sender, CancelEventArgs e)
        {
            ValidatingBlz(blz5ComboBox);
        }

        /// <summary>
        /// Opens the public-institution selector for banks, starting from the current selection,
        /// and selects the matching entry in this slot's list.
        /// </summary>
        private void SelBank(ComboBox blzComboBox, List<BankDisplay> bankList)
        {
            BankDisplay bd = blzComboBox.SelectedItem as BankDisplay;

            // The dialog works on OeffEinrichtung, so the current bank is passed in as the base
            // type. Without a selection, null is passed in.
            OeffEinrichtung tmp = bd;
            if (!Selector.ShowDialogOeffEinrichtungen(this, _laufwerk, OeffEinrichtungExtendedTypes.Bank, ref tmp))
            {
                return;
            }

            // Matching is by Id. A cleared choice selects the blank entry with Id 0. A bank that
            // is not in the list, such as a deleted one, gives null from Find and clears the
            // selection.
            blzComboBox.SelectedItem = tmp == null
                ? bankList.Find(_bd => _bd.Id == 0)
                : bankList.Find(_bd => _bd.Id == tmp.Id);
        }

        /// <summary>
        /// The five button handlers pair each combo box with its own list.
        /// </summary>
        private void bankSel1Button_Click(object sender, EventArgs e)
        {
            SelBank(this.blz1ComboBox, _bank1List);
        }

        private void bankSel2Button_Click(object sender, EventArgs e)
        {
            SelBank(this.blz2ComboBox, _bank2List);
        }

        private void bankSel3Button_Click(object sender, EventArgs e)
        {
            SelBank(this.blz3ComboBox, _bank3List);
        }

        private void bankSel4Button_Click(object sender, EventArgs e)
        {
            SelBank(this.blz4ComboBox, _bank4List);
        }

        private void bankSel5Button_Click(object sender, EventArgs e)
        {
            SelBank(this.blz5ComboBox, _bank5List);
        }

        /// <summary>
        /// Fills the IBAN from bank and account number when the account number field is validated.
        /// It only acts when a real bank is chosen, the IBAN is still empty, an account number is
        /// present and the BLZ is positive, so a typed IBAN is never overwritten.
        /// </summary>
        private void CheckIBAN(ComboBox blzComboBox, TextBox ktoTextBox, TextBox ibanTextBox)
        {
            BankDisplay bd = blzComboBox.SelectedItem as BankDisplay;
            // The blank entry (Id 0) or no selection means no bank to compute from.
            if (bd == null || bd.Id == 0)
            {
                return;
            }
            // Nothing to fill, or nothing to compute from.
            if (!string.IsNullOrEmpty(ibanTextBox.Text) || string.IsNullOrEmpty(ktoTextBox.Text) || bd.BLZ <= 0)
            {
                return;
            }
            try
            {
                var s = string.Empty;
                // Characters five and six of a BIC are its country code, e.g. "DE" from
                // "ABCDDEFFXXX"; shorter BICs pass an empty string.
                if (bd.BIC.Length > 7)
                {
                    s = bd.BIC.Substring(4, 2);
                }
                // Builds the IBAN from bank code, the bank's IbanRegel, account number and country
                // code.
                ibanTextBox.Text = IBANValidator.CalculateIBAN(bd.BLZ.ToString(), bd.IbanRegel, ktoTextBox.Text, s);
            }
            catch (Exception ex)
            {
                // Errors, including a missing BIC, are only traced; the IBAN field stays empty and
                // the user is not told.
                Trace.TraceError("Fehler beim Kalkulieren der IBAN: {0}", ex.Message);
            }
        }

        /// <summary>
        /// The five Validating handlers pass the bank box, account box and IBAN box of one slot.
        /// </summary>
        private void kto1TextBox_Validating(object sender, CancelEventArgs e)
        {
            CheckIBAN(this.blz1ComboBox, this.kto1TextBox, this.iban1TextBox);
        }

        private void kto2TextBox_Validating(object sender, CancelEventArgs e)
        {
            CheckIBAN(this.blz2ComboBox, this.kto2TextBox, this.iban2TextBox);
        }

        private void kto3TextBox_Validating(object sender, CancelEventArgs e)
        {
            CheckIBAN(this.blz3ComboBox, this.kto3TextBox, this.iban3TextBox);
        }

        private void kto4TextBox_Validating(object sender, CancelEventArgs e)
        {
            CheckIBAN(this.blz4ComboBox, this.kto4TextBox, this.iban4TextBox);
        }

        private void kto5TextBox_Validating(object sender, CancelEventArgs e)
        {
            CheckIBAN(this.blz5ComboBox, this.kto5TextBox, this.iban5TextBox);
        }

        #region Mahnvorlage

        /// <summary>
        /// Opens the current period's template if it exists and is not marked deleted; otherwise
        /// lets the user add one.
        /// </summary>
        private void mVorlageAddButton_Click(object sender, EventArgs e)
        {
            var vorlage = _currentKonto.CurrentDaten.MahnbriefVorlage;
            // A template marked as deleted counts as missing.
            if (vorlage != null && !vorlage.Geloescht)
            {
                DokumentManager.OpenDokument(_laufwerk, false, _currentKonto.CurrentDaten.MahnbriefVorlageId, 0);
            }
            else
            {
                AddMahnvorlage();
            }
        }

        /// <summary>
        /// Enables the remove button and shows the normal attachment icon only when a template
        /// exists that is not marked deleted; otherwise the red icon is shown.
        /// </summary>
        private void CheckMahnvorlage()
        {
            var daten = _currentKonto.CurrentDaten;
            // With no current period the same missing state is shown.
            if (daten == null || daten.MahnbriefVorlage == null || daten.MahnbriefVorlage.Geloescht)
            {
                this.vollmachtsdatenbankRemoveBn.Enabled = false;
                this.mVorlageAddButton.Image = Resources.AttachmentHSRed;
                return;
            }
            this.vollmachtsdatenbankRemoveBn.Enabled = true;
            this.mVorlageAddButton.Image = Resources.AttachmentHS;
        }

        /// <summary>
        /// Asks for a file and stores it as a document, with origin Mahnvorlage, for the period's
        /// person and the client, inside a transaction. The document then becomes the period's
        /// template. The icons are refreshed whether or not a file was chosen.
        /// </summary>
        private void AddMahnvorlage()
        {
            if (this.openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                using (var pool = new ManagerPool(_laufwerk))
                using (DbTransaction transaction = pool.StartTransaction())
                {
                    pool.StartTransaction();
                    // Document creation and the commit use the same pool, so a failure before the
                    // commit leaves the transaction uncommitted when the using block ends.
                    var dokument = pool.GetManager<DokumentManager>().CreateDokument(this.openFileDialog.FileName, this.openFileDialog.SafeFileName,
                        DateTime.Now, DokumentHerkunft.Mahnvorlage, _currentKonto.CurrentDaten.PersonId, _mandantId, 0, "Mahnvorlage", false, null, null);
                    _currentKonto.CurrentDaten.MahnbriefVorlage = dokument;
                    // The null-conditional call tolerates a pool that returned no transaction.
                    transaction?.Commit();
                }
            }
            // Runs on every path, so the buttons always match the period's template state.
            CheckMahnvorlage();
        }

        /// <summary>
        /// Removes the template document after confirmation; the period keeps its reference, and
        /// CheckMahnvorlage then reads the template's own state to set the buttons.
        /// </summary>
        private void vollmachtsdatenbankRemoveBn_Click(object sender, EventArgs e)
        {
            var daten = _currentKonto.CurrentDaten;
            if (daten != null && daten.MahnbriefVorlage != null && !daten.MahnbriefVorlage.Geloescht &&
                MessageBox.Show(this, "Das Vollmachtsdatenbank-Dokument wirklich löschen?", "Vollmachtsdatenbank-Dokument löschen",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                using (var manager = new DokumentManager(_laufwerk))
                {
                    // Removal goes through a separate DokumentManager for the central drive.
                    manager.RemoveExisting(daten.MahnbriefVorlage);
                }
            }
            // Refreshes the buttons whether or not anything was removed.
            CheckMahnvorlage();
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds all controls, layout and event wiring. It types kontoBindingSource to
        /// Personenkonto and chains zeitraumsdatenBindingSource through CurrentDaten. It also wires
        /// the Validating handlers of the bank and account-number boxes. cancelButton carries
        /// DialogResult.Cancel and serves as the form's CancelButton, so Esc closes through
        /// OnFormClosing's prompt.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.mVorlageAddButton = new System.Windows.Forms.Button();
            this.vollmachtsdatenbankRemoveBn = new System.Windows.Forms.Button();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.kontoBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.zeitraumsdatenBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.saveButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.editBaseControl = new DrariRia.Controls.Edit.EditBaseControl();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.allgemeinTabPage = new System.Windows.Forms.TabPage();
            this.kundennummerTxt = new System.Windows.Forms.TextBox();
            this.kundennummerLb = new System.Windows.Forms.Label();
            this.iDNummerTxt = new System.Windows.Forms.TextBox();
            this.iDNummerLb = new System.Windows.Forms.Label();
            this.nummerTxt = new System.Windows.Forms.TextBox();
            this.nummerLb = new System.Windows.Forms.Label();
            this.anzeigeOPOSLb = new System.Windows.Forms.Label();
            this.endeKontoTxt = new System.Windows.Forms.TextBox();
            this.endeKontoLb = new System.Windows.Forms.Label();
            this.konteninfoTxt = new System.Windows.Forms.TextBox();
            this.buchungssperreLb = new System.Windows.Forms.Label();
            this.anzeigeOPOSChk = new System.Windows.Forms.CheckBox();
            this.buchungssperreChk = new System.Windows.Forms.CheckBox();
            this.beginnKontoTxt = new System.Windows.Forms.TextBox();
            this.konteninfoLb = new System.Windows.Forms.Label();
            this.beginnKontoLb = new System.Windows.Forms.Label();
            this.zeitraumTabPage = new System.Windows.Forms.TabPage();
            this.zdtabControl = new System.Windows.Forms.TabControl();
            this.zdAllgemeinTabPage = new System.Windows.Forms.TabPage();
            this.selektionTxt = new System.Windows.Forms.TextBox();
            this.selektionLb = new System.Windows.Forms.Label();
            this.landComboBox = new System.Windows.Forms.ComboBox();
            this.personTextBox = new System.Windows.Forms.TextBox();
            this.bezeichnungFibuTxt = new System.Windows.Forms.TextBox();
            this.sammelKontoBn = new System.Windows.Forms.Button();
            this.sammelKontoTxt = new System.Windows.Forms.TextBox();
            this.selKonzernButton = new System.Windows.Forms.Button();
            this.kostentraegerBn = new System.Windows.Forms.Button();
            this.sammelKontoLb = new System.Windows.Forms.Label();
            this.landLabel = new System.Windows.Forms.Label();
            this.personLabel = new System.Windows.Forms.Label();
            this.kostenstelleTxt = new System.Windows.Forms.TextBox();
            this.bezeichnungFibuLb = new System.Windows.Forms.Label();
            this.kostenstelleLb = new System.Windows.Forms.Label();
            this.konzernTextBox = new System.Windows.Forms.TextBox();
            this.kostentraegerTxt = new System.Windows.Forms.TextBox();
            this.konzernLabel = new System.Windows.Forms.Label();
            this.konsoKontoLb = new System.Windows.Forms.Label();
            this.kostentraegerLb = new System.Windows.Forms.Label();
            this.kostenstelleBn = new System.Windows.Forms.Button();
            this.konsoKontoTxt = new System.Windows.Forms.TextBox();
            this.personButton = new System.Windows.Forms.Button();
            this.konsoKontoBn = new System.Windows.Forms.Button();
            this.zdBankverbindungenTabPage = new System.Windows.Forms.TabPage();
            this.bank5GroupBox = new System.Windows.Forms.GroupBox();
            this.blz5ComboBox = new System.Windows.Forms.ComboBox();
            this.bankSel5Button = new System.Windows.Forms.Button();
            this.iban5TextBox = new System.Windows.Forms.TextBox();
            this.kto5TextBox = new System.Windows.Forms.TextBox();
            this.iban5Label = new System.Windows.Forms.Label();
            this.kto5Label = new System.Windows.Forms.Label();
            this.bank5Label = new System.Windows.Forms.Label();
            this.bank4GroupBox = new System.Windows.Forms.GroupBox();
            this.blz4ComboBox = new System.Windows.Forms.ComboBox();
            this.bankSel4Button = new System.Windows.Forms.Button();
            this.iban4TextBox = new System.Windows.Forms.TextBox();
            this.kto4TextBox = new System.Windows.Forms.TextBox();
            this.iban4Label = new System.Windows.Forms.Label();
            this.kto4Label = new System.Windows.Forms.Label();
            this.bank4Label = new System.Windows.Forms.Label();
            this.bank3GroupBox = new System.Windows.Forms.GroupBox();
            this.blz3ComboBox = new System.Windows.Forms.ComboBox();
            this.bankSel3Button = new System.Windows.Forms.Button();
            this.iban3TextBox = new System.Windows.Forms.TextBox();
            this.kto3TextBox = new System.Windows.Forms.TextBox();
            this.iban3Label = new System.Windows.Forms.Label();
            this.kto3Label = new System.Windows.Forms.Label();
            this.bank3Label = new System.Windows.Forms.Label();
            this.bank2GroupBox = new System.Windows.Forms.GroupBox();
            this.blz2ComboBox = new System.Windows.Forms.ComboBox();
            this.bankSel2Button = new System.Windows.Forms.Button();
            this.iban2TextBox = new System.Windows.Forms.TextBox();
            this.kto2TextBox = new System.Windows.Forms.TextBox();
            this.iban2Label = new System.Windows.Forms.Label();
            this.kto2Label = new System.Windows.Forms.Label();
            this.bank2Label = new System.Windows.Forms.Label();
            this.bank1GroupBox = new System.Windows.Forms.GroupBox();
            this.blz1ComboBox = new System.Windows.Forms.ComboBox();
            this.bankSel1Button = new System.Windows.Forms.Button();
            this.iban1TextBox = new System.Windows.Forms.TextBox();
            this.kto1TextBox = new System.Windows.Forms.TextBox();
            this.iban1Label = new System.Windows.Forms.Label();
            this.kto1Label = new System.Windows.Forms.Label();
            this.bank1Label = new System.Windows.Forms.Label();
            this.zdSkontotabPage = new System.Windows.Forms.TabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.nettotageLb = new System.Windows.Forms.Label();
            this.nettotageTxt = new System.Windows.Forms.TextBox();
            this.zhlgKreditorenPanel = new System.Windows.Forms.Panel();
            this.zahlungssperreChk = new System.Windows.Forms.CheckBox();
            this.kreditorSkontosperreBetraglabel = new System.Windows.Forms.Label();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.skontoAllgemeinPanel = new System.Windows.Forms.Panel();
            this.tage1TextBox = new System.Windows.Forms.TextBox();
            this.tage5TextBox = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.tage4TextBox = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.tage3TextBox = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.tage2TextBox = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.skonto5TextBox = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.skonto4TextBox = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.skonto3TextBox = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.skonto2TextBox = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.skonto1TextBox = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.mahnbriefTabPage = new System.Windows.Forms.TabPage();
            this.mhngOhneGebuehrChk = new System.Windows.Forms.CheckBox();
            this.mhngOhneZinsenChk = new System.Windows.Forms.CheckBox();
            this.mFremdwaehrungCheckBox = new System.Windows.Forms.CheckBox();
            this.mMahnsperreCheckBox = new System.Windows.Forms.CheckBox();
            this.mVorlageLabel = new System.Windows.Forms.Label();
            this.datenToolStrip = new Vallalia.Common.Controls.ToolStripEx();
            this.datenGueltigAbStripTxt = new System.Windows.Forms.ToolStripTextBox();
            this.datenNewStripBn = new System.Windows.Forms.ToolStripButton();
            this.datenEditStripBn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.datenDelStripBn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.datenLeftStripBn = new System.Windows.Forms.ToolStripButton();
            this.datenRightStripBn = new System.Windows.Forms.ToolStripButton();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kontoBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.zeitraumsdatenBindingSource)).BeginInit();
            this.buttonPanel.SuspendLayout();
            this.editBaseControl.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.allgemeinTabPage.SuspendLayout();
            this.zeitraumTabPage.SuspendLayout();
            this.zdtabControl.SuspendLayout();
            this.zdAllgemeinTabPage.SuspendLayout();
            this.zdBankverbindungenTabPage.SuspendLayout();
            this.bank5GroupBox.SuspendLayout();
            this.bank4GroupBox.SuspendLayout();
            this.bank3GroupBox.SuspendLayout();
            this.bank2GroupBox.SuspendLayout();
            this.bank1GroupBox.SuspendLayout();
            this.zdSkontotabPage.SuspendLayout();
            this.panel1.SuspendLayout();
            this.zhlgKreditorenPanel.SuspendLayout();
            this.skontoAllgemeinPanel.SuspendLayout();
            this.mahnbriefTabPage.SuspendLayout();
            this.datenToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // toolTip
            // 
            this.toolTip.AutomaticDelay = 200;
            this.toolTip.AutoPopDelay = 7000;
            this.toolTip.InitialDelay = 200;
            this.toolTip.ReshowDelay = 40;
            // 
            // mVorlageAddButton
            // 
            this.mVorlageAddButton.FlatAppearance.BorderSize = 0;
            this.mVorlageAddButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.mVorlageAddButton.Image = Resources.AttachmentHS;
            this.mVorlageAddButton.Location = new System.Drawing.Point(55, 6);
            this.mVorlageAddButton.Name = "mVorlageAddButton";
            this.mVorlageAddButton.Size = new System.Drawing.Size(18, 18);
            this.mVorlageAddButton.TabIndex = 3;
            this.toolTip.SetToolTip(this.mVorlageAddButton, "Mahnvorlage \r\nhinzufügen oder ansehen");
            this.mVorlageAddButton.UseVisualStyleBackColor = true;
            this.mVorlageAddButton.Visible = false;
            this.mVorlageAddButton.Click += new System.EventHandler(this.mVorlageAddButton_Click);
            // 
            // vollmachtsdatenbankRemoveBn
            // 
            this.vollmachtsdatenbankRemoveBn.FlatAppearance.BorderSize = 0;
            this.vollmachtsdatenbankRemoveBn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.vollmachtsdatenbankRemoveBn.Image = Resources.Delete;
            this.vollmachtsdatenbankRemoveBn.Location = new System.Drawing.Point(79, 6);
            this.vollmachtsdatenbankRemoveBn.Name = "vollmachtsdatenbankRemoveBn";
            this.vollmachtsdatenbankRemoveBn.Size = new System.Drawing.Size(18, 18);
            this.vollmachtsdatenbankRemoveBn.TabIndex = 4;
            this.toolTip.SetToolTip(this.vollmachtsdatenbankRemoveBn, "Vollmachtsdatenbank Dokument\r\nentfernen");
            this.vollmachtsdatenbankRemoveBn.UseVisualStyleBackColor = true;
            this.vollmachtsdatenbankRemoveBn.Visible = false;
            this.vollmachtsdatenbankRemoveBn.Click += new System.EventHandler(this.vollmachtsdatenbankRemoveBn_Click);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // kontoBindingSource
            // 
            this.kontoBindingSource.DataSource = typeof(Vallalia.Rechnungswesen.Personenkonto);
            // 
            // zeitraumsdatenBindingSource
            // 
            this.zeitraumsdatenBindingSource.DataMember = "CurrentDaten";
            this.zeitraumsdatenBindingSource.DataSource = this.kontoBindingSource;
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.saveButton);
            this.buttonPanel.Controls.Add(this.cancelButton);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonPanel.Location = new System.Drawing.Point(0, 517);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new System.Drawing.Size(386, 44);
            this.buttonPanel.TabIndex = 1;
            // 
            // saveButton
            // 
            this.saveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.saveButton.Location = new System.Drawing.Point(218, 9);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(75, 23);
            this.saveButton.TabIndex = 0;
            this.saveButton.Text = "Speichern";
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(299, 9);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "Abbrechen";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // editBaseControl
            // 
            this.editBaseControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.editBaseControl.Controls.Add(this.tabControl);
            this.editBaseControl.Headline = false;
            this.editBaseControl.KeyActionEnterLikeTab = true;
            this.editBaseControl.Location = new System.Drawing.Point(12, 12);
            this.editBaseControl.Name = "editBaseControl";
            this.editBaseControl.Size = new System.Drawing.Size(362, 505);
            this.editBaseControl.TabIndex = 0;
            this.editBaseControl.Text = "editBaseControl1";
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.allgemeinTabPage);
            this.tabControl.Controls.Add(this.zeitraumTabPage);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.ImageList = this.imageList;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(362, 505);
            this.tabControl.TabIndex = 0;
            // 
            // allgemeinTabPage
            // 
            this.allgemeinTabPage.AutoScroll = true;
            this.allgemeinTabPage.Controls.Add(this.kundennummerTxt);
            this.allgemeinTabPage.Controls.Add(this.kundennummerLb);
            this.allgemeinTabPage.Controls.Add(this.iDNummerTxt);
            this.allgemeinTabPage.Controls.Add(this.iDNummerLb);
            this.allgemeinTabPage.Controls.Add(this.nummerTxt);
            this.allgemeinTabPage.Controls.Add(this.nummerLb);
            this.allgemeinTabPage.Controls.Add(this.anzeigeOPOSLb);
            this.allgemeinTabPage.Controls.Add(this.endeKontoTxt);
            this.allgemeinTabPage.Controls.Add(this.endeKontoLb);
            this.allgemeinTabPage.Controls.Add(this.konteninfoTxt);
            this.allgemeinTabPage.Controls.Add(this.buchungssperreLb);
            this.allgemeinTabPage.Controls.Add(this.anzeigeOPOSChk);
            this.allgemeinTabPage.Controls.Add(this.buchungssperreChk);
            this.allgemeinTabPage.Controls.Add(this.beginnKontoTxt);
            this.allgemeinTabPage.Controls.Add(this.konteninfoLb);
            this.allgemeinTabPage.Controls.Add(this.beginnKontoLb);
            this.allgemeinTabPage.Location = new System.Drawing.Point(4, 23);
            this.allgemeinTabPage.Name = "allgemeinTabPage";
            this.allgemeinTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.allgemeinTabPage.Size = new System.Drawing.Size(354, 478);
            this.allgemeinTabPage.TabIndex = 0;
            this.allgemeinTabPage.Text = "Allgemein";
            this.allgemeinTabPage.UseVisualStyleBackColor = true;
            // 
            // kundennummerTxt
            // 
            this.kundennummerTxt.Location = new System.Drawing.Point(145, 159);
            this.kundennummerTxt.MaxLength = 20;
            this.kundennummerTxt.Name = "kundennummerTxt";
            this.kundennummerTxt.Size = new System.Drawing.Size(102, 20);
            this.kundennummerTxt.TabIndex = 13;
            // 
            // kundennummerLb
            // 
            this.kundennummerLb.AutoSize = true;
            this.kundennummerLb.Location = new System.Drawing.Point(6, 162);
            this.kundennummerLb.Name = "kundennummerLb";
            this.kundennummerLb.Size = new System.Drawing.Size(81, 13);
            this.kundennummerLb.TabIndex = 12;
            this.kundennummerLb.Text = "Kundennummer";
            // 
            // iDNummerTxt
            // 
            this.iDNummerTxt.Location = new System.Drawing.Point(145, 133);
            this.iDNummerTxt.MaxLength = 20;
            this.iDNummerTxt.Name = "iDNummerTxt";
            this.iDNummerTxt.Size = new System.Drawing.Size(102, 20);
            this.iDNummerTxt.TabIndex = 11;
            // 
            // iDNummerLb
            // 
            this.iDNummerLb.AutoSize = true;
            this.iDNummerLb.Location = new System.Drawing.Point(6, 136);
            this.iDNummerLb.Name = "iDNummerLb";
            this.iDNummerLb.Size = new System.Drawing.Size(60, 13);
            this.iDNummerLb.TabIndex = 10;
            this.iDNummerLb.Text = "ID-Nummer";
            // 
            // nummerTxt
            // 
            this.nummerTxt.Location = new System.Drawing.Point(145, 6);
            this.nummerTxt.Name = "nummerTxt";
            this.nummerTxt.ReadOnly = true;
            this.nummerTxt.Size = new System.Drawing.Size(102, 20);
            this.nummerTxt.TabIndex = 1;
            this.nummerTxt.TabStop = false;
            // 
            // nummerLb
            // 
            this.nummerLb.AutoSize = true;
            this.nummerLb.Location = new System.Drawing.Point(6, 9);
            this.nummerLb.Name = "nummerLb";
            this.nummerLb.Size = new System.Drawing.Size(46, 13);
            this.nummerLb.TabIndex = 0;
            this.nummerLb.Text = "Nummer";
            // 
            // anzeigeOPOSLb
            // 
            this.anzeigeOPOSLb.AutoSize = true;
            this.anzeigeOPOSLb.Location = new System.Drawing.Point(6, 113);
            this.anzeigeOPOSLb.Name = "anzeigeOPOSLb";
            this.anzeigeOPOSLb.Size = new System.Drawing.Size(81, 13);
            this.anzeigeOPOSLb.TabIndex = 8;
            this.anzeigeOPOSLb.Text = "OPOS-Freigabe";
            // 
            // endeKontoTxt
            // 
            this.endeKontoTxt.Location = new System.Drawing.Point(145, 58);
            this.endeKontoTxt.Name = "endeKontoTxt";
            this.endeKontoTxt.Size = new System.Drawing.Size(102, 20);
            this.endeKontoTxt.TabIndex = 5;
            // 
            // endeKontoLb
            // 
            this.endeKontoLb.AutoSize = true;
            this.endeKontoLb.Location = new System.Drawing.Point(6, 61);
            this.endeKontoLb.Name = "endeKontoLb";
            this.endeKontoLb.Size = new System.Drawing.Size(59, 13);
            this.endeKontoLb.TabIndex = 4;
            this.endeKontoLb.Text = "Endekonto";
            // 
            // konteninfoTxt
            // 
            this.konteninfoTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.konteninfoTxt.Location = new System.Drawing.Point(145, 185);
            this.konteninfoTxt.Multiline = true;
            this.konteninfoTxt.Name = "konteninfoTxt";
            this.konteninfoTxt.Size = new System.Drawing.Size(203, 80);
            this.konteninfoTxt.TabIndex = 15;
            // 
            // buchungssperreLb
            // 
            this.buchungssperreLb.AutoSize = true;
            this.buchungssperreLb.Location = new System.Drawing.Point(6, 87);
            this.buchungssperreLb.Name = "buchungssperreLb";
            this.buchungssperreLb.Size = new System.Drawing.Size(84, 13);
            this.buchungssperreLb.TabIndex = 6;
            this.buchungssperreLb.Text = "Buchungssperre";
            // 
            // anzeigeOPOSChk
            // 
            this.anzeigeOPOSChk.AutoSize = true;
            this.anzeigeOPOSChk.Location = new System.Drawing.Point(145, 113);
            this.anzeigeOPOSChk.Name = "anzeigeOPOSChk";
            this.anzeigeOPOSChk.Size = new System.Drawing.Size(15, 14);
            this.anzeigeOPOSChk.TabIndex = 9;
            this.anzeigeOPOSChk.UseVisualStyleBackColor = true;
            // 
            // buchungssperreChk
            // 
            this.buchungssperreChk.AutoSize = true;
            this.buchungssperreChk.Location = new System.Drawing.Point(145, 87);
            this.buchungssperreChk.Name = "buchungssperreChk";
            this.buchungssperreChk.Size = new System.Drawing.Size(15, 14);
            this.buchungssperreChk.TabIndex = 7;
            this.buchungssperreChk.UseVisualStyleBackColor = true;
            // 
            // beginnKontoTxt
            // 
            this.beginnKontoTxt.Location = new System.Drawing.Point(145, 32);
            this.beginnKontoTxt.Name = "beginnKontoTxt";
            this.beginnKontoTxt.Size = new System.Drawing.Size(102, 20);
            this.beginnKontoTxt.TabIndex = 3;
            // 
            // konteninfoLb
            // 
            this.konteninfoLb.AutoSize = true;
            this.konteninfoLb.Location = new System.Drawing.Point(6, 188);
            this.konteninfoLb.Name = "konteninfoLb";
            this.konteninfoLb.Size = new System.Drawing.Size(71, 13);
            this.konteninfoLb.TabIndex = 14;
            this.konteninfoLb.Text = "Informationen";
            // 
            // beginnKontoLb
            // 
            this.beginnKontoLb.AutoSize = true;
            this.beginnKontoLb.Location = new System.Drawing.Point(6, 35);
            this.beginnKontoLb.Name = "beginnKontoLb";
            this.beginnKontoLb.Size = new System.Drawing.Size(67, 13);
            this.beginnKontoLb.TabIndex = 2;
            this.beginnKontoLb.Text = "Beginnkonto";
            // 
            // zeitraumTabPage
            // 
            this.zeitraumTabPage.AutoScroll = true;
            this.zeitraumTabPage.Controls.Add(this.zdtabControl);
            this.zeitraumTabPage.Controls.Add(this.datenToolStrip);
            this.zeitraumTabPage.Location = new System.Drawing.Point(4, 23);
            this.zeitraumTabPage.Name = "zeitraumTabPage";
            this.zeitraumTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.zeitraumTabPage.Size = new System.Drawing.Size(354, 478);
            this.zeitraumTabPage.TabIndex = 1;
            this.zeitraumTabPage.Text = "Zeitraumsbezogene Daten";
            this.zeitraumTabPage.UseVisualStyleBackColor = true;
            // 
            // zdtabControl
            // 
            this.zdtabControl.Controls.Add(this.zdAllgemeinTabPage);
            this.zdtabControl.Controls.Add(this.zdBankverbindungenTabPage);
            this.zdtabControl.Controls.Add(this.zdSkontotabPage);
            this.zdtabControl.Controls.Add(this.mahnbriefTabPage);
            this.zdtabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.zdtabControl.Location = new System.Drawing.Point(3, 28);
            this.zdtabControl.Name = "zdtabControl";
            this.zdtabControl.SelectedIndex = 0;
            this.zdtabControl.Size = new System.Drawing.Size(348, 447);
            this.zdtabControl.TabIndex = 17;
            // 
            // zdAllgemeinTabPage
            // 
            this.zdAllgemeinTabPage.Controls.Add(this.selektionTxt);
            this.zdAllgemeinTabPage.Controls.Add(this.selektionLb);
            this.zdAllgemeinTabPage.Controls.Add(this.landComboBox);
            this.zdAllgemeinTabPage.Controls.Add(this.personTextBox);
            this.zdAllgemeinTabPage.Controls.Add(this.bezeichnungFibuTxt);
            this.zdAllgemeinTabPage.Controls.Add(this.sammelKontoBn);
            this.zdAllgemeinTabPage.Controls.Add(this.sammelKontoTxt);
            this.zdAllgemeinTabPage.Controls.Add(this.selKonzernButton);
            this.zdAllgemeinTabPage.Controls.Add(this.kostentraegerBn);
            this.zdAllgemeinTabPage.Controls.Add(this.sammelKontoLb);
            this.zdAllgemeinTabPage.Controls.Add(this.landLabel);
            this.zdAllgemeinTabPage.Controls.Add(this.personLabel);
            this.zdAllgemeinTabPage.Controls.Add(this.kostenstelleTxt);
            this.zdAllgemeinTabPage.Controls.Add(this.bezeichnungFibuLb);
            this.zdAllgemeinTabPage.Controls.Add(this.kostenstelleLb);
            this.zdAllgemeinTabPage.Controls.Add(this.konzernTextBox);
            this.zdAllgemeinTabPage.Controls.Add(this.kostentraegerTxt);
            this.zdAllgemeinTabPage.Controls.Add(this.konzernLabel);
            this.zdAllgemeinTabPage.Controls.Add(this.konsoKontoLb);
            this.zdAllgemeinTabPage.Controls.Add(this.kostentraegerLb);
            this.zdAllgemeinTabPage.Controls.Add(this.kostenstelleBn);
            this.zdAllgemeinTabPage.Controls.Add(this.konsoKontoTxt);
            this.zdAllgemeinTabPage.Controls.Add(this.personButton);
            this.zdAllgemeinTabPage.Controls.Add(this.konsoKontoBn);
            this.zdAllgemeinTabPage.Location = new System.Drawing.Point(4, 22);
            this.zdAllgemeinTabPage.Name = "zdAllgemeinTabPage";
            this.zdAllgemeinTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.zdAllgemeinTabPage.Size = new System.Drawing.Size(340, 421);
            this.zdAllgemeinTabPage.TabIndex = 0;
            this.zdAllgemeinTabPage.Text = "Allgemein";
            this.zdAllgemeinTabPage.UseVisualStyleBackColor = true;
            // 
            // selektionTxt
            // 
            this.selektionTxt.Location = new System.Drawing.Point(120, 215);
            this.selektionTxt.MaxLength = 10;
            this.selektionTxt.Name = "selektionTxt";
            this.selektionTxt.Size = new System.Drawing.Size(181, 20);
            this.selektionTxt.TabIndex = 24;
            // 
            // selektionLb
            // 
            this.selektionLb.AutoSize = true;
            this.selektionLb.Location = new System.Drawing.Point(6, 218);
            this.selektionLb.Name = "selektionLb";
            this.selektionLb.Size = new System.Drawing.Size(51, 13);
            this.selektionLb.TabIndex = 23;
            this.selektionLb.Text = "Selektion";
            // 
            // landComboBox
            // 
            this.landComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.landComboBox.FormattingEnabled = true;
            this.landComboBox.Location = new System.Drawing.Point(120, 57);
            this.landComboBox.Name = "landComboBox";
            this.landComboBox.Size = new System.Drawing.Size(181, 21);
            this.landComboBox.TabIndex = 22;
            this.landComboBox.SelectionChangeCommitted += new System.EventHandler(this.landComboBox_SelectionChangeCommitted);
            // 
            // personTextBox
            // 
            this.personTextBox.Location = new System.Drawing.Point(120, 32);
            this.personTextBox.MaxLength = 255;
            this.personTextBox.Name = "personTextBox";
            this.personTextBox.ReadOnly = true;
            this.personTextBox.Size = new System.Drawing.Size(145, 20);
            this.personTextBox.TabIndex = 3;
            // 
            // bezeichnungFibuTxt
            // 
            this.bezeichnungFibuTxt.Location = new System.Drawing.Point(120, 6);
            this.bezeichnungFibuTxt.MaxLength = 255;
            this.bezeichnungFibuTxt.Name = "bezeichnungFibuTxt";
            this.bezeichnungFibuTxt.Size = new System.Drawing.Size(181, 20);
            this.bezeichnungFibuTxt.TabIndex = 1;
            // 
            // sammelKontoBn
            // 
            this.sammelKontoBn.Location = new System.Drawing.Point(271, 108);
            this.sammelKontoBn.Name = "sammelKontoBn";
            this.sammelKontoBn.Size = new System.Drawing.Size(30, 23);
            this.sammelKontoBn.TabIndex = 13;
            this.sammelKontoBn.Text = "...";
            this.sammelKontoBn.UseVisualStyleBackColor = true;
            this.sammelKontoBn.Click += new System.EventHandler(this.sammelKontoBn_Click);
            // 
            // sammelKontoTxt
            // 
            this.sammelKontoTxt.Location = new System.Drawing.Point(120, 110);
            this.sammelKontoTxt.Name = "sammelKontoTxt";
            this.sammelKontoTxt.ReadOnly = true;
            this.sammelKontoTxt.Size = new System.Drawing.Size(145, 20);
            this.sammelKontoTxt.TabIndex = 12;
            this.sammelKontoTxt.TabStop = false;
            // 
            // selKonzernButton
            // 
            this.selKonzernButton.Location = new System.Drawing.Point(271, 186);
            this.selKonzernButton.Name = "selKonzernButton";
            this.selKonzernButton.Size = new System.Drawing.Size(30, 23);
            this.selKonzernButton.TabIndex = 19;
            this.selKonzernButton.Text = "...";
            this.selKonzernButton.UseVisualStyleBackColor = true;
            this.selKonzernButton.Click += new System.EventHandler(this.selKonzernButton_Click);
            // 
            // kostentraegerBn
            // 
            this.kostentraegerBn.Location = new System.Drawing.Point(271, 160);
            this.kostentraegerBn.Name = "kostentraegerBn";
            this.kostentraegerBn.Size = new System.Drawing.Size(30, 23);
            this.kostentraegerBn.TabIndex = 19;
            this.kostentraegerBn.Text = "...";
            this.kostentraegerBn.UseVisualStyleBackColor = true;
            this.kostentraegerBn.Click += new System.EventHandler(this.kostentraegerBn_Click);
            // 
            // sammelKontoLb
            // 
            this.sammelKontoLb.AutoSize = true;
            this.sammelKontoLb.Location = new System.Drawing.Point(6, 113);
            this.sammelKontoLb.Name = "sammelKontoLb";
            this.sammelKontoLb.Size = new System.Drawing.Size(71, 13);
            this.sammelKontoLb.TabIndex = 11;
            this.sammelKontoLb.Text = "Sammelkonto";
            // 
            // landLabel
            // 
            this.landLabel.AutoSize = true;
            this.landLabel.Location = new System.Drawing.Point(6, 61);
            this.landLabel.Name = "landLabel";
            this.landLabel.Size = new System.Drawing.Size(31, 13);
            this.landLabel.TabIndex = 5;
            this.landLabel.Text = "Land";
            // 
            // personLabel
            // 
            this.personLabel.AutoSize = true;
            this.personLabel.Location = new System.Drawing.Point(6, 35);
            this.personLabel.Name = "personLabel";
            this.personLabel.Size = new System.Drawing.Size(40, 13);
            this.personLabel.TabIndex = 2;
            this.personLabel.Text = "Person";
            // 
            // kostenstelleTxt
            // 
            this.kostenstelleTxt.Location = new System.Drawing.Point(120, 136);
            this.kostenstelleTxt.Name = "kostenstelleTxt";
            this.kostenstelleTxt.ReadOnly = true;
            this.kostenstelleTxt.Size = new System.Drawing.Size(145, 20);
            this.kostenstelleTxt.TabIndex = 15;
            this.kostenstelleTxt.TabStop = false;
            // 
            // bezeichnungFibuLb
            // 
            this.bezeichnungFibuLb.AutoSize = true;
            this.bezeichnungFibuLb.Location = new System.Drawing.Point(6, 9);
            this.bezeichnungFibuLb.Name = "bezeichnungFibuLb";
            this.bezeichnungFibuLb.Size = new System.Drawing.Size(69, 13);
            this.bezeichnungFibuLb.TabIndex = 0;
            this.bezeichnungFibuLb.Text = "Bezeichnung";
            // 
            // kostenstelleLb
            // 
            this.kostenstelleLb.AutoSize = true;
            this.kostenstelleLb.Location = new System.Drawing.Point(6, 139);
            this.kostenstelleLb.Name = "kostenstelleLb";
            this.kostenstelleLb.Size = new System.Drawing.Size(64, 13);
            this.kostenstelleLb.TabIndex = 14;
            this.kostenstelleLb.Text = "Kostenstelle";
            // 
            // konzernTextBox
            // 
            this.konzernTextBox.Location = new System.Drawing.Point(120, 188);
            this.konzernTextBox.Name = "konzernTextBox";
            this.konzernTextBox.ReadOnly = true;
            this.konzernTextBox.Size = new System.Drawing.Size(145, 20);
            this.konzernTextBox.TabIndex = 18;
            this.konzernTextBox.TabStop = false;
            // 
            // kostentraegerTxt
            // 
            this.kostentraegerTxt.Location = new System.Drawing.Point(120, 162);
            this.kostentraegerTxt.Name = "kostentraegerTxt";
            this.kostentraegerTxt.ReadOnly = true;
            this.kostentraegerTxt.Size = new System.Drawing.Size(145, 20);
            this.kostentraegerTxt.TabIndex = 18;
            this.kostentraegerTxt.TabStop = false;
            // 
            // konzernLabel
            // 
            this.konzernLabel.AutoSize = true;
            this.konzernLabel.Location = new System.Drawing.Point(6, 191);
            this.konzernLabel.Name = "konzernLabel";
            this.konzernLabel.Size = new System.Drawing.Size(46, 13);
            this.konzernLabel.TabIndex = 17;
            this.konzernLabel.Text = "Konzern";
            // 
            // konsoKontoLb
            // 
            this.konsoKontoLb.AutoSize = true;
            this.konsoKontoLb.Location = new System.Drawing.Point(6, 87);
            this.konsoKontoLb.Name = "konsoKontoLb";
            this.konsoKontoLb.Size = new System.Drawing.Size(108, 13);
            this.konsoKontoLb.TabIndex = 8;
            this.konsoKontoLb.Text = "Konsolidierungskonto";
            // 
            // kostentraegerLb
            // 
            this.kostentraegerLb.AutoSize = true;
            this.kostentraegerLb.Location = new System.Drawing.Point(6, 165);
            this.kostentraegerLb.Name = "kostentraegerLb";
            this.kostentraegerLb.Size = new System.Drawing.Size(67, 13);
            this.kostentraegerLb.TabIndex = 17;
            this.kostentraegerLb.Text = "Kostenträger";
            // 
            // kostenstelleBn
            // 
            this.kostenstelleBn.Location = new System.Drawing.Point(271, 134);
            this.kostenstelleBn.Name = "kostenstelleBn";
            this.kostenstelleBn.Size = new System.Drawing.Size(30, 23);
            this.kostenstelleBn.TabIndex = 16;
            this.kostenstelleBn.Text = "...";
            this.kostenstelleBn.UseVisualStyleBackColor = true;
            this.kostenstelleBn.Click += new System.EventHandler(this.kostenstelleBn_Click);
            // 
            // konsoKontoTxt
            // 
            this.konsoKontoTxt.Location = new System.Drawing.Point(120, 84);
            this.konsoKontoTxt.Name = "konsoKontoTxt";
            this.konsoKontoTxt.ReadOnly = true;
            this.konsoKontoTxt.Size = new System.Drawing.Size(145, 20);
            this.konsoKontoTxt.TabIndex = 9;
            this.konsoKontoTxt.TabStop = false;
            // 
            // personButton
            // 
            this.personButton.Location = new System.Drawing.Point(271, 30);
            this.personButton.Name = "personButton";
            this.personButton.Size = new System.Drawing.Size(30, 23);
            this.personButton.TabIndex = 4;
            this.personButton.Text = "...";
            this.personButton.UseVisualStyleBackColor = true;
            this.personButton.Click += new System.EventHandler(this.personButton_Click);
            // 
            // konsoKontoBn
            // 
            this.konsoKontoBn.Location = new System.Drawing.Point(271, 82);
            this.konsoKontoBn.Name = "konsoKontoBn";
            this.konsoKontoBn.Size = new System.Drawing.Size(30, 23);
            this.konsoKontoBn.TabIndex = 10;
            this.konsoKontoBn.Text = "...";
            this.konsoKontoBn.UseVisualStyleBackColor = true;
            this.konsoKontoBn.Click += new System.EventHandler(this.konsoKontoBn_Click);
            // 
            // zdBankverbindungenTabPage
            // 
            this.zdBankverbindungenTabPage.AutoScroll = true;
            this.zdBankverbindungenTabPage.Controls.Add(this.bank5GroupBox);
            this.zdBankverbindungenTabPage.Controls.Add(this.bank4GroupBox);
            this.zdBankverbindungenTabPage.Controls.Add(this.bank3GroupBox);
            this.zdBankverbindungenTabPage.Controls.Add(this.bank2GroupBox);
            this.zdBankverbindungenTabPage.Controls.Add(this.bank1GroupBox);
            this.zdBankverbindungenTabPage.Location = new System.Drawing.Point(4, 22);
            this.zdBankverbindungenTabPage.Name = "zdBankverbindungenTabPage";
            this.zdBankverbindungenTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.zdBankverbindungenTabPage.Size = new System.Drawing.Size(340, 421);
            this.zdBankverbindungenTabPage.TabIndex = 1;
            this.zdBankverbindungenTabPage.Text = "Bankverbindungen";
            this.zdBankverbindungenTabPage.UseVisualStyleBackColor = true;
            // 
            // bank5GroupBox
            // 
            this.bank5GroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.bank5GroupBox.Controls.Add(this.blz5ComboBox);
            this.bank5GroupBox.Controls.Add(this.bankSel5Button);
            this.bank5GroupBox.Controls.Add(this.iban5TextBox);
            this.bank5GroupBox.Controls.Add(this.kto5TextBox);
            this.bank5GroupBox.Controls.Add(this.iban5Label);
            this.bank5GroupBox.Controls.Add(this.kto5Label);
            this.bank5GroupBox.Controls.Add(this.bank5Label);
            this.bank5GroupBox.Location = new System.Drawing.Point(6, 338);
            this.bank5GroupBox.Name = "bank5GroupBox";
            this.bank5GroupBox.Size = new System.Drawing.Size(328, 77);
            this.bank5GroupBox.TabIndex = 4;
            this.bank5GroupBox.TabStop = false;
            this.bank5GroupBox.Text = "Bankverbindung 5";
            // 
            // blz5ComboBox
            // 
            this.blz5ComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.blz5ComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.blz5ComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.blz5ComboBox.FormattingEnabled = true;
            this.blz5ComboBox.Location = new System.Drawing.Point(84, 19);
            this.blz5ComboBox.Name = "blz5ComboBox";
            this.blz5ComboBox.Size = new System.Drawing.Size(206, 21);
            this.blz5ComboBox.TabIndex = 1;
            this.blz5ComboBox.Validating += new System.ComponentModel.CancelEventHandler(this.blz5ComboBox_Validating);
            // 
            // bankSel5Button
            // 
            this.bankSel5Button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bankSel5Button.Location = new System.Drawing.Point(296, 17);
            this.bankSel5Button.Name = "bankSel5Button";
            this.bankSel5Button.Size = new System.Drawing.Size(26, 23);
            this.bankSel5Button.TabIndex = 2;
            this.bankSel5Button.Text = "...";
            this.bankSel5Button.UseVisualStyleBackColor = true;
            this.bankSel5Button.Click += new System.EventHandler(this.bankSel5Button_Click);
            // 
            // iban5TextBox
            // 
            this.iban5TextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.iban5TextBox.Location = new System.Drawing.Point(200, 45);
            this.iban5TextBox.MaxLength = 34;
            this.iban5TextBox.Name = "iban5TextBox";
            this.iban5TextBox.Size = new System.Drawing.Size(122, 20);
            this.iban5TextBox.TabIndex = 6;
            // 
            // kto5TextBox
            // 
            this.kto5TextBox.Location = new System.Drawing.Point(84, 45);
            this.kto5TextBox.MaxLength = 20;
            this.kto5TextBox.Name = "kto5TextBox";
            this.kto5TextBox.Size = new System.Drawing.Size(77, 20);
            this.kto5TextBox.TabIndex = 4;
            this.kto5TextBox.Validating += new System.ComponentModel.CancelEventHandler(this.kto5TextBox_Validating);
            // 
            // iban5Label
            // 
            this.iban5Label.AutoSize = true;
            this.iban5Label.Location = new System.Drawing.Point(167, 48);
            this.iban5Label.Name = "iban5Label";
            this.iban5Label.Size = new System.Drawing.Size(32, 13);
            this.iban5Label.TabIndex = 5;
            this.iban5Label.Text = "IBAN";
            // 
            // kto5Label
            // 
            this.kto5Label.AutoSize = true;
            this.kto5Label.Location = new System.Drawing.Point(6, 48);
            this.kto5Label.Name = "kto5Label";
            this.kto5Label.Size = new System.Drawing.Size(72, 13);
            this.kto5Label.TabIndex = 3;
            this.kto5Label.Text = "Kontonummer";
            // 
            // bank5Label
            // 
            this.bank5Label.AutoSize = true;
            this.bank5Label.Location = new System.Drawing.Point(6, 22);
            this.bank5Label.Name = "bank5Label";
            this.bank5Label.Size = new System.Drawing.Size(32, 13);
            this.bank5Label.TabIndex = 0;
            this.bank5Label.Text = "Bank";
            // 
            // bank4GroupBox
            // 
            this.bank4GroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.bank4GroupBox.Controls.Add(this.blz4ComboBox);
            this.bank4GroupBox.Controls.Add(this.bankSel4Button);
            this.bank4GroupBox.Controls.Add(this.iban4TextBox);
            this.bank4GroupBox.Controls.Add(this.kto4TextBox);
            this.bank4GroupBox.Controls.Add(this.iban4Label);
            this.bank4GroupBox.Controls.Add(this.kto4Label);
            this.bank4GroupBox.Controls.Add(this.bank4Label);
            this.bank4GroupBox.Location = new System.Drawing.Point(6, 255);
            this.bank4GroupBox.Name = "bank4GroupBox";
            this.bank4GroupBox.Size = new System.Drawing.Size(328, 77);
            this.bank4GroupBox.TabIndex = 3;
            this.bank4GroupBox.TabStop = false;
            this.bank4GroupBox.Text = "Bankverbindung 4";
            // 
            // blz4ComboBox
            // 
            this.blz4ComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.blz4ComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.blz4ComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.blz4ComboBox.FormattingEnabled = true;
            this.blz4ComboBox.Location = new System.Drawing.Point(84, 19);
            this.blz4ComboBox.Name = "blz4ComboBox";
            this.blz4ComboBox.Size = new System.Drawing.Size(206, 21);
            this.blz4ComboBox.TabIndex = 1;
            this.blz4ComboBox.Validating += new System.ComponentModel.CancelEventHandler(this.blz4ComboBox_Validating);
            // 
            // bankSel4Button
            // 
            this.bankSel4Button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bankSel4Button.Location = new System.Drawing.Point(296, 17);
            this.bankSel4Button.Name = "bankSel4Button";
            this.bankSel4Button.Size = new System.Drawing.Size(26, 23);
            this.bankSel4Button.TabIndex = 2;
            this.bankSel4Button.Text = "...";
            this.bankSel4Button.UseVisualStyleBackColor = true;
            this.bankSel4Button.Click += new System.EventHandler(this.bankSel4Button_Click);
            // 
            // iban4TextBox
            // 
            this.iban4TextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.iban4TextBox.Location = new System.Drawing.Point(200, 45);
            this.iban4TextBox.MaxLength = 34;
            this.iban4TextBox.Name = "iban4TextBox";
            this.iban4TextBox.Size = new System.Drawing.Size(122, 20);
            this.iban4TextBox.TabIndex = 6;
            // 
            // kto4TextBox
            // 
            this.kto4TextBox.Location = new System.Drawing.Point(84, 45);
            this.kto4TextBox.MaxLength = 20;
            this.kto4TextBox.Name = "kto4TextBox";
            this.kto4TextBox.Size = new System.Drawing.Size(77, 20);
            this.kto4TextBox.TabIndex = 4;
            this.kto4TextBox.Validating += new System.ComponentModel.CancelEventHandler(this.kto4TextBox_Validating);
            // 
            // iban4Label
            // 
            this.iban4Label.AutoSize = true;
            this.iban4Label.Location = new System.Drawing.Point(167, 48);
            this.iban4Label.Name = "iban4Label";
            this.iban4Label.Size = new System.Drawing.Size(32, 13);
            this.iban4Label.TabIndex = 5;
            this.iban4Label.Text = "IBAN";
            // 
            // kto4Label
            // 
            this.kto4Label.AutoSize = true;
            this.kto4Label.Location = new System.Drawing.Point(6, 48);
            this.kto4Label.Name = "kto4Label";
            this.kto4Label.Size = new System.Drawing.Size(72, 13);
            this.kto4Label.TabIndex = 3;
            this.kto4Label.Text = "Kontonummer";
            // 
            // bank4Label
            // 
            this.bank4Label.AutoSize = true;
            this.bank4Label.Location = new System.Drawing.Point(6, 22);
            this.bank4Label.Name = "bank4Label";
            this.bank4Label.Size = new System.Drawing.Size(32, 13);
            this.bank4Label.TabIndex = 0;
            this.bank4Label.Text = "Bank";
            // 
            // bank3GroupBox
            // 
            this.bank3GroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.bank3GroupBox.Controls.Add(this.blz3ComboBox);
            this.bank3GroupBox.Controls.Add(this.bankSel3Button);
            this.bank3GroupBox.Controls.Add(this.iban3TextBox);
            this.bank3GroupBox.Controls.Add(this.kto3TextBox);
            this.bank3GroupBox.Controls.Add(this.iban3Label);
            this.bank3GroupBox.Controls.Add(this.kto3Label);
            this.bank3GroupBox.Controls.Add(this.bank3Label);
            this.bank3GroupBox.Location = new System.Drawing.Point(6, 172);
            this.bank3GroupBox.Name = "bank3GroupBox";
            this.bank3GroupBox.Size = new System.Drawing.Size(328, 77);
            this.bank3GroupBox.TabIndex = 2;
            this.bank3GroupBox.TabStop = false;
            this.bank3GroupBox.Text = "Bankverbindung 3";
            // 
            // blz3ComboBox
            // 
            this.blz3ComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.blz3ComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.blz3ComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.blz3ComboBox.FormattingEnabled = true;
            this.blz3ComboBox.Location = new System.Drawing.Point(84, 19);
            this.blz3ComboBox.Name = "blz3ComboBox";
            this.blz3ComboBox.Size = new System.Drawing.Size(206, 21);
            this.blz3ComboBox.TabIndex = 1;
            this.blz3ComboBox.Validating += new System.ComponentModel.CancelEventHandler(this.blz3ComboBox_Validating);
            // 
            // bankSel3Button
            // 
            this.bankSel3Button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bankSel3Button.Location = new System.Drawing.Point(296, 17);
            this.bankSel3Button.Name = "bankSel3Button";
            this.bankSel3Button.Size = new System.Drawing.Size(26, 23);
            this.bankSel3Button.TabIndex = 2;
            this.bankSel3Button.Text = "...";
            this.bankSel3Button.UseVisualStyleBackColor = true;
            this.bankSel3Button.Click += new System.EventHandler(this.bankSel3Button_Click);
            // 
            // iban3TextBox
            // 
            this.iban3TextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.iban3TextBox.Location = new System.Drawing.Point(200, 45);
            this.iban3TextBox.MaxLength = 34;
            this.iban3TextBox.Name = "iban3TextBox";
            this.iban3TextBox.Size = new System.Drawing.Size(122, 20);
            this.iban3TextBox.TabIndex = 6;
            // 
            // kto3TextBox
            // 
            this.kto3TextBox.Location = new System.Drawing.Point(84, 45);
            this.kto3TextBox.MaxLength = 20;
            this.kto3TextBox.Name = "kto3TextBox";
            this.kto3TextBox.Size = new System.Drawing.Size(77, 20);
            this.kto3TextBox.TabIndex = 4;
            this.kto3TextBox.Validating += new System.ComponentModel.CancelEventHandler(this.kto3TextBox_Validating);
            // 
            // iban3Label
            // 
            this.iban3Label.AutoSize = true;
            this.iban3Label.Location = new System.Drawing.Point(167, 48);
            this.iban3Label.Name = "iban3Label";
            this.iban3Label.Size = new System.Drawing.Size(32, 13);
            this.iban3Label.TabIndex = 5;
            this.iban3Label.Text = "IBAN";
            // 
            // kto3Label
            // 
            this.kto3Label.AutoSize = true;
            this.kto3Label.Location = new System.Drawing.Point(6, 48);
            this.kto3Label.Name = "kto3Label";
            this.kto3Label.Size = new System.Drawing.Size(72, 13);
            this.kto3Label.TabIndex = 3;
            this.kto3Label.Text = "Kontonummer";
            // 
            // bank3Label
            // 
            this.bank3Label.AutoSize = true;
            this.bank3Label.Location = new System.Drawing.Point(6, 22);
            this.bank3Label.Name = "bank3Label";
            this.bank3Label.Size = new System.Drawing.Size(32, 13);
            this.bank3Label.TabIndex = 0;
            this.bank3Label.Text = "Bank";
            // 
            // bank2GroupBox
            // 
            this.bank2GroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.bank2GroupBox.Controls.Add(this.blz2ComboBox);
            this.bank2GroupBox.Controls.Add(this.bankSel2Button);
            this.bank2GroupBox.Controls.Add(this.iban2TextBox);
            this.bank2GroupBox.Controls.Add(this.kto2TextBox);
            this.bank2GroupBox.Controls.Add(this.iban2Label);
            this.bank2GroupBox.Controls.Add(this.kto2Label);
            this.bank2GroupBox.Controls.Add(this.bank2Label);
            this.bank2GroupBox.Location = new System.Drawing.Point(6, 89);
            this.bank2GroupBox.Name = "bank2GroupBox";
            this.bank2GroupBox.Size = new System.Drawing.Size(328, 77);
            this.bank2GroupBox.TabIndex = 1;
            this.bank2GroupBox.TabStop = false;
            this.bank2GroupBox.Text = "Bankverbindung 2";
            // 
            // blz2ComboBox
            // 
            this.blz2ComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.blz2ComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.blz2ComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.blz2ComboBox.FormattingEnabled = true;
            this.blz2ComboBox.Location = new System.Drawing.Point(84, 19);
            this.blz2ComboBox.Name = "blz2ComboBox";
            this.blz2ComboBox.Size = new System.Drawing.Size(206, 21);
            this.blz2ComboBox.TabIndex = 1;
            this.blz2ComboBox.Validating += new System.ComponentModel.CancelEventHandler(this.blz2ComboBox_Validating);
            // 
            // bankSel2Button
            // 
            this.bankSel2Button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bankSel2Button.Location = new System.Drawing.Point(296, 17);
            this.bankSel2Button.Name = "bankSel2Button";
            this.bankSel2Button.Size = new System.Drawing.Size(26, 23);
            this.bankSel2Button.TabIndex = 2;
            this.bankSel2Button.Text = "...";
            this.bankSel2Button.UseVisualStyleBackColor = true;
            this.bankSel2Button.Click += new System.EventHandler(this.bankSel2Button_Click);
            // 
            // iban2TextBox
            // 
            this.iban2TextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.iban2TextBox.Location = new System.Drawing.Point(200, 45);
            this.iban2TextBox.MaxLength = 34;
            this.iban2TextBox.Name = "iban2TextBox";
            this.iban2TextBox.Size = new System.Drawing.Size(122, 20);
            this.iban2TextBox.TabIndex = 6;
            // 
            // kto2TextBox
            // 
            this.kto2TextBox.Location = new System.Drawing.Point(84, 45);
            this.kto2TextBox.MaxLength = 20;
            this.kto2TextBox.Name = "kto2TextBox";
            this.kto2TextBox.Size = new System.Drawing.Size(77, 20);
            this.kto2TextBox.TabIndex = 4;
            this.kto2TextBox.Validating += new System.ComponentModel.CancelEventHandler(this.kto2TextBox_Validating);
            // 
            // iban2Label
            // 
            this.iban2Label.AutoSize = true;
            this.iban2Label.Location = new System.Drawing.Point(167, 48);
            this.iban2Label.Name = "iban2Label";
            this.iban2Label.Size = new System.Drawing.Size(32, 13);
            this.iban2Label.TabIndex = 5;
            this.iban2Label.Text = "IBAN";
            // 
            // kto2Label
            // 
            this.kto2Label.AutoSize = true;
            this.kto2Label.Location = new System.Drawing.Point(6, 48);
            this.kto2Label.Name = "kto2Label";
            this.kto2Label.Size = new System.Drawing.Size(72, 13);
            this.kto2Label.TabIndex = 3;
            this.kto2Label.Text = "Kontonummer";
            // 
            // bank2Label
            // 
            this.bank2Label.AutoSize = true;
            this.bank2Label.Location = new System.Drawing.Point(6, 22);
            this.bank2Label.Name = "bank2Label";
            this.bank2Label.Size = new System.Drawing.Size(32, 13);
            this.bank2Label.TabIndex = 0;
            this.bank2Label.Text = "Bank";
            // 
            // bank1GroupBox
            // 
            this.bank1GroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.bank1GroupBox.Controls.Add(this.blz1ComboBox);
            this.bank1GroupBox.Controls.Add(this.bankSel1Button);
            this.bank1GroupBox.Controls.Add(this.iban1TextBox);
            this.bank1GroupBox.Controls.Add(this.kto1TextBox);
            this.bank1GroupBox.Controls.Add(this.iban1Label);
            this.bank1GroupBox.Controls.Add(this.kto1Label);
            this.bank1GroupBox.Controls.Add(this.bank1Label);
            this.bank1GroupBox.Location = new System.Drawing.Point(6, 6);
            this.bank1GroupBox.Name = "bank1GroupBox";
            this.bank1GroupBox.Size = new System.Drawing.Size(328, 77);
            this.bank1GroupBox.TabIndex = 0;
            this.bank1GroupBox.TabStop = false;
            this.bank1GroupBox.Text = "Bankverbindung 1";
            // 
            // blz1ComboBox
            // 
            this.blz1ComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.blz1ComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.blz1ComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.blz1ComboBox.FormattingEnabled = true;
            this.blz1ComboBox.Location = new System.Drawing.Point(84, 18);
            this.blz1ComboBox.Name = "blz1ComboBox";
            this.blz1ComboBox.Size = new System.Drawing.Size(206, 21);
            this.blz1ComboBox.TabIndex = 1;
            this.blz1ComboBox.Validating += new System.ComponentModel.CancelEventHandler(this.blz1ComboBox_Validating);
            // 
            // bankSel1Button
            // 
            this.bankSel1Button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bankSel1Button.Location = new System.Drawing.Point(296, 17);
            this.bankSel1Button.Name = "bankSel1Button";
            this.bankSel1Button.Size = new System.Drawing.Size(26, 23);
            this.bankSel1Button.TabIndex = 2;
            this.bankSel1Button.Text = "...";
            this.bankSel1Button.UseVisualStyleBackColor = true;
            this.bankSel1Button.Click += new System.EventHandler(this.bankSel1Button_Click);
            // 
            // iban1TextBox
            // 
            this.iban1TextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.iban1TextBox.Location = new System.Drawing.Point(200, 45);
            this.iban1TextBox.MaxLength = 34;
            this.iban1TextBox.Name = "iban1TextBox";
            this.iban1TextBox.Size = new System.Drawing.Size(122, 20);
            this.iban1TextBox.TabIndex = 6;
            // 
            // kto1TextBox
            // 
            this.kto1TextBox.Location = new System.Drawing.Point(84, 45);
            this.kto1TextBox.MaxLength = 20;
            this.kto1TextBox.Name = "kto1TextBox";
            this.kto1TextBox.Size = new System.Drawing.Size(77, 20);
            this.kto1TextBox.TabIndex = 4;
            this.kto1TextBox.Validating += new System.ComponentModel.CancelEventHandler(this.kto1TextBox_Validating);
            // 
            // iban1Label
            // 
            this.iban1Label.AutoSize = true;
            this.iban1Label.Location = new System.Drawing.Point(167, 48);
            this.iban1Label.Name = "iban1Label";
            this.iban1Label.Size = new System.Drawing.Size(32, 13);
            this.iban1Label.TabIndex = 5;
            this.iban1Label.Text = "IBAN";
            // 
            // kto1Label
            // 
            this.kto1Label.AutoSize = true;
            this.kto1Label.Location = new System.Drawing.Point(6, 48);
            this.kto1Label.Name = "kto1Label";
            this.kto1Label.Size = new System.Drawing.Size(72, 13);
            this.kto1Label.TabIndex = 3;
            this.kto1Label.Text = "Kontonummer";
            // 
            // bank1Label
            // 
            this.bank1Label.AutoSize = true;
            this.bank1Label.Location = new System.Drawing.Point(6, 22);
            this.bank1Label.Name = "bank1Label";
            this.bank1Label.Size = new System.Drawing.Size(32, 13);
            this.bank1Label.TabIndex = 0;
            this.bank1Label.Text = "Bank";
            // 
            // zdSkontotabPage
            // 
            this.zdSkontotabPage.Controls.Add(this.panel1);
            this.zdSkontotabPage.Controls.Add(this.zhlgKreditorenPanel);
            this.zdSkontotabPage.Controls.Add(this.skontoAllgemeinPanel);
            this.zdSkontotabPage.Location = new System.Drawing.Point(4, 22);
            this.zdSkontotabPage.Name = "zdSkontotabPage";
            this.zdSkontotabPage.Padding = new System.Windows.Forms.Padding(3);
            this.zdSkontotabPage.Size = new System.Drawing.Size(340, 421);
            this.zdSkontotabPage.TabIndex = 2;
            this.zdSkontotabPage.Text = "Zhlg.Bedingungen";
            this.zdSkontotabPage.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.nettotageLb);
            this.panel1.Controls.Add(this.nettotageTxt);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(3, 184);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(334, 28);
            this.panel1.TabIndex = 21;
            // 
            // nettotageLb
            // 
            this.nettotageLb.AutoSize = true;
            this.nettotageLb.Location = new System.Drawing.Point(3, 6);
            this.nettotageLb.Name = "nettotageLb";
            this.nettotageLb.Size = new System.Drawing.Size(54, 13);
            this.nettotageLb.TabIndex = 0;
            this.nettotageLb.Text = "Nettotage";
            // 
            // nettotageTxt
            // 
            this.nettotageTxt.Location = new System.Drawing.Point(187, 3);
            this.nettotageTxt.MaxLength = 5;
            this.nettotageTxt.Name = "nettotageTxt";
            this.nettotageTxt.Size = new System.Drawing.Size(47, 20);
            this.nettotageTxt.TabIndex = 1;
            // 
            // zhlgKreditorenPanel
            // 
            this.zhlgKreditorenPanel.Controls.Add(this.zahlungssperreChk);
            this.zhlgKreditorenPanel.Controls.Add(this.kreditorSkontosperreBetraglabel);
            this.zhlgKreditorenPanel.Controls.Add(this.textBox2);
            this.zhlgKreditorenPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.zhlgKreditorenPanel.Location = new System.Drawing.Point(3, 133);
            this.zhlgKreditorenPanel.Name = "zhlgKreditorenPanel";
            this.zhlgKreditorenPanel.Size = new System.Drawing.Size(334, 51);
            this.zhlgKreditorenPanel.TabIndex = 20;
            this.zhlgKreditorenPanel.Visible = false;
            // 
            // zahlungssperreChk
            // 
            this.zahlungssperreChk.AutoSize = true;
            this.zahlungssperreChk.Location = new System.Drawing.Point(6, 29);
            this.zahlungssperreChk.Name = "zahlungssperreChk";
            this.zahlungssperreChk.Size = new System.Drawing.Size(99, 17);
            this.zahlungssperreChk.TabIndex = 2;
            this.zahlungssperreChk.Text = "Zahlungssperre";
            this.zahlungssperreChk.UseVisualStyleBackColor = true;
            // 
            // kreditorSkontosperreBetraglabel
            // 
            this.kreditorSkontosperreBetraglabel.AutoSize = true;
            this.kreditorSkontosperreBetraglabel.Location = new System.Drawing.Point(3, 6);
            this.kreditorSkontosperreBetraglabel.Name = "kreditorSkontosperreBetraglabel";
            this.kreditorSkontosperreBetraglabel.Size = new System.Drawing.Size(104, 13);
            this.kreditorSkontosperreBetraglabel.TabIndex = 0;
            this.kreditorSkontosperreBetraglabel.Text = "Betrag Skontosperre";
            // 
            // textBox2
            // 
            this.textBox2.Location = new System.Drawing.Point(187, 3);
            this.textBox2.MaxLength = 5;
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new System.Drawing.Size(47, 20);
            this.textBox2.TabIndex = 1;
            // 
            // skontoAllgemeinPanel
            // 
            this.skontoAllgemeinPanel.Controls.Add(this.tage1TextBox);
            this.skontoAllgemeinPanel.Controls.Add(this.tage5TextBox);
            this.skontoAllgemeinPanel.Controls.Add(this.label20);
            this.skontoAllgemeinPanel.Controls.Add(this.tage4TextBox);
            this.skontoAllgemeinPanel.Controls.Add(this.label19);
            this.skontoAllgemeinPanel.Controls.Add(this.tage3TextBox);
            this.skontoAllgemeinPanel.Controls.Add(this.label18);
            this.skontoAllgemeinPanel.Controls.Add(this.tage2TextBox);
            this.skontoAllgemeinPanel.Controls.Add(this.label17);
            this.skontoAllgemeinPanel.Controls.Add(this.label16);
            this.skontoAllgemeinPanel.Controls.Add(this.skonto5TextBox);
            this.skontoAllgemeinPanel.Controls.Add(this.label15);
            this.skontoAllgemeinPanel.Controls.Add(this.skonto4TextBox);
            this.skontoAllgemeinPanel.Controls.Add(this.label14);
            this.skontoAllgemeinPanel.Controls.Add(this.skonto3TextBox);
            this.skontoAllgemeinPanel.Controls.Add(this.label13);
            this.skontoAllgemeinPanel.Controls.Add(this.skonto2TextBox);
            this.skontoAllgemeinPanel.Controls.Add(this.label12);
            this.skontoAllgemeinPanel.Controls.Add(this.skonto1TextBox);
            this.skontoAllgemeinPanel.Controls.Add(this.label11);
            this.skontoAllgemeinPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.skontoAllgemeinPanel.Location = new System.Drawing.Point(3, 3);
            this.skontoAllgemeinPanel.Name = "skontoAllgemeinPanel";
            this.skontoAllgemeinPanel.Size = new System.Drawing.Size(334, 130);
            this.skontoAllgemeinPanel.TabIndex = 20;
            // 
            // tage1TextBox
            // 
            this.tage1TextBox.Location = new System.Drawing.Point(41, 3);
            this.tage1TextBox.MaxLength = 3;
            this.tage1TextBox.Name = "tage1TextBox";
            this.tage1TextBox.Size = new System.Drawing.Size(29, 20);
            this.tage1TextBox.TabIndex = 1;
            // 
            // tage5TextBox
            // 
            this.tage5TextBox.Location = new System.Drawing.Point(41, 107);
            this.tage5TextBox.MaxLength = 3;
            this.tage5TextBox.Name = "tage5TextBox";
            this.tage5TextBox.Size = new System.Drawing.Size(29, 20);
            this.tage5TextBox.TabIndex = 0;
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(129, 6);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(52, 13);
            this.label20.TabIndex = 2;
            this.label20.Text = "Skonto %";
            // 
            // tage4TextBox
            // 
            this.tage4TextBox.Location = new System.Drawing.Point(41, 81);
            this.tage4TextBox.MaxLength = 3;
            this.tage4TextBox.Name = "tage4TextBox";
            this.tage4TextBox.Size = new System.Drawing.Size(29, 20);
            this.tage4TextBox.TabIndex = 15;
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(3, 6);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(32, 13);
            this.label19.TabIndex = 0;
            this.label19.Text = "Tage";
            // 
            // tage3TextBox
            // 
            this.tage3TextBox.Location = new System.Drawing.Point(41, 55);
            this.tage3TextBox.MaxLength = 3;
            this.tage3TextBox.Name = "tage3TextBox";
            this.tage3TextBox.Size = new System.Drawing.Size(29, 20);
            this.tage3TextBox.TabIndex = 11;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(3, 32);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(32, 13);
            this.label18.TabIndex = 4;
            this.label18.Text = "Tage";
            // 
            // tage2TextBox
            // 
            this.tage2TextBox.Location = new System.Drawing.Point(41, 29);
            this.tage2TextBox.MaxLength = 3;
            this.tage2TextBox.Name = "tage2TextBox";
            this.tage2TextBox.Size = new System.Drawing.Size(29, 20);
            this.tage2TextBox.TabIndex = 5;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(3, 58);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(32, 13);
            this.label17.TabIndex = 8;
            this.label17.Text = "Tage";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(3, 84);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(32, 13);
            this.label16.TabIndex = 14;
            this.label16.Text = "Tage";
            // 
            // skonto5TextBox
            // 
            this.skonto5TextBox.Location = new System.Drawing.Point(187, 107);
            this.skonto5TextBox.MaxLength = 5;
            this.skonto5TextBox.Name = "skonto5TextBox";
            this.skonto5TextBox.Size = new System.Drawing.Size(47, 20);
            this.skonto5TextBox.TabIndex = 3;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(3, 110);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(32, 13);
            this.label15.TabIndex = 19;
            this.label15.Text = "Tage";
            // 
            // skonto4TextBox
            // 
            this.skonto4TextBox.Location = new System.Drawing.Point(187, 81);
            this.skonto4TextBox.MaxLength = 5;
            this.skonto4TextBox.Name = "skonto4TextBox";
            this.skonto4TextBox.Size = new System.Drawing.Size(47, 20);
            this.skonto4TextBox.TabIndex = 18;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(129, 32);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(52, 13);
            this.label14.TabIndex = 6;
            this.label14.Text = "Skonto %";
            // 
            // skonto3TextBox
            // 
            this.skonto3TextBox.Location = new System.Drawing.Point(187, 55);
            this.skonto3TextBox.MaxLength = 5;
            this.skonto3TextBox.Name = "skonto3TextBox";
            this.skonto3TextBox.Size = new System.Drawing.Size(47, 20);
            this.skonto3TextBox.TabIndex = 13;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(129, 58);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(52, 13);
            this.label13.TabIndex = 12;
            this.label13.Text = "Skonto %";
            // 
            // skonto2TextBox
            // 
            this.skonto2TextBox.Location = new System.Drawing.Point(187, 29);
            this.skonto2TextBox.MaxLength = 5;
            this.skonto2TextBox.Name = "skonto2TextBox";
            this.skonto2TextBox.Size = new System.Drawing.Size(47, 20);
            this.skonto2TextBox.TabIndex = 7;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(129, 84);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(52, 13);
            this.label12.TabIndex = 17;
            this.label12.Text = "Skonto %";
            // 
            // skonto1TextBox
            // 
            this.skonto1TextBox.Location = new System.Drawing.Point(187, 3);
            this.skonto1TextBox.MaxLength = 5;
            this.skonto1TextBox.Name = "skonto1TextBox";
            this.skonto1TextBox.Size = new System.Drawing.Size(47, 20);
            this.skonto1TextBox.TabIndex = 3;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(129, 110);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(52, 13);
            this.label11.TabIndex = 2;
            this.label11.Text = "Skonto %";
            // 
            // mahnbriefTabPage
            // 
            this.mahnbriefTabPage.Controls.Add(this.vollmachtsdatenbankRemoveBn);
            this.mahnbriefTabPage.Controls.Add(this.mVorlageAddButton);
            this.mahnbriefTabPage.Controls.Add(this.mhngOhneGebuehrChk);
            this.mahnbriefTabPage.Controls.Add(this.mhngOhneZinsenChk);
            this.mahnbriefTabPage.Controls.Add(this.mFremdwaehrungCheckBox);
            this.mahnbriefTabPage.Controls.Add(this.mMahnsperreCheckBox);
            this.mahnbriefTabPage.Controls.Add(this.mVorlageLabel);
            this.mahnbriefTabPage.Location = new System.Drawing.Point(4, 22);
            this.mahnbriefTabPage.Name = "mahnbriefTabPage";
            this.mahnbriefTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.mahnbriefTabPage.Size = new System.Drawing.Size(340, 421);
            this.mahnbriefTabPage.TabIndex = 3;
            this.mahnbriefTabPage.Text = "Mahnwesen";
            this.mahnbriefTabPage.UseVisualStyleBackColor = true;
            // 
            // mhngOhneGebuehrChk
            // 
            this.mhngOhneGebuehrChk.AutoSize = true;
            this.mhngOhneGebuehrChk.Location = new System.Drawing.Point(55, 55);
            this.mhngOhneGebuehrChk.Name = "mhngOhneGebuehrChk";
            this.mhngOhneGebuehrChk.Size = new System.Drawing.Size(113, 17);
            this.mhngOhneGebuehrChk.TabIndex = 26;
            this.mhngOhneGebuehrChk.Text = "ohne Mahngebühr";
            this.mhngOhneGebuehrChk.UseVisualStyleBackColor = true;
            // 
            // mhngOhneZinsenChk
            // 
            this.mhngOhneZinsenChk.AutoSize = true;
            this.mhngOhneZinsenChk.Location = new System.Drawing.Point(55, 78);
            this.mhngOhneZinsenChk.Name = "mhngOhneZinsenChk";
            this.mhngOhneZinsenChk.Size = new System.Drawing.Size(119, 17);
            this.mhngOhneZinsenChk.TabIndex = 28;
            this.mhngOhneZinsenChk.Text = "ohne Zinsbelastung";
            this.mhngOhneZinsenChk.UseVisualStyleBackColor = true;
            // 
            // mFremdwaehrungCheckBox
            // 
            this.mFremdwaehrungCheckBox.AutoSize = true;
            this.mFremdwaehrungCheckBox.Location = new System.Drawing.Point(55, 101);
            this.mFremdwaehrungCheckBox.Name = "mFremdwaehrungCheckBox";
            this.mFremdwaehrungCheckBox.Size = new System.Drawing.Size(96, 17);
            this.mFremdwaehrungCheckBox.TabIndex = 2;
            this.mFremdwaehrungCheckBox.Text = "Fremdwährung";
            this.mFremdwaehrungCheckBox.UseVisualStyleBackColor = true;
            // 
            // mMahnsperreCheckBox
            // 
            this.mMahnsperreCheckBox.AutoSize = true;
            this.mMahnsperreCheckBox.Location = new System.Drawing.Point(55, 32);
            this.mMahnsperreCheckBox.Name = "mMahnsperreCheckBox";
            this.mMahnsperreCheckBox.Size = new System.Drawing.Size(82, 17);
            this.mMahnsperreCheckBox.TabIndex = 2;
            this.mMahnsperreCheckBox.Text = "Mahnsperre";
            this.mMahnsperreCheckBox.UseVisualStyleBackColor = true;
            // 
            // mVorlageLabel
            // 
            this.mVorlageLabel.AutoSize = true;
            this.mVorlageLabel.Location = new System.Drawing.Point(6, 9);
            this.mVorlageLabel.Name = "mVorlageLabel";
            this.mVorlageLabel.Size = new System.Drawing.Size(43, 13);
            this.mVorlageLabel.TabIndex = 0;
            this.mVorlageLabel.Text = "Vorlage";
            this.mVorlageLabel.Visible = false;
            // 
            // datenToolStrip
            // 
            this.datenToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.datenToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.datenGueltigAbStripTxt,
            this.datenNewStripBn,
            this.datenEditStripBn,
            this.toolStripSeparator2,
            this.datenDelStripBn,
            this.toolStripSeparator1,
            this.datenLeftStripBn,
            this.datenRightStripBn});
            this.datenToolStrip.Location = new System.Drawing.Point(3, 3);
            this.datenToolStrip.Name = "datenToolStrip";
            this.datenToolStrip.Size = new System.Drawing.Size(348, 25);
            this.datenToolStrip.TabIndex = 0;
            this.datenToolStrip.Text = "toolStrip1";
            // 
            // datenGueltigAbStripTxt
            // 
            this.datenGueltigAbStripTxt.Name = "datenGueltigAbStripTxt";
            this.datenGueltigAbStripTxt.ReadOnly = true;
            this.datenGueltigAbStripTxt.Size = new System.Drawing.Size(100, 25);
            // 
            // datenNewStripBn
            // 
            this.datenNewStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.datenNewStripBn.Image = Resources.NewDocument;
            this.datenNewStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.datenNewStripBn.Name = "datenNewStripBn";
            this.datenNewStripBn.Size = new System.Drawing.Size(23, 22);
            this.datenNewStripBn.Text = "Neuen Zeitraum anlegen";
            this.datenNewStripBn.Click += new System.EventHandler(this.datenNewStripBn_Click);
            // 
            // datenEditStripBn
            // 
            this.datenEditStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.datenEditStripBn.Image = Resources.doc_edit;
            this.datenEditStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.datenEditStripBn.Name = "datenEditStripBn";
            this.datenEditStripBn.Size = new System.Drawing.Size(23, 22);
            this.datenEditStripBn.Text = "Gültigkeitsdatum ändern";
            this.datenEditStripBn.Click += new System.EventHandler(this.datenEditStripBn_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // datenDelStripBn
            // 
            this.datenDelStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.datenDelStripBn.Image = Resources.Delete;
            this.datenDelStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.datenDelStripBn.Name = "datenDelStripBn";
            this.datenDelStripBn.Size = new System.Drawing.Size(23, 22);
            this.datenDelStripBn.Text = "Zeitraum entfernen";
            this.datenDelStripBn.Click += new System.EventHandler(this.datenDelStripBn_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // datenLeftStripBn
            // 
            this.datenLeftStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.datenLeftStripBn.Image = Resources.arrow_left;
            this.datenLeftStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.datenLeftStripBn.Name = "datenLeftStripBn";
            this.datenLeftStripBn.Size = new System.Drawing.Size(23, 22);
            this.datenLeftStripBn.Text = "Vorherigen Zeitraum anzeigen";
            this.datenLeftStripBn.Click += new System.EventHandler(this.datenLeftStripBn_Click);
            // 
            // datenRightStripBn
            // 
            this.datenRightStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.datenRightStripBn.Image = Resources.arrow_right;
            this.datenRightStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.datenRightStripBn.Name = "datenRightStripBn";
            this.datenRightStripBn.Size = new System.Drawing.Size(23, 22);
            this.datenRightStripBn.Text = "Nächsten Zeitraum anzeigen";
            this.datenRightStripBn.Click += new System.EventHandler(this.datenRightStripBn_Click);
            // 
            // openFileDialog
            // 
            this.openFileDialog.FileName = "Mahnvorlage";
            // 
            // PersonenkontoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(386, 561);
            this.Controls.Add(this.editBaseControl);
            this.Controls.Add(this.buttonPanel);
            this.MinimumSize = new System.Drawing.Size(370, 445);
            this.Name = "PersonenkontoForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Personenkonto bearbeiten";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kontoBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.zeitraumsdatenBindingSource)).EndInit();
            this.buttonPanel.ResumeLayout(false);
            this.editBaseControl.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.allgemeinTabPage.ResumeLayout(false);
            this.allgemeinTabPage.PerformLayout();
            this.zeitraumTabPage.ResumeLayout(false);
            this.zeitraumTabPage.PerformLayout();
            this.zdtabControl.ResumeLayout(false);
            this.zdAllgemeinTabPage.ResumeLayout(false);
            this.zdAllgemeinTabPage.PerformLayout();
            this.zdBankverbindungenTabPage.ResumeLayout(false);
            this.bank5GroupBox.ResumeLayout(false);
            this.bank5GroupBox.PerformLayout();
            this.bank4GroupBox.ResumeLayout(false);
            this.bank4GroupBox.PerformLayout();
            this.bank3GroupBox.ResumeLayout(false);
            this.bank3GroupBox.PerformLayout();
            this.bank2GroupBox.ResumeLayout(false);
            this.bank2GroupBox.PerformLayout();
            this.bank1GroupBox.ResumeLayout(false);
            this.bank1GroupBox.PerformLayout();
            this.zdSkontotabPage.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.zhlgKreditorenPanel.ResumeLayout(false);
            this.zhlgKreditorenPanel.PerformLayout();
            this.skontoAllgemeinPanel.ResumeLayout(false);
            this.skontoAllgemeinPanel.PerformLayout();
            this.mahnbriefTabPage.ResumeLayout(false);
            this.mahnbriefTabPage.PerformLayout();
            this.datenToolStrip.ResumeLayout(false);
            this.datenToolStrip.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Small dialog with one text box and OK/Cancel buttons. One callback decides whether OK
        /// may close the dialog, and the other rewrites the text when the box loses focus.
        /// </summary>
        private sealed class InsertForm : Form
        {
            private readonly TextBox textTxt;
            private readonly Button abbrBn;
            private readonly Button okBn;

            /// <summary>
            /// Run by okBn_Click; the dialog closes with OK only when it returns true.
            /// </summary>
            private readonly CheckTextBoxValueCallBack textBoxTextCallBack;
            /// <summary>
            /// Run when the text box is left; its return value replaces the text.
            /// </summary>
            private readonly LeaveTextBoxCallBack leaveTextBoxCallBack;

            /// <summary>
            /// Check on OK returns whether the text is acceptable; the leave callback returns the
            /// text to show.
            /// </summary>
            internal delegate bool CheckTextBoxValueCallBack(string text);
            internal delegate string LeaveTextBoxCallBack(string text);

            /// <summary>
            /// Builds the controls by hand and stores the callbacks for the event handlers.
            /// </summary>
            internal InsertForm(CheckTextBoxValueCallBack textBoxTextCallBack, LeaveTextBoxCallBack leaveTextBoxCallBack)
            {
                this.textTxt = new TextBox();
                this.abbrBn = new Button();
                this.okBn = new Button();

                this.SuspendLayout();

                this.textTxt.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                this.textTxt.Location = new System.Drawing.Point(12, 12);
                this.textTxt.Size = new System.Drawing.Size(336, 20);
                this.textTxt.TabIndex = 0;
                // Enter moves focus to OK instead of confirming directly; leaving the box rewrites
                // the text.
                this.textTxt.KeyUp += this.textTxt_KeyUp;
                this.textTxt.Leave += this.textTxt_Leave;

                this.abbrBn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                this.abbrBn.Location = new System.Drawing.Point(273, 38);
                this.abbrBn.Size = new System.Drawing.Size(75, 23);
                this.abbrBn.TabIndex = 2;
                this.abbrBn.Text = "Abbrechen";
                this.abbrBn.UseVisualStyleBackColor = true;
                this.abbrBn.Click += this.abbrBn_Click;

                this.okBn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                this.okBn.Location = new System.Drawing.Point(192, 38);
                this.okBn.Size = new System.Drawing.Size(75, 23);
                this.okBn.TabIndex = 1;
                this.okBn.Text = "OK";
                this.okBn.UseVisualStyleBackColor = true;
                this.okBn.Click += this.okBn_Click;

                this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
                this.AutoScaleMode = AutoScaleMode.Font;
                this.ClientSize = new System.Drawing.Size(360, 74);
                this.Controls.Add(this.okBn);
                this.Controls.Add(this.abbrBn);
                this.Controls.Add(this.textTxt);
                this.FormBorderStyle = FormBorderStyle.FixedDialog;
                this.MaximizeBox = false;
                this.MinimizeBox = false;
                this.ShowIcon = false;
                this.ShowInTaskbar = false;
                this.StartPosition = FormStartPosition.CenterParent;
                this.ResumeLayout(false);
                this.PerformLayout();

                // The callbacks are called only from event handlers, which fire after
                // construction.
                this.textBoxTextCallBack = textBoxTextCallBack;
                this.leaveTextBoxCallBack = leaveTextBoxCallBack;
            }

            /// <summary>
            /// Direct access to the single text box, used to prefill it and to read the final date.
            /// </summary>
            public string TextBoxText
            {
                get => this.textTxt.Text;
                set => this.textTxt.Text = value;
            }

            /// <summary>
            /// Asks for a start date and returns true with gueltigAb set only after OK. On OK,
            /// parsing must succeed; the edited period's own date is accepted; any other date for
            /// which the account already has data is refused.
            /// </summary>
            internal static bool ShowDialogGueltigAb(IWin32Window owner, Vallalia.Rechnungswesen.Personenkonto personenkonto, Vallalia.Rechnungswesen.Personenkontodaten personenkontoDaten,
                ref DateTime gueltigAb)
            {
                // Accepted inputs, parsed with the current culture. Example: "010224", "01022024",
                // "01.02.24" and "01.02.2024" all give 01.02.2024; two-digit years follow the
                // culture's calendar.
                string[] formats = new[] { "ddMMyy", "ddMMyyyy", "dd.MM.yy", "dd.MM.yyyy" };

                // Leaving the box turns any accepted format into dd.MM.yyyy and empties text that
                // does not parse.
                LeaveTextBoxCallBack leaveTextBoxDg = delegate (string text)
                {
                    text = text.Trim();
                    if (DateTime.TryParseExact(text, formats, null, DateTimeStyles.None, out var dt))
                    {
                        return dt.ToString("dd.MM.yyyy");
                    }
                    return string.Empty;
                };

                // The OK check shows a message and returns false for bad or already used dates.
                using (var insertForm = new InsertForm(delegate (string text)
                {
                    text = text.Trim();
                    if (DateTime.TryParseExact(text, formats, null, DateTimeStyles.None, out var dt) == false)
                    {
                        MessageBox.Show("Bitte geben Sie ein gültiges Datum an.", "Kein Datum angegeben.");
                        return false;
                    }

                    // Redating a period to its own current date is always accepted.
                    if (personenkontoDaten != null)
                    {
                        if (personenkontoDaten.GueltigAb.Date == dt.Date)
                        {
                            return true;
                        }
                    }

                    // New periods, and periods moved to another date, must not reuse a date that
                    // already has data.
                    if (personenkonto.ExistsDaten(dt))
                    {
                        MessageBox.Show("Zum angegebenem Gültigskeitsdatum existieren bereits Daten", "Gültigskeitsdatum bereits vergeben.");
                        return false;
                    }

                    return true;
                }, leaveTextBoxDg))
                {
                    // The title tells new-period entry apart from redating.
                    insertForm.Text = personenkontoDaten == null
                        ? "Gültig ab für den neuen Gültigkeitszeitraum angeben"
                        : "Gültig ab für den akt. Gültigkeitszeitraum ändern";
                    // MinValue means no default, so the box starts empty.
                    insertForm.TextBoxText = gueltigAb > DateTime.MinValue
                        ? gueltigAb.ToString("dd.MM.yyyy")
                        : string.Empty;

                    if (insertForm.ShowDialog(owner) == DialogResult.OK)
                    {
                        // The return value is not checked, because the OK callback already
                        // accepted this text.
                        DateTime.TryParseExact(insertForm.TextBoxText.Trim(), formats, null, DateTimeStyles.None, out gueltigAb);
                        return true;
                    }
                }
                return false;
            }

            #region Event handling

            /// <summary>
            /// Closing a modal dialog without a result gives DialogResult.Cancel, so
            /// ShowDialogGueltigAb returns false.
            /// </summary>
            private void abbrBn_Click(object sender, EventArgs e)
            {
                Close();
            }

            /// <summary>
            /// Closes with OK only when the check callback accepts the text; otherwise the dialog
            /// stays open.
            /// </summary>
            private void okBn_Click(object sender, EventArgs e)
            {
                if (textBoxTextCallBack(this.TextBoxText))
                {
                    this.DialogResult = DialogResult.OK;
                    Close();
                }
            }

            /// <summary>
            /// Clicking OK moves focus away first, so the check on OK normally sees the rewritten
            /// text; unparsable input has by then become empty and triggers the date message.
            /// </summary>
            private void textTxt_Leave(object sender, EventArgs e)
            {
                this.textTxt.Text = leaveTextBoxCallBack(this.textTxt.Text);
            }

            /// <summary>
            /// Enter only moves focus to OK, which also runs the leave rewrite; a further Enter
            /// then activates the focused button.
            /// </summary>
            private void textTxt_KeyUp(object sender, KeyEventArgs e)
            {
                if (e.KeyCode == Keys.Return)
                {
                    this.okBn.Focus();
                }
            }

            #endregion
        }
    }
}
