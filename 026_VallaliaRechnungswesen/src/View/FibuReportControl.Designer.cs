namespace Vallalia.Rechnungswesen.View {
  partial class FibuReportControl {
    // components and Dispose stand in FibuReportControl.cs and FibuReportControl.EventHandlers.cs.

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FibuReportControl));
      this.baseReportControl = new Vallalia.Rechnungswesen.View.BaseReportControl();
      this.panel1 = new System.Windows.Forms.Panel();
      this.ansichtGroup = new System.Windows.Forms.GroupBox();
      this.ansichtTabControl = new Vallalia.Rechnungswesen.View.TabControlWithoutTabs();
      this.emptyPage = new System.Windows.Forms.TabPage();
      this.erfListePage = new System.Windows.Forms.TabPage();
      this.erfListeNormal2Panel = new System.Windows.Forms.Panel();
      this.erfListeUserDbInitialCreatedCb = new System.Windows.Forms.ComboBox();
      this.erfListeSortColumnCb = new System.Windows.Forms.ComboBox();
      this.erfListeSortLb = new System.Windows.Forms.Label();
      this.erfListeAnzeigeProtokollGeloeschterDoksChk = new System.Windows.Forms.CheckBox();
      this.erfListeSortDescCb = new System.Windows.Forms.ComboBox();
      this.erfListeUserDbInitialCreatedLb = new System.Windows.Forms.Label();
      this.erfListeAnzeigeGeloeschteCb = new System.Windows.Forms.ComboBox();
      this.erfListeAnzeigeGeloeschteLb = new System.Windows.Forms.Label();
      this.erfListeSearchDatePanel = new System.Windows.Forms.Panel();
      this.erfListeSearchDateCb = new System.Windows.Forms.ComboBox();
      this.erfListeSearchDateLb = new System.Windows.Forms.Label();
      this.erfListeSearchDateInfoPic = new System.Windows.Forms.PictureBox();
      this.erfListeNormal1Panel = new System.Windows.Forms.Panel();
      this.erfListeKontoFilter = new Vallalia.Rechnungswesen.FilterKontenControl();
      this.erfListeKostentraegerGruppenauswertungChk = new System.Windows.Forms.CheckBox();
      this.erfListeKostenstelleGruppenauswertungChk = new System.Windows.Forms.CheckBox();
      this.erfListeKostentraegerSelektionLb = new System.Windows.Forms.Label();
      this.erfListeKostentraegerSelektionTxt = new System.Windows.Forms.TextBox();
      this.erfListeKostenstelleSelektionLb = new System.Windows.Forms.Label();
      this.erfListeKostenstelleSelektionTxt = new System.Windows.Forms.TextBox();
      this.erfListeKostentraegerFilter = new Vallalia.Rechnungswesen.FilterSolmerexKtrControl();
      this.erfListeKostenstelleFilter = new Vallalia.Rechnungswesen.FilterSolmerexKtrControl();
      this.erfListeNummerVonLb = new System.Windows.Forms.Label();
      this.erfListeNummerVonTxt = new System.Windows.Forms.TextBox();
      this.erfListeNummerBisLb = new System.Windows.Forms.Label();
      this.erfListeNummerBisTxt = new System.Windows.Forms.TextBox();
      this.erfListeDatumBisTxt = new System.Windows.Forms.TextBox();
      this.erfListeKontoLb = new System.Windows.Forms.Label();
      this.erfListeDatumBisLb = new System.Windows.Forms.Label();
      this.erfListeDatumVonTxt = new System.Windows.Forms.TextBox();
      this.erfListeSteuerschluesselLb = new System.Windows.Forms.Label();
      this.erfListeDatumVonLb = new System.Windows.Forms.Label();
      this.erfListeSteuerschluesselTxt = new System.Windows.Forms.TextBox();
      this.erfListeOhneUmbuchungenAusAbschlussChk = new System.Windows.Forms.CheckBox();
      this.erfListeSearchInBelegNr1Lb = new System.Windows.Forms.Label();
      this.erfListeKontoSelektionTxt = new System.Windows.Forms.TextBox();
      this.erfListeSearchInBelegNr1Txt = new System.Windows.Forms.TextBox();
      this.erfListeKontoSelektionLb = new System.Windows.Forms.Label();
      this.erfListeSearchInTextLb = new System.Windows.Forms.Label();
      this.erfListeSearchInTextTxt = new System.Windows.Forms.TextBox();
      this.erfListeKostenstelleLb = new System.Windows.Forms.Label();
      this.erfListeKostentraegerLb = new System.Windows.Forms.Label();
      this.ktoListePage = new System.Windows.Forms.TabPage();
      this.ktoListeKostenstellenPanel = new System.Windows.Forms.Panel();
      this.ktoListeKostentraegerGruppenauswertungChk = new System.Windows.Forms.CheckBox();
      this.ktoListeKostenstelleGruppenauswertungChk = new System.Windows.Forms.CheckBox();
      this.ktoListeKostentraegerSelektionLb = new System.Windows.Forms.Label();
      this.ktoListeKostentraegerSelektionTxt = new System.Windows.Forms.TextBox();
      this.ktoListeKostenstelleSelektionLb = new System.Windows.Forms.Label();
      this.ktoListeKostenstelleSelektionTxt = new System.Windows.Forms.TextBox();
      this.ktoListeKostentraegerFilter = new Vallalia.Rechnungswesen.FilterSolmerexKtrControl();
      this.ktoListeKostenstelleFilter = new Vallalia.Rechnungswesen.FilterSolmerexKtrControl();
      this.ktoListeKostenstelleLb = new System.Windows.Forms.Label();
      this.ktoListeKostentraegerLb = new System.Windows.Forms.Label();
      this.ktoListeWertLautPanel = new System.Windows.Forms.Panel();
      this.ktoListeWertLautLb = new System.Windows.Forms.Label();
      this.ktoListeWertLautInfoPic = new System.Windows.Forms.PictureBox();
      this.ktoListeWertLautCb = new System.Windows.Forms.ComboBox();
      this.ktoListeNormalPanel = new System.Windows.Forms.Panel();
      this.ktoListeMit0SaldenLb = new System.Windows.Forms.Label();
      this.ktoListeMit0SaldenCb = new System.Windows.Forms.ComboBox();
      this.ktoListeOhneUmbuchungenAusAbschlussChk = new System.Windows.Forms.CheckBox();
      this.ktoListeKontoSelektionTxt = new System.Windows.Forms.TextBox();
      this.ktoListeKontoSelektionLb = new System.Windows.Forms.Label();
      this.ktoListeKontenklassePanel = new System.Windows.Forms.Panel();
      this.ktoListeKontenfunktionenLb = new System.Windows.Forms.Label();
      this.ktoListeKontenfunktionenGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
      this.selectionContextMenuStrip = new Vallalia.Common.Controls.SelectionContextMenuStrip(this.components);
      this.ktoListeKontenklasse9Chk = new System.Windows.Forms.CheckBox();
      this.ktoListeKontenklasse8Chk = new System.Windows.Forms.CheckBox();
      this.ktoListeKontenklasse7Chk = new System.Windows.Forms.CheckBox();
      this.ktoListeKontenklasse6Chk = new System.Windows.Forms.CheckBox();
      this.ktoListeKontenklasse5Chk = new System.Windows.Forms.CheckBox();
      this.ktoListeKontenklasse4Chk = new System.Windows.Forms.CheckBox();
      this.ktoListeKontenklasse3Chk = new System.Windows.Forms.CheckBox();
      this.ktoListeKontenklasse2Chk = new System.Windows.Forms.CheckBox();
      this.ktoListeKontenklasse1Chk = new System.Windows.Forms.CheckBox();
      this.ktoListeKontenklasseLb = new System.Windows.Forms.Label();
      this.ktoListeKontenklasse0Chk = new System.Windows.Forms.CheckBox();
      this.ktoListeKontoBisLb = new System.Windows.Forms.Label();
      this.ktoListeKontoVonTxt = new System.Windows.Forms.TextBox();
      this.ktoListeKontoBisTxt = new System.Windows.Forms.TextBox();
      this.ktoListeKontoVonLb = new System.Windows.Forms.Label();
      this.ktoListeExtendedPanel = new System.Windows.Forms.Panel();
      this.ktoListeKontentypLb = new System.Windows.Forms.Label();
      this.ktoListeKontentypCb = new System.Windows.Forms.ComboBox();
      this.bwaListePage = new System.Windows.Forms.TabPage();
      this.bwaListeKostenstellenPanel = new System.Windows.Forms.Panel();
      this.bwaListeKostentraegerGruppenauswertungChk = new System.Windows.Forms.CheckBox();
      this.bwaListeKostenstelleGruppenauswertungChk = new System.Windows.Forms.CheckBox();
      this.bwaListeKostentraegerSelektionLb = new System.Windows.Forms.Label();
      this.bwaListeKostentraegerSelektionTxt = new System.Windows.Forms.TextBox();
      this.bwaListeKostenstelleSelektionLb = new System.Windows.Forms.Label();
      this.bwaListeKostenstelleSelektionTxt = new System.Windows.Forms.TextBox();
      this.bwaListeKostentraegerFilter = new Vallalia.Rechnungswesen.FilterSolmerexKtrControl();
      this.bwaListeKostenstelleFilter = new Vallalia.Rechnungswesen.FilterSolmerexKtrControl();
      this.bwaListeKumuVjChk = new System.Windows.Forms.CheckBox();
      this.bwaListeKostenstellenHandlingCb = new System.Windows.Forms.ComboBox();
      this.bwaListeKostenstelleLb = new System.Windows.Forms.Label();
      this.bwaListeKostenstellenHandlingLb = new System.Windows.Forms.Label();
      this.bwaListeKostentraegerLb = new System.Windows.Forms.Label();
      this.bwaListeProzentPanel = new System.Windows.Forms.Panel();
      this.bwaListeExtraColumnsProzentGruppeChk = new System.Windows.Forms.CheckBox();
      this.bwaListeExtraColumnsProzentSummeChk = new System.Windows.Forms.CheckBox();
      this.bwaListeAllgemeinPanel = new System.Windows.Forms.Panel();
      this.bwaListeDatumBisTxt = new System.Windows.Forms.TextBox();
      this.bwaListeDatumBisLb = new System.Windows.Forms.Label();
      this.bwaListeDatumVonTxt = new System.Windows.Forms.TextBox();
      this.bwaListeDatumVonLb = new System.Windows.Forms.Label();
      this.bwaListeKonsolidiertChk = new System.Windows.Forms.CheckBox();
      this.bwaListeAlternativeWertHerkunftCb = new System.Windows.Forms.ComboBox();
      this.bwaListeAlternativeWertHerkunftLb = new System.Windows.Forms.Label();
      this.bwaListeOhneUmbuchungenAusAbschlussChk = new System.Windows.Forms.CheckBox();
      this.bwaListeGliederungIdCb = new System.Windows.Forms.ComboBox();
      this.bwaListeGliederungIdLb = new System.Windows.Forms.Label();
      this.bwaListeMitKontenChk = new System.Windows.Forms.CheckBox();
      this.bwaListeUseVerdichtungskontoChk = new System.Windows.Forms.CheckBox();
      this.oposListePage = new System.Windows.Forms.TabPage();
      this.oposListeFilterPanel = new System.Windows.Forms.Panel();
      this.oposKtoBisTextBox = new System.Windows.Forms.TextBox();
      this.label5 = new System.Windows.Forms.Label();
      this.label6 = new System.Windows.Forms.Label();
      this.label8 = new System.Windows.Forms.Label();
      this.oposKtoSelektionTextBox = new System.Windows.Forms.TextBox();
      this.label7 = new System.Windows.Forms.Label();
      this.oposKtoVonTextBox = new System.Windows.Forms.TextBox();
      this.oposListeErfassungstextPanel = new System.Windows.Forms.Panel();
      this.oposErfassungstextCheckBox = new System.Windows.Forms.CheckBox();
      this.panel2 = new System.Windows.Forms.Panel();
      this.oposVerdichtungCb = new System.Windows.Forms.ComboBox();
      this.label1 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.label4 = new System.Windows.Forms.Label();
      this.oposAnzeigeCb = new System.Windows.Forms.ComboBox();
      this.oposSummeCheckBox = new System.Windows.Forms.CheckBox();
      this.oposSortKtoCb = new System.Windows.Forms.ComboBox();
      this.oposAdresseCheckBox = new System.Windows.Forms.CheckBox();
      this.oposSortBelegCb = new System.Windows.Forms.ComboBox();
      this.oposSortBelegDirCb = new System.Windows.Forms.ComboBox();
      this.oposSortKtoDirCb = new System.Windows.Forms.ComboBox();
      this.oposListeExtendedPanel = new System.Windows.Forms.Panel();
      this.oposListeKontentypLb = new System.Windows.Forms.Label();
      this.oposListeKontentypCb = new System.Windows.Forms.ComboBox();
      this.dauerbuchungenListePage = new System.Windows.Forms.TabPage();
      this.dauListeGeloeschteCb = new System.Windows.Forms.ComboBox();
      this.label10 = new System.Windows.Forms.Label();
      this.dauListeSortDescCb = new System.Windows.Forms.ComboBox();
      this.dauListeSortLabel = new System.Windows.Forms.Label();
      this.dauListeSortColCb = new System.Windows.Forms.ComboBox();
      this.rapListePage = new System.Windows.Forms.TabPage();
      this.label17 = new System.Windows.Forms.Label();
      this.label15 = new System.Windows.Forms.Label();
      this.rapListeKtoVonTextBox = new System.Windows.Forms.TextBox();
      this.rapListeKtoBisTextBox = new System.Windows.Forms.TextBox();
      this.label16 = new System.Windows.Forms.Label();
      this.rapListeSummeChk = new System.Windows.Forms.CheckBox();
      this.label11 = new System.Windows.Forms.Label();
      this.rapListeGeloeschteCb = new System.Windows.Forms.ComboBox();
      this.label9 = new System.Windows.Forms.Label();
      this.rapListeSortDescCb = new System.Windows.Forms.ComboBox();
      this.rapListeSortLabel = new System.Windows.Forms.Label();
      this.rapListeSortColCb = new System.Windows.Forms.ComboBox();
      this.infobriefListePage = new System.Windows.Forms.TabPage();
      this.label14 = new System.Windows.Forms.Label();
      this.infoListeAntwortzeilenNum = new System.Windows.Forms.NumericUpDown();
      this.label13 = new System.Windows.Forms.Label();
      this.infoListeAuswahlCb = new System.Windows.Forms.ComboBox();
      this.infoListeSortDescCb = new System.Windows.Forms.ComboBox();
      this.label12 = new System.Windows.Forms.Label();
      this.infoListeSortColCb = new System.Windows.Forms.ComboBox();
      this.saldenbilanzListePage = new System.Windows.Forms.TabPage();
      this.saldenbilanzListeKontoSelektionTxt = new System.Windows.Forms.TextBox();
      this.saldenbilanzListeKontoSelektionLb = new System.Windows.Forms.Label();
      this.saldenbilanzListeKontoBisLb = new System.Windows.Forms.Label();
      this.saldenbilanzListeKontoBisTxt = new System.Windows.Forms.TextBox();
      this.saldenbilanzListeKontoVonLb = new System.Windows.Forms.Label();
      this.saldenbilanzListeKontoVonTxt = new System.Windows.Forms.TextBox();
      this.saldenbilanzListeKontenklassePanel = new System.Windows.Forms.Panel();
      this.saldenbilanzListeKontenfunktionenLb = new System.Windows.Forms.Label();
      this.saldenbilanzListeKontenfunktionenGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
      this.saldenbilanzListeKontenklasse9Chk = new System.Windows.Forms.CheckBox();
      this.saldenbilanzListeKontenklasse8Chk = new System.Windows.Forms.CheckBox();
      this.saldenbilanzListeKontenklasse7Chk = new System.Windows.Forms.CheckBox();
      this.saldenbilanzListeKontenklasse6Chk = new System.Windows.Forms.CheckBox();
      this.saldenbilanzListeKontenklasse5Chk = new System.Windows.Forms.CheckBox();
      this.saldenbilanzListeKontenklasse4Chk = new System.Windows.Forms.CheckBox();
      this.saldenbilanzListeKontenklasse3Chk = new System.Windows.Forms.CheckBox();
      this.saldenbilanzListeKontenklasse2Chk = new System.Windows.Forms.CheckBox();
      this.saldenbilanzListeKontenklasse1Chk = new System.Windows.Forms.CheckBox();
      this.saldenbilanzListeKontenklasseLb = new System.Windows.Forms.Label();
      this.saldenbilanzListeKontenklasse0Chk = new System.Windows.Forms.CheckBox();
      this.kontenlisteBindingSource = new System.Windows.Forms.BindingSource(this.components);
      this.erfassungslisteBindingSource = new System.Windows.Forms.BindingSource(this.components);
      this.bwaBindingSource = new System.Windows.Forms.BindingSource(this.components);
      this.oposBindingSource = new System.Windows.Forms.BindingSource(this.components);
      this.dauerbuchungBindingSource = new System.Windows.Forms.BindingSource(this.components);
      this.rapBindingSource = new System.Windows.Forms.BindingSource(this.components);
      this.infobriefBindingSource = new System.Windows.Forms.BindingSource(this.components);
      this.saldenbilanzListeBindingSource = new System.Windows.Forms.BindingSource(this.components);
      this.toolTip = new System.Windows.Forms.ToolTip(this.components);
      this.erfListeAnzeigeKorrekturenCb = new System.Windows.Forms.ComboBox();
      this.erfListeAnzeigeKorrekturenLb = new System.Windows.Forms.Label();
      this.baseReportControl.ExtendedPanel.SuspendLayout();
      this.baseReportControl.SuspendLayout();
      this.panel1.SuspendLayout();
      this.ansichtGroup.SuspendLayout();
      this.ansichtTabControl.SuspendLayout();
      this.erfListePage.SuspendLayout();
      this.erfListeNormal2Panel.SuspendLayout();
      this.erfListeSearchDatePanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.erfListeSearchDateInfoPic)).BeginInit();
      this.erfListeNormal1Panel.SuspendLayout();
      this.ktoListePage.SuspendLayout();
      this.ktoListeKostenstellenPanel.SuspendLayout();
      this.ktoListeWertLautPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.ktoListeWertLautInfoPic)).BeginInit();
      this.ktoListeNormalPanel.SuspendLayout();
      this.ktoListeKontenklassePanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.ktoListeKontenfunktionenGrid)).BeginInit();
      this.ktoListeExtendedPanel.SuspendLayout();
      this.bwaListePage.SuspendLayout();
      this.bwaListeKostenstellenPanel.SuspendLayout();
      this.bwaListeProzentPanel.SuspendLayout();
      this.bwaListeAllgemeinPanel.SuspendLayout();
      this.oposListePage.SuspendLayout();
      this.oposListeFilterPanel.SuspendLayout();
      this.oposListeErfassungstextPanel.SuspendLayout();
      this.panel2.SuspendLayout();
      this.oposListeExtendedPanel.SuspendLayout();
      this.dauerbuchungenListePage.SuspendLayout();
      this.rapListePage.SuspendLayout();
      this.infobriefListePage.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.infoListeAntwortzeilenNum)).BeginInit();
      this.saldenbilanzListePage.SuspendLayout();
      this.saldenbilanzListeKontenklassePanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.saldenbilanzListeKontenfunktionenGrid)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.kontenlisteBindingSource)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.erfassungslisteBindingSource)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.bwaBindingSource)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.oposBindingSource)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.dauerbuchungBindingSource)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.rapBindingSource)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.infobriefBindingSource)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.saldenbilanzListeBindingSource)).BeginInit();
      this.SuspendLayout();
      // 
      // baseReportControl
      // 
      this.baseReportControl.BackColor = System.Drawing.SystemColors.Window;
      this.baseReportControl.Dock = System.Windows.Forms.DockStyle.Fill;
      // 
      // baseReportControl.ExtendedPanel
      // 
      this.baseReportControl.ExtendedPanel.Controls.Add(this.panel1);
      this.baseReportControl.ExtendedPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.baseReportControl.ExtendedPanel.Location = new System.Drawing.Point(0, 0);
      this.baseReportControl.ExtendedPanel.Name = "ExtendedPanel";
      this.baseReportControl.ExtendedPanel.Size = new System.Drawing.Size(515, 464);
      this.baseReportControl.ExtendedPanel.TabIndex = 1;
      this.baseReportControl.ForeColor = System.Drawing.SystemColors.WindowText;
      this.baseReportControl.Location = new System.Drawing.Point(0, 0);
      this.baseReportControl.Name = "baseReportControl";
      this.baseReportControl.Report = null;
      this.baseReportControl.ReportSettings = null;
      this.baseReportControl.Size = new System.Drawing.Size(515, 725);
      this.baseReportControl.TabIndex = 0;
      this.baseReportControl.GetDisplayableCultures += new System.EventHandler<Vallalia.Rechnungswesen.DisplayableCulturesEventArgs>(this.BaseReportControl_GetDisplayableCultures);
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.ansichtGroup);
      this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panel1.Location = new System.Drawing.Point(0, 0);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(515, 464);
      this.panel1.TabIndex = 2;
      // 
      // ansichtGroup
      // 
      this.ansichtGroup.Controls.Add(this.ansichtTabControl);
      this.ansichtGroup.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ansichtGroup.Location = new System.Drawing.Point(0, 0);
      this.ansichtGroup.Name = "ansichtGroup";
      this.ansichtGroup.Size = new System.Drawing.Size(515, 464);
      this.ansichtGroup.TabIndex = 0;
      this.ansichtGroup.TabStop = false;
      this.ansichtGroup.Text = "Auswertungskriterien";
      // 
      // ansichtTabControl
      // 
      this.ansichtTabControl.Controls.Add(this.emptyPage);
      this.ansichtTabControl.Controls.Add(this.erfListePage);
      this.ansichtTabControl.Controls.Add(this.ktoListePage);
      this.ansichtTabControl.Controls.Add(this.bwaListePage);
      this.ansichtTabControl.Controls.Add(this.oposListePage);
      this.ansichtTabControl.Controls.Add(this.dauerbuchungenListePage);
      this.ansichtTabControl.Controls.Add(this.rapListePage);
      this.ansichtTabControl.Controls.Add(this.infobriefListePage);
      this.ansichtTabControl.Controls.Add(this.saldenbilanzListePage);
      this.ansichtTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ansichtTabControl.Location = new System.Drawing.Point(3, 16);
      this.ansichtTabControl.Name = "ansichtTabControl";
      this.ansichtTabControl.SelectedIndex = 0;
      this.ansichtTabControl.Size = new System.Drawing.Size(509, 445);
      this.ansichtTabControl.TabIndex = 0;
      // 
      // emptyPage
      // 
      this.emptyPage.Location = new System.Drawing.Point(4, 22);
      this.emptyPage.Name = "emptyPage";
      this.emptyPage.Size = new System.Drawing.Size(501, 419);
      this.emptyPage.TabIndex = 2;
      this.emptyPage.Text = "[Empty]";
      this.emptyPage.UseVisualStyleBackColor = true;
      // 
      // erfListePage
      // 
      this.erfListePage.AutoScroll = true;
      this.erfListePage.Controls.Add(this.erfListeNormal2Panel);
      this.erfListePage.Controls.Add(this.erfListeSearchDatePanel);
      this.erfListePage.Controls.Add(this.erfListeNormal1Panel);
      this.erfListePage.Location = new System.Drawing.Point(4, 22);
      this.erfListePage.Name = "erfListePage";
      this.erfListePage.Size = new System.Drawing.Size(501, 419);
      this.erfListePage.TabIndex = 1;
      this.erfListePage.Text = "[Erfassungsliste]";
      this.erfListePage.UseVisualStyleBackColor = true;
      // 
      // erfListeNormal2Panel
      // 
      this.erfListeNormal2Panel.AutoSize = true;
      this.erfListeNormal2Panel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.erfListeNormal2Panel.Controls.Add(this.erfListeAnzeigeKorrekturenCb);
      this.erfListeNormal2Panel.Controls.Add(this.erfListeAnzeigeKorrekturenLb);
      this.erfListeNormal2Panel.Controls.Add(this.erfListeUserDbInitialCreatedCb);
      this.erfListeNormal2Panel.Controls.Add(this.erfListeSortColumnCb);
      this.erfListeNormal2Panel.Controls.Add(this.erfListeSortLb);
      this.erfListeNormal2Panel.Controls.Add(this.erfListeAnzeigeProtokollGeloeschterDoksChk);
      this.erfListeNormal2Panel.Controls.Add(this.erfListeSortDescCb);
      this.erfListeNormal2Panel.Controls.Add(this.erfListeUserDbInitialCreatedLb);
      this.erfListeNormal2Panel.Controls.Add(this.erfListeAnzeigeGeloeschteCb);
      this.erfListeNormal2Panel.Controls.Add(this.erfListeAnzeigeGeloeschteLb);
      this.erfListeNormal2Panel.Dock = System.Windows.Forms.DockStyle.Top;
      this.erfListeNormal2Panel.Location = new System.Drawing.Point(0, 238);
      this.erfListeNormal2Panel.Name = "erfListeNormal2Panel";
      this.erfListeNormal2Panel.Size = new System.Drawing.Size(501, 131);
      this.erfListeNormal2Panel.TabIndex = 2;
      // 
      // erfListeUserDbInitialCreatedCb
      // 
      this.erfListeUserDbInitialCreatedCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.erfListeUserDbInitialCreatedCb.FormattingEnabled = true;
      this.erfListeUserDbInitialCreatedCb.Location = new System.Drawing.Point(92, 3);
      this.erfListeUserDbInitialCreatedCb.Name = "erfListeUserDbInitialCreatedCb";
      this.erfListeUserDbInitialCreatedCb.Size = new System.Drawing.Size(257, 21);
      this.erfListeUserDbInitialCreatedCb.TabIndex = 1;
      this.erfListeUserDbInitialCreatedCb.SelectionChangeCommitted += new System.EventHandler(this.ErfListCbs_SelectionChangeCommitted);
      // 
      // erfListeSortColumnCb
      // 
      this.erfListeSortColumnCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.erfListeSortColumnCb.FormattingEnabled = true;
      this.erfListeSortColumnCb.Location = new System.Drawing.Point(92, 30);
      this.erfListeSortColumnCb.Name = "erfListeSortColumnCb";
      this.erfListeSortColumnCb.Size = new System.Drawing.Size(156, 21);
      this.erfListeSortColumnCb.TabIndex = 3;
      this.erfListeSortColumnCb.SelectionChangeCommitted += new System.EventHandler(this.ErfListCbs_SelectionChangeCommitted);
      // 
      // erfListeSortLb
      // 
      this.erfListeSortLb.AutoSize = true;
      this.erfListeSortLb.Location = new System.Drawing.Point(4, 33);
      this.erfListeSortLb.Name = "erfListeSortLb";
      this.erfListeSortLb.Size = new System.Drawing.Size(55, 13);
      this.erfListeSortLb.TabIndex = 2;
      this.erfListeSortLb.Text = "Sortierung";
      // 
      // erfListeAnzeigeProtokollGeloeschterDoksChk
      // 
      this.erfListeAnzeigeProtokollGeloeschterDoksChk.AutoSize = true;
      this.erfListeAnzeigeProtokollGeloeschterDoksChk.Location = new System.Drawing.Point(92, 111);
      this.erfListeAnzeigeProtokollGeloeschterDoksChk.Name = "erfListeAnzeigeProtokollGeloeschterDoksChk";
      this.erfListeAnzeigeProtokollGeloeschterDoksChk.Size = new System.Drawing.Size(217, 17);
      this.erfListeAnzeigeProtokollGeloeschterDoksChk.TabIndex = 9;
      this.erfListeAnzeigeProtokollGeloeschterDoksChk.Text = "Protokoll über die entfernten Dokumente";
      this.erfListeAnzeigeProtokollGeloeschterDoksChk.UseVisualStyleBackColor = true;
      // 
      // erfListeSortDescCb
      // 
      this.erfListeSortDescCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.erfListeSortDescCb.FormattingEnabled = true;
      this.erfListeSortDescCb.Location = new System.Drawing.Point(254, 30);
      this.erfListeSortDescCb.Name = "erfListeSortDescCb";
      this.erfListeSortDescCb.Size = new System.Drawing.Size(95, 21);
      this.erfListeSortDescCb.TabIndex = 4;
      this.erfListeSortDescCb.SelectionChangeCommitted += new System.EventHandler(this.ErfListCbs_SelectionChangeCommitted);
      // 
      // erfListeUserDbInitialCreatedLb
      // 
      this.erfListeUserDbInitialCreatedLb.AutoSize = true;
      this.erfListeUserDbInitialCreatedLb.Location = new System.Drawing.Point(4, 6);
      this.erfListeUserDbInitialCreatedLb.Name = "erfListeUserDbInitialCreatedLb";
      this.erfListeUserDbInitialCreatedLb.Size = new System.Drawing.Size(59, 13);
      this.erfListeUserDbInitialCreatedLb.TabIndex = 0;
      this.erfListeUserDbInitialCreatedLb.Text = "Erstellt von";
      // 
      // erfListeAnzeigeGeloeschteCb
      // 
      this.erfListeAnzeigeGeloeschteCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.erfListeAnzeigeGeloeschteCb.FormattingEnabled = true;
      this.erfListeAnzeigeGeloeschteCb.Location = new System.Drawing.Point(92, 57);
      this.erfListeAnzeigeGeloeschteCb.Name = "erfListeAnzeigeGeloeschteCb";
      this.erfListeAnzeigeGeloeschteCb.Size = new System.Drawing.Size(257, 21);
      this.erfListeAnzeigeGeloeschteCb.TabIndex = 6;
      this.erfListeAnzeigeGeloeschteCb.SelectionChangeCommitted += new System.EventHandler(this.ErfListCbs_SelectionChangeCommitted);
      // 
      // erfListeAnzeigeGeloeschteLb
      // 
      this.erfListeAnzeigeGeloeschteLb.AutoSize = true;
      this.erfListeAnzeigeGeloeschteLb.Location = new System.Drawing.Point(4, 60);
      this.erfListeAnzeigeGeloeschteLb.Name = "erfListeAnzeigeGeloeschteLb";
      this.erfListeAnzeigeGeloeschteLb.Size = new System.Drawing.Size(82, 13);
      this.erfListeAnzeigeGeloeschteLb.TabIndex = 5;
      this.erfListeAnzeigeGeloeschteLb.Text = "Einst. gelöschte";
      // 
      // erfListeSearchDatePanel
      // 
      this.erfListeSearchDatePanel.AutoSize = true;
      this.erfListeSearchDatePanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.erfListeSearchDatePanel.Controls.Add(this.erfListeSearchDateCb);
      this.erfListeSearchDatePanel.Controls.Add(this.erfListeSearchDateLb);
      this.erfListeSearchDatePanel.Controls.Add(this.erfListeSearchDateInfoPic);
      this.erfListeSearchDatePanel.Dock = System.Windows.Forms.DockStyle.Top;
      this.erfListeSearchDatePanel.Location = new System.Drawing.Point(0, 208);
      this.erfListeSearchDatePanel.Name = "erfListeSearchDatePanel";
      this.erfListeSearchDatePanel.Size = new System.Drawing.Size(501, 30);
      this.erfListeSearchDatePanel.TabIndex = 1;
      // 
      // erfListeSearchDateCb
      // 
      this.erfListeSearchDateCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.erfListeSearchDateCb.FormattingEnabled = true;
      this.erfListeSearchDateCb.Location = new System.Drawing.Point(92, 6);
      this.erfListeSearchDateCb.Name = "erfListeSearchDateCb";
      this.erfListeSearchDateCb.Size = new System.Drawing.Size(257, 21);
      this.erfListeSearchDateCb.TabIndex = 1;
      this.erfListeSearchDateCb.SelectedIndexChanged += new System.EventHandler(this.ErfListeSearchDateCb_SelectedIndexChanged);
      this.erfListeSearchDateCb.SelectionChangeCommitted += new System.EventHandler(this.ErfListCbs_SelectionChangeCommitted);
      // 
      // erfListeSearchDateLb
      // 
      this.erfListeSearchDateLb.AutoSize = true;
      this.erfListeSearchDateLb.Location = new System.Drawing.Point(4, 9);
      this.erfListeSearchDateLb.Name = "erfListeSearchDateLb";
      this.erfListeSearchDateLb.Size = new System.Drawing.Size(68, 13);
      this.erfListeSearchDateLb.TabIndex = 0;
      this.erfListeSearchDateLb.Text = "Zeitraum laut";
      // 
      // erfListeSearchDateInfoPic
      // 
      this.erfListeSearchDateInfoPic.Image = global::Vallalia.Rechnungswesen.Properties.Resources.StatusInformation_16x;
      this.erfListeSearchDateInfoPic.Location = new System.Drawing.Point(355, 6);
      this.erfListeSearchDateInfoPic.Name = "erfListeSearchDateInfoPic";
      this.erfListeSearchDateInfoPic.Size = new System.Drawing.Size(16, 16);
      this.erfListeSearchDateInfoPic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
      this.erfListeSearchDateInfoPic.TabIndex = 33;
      this.erfListeSearchDateInfoPic.TabStop = false;
      // 
      // erfListeNormal1Panel
      // 
      this.erfListeNormal1Panel.AutoSize = true;
      this.erfListeNormal1Panel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.erfListeNormal1Panel.Controls.Add(this.erfListeKontoFilter);
      this.erfListeNormal1Panel.Controls.Add(this.erfListeKostentraegerGruppenauswertungChk);
      this.erfListeNormal1Panel.Controls.Add(this.erfListeKostenstelleGruppenauswertungChk);
      this.erfListeNormal1Panel.Controls.Add(this.erfListeKostentraegerSelektionLb);
      this.erfListeNormal1Panel.Controls.Add(this.erfListeKostentraegerSelektionTxt);
      this.erfListeNormal1Panel.Controls.Add(this.erfListeKostenstelleSelektionLb);
      this.erfListeNormal1Panel.Controls.Add(this.erfListeKostenstelleSelektionTxt);
      this.erfListeNormal1Panel.Controls.Add(this.erfListeKostentraegerFilter);
      this.erfListeNormal1Panel.Controls.Add(this.erfListeKostenstelleFilter);
      this.erfListeNormal1Panel.Controls.Add(this.erfListeNummerVonLb);
      this.erfListeNormal1Panel.Controls.Add(this.erfListeNummerVonTxt);
      this.erfListeNormal1Panel.Controls.Add(this.erfListeNummerBisLb);
      this.erfListeNormal1Panel.Controls.Add(this.erfListeNummerBisTxt);
      this.erfListeNormal1Panel.Controls.Add(this.erfListeDatumBisTxt);
      this.erfListeNormal1Panel.Controls.Add(this.erfListeKontoLb);
      this.erfListeNormal1Panel.Controls.Add(this.erfListeDatumBisLb);
      this.erfListeNormal1Panel.Controls.Add(this.erfListeDatumVonTxt);
      this.erfListeNormal1Panel.Controls.Add(this.erfListeSteuerschluesselLb);
      this.erfListeNormal1Panel.Controls.Add(this.erfListeDatumVonLb);
      this.erfListeNormal1Panel.Controls.Add(this.erfListeSteuerschluesselTxt);
      this.erfListeNormal1Panel.Controls.Add(this.erfListeOhneUmbuchungenAusAbschlussChk);
      this.erfListeNormal1Panel.Controls.Add(this.erfListeSearchInBelegNr1Lb);
      this.erfListeNormal1Panel.Controls.Add(this.erfListeKontoSelektionTxt);
      this.erfListeNormal1Panel.Controls.Add(this.erfListeSearchInBelegNr1Txt);
      this.erfListeNormal1Panel.Controls.Add(this.erfListeKontoSelektionLb);
      this.erfListeNormal1Panel.Controls.Add(this.erfListeSearchInTextLb);
      this.erfListeNormal1Panel.Controls.Add(this.erfListeSearchInTextTxt);
      this.erfListeNormal1Panel.Controls.Add(this.erfListeKostenstelleLb);
      this.erfListeNormal1Panel.Controls.Add(this.erfListeKostentraegerLb);
      this.erfListeNormal1Panel.Dock = System.Windows.Forms.DockStyle.Top;
      this.erfListeNormal1Panel.Location = new System.Drawing.Point(0, 0);
      this.erfListeNormal1Panel.Name = "erfListeNormal1Panel";
      this.erfListeNormal1Panel.Size = new System.Drawing.Size(501, 208);
      this.erfListeNormal1Panel.TabIndex = 0;
      // 
      // erfListeKontoFilter
      // 
      this.erfListeKontoFilter.Location = new System.Drawing.Point(92, 52);
      this.erfListeKontoFilter.Name = "erfListeKontoFilter";
      this.erfListeKontoFilter.Size = new System.Drawing.Size(85, 23);
      this.erfListeKontoFilter.TabIndex = 9;
      // 
      // erfListeKostentraegerGruppenauswertungChk
      // 
      this.erfListeKostentraegerGruppenauswertungChk.AutoSize = true;
      this.erfListeKostentraegerGruppenauswertungChk.Location = new System.Drawing.Point(355, 160);
      this.erfListeKostentraegerGruppenauswertungChk.Name = "erfListeKostentraegerGruppenauswertungChk";
      this.erfListeKostentraegerGruppenauswertungChk.Size = new System.Drawing.Size(122, 17);
      this.erfListeKostentraegerGruppenauswertungChk.TabIndex = 27;
      this.erfListeKostentraegerGruppenauswertungChk.Text = "Gruppenauswertung";
      this.erfListeKostentraegerGruppenauswertungChk.UseVisualStyleBackColor = true;
      // 
      // erfListeKostenstelleGruppenauswertungChk
      // 
      this.erfListeKostenstelleGruppenauswertungChk.AutoSize = true;
      this.erfListeKostenstelleGruppenauswertungChk.Location = new System.Drawing.Point(355, 134);
      this.erfListeKostenstelleGruppenauswertungChk.Name = "erfListeKostenstelleGruppenauswertungChk";
      this.erfListeKostenstelleGruppenauswertungChk.Size = new System.Drawing.Size(122, 17);
      this.erfListeKostenstelleGruppenauswertungChk.TabIndex = 22;
      this.erfListeKostenstelleGruppenauswertungChk.Text = "Gruppenauswertung";
      this.erfListeKostenstelleGruppenauswertungChk.UseVisualStyleBackColor = true;
      // 
      // erfListeKostentraegerSelektionLb
      // 
      this.erfListeKostentraegerSelektionLb.AutoSize = true;
      this.erfListeKostentraegerSelektionLb.Location = new System.Drawing.Point(183, 161);
      this.erfListeKostentraegerSelektionLb.Name = "erfListeKostentraegerSelektionLb";
      this.erfListeKostentraegerSelektionLb.Size = new System.Drawing.Size(51, 13);
      this.erfListeKostentraegerSelektionLb.TabIndex = 25;
      this.erfListeKostentraegerSelektionLb.Text = "Selektion";
      // 
      // erfListeKostentraegerSelektionTxt
      // 
      this.erfListeKostentraegerSelektionTxt.Location = new System.Drawing.Point(264, 158);
      this.erfListeKostentraegerSelektionTxt.Name = "erfListeKostentraegerSelektionTxt";
      this.erfListeKostentraegerSelektionTxt.Size = new System.Drawing.Size(85, 20);
      this.erfListeKostentraegerSelektionTxt.TabIndex = 26;
      // 
      // erfListeKostenstelleSelektionLb
      // 
      this.erfListeKostenstelleSelektionLb.AutoSize = true;
      this.erfListeKostenstelleSelektionLb.Location = new System.Drawing.Point(183, 135);
      this.erfListeKostenstelleSelektionLb.Name = "erfListeKostenstelleSelektionLb";
      this.erfListeKostenstelleSelektionLb.Size = new System.Drawing.Size(51, 13);
      this.erfListeKostenstelleSelektionLb.TabIndex = 20;
      this.erfListeKostenstelleSelektionLb.Text = "Selektion";
      // 
      // erfListeKostenstelleSelektionTxt
      // 
      this.erfListeKostenstelleSelektionTxt.Location = new System.Drawing.Point(264, 132);
      this.erfListeKostenstelleSelektionTxt.Name = "erfListeKostenstelleSelektionTxt";
      this.erfListeKostenstelleSelektionTxt.Size = new System.Drawing.Size(85, 20);
      this.erfListeKostenstelleSelektionTxt.TabIndex = 21;
      // 
      // erfListeKostentraegerFilter
      // 
      this.erfListeKostentraegerFilter.Location = new System.Drawing.Point(92, 159);
      this.erfListeKostentraegerFilter.Name = "erfListeKostentraegerFilter";
      this.erfListeKostentraegerFilter.Size = new System.Drawing.Size(85, 23);
      this.erfListeKostentraegerFilter.TabIndex = 24;
      // 
      // erfListeKostenstelleFilter
      // 
      this.erfListeKostenstelleFilter.Location = new System.Drawing.Point(92, 130);
      this.erfListeKostenstelleFilter.Name = "erfListeKostenstelleFilter";
      this.erfListeKostenstelleFilter.Size = new System.Drawing.Size(85, 23);
      this.erfListeKostenstelleFilter.TabIndex = 19;
      // 
      // erfListeNummerVonLb
      // 
      this.erfListeNummerVonLb.AutoSize = true;
      this.erfListeNummerVonLb.Location = new System.Drawing.Point(3, 5);
      this.erfListeNummerVonLb.Name = "erfListeNummerVonLb";
      this.erfListeNummerVonLb.Size = new System.Drawing.Size(67, 13);
      this.erfListeNummerVonLb.TabIndex = 0;
      this.erfListeNummerVonLb.Text = "von Nummer";
      // 
      // erfListeNummerVonTxt
      // 
      this.erfListeNummerVonTxt.Location = new System.Drawing.Point(92, 2);
      this.erfListeNummerVonTxt.Name = "erfListeNummerVonTxt";
      this.erfListeNummerVonTxt.Size = new System.Drawing.Size(85, 20);
      this.erfListeNummerVonTxt.TabIndex = 1;
      // 
      // erfListeNummerBisLb
      // 
      this.erfListeNummerBisLb.AutoSize = true;
      this.erfListeNummerBisLb.Location = new System.Drawing.Point(183, 5);
      this.erfListeNummerBisLb.Name = "erfListeNummerBisLb";
      this.erfListeNummerBisLb.Size = new System.Drawing.Size(62, 13);
      this.erfListeNummerBisLb.TabIndex = 2;
      this.erfListeNummerBisLb.Text = "bis Nummer";
      // 
      // erfListeNummerBisTxt
      // 
      this.erfListeNummerBisTxt.Location = new System.Drawing.Point(264, 2);
      this.erfListeNummerBisTxt.Name = "erfListeNummerBisTxt";
      this.erfListeNummerBisTxt.Size = new System.Drawing.Size(85, 20);
      this.erfListeNummerBisTxt.TabIndex = 3;
      // 
      // erfListeDatumBisTxt
      // 
      this.erfListeDatumBisTxt.Location = new System.Drawing.Point(264, 28);
      this.erfListeDatumBisTxt.Name = "erfListeDatumBisTxt";
      this.erfListeDatumBisTxt.Size = new System.Drawing.Size(85, 20);
      this.erfListeDatumBisTxt.TabIndex = 7;
      // 
      // erfListeKontoLb
      // 
      this.erfListeKontoLb.AutoSize = true;
      this.erfListeKontoLb.Location = new System.Drawing.Point(3, 57);
      this.erfListeKontoLb.Name = "erfListeKontoLb";
      this.erfListeKontoLb.Size = new System.Drawing.Size(50, 13);
      this.erfListeKontoLb.TabIndex = 8;
      this.erfListeKontoLb.Text = "für Konto";
      // 
      // erfListeDatumBisLb
      // 
      this.erfListeDatumBisLb.AutoSize = true;
      this.erfListeDatumBisLb.Location = new System.Drawing.Point(183, 31);
      this.erfListeDatumBisLb.Name = "erfListeDatumBisLb";
      this.erfListeDatumBisLb.Size = new System.Drawing.Size(54, 13);
      this.erfListeDatumBisLb.TabIndex = 6;
      this.erfListeDatumBisLb.Text = "bis Datum";
      // 
      // erfListeDatumVonTxt
      // 
      this.erfListeDatumVonTxt.Location = new System.Drawing.Point(92, 28);
      this.erfListeDatumVonTxt.Name = "erfListeDatumVonTxt";
      this.erfListeDatumVonTxt.Size = new System.Drawing.Size(85, 20);
      this.erfListeDatumVonTxt.TabIndex = 5;
      // 
      // erfListeSteuerschluesselLb
      // 
      this.erfListeSteuerschluesselLb.AutoSize = true;
      this.erfListeSteuerschluesselLb.Location = new System.Drawing.Point(183, 57);
      this.erfListeSteuerschluesselLb.Name = "erfListeSteuerschluesselLb";
      this.erfListeSteuerschluesselLb.Size = new System.Drawing.Size(75, 13);
      this.erfListeSteuerschluesselLb.TabIndex = 10;
      this.erfListeSteuerschluesselLb.Text = "für Steuerschl.";
      // 
      // erfListeDatumVonLb
      // 
      this.erfListeDatumVonLb.AutoSize = true;
      this.erfListeDatumVonLb.Location = new System.Drawing.Point(3, 31);
      this.erfListeDatumVonLb.Name = "erfListeDatumVonLb";
      this.erfListeDatumVonLb.Size = new System.Drawing.Size(59, 13);
      this.erfListeDatumVonLb.TabIndex = 4;
      this.erfListeDatumVonLb.Text = "von Datum";
      // 
      // erfListeSteuerschluesselTxt
      // 
      this.erfListeSteuerschluesselTxt.Location = new System.Drawing.Point(264, 54);
      this.erfListeSteuerschluesselTxt.Name = "erfListeSteuerschluesselTxt";
      this.erfListeSteuerschluesselTxt.Size = new System.Drawing.Size(85, 20);
      this.erfListeSteuerschluesselTxt.TabIndex = 11;
      // 
      // erfListeOhneUmbuchungenAusAbschlussChk
      // 
      this.erfListeOhneUmbuchungenAusAbschlussChk.AutoSize = true;
      this.erfListeOhneUmbuchungenAusAbschlussChk.Location = new System.Drawing.Point(92, 188);
      this.erfListeOhneUmbuchungenAusAbschlussChk.Name = "erfListeOhneUmbuchungenAusAbschlussChk";
      this.erfListeOhneUmbuchungenAusAbschlussChk.Size = new System.Drawing.Size(194, 17);
      this.erfListeOhneUmbuchungenAusAbschlussChk.TabIndex = 28;
      this.erfListeOhneUmbuchungenAusAbschlussChk.Text = "ohne Umbuchungen aus Abschluss";
      this.erfListeOhneUmbuchungenAusAbschlussChk.UseVisualStyleBackColor = true;
      // 
      // erfListeSearchInBelegNr1Lb
      // 
      this.erfListeSearchInBelegNr1Lb.AutoSize = true;
      this.erfListeSearchInBelegNr1Lb.Location = new System.Drawing.Point(3, 109);
      this.erfListeSearchInBelegNr1Lb.Name = "erfListeSearchInBelegNr1Lb";
      this.erfListeSearchInBelegNr1Lb.Size = new System.Drawing.Size(75, 13);
      this.erfListeSearchInBelegNr1Lb.TabIndex = 14;
      this.erfListeSearchInBelegNr1Lb.Text = "für Beleg Nr. 1";
      // 
      // erfListeKontoSelektionTxt
      // 
      this.erfListeKontoSelektionTxt.Location = new System.Drawing.Point(92, 80);
      this.erfListeKontoSelektionTxt.Name = "erfListeKontoSelektionTxt";
      this.erfListeKontoSelektionTxt.Size = new System.Drawing.Size(85, 20);
      this.erfListeKontoSelektionTxt.TabIndex = 13;
      // 
      // erfListeSearchInBelegNr1Txt
      // 
      this.erfListeSearchInBelegNr1Txt.Location = new System.Drawing.Point(92, 106);
      this.erfListeSearchInBelegNr1Txt.Name = "erfListeSearchInBelegNr1Txt";
      this.erfListeSearchInBelegNr1Txt.Size = new System.Drawing.Size(85, 20);
      this.erfListeSearchInBelegNr1Txt.TabIndex = 15;
      // 
      // erfListeKontoSelektionLb
      // 
      this.erfListeKontoSelektionLb.AutoSize = true;
      this.erfListeKontoSelektionLb.Location = new System.Drawing.Point(4, 83);
      this.erfListeKontoSelektionLb.Name = "erfListeKontoSelektionLb";
      this.erfListeKontoSelektionLb.Size = new System.Drawing.Size(66, 13);
      this.erfListeKontoSelektionLb.TabIndex = 12;
      this.erfListeKontoSelektionLb.Text = "für Selektion";
      // 
      // erfListeSearchInTextLb
      // 
      this.erfListeSearchInTextLb.AutoSize = true;
      this.erfListeSearchInTextLb.Location = new System.Drawing.Point(183, 109);
      this.erfListeSearchInTextLb.Name = "erfListeSearchInTextLb";
      this.erfListeSearchInTextLb.Size = new System.Drawing.Size(43, 13);
      this.erfListeSearchInTextLb.TabIndex = 16;
      this.erfListeSearchInTextLb.Text = "für Text";
      // 
      // erfListeSearchInTextTxt
      // 
      this.erfListeSearchInTextTxt.Location = new System.Drawing.Point(264, 106);
      this.erfListeSearchInTextTxt.Name = "erfListeSearchInTextTxt";
      this.erfListeSearchInTextTxt.Size = new System.Drawing.Size(85, 20);
      this.erfListeSearchInTextTxt.TabIndex = 17;
      // 
      // erfListeKostenstelleLb
      // 
      this.erfListeKostenstelleLb.AutoSize = true;
      this.erfListeKostenstelleLb.Location = new System.Drawing.Point(3, 135);
      this.erfListeKostenstelleLb.Name = "erfListeKostenstelleLb";
      this.erfListeKostenstelleLb.Size = new System.Drawing.Size(79, 13);
      this.erfListeKostenstelleLb.TabIndex = 18;
      this.erfListeKostenstelleLb.Text = "für Kostenstelle";
      // 
      // erfListeKostentraegerLb
      // 
      this.erfListeKostentraegerLb.AutoSize = true;
      this.erfListeKostentraegerLb.Location = new System.Drawing.Point(3, 164);
      this.erfListeKostentraegerLb.Name = "erfListeKostentraegerLb";
      this.erfListeKostentraegerLb.Size = new System.Drawing.Size(82, 13);
      this.erfListeKostentraegerLb.TabIndex = 23;
      this.erfListeKostentraegerLb.Text = "für Kostenträger";
      // 
      // ktoListePage
      // 
      this.ktoListePage.AutoScroll = true;
      this.ktoListePage.Controls.Add(this.ktoListeKostenstellenPanel);
      this.ktoListePage.Controls.Add(this.ktoListeWertLautPanel);
      this.ktoListePage.Controls.Add(this.ktoListeNormalPanel);
      this.ktoListePage.Controls.Add(this.ktoListeExtendedPanel);
      this.ktoListePage.Location = new System.Drawing.Point(4, 22);
      this.ktoListePage.Name = "ktoListePage";
      this.ktoListePage.Size = new System.Drawing.Size(501, 419);
      this.ktoListePage.TabIndex = 0;
      this.ktoListePage.Text = "[Kontenliste]";
      this.ktoListePage.UseVisualStyleBackColor = true;
      // 
      // ktoListeKostenstellenPanel
      // 
      this.ktoListeKostenstellenPanel.AutoSize = true;
      this.ktoListeKostenstellenPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.ktoListeKostenstellenPanel.Controls.Add(this.ktoListeKostentraegerGruppenauswertungChk);
      this.ktoListeKostenstellenPanel.Controls.Add(this.ktoListeKostenstelleGruppenauswertungChk);
      this.ktoListeKostenstellenPanel.Controls.Add(this.ktoListeKostentraegerSelektionLb);
      this.ktoListeKostenstellenPanel.Controls.Add(this.ktoListeKostentraegerSelektionTxt);
      this.ktoListeKostenstellenPanel.Controls.Add(this.ktoListeKostenstelleSelektionLb);
      this.ktoListeKostenstellenPanel.Controls.Add(this.ktoListeKostenstelleSelektionTxt);
      this.ktoListeKostenstellenPanel.Controls.Add(this.ktoListeKostentraegerFilter);
      this.ktoListeKostenstellenPanel.Controls.Add(this.ktoListeKostenstelleFilter);
      this.ktoListeKostenstellenPanel.Controls.Add(this.ktoListeKostenstelleLb);
      this.ktoListeKostenstellenPanel.Controls.Add(this.ktoListeKostentraegerLb);
      this.ktoListeKostenstellenPanel.Dock = System.Windows.Forms.DockStyle.Top;
      this.ktoListeKostenstellenPanel.Location = new System.Drawing.Point(0, 303);
      this.ktoListeKostenstellenPanel.Name = "ktoListeKostenstellenPanel";
      this.ktoListeKostenstellenPanel.Size = new System.Drawing.Size(501, 58);
      this.ktoListeKostenstellenPanel.TabIndex = 3;
      // 
      // ktoListeKostentraegerGruppenauswertungChk
      // 
      this.ktoListeKostentraegerGruppenauswertungChk.AutoSize = true;
      this.ktoListeKostentraegerGruppenauswertungChk.Location = new System.Drawing.Point(325, 37);
      this.ktoListeKostentraegerGruppenauswertungChk.Name = "ktoListeKostentraegerGruppenauswertungChk";
      this.ktoListeKostentraegerGruppenauswertungChk.Size = new System.Drawing.Size(122, 17);
      this.ktoListeKostentraegerGruppenauswertungChk.TabIndex = 9;
      this.ktoListeKostentraegerGruppenauswertungChk.Text = "Gruppenauswertung";
      this.ktoListeKostentraegerGruppenauswertungChk.UseVisualStyleBackColor = true;
      // 
      // ktoListeKostenstelleGruppenauswertungChk
      // 
      this.ktoListeKostenstelleGruppenauswertungChk.AutoSize = true;
      this.ktoListeKostenstelleGruppenauswertungChk.Location = new System.Drawing.Point(325, 11);
      this.ktoListeKostenstelleGruppenauswertungChk.Name = "ktoListeKostenstelleGruppenauswertungChk";
      this.ktoListeKostenstelleGruppenauswertungChk.Size = new System.Drawing.Size(122, 17);
      this.ktoListeKostenstelleGruppenauswertungChk.TabIndex = 4;
      this.ktoListeKostenstelleGruppenauswertungChk.Text = "Gruppenauswertung";
      this.ktoListeKostenstelleGruppenauswertungChk.UseVisualStyleBackColor = true;
      // 
      // ktoListeKostentraegerSelektionLb
      // 
      this.ktoListeKostentraegerSelektionLb.AutoSize = true;
      this.ktoListeKostentraegerSelektionLb.Location = new System.Drawing.Point(179, 38);
      this.ktoListeKostentraegerSelektionLb.Name = "ktoListeKostentraegerSelektionLb";
      this.ktoListeKostentraegerSelektionLb.Size = new System.Drawing.Size(51, 13);
      this.ktoListeKostentraegerSelektionLb.TabIndex = 7;
      this.ktoListeKostentraegerSelektionLb.Text = "Selektion";
      // 
      // ktoListeKostentraegerSelektionTxt
      // 
      this.ktoListeKostentraegerSelektionTxt.Location = new System.Drawing.Point(239, 35);
      this.ktoListeKostentraegerSelektionTxt.Name = "ktoListeKostentraegerSelektionTxt";
      this.ktoListeKostentraegerSelektionTxt.Size = new System.Drawing.Size(80, 20);
      this.ktoListeKostentraegerSelektionTxt.TabIndex = 8;
      // 
      // ktoListeKostenstelleSelektionLb
      // 
      this.ktoListeKostenstelleSelektionLb.AutoSize = true;
      this.ktoListeKostenstelleSelektionLb.Location = new System.Drawing.Point(179, 12);
      this.ktoListeKostenstelleSelektionLb.Name = "ktoListeKostenstelleSelektionLb";
      this.ktoListeKostenstelleSelektionLb.Size = new System.Drawing.Size(51, 13);
      this.ktoListeKostenstelleSelektionLb.TabIndex = 2;
      this.ktoListeKostenstelleSelektionLb.Text = "Selektion";
      // 
      // ktoListeKostenstelleSelektionTxt
      // 
      this.ktoListeKostenstelleSelektionTxt.Location = new System.Drawing.Point(239, 9);
      this.ktoListeKostenstelleSelektionTxt.Name = "ktoListeKostenstelleSelektionTxt";
      this.ktoListeKostenstelleSelektionTxt.Size = new System.Drawing.Size(80, 20);
      this.ktoListeKostenstelleSelektionTxt.TabIndex = 3;
      // 
      // ktoListeKostentraegerFilter
      // 
      this.ktoListeKostentraegerFilter.Location = new System.Drawing.Point(93, 32);
      this.ktoListeKostentraegerFilter.Name = "ktoListeKostentraegerFilter";
      this.ktoListeKostentraegerFilter.Size = new System.Drawing.Size(80, 23);
      this.ktoListeKostentraegerFilter.TabIndex = 6;
      // 
      // ktoListeKostenstelleFilter
      // 
      this.ktoListeKostenstelleFilter.Location = new System.Drawing.Point(93, 6);
      this.ktoListeKostenstelleFilter.Name = "ktoListeKostenstelleFilter";
      this.ktoListeKostenstelleFilter.Size = new System.Drawing.Size(80, 23);
      this.ktoListeKostenstelleFilter.TabIndex = 1;
      // 
      // ktoListeKostenstelleLb
      // 
      this.ktoListeKostenstelleLb.AutoSize = true;
      this.ktoListeKostenstelleLb.Location = new System.Drawing.Point(4, 11);
      this.ktoListeKostenstelleLb.Name = "ktoListeKostenstelleLb";
      this.ktoListeKostenstelleLb.Size = new System.Drawing.Size(79, 13);
      this.ktoListeKostenstelleLb.TabIndex = 0;
      this.ktoListeKostenstelleLb.Text = "für Kostenstelle";
      // 
      // ktoListeKostentraegerLb
      // 
      this.ktoListeKostentraegerLb.AutoSize = true;
      this.ktoListeKostentraegerLb.Location = new System.Drawing.Point(4, 37);
      this.ktoListeKostentraegerLb.Name = "ktoListeKostentraegerLb";
      this.ktoListeKostentraegerLb.Size = new System.Drawing.Size(82, 13);
      this.ktoListeKostentraegerLb.TabIndex = 5;
      this.ktoListeKostentraegerLb.Text = "für Kostenträger";
      // 
      // ktoListeWertLautPanel
      // 
      this.ktoListeWertLautPanel.Controls.Add(this.ktoListeWertLautLb);
      this.ktoListeWertLautPanel.Controls.Add(this.ktoListeWertLautInfoPic);
      this.ktoListeWertLautPanel.Controls.Add(this.ktoListeWertLautCb);
      this.ktoListeWertLautPanel.Dock = System.Windows.Forms.DockStyle.Top;
      this.ktoListeWertLautPanel.Location = new System.Drawing.Point(0, 277);
      this.ktoListeWertLautPanel.Name = "ktoListeWertLautPanel";
      this.ktoListeWertLautPanel.Size = new System.Drawing.Size(501, 26);
      this.ktoListeWertLautPanel.TabIndex = 2;
      // 
      // ktoListeWertLautLb
      // 
      this.ktoListeWertLautLb.AutoSize = true;
      this.ktoListeWertLautLb.Location = new System.Drawing.Point(4, 6);
      this.ktoListeWertLautLb.Name = "ktoListeWertLautLb";
      this.ktoListeWertLautLb.Size = new System.Drawing.Size(50, 13);
      this.ktoListeWertLautLb.TabIndex = 0;
      this.ktoListeWertLautLb.Text = "Wert laut";
      // 
      // ktoListeWertLautInfoPic
      // 
      this.ktoListeWertLautInfoPic.Image = global::Vallalia.Rechnungswesen.Properties.Resources.StatusInformation_16x;
      this.ktoListeWertLautInfoPic.Location = new System.Drawing.Point(325, 3);
      this.ktoListeWertLautInfoPic.Name = "ktoListeWertLautInfoPic";
      this.ktoListeWertLautInfoPic.Size = new System.Drawing.Size(16, 16);
      this.ktoListeWertLautInfoPic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
      this.ktoListeWertLautInfoPic.TabIndex = 36;
      this.ktoListeWertLautInfoPic.TabStop = false;
      // 
      // ktoListeWertLautCb
      // 
      this.ktoListeWertLautCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.ktoListeWertLautCb.FormattingEnabled = true;
      this.ktoListeWertLautCb.Location = new System.Drawing.Point(95, 3);
      this.ktoListeWertLautCb.Name = "ktoListeWertLautCb";
      this.ktoListeWertLautCb.Size = new System.Drawing.Size(224, 21);
      this.ktoListeWertLautCb.TabIndex = 1;
      this.ktoListeWertLautCb.SelectedIndexChanged += new System.EventHandler(this.KtoListeWertLautCb_SelectedIndexChanged);
      this.ktoListeWertLautCb.SelectionChangeCommitted += new System.EventHandler(this.KtoListeCbs_SelectionChangeCommitted);
      // 
      // ktoListeNormalPanel
      // 
      this.ktoListeNormalPanel.AutoSize = true;
      this.ktoListeNormalPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.ktoListeNormalPanel.Controls.Add(this.ktoListeMit0SaldenLb);
      this.ktoListeNormalPanel.Controls.Add(this.ktoListeMit0SaldenCb);
      this.ktoListeNormalPanel.Controls.Add(this.ktoListeOhneUmbuchungenAusAbschlussChk);
      this.ktoListeNormalPanel.Controls.Add(this.ktoListeKontoSelektionTxt);
      this.ktoListeNormalPanel.Controls.Add(this.ktoListeKontoSelektionLb);
      this.ktoListeNormalPanel.Controls.Add(this.ktoListeKontenklassePanel);
      this.ktoListeNormalPanel.Controls.Add(this.ktoListeKontoBisLb);
      this.ktoListeNormalPanel.Controls.Add(this.ktoListeKontoVonTxt);
      this.ktoListeNormalPanel.Controls.Add(this.ktoListeKontoBisTxt);
      this.ktoListeNormalPanel.Controls.Add(this.ktoListeKontoVonLb);
      this.ktoListeNormalPanel.Dock = System.Windows.Forms.DockStyle.Top;
      this.ktoListeNormalPanel.Location = new System.Drawing.Point(0, 27);
      this.ktoListeNormalPanel.Name = "ktoListeNormalPanel";
      this.ktoListeNormalPanel.Size = new System.Drawing.Size(501, 250);
      this.ktoListeNormalPanel.TabIndex = 1;
      // 
      // ktoListeMit0SaldenLb
      // 
      this.ktoListeMit0SaldenLb.AutoSize = true;
      this.ktoListeMit0SaldenLb.Location = new System.Drawing.Point(3, 204);
      this.ktoListeMit0SaldenLb.Name = "ktoListeMit0SaldenLb";
      this.ktoListeMit0SaldenLb.Size = new System.Drawing.Size(66, 13);
      this.ktoListeMit0SaldenLb.TabIndex = 6;
      this.ktoListeMit0SaldenLb.Text = "Mit 0 Salden";
      // 
      // ktoListeMit0SaldenCb
      // 
      this.ktoListeMit0SaldenCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.ktoListeMit0SaldenCb.FormattingEnabled = true;
      this.ktoListeMit0SaldenCb.Location = new System.Drawing.Point(95, 201);
      this.ktoListeMit0SaldenCb.Name = "ktoListeMit0SaldenCb";
      this.ktoListeMit0SaldenCb.Size = new System.Drawing.Size(224, 21);
      this.ktoListeMit0SaldenCb.TabIndex = 7;
      this.ktoListeMit0SaldenCb.SelectionChangeCommitted += new System.EventHandler(this.KtoListeCbs_SelectionChangeCommitted);
      // 
      // ktoListeOhneUmbuchungenAusAbschlussChk
      // 
      this.ktoListeOhneUmbuchungenAusAbschlussChk.AutoSize = true;
      this.ktoListeOhneUmbuchungenAusAbschlussChk.Location = new System.Drawing.Point(6, 230);
      this.ktoListeOhneUmbuchungenAusAbschlussChk.Name = "ktoListeOhneUmbuchungenAusAbschlussChk";
      this.ktoListeOhneUmbuchungenAusAbschlussChk.Size = new System.Drawing.Size(286, 17);
      this.ktoListeOhneUmbuchungenAusAbschlussChk.TabIndex = 8;
      this.ktoListeOhneUmbuchungenAusAbschlussChk.Text = "Werte ohne übergebene Umbuchungen aus Abschluss";
      this.ktoListeOhneUmbuchungenAusAbschlussChk.UseVisualStyleBackColor = true;
      // 
      // ktoListeKontoSelektionTxt
      // 
      this.ktoListeKontoSelektionTxt.Location = new System.Drawing.Point(95, 175);
      this.ktoListeKontoSelektionTxt.Name = "ktoListeKontoSelektionTxt";
      this.ktoListeKontoSelektionTxt.Size = new System.Drawing.Size(224, 20);
      this.ktoListeKontoSelektionTxt.TabIndex = 5;
      // 
      // ktoListeKontoSelektionLb
      // 
      this.ktoListeKontoSelektionLb.AutoSize = true;
      this.ktoListeKontoSelektionLb.Location = new System.Drawing.Point(3, 178);
      this.ktoListeKontoSelektionLb.Name = "ktoListeKontoSelektionLb";
      this.ktoListeKontoSelektionLb.Size = new System.Drawing.Size(51, 13);
      this.ktoListeKontoSelektionLb.TabIndex = 4;
      this.ktoListeKontoSelektionLb.Text = "Selektion";
      // 
      // ktoListeKontenklassePanel
      // 
      this.ktoListeKontenklassePanel.AutoSize = true;
      this.ktoListeKontenklassePanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.ktoListeKontenklassePanel.Controls.Add(this.ktoListeKontenfunktionenLb);
      this.ktoListeKontenklassePanel.Controls.Add(this.ktoListeKontenfunktionenGrid);
      this.ktoListeKontenklassePanel.Controls.Add(this.ktoListeKontenklasse9Chk);
      this.ktoListeKontenklassePanel.Controls.Add(this.ktoListeKontenklasse8Chk);
      this.ktoListeKontenklassePanel.Controls.Add(this.ktoListeKontenklasse7Chk);
      this.ktoListeKontenklassePanel.Controls.Add(this.ktoListeKontenklasse6Chk);
      this.ktoListeKontenklassePanel.Controls.Add(this.ktoListeKontenklasse5Chk);
      this.ktoListeKontenklassePanel.Controls.Add(this.ktoListeKontenklasse4Chk);
      this.ktoListeKontenklassePanel.Controls.Add(this.ktoListeKontenklasse3Chk);
      this.ktoListeKontenklassePanel.Controls.Add(this.ktoListeKontenklasse2Chk);
      this.ktoListeKontenklassePanel.Controls.Add(this.ktoListeKontenklasse1Chk);
      this.ktoListeKontenklassePanel.Controls.Add(this.ktoListeKontenklasseLb);
      this.ktoListeKontenklassePanel.Controls.Add(this.ktoListeKontenklasse0Chk);
      this.ktoListeKontenklassePanel.Dock = System.Windows.Forms.DockStyle.Top;
      this.ktoListeKontenklassePanel.Location = new System.Drawing.Point(0, 0);
      this.ktoListeKontenklassePanel.Name = "ktoListeKontenklassePanel";
      this.ktoListeKontenklassePanel.Size = new System.Drawing.Size(501, 146);
      this.ktoListeKontenklassePanel.TabIndex = 0;
      // 
      // ktoListeKontenfunktionenLb
      // 
      this.ktoListeKontenfunktionenLb.AutoSize = true;
      this.ktoListeKontenfunktionenLb.Location = new System.Drawing.Point(3, 40);
      this.ktoListeKontenfunktionenLb.Name = "ktoListeKontenfunktionenLb";
      this.ktoListeKontenfunktionenLb.Size = new System.Drawing.Size(79, 13);
      this.ktoListeKontenfunktionenLb.TabIndex = 11;
      this.ktoListeKontenfunktionenLb.Text = "Kontenfunktion";
      // 
      // ktoListeKontenfunktionenGrid
      // 
      this.ktoListeKontenfunktionenGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
      this.ktoListeKontenfunktionenGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
      this.ktoListeKontenfunktionenGrid.AutoGenerateColumns = false;
      this.ktoListeKontenfunktionenGrid.AutoResize = false;
      this.ktoListeKontenfunktionenGrid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromCursor;
      this.ktoListeKontenfunktionenGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
      this.ktoListeKontenfunktionenGrid.ColumnInfo = "2,0,1,0,0,85,Columns:0{Width:30;Name:\"Selected\";Style:\"DataType:System.Boolean;Tex" +
    "tAlign:LeftCenter;ImageAlign:CenterCenter;\";}\t1{Width:80;Name:\"Bezeichnung\";Caption" +
    ":\"Funktion\";AllowEditing:False;}\t";
      this.ktoListeKontenfunktionenGrid.ContextMenuStrip = this.selectionContextMenuStrip;
      this.ktoListeKontenfunktionenGrid.ExtendLastCol = true;
      this.ktoListeKontenfunktionenGrid.Location = new System.Drawing.Point(95, 40);
      this.ktoListeKontenfunktionenGrid.Name = "ktoListeKontenfunktionenGrid";
      this.ktoListeKontenfunktionenGrid.Rows.Count = 1;
      this.ktoListeKontenfunktionenGrid.Rows.DefaultSize = 17;
      this.ktoListeKontenfunktionenGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
      this.ktoListeKontenfunktionenGrid.Size = new System.Drawing.Size(224, 103);
      this.ktoListeKontenfunktionenGrid.StyleInfo = resources.GetString("ktoListeKontenfunktionenGrid.StyleInfo");
      this.ktoListeKontenfunktionenGrid.TabIndex = 12;
      // 
      // selectionContextMenuStrip
      // 
      this.selectionContextMenuStrip.Name = "selectionContextMenuStrip";
      this.selectionContextMenuStrip.Size = new System.Drawing.Size(258, 98);
      // 
      // ktoListeKontenklasse9Chk
      // 
      this.ktoListeKontenklasse9Chk.AutoSize = true;
      this.ktoListeKontenklasse9Chk.CheckAlign = System.Drawing.ContentAlignment.BottomCenter;
      this.ktoListeKontenklasse9Chk.Location = new System.Drawing.Point(302, 3);
      this.ktoListeKontenklasse9Chk.Name = "ktoListeKontenklasse9Chk";
      this.ktoListeKontenklasse9Chk.Size = new System.Drawing.Size(17, 31);
      this.ktoListeKontenklasse9Chk.TabIndex = 10;
      this.ktoListeKontenklasse9Chk.Text = "9";
      this.ktoListeKontenklasse9Chk.UseVisualStyleBackColor = true;
      // 
      // ktoListeKontenklasse8Chk
      // 
      this.ktoListeKontenklasse8Chk.AutoSize = true;
      this.ktoListeKontenklasse8Chk.CheckAlign = System.Drawing.ContentAlignment.BottomCenter;
      this.ktoListeKontenklasse8Chk.Location = new System.Drawing.Point(279, 3);
      this.ktoListeKontenklasse8Chk.Name = "ktoListeKontenklasse8Chk";
      this.ktoListeKontenklasse8Chk.Size = new System.Drawing.Size(17, 31);
      this.ktoListeKontenklasse8Chk.TabIndex = 9;
      this.ktoListeKontenklasse8Chk.Text = "8";
      this.ktoListeKontenklasse8Chk.UseVisualStyleBackColor = true;
      // 
      // ktoListeKontenklasse7Chk
      // 
      this.ktoListeKontenklasse7Chk.AutoSize = true;
      this.ktoListeKontenklasse7Chk.CheckAlign = System.Drawing.ContentAlignment.BottomCenter;
      this.ktoListeKontenklasse7Chk.Location = new System.Drawing.Point(256, 3);
      this.ktoListeKontenklasse7Chk.Name = "ktoListeKontenklasse7Chk";
      this.ktoListeKontenklasse7Chk.Size = new System.Drawing.Size(17, 31);
      this.ktoListeKontenklasse7Chk.TabIndex = 8;
      this.ktoListeKontenklasse7Chk.Text = "7";
      this.ktoListeKontenklasse7Chk.UseVisualStyleBackColor = true;
      // 
      // ktoListeKontenklasse6Chk
      // 
      this.ktoListeKontenklasse6Chk.AutoSize = true;
      this.ktoListeKontenklasse6Chk.CheckAlign = System.Drawing.ContentAlignment.BottomCenter;
      this.ktoListeKontenklasse6Chk.Location = new System.Drawing.Point(233, 3);
      this.ktoListeKontenklasse6Chk.Name = "ktoListeKontenklasse6Chk";
      this.ktoListeKontenklasse6Chk.Size = new System.Drawing.Size(17, 31);
      this.ktoListeKontenklasse6Chk.TabIndex = 7;
      this.ktoListeKontenklasse6Chk.Text = "6";
      this.ktoListeKontenklasse6Chk.UseVisualStyleBackColor = true;
      // 
      // ktoListeKontenklasse5Chk
      // 
      this.ktoListeKontenklasse5Chk.AutoSize = true;
      this.ktoListeKontenklasse5Chk.CheckAlign = System.Drawing.ContentAlignment.BottomCenter;
      this.ktoListeKontenklasse5Chk.Location = new System.Drawing.Point(210, 3);
      this.ktoListeKontenklasse5Chk.Name = "ktoListeKontenklasse5Chk";
      this.ktoListeKontenklasse5Chk.Size = new System.Drawing.Size(17, 31);
      this.ktoListeKontenklasse5Chk.TabIndex = 6;
      this.ktoListeKontenklasse5Chk.Text = "5";
      this.ktoListeKontenklasse5Chk.UseVisualStyleBackColor = true;
      // 
      // ktoListeKontenklasse4Chk
      // 
      this.ktoListeKontenklasse4Chk.AutoSize = true;
      this.ktoListeKontenklasse4Chk.CheckAlign = System.Drawing.ContentAlignment.BottomCenter;
      this.ktoListeKontenklasse4Chk.Location = new System.Drawing.Point(187, 3);
      this.ktoListeKontenklasse4Chk.Name = "ktoListeKontenklasse4Chk";
      this.ktoListeKontenklasse4Chk.Size = new System.Drawing.Size(17, 31);
      this.ktoListeKontenklasse4Chk.TabIndex = 5;
      this.ktoListeKontenklasse4Chk.Text = "4";
      this.ktoListeKontenklasse4Chk.UseVisualStyleBackColor = true;
      // 
      // ktoListeKontenklasse3Chk
      // 
      this.ktoListeKontenklasse3Chk.AutoSize = true;
      this.ktoListeKontenklasse3Chk.CheckAlign = System.Drawing.ContentAlignment.BottomCenter;
      this.ktoListeKontenklasse3Chk.Location = new System.Drawing.Point(164, 3);
      this.ktoListeKontenklasse3Chk.Name = "ktoListeKontenklasse3Chk";
      this.ktoListeKontenklasse3Chk.Size = new System.Drawing.Size(17, 31);
      this.ktoListeKontenklasse3Chk.TabIndex = 4;
      this.ktoListeKontenklasse3Chk.Text = "3";
      this.ktoListeKontenklasse3Chk.UseVisualStyleBackColor = true;
      // 
      // ktoListeKontenklasse2Chk
      // 
      this.ktoListeKontenklasse2Chk.AutoSize = true;
      this.ktoListeKontenklasse2Chk.CheckAlign = System.Drawing.ContentAlignment.BottomCenter;
      this.ktoListeKontenklasse2Chk.Location = new System.Drawing.Point(141, 3);
      this.ktoListeKontenklasse2Chk.Name = "ktoListeKontenklasse2Chk";
      this.ktoListeKontenklasse2Chk.Size = new System.Drawing.Size(17, 31);
      this.ktoListeKontenklasse2Chk.TabIndex = 3;
      this.ktoListeKontenklasse2Chk.Text = "2";
      this.ktoListeKontenklasse2Chk.UseVisualStyleBackColor = true;
      // 
      // ktoListeKontenklasse1Chk
      // 
      this.ktoListeKontenklasse1Chk.AutoSize = true;
      this.ktoListeKontenklasse1Chk.CheckAlign = System.Drawing.ContentAlignment.BottomCenter;
      this.ktoListeKontenklasse1Chk.Location = new System.Drawing.Point(118, 3);
      this.ktoListeKontenklasse1Chk.Name = "ktoListeKontenklasse1Chk";
      this.ktoListeKontenklasse1Chk.Size = new System.Drawing.Size(17, 31);
      this.ktoListeKontenklasse1Chk.TabIndex = 2;
      this.ktoListeKontenklasse1Chk.Text = "1";
      this.ktoListeKontenklasse1Chk.UseVisualStyleBackColor = true;
      // 
      // ktoListeKontenklasseLb
      // 
      this.ktoListeKontenklasseLb.AutoSize = true;
      this.ktoListeKontenklasseLb.Location = new System.Drawing.Point(3, 19);
      this.ktoListeKontenklasseLb.Name = "ktoListeKontenklasseLb";
      this.ktoListeKontenklasseLb.Size = new System.Drawing.Size(77, 13);
      this.ktoListeKontenklasseLb.TabIndex = 0;
      this.ktoListeKontenklasseLb.Text = "Kontenklassen";
      // 
      // ktoListeKontenklasse0Chk
      // 
      this.ktoListeKontenklasse0Chk.AutoSize = true;
      this.ktoListeKontenklasse0Chk.CheckAlign = System.Drawing.ContentAlignment.BottomCenter;
      this.ktoListeKontenklasse0Chk.Location = new System.Drawing.Point(95, 3);
      this.ktoListeKontenklasse0Chk.Name = "ktoListeKontenklasse0Chk";
      this.ktoListeKontenklasse0Chk.Size = new System.Drawing.Size(17, 31);
      this.ktoListeKontenklasse0Chk.TabIndex = 1;
      this.ktoListeKontenklasse0Chk.Text = "0";
      this.ktoListeKontenklasse0Chk.UseVisualStyleBackColor = true;
      // 
      // ktoListeKontoBisLb
      // 
      this.ktoListeKontoBisLb.AutoSize = true;
      this.ktoListeKontoBisLb.Location = new System.Drawing.Point(198, 152);
      this.ktoListeKontoBisLb.Name = "ktoListeKontoBisLb";
      this.ktoListeKontoBisLb.Size = new System.Drawing.Size(21, 13);
      this.ktoListeKontoBisLb.TabIndex = 2;
      this.ktoListeKontoBisLb.Text = "Bis";
      // 
      // ktoListeKontoVonTxt
      // 
      this.ktoListeKontoVonTxt.Location = new System.Drawing.Point(95, 149);
      this.ktoListeKontoVonTxt.Name = "ktoListeKontoVonTxt";
      this.ktoListeKontoVonTxt.Size = new System.Drawing.Size(97, 20);
      this.ktoListeKontoVonTxt.TabIndex = 1;
      // 
      // ktoListeKontoBisTxt
      // 
      this.ktoListeKontoBisTxt.Location = new System.Drawing.Point(225, 149);
      this.ktoListeKontoBisTxt.Name = "ktoListeKontoBisTxt";
      this.ktoListeKontoBisTxt.Size = new System.Drawing.Size(94, 20);
      this.ktoListeKontoBisTxt.TabIndex = 3;
      // 
      // ktoListeKontoVonLb
      // 
      this.ktoListeKontoVonLb.AutoSize = true;
      this.ktoListeKontoVonLb.Location = new System.Drawing.Point(3, 152);
      this.ktoListeKontoVonLb.Name = "ktoListeKontoVonLb";
      this.ktoListeKontoVonLb.Size = new System.Drawing.Size(26, 13);
      this.ktoListeKontoVonLb.TabIndex = 0;
      this.ktoListeKontoVonLb.Text = "Von";
      // 
      // ktoListeExtendedPanel
      // 
      this.ktoListeExtendedPanel.AutoSize = true;
      this.ktoListeExtendedPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.ktoListeExtendedPanel.Controls.Add(this.ktoListeKontentypLb);
      this.ktoListeExtendedPanel.Controls.Add(this.ktoListeKontentypCb);
      this.ktoListeExtendedPanel.Dock = System.Windows.Forms.DockStyle.Top;
      this.ktoListeExtendedPanel.Location = new System.Drawing.Point(0, 0);
      this.ktoListeExtendedPanel.Name = "ktoListeExtendedPanel";
      this.ktoListeExtendedPanel.Size = new System.Drawing.Size(501, 27);
      this.ktoListeExtendedPanel.TabIndex = 0;
      // 
      // ktoListeKontentypLb
      // 
      this.ktoListeKontentypLb.AutoSize = true;
      this.ktoListeKontentypLb.Location = new System.Drawing.Point(3, 6);
      this.ktoListeKontentypLb.Name = "ktoListeKontentypLb";
      this.ktoListeKontentypLb.Size = new System.Drawing.Size(86, 13);
      this.ktoListeKontentypLb.TabIndex = 0;
      this.ktoListeKontentypLb.Text = "Listen Kontentyp";
      // 
      // ktoListeKontentypCb
      // 
      this.ktoListeKontentypCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.ktoListeKontentypCb.FormattingEnabled = true;
      this.ktoListeKontentypCb.Location = new System.Drawing.Point(95, 3);
      this.ktoListeKontentypCb.Name = "ktoListeKontentypCb";
      this.ktoListeKontentypCb.Size = new System.Drawing.Size(224, 21);
      this.ktoListeKontentypCb.TabIndex = 1;
      this.ktoListeKontentypCb.SelectionChangeCommitted += new System.EventHandler(this.KtoListeCbs_SelectionChangeCommitted);
      // 
      // bwaListePage
      // 
      this.bwaListePage.AutoScroll = true;
      this.bwaListePage.Controls.Add(this.bwaListeKostenstellenPanel);
      this.bwaListePage.Controls.Add(this.bwaListeProzentPanel);
      this.bwaListePage.Controls.Add(this.bwaListeAllgemeinPanel);
      this.bwaListePage.Location = new System.Drawing.Point(4, 22);
      this.bwaListePage.Name = "bwaListePage";
      this.bwaListePage.Size = new System.Drawing.Size(501, 419);
      this.bwaListePage.TabIndex = 3;
      this.bwaListePage.Text = "[BWA]";
      this.bwaListePage.UseVisualStyleBackColor = true;
      // 
      // bwaListeKostenstellenPanel
      // 
      this.bwaListeKostenstellenPanel.AutoSize = true;
      this.bwaListeKostenstellenPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.bwaListeKostenstellenPanel.Controls.Add(this.bwaListeKostentraegerGruppenauswertungChk);
      this.bwaListeKostenstellenPanel.Controls.Add(this.bwaListeKostenstelleGruppenauswertungChk);
      this.bwaListeKostenstellenPanel.Controls.Add(this.bwaListeKostentraegerSelektionLb);
      this.bwaListeKostenstellenPanel.Controls.Add(this.bwaListeKostentraegerSelektionTxt);
      this.bwaListeKostenstellenPanel.Controls.Add(this.bwaListeKostenstelleSelektionLb);
      this.bwaListeKostenstellenPanel.Controls.Add(this.bwaListeKostenstelleSelektionTxt);
      this.bwaListeKostenstellenPanel.Controls.Add(this.bwaListeKostentraegerFilter);
      this.bwaListeKostenstellenPanel.Controls.Add(this.bwaListeKostenstelleFilter);
      this.bwaListeKostenstellenPanel.Controls.Add(this.bwaListeKumuVjChk);
      this.bwaListeKostenstellenPanel.Controls.Add(this.bwaListeKostenstellenHandlingCb);
      this.bwaListeKostenstellenPanel.Controls.Add(this.bwaListeKostenstelleLb);
      this.bwaListeKostenstellenPanel.Controls.Add(this.bwaListeKostenstellenHandlingLb);
      this.bwaListeKostenstellenPanel.Controls.Add(this.bwaListeKostentraegerLb);
      this.bwaListeKostenstellenPanel.Dock = System.Windows.Forms.DockStyle.Top;
      this.bwaListeKostenstellenPanel.Location = new System.Drawing.Point(0, 198);
      this.bwaListeKostenstellenPanel.Name = "bwaListeKostenstellenPanel";
      this.bwaListeKostenstellenPanel.Size = new System.Drawing.Size(501, 106);
      this.bwaListeKostenstellenPanel.TabIndex = 2;
      // 
      // bwaListeKostentraegerGruppenauswertungChk
      // 
      this.bwaListeKostentraegerGruppenauswertungChk.AutoSize = true;
      this.bwaListeKostentraegerGruppenauswertungChk.Location = new System.Drawing.Point(375, 58);
      this.bwaListeKostentraegerGruppenauswertungChk.Name = "bwaListeKostentraegerGruppenauswertungChk";
      this.bwaListeKostentraegerGruppenauswertungChk.Size = new System.Drawing.Size(122, 17);
      this.bwaListeKostentraegerGruppenauswertungChk.TabIndex = 11;
      this.bwaListeKostentraegerGruppenauswertungChk.Text = "Gruppenauswertung";
      this.bwaListeKostentraegerGruppenauswertungChk.UseVisualStyleBackColor = true;
      // 
      // bwaListeKostenstelleGruppenauswertungChk
      // 
      this.bwaListeKostenstelleGruppenauswertungChk.AutoSize = true;
      this.bwaListeKostenstelleGruppenauswertungChk.Location = new System.Drawing.Point(375, 32);
      this.bwaListeKostenstelleGruppenauswertungChk.Name = "bwaListeKostenstelleGruppenauswertungChk";
      this.bwaListeKostenstelleGruppenauswertungChk.Size = new System.Drawing.Size(122, 17);
      this.bwaListeKostenstelleGruppenauswertungChk.TabIndex = 6;
      this.bwaListeKostenstelleGruppenauswertungChk.Text = "Gruppenauswertung";
      this.bwaListeKostenstelleGruppenauswertungChk.UseVisualStyleBackColor = true;
      // 
      // bwaListeKostentraegerSelektionLb
      // 
      this.bwaListeKostentraegerSelektionLb.AutoSize = true;
      this.bwaListeKostentraegerSelektionLb.Location = new System.Drawing.Point(214, 59);
      this.bwaListeKostentraegerSelektionLb.Name = "bwaListeKostentraegerSelektionLb";
      this.bwaListeKostentraegerSelektionLb.Size = new System.Drawing.Size(51, 13);
      this.bwaListeKostentraegerSelektionLb.TabIndex = 9;
      this.bwaListeKostentraegerSelektionLb.Text = "Selektion";
      // 
      // bwaListeKostentraegerSelektionTxt
      // 
      this.bwaListeKostentraegerSelektionTxt.Location = new System.Drawing.Point(274, 56);
      this.bwaListeKostentraegerSelektionTxt.Name = "bwaListeKostentraegerSelektionTxt";
      this.bwaListeKostentraegerSelektionTxt.Size = new System.Drawing.Size(95, 20);
      this.bwaListeKostentraegerSelektionTxt.TabIndex = 10;
      // 
      // bwaListeKostenstelleSelektionLb
      // 
      this.bwaListeKostenstelleSelektionLb.AutoSize = true;
      this.bwaListeKostenstelleSelektionLb.Location = new System.Drawing.Point(214, 33);
      this.bwaListeKostenstelleSelektionLb.Name = "bwaListeKostenstelleSelektionLb";
      this.bwaListeKostenstelleSelektionLb.Size = new System.Drawing.Size(51, 13);
      this.bwaListeKostenstelleSelektionLb.TabIndex = 4;
      this.bwaListeKostenstelleSelektionLb.Text = "Selektion";
      // 
      // bwaListeKostenstelleSelektionTxt
      // 
      this.bwaListeKostenstelleSelektionTxt.Location = new System.Drawing.Point(274, 30);
      this.bwaListeKostenstelleSelektionTxt.Name = "bwaListeKostenstelleSelektionTxt";
      this.bwaListeKostenstelleSelektionTxt.Size = new System.Drawing.Size(95, 20);
      this.bwaListeKostenstelleSelektionTxt.TabIndex = 5;
      // 
      // bwaListeKostentraegerFilter
      // 
      this.bwaListeKostentraegerFilter.Location = new System.Drawing.Point(91, 57);
      this.bwaListeKostentraegerFilter.Name = "bwaListeKostentraegerFilter";
      this.bwaListeKostentraegerFilter.Size = new System.Drawing.Size(117, 23);
      this.bwaListeKostentraegerFilter.TabIndex = 8;
      // 
      // bwaListeKostenstelleFilter
      // 
      this.bwaListeKostenstelleFilter.Location = new System.Drawing.Point(91, 28);
      this.bwaListeKostenstelleFilter.Name = "bwaListeKostenstelleFilter";
      this.bwaListeKostenstelleFilter.Size = new System.Drawing.Size(117, 23);
      this.bwaListeKostenstelleFilter.TabIndex = 3;
      // 
      // bwaListeKumuVjChk
      // 
      this.bwaListeKumuVjChk.AutoSize = true;
      this.bwaListeKumuVjChk.Location = new System.Drawing.Point(91, 86);
      this.bwaListeKumuVjChk.Name = "bwaListeKumuVjChk";
      this.bwaListeKumuVjChk.Size = new System.Drawing.Size(202, 17);
      this.bwaListeKumuVjChk.TabIndex = 12;
      this.bwaListeKumuVjChk.Text = "Kostenstellen mit Kumulation Vorjahre";
      this.bwaListeKumuVjChk.UseVisualStyleBackColor = true;
      // 
      // bwaListeKostenstellenHandlingCb
      // 
      this.bwaListeKostenstellenHandlingCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.bwaListeKostenstellenHandlingCb.FormattingEnabled = true;
      this.bwaListeKostenstellenHandlingCb.Location = new System.Drawing.Point(91, 3);
      this.bwaListeKostenstellenHandlingCb.Name = "bwaListeKostenstellenHandlingCb";
      this.bwaListeKostenstellenHandlingCb.Size = new System.Drawing.Size(278, 21);
      this.bwaListeKostenstellenHandlingCb.TabIndex = 1;
      this.bwaListeKostenstellenHandlingCb.SelectionChangeCommitted += new System.EventHandler(this.BwaListeCbs_SelectionChangeCommitted);
      // 
      // bwaListeKostenstelleLb
      // 
      this.bwaListeKostenstelleLb.AutoSize = true;
      this.bwaListeKostenstelleLb.Location = new System.Drawing.Point(3, 33);
      this.bwaListeKostenstelleLb.Name = "bwaListeKostenstelleLb";
      this.bwaListeKostenstelleLb.Size = new System.Drawing.Size(79, 13);
      this.bwaListeKostenstelleLb.TabIndex = 2;
      this.bwaListeKostenstelleLb.Text = "für Kostenstelle";
      // 
      // bwaListeKostenstellenHandlingLb
      // 
      this.bwaListeKostenstellenHandlingLb.AutoSize = true;
      this.bwaListeKostenstellenHandlingLb.Location = new System.Drawing.Point(3, 6);
      this.bwaListeKostenstellenHandlingLb.Name = "bwaListeKostenstellenHandlingLb";
      this.bwaListeKostenstellenHandlingLb.Size = new System.Drawing.Size(70, 13);
      this.bwaListeKostenstellenHandlingLb.TabIndex = 0;
      this.bwaListeKostenstellenHandlingLb.Text = "Kostenstellen";
      // 
      // bwaListeKostentraegerLb
      // 
      this.bwaListeKostentraegerLb.AutoSize = true;
      this.bwaListeKostentraegerLb.Location = new System.Drawing.Point(3, 62);
      this.bwaListeKostentraegerLb.Name = "bwaListeKostentraegerLb";
      this.bwaListeKostentraegerLb.Size = new System.Drawing.Size(82, 13);
      this.bwaListeKostentraegerLb.TabIndex = 7;
      this.bwaListeKostentraegerLb.Text = "für Kostenträger";
      // 
      // bwaListeProzentPanel
      // 
      this.bwaListeProzentPanel.AutoSize = true;
      this.bwaListeProzentPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.bwaListeProzentPanel.Controls.Add(this.bwaListeExtraColumnsProzentGruppeChk);
      this.bwaListeProzentPanel.Controls.Add(this.bwaListeExtraColumnsProzentSummeChk);
      this.bwaListeProzentPanel.Dock = System.Windows.Forms.DockStyle.Top;
      this.bwaListeProzentPanel.Location = new System.Drawing.Point(0, 172);
      this.bwaListeProzentPanel.Name = "bwaListeProzentPanel";
      this.bwaListeProzentPanel.Size = new System.Drawing.Size(501, 26);
      this.bwaListeProzentPanel.TabIndex = 1;
      // 
      // bwaListeExtraColumnsProzentGruppeChk
      // 
      this.bwaListeExtraColumnsProzentGruppeChk.AutoSize = true;
      this.bwaListeExtraColumnsProzentGruppeChk.Location = new System.Drawing.Point(214, 6);
      this.bwaListeExtraColumnsProzentGruppeChk.Name = "bwaListeExtraColumnsProzentGruppeChk";
      this.bwaListeExtraColumnsProzentGruppeChk.Size = new System.Drawing.Size(117, 17);
      this.bwaListeExtraColumnsProzentGruppeChk.TabIndex = 1;
      this.bwaListeExtraColumnsProzentGruppeChk.Text = "Prozent zur Gruppe";
      this.bwaListeExtraColumnsProzentGruppeChk.UseVisualStyleBackColor = true;
      // 
      // bwaListeExtraColumnsProzentSummeChk
      // 
      this.bwaListeExtraColumnsProzentSummeChk.AutoSize = true;
      this.bwaListeExtraColumnsProzentSummeChk.Location = new System.Drawing.Point(91, 6);
      this.bwaListeExtraColumnsProzentSummeChk.Name = "bwaListeExtraColumnsProzentSummeChk";
      this.bwaListeExtraColumnsProzentSummeChk.Size = new System.Drawing.Size(117, 17);
      this.bwaListeExtraColumnsProzentSummeChk.TabIndex = 0;
      this.bwaListeExtraColumnsProzentSummeChk.Text = "Prozent zur Summe";
      this.bwaListeExtraColumnsProzentSummeChk.UseVisualStyleBackColor = true;
      // 
      // bwaListeAllgemeinPanel
      // 
      this.bwaListeAllgemeinPanel.AutoSize = true;
      this.bwaListeAllgemeinPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.bwaListeAllgemeinPanel.Controls.Add(this.bwaListeDatumBisTxt);
      this.bwaListeAllgemeinPanel.Controls.Add(this.bwaListeDatumBisLb);
      this.bwaListeAllgemeinPanel.Controls.Add(this.bwaListeDatumVonTxt);
      this.bwaListeAllgemeinPanel.Controls.Add(this.bwaListeDatumVonLb);
      this.bwaListeAllgemeinPanel.Controls.Add(this.bwaListeKonsolidiertChk);
      this.bwaListeAllgemeinPanel.Controls.Add(this.bwaListeAlternativeWertHerkunftCb);
      this.bwaListeAllgemeinPanel.Controls.Add(this.bwaListeAlternativeWertHerkunftLb);
      this.bwaListeAllgemeinPanel.Controls.Add(this.bwaListeOhneUmbuchungenAusAbschlussChk);
      this.bwaListeAllgemeinPanel.Controls.Add(this.bwaListeGliederungIdCb);
      this.bwaListeAllgemeinPanel.Controls.Add(this.bwaListeGliederungIdLb);
      this.bwaListeAllgemeinPanel.Controls.Add(this.bwaListeMitKontenChk);
      this.bwaListeAllgemeinPanel.Controls.Add(this.bwaListeUseVerdichtungskontoChk);
      this.bwaListeAllgemeinPanel.Dock = System.Windows.Forms.DockStyle.Top;
      this.bwaListeAllgemeinPanel.Location = new System.Drawing.Point(0, 0);
      this.bwaListeAllgemeinPanel.Name = "bwaListeAllgemeinPanel";
      this.bwaListeAllgemeinPanel.Size = new System.Drawing.Size(501, 172);
      this.bwaListeAllgemeinPanel.TabIndex = 0;
      // 
      // bwaListeDatumBisTxt
      // 
      this.bwaListeDatumBisTxt.Location = new System.Drawing.Point(274, 99);
      this.bwaListeDatumBisTxt.Name = "bwaListeDatumBisTxt";
      this.bwaListeDatumBisTxt.Size = new System.Drawing.Size(95, 20);
      this.bwaListeDatumBisTxt.TabIndex = 9;
      // 
      // bwaListeDatumBisLb
      // 
      this.bwaListeDatumBisLb.AutoSize = true;
      this.bwaListeDatumBisLb.Location = new System.Drawing.Point(214, 102);
      this.bwaListeDatumBisLb.Name = "bwaListeDatumBisLb";
      this.bwaListeDatumBisLb.Size = new System.Drawing.Size(54, 13);
      this.bwaListeDatumBisLb.TabIndex = 8;
      this.bwaListeDatumBisLb.Text = "bis Datum";
      // 
      // bwaListeDatumVonTxt
      // 
      this.bwaListeDatumVonTxt.Location = new System.Drawing.Point(91, 99);
      this.bwaListeDatumVonTxt.Name = "bwaListeDatumVonTxt";
      this.bwaListeDatumVonTxt.Size = new System.Drawing.Size(95, 20);
      this.bwaListeDatumVonTxt.TabIndex = 7;
      // 
      // bwaListeDatumVonLb
      // 
      this.bwaListeDatumVonLb.AutoSize = true;
      this.bwaListeDatumVonLb.Location = new System.Drawing.Point(3, 102);
      this.bwaListeDatumVonLb.Name = "bwaListeDatumVonLb";
      this.bwaListeDatumVonLb.Size = new System.Drawing.Size(59, 13);
      this.bwaListeDatumVonLb.TabIndex = 6;
      this.bwaListeDatumVonLb.Text = "von Datum";
      // 
      // bwaListeKonsolidiertChk
      // 
      this.bwaListeKonsolidiertChk.AutoSize = true;
      this.bwaListeKonsolidiertChk.Location = new System.Drawing.Point(91, 152);
      this.bwaListeKonsolidiertChk.Name = "bwaListeKonsolidiertChk";
      this.bwaListeKonsolidiertChk.Size = new System.Drawing.Size(124, 17);
      this.bwaListeKonsolidiertChk.TabIndex = 12;
      this.bwaListeKonsolidiertChk.Text = "Konsolidierte Ansicht";
      this.bwaListeKonsolidiertChk.UseVisualStyleBackColor = true;
      // 
      // bwaListeAlternativeWertHerkunftCb
      // 
      this.bwaListeAlternativeWertHerkunftCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.bwaListeAlternativeWertHerkunftCb.FormattingEnabled = true;
      this.bwaListeAlternativeWertHerkunftCb.Location = new System.Drawing.Point(91, 125);
      this.bwaListeAlternativeWertHerkunftCb.Name = "bwaListeAlternativeWertHerkunftCb";
      this.bwaListeAlternativeWertHerkunftCb.Size = new System.Drawing.Size(278, 21);
      this.bwaListeAlternativeWertHerkunftCb.TabIndex = 11;
      this.bwaListeAlternativeWertHerkunftCb.SelectionChangeCommitted += new System.EventHandler(this.BwaListeCbs_SelectionChangeCommitted);
      // 
      // bwaListeAlternativeWertHerkunftLb
      // 
      this.bwaListeAlternativeWertHerkunftLb.AutoSize = true;
      this.bwaListeAlternativeWertHerkunftLb.Location = new System.Drawing.Point(3, 128);
      this.bwaListeAlternativeWertHerkunftLb.Name = "bwaListeAlternativeWertHerkunftLb";
      this.bwaListeAlternativeWertHerkunftLb.Size = new System.Drawing.Size(75, 13);
      this.bwaListeAlternativeWertHerkunftLb.TabIndex = 10;
      this.bwaListeAlternativeWertHerkunftLb.Text = "Werteherkunft";
      // 
      // bwaListeOhneUmbuchungenAusAbschlussChk
      // 
      this.bwaListeOhneUmbuchungenAusAbschlussChk.AutoSize = true;
      this.bwaListeOhneUmbuchungenAusAbschlussChk.Location = new System.Drawing.Point(91, 76);
      this.bwaListeOhneUmbuchungenAusAbschlussChk.Name = "bwaListeOhneUmbuchungenAusAbschlussChk";
      this.bwaListeOhneUmbuchungenAusAbschlussChk.Size = new System.Drawing.Size(286, 17);
      this.bwaListeOhneUmbuchungenAusAbschlussChk.TabIndex = 4;
      this.bwaListeOhneUmbuchungenAusAbschlussChk.Text = "Werte ohne übergebene Umbuchungen aus Abschluss";
      this.bwaListeOhneUmbuchungenAusAbschlussChk.UseVisualStyleBackColor = true;
      // 
      // bwaListeGliederungIdCb
      // 
      this.bwaListeGliederungIdCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.bwaListeGliederungIdCb.FormattingEnabled = true;
      this.bwaListeGliederungIdCb.Location = new System.Drawing.Point(91, 3);
      this.bwaListeGliederungIdCb.Name = "bwaListeGliederungIdCb";
      this.bwaListeGliederungIdCb.Size = new System.Drawing.Size(278, 21);
      this.bwaListeGliederungIdCb.TabIndex = 1;
      this.bwaListeGliederungIdCb.SelectionChangeCommitted += new System.EventHandler(this.BwaListeCbs_SelectionChangeCommitted);
      // 
      // bwaListeGliederungIdLb
      // 
      this.bwaListeGliederungIdLb.AutoSize = true;
      this.bwaListeGliederungIdLb.Location = new System.Drawing.Point(3, 6);
      this.bwaListeGliederungIdLb.Name = "bwaListeGliederungIdLb";
      this.bwaListeGliederungIdLb.Size = new System.Drawing.Size(58, 13);
      this.bwaListeGliederungIdLb.TabIndex = 0;
      this.bwaListeGliederungIdLb.Text = "Gliederung";
      // 
      // bwaListeMitKontenChk
      // 
      this.bwaListeMitKontenChk.AutoSize = true;
      this.bwaListeMitKontenChk.Location = new System.Drawing.Point(91, 30);
      this.bwaListeMitKontenChk.Name = "bwaListeMitKontenChk";
      this.bwaListeMitKontenChk.Size = new System.Drawing.Size(142, 17);
      this.bwaListeMitKontenChk.TabIndex = 2;
      this.bwaListeMitKontenChk.Text = "Mit Einzelkontenausweis";
      this.bwaListeMitKontenChk.UseVisualStyleBackColor = true;
      // 
      // bwaListeUseVerdichtungskontoChk
      // 
      this.bwaListeUseVerdichtungskontoChk.AutoSize = true;
      this.bwaListeUseVerdichtungskontoChk.Location = new System.Drawing.Point(91, 53);
      this.bwaListeUseVerdichtungskontoChk.Name = "bwaListeUseVerdichtungskontoChk";
      this.bwaListeUseVerdichtungskontoChk.Size = new System.Drawing.Size(177, 17);
      this.bwaListeUseVerdichtungskontoChk.TabIndex = 3;
      this.bwaListeUseVerdichtungskontoChk.Text = "Verdichtungskonten verwenden";
      this.bwaListeUseVerdichtungskontoChk.UseVisualStyleBackColor = true;
      // 
      // oposListePage
      // 
      this.oposListePage.AutoScroll = true;
      this.oposListePage.Controls.Add(this.oposListeFilterPanel);
      this.oposListePage.Controls.Add(this.oposListeErfassungstextPanel);
      this.oposListePage.Controls.Add(this.panel2);
      this.oposListePage.Controls.Add(this.oposListeExtendedPanel);
      this.oposListePage.Location = new System.Drawing.Point(4, 22);
      this.oposListePage.Name = "oposListePage";
      this.oposListePage.Size = new System.Drawing.Size(501, 419);
      this.oposListePage.TabIndex = 4;
      this.oposListePage.Text = "[OPOS]";
      this.oposListePage.UseVisualStyleBackColor = true;
      // 
      // oposListeFilterPanel
      // 
      this.oposListeFilterPanel.AutoSize = true;
      this.oposListeFilterPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.oposListeFilterPanel.Controls.Add(this.oposKtoBisTextBox);
      this.oposListeFilterPanel.Controls.Add(this.label5);
      this.oposListeFilterPanel.Controls.Add(this.label6);
      this.oposListeFilterPanel.Controls.Add(this.label8);
      this.oposListeFilterPanel.Controls.Add(this.oposKtoSelektionTextBox);
      this.oposListeFilterPanel.Controls.Add(this.label7);
      this.oposListeFilterPanel.Controls.Add(this.oposKtoVonTextBox);
      this.oposListeFilterPanel.Dock = System.Windows.Forms.DockStyle.Top;
      this.oposListeFilterPanel.Location = new System.Drawing.Point(0, 181);
      this.oposListeFilterPanel.Name = "oposListeFilterPanel";
      this.oposListeFilterPanel.Size = new System.Drawing.Size(501, 52);
      this.oposListeFilterPanel.TabIndex = 22;
      // 
      // oposKtoBisTextBox
      // 
      this.oposKtoBisTextBox.Location = new System.Drawing.Point(317, 3);
      this.oposKtoBisTextBox.Name = "oposKtoBisTextBox";
      this.oposKtoBisTextBox.Size = new System.Drawing.Size(70, 20);
      this.oposKtoBisTextBox.TabIndex = 16;
      // 
      // label5
      // 
      this.label5.AutoSize = true;
      this.label5.Location = new System.Drawing.Point(248, 6);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(63, 13);
      this.label5.TabIndex = 15;
      this.label5.Text = "Bis Nummer";
      // 
      // label6
      // 
      this.label6.AutoSize = true;
      this.label6.Location = new System.Drawing.Point(98, 6);
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size(68, 13);
      this.label6.TabIndex = 13;
      this.label6.Text = "Von Nummer";
      // 
      // label8
      // 
      this.label8.AutoSize = true;
      this.label8.Location = new System.Drawing.Point(3, 6);
      this.label8.Name = "label8";
      this.label8.Size = new System.Drawing.Size(66, 13);
      this.label8.TabIndex = 12;
      this.label8.Text = "Filter Konten";
      // 
      // oposKtoSelektionTextBox
      // 
      this.oposKtoSelektionTextBox.Location = new System.Drawing.Point(172, 29);
      this.oposKtoSelektionTextBox.Name = "oposKtoSelektionTextBox";
      this.oposKtoSelektionTextBox.Size = new System.Drawing.Size(70, 20);
      this.oposKtoSelektionTextBox.TabIndex = 18;
      // 
      // label7
      // 
      this.label7.AutoSize = true;
      this.label7.Location = new System.Drawing.Point(98, 32);
      this.label7.Name = "label7";
      this.label7.Size = new System.Drawing.Size(51, 13);
      this.label7.TabIndex = 17;
      this.label7.Text = "Selektion";
      // 
      // oposKtoVonTextBox
      // 
      this.oposKtoVonTextBox.Location = new System.Drawing.Point(172, 3);
      this.oposKtoVonTextBox.Name = "oposKtoVonTextBox";
      this.oposKtoVonTextBox.Size = new System.Drawing.Size(70, 20);
      this.oposKtoVonTextBox.TabIndex = 14;
      // 
      // oposListeErfassungstextPanel
      // 
      this.oposListeErfassungstextPanel.AutoSize = true;
      this.oposListeErfassungstextPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.oposListeErfassungstextPanel.Controls.Add(this.oposErfassungstextCheckBox);
      this.oposListeErfassungstextPanel.Dock = System.Windows.Forms.DockStyle.Top;
      this.oposListeErfassungstextPanel.Location = new System.Drawing.Point(0, 158);
      this.oposListeErfassungstextPanel.Name = "oposListeErfassungstextPanel";
      this.oposListeErfassungstextPanel.Size = new System.Drawing.Size(501, 23);
      this.oposListeErfassungstextPanel.TabIndex = 21;
      // 
      // oposErfassungstextCheckBox
      // 
      this.oposErfassungstextCheckBox.AutoSize = true;
      this.oposErfassungstextCheckBox.Location = new System.Drawing.Point(101, 3);
      this.oposErfassungstextCheckBox.Name = "oposErfassungstextCheckBox";
      this.oposErfassungstextCheckBox.Size = new System.Drawing.Size(137, 17);
      this.oposErfassungstextCheckBox.TabIndex = 19;
      this.oposErfassungstextCheckBox.Text = "Erfassungstext drucken";
      this.oposErfassungstextCheckBox.UseVisualStyleBackColor = true;
      // 
      // panel2
      // 
      this.panel2.AutoSize = true;
      this.panel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.panel2.Controls.Add(this.oposVerdichtungCb);
      this.panel2.Controls.Add(this.label1);
      this.panel2.Controls.Add(this.label2);
      this.panel2.Controls.Add(this.label3);
      this.panel2.Controls.Add(this.label4);
      this.panel2.Controls.Add(this.oposAnzeigeCb);
      this.panel2.Controls.Add(this.oposSummeCheckBox);
      this.panel2.Controls.Add(this.oposSortKtoCb);
      this.panel2.Controls.Add(this.oposAdresseCheckBox);
      this.panel2.Controls.Add(this.oposSortBelegCb);
      this.panel2.Controls.Add(this.oposSortBelegDirCb);
      this.panel2.Controls.Add(this.oposSortKtoDirCb);
      this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
      this.panel2.Location = new System.Drawing.Point(0, 27);
      this.panel2.Name = "panel2";
      this.panel2.Size = new System.Drawing.Size(501, 131);
      this.panel2.TabIndex = 0;
      // 
      // oposVerdichtungCb
      // 
      this.oposVerdichtungCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.oposVerdichtungCb.FormattingEnabled = true;
      this.oposVerdichtungCb.Location = new System.Drawing.Point(101, 3);
      this.oposVerdichtungCb.Name = "oposVerdichtungCb";
      this.oposVerdichtungCb.Size = new System.Drawing.Size(286, 21);
      this.oposVerdichtungCb.TabIndex = 1;
      this.oposVerdichtungCb.SelectionChangeCommitted += new System.EventHandler(this.OposCb_SelectionChangeCommitted);
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(3, 6);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(64, 13);
      this.label1.TabIndex = 0;
      this.label1.Text = "Verdichtung";
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(3, 33);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(92, 13);
      this.label2.TabIndex = 2;
      this.label2.Text = "Sortierung Konten";
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(3, 60);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(91, 13);
      this.label3.TabIndex = 5;
      this.label3.Text = "Sortierung Belege";
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(3, 87);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(60, 13);
      this.label4.TabIndex = 8;
      this.label4.Text = "Darstellung";
      // 
      // oposAnzeigeCb
      // 
      this.oposAnzeigeCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.oposAnzeigeCb.FormattingEnabled = true;
      this.oposAnzeigeCb.Location = new System.Drawing.Point(101, 84);
      this.oposAnzeigeCb.Name = "oposAnzeigeCb";
      this.oposAnzeigeCb.Size = new System.Drawing.Size(286, 21);
      this.oposAnzeigeCb.TabIndex = 9;
      this.oposAnzeigeCb.SelectionChangeCommitted += new System.EventHandler(this.OposCb_SelectionChangeCommitted);
      // 
      // oposSummeCheckBox
      // 
      this.oposSummeCheckBox.AutoSize = true;
      this.oposSummeCheckBox.Location = new System.Drawing.Point(101, 111);
      this.oposSummeCheckBox.Name = "oposSummeCheckBox";
      this.oposSummeCheckBox.Size = new System.Drawing.Size(114, 17);
      this.oposSummeCheckBox.TabIndex = 10;
      this.oposSummeCheckBox.Text = "Summe ausweisen";
      this.oposSummeCheckBox.UseVisualStyleBackColor = true;
      // 
      // oposSortKtoCb
      // 
      this.oposSortKtoCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.oposSortKtoCb.FormattingEnabled = true;
      this.oposSortKtoCb.Location = new System.Drawing.Point(101, 30);
      this.oposSortKtoCb.Name = "oposSortKtoCb";
      this.oposSortKtoCb.Size = new System.Drawing.Size(185, 21);
      this.oposSortKtoCb.TabIndex = 3;
      this.oposSortKtoCb.SelectionChangeCommitted += new System.EventHandler(this.OposCb_SelectionChangeCommitted);
      // 
      // oposAdresseCheckBox
      // 
      this.oposAdresseCheckBox.AutoSize = true;
      this.oposAdresseCheckBox.Location = new System.Drawing.Point(221, 111);
      this.oposAdresseCheckBox.Name = "oposAdresseCheckBox";
      this.oposAdresseCheckBox.Size = new System.Drawing.Size(106, 17);
      this.oposAdresseCheckBox.TabIndex = 11;
      this.oposAdresseCheckBox.Text = "Adresse drucken";
      this.oposAdresseCheckBox.UseVisualStyleBackColor = true;
      // 
      // oposSortBelegCb
      // 
      this.oposSortBelegCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.oposSortBelegCb.FormattingEnabled = true;
      this.oposSortBelegCb.Location = new System.Drawing.Point(101, 57);
      this.oposSortBelegCb.Name = "oposSortBelegCb";
      this.oposSortBelegCb.Size = new System.Drawing.Size(185, 21);
      this.oposSortBelegCb.TabIndex = 6;
      this.oposSortBelegCb.SelectionChangeCommitted += new System.EventHandler(this.OposCb_SelectionChangeCommitted);
      // 
      // oposSortBelegDirCb
      // 
      this.oposSortBelegDirCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.oposSortBelegDirCb.FormattingEnabled = true;
      this.oposSortBelegDirCb.Location = new System.Drawing.Point(292, 57);
      this.oposSortBelegDirCb.Name = "oposSortBelegDirCb";
      this.oposSortBelegDirCb.Size = new System.Drawing.Size(95, 21);
      this.oposSortBelegDirCb.TabIndex = 7;
      this.oposSortBelegDirCb.SelectionChangeCommitted += new System.EventHandler(this.OposCb_SelectionChangeCommitted);
      // 
      // oposSortKtoDirCb
      // 
      this.oposSortKtoDirCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.oposSortKtoDirCb.FormattingEnabled = true;
      this.oposSortKtoDirCb.Location = new System.Drawing.Point(292, 30);
      this.oposSortKtoDirCb.Name = "oposSortKtoDirCb";
      this.oposSortKtoDirCb.Size = new System.Drawing.Size(95, 21);
      this.oposSortKtoDirCb.TabIndex = 4;
      this.oposSortKtoDirCb.SelectionChangeCommitted += new System.EventHandler(this.OposCb_SelectionChangeCommitted);
      // 
      // oposListeExtendedPanel
      // 
      this.oposListeExtendedPanel.AutoSize = true;
      this.oposListeExtendedPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.oposListeExtendedPanel.Controls.Add(this.oposListeKontentypLb);
      this.oposListeExtendedPanel.Controls.Add(this.oposListeKontentypCb);
      this.oposListeExtendedPanel.Dock = System.Windows.Forms.DockStyle.Top;
      this.oposListeExtendedPanel.Location = new System.Drawing.Point(0, 0);
      this.oposListeExtendedPanel.Name = "oposListeExtendedPanel";
      this.oposListeExtendedPanel.Size = new System.Drawing.Size(501, 27);
      this.oposListeExtendedPanel.TabIndex = 20;
      // 
      // oposListeKontentypLb
      // 
      this.oposListeKontentypLb.AutoSize = true;
      this.oposListeKontentypLb.Location = new System.Drawing.Point(3, 6);
      this.oposListeKontentypLb.Name = "oposListeKontentypLb";
      this.oposListeKontentypLb.Size = new System.Drawing.Size(86, 13);
      this.oposListeKontentypLb.TabIndex = 0;
      this.oposListeKontentypLb.Text = "Listen Kontentyp";
      // 
      // oposListeKontentypCb
      // 
      this.oposListeKontentypCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.oposListeKontentypCb.FormattingEnabled = true;
      this.oposListeKontentypCb.Location = new System.Drawing.Point(101, 3);
      this.oposListeKontentypCb.Name = "oposListeKontentypCb";
      this.oposListeKontentypCb.Size = new System.Drawing.Size(286, 21);
      this.oposListeKontentypCb.TabIndex = 1;
      // 
      // dauerbuchungenListePage
      // 
      this.dauerbuchungenListePage.AutoScroll = true;
      this.dauerbuchungenListePage.Controls.Add(this.dauListeGeloeschteCb);
      this.dauerbuchungenListePage.Controls.Add(this.label10);
      this.dauerbuchungenListePage.Controls.Add(this.dauListeSortDescCb);
      this.dauerbuchungenListePage.Controls.Add(this.dauListeSortLabel);
      this.dauerbuchungenListePage.Controls.Add(this.dauListeSortColCb);
      this.dauerbuchungenListePage.Location = new System.Drawing.Point(4, 22);
      this.dauerbuchungenListePage.Name = "dauerbuchungenListePage";
      this.dauerbuchungenListePage.Size = new System.Drawing.Size(501, 419);
      this.dauerbuchungenListePage.TabIndex = 5;
      this.dauerbuchungenListePage.Text = "[Dauerbuchungen]";
      this.dauerbuchungenListePage.UseVisualStyleBackColor = true;
      // 
      // dauListeGeloeschteCb
      // 
      this.dauListeGeloeschteCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.dauListeGeloeschteCb.FormattingEnabled = true;
      this.dauListeGeloeschteCb.Location = new System.Drawing.Point(91, 30);
      this.dauListeGeloeschteCb.Name = "dauListeGeloeschteCb";
      this.dauListeGeloeschteCb.Size = new System.Drawing.Size(296, 21);
      this.dauListeGeloeschteCb.TabIndex = 28;
      this.dauListeGeloeschteCb.SelectionChangeCommitted += new System.EventHandler(this.DauListe_SelectionChangeCommitted);
      // 
      // label10
      // 
      this.label10.AutoSize = true;
      this.label10.Location = new System.Drawing.Point(3, 33);
      this.label10.Name = "label10";
      this.label10.Size = new System.Drawing.Size(82, 13);
      this.label10.TabIndex = 27;
      this.label10.Text = "Einst. gelöschte";
      // 
      // dauListeSortDescCb
      // 
      this.dauListeSortDescCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.dauListeSortDescCb.FormattingEnabled = true;
      this.dauListeSortDescCb.Location = new System.Drawing.Point(292, 3);
      this.dauListeSortDescCb.Name = "dauListeSortDescCb";
      this.dauListeSortDescCb.Size = new System.Drawing.Size(95, 21);
      this.dauListeSortDescCb.TabIndex = 26;
      this.dauListeSortDescCb.SelectionChangeCommitted += new System.EventHandler(this.DauListe_SelectionChangeCommitted);
      // 
      // dauListeSortLabel
      // 
      this.dauListeSortLabel.AutoSize = true;
      this.dauListeSortLabel.Location = new System.Drawing.Point(3, 6);
      this.dauListeSortLabel.Name = "dauListeSortLabel";
      this.dauListeSortLabel.Size = new System.Drawing.Size(55, 13);
      this.dauListeSortLabel.TabIndex = 24;
      this.dauListeSortLabel.Text = "Sortierung";
      // 
      // dauListeSortColCb
      // 
      this.dauListeSortColCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.dauListeSortColCb.FormattingEnabled = true;
      this.dauListeSortColCb.Location = new System.Drawing.Point(91, 3);
      this.dauListeSortColCb.Name = "dauListeSortColCb";
      this.dauListeSortColCb.Size = new System.Drawing.Size(195, 21);
      this.dauListeSortColCb.TabIndex = 25;
      this.dauListeSortColCb.SelectionChangeCommitted += new System.EventHandler(this.DauListe_SelectionChangeCommitted);
      // 
      // rapListePage
      // 
      this.rapListePage.AutoScroll = true;
      this.rapListePage.Controls.Add(this.label17);
      this.rapListePage.Controls.Add(this.label15);
      this.rapListePage.Controls.Add(this.rapListeKtoVonTextBox);
      this.rapListePage.Controls.Add(this.rapListeKtoBisTextBox);
      this.rapListePage.Controls.Add(this.label16);
      this.rapListePage.Controls.Add(this.rapListeSummeChk);
      this.rapListePage.Controls.Add(this.label11);
      this.rapListePage.Controls.Add(this.rapListeGeloeschteCb);
      this.rapListePage.Controls.Add(this.label9);
      this.rapListePage.Controls.Add(this.rapListeSortDescCb);
      this.rapListePage.Controls.Add(this.rapListeSortLabel);
      this.rapListePage.Controls.Add(this.rapListeSortColCb);
      this.rapListePage.Location = new System.Drawing.Point(4, 22);
      this.rapListePage.Name = "rapListePage";
      this.rapListePage.Size = new System.Drawing.Size(501, 419);
      this.rapListePage.TabIndex = 6;
      this.rapListePage.Text = "[RAP]";
      this.rapListePage.UseVisualStyleBackColor = true;
      // 
      // label17
      // 
      this.label17.AutoSize = true;
      this.label17.Location = new System.Drawing.Point(3, 60);
      this.label17.Name = "label17";
      this.label17.Size = new System.Drawing.Size(35, 13);
      this.label17.TabIndex = 5;
      this.label17.Text = "Konto";
      // 
      // label15
      // 
      this.label15.AutoSize = true;
      this.label15.Location = new System.Drawing.Point(243, 60);
      this.label15.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
      this.label15.Name = "label15";
      this.label15.Size = new System.Drawing.Size(21, 13);
      this.label15.TabIndex = 8;
      this.label15.Text = "Bis";
      // 
      // rapListeKtoVonTextBox
      // 
      this.rapListeKtoVonTextBox.Location = new System.Drawing.Point(117, 57);
      this.rapListeKtoVonTextBox.Name = "rapListeKtoVonTextBox";
      this.rapListeKtoVonTextBox.Size = new System.Drawing.Size(120, 20);
      this.rapListeKtoVonTextBox.TabIndex = 7;
      // 
      // rapListeKtoBisTextBox
      // 
      this.rapListeKtoBisTextBox.Location = new System.Drawing.Point(267, 57);
      this.rapListeKtoBisTextBox.Name = "rapListeKtoBisTextBox";
      this.rapListeKtoBisTextBox.Size = new System.Drawing.Size(120, 20);
      this.rapListeKtoBisTextBox.TabIndex = 9;
      // 
      // label16
      // 
      this.label16.AutoSize = true;
      this.label16.Location = new System.Drawing.Point(88, 60);
      this.label16.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
      this.label16.Name = "label16";
      this.label16.Size = new System.Drawing.Size(26, 13);
      this.label16.TabIndex = 6;
      this.label16.Text = "Von";
      // 
      // rapListeSummeChk
      // 
      this.rapListeSummeChk.AutoSize = true;
      this.rapListeSummeChk.Location = new System.Drawing.Point(91, 87);
      this.rapListeSummeChk.Name = "rapListeSummeChk";
      this.rapListeSummeChk.Size = new System.Drawing.Size(15, 14);
      this.rapListeSummeChk.TabIndex = 11;
      this.rapListeSummeChk.UseVisualStyleBackColor = true;
      // 
      // label11
      // 
      this.label11.AutoSize = true;
      this.label11.Location = new System.Drawing.Point(3, 87);
      this.label11.Name = "label11";
      this.label11.Size = new System.Drawing.Size(69, 13);
      this.label11.TabIndex = 10;
      this.label11.Text = "Summenzeile";
      // 
      // rapListeGeloeschteCb
      // 
      this.rapListeGeloeschteCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.rapListeGeloeschteCb.FormattingEnabled = true;
      this.rapListeGeloeschteCb.Location = new System.Drawing.Point(91, 30);
      this.rapListeGeloeschteCb.Name = "rapListeGeloeschteCb";
      this.rapListeGeloeschteCb.Size = new System.Drawing.Size(296, 21);
      this.rapListeGeloeschteCb.TabIndex = 4;
      this.rapListeGeloeschteCb.SelectionChangeCommitted += new System.EventHandler(this.RapListe_SelectionChangeCommitted);
      // 
      // label9
      // 
      this.label9.AutoSize = true;
      this.label9.Location = new System.Drawing.Point(3, 33);
      this.label9.Name = "label9";
      this.label9.Size = new System.Drawing.Size(82, 13);
      this.label9.TabIndex = 3;
      this.label9.Text = "Einst. gelöschte";
      // 
      // rapListeSortDescCb
      // 
      this.rapListeSortDescCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.rapListeSortDescCb.FormattingEnabled = true;
      this.rapListeSortDescCb.Location = new System.Drawing.Point(292, 3);
      this.rapListeSortDescCb.Name = "rapListeSortDescCb";
      this.rapListeSortDescCb.Size = new System.Drawing.Size(95, 21);
      this.rapListeSortDescCb.TabIndex = 2;
      this.rapListeSortDescCb.SelectionChangeCommitted += new System.EventHandler(this.RapListe_SelectionChangeCommitted);
      // 
      // rapListeSortLabel
      // 
      this.rapListeSortLabel.AutoSize = true;
      this.rapListeSortLabel.Location = new System.Drawing.Point(3, 6);
      this.rapListeSortLabel.Name = "rapListeSortLabel";
      this.rapListeSortLabel.Size = new System.Drawing.Size(55, 13);
      this.rapListeSortLabel.TabIndex = 0;
      this.rapListeSortLabel.Text = "Sortierung";
      // 
      // rapListeSortColCb
      // 
      this.rapListeSortColCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.rapListeSortColCb.FormattingEnabled = true;
      this.rapListeSortColCb.Location = new System.Drawing.Point(91, 3);
      this.rapListeSortColCb.Name = "rapListeSortColCb";
      this.rapListeSortColCb.Size = new System.Drawing.Size(195, 21);
      this.rapListeSortColCb.TabIndex = 1;
      this.rapListeSortColCb.SelectionChangeCommitted += new System.EventHandler(this.RapListe_SelectionChangeCommitted);
      // 
      // infobriefListePage
      // 
      this.infobriefListePage.AutoScroll = true;
      this.infobriefListePage.Controls.Add(this.label14);
      this.infobriefListePage.Controls.Add(this.infoListeAntwortzeilenNum);
      this.infobriefListePage.Controls.Add(this.label13);
      this.infobriefListePage.Controls.Add(this.infoListeAuswahlCb);
      this.infobriefListePage.Controls.Add(this.infoListeSortDescCb);
      this.infobriefListePage.Controls.Add(this.label12);
      this.infobriefListePage.Controls.Add(this.infoListeSortColCb);
      this.infobriefListePage.Location = new System.Drawing.Point(4, 22);
      this.infobriefListePage.Name = "infobriefListePage";
      this.infobriefListePage.Size = new System.Drawing.Size(501, 419);
      this.infobriefListePage.TabIndex = 7;
      this.infobriefListePage.Text = "[Info-Brief]";
      this.infobriefListePage.UseVisualStyleBackColor = true;
      // 
      // label14
      // 
      this.label14.AutoSize = true;
      this.label14.Location = new System.Drawing.Point(3, 60);
      this.label14.Name = "label14";
      this.label14.Size = new System.Drawing.Size(70, 13);
      this.label14.TabIndex = 38;
      this.label14.Text = "Antwortzeilen";
      // 
      // infoListeAntwortzeilenNum
      // 
      this.infoListeAntwortzeilenNum.Location = new System.Drawing.Point(91, 58);
      this.infoListeAntwortzeilenNum.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
      this.infoListeAntwortzeilenNum.Name = "infoListeAntwortzeilenNum";
      this.infoListeAntwortzeilenNum.Size = new System.Drawing.Size(40, 20);
      this.infoListeAntwortzeilenNum.TabIndex = 37;
      // 
      // label13
      // 
      this.label13.AutoSize = true;
      this.label13.Location = new System.Drawing.Point(3, 33);
      this.label13.Name = "label13";
      this.label13.Size = new System.Drawing.Size(66, 13);
      this.label13.TabIndex = 36;
      this.label13.Text = "Kommentare";
      // 
      // infoListeAuswahlCb
      // 
      this.infoListeAuswahlCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.infoListeAuswahlCb.FormattingEnabled = true;
      this.infoListeAuswahlCb.Location = new System.Drawing.Point(91, 30);
      this.infoListeAuswahlCb.Name = "infoListeAuswahlCb";
      this.infoListeAuswahlCb.Size = new System.Drawing.Size(195, 21);
      this.infoListeAuswahlCb.TabIndex = 35;
      this.infoListeAuswahlCb.SelectionChangeCommitted += new System.EventHandler(this.InfoListe_SelectionChangeCommitted);
      // 
      // infoListeSortDescCb
      // 
      this.infoListeSortDescCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.infoListeSortDescCb.FormattingEnabled = true;
      this.infoListeSortDescCb.Location = new System.Drawing.Point(292, 3);
      this.infoListeSortDescCb.Name = "infoListeSortDescCb";
      this.infoListeSortDescCb.Size = new System.Drawing.Size(95, 21);
      this.infoListeSortDescCb.TabIndex = 34;
      this.infoListeSortDescCb.SelectionChangeCommitted += new System.EventHandler(this.InfoListe_SelectionChangeCommitted);
      // 
      // label12
      // 
      this.label12.AutoSize = true;
      this.label12.Location = new System.Drawing.Point(3, 6);
      this.label12.Name = "label12";
      this.label12.Size = new System.Drawing.Size(55, 13);
      this.label12.TabIndex = 32;
      this.label12.Text = "Sortierung";
      // 
      // infoListeSortColCb
      // 
      this.infoListeSortColCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.infoListeSortColCb.FormattingEnabled = true;
      this.infoListeSortColCb.Location = new System.Drawing.Point(91, 3);
      this.infoListeSortColCb.Name = "infoListeSortColCb";
      this.infoListeSortColCb.Size = new System.Drawing.Size(195, 21);
      this.infoListeSortColCb.TabIndex = 33;
      this.infoListeSortColCb.SelectionChangeCommitted += new System.EventHandler(this.InfoListe_SelectionChangeCommitted);
      // 
      // saldenbilanzListePage
      // 
      this.saldenbilanzListePage.AutoScroll = true;
      this.saldenbilanzListePage.Controls.Add(this.saldenbilanzListeKontoSelektionTxt);
      this.saldenbilanzListePage.Controls.Add(this.saldenbilanzListeKontoSelektionLb);
      this.saldenbilanzListePage.Controls.Add(this.saldenbilanzListeKontoBisLb);
      this.saldenbilanzListePage.Controls.Add(this.saldenbilanzListeKontoBisTxt);
      this.saldenbilanzListePage.Controls.Add(this.saldenbilanzListeKontoVonLb);
      this.saldenbilanzListePage.Controls.Add(this.saldenbilanzListeKontoVonTxt);
      this.saldenbilanzListePage.Controls.Add(this.saldenbilanzListeKontenklassePanel);
      this.saldenbilanzListePage.Location = new System.Drawing.Point(4, 22);
      this.saldenbilanzListePage.Name = "saldenbilanzListePage";
      this.saldenbilanzListePage.Size = new System.Drawing.Size(501, 419);
      this.saldenbilanzListePage.TabIndex = 8;
      this.saldenbilanzListePage.Text = "[Saldenbilanz]";
      this.saldenbilanzListePage.UseVisualStyleBackColor = true;
      // 
      // saldenbilanzListeKontoSelektionTxt
      // 
      this.saldenbilanzListeKontoSelektionTxt.Location = new System.Drawing.Point(98, 178);
      this.saldenbilanzListeKontoSelektionTxt.Name = "saldenbilanzListeKontoSelektionTxt";
      this.saldenbilanzListeKontoSelektionTxt.Size = new System.Drawing.Size(224, 20);
      this.saldenbilanzListeKontoSelektionTxt.TabIndex = 13;
      // 
      // saldenbilanzListeKontoSelektionLb
      // 
      this.saldenbilanzListeKontoSelektionLb.AutoSize = true;
      this.saldenbilanzListeKontoSelektionLb.Location = new System.Drawing.Point(3, 178);
      this.saldenbilanzListeKontoSelektionLb.Name = "saldenbilanzListeKontoSelektionLb";
      this.saldenbilanzListeKontoSelektionLb.Size = new System.Drawing.Size(51, 13);
      this.saldenbilanzListeKontoSelektionLb.TabIndex = 12;
      this.saldenbilanzListeKontoSelektionLb.Text = "Selektion";
      // 
      // saldenbilanzListeKontoBisLb
      // 
      this.saldenbilanzListeKontoBisLb.AutoSize = true;
      this.saldenbilanzListeKontoBisLb.Location = new System.Drawing.Point(196, 152);
      this.saldenbilanzListeKontoBisLb.Name = "saldenbilanzListeKontoBisLb";
      this.saldenbilanzListeKontoBisLb.Size = new System.Drawing.Size(21, 13);
      this.saldenbilanzListeKontoBisLb.TabIndex = 10;
      this.saldenbilanzListeKontoBisLb.Text = "Bis";
      // 
      // saldenbilanzListeKontoBisTxt
      // 
      this.saldenbilanzListeKontoBisTxt.Location = new System.Drawing.Point(226, 152);
      this.saldenbilanzListeKontoBisTxt.Name = "saldenbilanzListeKontoBisTxt";
      this.saldenbilanzListeKontoBisTxt.Size = new System.Drawing.Size(96, 20);
      this.saldenbilanzListeKontoBisTxt.TabIndex = 11;
      // 
      // saldenbilanzListeKontoVonLb
      // 
      this.saldenbilanzListeKontoVonLb.AutoSize = true;
      this.saldenbilanzListeKontoVonLb.Location = new System.Drawing.Point(3, 152);
      this.saldenbilanzListeKontoVonLb.Name = "saldenbilanzListeKontoVonLb";
      this.saldenbilanzListeKontoVonLb.Size = new System.Drawing.Size(26, 13);
      this.saldenbilanzListeKontoVonLb.TabIndex = 8;
      this.saldenbilanzListeKontoVonLb.Text = "Von";
      // 
      // saldenbilanzListeKontoVonTxt
      // 
      this.saldenbilanzListeKontoVonTxt.Location = new System.Drawing.Point(98, 152);
      this.saldenbilanzListeKontoVonTxt.Name = "saldenbilanzListeKontoVonTxt";
      this.saldenbilanzListeKontoVonTxt.Size = new System.Drawing.Size(95, 20);
      this.saldenbilanzListeKontoVonTxt.TabIndex = 9;
      // 
      // saldenbilanzListeKontenklassePanel
      // 
      this.saldenbilanzListeKontenklassePanel.Controls.Add(this.saldenbilanzListeKontenfunktionenLb);
      this.saldenbilanzListeKontenklassePanel.Controls.Add(this.saldenbilanzListeKontenfunktionenGrid);
      this.saldenbilanzListeKontenklassePanel.Controls.Add(this.saldenbilanzListeKontenklasse9Chk);
      this.saldenbilanzListeKontenklassePanel.Controls.Add(this.saldenbilanzListeKontenklasse8Chk);
      this.saldenbilanzListeKontenklassePanel.Controls.Add(this.saldenbilanzListeKontenklasse7Chk);
      this.saldenbilanzListeKontenklassePanel.Controls.Add(this.saldenbilanzListeKontenklasse6Chk);
      this.saldenbilanzListeKontenklassePanel.Controls.Add(this.saldenbilanzListeKontenklasse5Chk);
      this.saldenbilanzListeKontenklassePanel.Controls.Add(this.saldenbilanzListeKontenklasse4Chk);
      this.saldenbilanzListeKontenklassePanel.Controls.Add(this.saldenbilanzListeKontenklasse3Chk);
      this.saldenbilanzListeKontenklassePanel.Controls.Add(this.saldenbilanzListeKontenklasse2Chk);
      this.saldenbilanzListeKontenklassePanel.Controls.Add(this.saldenbilanzListeKontenklasse1Chk);
      this.saldenbilanzListeKontenklassePanel.Controls.Add(this.saldenbilanzListeKontenklasseLb);
      this.saldenbilanzListeKontenklassePanel.Controls.Add(this.saldenbilanzListeKontenklasse0Chk);
      this.saldenbilanzListeKontenklassePanel.Dock = System.Windows.Forms.DockStyle.Top;
      this.saldenbilanzListeKontenklassePanel.Location = new System.Drawing.Point(0, 0);
      this.saldenbilanzListeKontenklassePanel.Name = "saldenbilanzListeKontenklassePanel";
      this.saldenbilanzListeKontenklassePanel.Size = new System.Drawing.Size(501, 146);
      this.saldenbilanzListeKontenklassePanel.TabIndex = 1;
      // 
      // saldenbilanzListeKontenfunktionenLb
      // 
      this.saldenbilanzListeKontenfunktionenLb.AutoSize = true;
      this.saldenbilanzListeKontenfunktionenLb.Location = new System.Drawing.Point(3, 40);
      this.saldenbilanzListeKontenfunktionenLb.Name = "saldenbilanzListeKontenfunktionenLb";
      this.saldenbilanzListeKontenfunktionenLb.Size = new System.Drawing.Size(79, 13);
      this.saldenbilanzListeKontenfunktionenLb.TabIndex = 14;
      this.saldenbilanzListeKontenfunktionenLb.Text = "Kontenfunktion";
      // 
      // saldenbilanzListeKontenfunktionenGrid
      // 
      this.saldenbilanzListeKontenfunktionenGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
      this.saldenbilanzListeKontenfunktionenGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
      this.saldenbilanzListeKontenfunktionenGrid.AutoGenerateColumns = false;
      this.saldenbilanzListeKontenfunktionenGrid.AutoResize = false;
      this.saldenbilanzListeKontenfunktionenGrid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromCursor;
      this.saldenbilanzListeKontenfunktionenGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
      this.saldenbilanzListeKontenfunktionenGrid.ColumnInfo = "2,0,1,0,0,85,Columns:0{Width:30;Name:\"Selected\";Style:\"DataType:System.Boolean;Tex" +
    "tAlign:LeftCenter;ImageAlign:CenterCenter;\";}\t1{Width:80;Name:\"Bezeichnung\";Caption" +
    ":\"Funktion\";AllowEditing:False;}\t";
      this.saldenbilanzListeKontenfunktionenGrid.ContextMenuStrip = this.selectionContextMenuStrip;
      this.saldenbilanzListeKontenfunktionenGrid.ExtendLastCol = true;
      this.saldenbilanzListeKontenfunktionenGrid.Location = new System.Drawing.Point(95, 40);
      this.saldenbilanzListeKontenfunktionenGrid.Name = "saldenbilanzListeKontenfunktionenGrid";
      this.saldenbilanzListeKontenfunktionenGrid.Rows.Count = 1;
      this.saldenbilanzListeKontenfunktionenGrid.Rows.DefaultSize = 17;
      this.saldenbilanzListeKontenfunktionenGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
      this.saldenbilanzListeKontenfunktionenGrid.Size = new System.Drawing.Size(224, 103);
      this.saldenbilanzListeKontenfunktionenGrid.StyleInfo = resources.GetString("saldenbilanzListeKontenfunktionenGrid.StyleInfo");
      this.saldenbilanzListeKontenfunktionenGrid.TabIndex = 13;
      // 
      // saldenbilanzListeKontenklasse9Chk
      // 
      this.saldenbilanzListeKontenklasse9Chk.AutoSize = true;
      this.saldenbilanzListeKontenklasse9Chk.CheckAlign = System.Drawing.ContentAlignment.BottomCenter;
      this.saldenbilanzListeKontenklasse9Chk.Location = new System.Drawing.Point(302, 3);
      this.saldenbilanzListeKontenklasse9Chk.Name = "saldenbilanzListeKontenklasse9Chk";
      this.saldenbilanzListeKontenklasse9Chk.Size = new System.Drawing.Size(17, 31);
      this.saldenbilanzListeKontenklasse9Chk.TabIndex = 10;
      this.saldenbilanzListeKontenklasse9Chk.Text = "9";
      this.saldenbilanzListeKontenklasse9Chk.UseVisualStyleBackColor = true;
      // 
      // saldenbilanzListeKontenklasse8Chk
      // 
      this.saldenbilanzListeKontenklasse8Chk.AutoSize = true;
      this.saldenbilanzListeKontenklasse8Chk.CheckAlign = System.Drawing.ContentAlignment.BottomCenter;
      this.saldenbilanzListeKontenklasse8Chk.Location = new System.Drawing.Point(279, 3);
      this.saldenbilanzListeKontenklasse8Chk.Name = "saldenbilanzListeKontenklasse8Chk";
      this.saldenbilanzListeKontenklasse8Chk.Size = new System.Drawing.Size(17, 31);
      this.saldenbilanzListeKontenklasse8Chk.TabIndex = 9;
      this.saldenbilanzListeKontenklasse8Chk.Text = "8";
      this.saldenbilanzListeKontenklasse8Chk.UseVisualStyleBackColor = true;
      // 
      // saldenbilanzListeKontenklasse7Chk
      // 
      this.saldenbilanzListeKontenklasse7Chk.AutoSize = true;
      this.saldenbilanzListeKontenklasse7Chk.CheckAlign = System.Drawing.ContentAlignment.BottomCenter;
      this.saldenbilanzListeKontenklasse7Chk.Location = new System.Drawing.Point(256, 3);
      this.saldenbilanzListeKontenklasse7Chk.Name = "saldenbilanzListeKontenklasse7Chk";
      this.saldenbilanzListeKontenklasse7Chk.Size = new System.Drawing.Size(17, 31);
      this.saldenbilanzListeKontenklasse7Chk.TabIndex = 8;
      this.saldenbilanzListeKontenklasse7Chk.Text = "7";
      this.saldenbilanzListeKontenklasse7Chk.UseVisualStyleBackColor = true;
      // 
      // saldenbilanzListeKontenklasse6Chk
      // 
      this.saldenbilanzListeKontenklasse6Chk.AutoSize = true;
      this.saldenbilanzListeKontenklasse6Chk.CheckAlign = System.Drawing.ContentAlignment.BottomCenter;
      this.saldenbilanzListeKontenklasse6Chk.Location = new System.Drawing.Point(233, 3);
      this.saldenbilanzListeKontenklasse6Chk.Name = "saldenbilanzListeKontenklasse6Chk";
      this.saldenbilanzListeKontenklasse6Chk.Size = new System.Drawing.Size(17, 31);
      this.saldenbilanzListeKontenklasse6Chk.TabIndex = 7;
      this.saldenbilanzListeKontenklasse6Chk.Text = "6";
      this.saldenbilanzListeKontenklasse6Chk.UseVisualStyleBackColor = true;
      // 
      // saldenbilanzListeKontenklasse5Chk
      // 
      this.saldenbilanzListeKontenklasse5Chk.AutoSize = true;
      this.saldenbilanzListeKontenklasse5Chk.CheckAlign = System.Drawing.ContentAlignment.BottomCenter;
      this.saldenbilanzListeKontenklasse5Chk.Location = new System.Drawing.Point(210, 3);
      this.saldenbilanzListeKontenklasse5Chk.Name = "saldenbilanzListeKontenklasse5Chk";
      this.saldenbilanzListeKontenklasse5Chk.Size = new System.Drawing.Size(17, 31);
      this.saldenbilanzListeKontenklasse5Chk.TabIndex = 6;
      this.saldenbilanzListeKontenklasse5Chk.Text = "5";
      this.saldenbilanzListeKontenklasse5Chk.UseVisualStyleBackColor = true;
      // 
      // saldenbilanzListeKontenklasse4Chk
      // 
      this.saldenbilanzListeKontenklasse4Chk.AutoSize = true;
      this.saldenbilanzListeKontenklasse4Chk.CheckAlign = System.Drawing.ContentAlignment.BottomCenter;
      this.saldenbilanzListeKontenklasse4Chk.Location = new System.Drawing.Point(187, 3);
      this.saldenbilanzListeKontenklasse4Chk.Name = "saldenbilanzListeKontenklasse4Chk";
      this.saldenbilanzListeKontenklasse4Chk.Size = new System.Drawing.Size(17, 31);
      this.saldenbilanzListeKontenklasse4Chk.TabIndex = 5;
      this.saldenbilanzListeKontenklasse4Chk.Text = "4";
      this.saldenbilanzListeKontenklasse4Chk.UseVisualStyleBackColor = true;
      // 
      // saldenbilanzListeKontenklasse3Chk
      // 
      this.saldenbilanzListeKontenklasse3Chk.AutoSize = true;
      this.saldenbilanzListeKontenklasse3Chk.CheckAlign = System.Drawing.ContentAlignment.BottomCenter;
      this.saldenbilanzListeKontenklasse3Chk.Location = new System.Drawing.Point(164, 3);
      this.saldenbilanzListeKontenklasse3Chk.Name = "saldenbilanzListeKontenklasse3Chk";
      this.saldenbilanzListeKontenklasse3Chk.Size = new System.Drawing.Size(17, 31);
      this.saldenbilanzListeKontenklasse3Chk.TabIndex = 4;
      this.saldenbilanzListeKontenklasse3Chk.Text = "3";
      this.saldenbilanzListeKontenklasse3Chk.UseVisualStyleBackColor = true;
      // 
      // saldenbilanzListeKontenklasse2Chk
      // 
      this.saldenbilanzListeKontenklasse2Chk.AutoSize = true;
      this.saldenbilanzListeKontenklasse2Chk.CheckAlign = System.Drawing.ContentAlignment.BottomCenter;
      this.saldenbilanzListeKontenklasse2Chk.Location = new System.Drawing.Point(141, 3);
      this.saldenbilanzListeKontenklasse2Chk.Name = "saldenbilanzListeKontenklasse2Chk";
      this.saldenbilanzListeKontenklasse2Chk.Size = new System.Drawing.Size(17, 31);
      this.saldenbilanzListeKontenklasse2Chk.TabIndex = 3;
      this.saldenbilanzListeKontenklasse2Chk.Text = "2";
      this.saldenbilanzListeKontenklasse2Chk.UseVisualStyleBackColor = true;
      // 
      // saldenbilanzListeKontenklasse1Chk
      // 
      this.saldenbilanzListeKontenklasse1Chk.AutoSize = true;
      this.saldenbilanzListeKontenklasse1Chk.CheckAlign = System.Drawing.ContentAlignment.BottomCenter;
      this.saldenbilanzListeKontenklasse1Chk.Location = new System.Drawing.Point(118, 3);
      this.saldenbilanzListeKontenklasse1Chk.Name = "saldenbilanzListeKontenklasse1Chk";
      this.saldenbilanzListeKontenklasse1Chk.Size = new System.Drawing.Size(17, 31);
      this.saldenbilanzListeKontenklasse1Chk.TabIndex = 2;
      this.saldenbilanzListeKontenklasse1Chk.Text = "1";
      this.saldenbilanzListeKontenklasse1Chk.UseVisualStyleBackColor = true;
      // 
      // saldenbilanzListeKontenklasseLb
      // 
      this.saldenbilanzListeKontenklasseLb.AutoSize = true;
      this.saldenbilanzListeKontenklasseLb.Location = new System.Drawing.Point(3, 19);
      this.saldenbilanzListeKontenklasseLb.Name = "saldenbilanzListeKontenklasseLb";
      this.saldenbilanzListeKontenklasseLb.Size = new System.Drawing.Size(77, 13);
      this.saldenbilanzListeKontenklasseLb.TabIndex = 0;
      this.saldenbilanzListeKontenklasseLb.Text = "Kontenklassen";
      // 
      // saldenbilanzListeKontenklasse0Chk
      // 
      this.saldenbilanzListeKontenklasse0Chk.AutoSize = true;
      this.saldenbilanzListeKontenklasse0Chk.CheckAlign = System.Drawing.ContentAlignment.BottomCenter;
      this.saldenbilanzListeKontenklasse0Chk.Location = new System.Drawing.Point(95, 3);
      this.saldenbilanzListeKontenklasse0Chk.Name = "saldenbilanzListeKontenklasse0Chk";
      this.saldenbilanzListeKontenklasse0Chk.Size = new System.Drawing.Size(17, 31);
      this.saldenbilanzListeKontenklasse0Chk.TabIndex = 1;
      this.saldenbilanzListeKontenklasse0Chk.Text = "0";
      this.saldenbilanzListeKontenklasse0Chk.UseVisualStyleBackColor = true;
      // 
      // kontenlisteBindingSource
      // 
      this.kontenlisteBindingSource.DataSource = typeof(Vallalia.Rechnungswesen.ReportSettingsFibu.KtoListe);
      this.kontenlisteBindingSource.CurrentItemChanged += new System.EventHandler(this.KontenlisteBindingSource_CurrentItemChanged);
      // 
      // erfassungslisteBindingSource
      // 
      this.erfassungslisteBindingSource.DataSource = typeof(Vallalia.Rechnungswesen.ReportSettingsFibu.ErfListe);
      this.erfassungslisteBindingSource.CurrentItemChanged += new System.EventHandler(this.ErfassungslisteBindingSource_CurrentItemChanged);
      // 
      // bwaBindingSource
      // 
      this.bwaBindingSource.DataSource = typeof(Vallalia.Rechnungswesen.ReportSettingsFibu.BwaListe);
      this.bwaBindingSource.CurrentItemChanged += new System.EventHandler(this.BwaBindingSource_CurrentItemChanged);
      // 
      // oposBindingSource
      // 
      this.oposBindingSource.DataSource = typeof(Vallalia.Rechnungswesen.ReportSettingsFibu.OposListe);
      // 
      // dauerbuchungBindingSource
      // 
      this.dauerbuchungBindingSource.DataSource = typeof(Vallalia.Rechnungswesen.ReportSettingsFibu.DauerbuchungenListe);
      // 
      // rapBindingSource
      // 
      this.rapBindingSource.DataSource = typeof(Vallalia.Rechnungswesen.ReportSettingsFibu.RapListe);
      // 
      // infobriefBindingSource
      // 
      this.infobriefBindingSource.DataSource = typeof(Vallalia.Rechnungswesen.ReportSettingsFibu.InfobriefListe);
      // 
      // saldenbilanzListeBindingSource
      // 
      this.saldenbilanzListeBindingSource.DataSource = typeof(Vallalia.Rechnungswesen.ReportSettingsFibu.SaldenbilanzListe);
      // 
      // toolTip
      // 
      this.toolTip.AutomaticDelay = 200;
      this.toolTip.AutoPopDelay = 7000;
      this.toolTip.InitialDelay = 200;
      this.toolTip.ReshowDelay = 40;
      // 
      // erfListeAnzeigeKorrekturenCb
      // 
      this.erfListeAnzeigeKorrekturenCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.erfListeAnzeigeKorrekturenCb.FormattingEnabled = true;
      this.erfListeAnzeigeKorrekturenCb.Location = new System.Drawing.Point(92, 84);
      this.erfListeAnzeigeKorrekturenCb.Name = "erfListeAnzeigeKorrekturenCb";
      this.erfListeAnzeigeKorrekturenCb.Size = new System.Drawing.Size(257, 21);
      this.erfListeAnzeigeKorrekturenCb.TabIndex = 8;
      this.erfListeAnzeigeKorrekturenCb.SelectionChangeCommitted += new System.EventHandler(this.ErfListCbs_SelectionChangeCommitted);
      // 
      // erfListeAnzeigeKorrekturenLb
      // 
      this.erfListeAnzeigeKorrekturenLb.AutoSize = true;
      this.erfListeAnzeigeKorrekturenLb.Location = new System.Drawing.Point(4, 87);
      this.erfListeAnzeigeKorrekturenLb.Name = "erfListeAnzeigeKorrekturenLb";
      this.erfListeAnzeigeKorrekturenLb.Size = new System.Drawing.Size(82, 13);
      this.erfListeAnzeigeKorrekturenLb.TabIndex = 7;
      this.erfListeAnzeigeKorrekturenLb.Text = "Einst. korrigierte";
      // 
      // FibuReportControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.baseReportControl);
      this.Name = "FibuReportControl";
      this.Size = new System.Drawing.Size(515, 725);
      this.baseReportControl.ExtendedPanel.ResumeLayout(false);
      this.baseReportControl.ExtendedPanel.PerformLayout();
      this.baseReportControl.ResumeLayout(false);
      this.baseReportControl.PerformLayout();
      this.panel1.ResumeLayout(false);
      this.ansichtGroup.ResumeLayout(false);
      this.ansichtTabControl.ResumeLayout(false);
      this.erfListePage.ResumeLayout(false);
      this.erfListePage.PerformLayout();
      this.erfListeNormal2Panel.ResumeLayout(false);
      this.erfListeNormal2Panel.PerformLayout();
      this.erfListeSearchDatePanel.ResumeLayout(false);
      this.erfListeSearchDatePanel.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.erfListeSearchDateInfoPic)).EndInit();
      this.erfListeNormal1Panel.ResumeLayout(false);
      this.erfListeNormal1Panel.PerformLayout();
      this.ktoListePage.ResumeLayout(false);
      this.ktoListePage.PerformLayout();
      this.ktoListeKostenstellenPanel.ResumeLayout(false);
      this.ktoListeKostenstellenPanel.PerformLayout();
      this.ktoListeWertLautPanel.ResumeLayout(false);
      this.ktoListeWertLautPanel.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.ktoListeWertLautInfoPic)).EndInit();
      this.ktoListeNormalPanel.ResumeLayout(false);
      this.ktoListeNormalPanel.PerformLayout();
      this.ktoListeKontenklassePanel.ResumeLayout(false);
      this.ktoListeKontenklassePanel.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.ktoListeKontenfunktionenGrid)).EndInit();
      this.ktoListeExtendedPanel.ResumeLayout(false);
      this.ktoListeExtendedPanel.PerformLayout();
      this.bwaListePage.ResumeLayout(false);
      this.bwaListePage.PerformLayout();
      this.bwaListeKostenstellenPanel.ResumeLayout(false);
      this.bwaListeKostenstellenPanel.PerformLayout();
      this.bwaListeProzentPanel.ResumeLayout(false);
      this.bwaListeProzentPanel.PerformLayout();
      this.bwaListeAllgemeinPanel.ResumeLayout(false);
      this.bwaListeAllgemeinPanel.PerformLayout();
      this.oposListePage.ResumeLayout(false);
      this.oposListePage.PerformLayout();
      this.oposListeFilterPanel.ResumeLayout(false);
      this.oposListeFilterPanel.PerformLayout();
      this.oposListeErfassungstextPanel.ResumeLayout(false);
      this.oposListeErfassungstextPanel.PerformLayout();
      this.panel2.ResumeLayout(false);
      this.panel2.PerformLayout();
      this.oposListeExtendedPanel.ResumeLayout(false);
      this.oposListeExtendedPanel.PerformLayout();
      this.dauerbuchungenListePage.ResumeLayout(false);
      this.dauerbuchungenListePage.PerformLayout();
      this.rapListePage.ResumeLayout(false);
      this.rapListePage.PerformLayout();
      this.infobriefListePage.ResumeLayout(false);
      this.infobriefListePage.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.infoListeAntwortzeilenNum)).EndInit();
      this.saldenbilanzListePage.ResumeLayout(false);
      this.saldenbilanzListePage.PerformLayout();
      this.saldenbilanzListeKontenklassePanel.ResumeLayout(false);
      this.saldenbilanzListeKontenklassePanel.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.saldenbilanzListeKontenfunktionenGrid)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.kontenlisteBindingSource)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.erfassungslisteBindingSource)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.bwaBindingSource)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.oposBindingSource)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.dauerbuchungBindingSource)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.rapBindingSource)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.infobriefBindingSource)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.saldenbilanzListeBindingSource)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion
  }
}
