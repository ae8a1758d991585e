namespace DrariRia.Controls.Edit
{
    partial class EditMdBestandDarlehenControl
    {
        /// <summary>
        /// Initialisiert die Komponenten.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditMdBestandDarlehenControl));
            this.bezeichnungTextBox = new System.Windows.Forms.TextBox();
            this.bezeichnungLabel = new System.Windows.Forms.Label();
            this.beschreibungTextBox = new System.Windows.Forms.TextBox();
            this.beschreibungLabel = new System.Windows.Forms.Label();
            this.zugangVonTextBox = new System.Windows.Forms.TextBox();
            this.zugangVonLabel = new System.Windows.Forms.Label();
            this.nummerTextBox = new System.Windows.Forms.TextBox();
            this.nummerLabel = new System.Windows.Forms.Label();
            this.kontoTextBox = new System.Windows.Forms.TextBox();
            this.kontoLabel = new System.Windows.Forms.Label();
            this.zustaendigTextBox = new System.Windows.Forms.TextBox();
            this.zustaendigLabel = new System.Windows.Forms.Label();
            this.darlehensummeTextBox = new System.Windows.Forms.TextBox();
            this.darlehensummeLabel = new System.Windows.Forms.Label();
            this.disagioTextBox = new System.Windows.Forms.TextBox();
            this.disagioLabel = new System.Windows.Forms.Label();
            this.auszahlungsbetragTextBox = new System.Windows.Forms.TextBox();
            this.auszahlungsbetragLabel = new System.Windows.Forms.Label();
            this.beginndatumTextBox = new System.Windows.Forms.TextBox();
            this.beginndatumLabel = new System.Windows.Forms.Label();
            this.laufzeitartComboBox = new System.Windows.Forms.ComboBox();
            this.laufzeitTextBox = new System.Windows.Forms.TextBox();
            this.laufzeitLabel = new System.Windows.Forms.Label();
            this.zinsintervallBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.zinsintervallToolStrip = new System.Windows.Forms.ToolStrip();
            this.addZeitintervallToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.removeZeitintervallToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.sumMaxSondertilgungPanel = new System.Windows.Forms.Panel();
            this.verbleibendeSondertilgungTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.geleisteteSondertilgungTextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxsumMaxSondertilgungTextBox = new System.Windows.Forms.TextBox();
            this.sumMaxSondertilgungLabel = new System.Windows.Forms.Label();
            this.selSbButton = new System.Windows.Forms.Button();
            this.selKontoButton = new System.Windows.Forms.Button();
            this.darlehenErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.datumBisTextBox = new System.Windows.Forms.TextBox();
            this.datumAbTextBox = new System.Windows.Forms.TextBox();
            this.sondertilgungCheckBox = new System.Windows.Forms.CheckBox();
            this.artComboBox = new System.Windows.Forms.ComboBox();
            this.tilgungProzentTextBox = new System.Windows.Forms.TextBox();
            this.rateTextBox = new System.Windows.Forms.TextBox();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.allgemeinTabPage = new System.Windows.Forms.TabPage();
            this.tilgungZusatzPanel = new System.Windows.Forms.Panel();
            this.tilgungsProzentLabel = new System.Windows.Forms.Label();
            this.annuitaetZusatzPanel = new System.Windows.Forms.Panel();
            this.rateLabel = new System.Windows.Forms.Label();
            this.allgeimeinPanel = new System.Windows.Forms.Panel();
            this.kontenAusVpCheckBox = new System.Windows.Forms.CheckBox();
            this.kontoAusVpLabel = new System.Windows.Forms.Label();
            this.zugangVonSplitButton = new Vallalia.Common.Controls.SplitButton();
            this.zugangVonContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.zugangVonPersonToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zugangVonBankToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zugangVonGemeindeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zahlungintervallLabel = new System.Windows.Forms.Label();
            this.artLabel = new System.Windows.Forms.Label();
            this.zinskontoSelButton = new System.Windows.Forms.Button();
            this.ktoblattZinsButton = new System.Windows.Forms.Button();
            this.ktoblattKontoButton = new System.Windows.Forms.Button();
            this.sondertilgungLabel = new System.Windows.Forms.Label();
            this.zinskontoLabel = new System.Windows.Forms.Label();
            this.zinskontoTextBox = new System.Windows.Forms.TextBox();
            this.zahlungsintervallComboBox = new System.Windows.Forms.ComboBox();
            this.zinsintervallTabPage = new System.Windows.Forms.TabPage();
            this.zinsintervallGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.sondertilgungTabPage = new System.Windows.Forms.TabPage();
            this.sondertilgungGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.planSondertilgungBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.planSondertilgungToolStrip = new System.Windows.Forms.ToolStrip();
            this.addPlanSondertilgungToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.removePlanSondertilgungToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.ratentilgungTabPage = new System.Windows.Forms.TabPage();
            this.ratentilgungGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.sicherheitTabPage = new System.Windows.Forms.TabPage();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.sicherheitenGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.sicherheitenBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.sicherheitToolStrip = new System.Windows.Forms.ToolStrip();
            this.addSicherheitToolStripDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.removeBestandToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.buergschaftPanel = new System.Windows.Forms.Panel();
            this.buergschaftBetragTextBox = new System.Windows.Forms.TextBox();
            this.buergschaftPersonTextBox = new System.Windows.Forms.TextBox();
            this.buergschaftBetragLabel = new System.Windows.Forms.Label();
            this.buergschaftPersonLabel = new System.Windows.Forms.Label();
            this.buergschaftPersonSelButton = new System.Windows.Forms.Button();
            this.festgeldPanel = new System.Windows.Forms.Panel();
            this.kontoinhaberTextBox = new System.Windows.Forms.TextBox();
            this.bankverbindungBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.kontoinhaberLabel = new System.Windows.Forms.Label();
            this.ktoNrTextBox = new System.Windows.Forms.TextBox();
            this.kontonummerLabel = new System.Windows.Forms.Label();
            this.festgeldBetragTextBox = new System.Windows.Forms.TextBox();
            this.festgeldbetragLabel = new System.Windows.Forms.Label();
            this.festgeldBankSelButton = new System.Windows.Forms.Button();
            this.festgeldBankTextBox = new System.Windows.Forms.TextBox();
            this.festgeldBankLabel = new System.Windows.Forms.Label();
            this.hypothekPanel = new System.Windows.Forms.Panel();
            this.hypothekSelButton = new System.Windows.Forms.Button();
            this.hypothekTextBox = new System.Windows.Forms.TextBox();
            this.hypothekLabel = new System.Windows.Forms.Label();
            this.grundschuldPanel = new System.Windows.Forms.Panel();
            this.grundstueckSelButton = new System.Windows.Forms.Button();
            this.grundstueckTextBox = new System.Windows.Forms.TextBox();
            this.grundstueckLabel = new System.Windows.Forms.Label();
            this.datumPanel = new System.Windows.Forms.Panel();
            this.datumBisLabel = new System.Windows.Forms.Label();
            this.datumAbLabel = new System.Windows.Forms.Label();
            this.divider1 = new Vallalia.Common.Controls.Divider();
            this.kostenstellenTabPage = new System.Windows.Forms.TabPage();
            this.kostenstelleGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.kostenstellenBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.kostenstelleToolStrip = new System.Windows.Forms.ToolStrip();
            this.addKostenstelleToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.removeKostenstelleToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.verteiltToolStripLabel = new System.Windows.Forms.ToolStripLabel();
            this.infoImageToolStripLabel = new System.Windows.Forms.ToolStripLabel();
            this.erfassungskorrekturTabPage = new System.Windows.Forms.TabPage();
            this.erfassungskorrekturenGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.erfassungskorrekturenBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.korrekturToolStrip = new System.Windows.Forms.ToolStrip();
            this.addKorrekturToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.removeKorrekturToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.erfassungenTabPage = new System.Windows.Forms.TabPage();
            this.planungsuebersichtTabPage = new System.Windows.Forms.TabPage();
            this.mdBestandDarlehenErfassungenControl = new DrariRia.Design.MdBestandDarlehenErfassungenControl();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.sicherheitenErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.buttonToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.darlehenBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.planungControl = new DrariRia.Design.MdBestandDarlehenErfassungenControl();
            ((System.ComponentModel.ISupportInitialize)(this.zinsintervallBindingSource)).BeginInit();
            this.zinsintervallToolStrip.SuspendLayout();
            this.sumMaxSondertilgungPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.darlehenErrorProvider)).BeginInit();
            this.tabControl.SuspendLayout();
            this.allgemeinTabPage.SuspendLayout();
            this.tilgungZusatzPanel.SuspendLayout();
            this.annuitaetZusatzPanel.SuspendLayout();
            this.allgeimeinPanel.SuspendLayout();
            this.zugangVonContextMenuStrip.SuspendLayout();
            this.zinsintervallTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.zinsintervallGrid)).BeginInit();
            this.sondertilgungTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sondertilgungGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.planSondertilgungBindingSource)).BeginInit();
            this.planSondertilgungToolStrip.SuspendLayout();
            this.ratentilgungTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ratentilgungGrid)).BeginInit();
            this.sicherheitTabPage.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sicherheitenGrid)).BeginInit();
            this.sicherheitToolStrip.SuspendLayout();
            this.buergschaftPanel.SuspendLayout();
            this.festgeldPanel.SuspendLayout();
            this.hypothekPanel.SuspendLayout();
            this.grundschuldPanel.SuspendLayout();
            this.datumPanel.SuspendLayout();
            this.kostenstellenTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kostenstelleGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kostenstellenBindingSource)).BeginInit();
            this.kostenstelleToolStrip.SuspendLayout();
            this.erfassungskorrekturTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.erfassungskorrekturenGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.erfassungskorrekturenBindingSource)).BeginInit();
            this.korrekturToolStrip.SuspendLayout();
            this.erfassungenTabPage.SuspendLayout();
            this.planungsuebersichtTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sicherheitenErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.darlehenBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sicherheitenBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bankverbindungBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // bezeichnungTextBox
            // 
            this.bezeichnungTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.darlehenBindingSource, "Bezeichnung", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.darlehenErrorProvider.SetIconAlignment(this.bezeichnungTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.bezeichnungTextBox.Location = new System.Drawing.Point(134, 6);
            this.bezeichnungTextBox.MaxLength = 50;
            this.bezeichnungTextBox.Name = "bezeichnungTextBox";
            this.bezeichnungTextBox.Size = new System.Drawing.Size(188, 20);
            this.bezeichnungTextBox.TabIndex = 1;
            this.bezeichnungTextBox.Validated += new System.EventHandler(this.bezeichnungTextBox_Validated);
            // 
            // bezeichnungLabel
            // 
            this.bezeichnungLabel.AutoSize = true;
            this.bezeichnungLabel.Location = new System.Drawing.Point(3, 9);
            this.bezeichnungLabel.Name = "bezeichnungLabel";
            this.bezeichnungLabel.Size = new System.Drawing.Size(69, 13);
            this.bezeichnungLabel.TabIndex = 0;
            this.bezeichnungLabel.Text = "Bezeichnung";
            // 
            // beschreibungTextBox
            // 
            this.beschreibungTextBox.AcceptsReturn = true;
            this.beschreibungTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.darlehenBindingSource, "Beschreibung", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.darlehenErrorProvider.SetIconAlignment(this.beschreibungTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.beschreibungTextBox.Location = new System.Drawing.Point(134, 32);
            this.beschreibungTextBox.MaxLength = 255;
            this.beschreibungTextBox.Multiline = true;
            this.beschreibungTextBox.Name = "beschreibungTextBox";
            this.beschreibungTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.beschreibungTextBox.Size = new System.Drawing.Size(353, 50);
            this.beschreibungTextBox.TabIndex = 3;
            // 
            // beschreibungLabel
            // 
            this.beschreibungLabel.AutoSize = true;
            this.beschreibungLabel.Location = new System.Drawing.Point(3, 35);
            this.beschreibungLabel.Name = "beschreibungLabel";
            this.beschreibungLabel.Size = new System.Drawing.Size(72, 13);
            this.beschreibungLabel.TabIndex = 2;
            this.beschreibungLabel.Text = "Beschreibung";
            // 
            // zugangVonTextBox
            // 
            this.zugangVonTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.darlehenBindingSource, "ZugangVonString", true));
            this.darlehenErrorProvider.SetIconAlignment(this.zugangVonTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.zugangVonTextBox.Location = new System.Drawing.Point(134, 88);
            this.zugangVonTextBox.Name = "zugangVonTextBox";
            this.zugangVonTextBox.ReadOnly = true;
            this.zugangVonTextBox.Size = new System.Drawing.Size(188, 20);
            this.zugangVonTextBox.TabIndex = 5;
            this.zugangVonTextBox.TabStop = false;
            // 
            // zugangVonLabel
            // 
            this.zugangVonLabel.AutoSize = true;
            this.zugangVonLabel.Location = new System.Drawing.Point(3, 91);
            this.zugangVonLabel.Name = "zugangVonLabel";
            this.zugangVonLabel.Size = new System.Drawing.Size(65, 13);
            this.zugangVonLabel.TabIndex = 4;
            this.zugangVonLabel.Text = "Zugang von";
            // 
            // nummerTextBox
            // 
            this.nummerTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.darlehenBindingSource, "Nummer", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.darlehenErrorProvider.SetIconAlignment(this.nummerTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.nummerTextBox.Location = new System.Drawing.Point(134, 114);
            this.nummerTextBox.MaxLength = 30;
            this.nummerTextBox.Name = "nummerTextBox";
            this.nummerTextBox.Size = new System.Drawing.Size(188, 20);
            this.nummerTextBox.TabIndex = 8;
            // 
            // nummerLabel
            // 
            this.nummerLabel.AutoSize = true;
            this.nummerLabel.Location = new System.Drawing.Point(3, 117);
            this.nummerLabel.Name = "nummerLabel";
            this.nummerLabel.Size = new System.Drawing.Size(92, 13);
            this.nummerLabel.TabIndex = 7;
            this.nummerLabel.Text = "Darlehensnummer";
            // 
            // kontoTextBox
            // 
            this.darlehenErrorProvider.SetIconAlignment(this.kontoTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.kontoTextBox.Location = new System.Drawing.Point(134, 163);
            this.kontoTextBox.Name = "kontoTextBox";
            this.kontoTextBox.ReadOnly = true;
            this.kontoTextBox.Size = new System.Drawing.Size(87, 20);
            this.kontoTextBox.TabIndex = 10;
            this.kontoTextBox.TabStop = false;
            // 
            // kontoLabel
            // 
            this.kontoLabel.AutoSize = true;
            this.kontoLabel.Location = new System.Drawing.Point(3, 166);
            this.kontoLabel.Name = "kontoLabel";
            this.kontoLabel.Size = new System.Drawing.Size(35, 13);
            this.kontoLabel.TabIndex = 9;
            this.kontoLabel.Text = "Konto";
            // 
            // zustaendigTextBox
            // 
            this.zustaendigTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.darlehenBindingSource, "Zustaendig", true));
            this.darlehenErrorProvider.SetIconAlignment(this.zustaendigTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.zustaendigTextBox.Location = new System.Drawing.Point(134, 216);
            this.zustaendigTextBox.Name = "zustaendigTextBox";
            this.zustaendigTextBox.ReadOnly = true;
            this.zustaendigTextBox.Size = new System.Drawing.Size(188, 20);
            this.zustaendigTextBox.TabIndex = 21;
            this.zustaendigTextBox.TabStop = false;
            // 
            // zustaendigLabel
            // 
            this.zustaendigLabel.AutoSize = true;
            this.zustaendigLabel.Location = new System.Drawing.Point(3, 219);
            this.zustaendigLabel.Name = "zustaendigLabel";
            this.zustaendigLabel.Size = new System.Drawing.Size(54, 13);
            this.zustaendigLabel.TabIndex = 20;
            this.zustaendigLabel.Text = "Zuständig";
            // 
            // darlehensummeTextBox
            // 
            this.darlehensummeTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.darlehenBindingSource, "Darlehensumme", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged, null, "N2"));
            this.darlehenErrorProvider.SetIconAlignment(this.darlehensummeTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.darlehensummeTextBox.Location = new System.Drawing.Point(134, 242);
            this.darlehensummeTextBox.MaxLength = 11;
            this.darlehensummeTextBox.Name = "darlehensummeTextBox";
            this.darlehensummeTextBox.Size = new System.Drawing.Size(87, 20);
            this.darlehensummeTextBox.TabIndex = 24;
            this.darlehensummeTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // darlehensummeLabel
            // 
            this.darlehensummeLabel.AutoSize = true;
            this.darlehensummeLabel.Location = new System.Drawing.Point(3, 245);
            this.darlehensummeLabel.Name = "darlehensummeLabel";
            this.darlehensummeLabel.Size = new System.Drawing.Size(83, 13);
            this.darlehensummeLabel.TabIndex = 23;
            this.darlehensummeLabel.Text = "Darlehensumme";
            // 
            // disagioTextBox
            // 
            this.disagioTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.darlehenBindingSource, "Disagio", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged, null, "N2"));
            this.darlehenErrorProvider.SetIconAlignment(this.disagioTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.disagioTextBox.Location = new System.Drawing.Point(134, 268);
            this.disagioTextBox.MaxLength = 10;
            this.disagioTextBox.Name = "disagioTextBox";
            this.disagioTextBox.Size = new System.Drawing.Size(87, 20);
            this.disagioTextBox.TabIndex = 26;
            this.disagioTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // disagioLabel
            // 
            this.disagioLabel.AutoSize = true;
            this.disagioLabel.Location = new System.Drawing.Point(3, 271);
            this.disagioLabel.Name = "disagioLabel";
            this.disagioLabel.Size = new System.Drawing.Size(42, 13);
            this.disagioLabel.TabIndex = 25;
            this.disagioLabel.Text = "Disagio";
            // 
            // auszahlungsbetragTextBox
            // 
            this.auszahlungsbetragTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.darlehenBindingSource, "Auszahlungsbetrag", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged, null, "N2"));
            this.darlehenErrorProvider.SetIconAlignment(this.auszahlungsbetragTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.auszahlungsbetragTextBox.Location = new System.Drawing.Point(134, 294);
            this.auszahlungsbetragTextBox.Name = "auszahlungsbetragTextBox";
            this.auszahlungsbetragTextBox.ReadOnly = true;
            this.auszahlungsbetragTextBox.Size = new System.Drawing.Size(87, 20);
            this.auszahlungsbetragTextBox.TabIndex = 28;
            this.auszahlungsbetragTextBox.TabStop = false;
            this.auszahlungsbetragTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // auszahlungsbetragLabel
            // 
            this.auszahlungsbetragLabel.AutoSize = true;
            this.auszahlungsbetragLabel.Location = new System.Drawing.Point(3, 297);
            this.auszahlungsbetragLabel.Name = "auszahlungsbetragLabel";
            this.auszahlungsbetragLabel.Size = new System.Drawing.Size(97, 13);
            this.auszahlungsbetragLabel.TabIndex = 27;
            this.auszahlungsbetragLabel.Text = "Auszahlungsbetrag";
            // 
            // beginndatumTextBox
            // 
            this.beginndatumTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.darlehenBindingSource, "Beginndatum", true));
            this.darlehenErrorProvider.SetIconAlignment(this.beginndatumTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.beginndatumTextBox.Location = new System.Drawing.Point(134, 320);
            this.beginndatumTextBox.MaxLength = 10;
            this.beginndatumTextBox.Name = "beginndatumTextBox";
            this.beginndatumTextBox.Size = new System.Drawing.Size(87, 20);
            this.beginndatumTextBox.TabIndex = 30;
            // 
            // beginndatumLabel
            // 
            this.beginndatumLabel.AutoSize = true;
            this.beginndatumLabel.Location = new System.Drawing.Point(3, 323);
            this.beginndatumLabel.Name = "beginndatumLabel";
            this.beginndatumLabel.Size = new System.Drawing.Size(69, 13);
            this.beginndatumLabel.TabIndex = 29;
            this.beginndatumLabel.Text = "Beginndatum";
            // 
            // laufzeitartComboBox
            // 
            this.laufzeitartComboBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.darlehenBindingSource, "Laufzeitart", true));
            this.laufzeitartComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.laufzeitartComboBox.FormattingEnabled = true;
            this.laufzeitartComboBox.Location = new System.Drawing.Point(227, 346);
            this.laufzeitartComboBox.Name = "laufzeitartComboBox";
            this.laufzeitartComboBox.Size = new System.Drawing.Size(87, 21);
            this.laufzeitartComboBox.TabIndex = 33;
            // 
            // laufzeitTextBox
            // 
            this.laufzeitTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.darlehenBindingSource, "Laufzeit", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.darlehenErrorProvider.SetIconAlignment(this.laufzeitTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.laufzeitTextBox.Location = new System.Drawing.Point(134, 346);
            this.laufzeitTextBox.MaxLength = 3;
            this.laufzeitTextBox.Name = "laufzeitTextBox";
            this.laufzeitTextBox.Size = new System.Drawing.Size(87, 20);
            this.laufzeitTextBox.TabIndex = 32;
            this.laufzeitTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.laufzeitTextBox_KeyDown);
            // 
            // laufzeitLabel
            // 
            this.laufzeitLabel.AutoSize = true;
            this.laufzeitLabel.Location = new System.Drawing.Point(3, 349);
            this.laufzeitLabel.Name = "laufzeitLabel";
            this.laufzeitLabel.Size = new System.Drawing.Size(44, 13);
            this.laufzeitLabel.TabIndex = 31;
            this.laufzeitLabel.Text = "Laufzeit";
            // 
            // zinsintervallToolStrip
            // 
            this.zinsintervallToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.zinsintervallToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addZeitintervallToolStripButton,
            this.removeZeitintervallToolStripButton});
            this.zinsintervallToolStrip.Location = new System.Drawing.Point(3, 3);
            this.zinsintervallToolStrip.Name = "zinsintervallToolStrip";
            this.zinsintervallToolStrip.Size = new System.Drawing.Size(769, 25);
            this.zinsintervallToolStrip.TabIndex = 0;
            this.zinsintervallToolStrip.Text = "toolStrip1";
            // 
            // addZeitintervallToolStripButton
            // 
            this.addZeitintervallToolStripButton.Image = global::Vallalia.Properties.Resources.cp_add;
            this.addZeitintervallToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addZeitintervallToolStripButton.Name = "addZeitintervallToolStripButton";
            this.addZeitintervallToolStripButton.Size = new System.Drawing.Size(154, 22);
            this.addZeitintervallToolStripButton.Text = "Zinsintervall hinzufügen";
            this.addZeitintervallToolStripButton.Click += new System.EventHandler(this.addZeitintervallToolStripButton_Click);
            // 
            // removeZeitintervallToolStripButton
            // 
            this.removeZeitintervallToolStripButton.Image = global::Vallalia.Properties.Resources.cp_delete;
            this.removeZeitintervallToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.removeZeitintervallToolStripButton.Name = "removeZeitintervallToolStripButton";
            this.removeZeitintervallToolStripButton.Size = new System.Drawing.Size(145, 22);
            this.removeZeitintervallToolStripButton.Text = "Zinsintervall entfernen";
            this.removeZeitintervallToolStripButton.Click += new System.EventHandler(this.removeZeitintervallToolStripButton_Click);
            // 
            // sumMaxSondertilgungPanel
            // 
            this.sumMaxSondertilgungPanel.BackColor = System.Drawing.Color.Transparent;
            this.sumMaxSondertilgungPanel.Controls.Add(this.verbleibendeSondertilgungTextBox);
            this.sumMaxSondertilgungPanel.Controls.Add(this.label2);
            this.sumMaxSondertilgungPanel.Controls.Add(this.geleisteteSondertilgungTextBox);
            this.sumMaxSondertilgungPanel.Controls.Add(this.label1);
            this.sumMaxSondertilgungPanel.Controls.Add(this.textBoxsumMaxSondertilgungTextBox);
            this.sumMaxSondertilgungPanel.Controls.Add(this.sumMaxSondertilgungLabel);
            this.sumMaxSondertilgungPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.sumMaxSondertilgungPanel.Location = new System.Drawing.Point(3, 3);
            this.sumMaxSondertilgungPanel.Name = "sumMaxSondertilgungPanel";
            this.sumMaxSondertilgungPanel.Size = new System.Drawing.Size(769, 80);
            this.sumMaxSondertilgungPanel.TabIndex = 0;
            // 
            // verbleibendeSondertilgungTextBox
            // 
            this.verbleibendeSondertilgungTextBox.Location = new System.Drawing.Point(188, 55);
            this.verbleibendeSondertilgungTextBox.MaxLength = 10;
            this.verbleibendeSondertilgungTextBox.Name = "verbleibendeSondertilgungTextBox";
            this.verbleibendeSondertilgungTextBox.ReadOnly = true;
            this.verbleibendeSondertilgungTextBox.Size = new System.Drawing.Size(119, 20);
            this.verbleibendeSondertilgungTextBox.TabIndex = 5;
            this.verbleibendeSondertilgungTextBox.TabStop = false;
            this.verbleibendeSondertilgungTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 58);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(137, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Verbleibende Sondertilgung";
            // 
            // geleisteteSondertilgungTextBox
            // 
            this.geleisteteSondertilgungTextBox.Location = new System.Drawing.Point(188, 29);
            this.geleisteteSondertilgungTextBox.MaxLength = 10;
            this.geleisteteSondertilgungTextBox.Name = "geleisteteSondertilgungTextBox";
            this.geleisteteSondertilgungTextBox.ReadOnly = true;
            this.geleisteteSondertilgungTextBox.Size = new System.Drawing.Size(119, 20);
            this.geleisteteSondertilgungTextBox.TabIndex = 3;
            this.geleisteteSondertilgungTextBox.TabStop = false;
            this.geleisteteSondertilgungTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 32);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(155, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Bereits geleistete Sondertilgung";
            // 
            // textBoxsumMaxSondertilgungTextBox
            // 
            this.textBoxsumMaxSondertilgungTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.darlehenBindingSource, "MaxSumSondertilgung", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged, null, "N2"));
            this.textBoxsumMaxSondertilgungTextBox.Location = new System.Drawing.Point(188, 3);
            this.textBoxsumMaxSondertilgungTextBox.MaxLength = 10;
            this.textBoxsumMaxSondertilgungTextBox.Name = "textBoxsumMaxSondertilgungTextBox";
            this.textBoxsumMaxSondertilgungTextBox.Size = new System.Drawing.Size(119, 20);
            this.textBoxsumMaxSondertilgungTextBox.TabIndex = 1;
            this.textBoxsumMaxSondertilgungTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBoxsumMaxSondertilgungTextBox.Validated += new System.EventHandler(this.textBoxsumMaxSondertilgungTextBox_Validated);
            // 
            // sumMaxSondertilgungLabel
            // 
            this.sumMaxSondertilgungLabel.AutoSize = true;
            this.sumMaxSondertilgungLabel.Location = new System.Drawing.Point(3, 6);
            this.sumMaxSondertilgungLabel.Name = "sumMaxSondertilgungLabel";
            this.sumMaxSondertilgungLabel.Size = new System.Drawing.Size(156, 13);
            this.sumMaxSondertilgungLabel.TabIndex = 0;
            this.sumMaxSondertilgungLabel.Text = "Summe maximale Sondertilgung";
            // 
            // selSbButton
            // 
            this.selSbButton.Location = new System.Drawing.Point(328, 214);
            this.selSbButton.Name = "selSbButton";
            this.selSbButton.Size = new System.Drawing.Size(26, 23);
            this.selSbButton.TabIndex = 22;
            this.selSbButton.Text = "...";
            this.buttonToolTip.SetToolTip(this.selSbButton, "Auswahl eines zuständigen Sachbearbeiters");
            this.selSbButton.UseVisualStyleBackColor = true;
            this.selSbButton.Click += new System.EventHandler(this.selSbButton_Click);
            // 
            // selKontoButton
            // 
            this.selKontoButton.Location = new System.Drawing.Point(227, 161);
            this.selKontoButton.Name = "selKontoButton";
            this.selKontoButton.Size = new System.Drawing.Size(26, 23);
            this.selKontoButton.TabIndex = 11;
            this.selKontoButton.Text = "...";
            this.buttonToolTip.SetToolTip(this.selKontoButton, "Auswahl eines Kontos");
            this.selKontoButton.UseVisualStyleBackColor = true;
            this.selKontoButton.Click += new System.EventHandler(this.selKontoButton_Click);
            // 
            // darlehenErrorProvider
            // 
            this.darlehenErrorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.darlehenErrorProvider.ContainerControl = this;
            this.darlehenErrorProvider.DataSource = this.darlehenBindingSource;
            // 
            // datumBisTextBox
            // 
            this.sicherheitenErrorProvider.SetIconAlignment(this.datumBisTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.darlehenErrorProvider.SetIconAlignment(this.datumBisTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.datumBisTextBox.Location = new System.Drawing.Point(106, 29);
            this.datumBisTextBox.MaxLength = 11;
            this.datumBisTextBox.Name = "datumBisTextBox";
            this.datumBisTextBox.Size = new System.Drawing.Size(100, 20);
            this.datumBisTextBox.TabIndex = 3;
            // 
            // datumAbTextBox
            // 
            this.sicherheitenErrorProvider.SetIconAlignment(this.datumAbTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.darlehenErrorProvider.SetIconAlignment(this.datumAbTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.datumAbTextBox.Location = new System.Drawing.Point(106, 3);
            this.datumAbTextBox.MaxLength = 11;
            this.datumAbTextBox.Name = "datumAbTextBox";
            this.datumAbTextBox.Size = new System.Drawing.Size(100, 20);
            this.datumAbTextBox.TabIndex = 1;
            // 
            // sondertilgungCheckBox
            // 
            this.sondertilgungCheckBox.AutoSize = true;
            this.sondertilgungCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.darlehenBindingSource, "SondertilgungMoeglich", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.sicherheitenErrorProvider.SetIconAlignment(this.sondertilgungCheckBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.darlehenErrorProvider.SetIconAlignment(this.sondertilgungCheckBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.sondertilgungCheckBox.Location = new System.Drawing.Point(134, 427);
            this.sondertilgungCheckBox.Name = "sondertilgungCheckBox";
            this.sondertilgungCheckBox.Size = new System.Drawing.Size(15, 14);
            this.sondertilgungCheckBox.TabIndex = 37;
            this.sondertilgungCheckBox.UseVisualStyleBackColor = true;
            // 
            // artComboBox
            // 
            this.artComboBox.DataBindings.Add(new System.Windows.Forms.Binding("SelectedValue", this.darlehenBindingSource, "Art", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.artComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.artComboBox.FormattingEnabled = true;
            this.sicherheitenErrorProvider.SetIconAlignment(this.artComboBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.darlehenErrorProvider.SetIconAlignment(this.artComboBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.artComboBox.Location = new System.Drawing.Point(134, 399);
            this.artComboBox.Name = "artComboBox";
            this.artComboBox.Size = new System.Drawing.Size(87, 21);
            this.artComboBox.TabIndex = 35;
            this.artComboBox.SelectionChangeCommitted += new System.EventHandler(this.annuitaetComboBox_SelectionChangeCommitted);
            // 
            // tilgungProzentTextBox
            // 
            this.tilgungProzentTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.darlehenBindingSource, "Tilgungsprozentsatz", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged, null, "N2"));
            this.sicherheitenErrorProvider.SetIconAlignment(this.tilgungProzentTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.darlehenErrorProvider.SetIconAlignment(this.tilgungProzentTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.tilgungProzentTextBox.Location = new System.Drawing.Point(134, 3);
            this.tilgungProzentTextBox.MaxLength = 11;
            this.tilgungProzentTextBox.Name = "tilgungProzentTextBox";
            this.tilgungProzentTextBox.Size = new System.Drawing.Size(87, 20);
            this.tilgungProzentTextBox.TabIndex = 1;
            this.tilgungProzentTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // rateTextBox
            // 
            this.rateTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.darlehenBindingSource, "Ratenbetrag", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged, null, "N2"));
            this.sicherheitenErrorProvider.SetIconAlignment(this.rateTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.darlehenErrorProvider.SetIconAlignment(this.rateTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.rateTextBox.Location = new System.Drawing.Point(134, 3);
            this.rateTextBox.MaxLength = 11;
            this.rateTextBox.Name = "rateTextBox";
            this.rateTextBox.Size = new System.Drawing.Size(87, 20);
            this.rateTextBox.TabIndex = 1;
            this.rateTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.allgemeinTabPage);
            this.tabControl.Controls.Add(this.zinsintervallTabPage);
            this.tabControl.Controls.Add(this.sondertilgungTabPage);
            this.tabControl.Controls.Add(this.ratentilgungTabPage);
            this.tabControl.Controls.Add(this.sicherheitTabPage);
            this.tabControl.Controls.Add(this.kostenstellenTabPage);
            this.tabControl.Controls.Add(this.erfassungskorrekturTabPage);
            this.tabControl.Controls.Add(this.erfassungenTabPage);
            this.tabControl.Controls.Add(this.planungsuebersichtTabPage);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.ImageList = this.imageList;
            this.tabControl.Location = new System.Drawing.Point(3, 3);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(783, 559);
            this.tabControl.TabIndex = 31;
            this.tabControl.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabControl_Selected);
            // 
            // allgemeinTabPage
            // 
            this.allgemeinTabPage.AutoScroll = true;
            this.allgemeinTabPage.Controls.Add(this.tilgungZusatzPanel);
            this.allgemeinTabPage.Controls.Add(this.annuitaetZusatzPanel);
            this.allgemeinTabPage.Controls.Add(this.allgeimeinPanel);
            this.allgemeinTabPage.Location = new System.Drawing.Point(4, 23);
            this.allgemeinTabPage.Name = "allgemeinTabPage";
            this.allgemeinTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.allgemeinTabPage.Size = new System.Drawing.Size(775, 532);
            this.allgemeinTabPage.TabIndex = 0;
            this.allgemeinTabPage.Text = "Allgemein";
            this.allgemeinTabPage.UseVisualStyleBackColor = true;
            // 
            // tilgungZusatzPanel
            // 
            this.tilgungZusatzPanel.Controls.Add(this.tilgungProzentTextBox);
            this.tilgungZusatzPanel.Controls.Add(this.tilgungsProzentLabel);
            this.tilgungZusatzPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.tilgungZusatzPanel.Location = new System.Drawing.Point(3, 473);
            this.tilgungZusatzPanel.Name = "tilgungZusatzPanel";
            this.tilgungZusatzPanel.Size = new System.Drawing.Size(769, 26);
            this.tilgungZusatzPanel.TabIndex = 2;
            // 
            // tilgungsProzentLabel
            // 
            this.tilgungsProzentLabel.AutoSize = true;
            this.tilgungsProzentLabel.Location = new System.Drawing.Point(3, 6);
            this.tilgungsProzentLabel.Name = "tilgungsProzentLabel";
            this.tilgungsProzentLabel.Size = new System.Drawing.Size(53, 13);
            this.tilgungsProzentLabel.TabIndex = 0;
            this.tilgungsProzentLabel.Text = "Tilgung %";
            // 
            // annuitaetZusatzPanel
            // 
            this.annuitaetZusatzPanel.Controls.Add(this.rateTextBox);
            this.annuitaetZusatzPanel.Controls.Add(this.rateLabel);
            this.annuitaetZusatzPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.annuitaetZusatzPanel.Location = new System.Drawing.Point(3, 447);
            this.annuitaetZusatzPanel.Name = "annuitaetZusatzPanel";
            this.annuitaetZusatzPanel.Size = new System.Drawing.Size(769, 26);
            this.annuitaetZusatzPanel.TabIndex = 1;
            // 
            // rateLabel
            // 
            this.rateLabel.AutoSize = true;
            this.rateLabel.Location = new System.Drawing.Point(3, 6);
            this.rateLabel.Name = "rateLabel";
            this.rateLabel.Size = new System.Drawing.Size(30, 13);
            this.rateLabel.TabIndex = 0;
            this.rateLabel.Text = "Rate";
            // 
            // allgeimeinPanel
            // 
            this.allgeimeinPanel.Controls.Add(this.kontenAusVpCheckBox);
            this.allgeimeinPanel.Controls.Add(this.kontoAusVpLabel);
            this.allgeimeinPanel.Controls.Add(this.zugangVonSplitButton);
            this.allgeimeinPanel.Controls.Add(this.bezeichnungTextBox);
            this.allgeimeinPanel.Controls.Add(this.beginndatumLabel);
            this.allgeimeinPanel.Controls.Add(this.sondertilgungCheckBox);
            this.allgeimeinPanel.Controls.Add(this.disagioLabel);
            this.allgeimeinPanel.Controls.Add(this.laufzeitLabel);
            this.allgeimeinPanel.Controls.Add(this.selSbButton);
            this.allgeimeinPanel.Controls.Add(this.darlehensummeLabel);
            this.allgeimeinPanel.Controls.Add(this.nummerTextBox);
            this.allgeimeinPanel.Controls.Add(this.zahlungintervallLabel);
            this.allgeimeinPanel.Controls.Add(this.artLabel);
            this.allgeimeinPanel.Controls.Add(this.zinskontoSelButton);
            this.allgeimeinPanel.Controls.Add(this.ktoblattZinsButton);
            this.allgeimeinPanel.Controls.Add(this.ktoblattKontoButton);
            this.allgeimeinPanel.Controls.Add(this.selKontoButton);
            this.allgeimeinPanel.Controls.Add(this.sondertilgungLabel);
            this.allgeimeinPanel.Controls.Add(this.zugangVonLabel);
            this.allgeimeinPanel.Controls.Add(this.darlehensummeTextBox);
            this.allgeimeinPanel.Controls.Add(this.nummerLabel);
            this.allgeimeinPanel.Controls.Add(this.kontoLabel);
            this.allgeimeinPanel.Controls.Add(this.disagioTextBox);
            this.allgeimeinPanel.Controls.Add(this.bezeichnungLabel);
            this.allgeimeinPanel.Controls.Add(this.zinskontoLabel);
            this.allgeimeinPanel.Controls.Add(this.beginndatumTextBox);
            this.allgeimeinPanel.Controls.Add(this.laufzeitTextBox);
            this.allgeimeinPanel.Controls.Add(this.beschreibungTextBox);
            this.allgeimeinPanel.Controls.Add(this.zugangVonTextBox);
            this.allgeimeinPanel.Controls.Add(this.zustaendigLabel);
            this.allgeimeinPanel.Controls.Add(this.zinskontoTextBox);
            this.allgeimeinPanel.Controls.Add(this.auszahlungsbetragTextBox);
            this.allgeimeinPanel.Controls.Add(this.kontoTextBox);
            this.allgeimeinPanel.Controls.Add(this.auszahlungsbetragLabel);
            this.allgeimeinPanel.Controls.Add(this.zahlungsintervallComboBox);
            this.allgeimeinPanel.Controls.Add(this.artComboBox);
            this.allgeimeinPanel.Controls.Add(this.zustaendigTextBox);
            this.allgeimeinPanel.Controls.Add(this.laufzeitartComboBox);
            this.allgeimeinPanel.Controls.Add(this.beschreibungLabel);
            this.allgeimeinPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.allgeimeinPanel.Location = new System.Drawing.Point(3, 3);
            this.allgeimeinPanel.Name = "allgeimeinPanel";
            this.allgeimeinPanel.Size = new System.Drawing.Size(769, 444);
            this.allgeimeinPanel.TabIndex = 0;
            // 
            // kontenAusVpCheckBox
            // 
            this.kontenAusVpCheckBox.AutoSize = true;
            this.kontenAusVpCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.darlehenBindingSource, "KontenbezugAusVp", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.kontenAusVpCheckBox.Location = new System.Drawing.Point(134, 143);
            this.kontenAusVpCheckBox.Name = "kontenAusVpCheckBox";
            this.kontenAusVpCheckBox.Size = new System.Drawing.Size(15, 14);
            this.kontenAusVpCheckBox.TabIndex = 1;
            this.kontenAusVpCheckBox.UseVisualStyleBackColor = true;
            // 
            // kontoAusVpLabel
            // 
            this.kontoAusVpLabel.AutoSize = true;
            this.kontoAusVpLabel.Location = new System.Drawing.Point(3, 143);
            this.kontoAusVpLabel.Name = "kontoAusVpLabel";
            this.kontoAusVpLabel.Size = new System.Drawing.Size(126, 13);
            this.kontoAusVpLabel.TabIndex = 0;
            this.kontoAusVpLabel.Text = "Konten aus Vorprogramm";
            // 
            // zugangVonSplitButton
            // 
            this.zugangVonSplitButton.ClickedImage = "Clicked";
            this.zugangVonSplitButton.ContextMenuStrip = this.zugangVonContextMenuStrip;
            this.zugangVonSplitButton.DisabledImage = "Disabled";
            this.zugangVonSplitButton.FocusedImage = "Focused";
            this.zugangVonSplitButton.HoverImage = "Hover";
            this.zugangVonSplitButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.zugangVonSplitButton.ImageKey = "Normal";
            this.zugangVonSplitButton.Location = new System.Drawing.Point(328, 86);
            this.zugangVonSplitButton.Name = "zugangVonSplitButton";
            this.zugangVonSplitButton.NormalImage = "Normal";
            this.zugangVonSplitButton.Size = new System.Drawing.Size(40, 23);
            this.zugangVonSplitButton.TabIndex = 6;
            this.zugangVonSplitButton.Text = "...";
            this.zugangVonSplitButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.zugangVonSplitButton.UseVisualStyleBackColor = true;
            this.zugangVonSplitButton.ButtonClick += new System.EventHandler(this.zugangVonSplitButton_ButtonClick);
            // 
            // zugangVonContextMenuStrip
            // 
            this.zugangVonContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.zugangVonPersonToolStripMenuItem,
            this.zugangVonBankToolStripMenuItem,
            this.zugangVonGemeindeToolStripMenuItem});
            this.zugangVonContextMenuStrip.Name = "zugangVonContextMenuStrip";
            this.zugangVonContextMenuStrip.Size = new System.Drawing.Size(129, 70);
            // 
            // zugangVonPersonToolStripMenuItem
            // 
            this.zugangVonPersonToolStripMenuItem.Name = "zugangVonPersonToolStripMenuItem";
            this.zugangVonPersonToolStripMenuItem.Size = new System.Drawing.Size(128, 22);
            this.zugangVonPersonToolStripMenuItem.Text = "Person";
            this.zugangVonPersonToolStripMenuItem.Click += new System.EventHandler(this.zugangVonPersonToolStripMenuItem_Click);
            // 
            // zugangVonBankToolStripMenuItem
            // 
            this.zugangVonBankToolStripMenuItem.Name = "zugangVonBankToolStripMenuItem";
            this.zugangVonBankToolStripMenuItem.Size = new System.Drawing.Size(128, 22);
            this.zugangVonBankToolStripMenuItem.Text = "Bank";
            this.zugangVonBankToolStripMenuItem.Click += new System.EventHandler(this.zugangVonBankToolStripMenuItem_Click);
            // 
            // zugangVonGemeindeToolStripMenuItem
            // 
            this.zugangVonGemeindeToolStripMenuItem.Name = "zugangVonGemeindeToolStripMenuItem";
            this.zugangVonGemeindeToolStripMenuItem.Size = new System.Drawing.Size(128, 22);
            this.zugangVonGemeindeToolStripMenuItem.Text = "Gemeinde";
            this.zugangVonGemeindeToolStripMenuItem.Click += new System.EventHandler(this.zugangVonGemeindeToolStripMenuItem_Click);
            // 
            // zahlungintervallLabel
            // 
            this.zahlungintervallLabel.AutoSize = true;
            this.zahlungintervallLabel.Location = new System.Drawing.Point(3, 375);
            this.zahlungintervallLabel.Name = "zahlungintervallLabel";
            this.zahlungintervallLabel.Size = new System.Drawing.Size(87, 13);
            this.zahlungintervallLabel.TabIndex = 34;
            this.zahlungintervallLabel.Text = "Zahlungsintervall";
            // 
            // artLabel
            // 
            this.artLabel.AutoSize = true;
            this.artLabel.Location = new System.Drawing.Point(3, 402);
            this.artLabel.Name = "artLabel";
            this.artLabel.Size = new System.Drawing.Size(20, 13);
            this.artLabel.TabIndex = 34;
            this.artLabel.Text = "Art";
            // 
            // zinskontoSelButton
            // 
            this.zinskontoSelButton.Location = new System.Drawing.Point(227, 187);
            this.zinskontoSelButton.Name = "zinskontoSelButton";
            this.zinskontoSelButton.Size = new System.Drawing.Size(26, 23);
            this.zinskontoSelButton.TabIndex = 18;
            this.zinskontoSelButton.Text = "...";
            this.buttonToolTip.SetToolTip(this.zinskontoSelButton, "Auswahl eines Zinskontos");
            this.zinskontoSelButton.UseVisualStyleBackColor = true;
            this.zinskontoSelButton.Click += new System.EventHandler(this.zinskontoSelButton_Click);
            // 
            // ktoblattZinsButton
            // 
            this.ktoblattZinsButton.Image = global::Vallalia.Properties.Resources.PropertiesHS;
            this.ktoblattZinsButton.Location = new System.Drawing.Point(259, 187);
            this.ktoblattZinsButton.Name = "ktoblattZinsButton";
            this.ktoblattZinsButton.Size = new System.Drawing.Size(26, 23);
            this.ktoblattZinsButton.TabIndex = 19;
            this.buttonToolTip.SetToolTip(this.ktoblattZinsButton, "Kontoblatt für das Zinskonto öffnen");
            this.ktoblattZinsButton.UseVisualStyleBackColor = true;
            this.ktoblattZinsButton.Click += new System.EventHandler(this.ktoblattZinsButton_Click);
            // 
            // ktoblattKontoButton
            // 
            this.ktoblattKontoButton.Image = global::Vallalia.Properties.Resources.PropertiesHS;
            this.ktoblattKontoButton.Location = new System.Drawing.Point(259, 161);
            this.ktoblattKontoButton.Name = "ktoblattKontoButton";
            this.ktoblattKontoButton.Size = new System.Drawing.Size(26, 23);
            this.ktoblattKontoButton.TabIndex = 12;
            this.buttonToolTip.SetToolTip(this.ktoblattKontoButton, "Kontoblatt für das Konto öffnen");
            this.ktoblattKontoButton.Click += new System.EventHandler(this.ktoblattKontoButton_Click);
            // 
            // sondertilgungLabel
            // 
            this.sondertilgungLabel.AutoSize = true;
            this.sondertilgungLabel.Location = new System.Drawing.Point(3, 427);
            this.sondertilgungLabel.Name = "sondertilgungLabel";
            this.sondertilgungLabel.Size = new System.Drawing.Size(72, 13);
            this.sondertilgungLabel.TabIndex = 36;
            this.sondertilgungLabel.Text = "Sondertilgung";
            // 
            // zinskontoLabel
            // 
            this.zinskontoLabel.AutoSize = true;
            this.zinskontoLabel.Location = new System.Drawing.Point(3, 192);
            this.zinskontoLabel.Name = "zinskontoLabel";
            this.zinskontoLabel.Size = new System.Drawing.Size(54, 13);
            this.zinskontoLabel.TabIndex = 16;
            this.zinskontoLabel.Text = "Zinskonto";
            // 
            // zinskontoTextBox
            // 
            this.zinskontoTextBox.Location = new System.Drawing.Point(134, 189);
            this.zinskontoTextBox.Name = "zinskontoTextBox";
            this.zinskontoTextBox.ReadOnly = true;
            this.zinskontoTextBox.Size = new System.Drawing.Size(87, 20);
            this.zinskontoTextBox.TabIndex = 17;
            this.zinskontoTextBox.TabStop = false;
            // 
            // zahlungsintervallComboBox
            // 
            this.zahlungsintervallComboBox.DataBindings.Add(new System.Windows.Forms.Binding("SelectedItem", this.darlehenBindingSource, "Zahlungsintervall", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.zahlungsintervallComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.zahlungsintervallComboBox.FormattingEnabled = true;
            this.zahlungsintervallComboBox.Location = new System.Drawing.Point(134, 372);
            this.zahlungsintervallComboBox.Name = "zahlungsintervallComboBox";
            this.zahlungsintervallComboBox.Size = new System.Drawing.Size(87, 21);
            this.zahlungsintervallComboBox.TabIndex = 35;
            this.zahlungsintervallComboBox.SelectionChangeCommitted += new System.EventHandler(this.annuitaetComboBox_SelectionChangeCommitted);
            // 
            // zinsintervallTabPage
            // 
            this.zinsintervallTabPage.Controls.Add(this.zinsintervallGrid);
            this.zinsintervallTabPage.Controls.Add(this.zinsintervallToolStrip);
            this.zinsintervallTabPage.Location = new System.Drawing.Point(4, 23);
            this.zinsintervallTabPage.Name = "zinsintervallTabPage";
            this.zinsintervallTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.zinsintervallTabPage.Size = new System.Drawing.Size(775, 532);
            this.zinsintervallTabPage.TabIndex = 1;
            this.zinsintervallTabPage.Text = "Zinsintervall";
            this.zinsintervallTabPage.UseVisualStyleBackColor = true;
            // 
            // zinsintervallGrid
            // 
            this.zinsintervallGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.zinsintervallGrid.AutoGenerateColumns = false;
            this.zinsintervallGrid.AutoResize = false;
            this.zinsintervallGrid.ColumnInfo = resources.GetString("zinsintervallGrid.ColumnInfo");
            this.zinsintervallGrid.DataSource = this.zinsintervallBindingSource;
            this.zinsintervallGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.zinsintervallGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.zinsintervallGrid.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Always;
            this.zinsintervallGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.zinsintervallGrid.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.zinsintervallGrid.Location = new System.Drawing.Point(3, 28);
            this.zinsintervallGrid.Name = "zinsintervallGrid";
            this.zinsintervallGrid.Rows.Count = 1;
            this.zinsintervallGrid.Rows.DefaultSize = 17;
            this.zinsintervallGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.zinsintervallGrid.ShowButtons = C1.Win.C1FlexGrid.ShowButtonsEnum.Always;
            this.zinsintervallGrid.ShowErrors = true;
            this.zinsintervallGrid.Size = new System.Drawing.Size(769, 501);
            this.zinsintervallGrid.StyleInfo = resources.GetString("zinsintervallGrid.StyleInfo");
            this.zinsintervallGrid.TabIndex = 1;
            this.zinsintervallGrid.AfterDataRefresh += new System.ComponentModel.ListChangedEventHandler(this.zinsintervallGrid_AfterDataRefresh);
            this.zinsintervallGrid.GetUnboundValue += new C1.Win.C1FlexGrid.UnboundValueEventHandler(this.zinsintervallGrid_GetUnboundValue);
            this.zinsintervallGrid.SetUnboundValue += new C1.Win.C1FlexGrid.UnboundValueEventHandler(this.zinsintervallGrid_SetUnboundValue);
            this.zinsintervallGrid.GetRowErrorInfo += new C1.Win.C1FlexGrid.GetErrorInfoEventHandler(this.zinsintervallGrid_GetRowErrorInfo);
            // 
            // sondertilgungTabPage
            // 
            this.sondertilgungTabPage.Controls.Add(this.sondertilgungGrid);
            this.sondertilgungTabPage.Controls.Add(this.planSondertilgungToolStrip);
            this.sondertilgungTabPage.Controls.Add(this.sumMaxSondertilgungPanel);
            this.sondertilgungTabPage.Location = new System.Drawing.Point(4, 23);
            this.sondertilgungTabPage.Name = "sondertilgungTabPage";
            this.sondertilgungTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.sondertilgungTabPage.Size = new System.Drawing.Size(775, 532);
            this.sondertilgungTabPage.TabIndex = 6;
            this.sondertilgungTabPage.Text = "Sondertilgung";
            this.sondertilgungTabPage.UseVisualStyleBackColor = true;
            // 
            // sondertilgungGrid
            // 
            this.sondertilgungGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.sondertilgungGrid.AutoGenerateColumns = false;
            this.sondertilgungGrid.AutoResize = false;
            this.sondertilgungGrid.ColumnInfo = resources.GetString("sondertilgungGrid.ColumnInfo");
            this.sondertilgungGrid.DataSource = this.planSondertilgungBindingSource;
            this.sondertilgungGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sondertilgungGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.sondertilgungGrid.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Always;
            this.sondertilgungGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.sondertilgungGrid.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.sondertilgungGrid.Location = new System.Drawing.Point(3, 108);
            this.sondertilgungGrid.Name = "sondertilgungGrid";
            this.sondertilgungGrid.Rows.Count = 1;
            this.sondertilgungGrid.Rows.DefaultSize = 17;
            this.sondertilgungGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.sondertilgungGrid.ShowButtons = C1.Win.C1FlexGrid.ShowButtonsEnum.Always;
            this.sondertilgungGrid.ShowErrors = true;
            this.sondertilgungGrid.Size = new System.Drawing.Size(769, 421);
            this.sondertilgungGrid.StyleInfo = resources.GetString("sondertilgungGrid.StyleInfo");
            this.sondertilgungGrid.TabIndex = 3;
            this.sondertilgungGrid.SetupEditor += new C1.Win.C1FlexGrid.RowColEventHandler(this.sondertilgungGrid_SetupEditor);
            this.sondertilgungGrid.ValidateEdit += new C1.Win.C1FlexGrid.ValidateEditEventHandler(this.sondertilgungGrid_ValidateEdit);
            this.sondertilgungGrid.AfterDataRefresh += new System.ComponentModel.ListChangedEventHandler(this.sondertilgungGrid_AfterDataRefresh);
            this.sondertilgungGrid.GetRowErrorInfo += new C1.Win.C1FlexGrid.GetErrorInfoEventHandler(this.sondertilgungGrid_GetRowErrorInfo);
            // 
            // planSondertilgungToolStrip
            // 
            this.planSondertilgungToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.planSondertilgungToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addPlanSondertilgungToolStripButton,
            this.removePlanSondertilgungToolStripButton});
            this.planSondertilgungToolStrip.Location = new System.Drawing.Point(3, 83);
            this.planSondertilgungToolStrip.Name = "planSondertilgungToolStrip";
            this.planSondertilgungToolStrip.Size = new System.Drawing.Size(769, 25);
            this.planSondertilgungToolStrip.TabIndex = 1;
            this.planSondertilgungToolStrip.Text = "toolStrip1";
            // 
            // addPlanSondertilgungToolStripButton
            // 
            this.addPlanSondertilgungToolStripButton.Image = global::Vallalia.Properties.Resources.cp_add;
            this.addPlanSondertilgungToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addPlanSondertilgungToolStripButton.Name = "addPlanSondertilgungToolStripButton";
            this.addPlanSondertilgungToolStripButton.Size = new System.Drawing.Size(165, 22);
            this.addPlanSondertilgungToolStripButton.Text = "Sondertilgung hinzufügen";
            this.addPlanSondertilgungToolStripButton.Click += new System.EventHandler(this.addSondertilgungToolStripButton_Click);
            // 
            // removePlanSondertilgungToolStripButton
            // 
            this.removePlanSondertilgungToolStripButton.Image = global::Vallalia.Properties.Resources.cp_delete;
            this.removePlanSondertilgungToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.removePlanSondertilgungToolStripButton.Name = "removePlanSondertilgungToolStripButton";
            this.removePlanSondertilgungToolStripButton.Size = new System.Drawing.Size(156, 22);
            this.removePlanSondertilgungToolStripButton.Text = "Sondertilgung entfernen";
            this.removePlanSondertilgungToolStripButton.Click += new System.EventHandler(this.removeSondertilgungToolStripButton_Click);
            // 
            // ratentilgungTabPage
            // 
            this.ratentilgungTabPage.Controls.Add(this.ratentilgungGrid);
            this.ratentilgungTabPage.Location = new System.Drawing.Point(4, 23);
            this.ratentilgungTabPage.Name = "ratentilgungTabPage";
            this.ratentilgungTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.ratentilgungTabPage.Size = new System.Drawing.Size(775, 532);
            this.ratentilgungTabPage.TabIndex = 2;
            this.ratentilgungTabPage.Text = "Tilgung";
            this.ratentilgungTabPage.UseVisualStyleBackColor = true;
            // 
            // ratentilgungGrid
            // 
            this.ratentilgungGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.ratentilgungGrid.AllowEditing = false;
            this.ratentilgungGrid.AutoGenerateColumns = false;
            this.ratentilgungGrid.AutoResize = false;
            this.ratentilgungGrid.ColumnInfo = resources.GetString("ratentilgungGrid.ColumnInfo");
            this.ratentilgungGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ratentilgungGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.ratentilgungGrid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.ratentilgungGrid.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Always;
            this.ratentilgungGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.ratentilgungGrid.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.ratentilgungGrid.Location = new System.Drawing.Point(3, 3);
            this.ratentilgungGrid.Name = "ratentilgungGrid";
            this.ratentilgungGrid.Rows.Count = 1;
            this.ratentilgungGrid.Rows.DefaultSize = 17;
            this.ratentilgungGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.ratentilgungGrid.ShowButtons = C1.Win.C1FlexGrid.ShowButtonsEnum.Always;
            this.ratentilgungGrid.ShowErrors = true;
            this.ratentilgungGrid.Size = new System.Drawing.Size(769, 526);
            this.ratentilgungGrid.StyleInfo = resources.GetString("ratentilgungGrid.StyleInfo");
            this.ratentilgungGrid.TabIndex = 1;
            // 
            // sicherheitTabPage
            // 
            this.sicherheitTabPage.Controls.Add(this.splitContainer1);
            this.sicherheitTabPage.Location = new System.Drawing.Point(4, 23);
            this.sicherheitTabPage.Name = "sicherheitTabPage";
            this.sicherheitTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.sicherheitTabPage.Size = new System.Drawing.Size(775, 532);
            this.sicherheitTabPage.TabIndex = 4;
            this.sicherheitTabPage.Text = "Sicherheit";
            this.sicherheitTabPage.UseVisualStyleBackColor = true;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(3, 3);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.sicherheitenGrid);
            this.splitContainer1.Panel1.Controls.Add(this.sicherheitToolStrip);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.buergschaftPanel);
            this.splitContainer1.Panel2.Controls.Add(this.festgeldPanel);
            this.splitContainer1.Panel2.Controls.Add(this.hypothekPanel);
            this.splitContainer1.Panel2.Controls.Add(this.grundschuldPanel);
            this.splitContainer1.Panel2.Controls.Add(this.datumPanel);
            this.splitContainer1.Panel2.Controls.Add(this.divider1);
            this.splitContainer1.Size = new System.Drawing.Size(769, 526);
            this.splitContainer1.SplitterDistance = 118;
            this.splitContainer1.TabIndex = 0;
            // 
            // sicherheitenGrid
            // 
            this.sicherheitenGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.sicherheitenGrid.AllowEditing = false;
            this.sicherheitenGrid.AutoGenerateColumns = false;
            this.sicherheitenGrid.AutoResize = false;
            this.sicherheitenGrid.ColumnInfo = resources.GetString("sicherheitenGrid.ColumnInfo");
            this.sicherheitenGrid.DataSource = this.sicherheitenBindingSource;
            this.sicherheitenGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sicherheitenGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.sicherheitenGrid.ExtendLastCol = true;
            this.sicherheitenGrid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.sicherheitenGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.sicherheitenGrid.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.sicherheitenGrid.Location = new System.Drawing.Point(0, 25);
            this.sicherheitenGrid.Name = "sicherheitenGrid";
            this.sicherheitenGrid.Rows.Count = 1;
            this.sicherheitenGrid.Rows.DefaultSize = 17;
            this.sicherheitenGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.sicherheitenGrid.ShowButtons = C1.Win.C1FlexGrid.ShowButtonsEnum.Always;
            this.sicherheitenGrid.ShowErrors = true;
            this.sicherheitenGrid.Size = new System.Drawing.Size(769, 93);
            this.sicherheitenGrid.StyleInfo = resources.GetString("sicherheitenGrid.StyleInfo");
            this.sicherheitenGrid.TabIndex = 3;
            this.sicherheitenGrid.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.sicherheitenGrid_AfterSelChange);
            this.sicherheitenGrid.AfterDataRefresh += new System.ComponentModel.ListChangedEventHandler(this.sicherheitenGrid_AfterDataRefresh);
            // 
            // sicherheitToolStrip
            // 
            this.sicherheitToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.sicherheitToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addSicherheitToolStripDropDownButton,
            this.removeBestandToolStripButton});
            this.sicherheitToolStrip.Location = new System.Drawing.Point(0, 0);
            this.sicherheitToolStrip.Name = "sicherheitToolStrip";
            this.sicherheitToolStrip.Size = new System.Drawing.Size(769, 25);
            this.sicherheitToolStrip.TabIndex = 1;
            this.sicherheitToolStrip.Text = "toolStrip1";
            // 
            // addSicherheitToolStripDropDownButton
            // 
            this.addSicherheitToolStripDropDownButton.Image = global::Vallalia.Properties.Resources.cp_add;
            this.addSicherheitToolStripDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addSicherheitToolStripDropDownButton.Name = "addSicherheitToolStripDropDownButton";
            this.addSicherheitToolStripDropDownButton.Size = new System.Drawing.Size(151, 22);
            this.addSicherheitToolStripDropDownButton.Text = "Sicherheit hinzufügen";
            // 
            // removeBestandToolStripButton
            // 
            this.removeBestandToolStripButton.Image = global::Vallalia.Properties.Resources.cp_delete;
            this.removeBestandToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.removeBestandToolStripButton.Name = "removeBestandToolStripButton";
            this.removeBestandToolStripButton.Size = new System.Drawing.Size(133, 22);
            this.removeBestandToolStripButton.Text = "Sicherheit entfernen";
            this.removeBestandToolStripButton.Click += new System.EventHandler(this.removeBestandToolStripButton_Click);
            // 
            // buergschaftPanel
            // 
            this.buergschaftPanel.Controls.Add(this.buergschaftBetragTextBox);
            this.buergschaftPanel.Controls.Add(this.buergschaftPersonTextBox);
            this.buergschaftPanel.Controls.Add(this.buergschaftBetragLabel);
            this.buergschaftPanel.Controls.Add(this.buergschaftPersonLabel);
            this.buergschaftPanel.Controls.Add(this.buergschaftPersonSelButton);
            this.buergschaftPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.buergschaftPanel.Location = new System.Drawing.Point(0, 210);
            this.buergschaftPanel.Name = "buergschaftPanel";
            this.buergschaftPanel.Size = new System.Drawing.Size(769, 52);
            this.buergschaftPanel.TabIndex = 4;
            // 
            // buergschaftBetragTextBox
            // 
            this.buergschaftBetragTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.sicherheitenBindingSource, "Betrag", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N2"));
            this.buergschaftBetragTextBox.Location = new System.Drawing.Point(106, 27);
            this.buergschaftBetragTextBox.MaxLength = 11;
            this.buergschaftBetragTextBox.Name = "buergschaftBetragTextBox";
            this.buergschaftBetragTextBox.Size = new System.Drawing.Size(100, 20);
            this.buergschaftBetragTextBox.TabIndex = 4;
            this.buergschaftBetragTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // buergschaftPersonTextBox
            // 
            this.buergschaftPersonTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.sicherheitenBindingSource, "BuergschaftPerson", true));
            this.buergschaftPersonTextBox.Location = new System.Drawing.Point(106, 2);
            this.buergschaftPersonTextBox.Name = "buergschaftPersonTextBox";
            this.buergschaftPersonTextBox.ReadOnly = true;
            this.buergschaftPersonTextBox.Size = new System.Drawing.Size(191, 20);
            this.buergschaftPersonTextBox.TabIndex = 1;
            this.buergschaftPersonTextBox.TabStop = false;
            // 
            // buergschaftBetragLabel
            // 
            this.buergschaftBetragLabel.AutoSize = true;
            this.buergschaftBetragLabel.Location = new System.Drawing.Point(3, 30);
            this.buergschaftBetragLabel.Name = "buergschaftBetragLabel";
            this.buergschaftBetragLabel.Size = new System.Drawing.Size(38, 13);
            this.buergschaftBetragLabel.TabIndex = 3;
            this.buergschaftBetragLabel.Text = "Betrag";
            // 
            // buergschaftPersonLabel
            // 
            this.buergschaftPersonLabel.AutoSize = true;
            this.buergschaftPersonLabel.Location = new System.Drawing.Point(3, 4);
            this.buergschaftPersonLabel.Name = "buergschaftPersonLabel";
            this.buergschaftPersonLabel.Size = new System.Drawing.Size(40, 13);
            this.buergschaftPersonLabel.TabIndex = 0;
            this.buergschaftPersonLabel.Text = "Person";
            // 
            // buergschaftPersonSelButton
            // 
            this.buergschaftPersonSelButton.AutoSize = true;
            this.buergschaftPersonSelButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buergschaftPersonSelButton.Location = new System.Drawing.Point(303, 0);
            this.buergschaftPersonSelButton.Name = "buergschaftPersonSelButton";
            this.buergschaftPersonSelButton.Size = new System.Drawing.Size(26, 23);
            this.buergschaftPersonSelButton.TabIndex = 2;
            this.buergschaftPersonSelButton.Text = "...";
            this.buergschaftPersonSelButton.UseVisualStyleBackColor = true;
            this.buergschaftPersonSelButton.Click += new System.EventHandler(this.buergschaftPersonSelButton_Click);
            // 
            // festgeldPanel
            // 
            this.festgeldPanel.Controls.Add(this.kontoinhaberTextBox);
            this.festgeldPanel.Controls.Add(this.kontoinhaberLabel);
            this.festgeldPanel.Controls.Add(this.ktoNrTextBox);
            this.festgeldPanel.Controls.Add(this.kontonummerLabel);
            this.festgeldPanel.Controls.Add(this.festgeldBetragTextBox);
            this.festgeldPanel.Controls.Add(this.festgeldbetragLabel);
            this.festgeldPanel.Controls.Add(this.festgeldBankSelButton);
            this.festgeldPanel.Controls.Add(this.festgeldBankTextBox);
            this.festgeldPanel.Controls.Add(this.festgeldBankLabel);
            this.festgeldPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.festgeldPanel.Location = new System.Drawing.Point(0, 107);
            this.festgeldPanel.Name = "festgeldPanel";
            this.festgeldPanel.Size = new System.Drawing.Size(769, 103);
            this.festgeldPanel.TabIndex = 3;
            // 
            // kontoinhaberTextBox
            // 
            this.kontoinhaberTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bankverbindungBindingSource, "Kontoinhaber", true));
            this.kontoinhaberTextBox.Location = new System.Drawing.Point(106, 53);
            this.kontoinhaberTextBox.MaxLength = 20;
            this.kontoinhaberTextBox.Name = "kontoinhaberTextBox";
            this.kontoinhaberTextBox.Size = new System.Drawing.Size(191, 20);
            this.kontoinhaberTextBox.TabIndex = 6;
            // 
            // kontoinhaberLabel
            // 
            this.kontoinhaberLabel.AutoSize = true;
            this.kontoinhaberLabel.Location = new System.Drawing.Point(3, 56);
            this.kontoinhaberLabel.Name = "kontoinhaberLabel";
            this.kontoinhaberLabel.Size = new System.Drawing.Size(70, 13);
            this.kontoinhaberLabel.TabIndex = 5;
            this.kontoinhaberLabel.Text = "Kontoinhaber";
            // 
            // ktoNrTextBox
            // 
            this.ktoNrTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bankverbindungBindingSource, "Kontonummer", true));
            this.ktoNrTextBox.Location = new System.Drawing.Point(106, 27);
            this.ktoNrTextBox.MaxLength = 20;
            this.ktoNrTextBox.Name = "ktoNrTextBox";
            this.ktoNrTextBox.Size = new System.Drawing.Size(191, 20);
            this.ktoNrTextBox.TabIndex = 4;
            // 
            // kontonummerLabel
            // 
            this.kontonummerLabel.AutoSize = true;
            this.kontonummerLabel.Location = new System.Drawing.Point(3, 30);
            this.kontonummerLabel.Name = "kontonummerLabel";
            this.kontonummerLabel.Size = new System.Drawing.Size(72, 13);
            this.kontonummerLabel.TabIndex = 3;
            this.kontonummerLabel.Text = "Kontonummer";
            // 
            // festgeldBetragTextBox
            // 
            this.festgeldBetragTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.sicherheitenBindingSource, "Betrag", true, System.Windows.Forms.DataSourceUpdateMode.OnValidation, null, "N2"));
            this.festgeldBetragTextBox.Location = new System.Drawing.Point(106, 79);
            this.festgeldBetragTextBox.MaxLength = 11;
            this.festgeldBetragTextBox.Name = "festgeldBetragTextBox";
            this.festgeldBetragTextBox.Size = new System.Drawing.Size(100, 20);
            this.festgeldBetragTextBox.TabIndex = 8;
            this.festgeldBetragTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // festgeldbetragLabel
            // 
            this.festgeldbetragLabel.AutoSize = true;
            this.festgeldbetragLabel.Location = new System.Drawing.Point(3, 82);
            this.festgeldbetragLabel.Name = "festgeldbetragLabel";
            this.festgeldbetragLabel.Size = new System.Drawing.Size(38, 13);
            this.festgeldbetragLabel.TabIndex = 7;
            this.festgeldbetragLabel.Text = "Betrag";
            // 
            // festgeldBankSelButton
            // 
            this.festgeldBankSelButton.AutoSize = true;
            this.festgeldBankSelButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.festgeldBankSelButton.Location = new System.Drawing.Point(303, -1);
            this.festgeldBankSelButton.Name = "festgeldBankSelButton";
            this.festgeldBankSelButton.Size = new System.Drawing.Size(26, 23);
            this.festgeldBankSelButton.TabIndex = 2;
            this.festgeldBankSelButton.Text = "...";
            this.festgeldBankSelButton.UseVisualStyleBackColor = true;
            this.festgeldBankSelButton.Click += new System.EventHandler(this.festgeldBankSelButton_Click);
            // 
            // festgeldBankTextBox
            // 
            this.festgeldBankTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bankverbindungBindingSource, "Bank", true));
            this.festgeldBankTextBox.Location = new System.Drawing.Point(106, 1);
            this.festgeldBankTextBox.Name = "festgeldBankTextBox";
            this.festgeldBankTextBox.ReadOnly = true;
            this.festgeldBankTextBox.Size = new System.Drawing.Size(191, 20);
            this.festgeldBankTextBox.TabIndex = 1;
            this.festgeldBankTextBox.TabStop = false;
            // 
            // festgeldBankLabel
            // 
            this.festgeldBankLabel.AutoSize = true;
            this.festgeldBankLabel.Location = new System.Drawing.Point(3, 4);
            this.festgeldBankLabel.Name = "festgeldBankLabel";
            this.festgeldBankLabel.Size = new System.Drawing.Size(32, 13);
            this.festgeldBankLabel.TabIndex = 0;
            this.festgeldBankLabel.Text = "Bank";
            // 
            // hypothekPanel
            // 
            this.hypothekPanel.Controls.Add(this.hypothekSelButton);
            this.hypothekPanel.Controls.Add(this.hypothekTextBox);
            this.hypothekPanel.Controls.Add(this.hypothekLabel);
            this.hypothekPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.hypothekPanel.Location = new System.Drawing.Point(0, 81);
            this.hypothekPanel.Name = "hypothekPanel";
            this.hypothekPanel.Size = new System.Drawing.Size(769, 26);
            this.hypothekPanel.TabIndex = 2;
            // 
            // hypothekSelButton
            // 
            this.hypothekSelButton.AutoSize = true;
            this.hypothekSelButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.hypothekSelButton.Location = new System.Drawing.Point(303, -1);
            this.hypothekSelButton.Name = "hypothekSelButton";
            this.hypothekSelButton.Size = new System.Drawing.Size(26, 23);
            this.hypothekSelButton.TabIndex = 2;
            this.hypothekSelButton.Text = "...";
            this.hypothekSelButton.UseVisualStyleBackColor = true;
            this.hypothekSelButton.Click += new System.EventHandler(this.hypothekSelButton_Click);
            // 
            // hypothekTextBox
            // 
            this.hypothekTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.sicherheitenBindingSource, "Grundstueck", true));
            this.hypothekTextBox.Location = new System.Drawing.Point(106, 1);
            this.hypothekTextBox.Name = "hypothekTextBox";
            this.hypothekTextBox.ReadOnly = true;
            this.hypothekTextBox.Size = new System.Drawing.Size(191, 20);
            this.hypothekTextBox.TabIndex = 1;
            this.hypothekTextBox.TabStop = false;
            // 
            // hypothekLabel
            // 
            this.hypothekLabel.AutoSize = true;
            this.hypothekLabel.Location = new System.Drawing.Point(3, 4);
            this.hypothekLabel.Name = "hypothekLabel";
            this.hypothekLabel.Size = new System.Drawing.Size(53, 13);
            this.hypothekLabel.TabIndex = 0;
            this.hypothekLabel.Text = "Hypothek";
            // 
            // grundschuldPanel
            // 
            this.grundschuldPanel.Controls.Add(this.grundstueckSelButton);
            this.grundschuldPanel.Controls.Add(this.grundstueckTextBox);
            this.grundschuldPanel.Controls.Add(this.grundstueckLabel);
            this.grundschuldPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.grundschuldPanel.Location = new System.Drawing.Point(0, 55);
            this.grundschuldPanel.Name = "grundschuldPanel";
            this.grundschuldPanel.Size = new System.Drawing.Size(769, 26);
            this.grundschuldPanel.TabIndex = 1;
            // 
            // grundstueckSelButton
            // 
            this.grundstueckSelButton.AutoSize = true;
            this.grundstueckSelButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.grundstueckSelButton.Location = new System.Drawing.Point(303, -1);
            this.grundstueckSelButton.Name = "grundstueckSelButton";
            this.grundstueckSelButton.Size = new System.Drawing.Size(26, 23);
            this.grundstueckSelButton.TabIndex = 2;
            this.grundstueckSelButton.Text = "...";
            this.grundstueckSelButton.UseVisualStyleBackColor = true;
            this.grundstueckSelButton.Click += new System.EventHandler(this.grundstueckSelButton_Click);
            // 
            // grundstueckTextBox
            // 
            this.grundstueckTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.sicherheitenBindingSource, "Grundstueck", true));
            this.grundstueckTextBox.Location = new System.Drawing.Point(106, 1);
            this.grundstueckTextBox.Name = "grundstueckTextBox";
            this.grundstueckTextBox.ReadOnly = true;
            this.grundstueckTextBox.Size = new System.Drawing.Size(191, 20);
            this.grundstueckTextBox.TabIndex = 1;
            this.grundstueckTextBox.TabStop = false;
            // 
            // grundstueckLabel
            // 
            this.grundstueckLabel.AutoSize = true;
            this.grundstueckLabel.Location = new System.Drawing.Point(3, 4);
            this.grundstueckLabel.Name = "grundstueckLabel";
            this.grundstueckLabel.Size = new System.Drawing.Size(62, 13);
            this.grundstueckLabel.TabIndex = 0;
            this.grundstueckLabel.Text = "Grundstück";
            // 
            // datumPanel
            // 
            this.datumPanel.Controls.Add(this.datumBisTextBox);
            this.datumPanel.Controls.Add(this.datumBisLabel);
            this.datumPanel.Controls.Add(this.datumAbTextBox);
            this.datumPanel.Controls.Add(this.datumAbLabel);
            this.datumPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.datumPanel.Location = new System.Drawing.Point(0, 1);
            this.datumPanel.Name = "datumPanel";
            this.datumPanel.Size = new System.Drawing.Size(769, 54);
            this.datumPanel.TabIndex = 0;
            // 
            // datumBisLabel
            // 
            this.datumBisLabel.AutoSize = true;
            this.datumBisLabel.Location = new System.Drawing.Point(3, 32);
            this.datumBisLabel.Name = "datumBisLabel";
            this.datumBisLabel.Size = new System.Drawing.Size(54, 13);
            this.datumBisLabel.TabIndex = 2;
            this.datumBisLabel.Text = "Datum bis";
            // 
            // datumAbLabel
            // 
            this.datumAbLabel.AutoSize = true;
            this.datumAbLabel.Location = new System.Drawing.Point(3, 6);
            this.datumAbLabel.Name = "datumAbLabel";
            this.datumAbLabel.Size = new System.Drawing.Size(53, 13);
            this.datumAbLabel.TabIndex = 0;
            this.datumAbLabel.Text = "Datum ab";
            // 
            // divider1
            // 
            this.divider1.Dock = System.Windows.Forms.DockStyle.Top;
            this.divider1.Location = new System.Drawing.Point(0, 0);
            this.divider1.Name = "divider1";
            this.divider1.Size = new System.Drawing.Size(769, 1);
            this.divider1.TabIndex = 0;
            // 
            // kostenstellenTabPage
            // 
            this.kostenstellenTabPage.Controls.Add(this.kostenstelleGrid);
            this.kostenstellenTabPage.Controls.Add(this.kostenstelleToolStrip);
            this.kostenstellenTabPage.Location = new System.Drawing.Point(4, 23);
            this.kostenstellenTabPage.Name = "kostenstellenTabPage";
            this.kostenstellenTabPage.Size = new System.Drawing.Size(775, 532);
            this.kostenstellenTabPage.TabIndex = 9;
            this.kostenstellenTabPage.Text = "Kostenstellen";
            this.kostenstellenTabPage.UseVisualStyleBackColor = true;
            // 
            // kostenstelleGrid
            // 
            this.kostenstelleGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.kostenstelleGrid.AutoGenerateColumns = false;
            this.kostenstelleGrid.AutoResize = false;
            this.kostenstelleGrid.ColumnInfo = resources.GetString("kostenstelleGrid.ColumnInfo");
            this.kostenstelleGrid.DataSource = this.kostenstellenBindingSource;
            this.kostenstelleGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kostenstelleGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.kostenstelleGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.kostenstelleGrid.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.kostenstelleGrid.Location = new System.Drawing.Point(0, 25);
            this.kostenstelleGrid.Name = "kostenstelleGrid";
            this.kostenstelleGrid.ReselectWithRightMouse = true;
            this.kostenstelleGrid.Rows.Count = 1;
            this.kostenstelleGrid.Rows.DefaultSize = 17;
            this.kostenstelleGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Cell;
            this.kostenstelleGrid.ShowButtons = C1.Win.C1FlexGrid.ShowButtonsEnum.Always;
            this.kostenstelleGrid.ShowErrors = true;
            this.kostenstelleGrid.Size = new System.Drawing.Size(775, 507);
            this.kostenstelleGrid.StyleInfo = resources.GetString("kostenstelleGrid.StyleInfo");
            this.kostenstelleGrid.TabIndex = 7;
            this.kostenstelleGrid.StartEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.kostenstelleGrid_StartEdit);
            this.kostenstelleGrid.CellButtonClick += new C1.Win.C1FlexGrid.RowColEventHandler(this.kostenstelleGrid_CellButtonClick);
            this.kostenstelleGrid.AfterDataRefresh += new System.ComponentModel.ListChangedEventHandler(this.kostenstelleGrid_AfterDataRefresh);
            this.kostenstelleGrid.GetUnboundValue += new C1.Win.C1FlexGrid.UnboundValueEventHandler(this.kostenstelleGrid_GetUnboundValue);
            this.kostenstelleGrid.GetCellErrorInfo += new C1.Win.C1FlexGrid.GetErrorInfoEventHandler(this.kostenstelleGrid_GetCellErrorInfo);
            // 
            // kostenstelleToolStrip
            // 
            this.kostenstelleToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.kostenstelleToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addKostenstelleToolStripButton,
            this.removeKostenstelleToolStripButton,
            this.infoImageToolStripLabel,
            this.verteiltToolStripLabel});
            this.kostenstelleToolStrip.Location = new System.Drawing.Point(0, 0);
            this.kostenstelleToolStrip.Name = "kostenstelleToolStrip";
            this.kostenstelleToolStrip.Size = new System.Drawing.Size(775, 25);
            this.kostenstelleToolStrip.TabIndex = 6;
            this.kostenstelleToolStrip.Text = "toolStrip1";
            // 
            // addKostenstelleToolStripButton
            // 
            this.addKostenstelleToolStripButton.Image = global::Vallalia.Properties.Resources.cp_add;
            this.addKostenstelleToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addKostenstelleToolStripButton.Name = "addKostenstelleToolStripButton";
            this.addKostenstelleToolStripButton.Size = new System.Drawing.Size(153, 22);
            this.addKostenstelleToolStripButton.Text = "Kostenstelle hinzufügen";
            this.addKostenstelleToolStripButton.Click += new System.EventHandler(this.addKostenstelleToolStripButton_Click);
            // 
            // removeKostenstelleToolStripButton
            // 
            this.removeKostenstelleToolStripButton.Image = global::Vallalia.Properties.Resources.cp_delete;
            this.removeKostenstelleToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.removeKostenstelleToolStripButton.Name = "removeKostenstelleToolStripButton";
            this.removeKostenstelleToolStripButton.Size = new System.Drawing.Size(144, 22);
            this.removeKostenstelleToolStripButton.Text = "Kostenstelle entfernen";
            this.removeKostenstelleToolStripButton.Click += new System.EventHandler(this.removeKostenstelleToolStripButton_Click);
            // 
            // verteiltToolStripLabel
            // 
            this.verteiltToolStripLabel.Name = "verteiltToolStripLabel";
            this.verteiltToolStripLabel.Size = new System.Drawing.Size(54, 22);
            this.verteiltToolStripLabel.Text = "- / 100 %";
            // 
            // infoImageToolStripLabel
            // 
            this.infoImageToolStripLabel.Image = global::Vallalia.Properties.Resources.info.ToBitmap();
            this.infoImageToolStripLabel.Name = "infoImageToolStripLabel";
            this.infoImageToolStripLabel.Size = new System.Drawing.Size(16, 22);
            // 
            // erfassungskorrekturTabPage
            // 
            this.erfassungskorrekturTabPage.Controls.Add(this.erfassungskorrekturenGrid);
            this.erfassungskorrekturTabPage.Controls.Add(this.korrekturToolStrip);
            this.erfassungskorrekturTabPage.Location = new System.Drawing.Point(4, 23);
            this.erfassungskorrekturTabPage.Name = "erfassungskorrekturTabPage";
            this.erfassungskorrekturTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.erfassungskorrekturTabPage.Size = new System.Drawing.Size(775, 532);
            this.erfassungskorrekturTabPage.TabIndex = 8;
            this.erfassungskorrekturTabPage.Text = "Erfassungskorrektur";
            this.erfassungskorrekturTabPage.UseVisualStyleBackColor = true;
            // 
            // erfassungskorrekturenGrid
            // 
            this.erfassungskorrekturenGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.erfassungskorrekturenGrid.AutoGenerateColumns = false;
            this.erfassungskorrekturenGrid.ColumnInfo = resources.GetString("erfassungskorrekturenGrid.ColumnInfo");
            this.erfassungskorrekturenGrid.DataSource = this.erfassungskorrekturenBindingSource;
            this.erfassungskorrekturenGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.erfassungskorrekturenGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.erfassungskorrekturenGrid.ExtendLastCol = true;
            this.erfassungskorrekturenGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.erfassungskorrekturenGrid.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.erfassungskorrekturenGrid.Location = new System.Drawing.Point(3, 28);
            this.erfassungskorrekturenGrid.Name = "erfassungskorrekturenGrid";
            this.erfassungskorrekturenGrid.ReselectWithRightMouse = true;
            this.erfassungskorrekturenGrid.Rows.Count = 1;
            this.erfassungskorrekturenGrid.Rows.DefaultSize = 17;
            this.erfassungskorrekturenGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Cell;
            this.erfassungskorrekturenGrid.ShowButtons = C1.Win.C1FlexGrid.ShowButtonsEnum.Always;
            this.erfassungskorrekturenGrid.ShowErrors = true;
            this.erfassungskorrekturenGrid.Size = new System.Drawing.Size(769, 501);
            this.erfassungskorrekturenGrid.StyleInfo = resources.GetString("erfassungskorrekturenGrid.StyleInfo");
            this.erfassungskorrekturenGrid.TabIndex = 4;
            this.erfassungskorrekturenGrid.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.erfassungskorrekturenGrid_AfterEdit);
            this.erfassungskorrekturenGrid.AfterDataRefresh += new System.ComponentModel.ListChangedEventHandler(this.erfassungskorrekturenGrid_AfterDataRefresh);
            this.erfassungskorrekturenGrid.GetCellErrorInfo += new C1.Win.C1FlexGrid.GetErrorInfoEventHandler(this.erfassungskorrekturenGrid_GetCellErrorInfo);
            // 
            // korrekturToolStrip
            // 
            this.korrekturToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.korrekturToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addKorrekturToolStripButton,
            this.removeKorrekturToolStripButton});
            this.korrekturToolStrip.Location = new System.Drawing.Point(3, 3);
            this.korrekturToolStrip.Name = "korrekturToolStrip";
            this.korrekturToolStrip.Size = new System.Drawing.Size(769, 25);
            this.korrekturToolStrip.TabIndex = 5;
            this.korrekturToolStrip.Text = "toolStrip1";
            // 
            // addKorrekturToolStripButton
            // 
            this.addKorrekturToolStripButton.Image = global::Vallalia.Properties.Resources.cp_add;
            this.addKorrekturToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addKorrekturToolStripButton.Name = "addKorrekturToolStripButton";
            this.addKorrekturToolStripButton.Size = new System.Drawing.Size(139, 22);
            this.addKorrekturToolStripButton.Text = "Korrektur hinzufügen";
            this.addKorrekturToolStripButton.Click += new System.EventHandler(this.addKorrekturToolStripButton_Click);
            // 
            // removeKorrekturToolStripButton
            // 
            this.removeKorrekturToolStripButton.Image = global::Vallalia.Properties.Resources.cp_delete;
            this.removeKorrekturToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.removeKorrekturToolStripButton.Name = "removeKorrekturToolStripButton";
            this.removeKorrekturToolStripButton.Size = new System.Drawing.Size(130, 22);
            this.removeKorrekturToolStripButton.Text = "Korrektur entfernen";
            this.removeKorrekturToolStripButton.Click += new System.EventHandler(this.removeKorrekturToolStripButton_Click);
            // 
            // erfassungenTabPage
            // 
            this.erfassungenTabPage.Controls.Add(this.mdBestandDarlehenErfassungenControl);
            this.erfassungenTabPage.Location = new System.Drawing.Point(4, 23);
            this.erfassungenTabPage.Name = "erfassungenTabPage";
            this.erfassungenTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.erfassungenTabPage.Size = new System.Drawing.Size(775, 532);
            this.erfassungenTabPage.TabIndex = 5;
            this.erfassungenTabPage.Text = "Darlehenerfassungen";
            this.erfassungenTabPage.UseVisualStyleBackColor = true;
            // 
            // planungsuebersichtTabPage
            // 
            this.planungsuebersichtTabPage.Controls.Add(this.planungControl);
            this.planungsuebersichtTabPage.Location = new System.Drawing.Point(4, 23);
            this.planungsuebersichtTabPage.Name = "planungsuebersichtTabPage";
            this.planungsuebersichtTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.planungsuebersichtTabPage.Size = new System.Drawing.Size(775, 532);
            this.planungsuebersichtTabPage.TabIndex = 7;
            this.planungsuebersichtTabPage.Text = "Planungsübersicht";
            this.planungsuebersichtTabPage.UseVisualStyleBackColor = true;
            // 
            // mdBestandDarlehenErfassungenControl
            // 
            this.mdBestandDarlehenErfassungenControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mdBestandDarlehenErfassungenControl.Location = new System.Drawing.Point(3, 3);
            this.mdBestandDarlehenErfassungenControl.Name = "mdBestandDarlehenErfassungenControl";
            this.mdBestandDarlehenErfassungenControl.Size = new System.Drawing.Size(769, 526);
            this.mdBestandDarlehenErfassungenControl.TabIndex = 0;
            this.mdBestandDarlehenErfassungenControl.ReloadData += new System.EventHandler(this.mdBestandDarlehenErfassungenControl_ReloadData);
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
            this.imageList.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // sicherheitenErrorProvider
            // 
            this.sicherheitenErrorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.sicherheitenErrorProvider.ContainerControl = this;
            this.sicherheitenErrorProvider.DataSource = this.sicherheitenBindingSource;
            // 
            // darlehenBindingSource
            // 
            this.darlehenBindingSource.DataSource = typeof(MdBestandDarlehen);
            // 
            // sicherheitenBindingSource
            // 
            this.sicherheitenBindingSource.DataSource = typeof(MdBestandSicherheit);
            this.sicherheitenBindingSource.PositionChanged += new System.EventHandler(this.sicherheitenBindingSource_PositionChanged);
            // 
            // bankverbindungBindingSource
            // 
            this.bankverbindungBindingSource.DataSource = typeof(Bankverbindung);
            // 
            // planungControl
            // 
            this.planungControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.planungControl.Location = new System.Drawing.Point(3, 3);
            this.planungControl.Name = "planungControl";
            this.planungControl.Size = new System.Drawing.Size(769, 526);
            this.planungControl.TabIndex = 0;
            this.planungControl.ReloadData += new System.EventHandler(this.planungControl_ReloadData);
            // 
            // EditMdBestandDarlehenControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Name = "EditMdBestandDarlehenControl";
            this.Padding = new System.Windows.Forms.Padding(3);
            this.Size = new System.Drawing.Size(789, 565);
            ((System.ComponentModel.ISupportInitialize)(this.zinsintervallBindingSource)).EndInit();
            this.zinsintervallToolStrip.ResumeLayout(false);
            this.zinsintervallToolStrip.PerformLayout();
            this.sumMaxSondertilgungPanel.ResumeLayout(false);
            this.sumMaxSondertilgungPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.darlehenErrorProvider)).EndInit();
            this.tabControl.ResumeLayout(false);
            this.allgemeinTabPage.ResumeLayout(false);
            this.tilgungZusatzPanel.ResumeLayout(false);
            this.tilgungZusatzPanel.PerformLayout();
            this.annuitaetZusatzPanel.ResumeLayout(false);
            this.annuitaetZusatzPanel.PerformLayout();
            this.allgeimeinPanel.ResumeLayout(false);
            this.allgeimeinPanel.PerformLayout();
            this.zugangVonContextMenuStrip.ResumeLayout(false);
            this.zinsintervallTabPage.ResumeLayout(false);
            this.zinsintervallTabPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.zinsintervallGrid)).EndInit();
            this.sondertilgungTabPage.ResumeLayout(false);
            this.sondertilgungTabPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sondertilgungGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.planSondertilgungBindingSource)).EndInit();
            this.planSondertilgungToolStrip.ResumeLayout(false);
            this.planSondertilgungToolStrip.PerformLayout();
            this.ratentilgungTabPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ratentilgungGrid)).EndInit();
            this.sicherheitTabPage.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sicherheitenGrid)).EndInit();
            this.sicherheitToolStrip.ResumeLayout(false);
            this.sicherheitToolStrip.PerformLayout();
            this.buergschaftPanel.ResumeLayout(false);
            this.buergschaftPanel.PerformLayout();
            this.festgeldPanel.ResumeLayout(false);
            this.festgeldPanel.PerformLayout();
            this.hypothekPanel.ResumeLayout(false);
            this.hypothekPanel.PerformLayout();
            this.grundschuldPanel.ResumeLayout(false);
            this.grundschuldPanel.PerformLayout();
            this.datumPanel.ResumeLayout(false);
            this.datumPanel.PerformLayout();
            this.kostenstellenTabPage.ResumeLayout(false);
            this.kostenstellenTabPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kostenstelleGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kostenstellenBindingSource)).EndInit();
            this.kostenstelleToolStrip.ResumeLayout(false);
            this.kostenstelleToolStrip.PerformLayout();
            this.erfassungskorrekturTabPage.ResumeLayout(false);
            this.erfassungskorrekturTabPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.erfassungskorrekturenGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.erfassungskorrekturenBindingSource)).EndInit();
            this.korrekturToolStrip.ResumeLayout(false);
            this.korrekturToolStrip.PerformLayout();
            this.erfassungenTabPage.ResumeLayout(false);
            this.planungsuebersichtTabPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sicherheitenErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.darlehenBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sicherheitenBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bankverbindungBindingSource)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
