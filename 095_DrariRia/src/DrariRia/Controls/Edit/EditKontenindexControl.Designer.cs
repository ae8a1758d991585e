namespace DrariRia.Controls.Edit {
  internal partial class EditKontenindexControl : EditBaseControl {

    /// <summary>
    /// Designer-generated layout for the account index editor. Each step is ordered: create all
    /// components, call BeginInit or SuspendLayout on them, set properties and fill the Controls
    /// collections, then call EndInit and ResumeLayout in the matching order. Editing by hand can
    /// break the designer's round trip. Make changes through the designer, or keep this same order.
    /// </summary>
    private void InitializeComponent () {
      // Components registered with this container are disposed together with the control. The
      // binding sources, the image list, the tool tip and the error provider are added here.
      // Controls are not, because they are disposed through the Controls tree.
      this.components = new System.ComponentModel.Container ();
      // Grid column and style layouts too long to keep inline are loaded from the control's .resx
      // by key. If a grid is renamed, its resource key has to be renamed with it, or GetString
      // returns no layout.
      var resources = new System.ComponentModel.ComponentResourceManager ( typeof ( EditKontenindexControl ) );
      // This source is chained to kontoBindingSource further down, so it always shows the period
      // data of the account currently bound.
      this.zeitraumsdatenBindingSource = new System.Windows.Forms.BindingSource ( this.components );
      this.kontoBindingSource = new System.Windows.Forms.BindingSource ( this.components );
      this.imageList = new System.Windows.Forms.ImageList ( this.components );
      this.toolTip = new System.Windows.Forms.ToolTip ( this.components );
      this._btnExportUeExportPath = new System.Windows.Forms.Button ();
      this._btnSelectLsExportPath = new System.Windows.Forms.Button ();
      this._btnRemoveLsExportPath = new System.Windows.Forms.Button ();
      this._btnRemoveUeExportPath = new System.Windows.Forms.Button ();
      this.tabControl = new System.Windows.Forms.TabControl ();
      this.allgemeinTabPage = new System.Windows.Forms.TabPage ();
      // SachkontoArchivControl instances appear in pairs next to the field they belong to. Each
      // one selects a single property through one of its three selector properties, and the other
      // two stay None.
      this.skaKtoKKEEntwZuordControl = new SachkontoArchivControl ();
      this.kKEEntwZuordLb = new System.Windows.Forms.Label ();
      this.kKEEntwZuordCb = new System.Windows.Forms.ComboBox ();
      this.skaBelegOnlineControl = new SachkontoArchivControl ();
      this.belegOnlineLb = new System.Windows.Forms.Label ();
      this.belegOnlineChk = new System.Windows.Forms.CheckBox ();
      this.fachbereichCb = new System.Windows.Forms.ComboBox ();
      this.fachbereichLb = new System.Windows.Forms.Label ();
      this.skaKtoKonteninfoControl = new SachkontoArchivControl ();
      this.skaKtoDokZwangControl = new SachkontoArchivControl ();
      this.skaKtoMengeNachkommaControl = new SachkontoArchivControl ();
      this.skaKtoMengeControl = new SachkontoArchivControl ();
      this.skaKtoAnlagControl = new SachkontoArchivControl ();
      this.skaKtoAnzeigeOposControl = new SachkontoArchivControl ();
      this.skaKtoGegenstandswerte43Control = new SachkontoArchivControl ();
      this.skaKtoGegenstandswerteBilanzControl = new SachkontoArchivControl ();
      this.skaKtoKontenklasseControl = new SachkontoArchivControl ();
      this.skaKtoFunktionControl = new SachkontoArchivControl ();
      this.skaKtoBuchungssperreControl = new SachkontoArchivControl ();
      this.skaKtoEndeKontoControl = new SachkontoArchivControl ();
      this.skaKtoBeginnKontoControl = new SachkontoArchivControl ();
      this.gegenstandswerte43Lb = new System.Windows.Forms.Label ();
      this.gegenstandswerte43Cb = new System.Windows.Forms.ComboBox ();
      this.gegenstandswerteBilanzLb = new System.Windows.Forms.Label ();
      this.gegenstandswerteBilanzCb = new System.Windows.Forms.ComboBox ();
      this.dokZwangLb = new System.Windows.Forms.Label ();
      this.dokZwangChk = new System.Windows.Forms.CheckBox ();
      this.nummerTxt = new System.Windows.Forms.TextBox ();
      this.funktionCb = new System.Windows.Forms.ComboBox ();
      this.nummerLb = new System.Windows.Forms.Label ();
      this.anzeigeOPOSLb = new System.Windows.Forms.Label ();
      this.mengeLb = new System.Windows.Forms.Label ();
      this.kontenklasseLb = new System.Windows.Forms.Label ();
      this.endeKontoTxt = new System.Windows.Forms.TextBox ();
      this.endeKontoLb = new System.Windows.Forms.Label ();
      this.mengeChk = new System.Windows.Forms.CheckBox ();
      this.konteninfoTxt = new System.Windows.Forms.TextBox ();
      this.buchungssperreLb = new System.Windows.Forms.Label ();
      this.mengeNachkommaLb = new System.Windows.Forms.Label ();
      this.funktionLb = new System.Windows.Forms.Label ();
      this.anzeigeOPOSChk = new System.Windows.Forms.CheckBox ();
      this.anlagLb = new System.Windows.Forms.Label ();
      this.anlagChk = new System.Windows.Forms.CheckBox ();
      this.kontenklasseCb = new System.Windows.Forms.ComboBox ();
      this.mengeNachkommaTxt = new System.Windows.Forms.TextBox ();
      this.buchungssperreChk = new System.Windows.Forms.CheckBox ();
      this.beginnKontoTxt = new System.Windows.Forms.TextBox ();
      this.konteninfoLb = new System.Windows.Forms.Label ();
      this.beginnKontoLb = new System.Windows.Forms.Label ();
      this.zeitraumTabPage = new System.Windows.Forms.TabPage ();
      this.zeitraumTabControl = new System.Windows.Forms.TabControl ();
      this.allgemeinZeitraumTabPage = new System.Windows.Forms.TabPage ();
      this.panel2 = new System.Windows.Forms.Panel ();
      this.selektionTxt = new System.Windows.Forms.TextBox ();
      this.selektionLb = new System.Windows.Forms.Label ();
      this.skaKtoDatAbstimmenControl = new SachkontoArchivControl ();
      this.abstimmenLb = new System.Windows.Forms.Label ();
      this.abstimmenChk = new System.Windows.Forms.CheckBox ();
      this.skaKtoDatPrivatkontoControl = new SachkontoArchivControl ();
      this.skaKtoDatJahreswechselControl = new SachkontoArchivControl ();
      this.skaKtoDatSteuerschluesselControl = new SachkontoArchivControl ();
      this.skaKtoDatSteuerbereichControl = new SachkontoArchivControl ();
      this.skaKtoDatBilanzGuv43Control = new SachkontoArchivControl ();
      this.skaKtoDatBilanzGuvControl = new SachkontoArchivControl ();
      this.skaKtoDatSaldenkontrolleControl = new SachkontoArchivControl ();
      this.skaKtoDatKtrControl = new SachkontoArchivControl ();
      this.skaKtoDatSolmerexControl = new SachkontoArchivControl ();
      this.kostenstelleTxt = new System.Windows.Forms.TextBox ();
      this.kostenstelleLb = new System.Windows.Forms.Label ();
      this.kostenstelleBn = new System.Windows.Forms.Button ();
      this.kostentraegerLb = new System.Windows.Forms.Label ();
      this.kostentraegerTxt = new System.Windows.Forms.TextBox ();
      this.kostentraegerBn = new System.Windows.Forms.Button ();
      this.steuerschluesselBn = new System.Windows.Forms.Button ();
      this.saldenkontrolleTxt = new System.Windows.Forms.TextBox ();
      this.steuerschluesselTxt = new System.Windows.Forms.TextBox ();
      this.saldenkontrolleLb = new System.Windows.Forms.Label ();
      this.steuerschluesselLb = new System.Windows.Forms.Label ();
      this.bilanzGuvCb = new System.Windows.Forms.ComboBox ();
      this.steuerbereichLb = new System.Windows.Forms.Label ();
      this.bilanzGuvLb = new System.Windows.Forms.Label ();
      this.steuerbereichCb = new System.Windows.Forms.ComboBox ();
      this.bilanzGuv43Cb = new System.Windows.Forms.ComboBox ();
      this.privatkontoLb = new System.Windows.Forms.Label ();
      this.bilanzGuv43Lb = new System.Windows.Forms.Label ();
      this.privatkontoChk = new System.Windows.Forms.CheckBox ();
      this.jahreswechselChk = new System.Windows.Forms.CheckBox ();
      this.jahreswechselLb = new System.Windows.Forms.Label ();
      this.funkBankkontoPanel = new System.Windows.Forms.Panel ();
      this.skaKtoDatInterimskontoKreditorControl = new SachkontoArchivControl ();
      this.interimskontoKreditorBn = new System.Windows.Forms.Button ();
      this.interimskontoKreditorTxt = new System.Windows.Forms.TextBox ();
      this.interimskontoKreditorLb = new System.Windows.Forms.Label ();
      this.skaKtoDatInterimskontoDebitorControl = new SachkontoArchivControl ();
      this.interimskontoDebitorBn = new System.Windows.Forms.Button ();
      this.interimskontoDebitorTxt = new System.Windows.Forms.TextBox ();
      this.interimskontoDebitorLb = new System.Windows.Forms.Label ();
      this.skaKtoDatInterimskontoControl = new SachkontoArchivControl ();
      this.interimskontoBn = new System.Windows.Forms.Button ();
      this.interimskontoTxt = new System.Windows.Forms.TextBox ();
      this.interimskontoLb = new System.Windows.Forms.Label ();
      this.funkAnlagevermoegenPanel = new System.Windows.Forms.Panel ();
      this.skaKtoDatKontoFoerdermittelControl = new SachkontoArchivControl ();
      this.skaKtoDatKontoSonderAfaControl = new SachkontoArchivControl ();
      this.skaKtoDatKontoLfdAfaControl = new SachkontoArchivControl ();
      this.kontoFoerdermittelBn = new System.Windows.Forms.Button ();
      this.kontoFoerdermittelTxt = new System.Windows.Forms.TextBox ();
      this.kontoFoerdermittelLb = new System.Windows.Forms.Label ();
      this.kontoSonderAfaBn = new System.Windows.Forms.Button ();
      this.kontoSonderAfaTxt = new System.Windows.Forms.TextBox ();
      this.kontoSonderAfaLb = new System.Windows.Forms.Label ();
      this.kontoLfdAfABn = new System.Windows.Forms.Button ();
      this.kontoLfdAfATxt = new System.Windows.Forms.TextBox ();
      this.kontoLfdAfALb = new System.Windows.Forms.Label ();
      this.panel1 = new System.Windows.Forms.Panel ();
      this.skaKtoDatbezeichnungFremdAbschlussControl = new SachkontoArchivControl ();
      this.bezeichnungFremdAbschlussTxt = new System.Windows.Forms.TextBox ();
      this.bezeichnungFremdAbschlussLabel = new System.Windows.Forms.Label ();
      this.skaKtoDatKontoAutoUmbControl = new SachkontoArchivControl ();
      this.skaKtoDatZinsKontoControl = new SachkontoArchivControl ();
      this.skaKtoDatEbKontoControl = new SachkontoArchivControl ();
      this.skaKtoDatKonsoKontoControl = new SachkontoArchivControl ();
      this.skaKtoDatHauptKontoControl = new SachkontoArchivControl ();
      this.skaKtoDatBezeichnungFremdControl = new SachkontoArchivControl ();
      this.skaKtoDatBezeichnungJABControl = new SachkontoArchivControl ();
      this.skaKtoDatBezeichnungFibuControl = new SachkontoArchivControl ();
      this.bezeichnungFibuTxt = new System.Windows.Forms.TextBox ();
      this.kontoAutoUmbBn = new System.Windows.Forms.Button ();
      this.bezeichnungFibuLb = new System.Windows.Forms.Label ();
      this.kontoAutoUmbTxt = new System.Windows.Forms.TextBox ();
      this.bezeichnungJABTxt = new System.Windows.Forms.TextBox ();
      this.kontoAutoUmbLb = new System.Windows.Forms.Label ();
      this.bezeichnungJABLb = new System.Windows.Forms.Label ();
      this.bezeichnungFremdTxt = new System.Windows.Forms.TextBox ();
      this.bezeichnungFremdLb = new System.Windows.Forms.Label ();
      this.zinsKontoBn = new System.Windows.Forms.Button ();
      this.hauptKontoLb = new System.Windows.Forms.Label ();
      this.zinsKontoTxt = new System.Windows.Forms.TextBox ();
      this.hauptKontoTxt = new System.Windows.Forms.TextBox ();
      this.zinsKontoLb = new System.Windows.Forms.Label ();
      this.hauptKontoBn = new System.Windows.Forms.Button ();
      this.konsoKontoLb = new System.Windows.Forms.Label ();
      this.konsoKontoTxt = new System.Windows.Forms.TextBox ();
      this.konsoKontoBn = new System.Windows.Forms.Button ();
      this.ebKontoLb = new System.Windows.Forms.Label ();
      this.ebKontoTxt = new System.Windows.Forms.TextBox ();
      this.ebKontoBn = new System.Windows.Forms.Button ();
      this.davonPositionTabPage = new System.Windows.Forms.TabPage ();
      this.davonGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid ();
      this.davonToolStrip = new Vallalia.Common.Controls.ToolStripEx ();
      this.davonNewStripBn = new System.Windows.Forms.ToolStripButton ();
      this.davonDelStripBn = new System.Windows.Forms.ToolStripButton ();
      this.skaKtoDatDavonPositionenControl = new SachkontoArchivControl ();
      this.tabPage1 = new System.Windows.Forms.TabPage ();
      this.skaKontoUmbKontoTypControl = new SachkontoArchivControl ();
      this.umbKontoTypCB = new System.Windows.Forms.ComboBox ();
      this.umbKontoTypLabel = new System.Windows.Forms.Label ();
      this.skaKtoUmbKontoControl = new SachkontoArchivControl ();
      this.umbKontoLabel = new System.Windows.Forms.Label ();
      this.umbKontoTxt = new System.Windows.Forms.TextBox ();
      this.vorsteuerUmbKontoBn = new System.Windows.Forms.Button ();
      this.skaKtoUmbKontoProzentControl = new SachkontoArchivControl ();
      this.umbKontoProzentTxt = new System.Windows.Forms.TextBox ();
      this.umbKontoProzent = new System.Windows.Forms.Label ();
      this.datenToolStrip = new Vallalia.Common.Controls.ToolStripEx ();
      this.datenGueltigAbStripTxt = new System.Windows.Forms.ToolStripTextBox ();
      this.datenNewStripBn = new System.Windows.Forms.ToolStripButton ();
      this.datenEditStripBn = new System.Windows.Forms.ToolStripButton ();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator ();
      this.datenDelStripBn = new System.Windows.Forms.ToolStripButton ();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator ();
      this.datenLeftStripBn = new System.Windows.Forms.ToolStripButton ();
      this.datenRightStripBn = new System.Windows.Forms.ToolStripButton ();
      this.zuordnungTabPage = new System.Windows.Forms.TabPage ();
      this.zuordnungGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid ();
      this.skaKtoKontenzuordnungControl = new SachkontoArchivControl ();
      this.kamTabPage = new System.Windows.Forms.TabPage ();
      this.kamEditBankverbindungControl = new EditBankverbindungControl ();
      this.kamSelectBankverbindungPanel = new System.Windows.Forms.Panel ();
      this.kamBankverbindungToolStrip = new System.Windows.Forms.ToolStrip ();
      this.addExistingToolStripButton = new System.Windows.Forms.ToolStripButton ();
      this.addNewBankverbindungToolStripButton = new System.Windows.Forms.ToolStripButton ();
      this.editExistingToolStripButton = new System.Windows.Forms.ToolStripButton ();
      this.removeExistingBankverbindungToolStripButton = new System.Windows.Forms.ToolStripButton ();
      this.kamSachkontoPanel = new System.Windows.Forms.Panel ();
      this.kamDatumPanel = new System.Windows.Forms.Panel ();
      this.kamValutadatumRadioButton = new System.Windows.Forms.RadioButton ();
      this.kamBuchungsDatumRadioButton = new System.Windows.Forms.RadioButton ();
      this.kamAutoSkontoGenauRadioButton = new System.Windows.Forms.RadioButton ();
      this.kamAutoSkontoBisRadioButton = new System.Windows.Forms.RadioButton ();
      this.kamAutoDebiPanel = new System.Windows.Forms.Panel ();
      this.autoprofessionalFlexGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid ();
      this.kamAutoDebToolStrip = new System.Windows.Forms.ToolStrip ();
      this.kamNeuAutoDebToolStripButton = new System.Windows.Forms.ToolStripButton ();
      this.kamEditAutoDebToolStripButton = new System.Windows.Forms.ToolStripButton ();
      this.kamDeleteAutoDebToolStripButton = new System.Windows.Forms.ToolStripButton ();
      this.kamAutoDebiLabel = new System.Windows.Forms.Label ();
      this.kamVerwendungszweckCheckBox = new System.Windows.Forms.CheckBox ();
      this.txUeExportPath = new System.Windows.Forms.TextBox ();
      this.txLsExportPath = new System.Windows.Forms.TextBox ();
      this.kamMusterBelegsucheTextBox = new System.Windows.Forms.TextBox ();
      this.label2 = new System.Windows.Forms.Label ();
      this.lbExportPathLs = new System.Windows.Forms.Label ();
      this.kamMusterBelegSucheLabel = new System.Windows.Forms.Label ();
      this.kamAutoSkontiSatzTextBox = new System.Windows.Forms.TextBox ();
      this.kamAutoSkontoSatzLabel = new System.Windows.Forms.Label ();
      this.kamImportBankdatenDatumLabel = new System.Windows.Forms.Label ();
      this.kamkontoauszuegeAbTextBox = new System.Windows.Forms.TextBox ();
      this.kamKontoauszuegeAbLabel = new System.Windows.Forms.Label ();
      // A type-only binding source. It gives the designer a schema and does not supply an
      // instance.
      this.kamMandantSettingsBindingSource = new System.Windows.Forms.BindingSource ( this.components );
      // Chained to kontoBindingSource like zeitraumsdatenBindingSource, so it follows the bound
      // account's KamSachkonto member.
      this.kamBindingSource = new System.Windows.Forms.BindingSource ( this.components );
      this.errorProvider = new System.Windows.Forms.ErrorProvider ( this.components );
      this._folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog ();
      this.skaKtoDatKeineUstVaZuordnungControl = new SachkontoArchivControl ();
      this.keineUstVaZuordnungLb = new System.Windows.Forms.Label ();
      this.keineUstVaZuordnungChk = new System.Windows.Forms.CheckBox ();
      ( ( System.ComponentModel.ISupportInitialize ) this.zeitraumsdatenBindingSource ).BeginInit ();
      ( ( System.ComponentModel.ISupportInitialize ) this.kontoBindingSource ).BeginInit ();
      // SuspendLayout stops the many Location and Size assignments below from each triggering a
      // layout pass. Every call here needs a matching ResumeLayout near the end.
      this.tabControl.SuspendLayout ();
      this.allgemeinTabPage.SuspendLayout ();
      this.zeitraumTabPage.SuspendLayout ();
      this.zeitraumTabControl.SuspendLayout ();
      this.allgemeinZeitraumTabPage.SuspendLayout ();
      this.panel2.SuspendLayout ();
      this.funkBankkontoPanel.SuspendLayout ();
      this.funkAnlagevermoegenPanel.SuspendLayout ();
      this.panel1.SuspendLayout ();
      this.davonPositionTabPage.SuspendLayout ();
      ( ( System.ComponentModel.ISupportInitialize ) this.davonGrid ).BeginInit ();
      this.davonToolStrip.SuspendLayout ();
      this.tabPage1.SuspendLayout ();
      this.datenToolStrip.SuspendLayout ();
      this.zuordnungTabPage.SuspendLayout ();
      ( ( System.ComponentModel.ISupportInitialize ) this.zuordnungGrid ).BeginInit ();
      this.kamTabPage.SuspendLayout ();
      this.kamSelectBankverbindungPanel.SuspendLayout ();
      this.kamBankverbindungToolStrip.SuspendLayout ();
      this.kamSachkontoPanel.SuspendLayout ();
      this.kamDatumPanel.SuspendLayout ();
      this.kamAutoDebiPanel.SuspendLayout ();
      ( ( System.ComponentModel.ISupportInitialize ) this.autoprofessionalFlexGrid ).BeginInit ();
      this.kamAutoDebToolStrip.SuspendLayout ();
      ( ( System.ComponentModel.ISupportInitialize ) this.kamMandantSettingsBindingSource ).BeginInit ();
      ( ( System.ComponentModel.ISupportInitialize ) this.kamBindingSource ).BeginInit ();
      ( ( System.ComponentModel.ISupportInitialize ) this.errorProvider ).BeginInit ();
      // The control itself is suspended last and resumed last, so the whole tree is laid out once
      // after all children are in place.
      this.SuspendLayout ();
      //
      // zeitraumsdatenBindingSource
      //
      this.zeitraumsdatenBindingSource.DataMember = "CurrentDaten";
      // DataMember is assigned before DataSource. Both happen between BeginInit and EndInit, so
      // "CurrentDaten" is only resolved at EndInit, once kontoBindingSource has its type. If this
      // pair is moved out of the init bracket, the binding source may try to resolve the member
      // against a source that is not ready yet.
      this.zeitraumsdatenBindingSource.DataSource = this.kontoBindingSource;
      //
      // kontoBindingSource
      //
      this.kontoBindingSource.DataSource = typeof ( Vallalia.Rechnungswesen.Sachkonto );
      //
      // imageList
      //
      this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
      // All tab and toolbar icons must be 16x16. Images of another size are scaled to this size.
      this.imageList.ImageSize = new System.Drawing.Size ( 16, 16 );
      this.imageList.TransparentColor = System.Drawing.Color.Transparent;
      //
      // toolTip
      //
      this.toolTip.AutomaticDelay = 200;
      // Setting AutomaticDelay resets the other three delays in proportion to it. The explicit
      // values that follow must therefore come after it, or they would be overwritten. With these
      // values a tip appears after 200 ms and stays for 7 s.
      this.toolTip.AutoPopDelay = 7000;
      this.toolTip.InitialDelay = 200;
      this.toolTip.ReshowDelay = 40;
      //
      // _btnExportUeExportPath
      //
      this._btnExportUeExportPath.Location = new System.Drawing.Point ( 498, 155 );
      this._btnExportUeExportPath.Name = "_btnExportUeExportPath";
      // Select button at x 498 with width 33 ends at 531. The remove button starts at 532, leaving
      // a 1 px gap.
      this._btnExportUeExportPath.Size = new System.Drawing.Size ( 33, 22 );
      this._btnExportUeExportPath.TabIndex = 10;
      this._btnExportUeExportPath.Text = "...";
      this.toolTip.SetToolTip ( this._btnExportUeExportPath, "Exportverzeichnis auswählen" );
      this._btnExportUeExportPath.UseVisualStyleBackColor = true;
      this._btnExportUeExportPath.Click += new System.EventHandler ( this._btnExportUeExportPath_Click );
      //
      // _btnSelectLsExportPath
      //
      this._btnSelectLsExportPath.Location = new System.Drawing.Point ( 498, 129 );
      this._btnSelectLsExportPath.Name = "_btnSelectLsExportPath";
      this._btnSelectLsExportPath.Size = new System.Drawing.Size ( 33, 22 );
      this._btnSelectLsExportPath.TabIndex = 7;
      this._btnSelectLsExportPath.Text = "...";
      this.toolTip.SetToolTip ( this._btnSelectLsExportPath, "Exportverzeichnis auswählen" );
      this._btnSelectLsExportPath.UseVisualStyleBackColor = true;
      this._btnSelectLsExportPath.Click += new System.EventHandler ( this._btnSelectLsExportPath_Click );
      //
      // _btnRemoveLsExportPath
      //
      this._btnRemoveLsExportPath.Location = new System.Drawing.Point ( 532, 129 );
      this._btnRemoveLsExportPath.Name = "_btnRemoveLsExportPath";
      this._btnRemoveLsExportPath.Size = new System.Drawing.Size ( 28, 22 );
      this._btnRemoveLsExportPath.TabIndex = 8;
      this._btnRemoveLsExportPath.Text = "X";
      this.toolTip.SetToolTip ( this._btnRemoveLsExportPath, "Exportverzeichnis entfernen" );
      this._btnRemoveLsExportPath.UseVisualStyleBackColor = true;
      this._btnRemoveLsExportPath.Click += new System.EventHandler ( this._btnRemoveLsExportPath_Click );
      //
      // _btnRemoveUeExportPath
      //
      this._btnRemoveUeExportPath.Location = new System.Drawing.Point ( 532, 155 );
      this._btnRemoveUeExportPath.Name = "_btnRemoveUeExportPath";
      this._btnRemoveUeExportPath.Size = new System.Drawing.Size ( 28, 22 );
      this._btnRemoveUeExportPath.TabIndex = 11;
      this._btnRemoveUeExportPath.Text = "X";
      this.toolTip.SetToolTip ( this._btnRemoveUeExportPath, "Exportverzeichnis entfernen" );
      this._btnRemoveUeExportPath.UseVisualStyleBackColor = true;
      this._btnRemoveUeExportPath.Click += new System.EventHandler ( this._btnRemoveUeExportPath_Click );
      //
      // tabControl
      //
      this.tabControl.Controls.Add ( this.allgemeinTabPage );
      this.tabControl.Controls.Add ( this.zeitraumTabPage );
      this.tabControl.Controls.Add ( this.zuordnungTabPage );
      this.tabControl.Controls.Add ( this.kamTabPage );
      this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tabControl.ImageList = this.imageList;
      // Docked Fill, so the size and location are recomputed at layout. 879 - 19 = 860 matches the
      // control's height less the recorded top offset.
      this.tabControl.Location = new System.Drawing.Point ( 0, 19 );
      this.tabControl.Name = "tabControl";
      this.tabControl.SelectedIndex = 0;
      this.tabControl.Size = new System.Drawing.Size ( 639, 860 );
      this.tabControl.TabIndex = 0;
      //
      // allgemeinTabPage
      //
      this.allgemeinTabPage.AutoScroll = true;
      this.allgemeinTabPage.Controls.Add ( this.skaKtoKKEEntwZuordControl );
      this.allgemeinTabPage.Controls.Add ( this.kKEEntwZuordLb );
      this.allgemeinTabPage.Controls.Add ( this.kKEEntwZuordCb );
      this.allgemeinTabPage.Controls.Add ( this.skaBelegOnlineControl );
      this.allgemeinTabPage.Controls.Add ( this.belegOnlineLb );
      this.allgemeinTabPage.Controls.Add ( this.belegOnlineChk );
      this.allgemeinTabPage.Controls.Add ( this.fachbereichCb );
      this.allgemeinTabPage.Controls.Add ( this.fachbereichLb );
      this.allgemeinTabPage.Controls.Add ( this.skaKtoKonteninfoControl );
      this.allgemeinTabPage.Controls.Add ( this.skaKtoDokZwangControl );
      this.allgemeinTabPage.Controls.Add ( this.skaKtoMengeNachkommaControl );
      this.allgemeinTabPage.Controls.Add ( this.skaKtoMengeControl );
      this.allgemeinTabPage.Controls.Add ( this.skaKtoAnlagControl );
      this.allgemeinTabPage.Controls.Add ( this.skaKtoAnzeigeOposControl );
      this.allgemeinTabPage.Controls.Add ( this.skaKtoGegenstandswerte43Control );
      this.allgemeinTabPage.Controls.Add ( this.skaKtoGegenstandswerteBilanzControl );
      this.allgemeinTabPage.Controls.Add ( this.skaKtoKontenklasseControl );
      this.allgemeinTabPage.Controls.Add ( this.skaKtoFunktionControl );
      this.allgemeinTabPage.Controls.Add ( this.skaKtoBuchungssperreControl );
      this.allgemeinTabPage.Controls.Add ( this.skaKtoEndeKontoControl );
      this.allgemeinTabPage.Controls.Add ( this.skaKtoBeginnKontoControl );
      this.allgemeinTabPage.Controls.Add ( this.gegenstandswerte43Lb );
      this.allgemeinTabPage.Controls.Add ( this.gegenstandswerte43Cb );
      this.allgemeinTabPage.Controls.Add ( this.gegenstandswerteBilanzLb );
      this.allgemeinTabPage.Controls.Add ( this.gegenstandswerteBilanzCb );
      this.allgemeinTabPage.Controls.Add ( this.dokZwangLb );
      this.allgemeinTabPage.Controls.Add ( this.dokZwangChk );
      this.allgemeinTabPage.Controls.Add ( this.nummerTxt );
      this.allgemeinTabPage.Controls.Add ( this.funktionCb );
      this.allgemeinTabPage.Controls.Add ( this.nummerLb );
      this.allgemeinTabPage.Controls.Add ( this.anzeigeOPOSLb );
      this.allgemeinTabPage.Controls.Add ( this.mengeLb );
      this.allgemeinTabPage.Controls.Add ( this.kontenklasseLb );
      this.allgemeinTabPage.Controls.Add ( this.endeKontoTxt );
      this.allgemeinTabPage.Controls.Add ( this.endeKontoLb );
      this.allgemeinTabPage.Controls.Add ( this.mengeChk );
      this.allgemeinTabPage.Controls.Add ( this.konteninfoTxt );
      this.allgemeinTabPage.Controls.Add ( this.buchungssperreLb );
      this.allgemeinTabPage.Controls.Add ( this.mengeNachkommaLb );
      this.allgemeinTabPage.Controls.Add ( this.funktionLb );
      this.allgemeinTabPage.Controls.Add ( this.anzeigeOPOSChk );
      this.allgemeinTabPage.Controls.Add ( this.anlagLb );
      this.allgemeinTabPage.Controls.Add ( this.anlagChk );
      this.allgemeinTabPage.Controls.Add ( this.kontenklasseCb );
      this.allgemeinTabPage.Controls.Add ( this.mengeNachkommaTxt );
      this.allgemeinTabPage.Controls.Add ( this.buchungssperreChk );
      this.allgemeinTabPage.Controls.Add ( this.beginnKontoTxt );
      this.allgemeinTabPage.Controls.Add ( this.konteninfoLb );
      this.allgemeinTabPage.Controls.Add ( this.beginnKontoLb );
      this.allgemeinTabPage.Location = new System.Drawing.Point ( 4, 23 );
      this.allgemeinTabPage.Name = "allgemeinTabPage";
      this.allgemeinTabPage.Padding = new System.Windows.Forms.Padding ( 3 );
      this.allgemeinTabPage.Size = new System.Drawing.Size ( 631, 833 );
      this.allgemeinTabPage.TabIndex = 0;
      this.allgemeinTabPage.Text = "Allgemein";
      this.allgemeinTabPage.UseVisualStyleBackColor = true;
      //
      // skaKtoKKEEntwZuordControl
      //
      this.skaKtoKKEEntwZuordControl.BackColor = System.Drawing.Color.Transparent;
      this.skaKtoKKEEntwZuordControl.Location = new System.Drawing.Point ( 444, 243 );
      this.skaKtoKKEEntwZuordControl.Name = "skaKtoKKEEntwZuordControl";
      // Account-level fields on the Allgemein tab select through SachkontoProperty. The period
      // data fields on the other tab use SachkontodatenProperty or SachkontodatenPropertyEx
      // instead.
      this.skaKtoKKEEntwZuordControl.SachkontodatenProperty = Vallalia.DisconnectedSachkontodatenProperties.None;
      this.skaKtoKKEEntwZuordControl.SachkontodatenPropertyEx = Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties.None;
      this.skaKtoKKEEntwZuordControl.SachkontoProperty = Vallalia.DisconnectedSachkontoProperties.KKEEntwZuord;
      this.skaKtoKKEEntwZuordControl.Size = new System.Drawing.Size ( 150, 20 );
      this.skaKtoKKEEntwZuordControl.TabIndex = 30;
      this.skaKtoKKEEntwZuordControl.Text = "sachkontoArchivControl7";
      //
      // kKEEntwZuordLb
      //
      this.kKEEntwZuordLb.AutoSize = true;
      this.kKEEntwZuordLb.Location = new System.Drawing.Point ( 6, 245 );
      this.kKEEntwZuordLb.Name = "kKEEntwZuordLb";
      this.kKEEntwZuordLb.Size = new System.Drawing.Size ( 153, 13 );
      this.kKEEntwZuordLb.TabIndex = 28;
      this.kKEEntwZuordLb.Text = "Zuordnung Kapitalkontenentw.";
      //
      // kKEEntwZuordCb
      //
      this.kKEEntwZuordCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.kKEEntwZuordCb.FormattingEnabled = true;
      this.kKEEntwZuordCb.Location = new System.Drawing.Point ( 203, 242 );
      this.kKEEntwZuordCb.Name = "kKEEntwZuordCb";
      this.kKEEntwZuordCb.Size = new System.Drawing.Size ( 235, 21 );
      this.kKEEntwZuordCb.TabIndex = 29;
      // SelectionChangeCommitted is raised only for a selection made by the user, not when code
      // sets SelectedIndex or binding changes it. All combo boxes share this one handler, so
      // loading values does not reach it.
      this.kKEEntwZuordCb.SelectionChangeCommitted += new System.EventHandler ( this.cbs_SelectionChangeCommitted );
      //
      // skaBelegOnlineControl
      //
      this.skaBelegOnlineControl.BackColor = System.Drawing.Color.Transparent;
      this.skaBelegOnlineControl.Location = new System.Drawing.Point ( 444, 394 );
      this.skaBelegOnlineControl.Name = "skaBelegOnlineControl";
      this.skaBelegOnlineControl.SachkontodatenProperty = Vallalia.DisconnectedSachkontodatenProperties.None;
      this.skaBelegOnlineControl.SachkontodatenPropertyEx = Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties.None;
      this.skaBelegOnlineControl.SachkontoProperty = Vallalia.DisconnectedSachkontoProperties.BelegOnline;
      this.skaBelegOnlineControl.Size = new System.Drawing.Size ( 150, 20 );
      this.skaBelegOnlineControl.TabIndex = 48;
      this.skaBelegOnlineControl.Text = "sachkontoArchivControl12";
      //
      // belegOnlineLb
      //
      this.belegOnlineLb.AutoSize = true;
      this.belegOnlineLb.Location = new System.Drawing.Point ( 6, 398 );
      this.belegOnlineLb.Name = "belegOnlineLb";
      this.belegOnlineLb.Size = new System.Drawing.Size ( 95, 13 );
      this.belegOnlineLb.TabIndex = 46;
      this.belegOnlineLb.Text = "Workflow Konto";
      //
      // belegOnlineChk
      //
      this.belegOnlineChk.AutoSize = true;
      this.belegOnlineChk.Location = new System.Drawing.Point ( 203, 397 );
      this.belegOnlineChk.Name = "belegOnlineChk";
      this.belegOnlineChk.Size = new System.Drawing.Size ( 15, 14 );
      this.belegOnlineChk.TabIndex = 47;
      this.belegOnlineChk.UseVisualStyleBackColor = true;
      //
      // fachbereichCb
      //
      this.fachbereichCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.fachbereichCb.FormattingEnabled = true;
      this.fachbereichCb.Location = new System.Drawing.Point ( 203, 32 );
      this.fachbereichCb.Name = "fachbereichCb";
      this.fachbereichCb.Size = new System.Drawing.Size ( 235, 21 );
      this.fachbereichCb.TabIndex = 3;
      this.fachbereichCb.SelectionChangeCommitted += new System.EventHandler ( this.cbs_SelectionChangeCommitted );
      //
      // fachbereichLb
      //
      this.fachbereichLb.AutoSize = true;
      this.fachbereichLb.Location = new System.Drawing.Point ( 6, 35 );
      this.fachbereichLb.Name = "fachbereichLb";
      this.fachbereichLb.Size = new System.Drawing.Size ( 66, 13 );
      this.fachbereichLb.TabIndex = 2;
      this.fachbereichLb.Text = "Fachbereich";
      //
      // skaKtoKonteninfoControl
      //
      this.skaKtoKonteninfoControl.BackColor = System.Drawing.Color.Transparent;
      this.skaKtoKonteninfoControl.Location = new System.Drawing.Point ( 444, 420 );
      this.skaKtoKonteninfoControl.Name = "skaKtoKonteninfoControl";
      this.skaKtoKonteninfoControl.SachkontodatenProperty = Vallalia.DisconnectedSachkontodatenProperties.None;
      this.skaKtoKonteninfoControl.SachkontodatenPropertyEx = Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties.None;
      this.skaKtoKonteninfoControl.SachkontoProperty = Vallalia.DisconnectedSachkontoProperties.Konteninfo;
      this.skaKtoKonteninfoControl.Size = new System.Drawing.Size ( 150, 20 );
      this.skaKtoKonteninfoControl.TabIndex = 51;
      this.skaKtoKonteninfoControl.Text = "sachkontoArchivControl13";
      //
      // skaKtoDokZwangControl
      //
      this.skaKtoDokZwangControl.BackColor = System.Drawing.Color.Transparent;
      this.skaKtoDokZwangControl.Location = new System.Drawing.Point ( 444, 371 );
      this.skaKtoDokZwangControl.Name = "skaKtoDokZwangControl";
      this.skaKtoDokZwangControl.SachkontodatenProperty = Vallalia.DisconnectedSachkontodatenProperties.None;
      this.skaKtoDokZwangControl.SachkontodatenPropertyEx = Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties.None;
      this.skaKtoDokZwangControl.SachkontoProperty = Vallalia.DisconnectedSachkontoProperties.DokZwang;
      this.skaKtoDokZwangControl.Size = new System.Drawing.Size ( 150, 20 );
      this.skaKtoDokZwangControl.TabIndex = 45;
      this.skaKtoDokZwangControl.Text = "sachkontoArchivControl12";
      //
      // skaKtoMengeNachkommaControl
      //
      this.skaKtoMengeNachkommaControl.BackColor = System.Drawing.Color.Transparent;
      this.skaKtoMengeNachkommaControl.Location = new System.Drawing.Point ( 444, 345 );
      this.skaKtoMengeNachkommaControl.Name = "skaKtoMengeNachkommaControl";
      this.skaKtoMengeNachkommaControl.SachkontodatenProperty = Vallalia.DisconnectedSachkontodatenProperties.None;
      this.skaKtoMengeNachkommaControl.SachkontodatenPropertyEx = Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties.None;
      this.skaKtoMengeNachkommaControl.SachkontoProperty = Vallalia.DisconnectedSachkontoProperties.MengeNachkomma;
      this.skaKtoMengeNachkommaControl.Size = new System.Drawing.Size ( 150, 20 );
      this.skaKtoMengeNachkommaControl.TabIndex = 42;
      this.skaKtoMengeNachkommaControl.Text = "sachkontoArchivControl11";
      //
      // skaKtoMengeControl
      //
      this.skaKtoMengeControl.BackColor = System.Drawing.Color.Transparent;
      this.skaKtoMengeControl.Location = new System.Drawing.Point ( 444, 319 );
      this.skaKtoMengeControl.Name = "skaKtoMengeControl";
      this.skaKtoMengeControl.SachkontodatenProperty = Vallalia.DisconnectedSachkontodatenProperties.None;
      this.skaKtoMengeControl.SachkontodatenPropertyEx = Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties.None;
      this.skaKtoMengeControl.SachkontoProperty = Vallalia.DisconnectedSachkontoProperties.Menge;
      this.skaKtoMengeControl.Size = new System.Drawing.Size ( 150, 20 );
      this.skaKtoMengeControl.TabIndex = 39;
      this.skaKtoMengeControl.Text = "sachkontoArchivControl10";
      //
      // skaKtoAnlagControl
      //
      this.skaKtoAnlagControl.BackColor = System.Drawing.Color.Transparent;
      this.skaKtoAnlagControl.Location = new System.Drawing.Point ( 444, 293 );
      this.skaKtoAnlagControl.Name = "skaKtoAnlagControl";
      this.skaKtoAnlagControl.SachkontodatenProperty = Vallalia.DisconnectedSachkontodatenProperties.None;
      this.skaKtoAnlagControl.SachkontodatenPropertyEx = Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties.None;
      this.skaKtoAnlagControl.SachkontoProperty = Vallalia.DisconnectedSachkontoProperties.Anlag;
      this.skaKtoAnlagControl.Size = new System.Drawing.Size ( 150, 20 );
      this.skaKtoAnlagControl.TabIndex = 36;
      this.skaKtoAnlagControl.Text = "sachkontoArchivControl9";
      //
      // skaKtoAnzeigeOposControl
      //
      this.skaKtoAnzeigeOposControl.BackColor = System.Drawing.Color.Transparent;
      this.skaKtoAnzeigeOposControl.Location = new System.Drawing.Point ( 444, 267 );
      this.skaKtoAnzeigeOposControl.Name = "skaKtoAnzeigeOposControl";
      this.skaKtoAnzeigeOposControl.SachkontodatenProperty = Vallalia.DisconnectedSachkontodatenProperties.None;
      this.skaKtoAnzeigeOposControl.SachkontodatenPropertyEx = Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties.None;
      this.skaKtoAnzeigeOposControl.SachkontoProperty = Vallalia.DisconnectedSachkontoProperties.AnzeigeOpos;
      this.skaKtoAnzeigeOposControl.Size = new System.Drawing.Size ( 150, 20 );
      this.skaKtoAnzeigeOposControl.TabIndex = 33;
      this.skaKtoAnzeigeOposControl.Text = "sachkontoArchivControl8";
      //
      // skaKtoGegenstandswerte43Control
      //
      this.skaKtoGegenstandswerte43Control.BackColor = System.Drawing.Color.Transparent;
      this.skaKtoGegenstandswerte43Control.Location = new System.Drawing.Point ( 444, 216 );
      this.skaKtoGegenstandswerte43Control.Name = "skaKtoGegenstandswerte43Control";
      this.skaKtoGegenstandswerte43Control.SachkontodatenProperty = Vallalia.DisconnectedSachkontodatenProperties.None;
      this.skaKtoGegenstandswerte43Control.SachkontodatenPropertyEx = Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties.None;
      this.skaKtoGegenstandswerte43Control.SachkontoProperty = Vallalia.DisconnectedSachkontoProperties.Gegenstandswerte43;
      this.skaKtoGegenstandswerte43Control.Size = new System.Drawing.Size ( 150, 20 );
      this.skaKtoGegenstandswerte43Control.TabIndex = 27;
      this.skaKtoGegenstandswerte43Control.Text = "sachkontoArchivControl7";
      //
      // skaKtoGegenstandswerteBilanzControl
      //
      this.skaKtoGegenstandswerteBilanzControl.BackColor = System.Drawing.Color.Transparent;
      this.skaKtoGegenstandswerteBilanzControl.Location = new System.Drawing.Point ( 444, 189 );
      this.skaKtoGegenstandswerteBilanzControl.Name = "skaKtoGegenstandswerteBilanzControl";
      this.skaKtoGegenstandswerteBilanzControl.SachkontodatenProperty = Vallalia.DisconnectedSachkontodatenProperties.None;
      this.skaKtoGegenstandswerteBilanzControl.SachkontodatenPropertyEx = Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties.None;
      this.skaKtoGegenstandswerteBilanzControl.SachkontoProperty = Vallalia.DisconnectedSachkontoProperties.GegenstandswerteBilanz;
      this.skaKtoGegenstandswerteBilanzControl.Size = new System.Drawing.Size ( 150, 20 );
      this.skaKtoGegenstandswerteBilanzControl.TabIndex = 24;
      this.skaKtoGegenstandswerteBilanzControl.Text = "sachkontoArchivControl6";
      //
      // skaKtoKontenklasseControl
      //
      this.skaKtoKontenklasseControl.BackColor = System.Drawing.Color.Transparent;
      this.skaKtoKontenklasseControl.Location = new System.Drawing.Point ( 444, 161 );
      this.skaKtoKontenklasseControl.Name = "skaKtoKontenklasseControl";
      this.skaKtoKontenklasseControl.SachkontodatenProperty = Vallalia.DisconnectedSachkontodatenProperties.None;
      this.skaKtoKontenklasseControl.SachkontodatenPropertyEx = Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties.None;
      this.skaKtoKontenklasseControl.SachkontoProperty = Vallalia.DisconnectedSachkontoProperties.Kontenklasse;
      this.skaKtoKontenklasseControl.Size = new System.Drawing.Size ( 150, 20 );
      this.skaKtoKontenklasseControl.TabIndex = 21;
      this.skaKtoKontenklasseControl.Text = "sachkontoArchivControl5";
      //
      // skaKtoFunktionControl
      //
      this.skaKtoFunktionControl.BackColor = System.Drawing.Color.Transparent;
      this.skaKtoFunktionControl.Location = new System.Drawing.Point ( 444, 134 );
      this.skaKtoFunktionControl.Name = "skaKtoFunktionControl";
      this.skaKtoFunktionControl.SachkontodatenProperty = Vallalia.DisconnectedSachkontodatenProperties.None;
      this.skaKtoFunktionControl.SachkontodatenPropertyEx = Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties.None;
      this.skaKtoFunktionControl.SachkontoProperty = Vallalia.DisconnectedSachkontoProperties.Funktion;
      this.skaKtoFunktionControl.Size = new System.Drawing.Size ( 150, 20 );
      this.skaKtoFunktionControl.TabIndex = 18;
      this.skaKtoFunktionControl.Text = "sachkontoArchivControl4";
      //
      // skaKtoBuchungssperreControl
      //
      this.skaKtoBuchungssperreControl.BackColor = System.Drawing.Color.Transparent;
      this.skaKtoBuchungssperreControl.Location = new System.Drawing.Point ( 444, 111 );
      this.skaKtoBuchungssperreControl.Name = "skaKtoBuchungssperreControl";
      this.skaKtoBuchungssperreControl.SachkontodatenProperty = Vallalia.DisconnectedSachkontodatenProperties.None;
      this.skaKtoBuchungssperreControl.SachkontodatenPropertyEx = Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties.None;
      this.skaKtoBuchungssperreControl.SachkontoProperty = Vallalia.DisconnectedSachkontoProperties.Buchungssperre;
      this.skaKtoBuchungssperreControl.Size = new System.Drawing.Size ( 150, 20 );
      this.skaKtoBuchungssperreControl.TabIndex = 12;
      this.skaKtoBuchungssperreControl.Text = "sachkontoArchivControl2";
      //
      // skaKtoEndeKontoControl
      //
      this.skaKtoEndeKontoControl.BackColor = System.Drawing.Color.Transparent;
      this.skaKtoEndeKontoControl.Location = new System.Drawing.Point ( 444, 85 );
      this.skaKtoEndeKontoControl.Name = "skaKtoEndeKontoControl";
      this.skaKtoEndeKontoControl.SachkontodatenProperty = Vallalia.DisconnectedSachkontodatenProperties.None;
      this.skaKtoEndeKontoControl.SachkontodatenPropertyEx = Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties.None;
      this.skaKtoEndeKontoControl.SachkontoProperty = Vallalia.DisconnectedSachkontoProperties.EndeKonto;
      this.skaKtoEndeKontoControl.Size = new System.Drawing.Size ( 150, 20 );
      this.skaKtoEndeKontoControl.TabIndex = 9;
      this.skaKtoEndeKontoControl.Text = "sachkontoArchivControl2";
      //
      // skaKtoBeginnKontoControl
      //
      this.skaKtoBeginnKontoControl.BackColor = System.Drawing.Color.Transparent;
      this.skaKtoBeginnKontoControl.Location = new System.Drawing.Point ( 444, 59 );
      this.skaKtoBeginnKontoControl.Name = "skaKtoBeginnKontoControl";
      this.skaKtoBeginnKontoControl.SachkontodatenProperty = Vallalia.DisconnectedSachkontodatenProperties.None;
      this.skaKtoBeginnKontoControl.SachkontodatenPropertyEx = Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties.None;
      this.skaKtoBeginnKontoControl.SachkontoProperty = Vallalia.DisconnectedSachkontoProperties.BeginnKonto;
      this.skaKtoBeginnKontoControl.Size = new System.Drawing.Size ( 150, 20 );
      this.skaKtoBeginnKontoControl.TabIndex = 6;
      this.skaKtoBeginnKontoControl.Text = "sachkontoArchivControl2";
      //
      // gegenstandswerte43Lb
      //
      this.gegenstandswerte43Lb.AutoSize = true;
      this.gegenstandswerte43Lb.Location = new System.Drawing.Point ( 6, 218 );
      this.gegenstandswerte43Lb.Name = "gegenstandswerte43Lb";
      this.gegenstandswerte43Lb.Size = new System.Drawing.Size ( 110, 13 );
      this.gegenstandswerte43Lb.TabIndex = 25;
      this.gegenstandswerte43Lb.Text = "Gegenstandswert 4/3";
      //
      // gegenstandswerte43Cb
      //
      this.gegenstandswerte43Cb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.gegenstandswerte43Cb.FormattingEnabled = true;
      this.gegenstandswerte43Cb.Location = new System.Drawing.Point ( 203, 215 );
      this.gegenstandswerte43Cb.Name = "gegenstandswerte43Cb";
      this.gegenstandswerte43Cb.Size = new System.Drawing.Size ( 235, 21 );
      this.gegenstandswerte43Cb.TabIndex = 26;
      this.gegenstandswerte43Cb.SelectionChangeCommitted += new System.EventHandler ( this.cbs_SelectionChangeCommitted );
      //
      // gegenstandswerteBilanzLb
      //
      this.gegenstandswerteBilanzLb.AutoSize = true;
      this.gegenstandswerteBilanzLb.Location = new System.Drawing.Point ( 6, 191 );
      this.gegenstandswerteBilanzLb.Name = "gegenstandswerteBilanzLb";
      this.gegenstandswerteBilanzLb.Size = new System.Drawing.Size ( 121, 13 );
      this.gegenstandswerteBilanzLb.TabIndex = 22;
      this.gegenstandswerteBilanzLb.Text = "Gegenstandswert Bilanz";
      //
      // gegenstandswerteBilanzCb
      //
      this.gegenstandswerteBilanzCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.gegenstandswerteBilanzCb.FormattingEnabled = true;
      this.gegenstandswerteBilanzCb.Location = new System.Drawing.Point ( 203, 188 );
      this.gegenstandswerteBilanzCb.Name = "gegenstandswerteBilanzCb";
      this.gegenstandswerteBilanzCb.Size = new System.Drawing.Size ( 235, 21 );
      this.gegenstandswerteBilanzCb.TabIndex = 23;
      this.gegenstandswerteBilanzCb.SelectionChangeCommitted += new System.EventHandler ( this.cbs_SelectionChangeCommitted );
      //
      // dokZwangLb
      //
      this.dokZwangLb.AutoSize = true;
      this.dokZwangLb.Location = new System.Drawing.Point ( 6, 375 );
      this.dokZwangLb.Name = "dokZwangLb";
      this.dokZwangLb.Size = new System.Drawing.Size ( 99, 13 );
      this.dokZwangLb.TabIndex = 43;
      this.dokZwangLb.Text = "Dokumentenzwang";
      //
      // dokZwangChk
      //
      this.dokZwangChk.AutoSize = true;
      this.dokZwangChk.Location = new System.Drawing.Point ( 203, 374 );
      this.dokZwangChk.Name = "dokZwangChk";
      this.dokZwangChk.Size = new System.Drawing.Size ( 15, 14 );
      this.dokZwangChk.TabIndex = 44;
      this.dokZwangChk.UseVisualStyleBackColor = true;
      //
      // nummerTxt
      //
      this.nummerTxt.Location = new System.Drawing.Point ( 203, 6 );
      this.nummerTxt.Name = "nummerTxt";
      // The index number is shown but not edited. TabStop false also keeps keyboard focus from
      // landing on it.
      this.nummerTxt.ReadOnly = true;
      this.nummerTxt.Size = new System.Drawing.Size ( 235, 20 );
      this.nummerTxt.TabIndex = 1;
      this.nummerTxt.TabStop = false;
      //
      // funktionCb
      //
      this.funktionCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.funktionCb.FormattingEnabled = true;
      this.funktionCb.Location = new System.Drawing.Point ( 203, 134 );
      this.funktionCb.Name = "funktionCb";
      this.funktionCb.Size = new System.Drawing.Size ( 235, 21 );
      this.funktionCb.TabIndex = 17;
      // SelectedIndexChanged also fires for programmatic and binding changes, unlike the shared
      // SelectionChangeCommitted handler attached next. Both events reach this combo box, so a
      // user change runs both handlers.
      this.funktionCb.SelectedIndexChanged += new System.EventHandler ( this.funktionCb_SelectedIndexChanged );
      this.funktionCb.SelectionChangeCommitted += new System.EventHandler ( this.cbs_SelectionChangeCommitted );
      //
      // nummerLb
      //
      this.nummerLb.AutoSize = true;
      this.nummerLb.Location = new System.Drawing.Point ( 6, 9 );
      this.nummerLb.Name = "nummerLb";
      this.nummerLb.Size = new System.Drawing.Size ( 70, 13 );
      this.nummerLb.TabIndex = 0;
      this.nummerLb.Text = "Indexnummer";
      //
      // anzeigeOPOSLb
      //
      this.anzeigeOPOSLb.AutoSize = true;
      this.anzeigeOPOSLb.Location = new System.Drawing.Point ( 6, 270 );
      this.anzeigeOPOSLb.Name = "anzeigeOPOSLb";
      this.anzeigeOPOSLb.Size = new System.Drawing.Size ( 78, 13 );
      this.anzeigeOPOSLb.TabIndex = 31;
      this.anzeigeOPOSLb.Text = "OPOS Anzeige";
      //
      // mengeLb
      //
      this.mengeLb.AutoSize = true;
      this.mengeLb.Location = new System.Drawing.Point ( 6, 323 );
      this.mengeLb.Name = "mengeLb";
      this.mengeLb.Size = new System.Drawing.Size ( 40, 13 );
      this.mengeLb.TabIndex = 37;
      this.mengeLb.Text = "Menge";
      //
      // kontenklasseLb
      //
      this.kontenklasseLb.AutoSize = true;
      this.kontenklasseLb.Location = new System.Drawing.Point ( 6, 164 );
      this.kontenklasseLb.Name = "kontenklasseLb";
      this.kontenklasseLb.Size = new System.Drawing.Size ( 38, 13 );
      this.kontenklasseLb.TabIndex = 19;
      this.kontenklasseLb.Text = "Klasse";
      //
      // endeKontoTxt
      //
      this.endeKontoTxt.Location = new System.Drawing.Point ( 203, 85 );
      this.endeKontoTxt.Name = "endeKontoTxt";
      this.endeKontoTxt.Size = new System.Drawing.Size ( 74, 20 );
      this.endeKontoTxt.TabIndex = 8;
      //
      // endeKontoLb
      //
      this.endeKontoLb.AutoSize = true;
      this.endeKontoLb.Location = new System.Drawing.Point ( 6, 88 );
      this.endeKontoLb.Name = "endeKontoLb";
      this.endeKontoLb.Size = new System.Drawing.Size ( 59, 13 );
      this.endeKontoLb.TabIndex = 7;
      this.endeKontoLb.Text = "Endekonto";
      //
      // mengeChk
      //
      this.mengeChk.AutoSize = true;
      this.mengeChk.Location = new System.Drawing.Point ( 203, 322 );
      this.mengeChk.Name = "mengeChk";
      this.mengeChk.Size = new System.Drawing.Size ( 15, 14 );
      this.mengeChk.TabIndex = 38;
      this.mengeChk.UseVisualStyleBackColor = true;
      //
      // konteninfoTxt
      //
      this.konteninfoTxt.Location = new System.Drawing.Point ( 203, 420 );
      // Multiline is required for the 80 px height to apply. A single-line TextBox fixes its own
      // height to the font.
      this.konteninfoTxt.Multiline = true;
      this.konteninfoTxt.Name = "konteninfoTxt";
      this.konteninfoTxt.Size = new System.Drawing.Size ( 235, 80 );
      this.konteninfoTxt.TabIndex = 50;
      //
      // buchungssperreLb
      //
      this.buchungssperreLb.AutoSize = true;
      this.buchungssperreLb.Location = new System.Drawing.Point ( 6, 114 );
      this.buchungssperreLb.Name = "buchungssperreLb";
      this.buchungssperreLb.Size = new System.Drawing.Size ( 84, 13 );
      this.buchungssperreLb.TabIndex = 10;
      this.buchungssperreLb.Text = "Buchungssperre";
      //
      // mengeNachkommaLb
      //
      this.mengeNachkommaLb.AutoSize = true;
      this.mengeNachkommaLb.Location = new System.Drawing.Point ( 6, 349 );
      this.mengeNachkommaLb.Name = "mengeNachkommaLb";
      this.mengeNachkommaLb.Size = new System.Drawing.Size ( 133, 13 );
      this.mengeNachkommaLb.TabIndex = 40;
      this.mengeNachkommaLb.Text = "Menge Nachkommastellen";
      //
      // funktionLb
      //
      this.funktionLb.AutoSize = true;
      this.funktionLb.Location = new System.Drawing.Point ( 6, 137 );
      this.funktionLb.Name = "funktionLb";
      this.funktionLb.Size = new System.Drawing.Size ( 48, 13 );
      this.funktionLb.TabIndex = 16;
      this.funktionLb.Text = "Funktion";
      //
      // anzeigeOPOSChk
      //
      this.anzeigeOPOSChk.AutoSize = true;
      this.anzeigeOPOSChk.Location = new System.Drawing.Point ( 203, 270 );
      this.anzeigeOPOSChk.Name = "anzeigeOPOSChk";
      this.anzeigeOPOSChk.Size = new System.Drawing.Size ( 15, 14 );
      this.anzeigeOPOSChk.TabIndex = 32;
      this.anzeigeOPOSChk.UseVisualStyleBackColor = true;
      //
      // anlagLb
      //
      this.anlagLb.AutoSize = true;
      this.anlagLb.Location = new System.Drawing.Point ( 6, 296 );
      this.anlagLb.Name = "anlagLb";
      this.anlagLb.Size = new System.Drawing.Size ( 34, 13 );
      this.anlagLb.TabIndex = 34;
      this.anlagLb.Text = "Anlag";
      //
      // anlagChk
      //
      this.anlagChk.AutoSize = true;
      this.anlagChk.Location = new System.Drawing.Point ( 203, 296 );
      this.anlagChk.Name = "anlagChk";
      this.anlagChk.Size = new System.Drawing.Size ( 15, 14 );
      this.anlagChk.TabIndex = 35;
      this.anlagChk.UseVisualStyleBackColor = true;
      //
      // kontenklasseCb
      //
      this.kontenklasseCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.kontenklasseCb.FormattingEnabled = true;
      this.kontenklasseCb.Location = new System.Drawing.Point ( 203, 161 );
      this.kontenklasseCb.Name = "kontenklasseCb";
      this.kontenklasseCb.Size = new System.Drawing.Size ( 235, 21 );
      this.kontenklasseCb.TabIndex = 20;
      this.kontenklasseCb.SelectionChangeCommitted += new System.EventHandler ( this.cbs_SelectionChangeCommitted );
      //
      // mengeNachkommaTxt
      //
      this.mengeNachkommaTxt.Location = new System.Drawing.Point ( 203, 345 );
      this.mengeNachkommaTxt.Name = "mengeNachkommaTxt";
      this.mengeNachkommaTxt.Size = new System.Drawing.Size ( 111, 20 );
      this.mengeNachkommaTxt.TabIndex = 41;
      //
      // buchungssperreChk
      //
      this.buchungssperreChk.AutoSize = true;
      this.buchungssperreChk.Location = new System.Drawing.Point ( 203, 114 );
      this.buchungssperreChk.Name = "buchungssperreChk";
      this.buchungssperreChk.Size = new System.Drawing.Size ( 15, 14 );
      this.buchungssperreChk.TabIndex = 11;
      this.buchungssperreChk.UseVisualStyleBackColor = true;
      //
      // beginnKontoTxt
      //
      this.beginnKontoTxt.Location = new System.Drawing.Point ( 203, 59 );
      this.beginnKontoTxt.Name = "beginnKontoTxt";
      this.beginnKontoTxt.Size = new System.Drawing.Size ( 74, 20 );
      this.beginnKontoTxt.TabIndex = 5;
      //
      // konteninfoLb
      //
      this.konteninfoLb.AutoSize = true;
      this.konteninfoLb.Location = new System.Drawing.Point ( 6, 423 );
      this.konteninfoLb.Name = "konteninfoLb";
      this.konteninfoLb.Size = new System.Drawing.Size ( 71, 13 );
      this.konteninfoLb.TabIndex = 49;
      this.konteninfoLb.Text = "Informationen";
      //
      // beginnKontoLb
      //
      this.beginnKontoLb.AutoSize = true;
      this.beginnKontoLb.Location = new System.Drawing.Point ( 6, 62 );
      this.beginnKontoLb.Name = "beginnKontoLb";
      this.beginnKontoLb.Size = new System.Drawing.Size ( 67, 13 );
      this.beginnKontoLb.TabIndex = 4;
      this.beginnKontoLb.Text = "Beginnkonto";
      //
      // zeitraumTabPage
      //
      this.zeitraumTabPage.AutoScroll = true;
      // The tab control is added before the toolbar. Docked controls are laid out in reverse order
      // of addition, so the toolbar takes the top strip first and the Fill control gets the rest.
      this.zeitraumTabPage.Controls.Add ( this.zeitraumTabControl );
      this.zeitraumTabPage.Controls.Add ( this.datenToolStrip );
      this.zeitraumTabPage.Location = new System.Drawing.Point ( 4, 23 );
      this.zeitraumTabPage.Name = "zeitraumTabPage";
      this.zeitraumTabPage.Padding = new System.Windows.Forms.Padding ( 3 );
      this.zeitraumTabPage.Size = new System.Drawing.Size ( 631, 833 );
      this.zeitraumTabPage.TabIndex = 1;
      this.zeitraumTabPage.Text = "Zeitraumsbezogene Daten";
      this.zeitraumTabPage.UseVisualStyleBackColor = true;
      //
      // zeitraumTabControl
      //
      this.zeitraumTabControl.Controls.Add ( this.allgemeinZeitraumTabPage );
      this.zeitraumTabControl.Controls.Add ( this.davonPositionTabPage );
      this.zeitraumTabControl.Controls.Add ( this.tabPage1 );
      this.zeitraumTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
      // Below the 25 px toolbar: 3 + 25 = 28, and 833 - 6 padding - 25 = 802 in height.
      this.zeitraumTabControl.Location = new System.Drawing.Point ( 3, 28 );
      this.zeitraumTabControl.Name = "zeitraumTabControl";
      this.zeitraumTabControl.SelectedIndex = 0;
      this.zeitraumTabControl.Size = new System.Drawing.Size ( 625, 802 );
      this.zeitraumTabControl.TabIndex = 35;
      //
      // allgemeinZeitraumTabPage
      //
      this.allgemeinZeitraumTabPage.AutoScroll = true;
      // All four panels dock Top, and the last one added ends up highest. panel1 sits at y 3 with
      // height 238. funkAnlagevermoegenPanel follows at 241 with height 78, funkBankkontoPanel at
      // 319 with height 79, and panel2 at 398. Changing the order of these Add calls reorders the
      // panels on screen.
      this.allgemeinZeitraumTabPage.Controls.Add ( this.panel2 );
      this.allgemeinZeitraumTabPage.Controls.Add ( this.funkBankkontoPanel );
      this.allgemeinZeitraumTabPage.Controls.Add ( this.funkAnlagevermoegenPanel );
      this.allgemeinZeitraumTabPage.Controls.Add ( this.panel1 );
      this.allgemeinZeitraumTabPage.Location = new System.Drawing.Point ( 4, 22 );
      this.allgemeinZeitraumTabPage.Name = "allgemeinZeitraumTabPage";
      this.allgemeinZeitraumTabPage.Padding = new System.Windows.Forms.Padding ( 3 );
      this.allgemeinZeitraumTabPage.Size = new System.Drawing.Size ( 617, 776 );
      this.allgemeinZeitraumTabPage.TabIndex = 0;
      this.allgemeinZeitraumTabPage.Text = "Allgemein";
      this.allgemeinZeitraumTabPage.UseVisualStyleBackColor = true;
      //
      // panel2
      //
      this.panel2.Controls.Add ( this.skaKtoDatKeineUstVaZuordnungControl );
      this.panel2.Controls.Add ( this.keineUstVaZuordnungLb );
      this.panel2.Controls.Add ( this.keineUstVaZuordnungChk );
      this.panel2.Controls.Add ( this.selektionTxt );
      this.panel2.Controls.Add ( this.selektionLb );
      this.panel2.Controls.Add ( this.skaKtoDatAbstimmenControl );
      this.panel2.Controls.Add ( this.abstimmenLb );
      this.panel2.Controls.Add ( this.abstimmenChk );
      this.panel2.Controls.Add ( this.skaKtoDatPrivatkontoControl );
      this.panel2.Controls.Add ( this.skaKtoDatJahreswechselControl );
      this.panel2.Controls.Add ( this.skaKtoDatSteuerschluesselControl );
      this.panel2.Controls.Add ( this.skaKtoDatSteuerbereichControl );
      this.panel2.Controls.Add ( this.skaKtoDatBilanzGuv43Control );
      this.panel2.Controls.Add ( this.skaKtoDatBilanzGuvControl );
      this.panel2.Controls.Add ( this.skaKtoDatSaldenkontrolleControl );
      this.panel2.Controls.Add ( this.skaKtoDatKtrControl );
      this.panel2.Controls.Add ( this.skaKtoDatSolmerexControl );
      this.panel2.Controls.Add ( this.kostenstelleTxt );
      this.panel2.Controls.Add ( this.kostenstelleLb );
      this.panel2.Controls.Add ( this.kostenstelleBn );
      this.panel2.Controls.Add ( this.kostentraegerLb );
      this.panel2.Controls.Add ( this.kostentraegerTxt );
      this.panel2.Controls.Add ( this.kostentraegerBn );
      this.panel2.Controls.Add ( this.steuerschluesselBn );
      this.panel2.Controls.Add ( this.saldenkontrolleTxt );
      this.panel2.Controls.Add ( this.steuerschluesselTxt );
      this.panel2.Controls.Add ( this.saldenkontrolleLb );
      this.panel2.Controls.Add ( this.steuerschluesselLb );
      this.panel2.Controls.Add ( this.bilanzGuvCb );
      this.panel2.Controls.Add ( this.steuerbereichLb );
      this.panel2.Controls.Add ( this.bilanzGuvLb );
      this.panel2.Controls.Add ( this.steuerbereichCb );
      this.panel2.Controls.Add ( this.bilanzGuv43Cb );
      this.panel2.Controls.Add ( this.privatkontoLb );
      this.panel2.Controls.Add ( this.bilanzGuv43Lb );
      this.panel2.Controls.Add ( this.privatkontoChk );
      this.panel2.Controls.Add ( this.jahreswechselChk );
      this.panel2.Controls.Add ( this.jahreswechselLb );
      this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
      this.panel2.Location = new System.Drawing.Point ( 3, 398 );
      this.panel2.Name = "panel2";
      this.panel2.Size = new System.Drawing.Size ( 611, 317 );
      this.panel2.TabIndex = 26;
      //
      // selektionTxt
      //
      this.selektionTxt.Location = new System.Drawing.Point ( 200, 291 );
      // MaxLength limits only what the user types. A value assigned through code or binding can be
      // longer than 10 characters.
      this.selektionTxt.MaxLength = 10;
      this.selektionTxt.Name = "selektionTxt";
      this.selektionTxt.Size = new System.Drawing.Size ( 212, 20 );
      this.selektionTxt.TabIndex = 37;
      //
      // selektionLb
      //
      this.selektionLb.AutoSize = true;
      this.selektionLb.Location = new System.Drawing.Point ( 3, 294 );
      this.selektionLb.Name = "selektionLb";
      this.selektionLb.Size = new System.Drawing.Size ( 51, 13 );
      this.selektionLb.TabIndex = 36;
      this.selektionLb.Text = "Selektion";
      //
      // skaKtoDatAbstimmenControl
      //
      this.skaKtoDatAbstimmenControl.BackColor = System.Drawing.Color.Transparent;
      this.skaKtoDatAbstimmenControl.Location = new System.Drawing.Point ( 418, 242 );
      this.skaKtoDatAbstimmenControl.Name = "skaKtoDatAbstimmenControl";
      this.skaKtoDatAbstimmenControl.SachkontodatenProperty = Vallalia.DisconnectedSachkontodatenProperties.None;
      // Unlike its neighbours, this field is selected through the Ex property set, not
      // SachkontodatenProperty.
      this.skaKtoDatAbstimmenControl.SachkontodatenPropertyEx = Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties.Abstimmen;
      this.skaKtoDatAbstimmenControl.SachkontoProperty = Vallalia.DisconnectedSachkontoProperties.None;
      this.skaKtoDatAbstimmenControl.Size = new System.Drawing.Size ( 150, 20 );
      this.skaKtoDatAbstimmenControl.TabIndex = 32;
      this.skaKtoDatAbstimmenControl.Text = "sachkontoArchivControl2";
      //
      // abstimmenLb
      //
      this.abstimmenLb.AutoSize = true;
      this.abstimmenLb.Location = new System.Drawing.Point ( 3, 245 );
      this.abstimmenLb.Name = "abstimmenLb";
      this.abstimmenLb.Size = new System.Drawing.Size ( 58, 13 );
      this.abstimmenLb.TabIndex = 30;
      this.abstimmenLb.Text = "Abstimmen";
      //
      // abstimmenChk
      //
      this.abstimmenChk.AutoSize = true;
      this.abstimmenChk.Location = new System.Drawing.Point ( 200, 245 );
      this.abstimmenChk.Name = "abstimmenChk";
      this.abstimmenChk.Size = new System.Drawing.Size ( 15, 14 );
      this.abstimmenChk.TabIndex = 31;
      this.abstimmenChk.UseVisualStyleBackColor = true;
      //
      // skaKtoDatPrivatkontoControl
      //
      this.skaKtoDatPrivatkontoControl.BackColor = System.Drawing.Color.Transparent;
      this.skaKtoDatPrivatkontoControl.Location = new System.Drawing.Point ( 418, 216 );
      this.skaKtoDatPrivatkontoControl.Name = "skaKtoDatPrivatkontoControl";
      this.skaKtoDatPrivatkontoControl.SachkontodatenProperty = Vallalia.DisconnectedSachkontodatenProperties.Privatkonto;
      this.skaKtoDatPrivatkontoControl.SachkontodatenPropertyEx = Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties.None;
      this.skaKtoDatPrivatkontoControl.SachkontoProperty = Vallalia.DisconnectedSachkontoProperties.None;
      this.skaKtoDatPrivatkontoControl.Size = new System.Drawing.Size ( 150, 20 );
      this.skaKtoDatPrivatkontoControl.TabIndex = 29;
      this.skaKtoDatPrivatkontoControl.Text = "sachkontoArchivControl2";
      //
      // skaKtoDatJahreswechselControl
      //
      this.skaKtoDatJahreswechselControl.BackColor = System.Drawing.Color.Transparent;
      this.skaKtoDatJahreswechselControl.Location = new System.Drawing.Point ( 418, 190 );
      this.skaKtoDatJahreswechselControl.Name = "skaKtoDatJahreswechselControl";
      this.skaKtoDatJahreswechselControl.SachkontodatenProperty = Vallalia.DisconnectedSachkontodatenProperties.Jahreswechsel;
      this.skaKtoDatJahreswechselControl.SachkontodatenPropertyEx = Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties.None;
      this.skaKtoDatJahreswechselControl.SachkontoProperty = Vallalia.DisconnectedSachkontoProperties.None;
      this.skaKtoDatJahreswechselControl.Size = new System.Drawing.Size ( 150, 20 );
      this.skaKtoDatJahreswechselControl.TabIndex = 26;
      this.skaKtoDatJahreswechselControl.Text = "sachkontoArchivControl2";
      //
      // skaKtoDatSteuerschluesselControl
      //
      this.skaKtoDatSteuerschluesselControl.BackColor = System.Drawing.Color.Transparent;
      this.skaKtoDatSteuerschluesselControl.Location = new System.Drawing.Point ( 418, 164 );
      this.skaKtoDatSteuerschluesselControl.Name = "skaKtoDatSteuerschluesselControl";
      this.skaKtoDatSteuerschluesselControl.SachkontodatenProperty = Vallalia.DisconnectedSachkontodatenProperties.Steuerschluessel;
      this.skaKtoDatSteuerschluesselControl.SachkontodatenPropertyEx = Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties.None;
      this.skaKtoDatSteuerschluesselControl.SachkontoProperty = Vallalia.DisconnectedSachkontoProperties.None;
      this.skaKtoDatSteuerschluesselControl.Size = new System.Drawing.Size ( 150, 20 );
      this.skaKtoDatSteuerschluesselControl.TabIndex = 23;
      this.skaKtoDatSteuerschluesselControl.Text = "sachkontoArchivControl2";
      //
      // skaKtoDatSteuerbereichControl
      //
      this.skaKtoDatSteuerbereichControl.BackColor = System.Drawing.Color.Transparent;
      this.skaKtoDatSteuerbereichControl.Location = new System.Drawing.Point ( 418, 138 );
      this.skaKtoDatSteuerbereichControl.Name = "skaKtoDatSteuerbereichControl";
      this.skaKtoDatSteuerbereichControl.SachkontodatenProperty = Vallalia.DisconnectedSachkontodatenProperties.Steuerbereich;
      this.skaKtoDatSteuerbereichControl.SachkontodatenPropertyEx = Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties.None;
      this.skaKtoDatSteuerbereichControl.SachkontoProperty = Vallalia.DisconnectedSachkontoProperties.None;
      this.skaKtoDatSteuerbereichControl.Size = new System.Drawing.Size ( 150, 20 );
      this.skaKtoDatSteuerbereichControl.TabIndex = 19;
      this.skaKtoDatSteuerbereichControl.Text = "sachkontoArchivControl2";
      //
      // skaKtoDatBilanzGuv43Control
      //
      this.skaKtoDatBilanzGuv43Control.BackColor = System.Drawing.Color.Transparent;
      this.skaKtoDatBilanzGuv43Control.Location = new System.Drawing.Point ( 418, 111 );
      this.skaKtoDatBilanzGuv43Control.Name = "skaKtoDatBilanzGuv43Control";
      this.skaKtoDatBilanzGuv43Control.SachkontodatenProperty = Vallalia.DisconnectedSachkontodatenProperties.BilanzGuv43;
      this.skaKtoDatBilanzGuv43Control.SachkontodatenPropertyEx = Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties.None;
      this.skaKtoDatBilanzGuv43Control.SachkontoProperty = Vallalia.DisconnectedSachkontoProperties.None;
      this.skaKtoDatBilanzGuv43Control.Size = new System.Drawing.Size ( 150, 20 );
      this.skaKtoDatBilanzGuv43Control.TabIndex = 16;
      this.skaKtoDatBilanzGuv43Control.Text = "sachkontoArchivControl2";
      //
      // skaKtoDatBilanzGuvControl
      //
      this.skaKtoDatBilanzGuvControl.BackColor = System.Drawing.Color.Transparent;
      this.skaKtoDatBilanzGuvControl.Location = new System.Drawing.Point ( 418, 84 );
      this.skaKtoDatBilanzGuvControl.Name = "skaKtoDatBilanzGuvControl";
      this.skaKtoDatBilanzGuvControl.SachkontodatenProperty = Vallalia.DisconnectedSachkontodatenProperties.BilanzGuv;
      this.skaKtoDatBilanzGuvControl.SachkontodatenPropertyEx = Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties.None;
      this.skaKtoDatBilanzGuvControl.SachkontoProperty = Vallalia.DisconnectedSachkontoProperties.None;
      this.skaKtoDatBilanzGuvControl.Size = new System.Drawing.Size ( 150, 20 );
      this.skaKtoDatBilanzGuvControl.TabIndex = 13;
      this.skaKtoDatBilanzGuvControl.Text = "sachkontoArchivControl2";
      //
      // skaKtoDatSaldenkontrolleControl
      //
      this.skaKtoDatSaldenkontrolleControl.BackColor = System.Drawing.Color.Transparent;
      this.skaKtoDatSaldenkontrolleControl.Location = new System.Drawing.Point ( 418, 57 );
      this.skaKtoDatSaldenkontrolleControl.Name = "skaKtoDatSaldenkontrolleControl";
      this.skaKtoDatSaldenkontrolleControl.SachkontodatenProperty = Vallalia.DisconnectedSachkontodatenProperties.Saldenkontrolle;
      this.skaKtoDatSaldenkontrolleControl.SachkontodatenPropertyEx = Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties.None;
      this.skaKtoDatSaldenkontrolleControl.SachkontoProperty = Vallalia.DisconnectedSachkontoProperties.None;
      this.skaKtoDatSaldenkontrolleControl.Size = new System.Drawing.Size ( 150, 20 );
      this.skaKtoDatSaldenkontrolleControl.TabIndex = 10;
      this.skaKtoDatSaldenkontrolleControl.Text = "sachkontoArchivControl2";
      //
      // skaKtoDatKtrControl
      //
      this.skaKtoDatKtrControl.BackColor = System.Drawing.Color.Transparent;
      this.skaKtoDatKtrControl.Location = new System.Drawing.Point ( 418, 31 );
      this.skaKtoDatKtrControl.Name = "skaKtoDatKtrControl";
      this.skaKtoDatKtrControl.SachkontodatenProperty = Vallalia.DisconnectedSachkontodatenProperties.Ktr;
      this.skaKtoDatKtrControl.SachkontodatenPropertyEx = Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties.None;
      this.skaKtoDatKtrControl.SachkontoProperty = Vallalia.DisconnectedSachkontoProperties.None;
      this.skaKtoDatKtrControl.Size = new System.Drawing.Size ( 150, 20 );
      this.skaKtoDatKtrControl.TabIndex = 7;
      this.skaKtoDatKtrControl.Text = "sachkontoArchivControl2";
      //
      // skaKtoDatSolmerexControl
      //
      this.skaKtoDatSolmerexControl.BackColor = System.Drawing.Color.Transparent;
      this.skaKtoDatSolmerexControl.Location = new System.Drawing.Point ( 418, 5 );
      this.skaKtoDatSolmerexControl.Name = "skaKtoDatSolmerexControl";
      this.skaKtoDatSolmerexControl.SachkontodatenProperty = Vallalia.DisconnectedSachkontodatenProperties.Solmerex;
      this.skaKtoDatSolmerexControl.SachkontodatenPropertyEx = Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties.None;
      this.skaKtoDatSolmerexControl.SachkontoProperty = Vallalia.DisconnectedSachkontoProperties.None;
      this.skaKtoDatSolmerexControl.Size = new System.Drawing.Size ( 150, 20 );
      this.skaKtoDatSolmerexControl.TabIndex = 3;
      this.skaKtoDatSolmerexControl.Text = "sachkontoArchivControl2";
      //
      // kostenstelleTxt
      //
      this.kostenstelleTxt.Location = new System.Drawing.Point ( 200, 5 );
      this.kostenstelleTxt.Name = "kostenstelleTxt";
      // Account references are read-only text. The "..." button next to each one is the only way
      // shown here to set the value, so a typed entry cannot bypass the picker.
      this.kostenstelleTxt.ReadOnly = true;
      this.kostenstelleTxt.Size = new System.Drawing.Size ( 176, 20 );
      this.kostenstelleTxt.TabIndex = 1;
      this.kostenstelleTxt.TabStop = false;
      //
      // kostenstelleLb
      //
      this.kostenstelleLb.AutoSize = true;
      this.kostenstelleLb.Location = new System.Drawing.Point ( 3, 8 );
      this.kostenstelleLb.Name = "kostenstelleLb";
      this.kostenstelleLb.Size = new System.Drawing.Size ( 64, 13 );
      this.kostenstelleLb.TabIndex = 0;
      this.kostenstelleLb.Text = "Kostenstelle";
      //
      // kostenstelleBn
      //
      this.kostenstelleBn.Location = new System.Drawing.Point ( 382, 3 );
      this.kostenstelleBn.Name = "kostenstelleBn";
      this.kostenstelleBn.Size = new System.Drawing.Size ( 30, 23 );
      this.kostenstelleBn.TabIndex = 2;
      this.kostenstelleBn.Text = "...";
      this.kostenstelleBn.UseVisualStyleBackColor = true;
      this.kostenstelleBn.Click += new System.EventHandler ( this.kostenstelleBn_Click );
      //
      // kostentraegerLb
      //
      this.kostentraegerLb.AutoSize = true;
      this.kostentraegerLb.Location = new System.Drawing.Point ( 3, 34 );
      this.kostentraegerLb.Name = "kostentraegerLb";
      this.kostentraegerLb.Size = new System.Drawing.Size ( 67, 13 );
      this.kostentraegerLb.TabIndex = 4;
      this.kostentraegerLb.Text = "Kostenträger";
      //
      // kostentraegerTxt
      //
      this.kostentraegerTxt.Location = new System.Drawing.Point ( 200, 31 );
      this.kostentraegerTxt.Name = "kostentraegerTxt";
      this.kostentraegerTxt.ReadOnly = true;
      this.kostentraegerTxt.Size = new System.Drawing.Size ( 176, 20 );
      this.kostentraegerTxt.TabIndex = 5;
      this.kostentraegerTxt.TabStop = false;
      //
      // kostentraegerBn
      //
      this.kostentraegerBn.Location = new System.Drawing.Point ( 382, 29 );
      this.kostentraegerBn.Name = "kostentraegerBn";
      this.kostentraegerBn.Size = new System.Drawing.Size ( 30, 23 );
      this.kostentraegerBn.TabIndex = 6;
      this.kostentraegerBn.Text = "...";
      this.kostentraegerBn.UseVisualStyleBackColor = true;
      this.kostentraegerBn.Click += new System.EventHandler ( this.kostentraegerBn_Click );
      //
      // steuerschluesselBn
      //
      this.steuerschluesselBn.Location = new System.Drawing.Point ( 382, 162 );
      this.steuerschluesselBn.Name = "steuerschluesselBn";
      this.steuerschluesselBn.Size = new System.Drawing.Size ( 30, 23 );
      this.steuerschluesselBn.TabIndex = 22;
      this.steuerschluesselBn.Text = "...";
      this.steuerschluesselBn.UseVisualStyleBackColor = true;
      this.steuerschluesselBn.Click += new System.EventHandler ( this.steuerschluesselBn_Click );
      //
      // saldenkontrolleTxt
      //
      this.saldenkontrolleTxt.Location = new System.Drawing.Point ( 200, 57 );
      this.saldenkontrolleTxt.Name = "saldenkontrolleTxt";
      this.saldenkontrolleTxt.Size = new System.Drawing.Size ( 212, 20 );
      this.saldenkontrolleTxt.TabIndex = 9;
      //
      // steuerschluesselTxt
      //
      this.steuerschluesselTxt.Location = new System.Drawing.Point ( 200, 164 );
      this.steuerschluesselTxt.Name = "steuerschluesselTxt";
      this.steuerschluesselTxt.ReadOnly = true;
      this.steuerschluesselTxt.Size = new System.Drawing.Size ( 176, 20 );
      this.steuerschluesselTxt.TabIndex = 21;
      this.steuerschluesselTxt.TabStop = false;
      //
      // saldenkontrolleLb
      //
      this.saldenkontrolleLb.AutoSize = true;
      this.saldenkontrolleLb.Location = new System.Drawing.Point ( 3, 60 );
      this.saldenkontrolleLb.Name = "saldenkontrolleLb";
      this.saldenkontrolleLb.Size = new System.Drawing.Size ( 80, 13 );
      this.saldenkontrolleLb.TabIndex = 8;
      this.saldenkontrolleLb.Text = "Saldenkontrolle";
      //
      // steuerschluesselLb
      //
      this.steuerschluesselLb.AutoSize = true;
      this.steuerschluesselLb.Location = new System.Drawing.Point ( 3, 167 );
      this.steuerschluesselLb.Name = "steuerschluesselLb";
      this.steuerschluesselLb.Size = new System.Drawing.Size ( 81, 13 );
      this.steuerschluesselLb.TabIndex = 20;
      this.steuerschluesselLb.Text = "Steuerschlüssel";
      //
      // bilanzGuvCb
      //
      this.bilanzGuvCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.bilanzGuvCb.FormattingEnabled = true;
      this.bilanzGuvCb.Location = new System.Drawing.Point ( 200, 83 );
      this.bilanzGuvCb.Name = "bilanzGuvCb";
      this.bilanzGuvCb.Size = new System.Drawing.Size ( 212, 21 );
      this.bilanzGuvCb.TabIndex = 12;
      this.bilanzGuvCb.SelectionChangeCommitted += new System.EventHandler ( this.cbs_SelectionChangeCommitted );
      //
      // steuerbereichLb
      //
      this.steuerbereichLb.AutoSize = true;
      this.steuerbereichLb.Location = new System.Drawing.Point ( 3, 140 );
      this.steuerbereichLb.Name = "steuerbereichLb";
      this.steuerbereichLb.Size = new System.Drawing.Size ( 73, 13 );
      this.steuerbereichLb.TabIndex = 17;
      this.steuerbereichLb.Text = "Steuerbereich";
      //
      // bilanzGuvLb
      //
      this.bilanzGuvLb.AutoSize = true;
      this.bilanzGuvLb.Location = new System.Drawing.Point ( 3, 86 );
      this.bilanzGuvLb.Name = "bilanzGuvLb";
      this.bilanzGuvLb.Size = new System.Drawing.Size ( 91, 13 );
      this.bilanzGuvLb.TabIndex = 11;
      this.bilanzGuvLb.Text = "Kontenzuordnung";
      //
      // steuerbereichCb
      //
      this.steuerbereichCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.steuerbereichCb.FormattingEnabled = true;
      this.steuerbereichCb.Location = new System.Drawing.Point ( 200, 137 );
      this.steuerbereichCb.Name = "steuerbereichCb";
      this.steuerbereichCb.Size = new System.Drawing.Size ( 212, 21 );
      this.steuerbereichCb.TabIndex = 18;
      this.steuerbereichCb.SelectionChangeCommitted += new System.EventHandler ( this.cbs_SelectionChangeCommitted );
      //
      // bilanzGuv43Cb
      //
      this.bilanzGuv43Cb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.bilanzGuv43Cb.FormattingEnabled = true;
      this.bilanzGuv43Cb.Location = new System.Drawing.Point ( 200, 110 );
      this.bilanzGuv43Cb.Name = "bilanzGuv43Cb";
      this.bilanzGuv43Cb.Size = new System.Drawing.Size ( 212, 21 );
      this.bilanzGuv43Cb.TabIndex = 15;
      this.bilanzGuv43Cb.SelectionChangeCommitted += new System.EventHandler ( this.cbs_SelectionChangeCommitted );
      //
      // privatkontoLb
      //
      this.privatkontoLb.AutoSize = true;
      this.privatkontoLb.Location = new System.Drawing.Point ( 3, 219 );
      this.privatkontoLb.Name = "privatkontoLb";
      this.privatkontoLb.Size = new System.Drawing.Size ( 61, 13 );
      this.privatkontoLb.TabIndex = 27;
      this.privatkontoLb.Text = "Privatkonto";
      //
      // bilanzGuv43Lb
      //
      this.bilanzGuv43Lb.AutoSize = true;
      this.bilanzGuv43Lb.Location = new System.Drawing.Point ( 3, 113 );
      this.bilanzGuv43Lb.Name = "bilanzGuv43Lb";
      this.bilanzGuv43Lb.Size = new System.Drawing.Size ( 111, 13 );
      this.bilanzGuv43Lb.TabIndex = 14;
      this.bilanzGuv43Lb.Text = "Kontenzuordnung 4/3";
      //
      // privatkontoChk
      //
      this.privatkontoChk.AutoSize = true;
      this.privatkontoChk.Location = new System.Drawing.Point ( 200, 219 );
      this.privatkontoChk.Name = "privatkontoChk";
      this.privatkontoChk.Size = new System.Drawing.Size ( 15, 14 );
      this.privatkontoChk.TabIndex = 28;
      this.privatkontoChk.UseVisualStyleBackColor = true;
      //
      // jahreswechselChk
      //
      this.jahreswechselChk.AutoSize = true;
      this.jahreswechselChk.Location = new System.Drawing.Point ( 200, 193 );
      this.jahreswechselChk.Name = "jahreswechselChk";
      this.jahreswechselChk.Size = new System.Drawing.Size ( 15, 14 );
      this.jahreswechselChk.TabIndex = 25;
      this.jahreswechselChk.UseVisualStyleBackColor = true;
      //
      // jahreswechselLb
      //
      this.jahreswechselLb.AutoSize = true;
      this.jahreswechselLb.Location = new System.Drawing.Point ( 3, 193 );
      this.jahreswechselLb.Name = "jahreswechselLb";
      this.jahreswechselLb.Size = new System.Drawing.Size ( 77, 13 );
      this.jahreswechselLb.TabIndex = 24;
      this.jahreswechselLb.Text = "Jahreswechsel";
      //
      // funkBankkontoPanel
      //
      this.funkBankkontoPanel.Controls.Add ( this.skaKtoDatInterimskontoKreditorControl );
      this.funkBankkontoPanel.Controls.Add ( this.interimskontoKreditorBn );
      this.funkBankkontoPanel.Controls.Add ( this.interimskontoKreditorTxt );
      this.funkBankkontoPanel.Controls.Add ( this.interimskontoKreditorLb );
      this.funkBankkontoPanel.Controls.Add ( this.skaKtoDatInterimskontoDebitorControl );
      this.funkBankkontoPanel.Controls.Add ( this.interimskontoDebitorBn );
      this.funkBankkontoPanel.Controls.Add ( this.interimskontoDebitorTxt );
      this.funkBankkontoPanel.Controls.Add ( this.interimskontoDebitorLb );
      this.funkBankkontoPanel.Controls.Add ( this.skaKtoDatInterimskontoControl );
      this.funkBankkontoPanel.Controls.Add ( this.interimskontoBn );
      this.funkBankkontoPanel.Controls.Add ( this.interimskontoTxt );
      this.funkBankkontoPanel.Controls.Add ( this.interimskontoLb );
      // This panel and funkAnlagevermoegenPanel are named for particular account functions. Their
      // Visible state can be switched from code without breaking the stack, because docked panels
      // close the gap when one is hidden.
      this.funkBankkontoPanel.Dock = System.Windows.Forms.DockStyle.Top;
      this.funkBankkontoPanel.Location = new System.Drawing.Point ( 3, 319 );
      this.funkBankkontoPanel.Name = "funkBankkontoPanel";
      this.funkBankkontoPanel.Size = new System.Drawing.Size ( 611, 79 );
      this.funkBankkontoPanel.TabIndex = 2;
      //
      // skaKtoDatInterimskontoKreditorControl
      //
      this.skaKtoDatInterimskontoKreditorControl.BackColor = System.Drawing.Color.Transparent;
      this.skaKtoDatInterimskontoKreditorControl.Location = new System.Drawing.Point ( 418, 55 );
      this.skaKtoDatInterimskontoKreditorControl.Name = "skaKtoDatInterimskontoKreditorControl";
      this.skaKtoDatInterimskontoKreditorControl.SachkontodatenProperty = Vallalia.DisconnectedSachkontodatenProperties.None;
      this.skaKtoDatInterimskontoKreditorControl.SachkontodatenPropertyEx = Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties.InterimKreditor;
      this.skaKtoDatInterimskontoKreditorControl.SachkontoProperty = Vallalia.DisconnectedSachkontoProperties.None;
      this.skaKtoDatInterimskontoKreditorControl.Size = new System.Drawing.Size ( 150, 20 );
      this.skaKtoDatInterimskontoKreditorControl.TabIndex = 32;
      this.skaKtoDatInterimskontoKreditorControl.Text = "sachkontoArchivControl2";
      //
      // interimskontoKreditorBn
      //
      this.interimskontoKreditorBn.Location = new System.Drawing.Point ( 382, 53 );
      this.interimskontoKreditorBn.Name = "interimskontoKreditorBn";
      this.interimskontoKreditorBn.Size = new System.Drawing.Size ( 30, 23 );
      this.interimskontoKreditorBn.TabIndex = 6;
      this.interimskontoKreditorBn.Text = "...";
      this.interimskontoKreditorBn.UseVisualStyleBackColor = true;
      this.interimskontoKreditorBn.Click += new System.EventHandler ( this.interimskontoKreditorBn_Click );
      //
      // interimskontoKreditorTxt
      //
      this.interimskontoKreditorTxt.Location = new System.Drawing.Point ( 200, 55 );
      this.interimskontoKreditorTxt.Name = "interimskontoKreditorTxt";
      this.interimskontoKreditorTxt.ReadOnly = true;
      this.interimskontoKreditorTxt.Size = new System.Drawing.Size ( 176, 20 );
      this.interimskontoKreditorTxt.TabIndex = 5;
      this.interimskontoKreditorTxt.TabStop = false;
      //
      // interimskontoKreditorLb
      //
      this.interimskontoKreditorLb.AutoSize = true;
      this.interimskontoKreditorLb.Location = new System.Drawing.Point ( 3, 58 );
      this.interimskontoKreditorLb.Name = "interimskontoKreditorLb";
      this.interimskontoKreditorLb.Size = new System.Drawing.Size ( 109, 13 );
      this.interimskontoKreditorLb.TabIndex = 29;
      this.interimskontoKreditorLb.Text = "Interimskonto Kreditor";
      //
      // skaKtoDatInterimskontoDebitorControl
      //
      this.skaKtoDatInterimskontoDebitorControl.BackColor = System.Drawing.Color.Transparent;
      this.skaKtoDatInterimskontoDebitorControl.Location = new System.Drawing.Point ( 418, 29 );
      this.skaKtoDatInterimskontoDebitorControl.Name = "skaKtoDatInterimskontoDebitorControl";
      this.skaKtoDatInterimskontoDebitorControl.SachkontodatenProperty = Vallalia.DisconnectedSachkontodatenProperties.None;
      this.skaKtoDatInterimskontoDebitorControl.SachkontodatenPropertyEx = Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties.InterimDebitor;
      this.skaKtoDatInterimskontoDebitorControl.SachkontoProperty = Vallalia.DisconnectedSachkontoProperties.None;
      this.skaKtoDatInterimskontoDebitorControl.Size = new System.Drawing.Size ( 150, 20 );
      this.skaKtoDatInterimskontoDebitorControl.TabIndex = 28;
      this.skaKtoDatInterimskontoDebitorControl.Text = "sachkontoArchivControl2";
      //
      // interimskontoDebitorBn
      //
      this.interimskontoDebitorBn.Location = new System.Drawing.Point ( 382, 27 );
      this.interimskontoDebitorBn.Name = "interimskontoDebitorBn";
      this.interimskontoDebitorBn.Size = new System.Drawing.Size ( 30, 23 );
      this.interimskontoDebitorBn.TabIndex = 4;
      this.interimskontoDebitorBn.Text = "...";
      this.interimskontoDebitorBn.UseVisualStyleBackColor = true;
      this.interimskontoDebitorBn.Click += new System.EventHandler ( this.interimskontoDebitorBn_Click );
      //
      // interimskontoDebitorTxt
      //
      this.interimskontoDebitorTxt.Location = new System.Drawing.Point ( 200, 29 );
      this.interimskontoDebitorTxt.Name = "interimskontoDebitorTxt";
      this.interimskontoDebitorTxt.ReadOnly = true;
      this.interimskontoDebitorTxt.Size = new System.Drawing.Size ( 176, 20 );
      this.interimskontoDebitorTxt.TabIndex = 3;
      this.interimskontoDebitorTxt.TabStop = false;
      //
      // interimskontoDebitorLb
      //
      this.interimskontoDebitorLb.AutoSize = true;
      this.interimskontoDebitorLb.Location = new System.Drawing.Point ( 3, 32 );
      this.interimskontoDebitorLb.Name = "interimskontoDebitorLb";
      this.interimskontoDebitorLb.Size = new System.Drawing.Size ( 107, 13 );
      this.interimskontoDebitorLb.TabIndex = 25;
      this.interimskontoDebitorLb.Text = "Interimskonto Debitor";
      //
      // skaKtoDatInterimskontoControl
      //
      this.skaKtoDatInterimskontoControl.BackColor = System.Drawing.Color.Transparent;
      this.skaKtoDatInterimskontoControl.Location = new System.Drawing.Point ( 418, 3 );
      this.skaKtoDatInterimskontoControl.Name = "skaKtoDatInterimskontoControl";
      this.skaKtoDatInterimskontoControl.SachkontodatenProperty = Vallalia.DisconnectedSachkontodatenProperties.Interimskonto;
      this.skaKtoDatInterimskontoControl.SachkontodatenPropertyEx = Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties.None;
      this.skaKtoDatInterimskontoControl.SachkontoProperty = Vallalia.DisconnectedSachkontoProperties.None;
      this.skaKtoDatInterimskontoControl.Size = new System.Drawing.Size ( 150, 20 );
      this.skaKtoDatInterimskontoControl.TabIndex = 24;
      this.skaKtoDatInterimskontoControl.Text = "sachkontoArchivControl2";
      //
      // interimskontoBn
      //
      this.interimskontoBn.Location = new System.Drawing.Point ( 382, 1 );
      this.interimskontoBn.Name = "interimskontoBn";
      this.interimskontoBn.Size = new System.Drawing.Size ( 30, 23 );
      this.interimskontoBn.TabIndex = 2;
      this.interimskontoBn.Text = "...";
      this.interimskontoBn.UseVisualStyleBackColor = true;
      this.interimskontoBn.Click += new System.EventHandler ( this.interimskontoBn_Click );
      //
      // interimskontoTxt
      //
      this.interimskontoTxt.Location = new System.Drawing.Point ( 200, 3 );
      this.interimskontoTxt.Name = "interimskontoTxt";
      this.interimskontoTxt.ReadOnly = true;
      this.interimskontoTxt.Size = new System.Drawing.Size ( 176, 20 );
      this.interimskontoTxt.TabIndex = 1;
      this.interimskontoTxt.TabStop = false;
      //
      // interimskontoLb
      //
      this.interimskontoLb.AutoSize = true;
      this.interimskontoLb.Location = new System.Drawing.Point ( 3, 6 );
      this.interimskontoLb.Name = "interimskontoLb";
      this.interimskontoLb.Size = new System.Drawing.Size ( 70, 13 );
      this.interimskontoLb.TabIndex = 0;
      this.interimskontoLb.Text = "Interimskonto";
      //
      // funkAnlagevermoegenPanel
      //
      this.funkAnlagevermoegenPanel.Controls.Add ( this.skaKtoDatKontoFoerdermittelControl );
      this.funkAnlagevermoegenPanel.Controls.Add ( this.skaKtoDatKontoSonderAfaControl );
      this.funkAnlagevermoegenPanel.Controls.Add ( this.skaKtoDatKontoLfdAfaControl );
      this.funkAnlagevermoegenPanel.Controls.Add ( this.kontoFoerdermittelBn );
      this.funkAnlagevermoegenPanel.Controls.Add ( this.kontoFoerdermittelTxt );
      this.funkAnlagevermoegenPanel.Controls.Add ( this.kontoFoerdermittelLb );
      this.funkAnlagevermoegenPanel.Controls.Add ( this.kontoSonderAfaBn );
      this.funkAnlagevermoegenPanel.Controls.Add ( this.kontoSonderAfaTxt );
      this.funkAnlagevermoegenPanel.Controls.Add ( this.kontoSonderAfaLb );
      this.funkAnlagevermoegenPanel.Controls.Add ( this.kontoLfdAfABn );
      this.funkAnlagevermoegenPanel.Controls.Add ( this.kontoLfdAfATxt );
      this.funkAnlagevermoegenPanel.Controls.Add ( this.kontoLfdAfALb );
      this.funkAnlagevermoegenPanel.Dock = System.Windows.Forms.DockStyle.Top;
      this.funkAnlagevermoegenPanel.Location = new System.Drawing.Point ( 3, 241 );
      this.funkAnlagevermoegenPanel.Name = "funkAnlagevermoegenPanel";
      this.funkAnlagevermoegenPanel.Size = new System.Drawing.Size ( 611, 78 );
      this.funkAnlagevermoegenPanel.TabIndex = 1;
      //
      // skaKtoDatKontoFoerdermittelControl
      //
      this.skaKtoDatKontoFoerdermittelControl.BackColor = System.Drawing.Color.Transparent;
      this.skaKtoDatKontoFoerdermittelControl.Location = new System.Drawing.Point ( 418, 55 );
      this.skaKtoDatKontoFoerdermittelControl.Name = "skaKtoDatKontoFoerdermittelControl";
      this.skaKtoDatKontoFoerdermittelControl.SachkontodatenProperty = Vallalia.DisconnectedSachkontodatenProperties.KontoFoerdermittel;
      this.skaKtoDatKontoFoerdermittelControl.SachkontodatenPropertyEx = Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties.None;
      this.skaKtoDatKontoFoerdermittelControl.SachkontoProperty = Vallalia.DisconnectedSachkontoProperties.None;
      this.skaKtoDatKontoFoerdermittelControl.Size = new System.Drawing.Size ( 150, 20 );
      this.skaKtoDatKontoFoerdermittelControl.TabIndex = 26;
      this.skaKtoDatKontoFoerdermittelControl.Text = "sachkontoArchivControl2";
      //
      // skaKtoDatKontoSonderAfaControl
      //
      this.skaKtoDatKontoSonderAfaControl.BackColor = System.Drawing.Color.Transparent;
      this.skaKtoDatKontoSonderAfaControl.Location = new System.Drawing.Point ( 418, 29 );
      this.skaKtoDatKontoSonderAfaControl.Name = "skaKtoDatKontoSonderAfaControl";
      this.skaKtoDatKontoSonderAfaControl.SachkontodatenProperty = Vallalia.DisconnectedSachkontodatenProperties.KontoSonderAfA;
      this.skaKtoDatKontoSonderAfaControl.SachkontodatenPropertyEx = Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties.None;
      this.skaKtoDatKontoSonderAfaControl.SachkontoProperty = Vallalia.DisconnectedSachkontoProperties.None;
      this.skaKtoDatKontoSonderAfaControl.Size = new System.Drawing.Size ( 150, 20 );
      this.skaKtoDatKontoSonderAfaControl.TabIndex = 25;
      this.skaKtoDatKontoSonderAfaControl.Text = "sachkontoArchivControl2";
      //
      // skaKtoDatKontoLfdAfaControl
      //
      this.skaKtoDatKontoLfdAfaControl.BackColor = System.Drawing.Color.Transparent;
      this.skaKtoDatKontoLfdAfaControl.Location = new System.Drawing.Point ( 418, 3 );
      this.skaKtoDatKontoLfdAfaControl.Name = "skaKtoDatKontoLfdAfaControl";
      this.skaKtoDatKontoLfdAfaControl.SachkontodatenProperty = Vallalia.DisconnectedSachkontodatenProperties.KontoLfdAfA;
      this.skaKtoDatKontoLfdAfaControl.SachkontodatenPropertyEx = Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties.None;
      this.skaKtoDatKontoLfdAfaControl.SachkontoProperty = Vallalia.DisconnectedSachkontoProperties.None;
      this.skaKtoDatKontoLfdAfaControl.Size = new System.Drawing.Size ( 150, 20 );
      this.skaKtoDatKontoLfdAfaControl.TabIndex = 24;
      this.skaKtoDatKontoLfdAfaControl.Text = "sachkontoArchivControl2";
      //
      // kontoFoerdermittelBn
      //
      this.kontoFoerdermittelBn.Location = new System.Drawing.Point ( 382, 53 );
      this.kontoFoerdermittelBn.Name = "kontoFoerdermittelBn";
      this.kontoFoerdermittelBn.Size = new System.Drawing.Size ( 30, 23 );
      this.kontoFoerdermittelBn.TabIndex = 8;
      this.kontoFoerdermittelBn.Text = "...";
      this.kontoFoerdermittelBn.UseVisualStyleBackColor = true;
      this.kontoFoerdermittelBn.Click += new System.EventHandler ( this.kontoFoerdermittelBn_Click );
      //
      // kontoFoerdermittelTxt
      //
      this.kontoFoerdermittelTxt.Location = new System.Drawing.Point ( 200, 55 );
      this.kontoFoerdermittelTxt.Name = "kontoFoerdermittelTxt";
      this.kontoFoerdermittelTxt.ReadOnly = true;
      this.kontoFoerdermittelTxt.Size = new System.Drawing.Size ( 176, 20 );
      this.kontoFoerdermittelTxt.TabIndex = 7;
      this.kontoFoerdermittelTxt.TabStop = false;
      //
      // kontoFoerdermittelLb
      //
      this.kontoFoerdermittelLb.AutoSize = true;
      this.kontoFoerdermittelLb.Location = new System.Drawing.Point ( 3, 58 );
      this.kontoFoerdermittelLb.Name = "kontoFoerdermittelLb";
      this.kontoFoerdermittelLb.Size = new System.Drawing.Size ( 92, 13 );
      this.kontoFoerdermittelLb.TabIndex = 6;
      this.kontoFoerdermittelLb.Text = "Konto Fördermittel";
      //
      // kontoSonderAfaBn
      //
      this.kontoSonderAfaBn.Location = new System.Drawing.Point ( 382, 27 );
      this.kontoSonderAfaBn.Name = "kontoSonderAfaBn";
      this.kontoSonderAfaBn.Size = new System.Drawing.Size ( 30, 23 );
      this.kontoSonderAfaBn.TabIndex = 5;
      this.kontoSonderAfaBn.Text = "...";
      this.kontoSonderAfaBn.UseVisualStyleBackColor = true;
      this.kontoSonderAfaBn.Click += new System.EventHandler ( this.kontoSonderAfaBn_Click );
      //
      // kontoSonderAfaTxt
      //
      this.kontoSonderAfaTxt.Location = new System.Drawing.Point ( 200, 29 );
      this.kontoSonderAfaTxt.Name = "kontoSonderAfaTxt";
      this.kontoSonderAfaTxt.ReadOnly = true;
      this.kontoSonderAfaTxt.Size = new System.Drawing.Size ( 176, 20 );
      this.kontoSonderAfaTxt.TabIndex = 4;
      this.kontoSonderAfaTxt.TabStop = false;
      //
      // kontoSonderAfaLb
      //
      this.kontoSonderAfaLb.AutoSize = true;
      this.kontoSonderAfaLb.Location = new System.Drawing.Point ( 3, 32 );
      this.kontoSonderAfaLb.Name = "kontoSonderAfaLb";
      this.kontoSonderAfaLb.Size = new System.Drawing.Size ( 92, 13 );
      this.kontoSonderAfaLb.TabIndex = 3;
      this.kontoSonderAfaLb.Text = "Konto Sonder AfA";
      //
      // kontoLfdAfABn
      //
      this.kontoLfdAfABn.Location = new System.Drawing.Point ( 382, 1 );
      this.kontoLfdAfABn.Name = "kontoLfdAfABn";
      this.kontoLfdAfABn.Size = new System.Drawing.Size ( 30, 23 );
      this.kontoLfdAfABn.TabIndex = 2;
      this.kontoLfdAfABn.Text = "...";
      this.kontoLfdAfABn.UseVisualStyleBackColor = true;
      this.kontoLfdAfABn.Click += new System.EventHandler ( this.kontoLfdAfABn_Click );
      //
      // kontoLfdAfATxt
      //
      this.kontoLfdAfATxt.Location = new System.Drawing.Point ( 200, 3 );
      this.kontoLfdAfATxt.Name = "kontoLfdAfATxt";
      this.kontoLfdAfATxt.ReadOnly = true;
      this.kontoLfdAfATxt.Size = new System.Drawing.Size ( 176, 20 );
      this.kontoLfdAfATxt.TabIndex = 1;
      this.kontoLfdAfATxt.TabStop = false;
      //
      // kontoLfdAfALb
      //
      this.kontoLfdAfALb.AutoSize = true;
      this.kontoLfdAfALb.Location = new System.Drawing.Point ( 3, 6 );
      this.kontoLfdAfALb.Name = "kontoLfdAfALb";
      this.kontoLfdAfALb.Size = new System.Drawing.Size ( 99, 13 );
      this.kontoLfdAfALb.TabIndex = 0;
      this.kontoLfdAfALb.Text = "Konto laufende AfA";
      //
      // panel1
      //
      this.panel1.Controls.Add ( this.skaKtoDatbezeichnungFremdAbschlussControl );
      this.panel1.Controls.Add ( this.bezeichnungFremdAbschlussTxt );
      this.panel1.Controls.Add ( this.bezeichnungFremdAbschlussLabel );
      this.panel1.Controls.Add ( this.skaKtoDatKontoAutoUmbControl );
      this.panel1.Controls.Add ( this.skaKtoDatZinsKontoControl );
      this.panel1.Controls.Add ( this.skaKtoDatEbKontoControl );
      this.panel1.Controls.Add ( this.skaKtoDatKonsoKontoControl );
      this.panel1.Controls.Add ( this.skaKtoDatHauptKontoControl );
      this.panel1.Controls.Add ( this.skaKtoDatBezeichnungFremdControl );
      this.panel1.Controls.Add ( this.skaKtoDatBezeichnungJABControl );
      this.panel1.Controls.Add ( this.skaKtoDatBezeichnungFibuControl );
      this.panel1.Controls.Add ( this.bezeichnungFibuTxt );
      this.panel1.Controls.Add ( this.kontoAutoUmbBn );
      this.panel1.Controls.Add ( this.bezeichnungFibuLb );
      this.panel1.Controls.Add ( this.kontoAutoUmbTxt );
      this.panel1.Controls.Add ( this.bezeichnungJABTxt );
      this.panel1.Controls.Add ( this.kontoAutoUmbLb );
      this.panel1.Controls.Add ( this.bezeichnungJABLb );
      this.panel1.Controls.Add ( this.bezeichnungFremdTxt );
      this.panel1.Controls.Add ( this.bezeichnungFremdLb );
      this.panel1.Controls.Add ( this.zinsKontoBn );
      this.panel1.Controls.Add ( this.hauptKontoLb );
      this.panel1.Controls.Add ( this.zinsKontoTxt );
      this.panel1.Controls.Add ( this.hauptKontoTxt );
      this.panel1.Controls.Add ( this.zinsKontoLb );
      this.panel1.Controls.Add ( this.hauptKontoBn );
      this.panel1.Controls.Add ( this.konsoKontoLb );
      this.panel1.Controls.Add ( this.konsoKontoTxt );
      this.panel1.Controls.Add ( this.konsoKontoBn );
      this.panel1.Controls.Add ( this.ebKontoLb );
      this.panel1.Controls.Add ( this.ebKontoTxt );
      this.panel1.Controls.Add ( this.ebKontoBn );
      this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
      this.panel1.Location = new System.Drawing.Point ( 3, 3 );
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size ( 611, 238 );
      this.panel1.TabIndex = 0;
      //
      // skaKtoDatbezeichnungFremdAbschlussControl
      //
      this.skaKtoDatbezeichnungFremdAbschlussControl.BackColor = System.Drawing.Color.Transparent;
      this.skaKtoDatbezeichnungFremdAbschlussControl.Location = new System.Drawing.Point ( 418, 81 );
      this.skaKtoDatbezeichnungFremdAbschlussControl.Name = "skaKtoDatbezeichnungFremdAbschlussControl";
      this.skaKtoDatbezeichnungFremdAbschlussControl.SachkontodatenProperty = Vallalia.DisconnectedSachkontodatenProperties.BezeichnungFremdJAB;
      this.skaKtoDatbezeichnungFremdAbschlussControl.SachkontodatenPropertyEx = Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties.None;
      this.skaKtoDatbezeichnungFremdAbschlussControl.SachkontoProperty = Vallalia.DisconnectedSachkontoProperties.None;
      this.skaKtoDatbezeichnungFremdAbschlussControl.Size = new System.Drawing.Size ( 150, 20 );
      this.skaKtoDatbezeichnungFremdAbschlussControl.TabIndex = 11;
      this.skaKtoDatbezeichnungFremdAbschlussControl.Text = "sachkontoArchivControl2";
      //
      // bezeichnungFremdAbschlussTxt
      //
      this.bezeichnungFremdAbschlussTxt.Location = new System.Drawing.Point ( 200, 81 );
      // MaxLength 255 limits typing in the name fields, as above. Longer values set from code are
      // not cut.
      this.bezeichnungFremdAbschlussTxt.MaxLength = 255;
      this.bezeichnungFremdAbschlussTxt.Name = "bezeichnungFremdAbschlussTxt";
      this.bezeichnungFremdAbschlussTxt.Size = new System.Drawing.Size ( 212, 20 );
      this.bezeichnungFremdAbschlussTxt.TabIndex = 10;
      //
      // bezeichnungFremdAbschlussLabel
      //
      this.bezeichnungFremdAbschlussLabel.AutoSize = true;
      this.bezeichnungFremdAbschlussLabel.Location = new System.Drawing.Point ( 3, 84 );
      this.bezeichnungFremdAbschlussLabel.Name = "bezeichnungFremdAbschlussLabel";
      this.bezeichnungFremdAbschlussLabel.Size = new System.Drawing.Size ( 152, 13 );
      this.bezeichnungFremdAbschlussLabel.TabIndex = 9;
      this.bezeichnungFremdAbschlussLabel.Text = "Bezeichnung Fremd Abschluss";
      //
      // skaKtoDatKontoAutoUmbControl
      //
      this.skaKtoDatKontoAutoUmbControl.BackColor = System.Drawing.Color.Transparent;
      this.skaKtoDatKontoAutoUmbControl.Location = new System.Drawing.Point ( 418, 211 );
      this.skaKtoDatKontoAutoUmbControl.Name = "skaKtoDatKontoAutoUmbControl";
      this.skaKtoDatKontoAutoUmbControl.SachkontodatenProperty = Vallalia.DisconnectedSachkontodatenProperties.KontoAutoUmb;
      this.skaKtoDatKontoAutoUmbControl.SachkontodatenPropertyEx = Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties.None;
      this.skaKtoDatKontoAutoUmbControl.SachkontoProperty = Vallalia.DisconnectedSachkontoProperties.None;
      this.skaKtoDatKontoAutoUmbControl.Size = new System.Drawing.Size ( 150, 20 );
      this.skaKtoDatKontoAutoUmbControl.TabIndex = 31;
      this.skaKtoDatKontoAutoUmbControl.Text = "sachkontoArchivControl2";
      //
      // skaKtoDatZinsKontoControl
      //
      this.skaKtoDatZinsKontoControl.BackColor = System.Drawing.Color.Transparent;
      this.skaKtoDatZinsKontoControl.Location = new System.Drawing.Point ( 418, 185 );
      this.skaKtoDatZinsKontoControl.Name = "skaKtoDatZinsKontoControl";
      this.skaKtoDatZinsKontoControl.SachkontodatenProperty = Vallalia.DisconnectedSachkontodatenProperties.ZinsKonto;
      this.skaKtoDatZinsKontoControl.SachkontodatenPropertyEx = Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties.None;
      this.skaKtoDatZinsKontoControl.SachkontoProperty = Vallalia.DisconnectedSachkontoProperties.None;
      this.skaKtoDatZinsKontoControl.Size = new System.Drawing.Size ( 150, 20 );
      this.skaKtoDatZinsKontoControl.TabIndex = 27;
      this.skaKtoDatZinsKontoControl.Text = "sachkontoArchivControl2";
      //
      // skaKtoDatEbKontoControl
      //
      this.skaKtoDatEbKontoControl.BackColor = System.Drawing.Color.Transparent;
      this.skaKtoDatEbKontoControl.Location = new System.Drawing.Point ( 418, 159 );
      this.skaKtoDatEbKontoControl.Name = "skaKtoDatEbKontoControl";
      this.skaKtoDatEbKontoControl.SachkontodatenProperty = Vallalia.DisconnectedSachkontodatenProperties.EbKonto;
      this.skaKtoDatEbKontoControl.SachkontodatenPropertyEx = Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties.None;
      this.skaKtoDatEbKontoControl.SachkontoProperty = Vallalia.DisconnectedSachkontoProperties.None;
      this.skaKtoDatEbKontoControl.Size = new System.Drawing.Size ( 150, 20 );
      this.skaKtoDatEbKontoControl.TabIndex = 23;
      this.skaKtoDatEbKontoControl.Text = "sachkontoArchivControl2";
      //
      // skaKtoDatKonsoKontoControl
      //
      this.skaKtoDatKonsoKontoControl.BackColor = System.Drawing.Color.Transparent;
      this.skaKtoDatKonsoKontoControl.Location = new System.Drawing.Point ( 418, 133 );
      this.skaKtoDatKonsoKontoControl.Name = "skaKtoDatKonsoKontoControl";
      this.skaKtoDatKonsoKontoControl.SachkontodatenProperty = Vallalia.DisconnectedSachkontodatenProperties.KonsoKonto;
      this.skaKtoDatKonsoKontoControl.SachkontodatenPropertyEx = Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties.None;
      this.skaKtoDatKonsoKontoControl.SachkontoProperty = Vallalia.DisconnectedSachkontoProperties.None;
      this.skaKtoDatKonsoKontoControl.Size = new System.Drawing.Size ( 150, 20 );
      this.skaKtoDatKonsoKontoControl.TabIndex = 19;
      this.skaKtoDatKonsoKontoControl.Text = "sachkontoArchivControl2";
      //
      // skaKtoDatHauptKontoControl
      //
      this.skaKtoDatHauptKontoControl.BackColor = System.Drawing.Color.Transparent;
      this.skaKtoDatHauptKontoControl.Location = new System.Drawing.Point ( 418, 107 );
      this.skaKtoDatHauptKontoControl.Name = "skaKtoDatHauptKontoControl";
      this.skaKtoDatHauptKontoControl.SachkontodatenProperty = Vallalia.DisconnectedSachkontodatenProperties.HauptKonto;
      this.skaKtoDatHauptKontoControl.SachkontodatenPropertyEx = Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties.None;
      this.skaKtoDatHauptKontoControl.SachkontoProperty = Vallalia.DisconnectedSachkontoProperties.None;
      this.skaKtoDatHauptKontoControl.Size = new System.Drawing.Size ( 150, 20 );
      this.skaKtoDatHauptKontoControl.TabIndex = 15;
      this.skaKtoDatHauptKontoControl.Text = "sachkontoArchivControl2";
      //
      // skaKtoDatBezeichnungFremdControl
      //
      this.skaKtoDatBezeichnungFremdControl.BackColor = System.Drawing.Color.Transparent;
      this.skaKtoDatBezeichnungFremdControl.Location = new System.Drawing.Point ( 418, 55 );
      this.skaKtoDatBezeichnungFremdControl.Name = "skaKtoDatBezeichnungFremdControl";
      this.skaKtoDatBezeichnungFremdControl.SachkontodatenProperty = Vallalia.DisconnectedSachkontodatenProperties.BezeichnungFremd;
      this.skaKtoDatBezeichnungFremdControl.SachkontodatenPropertyEx = Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties.None;
      this.skaKtoDatBezeichnungFremdControl.SachkontoProperty = Vallalia.DisconnectedSachkontoProperties.None;
      this.skaKtoDatBezeichnungFremdControl.Size = new System.Drawing.Size ( 150, 20 );
      this.skaKtoDatBezeichnungFremdControl.TabIndex = 8;
      this.skaKtoDatBezeichnungFremdControl.Text = "sachkontoArchivControl2";
      //
      // skaKtoDatBezeichnungJABControl
      //
      this.skaKtoDatBezeichnungJABControl.BackColor = System.Drawing.Color.Transparent;
      this.skaKtoDatBezeichnungJABControl.Location = new System.Drawing.Point ( 418, 29 );
      this.skaKtoDatBezeichnungJABControl.Name = "skaKtoDatBezeichnungJABControl";
      this.skaKtoDatBezeichnungJABControl.SachkontodatenProperty = Vallalia.DisconnectedSachkontodatenProperties.BezeichnungJAB;
      this.skaKtoDatBezeichnungJABControl.SachkontodatenPropertyEx = Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties.None;
      this.skaKtoDatBezeichnungJABControl.SachkontoProperty = Vallalia.DisconnectedSachkontoProperties.None;
      this.skaKtoDatBezeichnungJABControl.Size = new System.Drawing.Size ( 150, 20 );
      this.skaKtoDatBezeichnungJABControl.TabIndex = 5;
      this.skaKtoDatBezeichnungJABControl.Text = "sachkontoArchivControl1";
      //
      // skaKtoDatBezeichnungFibuControl
      //
      this.skaKtoDatBezeichnungFibuControl.BackColor = System.Drawing.Color.Transparent;
      this.skaKtoDatBezeichnungFibuControl.Location = new System.Drawing.Point ( 418, 3 );
      this.skaKtoDatBezeichnungFibuControl.Name = "skaKtoDatBezeichnungFibuControl";
      this.skaKtoDatBezeichnungFibuControl.SachkontodatenProperty = Vallalia.DisconnectedSachkontodatenProperties.BezeichnungFibu;
      this.skaKtoDatBezeichnungFibuControl.SachkontodatenPropertyEx = Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties.None;
      this.skaKtoDatBezeichnungFibuControl.SachkontoProperty = Vallalia.DisconnectedSachkontoProperties.None;
      this.skaKtoDatBezeichnungFibuControl.Size = new System.Drawing.Size ( 150, 20 );
      this.skaKtoDatBezeichnungFibuControl.TabIndex = 2;
      this.skaKtoDatBezeichnungFibuControl.Text = "sachkontoArchivControl1";
      //
      // bezeichnungFibuTxt
      //
      this.bezeichnungFibuTxt.Location = new System.Drawing.Point ( 200, 3 );
      this.bezeichnungFibuTxt.MaxLength = 255;
      this.bezeichnungFibuTxt.Name = "bezeichnungFibuTxt";
      this.bezeichnungFibuTxt.Size = new System.Drawing.Size ( 212, 20 );
      this.bezeichnungFibuTxt.TabIndex = 1;
      //
      // kontoAutoUmbBn
      //
      this.kontoAutoUmbBn.Location = new System.Drawing.Point ( 382, 209 );
      this.kontoAutoUmbBn.Name = "kontoAutoUmbBn";
      this.kontoAutoUmbBn.Size = new System.Drawing.Size ( 30, 23 );
      this.kontoAutoUmbBn.TabIndex = 30;
      this.kontoAutoUmbBn.Text = "...";
      this.kontoAutoUmbBn.UseVisualStyleBackColor = true;
      this.kontoAutoUmbBn.Click += new System.EventHandler ( this.kontoAutoUmbBn_Click );
      //
      // bezeichnungFibuLb
      //
      this.bezeichnungFibuLb.AutoSize = true;
      this.bezeichnungFibuLb.Location = new System.Drawing.Point ( 3, 6 );
      this.bezeichnungFibuLb.Name = "bezeichnungFibuLb";
      this.bezeichnungFibuLb.Size = new System.Drawing.Size ( 92, 13 );
      this.bezeichnungFibuLb.TabIndex = 0;
      this.bezeichnungFibuLb.Text = "Bezeichnung Fibu";
      //
      // kontoAutoUmbTxt
      //
      this.kontoAutoUmbTxt.Location = new System.Drawing.Point ( 200, 211 );
      this.kontoAutoUmbTxt.Name = "kontoAutoUmbTxt";
      this.kontoAutoUmbTxt.ReadOnly = true;
      this.kontoAutoUmbTxt.Size = new System.Drawing.Size ( 176, 20 );
      this.kontoAutoUmbTxt.TabIndex = 29;
      this.kontoAutoUmbTxt.TabStop = false;
      //
      // bezeichnungJABTxt
      //
      this.bezeichnungJABTxt.Location = new System.Drawing.Point ( 200, 29 );
      this.bezeichnungJABTxt.MaxLength = 255;
      this.bezeichnungJABTxt.Name = "bezeichnungJABTxt";
      this.bezeichnungJABTxt.Size = new System.Drawing.Size ( 212, 20 );
      this.bezeichnungJABTxt.TabIndex = 4;
      //
      // kontoAutoUmbLb
      //
      this.kontoAutoUmbLb.AutoSize = true;
      this.kontoAutoUmbLb.Location = new System.Drawing.Point ( 3, 214 );
      this.kontoAutoUmbLb.Name = "kontoAutoUmbLb";
      this.kontoAutoUmbLb.Size = new System.Drawing.Size ( 174, 13 );
      this.kontoAutoUmbLb.TabIndex = 28;
      this.kontoAutoUmbLb.Text = "Konto automatische Umbuchungen";
      //
      // bezeichnungJABLb
      //
      this.bezeichnungJABLb.AutoSize = true;
      this.bezeichnungJABLb.Location = new System.Drawing.Point ( 3, 32 );
      this.bezeichnungJABLb.Name = "bezeichnungJABLb";
      this.bezeichnungJABLb.Size = new System.Drawing.Size ( 120, 13 );
      this.bezeichnungJABLb.TabIndex = 3;
      this.bezeichnungJABLb.Text = "Bezeichnung Abschluss";
      //
      // bezeichnungFremdTxt
      //
      this.bezeichnungFremdTxt.Location = new System.Drawing.Point ( 200, 55 );
      this.bezeichnungFremdTxt.MaxLength = 255;
      this.bezeichnungFremdTxt.Name = "bezeichnungFremdTxt";
      this.bezeichnungFremdTxt.Size = new System.Drawing.Size ( 212, 20 );
      this.bezeichnungFremdTxt.TabIndex = 7;
      //
      // bezeichnungFremdLb
      //
      this.bezeichnungFremdLb.AutoSize = true;
      this.bezeichnungFremdLb.Location = new System.Drawing.Point ( 3, 58 );
      this.bezeichnungFremdLb.Name = "bezeichnungFremdLb";
      this.bezeichnungFremdLb.Size = new System.Drawing.Size ( 124, 13 );
      this.bezeichnungFremdLb.TabIndex = 6;
      this.bezeichnungFremdLb.Text = "Bezeichnung Fremd Fibu";
      //
      // zinsKontoBn
      //
      this.zinsKontoBn.Location = new System.Drawing.Point ( 382, 183 );
      this.zinsKontoBn.Name = "zinsKontoBn";
      this.zinsKontoBn.Size = new System.Drawing.Size ( 30, 23 );
      this.zinsKontoBn.TabIndex = 26;
      this.zinsKontoBn.Text = "...";
      this.zinsKontoBn.UseVisualStyleBackColor = true;
      this.zinsKontoBn.Click += new System.EventHandler ( this.zinsKontoBn_Click );
      //
      // hauptKontoLb
      //
      this.hauptKontoLb.AutoSize = true;
      this.hauptKontoLb.Location = new System.Drawing.Point ( 3, 110 );
      this.hauptKontoLb.Name = "hauptKontoLb";
      this.hauptKontoLb.Size = new System.Drawing.Size ( 63, 13 );
      this.hauptKontoLb.TabIndex = 12;
      this.hauptKontoLb.Text = "Hauptkonto";
      //
      // zinsKontoTxt
      //
      this.zinsKontoTxt.Location = new System.Drawing.Point ( 200, 185 );
      this.zinsKontoTxt.Name = "zinsKontoTxt";
      this.zinsKontoTxt.ReadOnly = true;
      this.zinsKontoTxt.Size = new System.Drawing.Size ( 176, 20 );
      this.zinsKontoTxt.TabIndex = 25;
      this.zinsKontoTxt.TabStop = false;
      //
      // hauptKontoTxt
      //
      this.hauptKontoTxt.Location = new System.Drawing.Point ( 200, 107 );
      this.hauptKontoTxt.Name = "hauptKontoTxt";
      this.hauptKontoTxt.ReadOnly = true;
      this.hauptKontoTxt.Size = new System.Drawing.Size ( 176, 20 );
      this.hauptKontoTxt.TabIndex = 13;
      this.hauptKontoTxt.TabStop = false;
      //
      // zinsKontoLb
      //
      this.zinsKontoLb.AutoSize = true;
      this.zinsKontoLb.Location = new System.Drawing.Point ( 3, 188 );
      this.zinsKontoLb.Name = "zinsKontoLb";
      this.zinsKontoLb.Size = new System.Drawing.Size ( 58, 13 );
      this.zinsKontoLb.TabIndex = 24;
      this.zinsKontoLb.Text = "Zins-Konto";
      //
      // hauptKontoBn
      //
      this.hauptKontoBn.Location = new System.Drawing.Point ( 382, 105 );
      this.hauptKontoBn.Name = "hauptKontoBn";
      this.hauptKontoBn.Size = new System.Drawing.Size ( 30, 23 );
      this.hauptKontoBn.TabIndex = 14;
      this.hauptKontoBn.Text = "...";
      this.hauptKontoBn.UseVisualStyleBackColor = true;
      this.hauptKontoBn.Click += new System.EventHandler ( this.hauptKontoBn_Click );
      //
      // konsoKontoLb
      //
      this.konsoKontoLb.AutoSize = true;
      this.konsoKontoLb.Location = new System.Drawing.Point ( 3, 136 );
      this.konsoKontoLb.Name = "konsoKontoLb";
      this.konsoKontoLb.Size = new System.Drawing.Size ( 108, 13 );
      this.konsoKontoLb.TabIndex = 16;
      this.konsoKontoLb.Text = "Konsolidierungskonto";
      //
      // konsoKontoTxt
      //
      this.konsoKontoTxt.Location = new System.Drawing.Point ( 200, 133 );
      this.konsoKontoTxt.Name = "konsoKontoTxt";
      this.konsoKontoTxt.ReadOnly = true;
      this.konsoKontoTxt.Size = new System.Drawing.Size ( 176, 20 );
      this.konsoKontoTxt.TabIndex = 17;
      this.konsoKontoTxt.TabStop = false;
      //
      // konsoKontoBn
      //
      this.konsoKontoBn.Location = new System.Drawing.Point ( 382, 131 );
      this.konsoKontoBn.Name = "konsoKontoBn";
      this.konsoKontoBn.Size = new System.Drawing.Size ( 30, 23 );
      this.konsoKontoBn.TabIndex = 18;
      this.konsoKontoBn.Text = "...";
      this.konsoKontoBn.UseVisualStyleBackColor = true;
      this.konsoKontoBn.Click += new System.EventHandler ( this.konsoKontoBn_Click );
      //
      // ebKontoLb
      //
      this.ebKontoLb.AutoSize = true;
      this.ebKontoLb.Location = new System.Drawing.Point ( 3, 162 );
      this.ebKontoLb.Name = "ebKontoLb";
      this.ebKontoLb.Size = new System.Drawing.Size ( 52, 13 );
      this.ebKontoLb.TabIndex = 20;
      this.ebKontoLb.Text = "EB-Konto";
      //
      // ebKontoTxt
      //
      this.ebKontoTxt.Location = new System.Drawing.Point ( 200, 159 );
      this.ebKontoTxt.Name = "ebKontoTxt";
      this.ebKontoTxt.ReadOnly = true;
      this.ebKontoTxt.Size = new System.Drawing.Size ( 176, 20 );
      this.ebKontoTxt.TabIndex = 21;
      this.ebKontoTxt.TabStop = false;
      //
      // ebKontoBn
      //
      this.ebKontoBn.Location = new System.Drawing.Point ( 382, 157 );
      this.ebKontoBn.Name = "ebKontoBn";
      this.ebKontoBn.Size = new System.Drawing.Size ( 30, 23 );
      this.ebKontoBn.TabIndex = 22;
      this.ebKontoBn.Text = "...";
      this.ebKontoBn.UseVisualStyleBackColor = true;
      this.ebKontoBn.Click += new System.EventHandler ( this.ebKontoBn_Click );
      //
      // davonPositionTabPage
      //
      this.davonPositionTabPage.Controls.Add ( this.davonGrid );
      this.davonPositionTabPage.Controls.Add ( this.davonToolStrip );
      this.davonPositionTabPage.Controls.Add ( this.skaKtoDatDavonPositionenControl );
      this.davonPositionTabPage.Location = new System.Drawing.Point ( 4, 22 );
      this.davonPositionTabPage.Name = "davonPositionTabPage";
      this.davonPositionTabPage.Padding = new System.Windows.Forms.Padding ( 3 );
      this.davonPositionTabPage.Size = new System.Drawing.Size ( 617, 776 );
      this.davonPositionTabPage.TabIndex = 1;
      this.davonPositionTabPage.Text = "Davon-Positionen";
      this.davonPositionTabPage.UseVisualStyleBackColor = true;
      //
      // davonGrid
      //
      this.davonGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
      // The grid is display-only. Positions are added and removed only through the toolbar
      // buttons.
      this.davonGrid.AllowEditing = false;
      this.davonGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
      this.davonGrid.AutoGenerateColumns = false;
      // Two columns, named DavonNr and DavonText. Code can address them by these names.
      this.davonGrid.ColumnInfo = "2,0,0,0,0,85,Columns:0{Name:\"DavonNr\";}\t1{Name:\"DavonText\";}\t";
      this.davonGrid.Dock = System.Windows.Forms.DockStyle.Fill;
      this.davonGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
      this.davonGrid.ExtendLastCol = true;
      this.davonGrid.Location = new System.Drawing.Point ( 3, 48 );
      this.davonGrid.Name = "davonGrid";
      // Zero rows and zero fixed rows, so there is no header row. Every row that is added is a
      // data row.
      this.davonGrid.Rows.Count = 0;
      this.davonGrid.Rows.DefaultSize = 17;
      this.davonGrid.Rows.Fixed = 0;
      this.davonGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
      this.davonGrid.Size = new System.Drawing.Size ( 611, 725 );
      this.davonGrid.StyleInfo = resources.GetString ( "davonGrid.StyleInfo" );
      this.davonGrid.TabIndex = 1;
      //
      // davonToolStrip
      //
      this.davonToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.davonToolStrip.Items.AddRange ( new System.Windows.Forms.ToolStripItem [] {
        this.davonNewStripBn,
        this.davonDelStripBn } );
      this.davonToolStrip.Location = new System.Drawing.Point ( 3, 23 );
      this.davonToolStrip.Name = "davonToolStrip";
      this.davonToolStrip.Size = new System.Drawing.Size ( 611, 25 );
      this.davonToolStrip.TabIndex = 0;
      this.davonToolStrip.Text = "toolStrip1";
      //
      // davonNewStripBn
      //
      this.davonNewStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      // Toolbar buttons show only their image. Their Text serves as the tool tip.
      this.davonNewStripBn.Image = Vallalia.Properties.Resources.NewDocument;
      this.davonNewStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.davonNewStripBn.Name = "davonNewStripBn";
      this.davonNewStripBn.Size = new System.Drawing.Size ( 23, 22 );
      this.davonNewStripBn.Text = "Davon-Position hinzufügen";
      this.davonNewStripBn.Click += new System.EventHandler ( this.davonNewStripBn_Click );
      //
      // davonDelStripBn
      //
      this.davonDelStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.davonDelStripBn.Image = Vallalia.Properties.Resources.Delete;
      this.davonDelStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.davonDelStripBn.Name = "davonDelStripBn";
      this.davonDelStripBn.Size = new System.Drawing.Size ( 23, 22 );
      this.davonDelStripBn.Text = "Davon-Position entfernen";
      this.davonDelStripBn.Click += new System.EventHandler ( this.davonDelStripBn_Click );
      //
      // skaKtoDatDavonPositionenControl
      //
      this.skaKtoDatDavonPositionenControl.BackColor = System.Drawing.Color.Transparent;
      this.skaKtoDatDavonPositionenControl.Dock = System.Windows.Forms.DockStyle.Top;
      this.skaKtoDatDavonPositionenControl.Location = new System.Drawing.Point ( 3, 3 );
      this.skaKtoDatDavonPositionenControl.Name = "skaKtoDatDavonPositionenControl";
      this.skaKtoDatDavonPositionenControl.SachkontodatenProperty = Vallalia.DisconnectedSachkontodatenProperties.DavonPositionen;
      this.skaKtoDatDavonPositionenControl.SachkontodatenPropertyEx = Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties.None;
      this.skaKtoDatDavonPositionenControl.SachkontoProperty = Vallalia.DisconnectedSachkontoProperties.None;
      this.skaKtoDatDavonPositionenControl.Size = new System.Drawing.Size ( 611, 20 );
      this.skaKtoDatDavonPositionenControl.TabIndex = 36;
      this.skaKtoDatDavonPositionenControl.Text = "sachkontoArchivControl2";
      //
      // tabPage1
      //
      this.tabPage1.Controls.Add ( this.skaKontoUmbKontoTypControl );
      this.tabPage1.Controls.Add ( this.umbKontoTypCB );
      this.tabPage1.Controls.Add ( this.umbKontoTypLabel );
      this.tabPage1.Controls.Add ( this.skaKtoUmbKontoControl );
      this.tabPage1.Controls.Add ( this.umbKontoLabel );
      this.tabPage1.Controls.Add ( this.umbKontoTxt );
      this.tabPage1.Controls.Add ( this.vorsteuerUmbKontoBn );
      this.tabPage1.Controls.Add ( this.skaKtoUmbKontoProzentControl );
      this.tabPage1.Controls.Add ( this.umbKontoProzentTxt );
      this.tabPage1.Controls.Add ( this.umbKontoProzent );
      this.tabPage1.Location = new System.Drawing.Point ( 4, 22 );
      this.tabPage1.Name = "tabPage1";
      this.tabPage1.Padding = new System.Windows.Forms.Padding ( 3 );
      this.tabPage1.Size = new System.Drawing.Size ( 617, 776 );
      this.tabPage1.TabIndex = 3;
      this.tabPage1.Text = "Umbuchungsfunktion";
      this.tabPage1.UseVisualStyleBackColor = true;
      //
      // skaKontoUmbKontoTypControl
      //
      this.skaKontoUmbKontoTypControl.BackColor = System.Drawing.Color.Transparent;
      this.skaKontoUmbKontoTypControl.Location = new System.Drawing.Point ( 421, 33 );
      this.skaKontoUmbKontoTypControl.Name = "skaKontoUmbKontoTypControl";
      this.skaKontoUmbKontoTypControl.SachkontodatenProperty = Vallalia.DisconnectedSachkontodatenProperties.UmbKontoTyp;
      this.skaKontoUmbKontoTypControl.SachkontodatenPropertyEx = Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties.None;
      this.skaKontoUmbKontoTypControl.SachkontoProperty = Vallalia.DisconnectedSachkontoProperties.None;
      this.skaKontoUmbKontoTypControl.Size = new System.Drawing.Size ( 150, 20 );
      this.skaKontoUmbKontoTypControl.TabIndex = 6;
      this.skaKontoUmbKontoTypControl.Text = "sachkontoArchivControl2";
      //
      // umbKontoTypCB
      //
      this.umbKontoTypCB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.umbKontoTypCB.FormattingEnabled = true;
      this.umbKontoTypCB.Location = new System.Drawing.Point ( 203, 32 );
      this.umbKontoTypCB.Name = "umbKontoTypCB";
      this.umbKontoTypCB.Size = new System.Drawing.Size ( 212, 21 );
      this.umbKontoTypCB.TabIndex = 5;
      //
      // umbKontoTypLabel
      //
      this.umbKontoTypLabel.AutoSize = true;
      this.umbKontoTypLabel.Location = new System.Drawing.Point ( 6, 35 );
      this.umbKontoTypLabel.Name = "umbKontoTypLabel";
      this.umbKontoTypLabel.Size = new System.Drawing.Size ( 110, 13 );
      this.umbKontoTypLabel.TabIndex = 4;
      this.umbKontoTypLabel.Text = "Umbuchung Kontotyp";
      //
      // skaKtoUmbKontoControl
      //
      this.skaKtoUmbKontoControl.BackColor = System.Drawing.Color.Transparent;
      this.skaKtoUmbKontoControl.Location = new System.Drawing.Point ( 421, 6 );
      this.skaKtoUmbKontoControl.Name = "skaKtoUmbKontoControl";
      this.skaKtoUmbKontoControl.SachkontodatenProperty = Vallalia.DisconnectedSachkontodatenProperties.UmbKonto;
      this.skaKtoUmbKontoControl.SachkontodatenPropertyEx = Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties.None;
      this.skaKtoUmbKontoControl.SachkontoProperty = Vallalia.DisconnectedSachkontoProperties.None;
      this.skaKtoUmbKontoControl.Size = new System.Drawing.Size ( 150, 20 );
      this.skaKtoUmbKontoControl.TabIndex = 3;
      this.skaKtoUmbKontoControl.Text = "sachkontoArchivControl2";
      //
      // umbKontoLabel
      //
      this.umbKontoLabel.AutoSize = true;
      this.umbKontoLabel.Location = new System.Drawing.Point ( 6, 9 );
      this.umbKontoLabel.Name = "umbKontoLabel";
      this.umbKontoLabel.Size = new System.Drawing.Size ( 97, 13 );
      this.umbKontoLabel.TabIndex = 0;
      this.umbKontoLabel.Text = "Umbuchungskonto";
      //
      // umbKontoTxt
      //
      this.umbKontoTxt.Location = new System.Drawing.Point ( 203, 6 );
      this.umbKontoTxt.Name = "umbKontoTxt";
      this.umbKontoTxt.ReadOnly = true;
      this.umbKontoTxt.Size = new System.Drawing.Size ( 176, 20 );
      this.umbKontoTxt.TabIndex = 1;
      this.umbKontoTxt.TabStop = false;
      //
      // vorsteuerUmbKontoBn
      //
      this.vorsteuerUmbKontoBn.Location = new System.Drawing.Point ( 385, 4 );
      this.vorsteuerUmbKontoBn.Name = "vorsteuerUmbKontoBn";
      this.vorsteuerUmbKontoBn.Size = new System.Drawing.Size ( 30, 23 );
      this.vorsteuerUmbKontoBn.TabIndex = 2;
      this.vorsteuerUmbKontoBn.Text = "...";
      this.vorsteuerUmbKontoBn.UseVisualStyleBackColor = true;
      this.vorsteuerUmbKontoBn.Click += new System.EventHandler ( this.vorsteuerUmbKontoBn_Click );
      //
      // skaKtoUmbKontoProzentControl
      //
      this.skaKtoUmbKontoProzentControl.BackColor = System.Drawing.Color.Transparent;
      this.skaKtoUmbKontoProzentControl.Location = new System.Drawing.Point ( 421, 59 );
      this.skaKtoUmbKontoProzentControl.Name = "skaKtoUmbKontoProzentControl";
      this.skaKtoUmbKontoProzentControl.SachkontodatenProperty = Vallalia.DisconnectedSachkontodatenProperties.UmbKontoProzent;
      this.skaKtoUmbKontoProzentControl.SachkontodatenPropertyEx = Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties.None;
      this.skaKtoUmbKontoProzentControl.SachkontoProperty = Vallalia.DisconnectedSachkontoProperties.None;
      this.skaKtoUmbKontoProzentControl.Size = new System.Drawing.Size ( 150, 20 );
      this.skaKtoUmbKontoProzentControl.TabIndex = 9;
      this.skaKtoUmbKontoProzentControl.Text = "sachkontoArchivControl1";
      //
      // umbKontoProzentTxt
      //
      this.umbKontoProzentTxt.Location = new System.Drawing.Point ( 203, 59 );
      // MaxLength 12 applies to typed input only. It does not check that the text is a number.
      this.umbKontoProzentTxt.MaxLength = 12;
      this.umbKontoProzentTxt.Name = "umbKontoProzentTxt";
      this.umbKontoProzentTxt.Size = new System.Drawing.Size ( 212, 20 );
      this.umbKontoProzentTxt.TabIndex = 8;
      //
      // umbKontoProzent
      //
      this.umbKontoProzent.AutoSize = true;
      this.umbKontoProzent.Location = new System.Drawing.Point ( 6, 62 );
      this.umbKontoProzent.Name = "umbKontoProzent";
      this.umbKontoProzent.Size = new System.Drawing.Size ( 43, 13 );
      this.umbKontoProzent.TabIndex = 7;
      this.umbKontoProzent.Text = "Prozent";
      //
      // datenToolStrip
      //
      this.datenToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      // Item order is the visible order. The separators group the create/edit, delete and
      // navigation buttons.
      this.datenToolStrip.Items.AddRange ( new System.Windows.Forms.ToolStripItem [] {
        this.datenGueltigAbStripTxt,
        this.datenNewStripBn,
        this.datenEditStripBn,
        this.toolStripSeparator2,
        this.datenDelStripBn,
        this.toolStripSeparator1,
        this.datenLeftStripBn,
        this.datenRightStripBn } );
      this.datenToolStrip.Location = new System.Drawing.Point ( 3, 3 );
      this.datenToolStrip.Name = "datenToolStrip";
      this.datenToolStrip.Size = new System.Drawing.Size ( 625, 25 );
      this.datenToolStrip.TabIndex = 0;
      this.datenToolStrip.Text = "toolStrip1";
      //
      // datenGueltigAbStripTxt
      //
      this.datenGueltigAbStripTxt.Font = new System.Drawing.Font ( "Segoe UI", 9F );
      this.datenGueltigAbStripTxt.Name = "datenGueltigAbStripTxt";
      // Shows the valid-from date of the displayed period. It is changed only through the edit
      // button, not by typing.
      this.datenGueltigAbStripTxt.ReadOnly = true;
      this.datenGueltigAbStripTxt.Size = new System.Drawing.Size ( 100, 25 );
      //
      // datenNewStripBn
      //
      this.datenNewStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.datenNewStripBn.Image = Vallalia.Properties.Resources.NewDocument;
      this.datenNewStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.datenNewStripBn.Name = "datenNewStripBn";
      this.datenNewStripBn.Size = new System.Drawing.Size ( 23, 22 );
      this.datenNewStripBn.Text = "Neuen Zeitraum anlegen";
      this.datenNewStripBn.Click += new System.EventHandler ( this.datenNewStripBn_Click );
      //
      // datenEditStripBn
      //
      this.datenEditStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.datenEditStripBn.Image = Vallalia.Properties.Resources.doc_edit;
      this.datenEditStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.datenEditStripBn.Name = "datenEditStripBn";
      this.datenEditStripBn.Size = new System.Drawing.Size ( 23, 22 );
      this.datenEditStripBn.Text = "Gültigkeitsdatum ändern";
      this.datenEditStripBn.Click += new System.EventHandler ( this.datenEditStripBn_Click );
      //
      // toolStripSeparator2
      //
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      this.toolStripSeparator2.Size = new System.Drawing.Size ( 6, 25 );
      //
      // datenDelStripBn
      //
      this.datenDelStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.datenDelStripBn.Image = Vallalia.Properties.Resources.Delete;
      this.datenDelStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.datenDelStripBn.Name = "datenDelStripBn";
      this.datenDelStripBn.Size = new System.Drawing.Size ( 23, 22 );
      this.datenDelStripBn.Text = "Zeitraum entfernen";
      this.datenDelStripBn.Click += new System.EventHandler ( this.datenDelStripBn_Click );
      //
      // toolStripSeparator1
      //
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new System.Drawing.Size ( 6, 25 );
      //
      // datenLeftStripBn
      //
      this.datenLeftStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.datenLeftStripBn.Image = Vallalia.Properties.Resources.arrow_left;
      this.datenLeftStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.datenLeftStripBn.Name = "datenLeftStripBn";
      this.datenLeftStripBn.Size = new System.Drawing.Size ( 23, 22 );
      this.datenLeftStripBn.Text = "Vorherigen Zeitraum anzeigen";
      this.datenLeftStripBn.Click += new System.EventHandler ( this.datenLeftStripBn_Click );
      //
      // datenRightStripBn
      //
      this.datenRightStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.datenRightStripBn.Image = Vallalia.Properties.Resources.arrow_right;
      this.datenRightStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.datenRightStripBn.Name = "datenRightStripBn";
      this.datenRightStripBn.Size = new System.Drawing.Size ( 23, 22 );
      this.datenRightStripBn.Text = "Nächsten Zeitraum anzeigen";
      this.datenRightStripBn.Click += new System.EventHandler ( this.datenRightStripBn_Click );
      //
      // zuordnungTabPage
      //
      this.zuordnungTabPage.Controls.Add ( this.zuordnungGrid );
      this.zuordnungTabPage.Controls.Add ( this.skaKtoKontenzuordnungControl );
      this.zuordnungTabPage.Location = new System.Drawing.Point ( 4, 23 );
      this.zuordnungTabPage.Name = "zuordnungTabPage";
      this.zuordnungTabPage.Padding = new System.Windows.Forms.Padding ( 3 );
      this.zuordnungTabPage.Size = new System.Drawing.Size ( 631, 833 );
      this.zuordnungTabPage.TabIndex = 2;
      this.zuordnungTabPage.Text = "Zuordnung";
      this.zuordnungTabPage.UseVisualStyleBackColor = true;
      //
      // zuordnungGrid
      //
      this.zuordnungGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
      this.zuordnungGrid.AutoGenerateColumns = false;
      // With AutoResize off, column widths stay as the ColumnInfo resource defines them and do not
      // follow cell content.
      this.zuordnungGrid.AutoResize = false;
      this.zuordnungGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
      this.zuordnungGrid.ColumnInfo = resources.GetString ( "zuordnungGrid.ColumnInfo" );
      this.zuordnungGrid.Dock = System.Windows.Forms.DockStyle.Fill;
      this.zuordnungGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
      this.zuordnungGrid.Location = new System.Drawing.Point ( 3, 23 );
      this.zuordnungGrid.Name = "zuordnungGrid";
      // One row, which is the default fixed header row. Data rows are added at runtime.
      this.zuordnungGrid.Rows.Count = 1;
      this.zuordnungGrid.Rows.DefaultSize = 17;
      // ShowErrors is needed for the error text returned by GetCellErrorInfo to be drawn in the
      // cells. ValidateEdit can reject an entry before it is committed.
      this.zuordnungGrid.ShowErrors = true;
      this.zuordnungGrid.Size = new System.Drawing.Size ( 625, 807 );
      this.zuordnungGrid.StyleInfo = resources.GetString ( "zuordnungGrid.StyleInfo" );
      this.zuordnungGrid.TabIndex = 0;
      this.zuordnungGrid.ValidateEdit += new C1.Win.C1FlexGrid.ValidateEditEventHandler ( this.zuordnungGrid_ValidateEdit );
      this.zuordnungGrid.GetCellErrorInfo += new C1.Win.C1FlexGrid.GetErrorInfoEventHandler ( this.zuordnungGrid_GetCellErrorInfo );
      //
      // skaKtoKontenzuordnungControl
      //
      this.skaKtoKontenzuordnungControl.BackColor = System.Drawing.Color.Transparent;
      this.skaKtoKontenzuordnungControl.Dock = System.Windows.Forms.DockStyle.Top;
      this.skaKtoKontenzuordnungControl.Location = new System.Drawing.Point ( 3, 3 );
      this.skaKtoKontenzuordnungControl.Name = "skaKtoKontenzuordnungControl";
      this.skaKtoKontenzuordnungControl.SachkontodatenProperty = Vallalia.DisconnectedSachkontodatenProperties.None;
      this.skaKtoKontenzuordnungControl.SachkontodatenPropertyEx = Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties.None;
      this.skaKtoKontenzuordnungControl.SachkontoProperty = Vallalia.DisconnectedSachkontoProperties.Kontenzuordnung;
      this.skaKtoKontenzuordnungControl.Size = new System.Drawing.Size ( 625, 20 );
      this.skaKtoKontenzuordnungControl.TabIndex = 37;
      this.skaKtoKontenzuordnungControl.Text = "sachkontoArchivControl2";
      //
      // kamTabPage
      //
      this.kamTabPage.Controls.Add ( this.kamEditBankverbindungControl );
      this.kamTabPage.Controls.Add ( this.kamSelectBankverbindungPanel );
      this.kamTabPage.Controls.Add ( this.kamSachkontoPanel );
      this.kamTabPage.Location = new System.Drawing.Point ( 4, 23 );
      this.kamTabPage.Name = "kamTabPage";
      this.kamTabPage.Padding = new System.Windows.Forms.Padding ( 3 );
      this.kamTabPage.Size = new System.Drawing.Size ( 631, 833 );
      this.kamTabPage.TabIndex = 3;
      this.kamTabPage.Text = "KAM";
      this.kamTabPage.UseVisualStyleBackColor = true;
      //
      // kamEditBankverbindungControl
      //
      this.kamEditBankverbindungControl.AutoSize = true;
      this.kamEditBankverbindungControl.Dock = System.Windows.Forms.DockStyle.Top;
      this.kamEditBankverbindungControl.Headline = false;
      this.kamEditBankverbindungControl.Location = new System.Drawing.Point ( 3, 325 );
      // The editor AutoSizes vertically. The minimum width of 254 keeps it from collapsing when
      // the tab is narrow.
      this.kamEditBankverbindungControl.MinimumSize = new System.Drawing.Size ( 254, 0 );
      this.kamEditBankverbindungControl.Name = "kamEditBankverbindungControl";
      this.kamEditBankverbindungControl.Size = new System.Drawing.Size ( 625, 189 );
      this.kamEditBankverbindungControl.TabIndex = 1;
      this.kamEditBankverbindungControl.Text = "Bankverbindung";
      //
      // kamSelectBankverbindungPanel
      //
      this.kamSelectBankverbindungPanel.AutoSize = true;
      this.kamSelectBankverbindungPanel.Controls.Add ( this.kamBankverbindungToolStrip );
      this.kamSelectBankverbindungPanel.Dock = System.Windows.Forms.DockStyle.Top;
      this.kamSelectBankverbindungPanel.Location = new System.Drawing.Point ( 3, 300 );
      this.kamSelectBankverbindungPanel.Name = "kamSelectBankverbindungPanel";
      this.kamSelectBankverbindungPanel.Size = new System.Drawing.Size ( 625, 25 );
      this.kamSelectBankverbindungPanel.TabIndex = 19;
      //
      // kamBankverbindungToolStrip
      //
      this.kamBankverbindungToolStrip.Items.AddRange ( new System.Windows.Forms.ToolStripItem [] {
        this.addExistingToolStripButton,
        this.addNewBankverbindungToolStripButton,
        this.editExistingToolStripButton,
        this.removeExistingBankverbindungToolStripButton } );
      this.kamBankverbindungToolStrip.Location = new System.Drawing.Point ( 0, 0 );
      this.kamBankverbindungToolStrip.Name = "kamBankverbindungToolStrip";
      this.kamBankverbindungToolStrip.Size = new System.Drawing.Size ( 625, 25 );
      this.kamBankverbindungToolStrip.TabIndex = 15;
      this.kamBankverbindungToolStrip.Text = "toolStrip1";
      //
      // addExistingToolStripButton
      //
      this.addExistingToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.addExistingToolStripButton.Image = Vallalia.Properties.Resources.search;
      this.addExistingToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.addExistingToolStripButton.Name = "addExistingToolStripButton";
      this.addExistingToolStripButton.Size = new System.Drawing.Size ( 23, 22 );
      this.addExistingToolStripButton.Text = "Bankverbindung aus Person zuordnen";
      this.addExistingToolStripButton.Click += new System.EventHandler ( this.addExistingToolStripButton_Click );
      //
      // addNewBankverbindungToolStripButton
      //
      this.addNewBankverbindungToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.addNewBankverbindungToolStripButton.Image = Vallalia.Properties.Resources.NewDocument;
      this.addNewBankverbindungToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.addNewBankverbindungToolStripButton.Name = "addNewBankverbindungToolStripButton";
      this.addNewBankverbindungToolStripButton.Size = new System.Drawing.Size ( 23, 22 );
      this.addNewBankverbindungToolStripButton.Text = "Neue Bankverbindung";
      this.addNewBankverbindungToolStripButton.Click += new System.EventHandler ( this.addNewBankverbindungToolStripButton_Click );
      //
      // editExistingToolStripButton
      //
      this.editExistingToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.editExistingToolStripButton.Image = Vallalia.Properties.Resources.doc_edit;
      this.editExistingToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.editExistingToolStripButton.Name = "editExistingToolStripButton";
      this.editExistingToolStripButton.Size = new System.Drawing.Size ( 23, 22 );
      this.editExistingToolStripButton.Text = "Bankverbindung bearbeiten";
      this.editExistingToolStripButton.Click += new System.EventHandler ( this.editExistingToolStripButton_Click );
      //
      // removeExistingBankverbindungToolStripButton
      //
      this.removeExistingBankverbindungToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.removeExistingBankverbindungToolStripButton.Image = Vallalia.Properties.Resources.Delete;
      this.removeExistingBankverbindungToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.removeExistingBankverbindungToolStripButton.Name = "removeExistingBankverbindungToolStripButton";
      this.removeExistingBankverbindungToolStripButton.Size = new System.Drawing.Size ( 23, 22 );
      this.removeExistingBankverbindungToolStripButton.Text = "Bankverbindung aus dem Sachkonto entfernen";
      this.removeExistingBankverbindungToolStripButton.Click += new System.EventHandler ( this.removeExistingBankverbindungToolStripButton_Click );
      //
      // kamSachkontoPanel
      //
      this.kamSachkontoPanel.Controls.Add ( this._btnRemoveUeExportPath );
      this.kamSachkontoPanel.Controls.Add ( this._btnRemoveLsExportPath );
      this.kamSachkontoPanel.Controls.Add ( this._btnExportUeExportPath );
      this.kamSachkontoPanel.Controls.Add ( this._btnSelectLsExportPath );
      this.kamSachkontoPanel.Controls.Add ( this.kamDatumPanel );
      this.kamSachkontoPanel.Controls.Add ( this.kamAutoSkontoGenauRadioButton );
      this.kamSachkontoPanel.Controls.Add ( this.kamAutoSkontoBisRadioButton );
      this.kamSachkontoPanel.Controls.Add ( this.kamAutoDebiPanel );
      this.kamSachkontoPanel.Controls.Add ( this.kamAutoDebiLabel );
      this.kamSachkontoPanel.Controls.Add ( this.kamVerwendungszweckCheckBox );
      this.kamSachkontoPanel.Controls.Add ( this.txUeExportPath );
      this.kamSachkontoPanel.Controls.Add ( this.txLsExportPath );
      this.kamSachkontoPanel.Controls.Add ( this.kamMusterBelegsucheTextBox );
      this.kamSachkontoPanel.Controls.Add ( this.label2 );
      this.kamSachkontoPanel.Controls.Add ( this.lbExportPathLs );
      this.kamSachkontoPanel.Controls.Add ( this.kamMusterBelegSucheLabel );
      this.kamSachkontoPanel.Controls.Add ( this.kamAutoSkontiSatzTextBox );
      this.kamSachkontoPanel.Controls.Add ( this.kamAutoSkontoSatzLabel );
      this.kamSachkontoPanel.Controls.Add ( this.kamImportBankdatenDatumLabel );
      this.kamSachkontoPanel.Controls.Add ( this.kamkontoauszuegeAbTextBox );
      this.kamSachkontoPanel.Controls.Add ( this.kamKontoauszuegeAbLabel );
      this.kamSachkontoPanel.Dock = System.Windows.Forms.DockStyle.Top;
      this.kamSachkontoPanel.Location = new System.Drawing.Point ( 3, 3 );
      this.kamSachkontoPanel.Name = "kamSachkontoPanel";
      this.kamSachkontoPanel.Size = new System.Drawing.Size ( 625, 297 );
      this.kamSachkontoPanel.TabIndex = 0;
      //
      // kamDatumPanel
      //
      this.kamDatumPanel.AutoSize = true;
      // The two date radio buttons get their own panel because radio buttons are mutually
      // exclusive per container. Without it they would be grouped with the skonto pair in
      // kamSachkontoPanel.
      this.kamDatumPanel.Controls.Add ( this.kamValutadatumRadioButton );
      this.kamDatumPanel.Controls.Add ( this.kamBuchungsDatumRadioButton );
      this.kamDatumPanel.Location = new System.Drawing.Point ( 200, 32 );
      this.kamDatumPanel.Name = "kamDatumPanel";
      this.kamDatumPanel.Size = new System.Drawing.Size ( 200, 20 );
      this.kamDatumPanel.TabIndex = 18;
      //
      // kamValutadatumRadioButton
      //
      this.kamValutadatumRadioButton.AutoSize = true;
      this.kamValutadatumRadioButton.Location = new System.Drawing.Point ( 111, 0 );
      this.kamValutadatumRadioButton.Name = "kamValutadatumRadioButton";
      this.kamValutadatumRadioButton.Size = new System.Drawing.Size ( 84, 17 );
      this.kamValutadatumRadioButton.TabIndex = 2;
      this.kamValutadatumRadioButton.Text = "Valutadatum";
      this.kamValutadatumRadioButton.UseVisualStyleBackColor = true;
      //
      // kamBuchungsDatumRadioButton
      //
      this.kamBuchungsDatumRadioButton.AutoSize = true;
      this.kamBuchungsDatumRadioButton.Location = new System.Drawing.Point ( 3, 0 );
      this.kamBuchungsDatumRadioButton.Name = "kamBuchungsDatumRadioButton";
      this.kamBuchungsDatumRadioButton.Size = new System.Drawing.Size ( 102, 17 );
      this.kamBuchungsDatumRadioButton.TabIndex = 1;
      this.kamBuchungsDatumRadioButton.Text = "Buchungsdatum";
      this.kamBuchungsDatumRadioButton.UseVisualStyleBackColor = true;
      // CheckedChanged fires on both the button being checked and the one being unchecked. A
      // handler on just one button of a two-button group therefore sees every change.
      this.kamBuchungsDatumRadioButton.CheckedChanged += new System.EventHandler ( this.kamBuchungsDatumRadioButton_CheckedChanged );
      //
      // kamAutoSkontoGenauRadioButton
      //
      this.kamAutoSkontoGenauRadioButton.AutoSize = true;
      this.kamAutoSkontoGenauRadioButton.Location = new System.Drawing.Point ( 494, 56 );
      this.kamAutoSkontoGenauRadioButton.Name = "kamAutoSkontoGenauRadioButton";
      this.kamAutoSkontoGenauRadioButton.Size = new System.Drawing.Size ( 66, 17 );
      this.kamAutoSkontoGenauRadioButton.TabIndex = 17;
      this.kamAutoSkontoGenauRadioButton.Text = "genau %";
      this.kamAutoSkontoGenauRadioButton.UseVisualStyleBackColor = true;
      //
      // kamAutoSkontoBisRadioButton
      //
      this.kamAutoSkontoBisRadioButton.AutoSize = true;
      this.kamAutoSkontoBisRadioButton.Location = new System.Drawing.Point ( 439, 56 );
      this.kamAutoSkontoBisRadioButton.Name = "kamAutoSkontoBisRadioButton";
      this.kamAutoSkontoBisRadioButton.Size = new System.Drawing.Size ( 49, 17 );
      this.kamAutoSkontoBisRadioButton.TabIndex = 16;
      this.kamAutoSkontoBisRadioButton.Text = "bis %";
      this.kamAutoSkontoBisRadioButton.UseVisualStyleBackColor = true;
      // The same single-handler pattern applies to the "bis" and "genau" pair, which shares
      // kamSachkontoPanel as its group.
      this.kamAutoSkontoBisRadioButton.CheckedChanged += new System.EventHandler ( this.kamAutoSkontoSatzBisRadioButton_CheckedChanged );
      //
      // kamAutoDebiPanel
      //
      this.kamAutoDebiPanel.Controls.Add ( this.autoprofessionalFlexGrid );
      this.kamAutoDebiPanel.Controls.Add ( this.kamAutoDebToolStrip );
      this.kamAutoDebiPanel.Location = new System.Drawing.Point ( 200, 188 );
      this.kamAutoDebiPanel.Name = "kamAutoDebiPanel";
      this.kamAutoDebiPanel.Size = new System.Drawing.Size ( 360, 94 );
      this.kamAutoDebiPanel.TabIndex = 15;
      //
      // autoprofessionalFlexGrid
      //
      this.autoprofessionalFlexGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
      this.autoprofessionalFlexGrid.AutoGenerateColumns = false;
      this.autoprofessionalFlexGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
      this.autoprofessionalFlexGrid.ColumnInfo = resources.GetString ( "autoprofessionalFlexGrid.ColumnInfo" );
      this.autoprofessionalFlexGrid.Dock = System.Windows.Forms.DockStyle.Fill;
      this.autoprofessionalFlexGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
      this.autoprofessionalFlexGrid.ExtendLastCol = true;
      this.autoprofessionalFlexGrid.Location = new System.Drawing.Point ( 0, 25 );
      this.autoprofessionalFlexGrid.Name = "autoprofessionalFlexGrid";
      // Only the header row at design time. Assignment rows come from data.
      this.autoprofessionalFlexGrid.Rows.Count = 1;
      this.autoprofessionalFlexGrid.Rows.DefaultSize = 17;
      this.autoprofessionalFlexGrid.ShowErrors = true;
      this.autoprofessionalFlexGrid.Size = new System.Drawing.Size ( 360, 69 );
      this.autoprofessionalFlexGrid.StyleInfo = resources.GetString ( "autoprofessionalFlexGrid.StyleInfo" );
      this.autoprofessionalFlexGrid.TabIndex = 13;
      //
      // kamAutoDebToolStrip
      //
      this.kamAutoDebToolStrip.Items.AddRange ( new System.Windows.Forms.ToolStripItem [] {
        this.kamNeuAutoDebToolStripButton,
        this.kamEditAutoDebToolStripButton,
        this.kamDeleteAutoDebToolStripButton } );
      this.kamAutoDebToolStrip.Location = new System.Drawing.Point ( 0, 0 );
      this.kamAutoDebToolStrip.Name = "kamAutoDebToolStrip";
      this.kamAutoDebToolStrip.Size = new System.Drawing.Size ( 360, 25 );
      this.kamAutoDebToolStrip.TabIndex = 12;
      this.kamAutoDebToolStrip.Text = "toolStrip1";
      //
      // kamNeuAutoDebToolStripButton
      //
      this.kamNeuAutoDebToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.kamNeuAutoDebToolStripButton.Image = Vallalia.Properties.Resources.NewDocument;
      this.kamNeuAutoDebToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.kamNeuAutoDebToolStripButton.Name = "kamNeuAutoDebToolStripButton";
      this.kamNeuAutoDebToolStripButton.Size = new System.Drawing.Size ( 23, 22 );
      this.kamNeuAutoDebToolStripButton.Text = "Neue Zuordnung";
      this.kamNeuAutoDebToolStripButton.Click += new System.EventHandler ( this.kamNeuAutoDebToolStripButton_Click );
      //
      // kamEditAutoDebToolStripButton
      //
      this.kamEditAutoDebToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.kamEditAutoDebToolStripButton.Image = Vallalia.Properties.Resources.doc_edit;
      this.kamEditAutoDebToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.kamEditAutoDebToolStripButton.Name = "kamEditAutoDebToolStripButton";
      this.kamEditAutoDebToolStripButton.Size = new System.Drawing.Size ( 23, 22 );
      this.kamEditAutoDebToolStripButton.Text = "Gültigkeitsdatum ändern";
      this.kamEditAutoDebToolStripButton.Click += new System.EventHandler ( this.kamEditAutoDebToolStripButton_Click );
      //
      // kamDeleteAutoDebToolStripButton
      //
      this.kamDeleteAutoDebToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.kamDeleteAutoDebToolStripButton.Image = Vallalia.Properties.Resources.Delete;
      this.kamDeleteAutoDebToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.kamDeleteAutoDebToolStripButton.Name = "kamDeleteAutoDebToolStripButton";
      this.kamDeleteAutoDebToolStripButton.Size = new System.Drawing.Size ( 23, 22 );
      this.kamDeleteAutoDebToolStripButton.Text = "Zeitraum entfernen";
      this.kamDeleteAutoDebToolStripButton.Click += new System.EventHandler ( this.kamDeleteAutoDebToolStripButton_Click );
      //
      // kamAutoDebiLabel
      //
      this.kamAutoDebiLabel.AutoSize = true;
      this.kamAutoDebiLabel.Location = new System.Drawing.Point ( 3, 186 );
      this.kamAutoDebiLabel.Name = "kamAutoDebiLabel";
      this.kamAutoDebiLabel.Size = new System.Drawing.Size ( 170, 13 );
      this.kamAutoDebiLabel.TabIndex = 12;
      this.kamAutoDebiLabel.Text = "Automatische Debitorenzuordnung";
      //
      // kamVerwendungszweckCheckBox
      //
      this.kamVerwendungszweckCheckBox.AutoSize = true;
      this.kamVerwendungszweckCheckBox.Location = new System.Drawing.Point ( 200, 107 );
      this.kamVerwendungszweckCheckBox.Name = "kamVerwendungszweckCheckBox";
      this.kamVerwendungszweckCheckBox.Size = new System.Drawing.Size ( 360, 17 );
      this.kamVerwendungszweckCheckBox.TabIndex = 5;
      this.kamVerwendungszweckCheckBox.Text = "Im Verwendungszweck nur nach Debitoren Kontobezeichnung suchen";
      this.kamVerwendungszweckCheckBox.UseVisualStyleBackColor = true;
      //
      // txUeExportPath
      //
      this.txUeExportPath.Location = new System.Drawing.Point ( 200, 156 );
      this.txUeExportPath.MaxLength = 255;
      this.txUeExportPath.Name = "txUeExportPath";
      // Export paths are read-only, so they can only be set through the folder dialog and cleared
      // with the "X" button.
      this.txUeExportPath.ReadOnly = true;
      this.txUeExportPath.Size = new System.Drawing.Size ( 296, 20 );
      this.txUeExportPath.TabIndex = 9;
      //
      // txLsExportPath
      //
      this.txLsExportPath.Location = new System.Drawing.Point ( 200, 130 );
      this.txLsExportPath.MaxLength = 255;
      this.txLsExportPath.Name = "txLsExportPath";
      this.txLsExportPath.ReadOnly = true;
      this.txLsExportPath.Size = new System.Drawing.Size ( 296, 20 );
      this.txLsExportPath.TabIndex = 6;
      //
      // kamMusterBelegsucheTextBox
      //
      this.kamMusterBelegsucheTextBox.Location = new System.Drawing.Point ( 200, 81 );
      this.kamMusterBelegsucheTextBox.MaxLength = 255;
      this.kamMusterBelegsucheTextBox.Name = "kamMusterBelegsucheTextBox";
      this.kamMusterBelegsucheTextBox.Size = new System.Drawing.Size ( 360, 20 );
      this.kamMusterBelegsucheTextBox.TabIndex = 4;
      //
      // label2
      //
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point ( 3, 159 );
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size ( 150, 13 );
      this.label2.TabIndex = 9;
      this.label2.Text = "Exportpfad für Überweisungen";
      //
      // lbExportPathLs
      //
      this.lbExportPathLs.AutoSize = true;
      this.lbExportPathLs.Location = new System.Drawing.Point ( 3, 133 );
      this.lbExportPathLs.Name = "lbExportPathLs";
      this.lbExportPathLs.Size = new System.Drawing.Size ( 136, 13 );
      this.lbExportPathLs.TabIndex = 9;
      this.lbExportPathLs.Text = "Exportpfad für Lastschriften";
      //
      // kamMusterBelegSucheLabel
      //
      this.kamMusterBelegSucheLabel.AutoSize = true;
      this.kamMusterBelegSucheLabel.Location = new System.Drawing.Point ( 3, 84 );
      this.kamMusterBelegSucheLabel.Name = "kamMusterBelegSucheLabel";
      this.kamMusterBelegSucheLabel.Size = new System.Drawing.Size ( 174, 13 );
      this.kamMusterBelegSucheLabel.TabIndex = 9;
      this.kamMusterBelegSucheLabel.Text = "Musteraufbau Belegnummernsuche";
      //
      // kamAutoSkontiSatzTextBox
      //
      this.kamAutoSkontiSatzTextBox.Location = new System.Drawing.Point ( 200, 55 );
      this.kamAutoSkontiSatzTextBox.MaxLength = 255;
      this.kamAutoSkontiSatzTextBox.Name = "kamAutoSkontiSatzTextBox";
      this.kamAutoSkontiSatzTextBox.Size = new System.Drawing.Size ( 233, 20 );
      this.kamAutoSkontiSatzTextBox.TabIndex = 3;
      //
      // kamAutoSkontoSatzLabel
      //
      this.kamAutoSkontoSatzLabel.AutoSize = true;
      this.kamAutoSkontoSatzLabel.Location = new System.Drawing.Point ( 3, 58 );
      this.kamAutoSkontoSatzLabel.Name = "kamAutoSkontoSatzLabel";
      this.kamAutoSkontoSatzLabel.Size = new System.Drawing.Size ( 103, 13 );
      this.kamAutoSkontoSatzLabel.TabIndex = 7;
      this.kamAutoSkontoSatzLabel.Text = "Autom. Skontisatz %";
      //
      // kamImportBankdatenDatumLabel
      //
      this.kamImportBankdatenDatumLabel.AutoSize = true;
      this.kamImportBankdatenDatumLabel.Location = new System.Drawing.Point ( 3, 34 );
      this.kamImportBankdatenDatumLabel.Name = "kamImportBankdatenDatumLabel";
      this.kamImportBankdatenDatumLabel.Size = new System.Drawing.Size ( 131, 13 );
      this.kamImportBankdatenDatumLabel.TabIndex = 5;
      this.kamImportBankdatenDatumLabel.Text = "Import der Bankdaten zum";
      //
      // kamkontoauszuegeAbTextBox
      //
      this.kamkontoauszuegeAbTextBox.Location = new System.Drawing.Point ( 200, 6 );
      this.kamkontoauszuegeAbTextBox.MaxLength = 255;
      this.kamkontoauszuegeAbTextBox.Name = "kamkontoauszuegeAbTextBox";
      this.kamkontoauszuegeAbTextBox.Size = new System.Drawing.Size ( 360, 20 );
      this.kamkontoauszuegeAbTextBox.TabIndex = 6;
      //
      // kamKontoauszuegeAbLabel
      //
      this.kamKontoauszuegeAbLabel.AutoSize = true;
      this.kamKontoauszuegeAbLabel.Location = new System.Drawing.Point ( 3, 9 );
      this.kamKontoauszuegeAbLabel.Name = "kamKontoauszuegeAbLabel";
      this.kamKontoauszuegeAbLabel.Size = new System.Drawing.Size ( 90, 13 );
      this.kamKontoauszuegeAbLabel.TabIndex = 2;
      this.kamKontoauszuegeAbLabel.Text = "Kontoauszüge ab";
      //
      // kamMandantSettingsBindingSource
      //
      this.kamMandantSettingsBindingSource.DataSource = typeof ( Vallalia.Rechnungswesen.KAMMandantSettings );
      //
      // kamBindingSource
      //
      this.kamBindingSource.DataMember = "KamSachkonto";
      this.kamBindingSource.DataSource = this.kontoBindingSource;
      //
      // errorProvider
      //
      this.errorProvider.ContainerControl = this;
      //
      // skaKtoDatKeineUstVaZuordnungControl
      //
      this.skaKtoDatKeineUstVaZuordnungControl.BackColor = System.Drawing.Color.Transparent;
      this.skaKtoDatKeineUstVaZuordnungControl.Location = new System.Drawing.Point ( 418, 266 );
      this.skaKtoDatKeineUstVaZuordnungControl.Name = "skaKtoDatKeineUstVaZuordnungControl";
      this.skaKtoDatKeineUstVaZuordnungControl.SachkontodatenProperty = Vallalia.DisconnectedSachkontodatenProperties.None;
      this.skaKtoDatKeineUstVaZuordnungControl.SachkontodatenPropertyEx = Vallalia.Rechnungswesen.DisconnectedSachkontodatenExProperties.IgnoreUstVa;
      this.skaKtoDatKeineUstVaZuordnungControl.SachkontoProperty = Vallalia.DisconnectedSachkontoProperties.None;
      this.skaKtoDatKeineUstVaZuordnungControl.Size = new System.Drawing.Size ( 150, 20 );
      this.skaKtoDatKeineUstVaZuordnungControl.TabIndex = 35;
      this.skaKtoDatKeineUstVaZuordnungControl.Text = "sachkontoArchivControl2";
      //
      // keineUstVaZuordnungLb
      //
      this.keineUstVaZuordnungLb.AutoSize = true;
      this.keineUstVaZuordnungLb.Location = new System.Drawing.Point ( 3, 269 );
      this.keineUstVaZuordnungLb.Name = "keineUstVaZuordnungLb";
      this.keineUstVaZuordnungLb.Size = new System.Drawing.Size ( 124, 13 );
      this.keineUstVaZuordnungLb.TabIndex = 33;
      this.keineUstVaZuordnungLb.Text = "Keine UStVA-Zuordnung";
      //
      // keineUstVaZuordnungChk
      //
      this.keineUstVaZuordnungChk.AutoSize = true;
      this.keineUstVaZuordnungChk.Location = new System.Drawing.Point ( 200, 269 );
      this.keineUstVaZuordnungChk.Name = "keineUstVaZuordnungChk";
      this.keineUstVaZuordnungChk.Size = new System.Drawing.Size ( 15, 14 );
      this.keineUstVaZuordnungChk.TabIndex = 34;
      this.keineUstVaZuordnungChk.UseVisualStyleBackColor = true;
      //
      // EditKontenindexControl
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF ( 6F, 13F );
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add ( this.tabControl );
      this.Name = "EditKontenindexControl";
      this.Size = new System.Drawing.Size ( 639, 879 );
      ( ( System.ComponentModel.ISupportInitialize ) this.zeitraumsdatenBindingSource ).EndInit ();
      ( ( System.ComponentModel.ISupportInitialize ) this.kontoBindingSource ).EndInit ();
      // ResumeLayout(false) restores layout without running it immediately. The PerformLayout
      // calls that follow then lay out each container once, in the same order they were suspended.
      this.tabControl.ResumeLayout ( false );
      this.allgemeinTabPage.ResumeLayout ( false );
      this.allgemeinTabPage.PerformLayout ();
      this.zeitraumTabPage.ResumeLayout ( false );
      this.zeitraumTabPage.PerformLayout ();
      this.zeitraumTabControl.ResumeLayout ( false );
      this.allgemeinZeitraumTabPage.ResumeLayout ( false );
      this.panel2.ResumeLayout ( false );
      this.panel2.PerformLayout ();
      this.funkBankkontoPanel.ResumeLayout ( false );
      this.funkBankkontoPanel.PerformLayout ();
      this.funkAnlagevermoegenPanel.ResumeLayout ( false );
      this.funkAnlagevermoegenPanel.PerformLayout ();
      this.panel1.ResumeLayout ( false );
      this.panel1.PerformLayout ();
      this.davonPositionTabPage.ResumeLayout ( false );
      this.davonPositionTabPage.PerformLayout ();
      ( ( System.ComponentModel.ISupportInitialize ) this.davonGrid ).EndInit ();
      this.davonToolStrip.ResumeLayout ( false );
      this.davonToolStrip.PerformLayout ();
      this.tabPage1.ResumeLayout ( false );
      this.tabPage1.PerformLayout ();
      this.datenToolStrip.ResumeLayout ( false );
      this.datenToolStrip.PerformLayout ();
      this.zuordnungTabPage.ResumeLayout ( false );
      ( ( System.ComponentModel.ISupportInitialize ) this.zuordnungGrid ).EndInit ();
      this.kamTabPage.ResumeLayout ( false );
      this.kamTabPage.PerformLayout ();
      this.kamSelectBankverbindungPanel.ResumeLayout ( false );
      this.kamSelectBankverbindungPanel.PerformLayout ();
      this.kamBankverbindungToolStrip.ResumeLayout ( false );
      this.kamBankverbindungToolStrip.PerformLayout ();
      this.kamSachkontoPanel.ResumeLayout ( false );
      this.kamSachkontoPanel.PerformLayout ();
      this.kamDatumPanel.ResumeLayout ( false );
      this.kamDatumPanel.PerformLayout ();
      this.kamAutoDebiPanel.ResumeLayout ( false );
      this.kamAutoDebiPanel.PerformLayout ();
      ( ( System.ComponentModel.ISupportInitialize ) this.autoprofessionalFlexGrid ).EndInit ();
      this.kamAutoDebToolStrip.ResumeLayout ( false );
      this.kamAutoDebToolStrip.PerformLayout ();
      ( ( System.ComponentModel.ISupportInitialize ) this.kamMandantSettingsBindingSource ).EndInit ();
      ( ( System.ComponentModel.ISupportInitialize ) this.kamBindingSource ).EndInit ();
      ( ( System.ComponentModel.ISupportInitialize ) this.errorProvider ).EndInit ();
      // The final ResumeLayout on the control itself. The tab control is Fill docked, so the
      // layout that follows sizes it to the control.
      this.ResumeLayout ( false );
    }
  }
}
