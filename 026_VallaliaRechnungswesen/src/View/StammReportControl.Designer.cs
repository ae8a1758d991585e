namespace Vallalia.Rechnungswesen.View
{
    partial class StammReportControl
    {
        private System.ComponentModel.IContainer components;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StammReportControl));
            this.baseReportControl = new BaseReportControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.ansichtGroup = new System.Windows.Forms.GroupBox();
            this.ansichtTabControl = new TabControlWithoutTabs();
            this.propertyColumnsContextMenu = new Vallalia.Common.Controls.SelectionContextMenuStrip(this.components);
            this.emptyPage = new System.Windows.Forms.TabPage();
            this.sachkontenPage = new System.Windows.Forms.TabPage();
            this.panel6 = new System.Windows.Forms.Panel();
            this.sachkontenPropertyColumnsGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.panel7 = new System.Windows.Forms.Panel();
            this.sachkontenPropertyColumnsLb = new System.Windows.Forms.Label();
            this.panel5 = new System.Windows.Forms.Panel();
            this.sachkontenKontoFilter = new FilterKontenControl();
            this.sachkontenArchivverbindungenFarblichChk = new System.Windows.Forms.CheckBox();
            this.sachkontenKontoLb = new System.Windows.Forms.Label();
            this.sachkontenArchivverbindungenAnzeigenChk = new System.Windows.Forms.CheckBox();
            this.sachkontenMitHistorieChk = new System.Windows.Forms.CheckBox();
            this.sachkontenSortPanel = new System.Windows.Forms.Panel();
            this.sachkontenSortDescCb = new System.Windows.Forms.ComboBox();
            this.sachkontenSortLb = new System.Windows.Forms.Label();
            this.sachkontenSortColumnCb = new System.Windows.Forms.ComboBox();
            this.personenkontenPage = new System.Windows.Forms.TabPage();
            this.panel3 = new System.Windows.Forms.Panel();
            this.personenkontenPropertyColumnsGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.panel4 = new System.Windows.Forms.Panel();
            this.personenkontenPropertyColumnsLb = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.personenkontenKontoFilter = new FilterKontenControl();
            this.personenkontenKontoLb = new System.Windows.Forms.Label();
            this.personenkontenMitHistorieChk = new System.Windows.Forms.CheckBox();
            this.personenkontenSortPanel = new System.Windows.Forms.Panel();
            this.personenkontenSortDescCb = new System.Windows.Forms.ComboBox();
            this.personenkontenSortLb = new System.Windows.Forms.Label();
            this.personenkontenSortColumnCb = new System.Windows.Forms.ComboBox();
            this.kstktrPage = new System.Windows.Forms.TabPage();
            this.panel10 = new System.Windows.Forms.Panel();
            this.kstktrPropertyColumnsGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.panel11 = new System.Windows.Forms.Panel();
            this.kstktrPropertyColumnsLb = new System.Windows.Forms.Label();
            this.kstktrSortPanel = new System.Windows.Forms.Panel();
            this.kstktrSortDescCb = new System.Windows.Forms.ComboBox();
            this.kstktrSortLb = new System.Windows.Forms.Label();
            this.kstktrSortColumnCb = new System.Windows.Forms.ComboBox();
            this.panel8 = new System.Windows.Forms.Panel();
            this.kstktrKstktrFilter = new FilterSolmerexKtrControl();
            this.kstktrKstktrLb = new System.Windows.Forms.Label();
            this.kstktrMitHistorieChk = new System.Windows.Forms.CheckBox();
            this.gruppekstktrPage = new System.Windows.Forms.TabPage();
            this.panel12 = new System.Windows.Forms.Panel();
            this.gruppekstktrPropertyColumnsGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.panel13 = new System.Windows.Forms.Panel();
            this.gruppekstktrPropertyColumnsLb = new System.Windows.Forms.Label();
            this.gruppekstktrSortPanel = new System.Windows.Forms.Panel();
            this.gruppekstktrSortDescCb = new System.Windows.Forms.ComboBox();
            this.gruppekstktrSortLb = new System.Windows.Forms.Label();
            this.gruppekstktrSortColumnCb = new System.Windows.Forms.ComboBox();
            this.panel9 = new System.Windows.Forms.Panel();
            this.gruppekstktrGruppeTxt = new System.Windows.Forms.TextBox();
            this.gruppekstktrGruppeLb = new System.Windows.Forms.Label();
            this.gruppekstktrMitHistorieChk = new System.Windows.Forms.CheckBox();
            this.hotlineGroup = new System.Windows.Forms.GroupBox();
            this.stammHotlineFromArchivKontenplanNrCb = new System.Windows.Forms.ComboBox();
            this.stammHotlineFromArchivKontenplanNrLb = new System.Windows.Forms.Label();
            this.stammHotlineFromArchivLb = new System.Windows.Forms.Label();
            this.stammHotlineFromArchivCb = new System.Windows.Forms.ComboBox();
            this.stammHotlineShowObjectIdsChk = new System.Windows.Forms.CheckBox();
            this.sachkontenBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.personenkontenBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.stammBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.kstktrBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.gruppekstktrBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.baseReportControl.ExtendedPanel.SuspendLayout();
            this.baseReportControl.SuspendLayout();
            this.panel1.SuspendLayout();
            this.ansichtGroup.SuspendLayout();
            this.ansichtTabControl.SuspendLayout();
            this.sachkontenPage.SuspendLayout();
            this.panel6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sachkontenPropertyColumnsGrid)).BeginInit();
            this.panel7.SuspendLayout();
            this.panel5.SuspendLayout();
            this.sachkontenSortPanel.SuspendLayout();
            this.personenkontenPage.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.personenkontenPropertyColumnsGrid)).BeginInit();
            this.panel4.SuspendLayout();
            this.panel2.SuspendLayout();
            this.personenkontenSortPanel.SuspendLayout();
            this.kstktrPage.SuspendLayout();
            this.panel10.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kstktrPropertyColumnsGrid)).BeginInit();
            this.panel11.SuspendLayout();
            this.kstktrSortPanel.SuspendLayout();
            this.panel8.SuspendLayout();
            this.gruppekstktrPage.SuspendLayout();
            this.panel12.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gruppekstktrPropertyColumnsGrid)).BeginInit();
            this.panel13.SuspendLayout();
            this.gruppekstktrSortPanel.SuspendLayout();
            this.panel9.SuspendLayout();
            this.hotlineGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sachkontenBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.personenkontenBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.stammBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kstktrBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gruppekstktrBindingSource)).BeginInit();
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
            this.baseReportControl.ExtendedPanel.Size = new System.Drawing.Size(400, 324);
            this.baseReportControl.ExtendedPanel.TabIndex = 1;
            this.baseReportControl.ForeColor = System.Drawing.SystemColors.WindowText;
            this.baseReportControl.Location = new System.Drawing.Point(0, 0);
            this.baseReportControl.Name = "baseReportControl";
            this.baseReportControl.Report = null;
            this.baseReportControl.ReportSettings = null;
            this.baseReportControl.Size = new System.Drawing.Size(400, 585);
            this.baseReportControl.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.ansichtGroup);
            this.panel1.Controls.Add(this.hotlineGroup);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(400, 324);
            this.panel1.TabIndex = 2;
            // 
            // ansichtGroup
            // 
            this.ansichtGroup.Controls.Add(this.ansichtTabControl);
            this.ansichtGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ansichtGroup.Location = new System.Drawing.Point(0, 0);
            this.ansichtGroup.Name = "ansichtGroup";
            this.ansichtGroup.Size = new System.Drawing.Size(400, 256);
            this.ansichtGroup.TabIndex = 0;
            this.ansichtGroup.TabStop = false;
            this.ansichtGroup.Text = "Auswertungskriterien";
            // 
            // ansichtTabControl
            // 
            this.ansichtTabControl.ContextMenuStrip = this.propertyColumnsContextMenu;
            this.ansichtTabControl.Controls.Add(this.emptyPage);
            this.ansichtTabControl.Controls.Add(this.sachkontenPage);
            this.ansichtTabControl.Controls.Add(this.personenkontenPage);
            this.ansichtTabControl.Controls.Add(this.kstktrPage);
            this.ansichtTabControl.Controls.Add(this.gruppekstktrPage);
            this.ansichtTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ansichtTabControl.Location = new System.Drawing.Point(3, 16);
            this.ansichtTabControl.Name = "ansichtTabControl";
            this.ansichtTabControl.SelectedIndex = 0;
            this.ansichtTabControl.Size = new System.Drawing.Size(394, 237);
            this.ansichtTabControl.TabIndex = 0;
            // 
            // propertyColumnsContextMenu
            // 
            this.propertyColumnsContextMenu.Name = "sachkontenPropertyColumnsContextMenu";
            this.propertyColumnsContextMenu.Size = new System.Drawing.Size(258, 98);
            // 
            // emptyPage
            // 
            this.emptyPage.Location = new System.Drawing.Point(4, 22);
            this.emptyPage.Name = "emptyPage";
            this.emptyPage.Size = new System.Drawing.Size(386, 211);
            this.emptyPage.TabIndex = 2;
            this.emptyPage.Text = "[Empty]";
            this.emptyPage.UseVisualStyleBackColor = true;
            // 
            // sachkontenPage
            // 
            this.sachkontenPage.AutoScroll = true;
            this.sachkontenPage.Controls.Add(this.panel6);
            this.sachkontenPage.Controls.Add(this.panel5);
            this.sachkontenPage.Controls.Add(this.sachkontenSortPanel);
            this.sachkontenPage.Location = new System.Drawing.Point(4, 22);
            this.sachkontenPage.Name = "sachkontenPage";
            this.sachkontenPage.Size = new System.Drawing.Size(386, 211);
            this.sachkontenPage.TabIndex = 3;
            this.sachkontenPage.Text = "[Sachkonten]";
            this.sachkontenPage.UseVisualStyleBackColor = true;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.sachkontenPropertyColumnsGrid);
            this.panel6.Controls.Add(this.panel7);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel6.Location = new System.Drawing.Point(0, 74);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(386, 103);
            this.panel6.TabIndex = 8;
            // 
            // sachkontenPropertyColumnsGrid
            // 
            this.sachkontenPropertyColumnsGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.sachkontenPropertyColumnsGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.sachkontenPropertyColumnsGrid.AutoGenerateColumns = false;
            this.sachkontenPropertyColumnsGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
            this.sachkontenPropertyColumnsGrid.ColumnInfo = resources.GetString("sachkontenPropertyColumnsGrid.ColumnInfo");
            this.sachkontenPropertyColumnsGrid.ContextMenuStrip = this.propertyColumnsContextMenu;
            this.sachkontenPropertyColumnsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sachkontenPropertyColumnsGrid.ExtendLastCol = true;
            this.sachkontenPropertyColumnsGrid.Location = new System.Drawing.Point(79, 0);
            this.sachkontenPropertyColumnsGrid.Name = "sachkontenPropertyColumnsGrid";
            this.sachkontenPropertyColumnsGrid.Rows.Count = 1;
            this.sachkontenPropertyColumnsGrid.Rows.DefaultSize = 17;
            this.sachkontenPropertyColumnsGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            this.sachkontenPropertyColumnsGrid.Size = new System.Drawing.Size(307, 103);
            this.sachkontenPropertyColumnsGrid.StyleInfo = resources.GetString("sachkontenPropertyColumnsGrid.StyleInfo");
            this.sachkontenPropertyColumnsGrid.TabIndex = 6;
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.sachkontenPropertyColumnsLb);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel7.Location = new System.Drawing.Point(0, 0);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(79, 103);
            this.panel7.TabIndex = 0;
            // 
            // sachkontenPropertyColumnsLb
            // 
            this.sachkontenPropertyColumnsLb.AutoSize = true;
            this.sachkontenPropertyColumnsLb.Location = new System.Drawing.Point(3, 3);
            this.sachkontenPropertyColumnsLb.Name = "sachkontenPropertyColumnsLb";
            this.sachkontenPropertyColumnsLb.Size = new System.Drawing.Size(43, 13);
            this.sachkontenPropertyColumnsLb.TabIndex = 5;
            this.sachkontenPropertyColumnsLb.Text = "Spalten";
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.sachkontenKontoFilter);
            this.panel5.Controls.Add(this.sachkontenArchivverbindungenFarblichChk);
            this.panel5.Controls.Add(this.sachkontenKontoLb);
            this.panel5.Controls.Add(this.sachkontenArchivverbindungenAnzeigenChk);
            this.panel5.Controls.Add(this.sachkontenMitHistorieChk);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel5.Location = new System.Drawing.Point(0, 0);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(386, 74);
            this.panel5.TabIndex = 7;
            // 
            // sachkontenKontoFilter
            // 
            this.sachkontenKontoFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.sachkontenKontoFilter.Location = new System.Drawing.Point(85, 2);
            this.sachkontenKontoFilter.Name = "sachkontenKontoFilter";
            this.sachkontenKontoFilter.Size = new System.Drawing.Size(296, 23);
            this.sachkontenKontoFilter.TabIndex = 5;
            // 
            // sachkontenArchivverbindungenFarblichChk
            // 
            this.sachkontenArchivverbindungenFarblichChk.AutoSize = true;
            this.sachkontenArchivverbindungenFarblichChk.Location = new System.Drawing.Point(232, 52);
            this.sachkontenArchivverbindungenFarblichChk.Name = "sachkontenArchivverbindungenFarblichChk";
            this.sachkontenArchivverbindungenFarblichChk.Size = new System.Drawing.Size(123, 17);
            this.sachkontenArchivverbindungenFarblichChk.TabIndex = 4;
            this.sachkontenArchivverbindungenFarblichChk.Text = "farblich hervorheben";
            this.sachkontenArchivverbindungenFarblichChk.UseVisualStyleBackColor = true;
            // 
            // sachkontenKontoLb
            // 
            this.sachkontenKontoLb.AutoSize = true;
            this.sachkontenKontoLb.Location = new System.Drawing.Point(3, 6);
            this.sachkontenKontoLb.Name = "sachkontenKontoLb";
            this.sachkontenKontoLb.Size = new System.Drawing.Size(76, 13);
            this.sachkontenKontoLb.TabIndex = 0;
            this.sachkontenKontoLb.Text = "Kontenbereich";
            // 
            // sachkontenArchivverbindungenAnzeigenChk
            // 
            this.sachkontenArchivverbindungenAnzeigenChk.AutoSize = true;
            this.sachkontenArchivverbindungenAnzeigenChk.Location = new System.Drawing.Point(85, 52);
            this.sachkontenArchivverbindungenAnzeigenChk.Name = "sachkontenArchivverbindungenAnzeigenChk";
            this.sachkontenArchivverbindungenAnzeigenChk.Size = new System.Drawing.Size(141, 17);
            this.sachkontenArchivverbindungenAnzeigenChk.TabIndex = 3;
            this.sachkontenArchivverbindungenAnzeigenChk.Text = "Archivverbund anzeigen";
            this.sachkontenArchivverbindungenAnzeigenChk.UseVisualStyleBackColor = true;
            // 
            // sachkontenMitHistorieChk
            // 
            this.sachkontenMitHistorieChk.AutoSize = true;
            this.sachkontenMitHistorieChk.Location = new System.Drawing.Point(85, 29);
            this.sachkontenMitHistorieChk.Name = "sachkontenMitHistorieChk";
            this.sachkontenMitHistorieChk.Size = new System.Drawing.Size(161, 17);
            this.sachkontenMitHistorieChk.TabIndex = 2;
            this.sachkontenMitHistorieChk.Text = "mit Stammdatenveränderung";
            this.sachkontenMitHistorieChk.UseVisualStyleBackColor = true;
            // 
            // sachkontenSortPanel
            // 
            this.sachkontenSortPanel.Controls.Add(this.sachkontenSortDescCb);
            this.sachkontenSortPanel.Controls.Add(this.sachkontenSortLb);
            this.sachkontenSortPanel.Controls.Add(this.sachkontenSortColumnCb);
            this.sachkontenSortPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.sachkontenSortPanel.Location = new System.Drawing.Point(0, 177);
            this.sachkontenSortPanel.Name = "sachkontenSortPanel";
            this.sachkontenSortPanel.Size = new System.Drawing.Size(386, 34);
            this.sachkontenSortPanel.TabIndex = 5;
            // 
            // sachkontenSortDescCb
            // 
            this.sachkontenSortDescCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.sachkontenSortDescCb.FormattingEnabled = true;
            this.sachkontenSortDescCb.Location = new System.Drawing.Point(286, 6);
            this.sachkontenSortDescCb.Name = "sachkontenSortDescCb";
            this.sachkontenSortDescCb.Size = new System.Drawing.Size(95, 21);
            this.sachkontenSortDescCb.TabIndex = 26;
            this.sachkontenSortDescCb.SelectionChangeCommitted += new System.EventHandler(this.SachkontenCbs_SelectionChangeCommitted);
            // 
            // sachkontenSortLb
            // 
            this.sachkontenSortLb.AutoSize = true;
            this.sachkontenSortLb.Location = new System.Drawing.Point(3, 9);
            this.sachkontenSortLb.Name = "sachkontenSortLb";
            this.sachkontenSortLb.Size = new System.Drawing.Size(55, 13);
            this.sachkontenSortLb.TabIndex = 24;
            this.sachkontenSortLb.Text = "Sortierung";
            // 
            // sachkontenSortColumnCb
            // 
            this.sachkontenSortColumnCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.sachkontenSortColumnCb.FormattingEnabled = true;
            this.sachkontenSortColumnCb.Location = new System.Drawing.Point(85, 6);
            this.sachkontenSortColumnCb.Name = "sachkontenSortColumnCb";
            this.sachkontenSortColumnCb.Size = new System.Drawing.Size(195, 21);
            this.sachkontenSortColumnCb.TabIndex = 25;
            this.sachkontenSortColumnCb.SelectionChangeCommitted += new System.EventHandler(this.SachkontenCbs_SelectionChangeCommitted);
            // 
            // personenkontenPage
            // 
            this.personenkontenPage.AutoScroll = true;
            this.personenkontenPage.Controls.Add(this.panel3);
            this.personenkontenPage.Controls.Add(this.panel2);
            this.personenkontenPage.Controls.Add(this.personenkontenSortPanel);
            this.personenkontenPage.Location = new System.Drawing.Point(4, 22);
            this.personenkontenPage.Name = "personenkontenPage";
            this.personenkontenPage.Size = new System.Drawing.Size(386, 211);
            this.personenkontenPage.TabIndex = 4;
            this.personenkontenPage.Text = "[Personenkonten]";
            this.personenkontenPage.UseVisualStyleBackColor = true;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.personenkontenPropertyColumnsGrid);
            this.panel3.Controls.Add(this.panel4);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(0, 50);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(386, 127);
            this.panel3.TabIndex = 11;
            // 
            // personenkontenPropertyColumnsGrid
            // 
            this.personenkontenPropertyColumnsGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.personenkontenPropertyColumnsGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.personenkontenPropertyColumnsGrid.AutoGenerateColumns = false;
            this.personenkontenPropertyColumnsGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
            this.personenkontenPropertyColumnsGrid.ColumnInfo = resources.GetString("personenkontenPropertyColumnsGrid.ColumnInfo");
            this.personenkontenPropertyColumnsGrid.ContextMenuStrip = this.propertyColumnsContextMenu;
            this.personenkontenPropertyColumnsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.personenkontenPropertyColumnsGrid.ExtendLastCol = true;
            this.personenkontenPropertyColumnsGrid.Location = new System.Drawing.Point(79, 0);
            this.personenkontenPropertyColumnsGrid.Name = "personenkontenPropertyColumnsGrid";
            this.personenkontenPropertyColumnsGrid.Rows.Count = 1;
            this.personenkontenPropertyColumnsGrid.Rows.DefaultSize = 17;
            this.personenkontenPropertyColumnsGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            this.personenkontenPropertyColumnsGrid.Size = new System.Drawing.Size(307, 127);
            this.personenkontenPropertyColumnsGrid.StyleInfo = resources.GetString("personenkontenPropertyColumnsGrid.StyleInfo");
            this.personenkontenPropertyColumnsGrid.TabIndex = 8;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.personenkontenPropertyColumnsLb);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel4.Location = new System.Drawing.Point(0, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(79, 127);
            this.panel4.TabIndex = 9;
            // 
            // personenkontenPropertyColumnsLb
            // 
            this.personenkontenPropertyColumnsLb.AutoSize = true;
            this.personenkontenPropertyColumnsLb.Location = new System.Drawing.Point(3, 3);
            this.personenkontenPropertyColumnsLb.Name = "personenkontenPropertyColumnsLb";
            this.personenkontenPropertyColumnsLb.Size = new System.Drawing.Size(43, 13);
            this.personenkontenPropertyColumnsLb.TabIndex = 9;
            this.personenkontenPropertyColumnsLb.Text = "Spalten";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.personenkontenKontoFilter);
            this.panel2.Controls.Add(this.personenkontenKontoLb);
            this.panel2.Controls.Add(this.personenkontenMitHistorieChk);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(386, 50);
            this.panel2.TabIndex = 10;
            // 
            // personenkontenKontoFilter
            // 
            this.personenkontenKontoFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.personenkontenKontoFilter.Location = new System.Drawing.Point(85, 2);
            this.personenkontenKontoFilter.Name = "personenkontenKontoFilter";
            this.personenkontenKontoFilter.Size = new System.Drawing.Size(296, 23);
            this.personenkontenKontoFilter.TabIndex = 8;
            // 
            // personenkontenKontoLb
            // 
            this.personenkontenKontoLb.AutoSize = true;
            this.personenkontenKontoLb.Location = new System.Drawing.Point(3, 6);
            this.personenkontenKontoLb.Name = "personenkontenKontoLb";
            this.personenkontenKontoLb.Size = new System.Drawing.Size(76, 13);
            this.personenkontenKontoLb.TabIndex = 6;
            this.personenkontenKontoLb.Text = "Kontenbereich";
            // 
            // personenkontenMitHistorieChk
            // 
            this.personenkontenMitHistorieChk.AutoSize = true;
            this.personenkontenMitHistorieChk.Location = new System.Drawing.Point(85, 29);
            this.personenkontenMitHistorieChk.Name = "personenkontenMitHistorieChk";
            this.personenkontenMitHistorieChk.Size = new System.Drawing.Size(161, 17);
            this.personenkontenMitHistorieChk.TabIndex = 7;
            this.personenkontenMitHistorieChk.Text = "mit Stammdatenveränderung";
            this.personenkontenMitHistorieChk.UseVisualStyleBackColor = true;
            // 
            // personenkontenSortPanel
            // 
            this.personenkontenSortPanel.Controls.Add(this.personenkontenSortDescCb);
            this.personenkontenSortPanel.Controls.Add(this.personenkontenSortLb);
            this.personenkontenSortPanel.Controls.Add(this.personenkontenSortColumnCb);
            this.personenkontenSortPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.personenkontenSortPanel.Location = new System.Drawing.Point(0, 177);
            this.personenkontenSortPanel.Name = "personenkontenSortPanel";
            this.personenkontenSortPanel.Size = new System.Drawing.Size(386, 34);
            this.personenkontenSortPanel.TabIndex = 10;
            // 
            // personenkontenSortDescCb
            // 
            this.personenkontenSortDescCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.personenkontenSortDescCb.FormattingEnabled = true;
            this.personenkontenSortDescCb.Location = new System.Drawing.Point(286, 6);
            this.personenkontenSortDescCb.Name = "personenkontenSortDescCb";
            this.personenkontenSortDescCb.Size = new System.Drawing.Size(95, 21);
            this.personenkontenSortDescCb.TabIndex = 29;
            this.personenkontenSortDescCb.SelectionChangeCommitted += new System.EventHandler(this.PersonenkontenCbs_SelectionChangeCommitted);
            // 
            // personenkontenSortLb
            // 
            this.personenkontenSortLb.AutoSize = true;
            this.personenkontenSortLb.Location = new System.Drawing.Point(3, 9);
            this.personenkontenSortLb.Name = "personenkontenSortLb";
            this.personenkontenSortLb.Size = new System.Drawing.Size(55, 13);
            this.personenkontenSortLb.TabIndex = 27;
            this.personenkontenSortLb.Text = "Sortierung";
            // 
            // personenkontenSortColumnCb
            // 
            this.personenkontenSortColumnCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.personenkontenSortColumnCb.FormattingEnabled = true;
            this.personenkontenSortColumnCb.Location = new System.Drawing.Point(85, 6);
            this.personenkontenSortColumnCb.Name = "personenkontenSortColumnCb";
            this.personenkontenSortColumnCb.Size = new System.Drawing.Size(195, 21);
            this.personenkontenSortColumnCb.TabIndex = 28;
            this.personenkontenSortColumnCb.SelectionChangeCommitted += new System.EventHandler(this.PersonenkontenCbs_SelectionChangeCommitted);
            // 
            // kstktrPage
            // 
            this.kstktrPage.Controls.Add(this.panel10);
            this.kstktrPage.Controls.Add(this.kstktrSortPanel);
            this.kstktrPage.Controls.Add(this.panel8);
            this.kstktrPage.Location = new System.Drawing.Point(4, 22);
            this.kstktrPage.Name = "kstktrPage";
            this.kstktrPage.Size = new System.Drawing.Size(386, 211);
            this.kstktrPage.TabIndex = 5;
            this.kstktrPage.Text = "[Kostenstellen/-träger]";
            this.kstktrPage.UseVisualStyleBackColor = true;
            // 
            // panel10
            // 
            this.panel10.Controls.Add(this.kstktrPropertyColumnsGrid);
            this.panel10.Controls.Add(this.panel11);
            this.panel10.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel10.Location = new System.Drawing.Point(0, 50);
            this.panel10.Name = "panel10";
            this.panel10.Size = new System.Drawing.Size(386, 127);
            this.panel10.TabIndex = 1;
            // 
            // kstktrPropertyColumnsGrid
            // 
            this.kstktrPropertyColumnsGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.kstktrPropertyColumnsGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.kstktrPropertyColumnsGrid.AutoGenerateColumns = false;
            this.kstktrPropertyColumnsGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
            this.kstktrPropertyColumnsGrid.ColumnInfo = resources.GetString("kstktrPropertyColumnsGrid.ColumnInfo");
            this.kstktrPropertyColumnsGrid.ContextMenuStrip = this.propertyColumnsContextMenu;
            this.kstktrPropertyColumnsGrid.Cursor = System.Windows.Forms.Cursors.Default;
            this.kstktrPropertyColumnsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kstktrPropertyColumnsGrid.ExtendLastCol = true;
            this.kstktrPropertyColumnsGrid.Location = new System.Drawing.Point(79, 0);
            this.kstktrPropertyColumnsGrid.Name = "kstktrPropertyColumnsGrid";
            this.kstktrPropertyColumnsGrid.Rows.Count = 1;
            this.kstktrPropertyColumnsGrid.Rows.DefaultSize = 17;
            this.kstktrPropertyColumnsGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            this.kstktrPropertyColumnsGrid.Size = new System.Drawing.Size(307, 127);
            this.kstktrPropertyColumnsGrid.StyleInfo = resources.GetString("kstktrPropertyColumnsGrid.StyleInfo");
            this.kstktrPropertyColumnsGrid.TabIndex = 1;
            // 
            // panel11
            // 
            this.panel11.Controls.Add(this.kstktrPropertyColumnsLb);
            this.panel11.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel11.Location = new System.Drawing.Point(0, 0);
            this.panel11.Name = "panel11";
            this.panel11.Size = new System.Drawing.Size(79, 127);
            this.panel11.TabIndex = 0;
            // 
            // kstktrPropertyColumnsLb
            // 
            this.kstktrPropertyColumnsLb.AutoSize = true;
            this.kstktrPropertyColumnsLb.Location = new System.Drawing.Point(3, 3);
            this.kstktrPropertyColumnsLb.Name = "kstktrPropertyColumnsLb";
            this.kstktrPropertyColumnsLb.Size = new System.Drawing.Size(43, 13);
            this.kstktrPropertyColumnsLb.TabIndex = 9;
            this.kstktrPropertyColumnsLb.Text = "Spalten";
            // 
            // kstktrSortPanel
            // 
            this.kstktrSortPanel.Controls.Add(this.kstktrSortDescCb);
            this.kstktrSortPanel.Controls.Add(this.kstktrSortLb);
            this.kstktrSortPanel.Controls.Add(this.kstktrSortColumnCb);
            this.kstktrSortPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.kstktrSortPanel.Location = new System.Drawing.Point(0, 177);
            this.kstktrSortPanel.Name = "kstktrSortPanel";
            this.kstktrSortPanel.Size = new System.Drawing.Size(386, 34);
            this.kstktrSortPanel.TabIndex = 2;
            // 
            // kstktrSortDescCb
            // 
            this.kstktrSortDescCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.kstktrSortDescCb.FormattingEnabled = true;
            this.kstktrSortDescCb.Location = new System.Drawing.Point(286, 6);
            this.kstktrSortDescCb.Name = "kstktrSortDescCb";
            this.kstktrSortDescCb.Size = new System.Drawing.Size(95, 21);
            this.kstktrSortDescCb.TabIndex = 2;
            this.kstktrSortDescCb.SelectionChangeCommitted += new System.EventHandler(this.KstktrSortColumnCb_SelectionChangeCommitted);
            // 
            // kstktrSortLb
            // 
            this.kstktrSortLb.AutoSize = true;
            this.kstktrSortLb.Location = new System.Drawing.Point(3, 9);
            this.kstktrSortLb.Name = "kstktrSortLb";
            this.kstktrSortLb.Size = new System.Drawing.Size(55, 13);
            this.kstktrSortLb.TabIndex = 0;
            this.kstktrSortLb.Text = "Sortierung";
            // 
            // kstktrSortColumnCb
            // 
            this.kstktrSortColumnCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.kstktrSortColumnCb.FormattingEnabled = true;
            this.kstktrSortColumnCb.Location = new System.Drawing.Point(85, 6);
            this.kstktrSortColumnCb.Name = "kstktrSortColumnCb";
            this.kstktrSortColumnCb.Size = new System.Drawing.Size(195, 21);
            this.kstktrSortColumnCb.TabIndex = 1;
            this.kstktrSortColumnCb.SelectionChangeCommitted += new System.EventHandler(this.KstktrSortColumnCb_SelectionChangeCommitted);
            // 
            // panel8
            // 
            this.panel8.Controls.Add(this.kstktrKstktrFilter);
            this.panel8.Controls.Add(this.kstktrKstktrLb);
            this.panel8.Controls.Add(this.kstktrMitHistorieChk);
            this.panel8.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel8.Location = new System.Drawing.Point(0, 0);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(386, 50);
            this.panel8.TabIndex = 0;
            // 
            // kstktrKstktrFilter
            // 
            this.kstktrKstktrFilter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kstktrKstktrFilter.Location = new System.Drawing.Point(85, 2);
            this.kstktrKstktrFilter.Name = "kstktrKstktrFilter";
            this.kstktrKstktrFilter.Size = new System.Drawing.Size(296, 23);
            this.kstktrKstktrFilter.TabIndex = 1;
            // 
            // kstktrKstktrLb
            // 
            this.kstktrKstktrLb.AutoSize = true;
            this.kstktrKstktrLb.Location = new System.Drawing.Point(3, 6);
            this.kstktrKstktrLb.Name = "kstktrKstktrLb";
            this.kstktrKstktrLb.Size = new System.Drawing.Size(43, 13);
            this.kstktrKstktrLb.TabIndex = 0;
            this.kstktrKstktrLb.Text = "Bereich";
            // 
            // kstktrMitHistorieChk
            // 
            this.kstktrMitHistorieChk.AutoSize = true;
            this.kstktrMitHistorieChk.Location = new System.Drawing.Point(85, 29);
            this.kstktrMitHistorieChk.Name = "kstktrMitHistorieChk";
            this.kstktrMitHistorieChk.Size = new System.Drawing.Size(161, 17);
            this.kstktrMitHistorieChk.TabIndex = 2;
            this.kstktrMitHistorieChk.Text = "mit Stammdatenveränderung";
            this.kstktrMitHistorieChk.UseVisualStyleBackColor = true;
            // 
            // gruppekstktrPage
            // 
            this.gruppekstktrPage.Controls.Add(this.panel12);
            this.gruppekstktrPage.Controls.Add(this.gruppekstktrSortPanel);
            this.gruppekstktrPage.Controls.Add(this.panel9);
            this.gruppekstktrPage.Location = new System.Drawing.Point(4, 22);
            this.gruppekstktrPage.Name = "gruppekstktrPage";
            this.gruppekstktrPage.Size = new System.Drawing.Size(386, 211);
            this.gruppekstktrPage.TabIndex = 6;
            this.gruppekstktrPage.Text = "[Gruppe Solmerex/Ktr]";
            this.gruppekstktrPage.UseVisualStyleBackColor = true;
            // 
            // panel12
            // 
            this.panel12.Controls.Add(this.gruppekstktrPropertyColumnsGrid);
            this.panel12.Controls.Add(this.panel13);
            this.panel12.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel12.Location = new System.Drawing.Point(0, 50);
            this.panel12.Name = "panel12";
            this.panel12.Size = new System.Drawing.Size(386, 127);
            this.panel12.TabIndex = 1;
            // 
            // gruppekstktrPropertyColumnsGrid
            // 
            this.gruppekstktrPropertyColumnsGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.gruppekstktrPropertyColumnsGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.gruppekstktrPropertyColumnsGrid.AutoGenerateColumns = false;
            this.gruppekstktrPropertyColumnsGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
            this.gruppekstktrPropertyColumnsGrid.ColumnInfo = resources.GetString("gruppekstktrPropertyColumnsGrid.ColumnInfo");
            this.gruppekstktrPropertyColumnsGrid.ContextMenuStrip = this.propertyColumnsContextMenu;
            this.gruppekstktrPropertyColumnsGrid.Cursor = System.Windows.Forms.Cursors.Default;
            this.gruppekstktrPropertyColumnsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gruppekstktrPropertyColumnsGrid.ExtendLastCol = true;
            this.gruppekstktrPropertyColumnsGrid.Location = new System.Drawing.Point(79, 0);
            this.gruppekstktrPropertyColumnsGrid.Name = "gruppekstktrPropertyColumnsGrid";
            this.gruppekstktrPropertyColumnsGrid.Rows.Count = 1;
            this.gruppekstktrPropertyColumnsGrid.Rows.DefaultSize = 17;
            this.gruppekstktrPropertyColumnsGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            this.gruppekstktrPropertyColumnsGrid.Size = new System.Drawing.Size(307, 127);
            this.gruppekstktrPropertyColumnsGrid.StyleInfo = resources.GetString("gruppekstktrPropertyColumnsGrid.StyleInfo");
            this.gruppekstktrPropertyColumnsGrid.TabIndex = 0;
            // 
            // panel13
            // 
            this.panel13.Controls.Add(this.gruppekstktrPropertyColumnsLb);
            this.panel13.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel13.Location = new System.Drawing.Point(0, 0);
            this.panel13.Name = "panel13";
            this.panel13.Size = new System.Drawing.Size(79, 127);
            this.panel13.TabIndex = 0;
            // 
            // gruppekstktrPropertyColumnsLb
            // 
            this.gruppekstktrPropertyColumnsLb.AutoSize = true;
            this.gruppekstktrPropertyColumnsLb.Location = new System.Drawing.Point(3, 3);
            this.gruppekstktrPropertyColumnsLb.Name = "gruppekstktrPropertyColumnsLb";
            this.gruppekstktrPropertyColumnsLb.Size = new System.Drawing.Size(43, 13);
            this.gruppekstktrPropertyColumnsLb.TabIndex = 0;
            this.gruppekstktrPropertyColumnsLb.Text = "Spalten";
            // 
            // gruppekstktrSortPanel
            // 
            this.gruppekstktrSortPanel.Controls.Add(this.gruppekstktrSortDescCb);
            this.gruppekstktrSortPanel.Controls.Add(this.gruppekstktrSortLb);
            this.gruppekstktrSortPanel.Controls.Add(this.gruppekstktrSortColumnCb);
            this.gruppekstktrSortPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.gruppekstktrSortPanel.Location = new System.Drawing.Point(0, 177);
            this.gruppekstktrSortPanel.Name = "gruppekstktrSortPanel";
            this.gruppekstktrSortPanel.Size = new System.Drawing.Size(386, 34);
            this.gruppekstktrSortPanel.TabIndex = 2;
            // 
            // gruppekstktrSortDescCb
            // 
            this.gruppekstktrSortDescCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.gruppekstktrSortDescCb.FormattingEnabled = true;
            this.gruppekstktrSortDescCb.Location = new System.Drawing.Point(286, 6);
            this.gruppekstktrSortDescCb.Name = "gruppekstktrSortDescCb";
            this.gruppekstktrSortDescCb.Size = new System.Drawing.Size(95, 21);
            this.gruppekstktrSortDescCb.TabIndex = 2;
            this.gruppekstktrSortDescCb.SelectionChangeCommitted += new System.EventHandler(this.GruppekstktrSortColumnCb_SelectionChangeCommitted);
            // 
            // gruppekstktrSortLb
            // 
            this.gruppekstktrSortLb.AutoSize = true;
            this.gruppekstktrSortLb.Location = new System.Drawing.Point(3, 9);
            this.gruppekstktrSortLb.Name = "gruppekstktrSortLb";
            this.gruppekstktrSortLb.Size = new System.Drawing.Size(55, 13);
            this.gruppekstktrSortLb.TabIndex = 0;
            this.gruppekstktrSortLb.Text = "Sortierung";
            // 
            // gruppekstktrSortColumnCb
            // 
            this.gruppekstktrSortColumnCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.gruppekstktrSortColumnCb.FormattingEnabled = true;
            this.gruppekstktrSortColumnCb.Location = new System.Drawing.Point(85, 6);
            this.gruppekstktrSortColumnCb.Name = "gruppekstktrSortColumnCb";
            this.gruppekstktrSortColumnCb.Size = new System.Drawing.Size(195, 21);
            this.gruppekstktrSortColumnCb.TabIndex = 1;
            this.gruppekstktrSortColumnCb.SelectionChangeCommitted += new System.EventHandler(this.GruppekstktrSortColumnCb_SelectionChangeCommitted);
            // 
            // panel9
            // 
            this.panel9.Controls.Add(this.gruppekstktrGruppeTxt);
            this.panel9.Controls.Add(this.gruppekstktrGruppeLb);
            this.panel9.Controls.Add(this.gruppekstktrMitHistorieChk);
            this.panel9.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel9.Location = new System.Drawing.Point(0, 0);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(386, 50);
            this.panel9.TabIndex = 0;
            // 
            // gruppekstktrGruppeTxt
            // 
            this.gruppekstktrGruppeTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gruppekstktrGruppeTxt.Location = new System.Drawing.Point(85, 4);
            this.gruppekstktrGruppeTxt.Name = "gruppekstktrGruppeTxt";
            this.gruppekstktrGruppeTxt.Size = new System.Drawing.Size(296, 20);
            this.gruppekstktrGruppeTxt.TabIndex = 1;
            // 
            // gruppekstktrGruppeLb
            // 
            this.gruppekstktrGruppeLb.AutoSize = true;
            this.gruppekstktrGruppeLb.Location = new System.Drawing.Point(3, 6);
            this.gruppekstktrGruppeLb.Name = "gruppekstktrGruppeLb";
            this.gruppekstktrGruppeLb.Size = new System.Drawing.Size(43, 13);
            this.gruppekstktrGruppeLb.TabIndex = 0;
            this.gruppekstktrGruppeLb.Text = "Bereich";
            // 
            // gruppekstktrMitHistorieChk
            // 
            this.gruppekstktrMitHistorieChk.AutoSize = true;
            this.gruppekstktrMitHistorieChk.Location = new System.Drawing.Point(85, 29);
            this.gruppekstktrMitHistorieChk.Name = "gruppekstktrMitHistorieChk";
            this.gruppekstktrMitHistorieChk.Size = new System.Drawing.Size(161, 17);
            this.gruppekstktrMitHistorieChk.TabIndex = 2;
            this.gruppekstktrMitHistorieChk.Text = "mit Stammdatenveränderung";
            this.gruppekstktrMitHistorieChk.UseVisualStyleBackColor = true;
            // 
            // hotlineGroup
            // 
            this.hotlineGroup.Controls.Add(this.stammHotlineFromArchivKontenplanNrCb);
            this.hotlineGroup.Controls.Add(this.stammHotlineFromArchivKontenplanNrLb);
            this.hotlineGroup.Controls.Add(this.stammHotlineFromArchivLb);
            this.hotlineGroup.Controls.Add(this.stammHotlineFromArchivCb);
            this.hotlineGroup.Controls.Add(this.stammHotlineShowObjectIdsChk);
            this.hotlineGroup.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.hotlineGroup.Location = new System.Drawing.Point(0, 256);
            this.hotlineGroup.Name = "hotlineGroup";
            this.hotlineGroup.Size = new System.Drawing.Size(400, 68);
            this.hotlineGroup.TabIndex = 1;
            this.hotlineGroup.TabStop = false;
            this.hotlineGroup.Text = "Hotlinemodus";
            // 
            // stammHotlineFromArchivKontenplanNrCb
            // 
            this.stammHotlineFromArchivKontenplanNrCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.stammHotlineFromArchivKontenplanNrCb.FormattingEnabled = true;
            this.stammHotlineFromArchivKontenplanNrCb.Location = new System.Drawing.Point(271, 42);
            this.stammHotlineFromArchivKontenplanNrCb.Name = "stammHotlineFromArchivKontenplanNrCb";
            this.stammHotlineFromArchivKontenplanNrCb.Size = new System.Drawing.Size(70, 21);
            this.stammHotlineFromArchivKontenplanNrCb.TabIndex = 4;
            this.stammHotlineFromArchivKontenplanNrCb.SelectionChangeCommitted += new System.EventHandler(this.StammCbs_SelectionChangeCommitted);
            // 
            // stammHotlineFromArchivKontenplanNrLb
            // 
            this.stammHotlineFromArchivKontenplanNrLb.AutoSize = true;
            this.stammHotlineFromArchivKontenplanNrLb.Location = new System.Drawing.Point(184, 45);
            this.stammHotlineFromArchivKontenplanNrLb.Name = "stammHotlineFromArchivKontenplanNrLb";
            this.stammHotlineFromArchivKontenplanNrLb.Size = new System.Drawing.Size(81, 13);
            this.stammHotlineFromArchivKontenplanNrLb.TabIndex = 3;
            this.stammHotlineFromArchivKontenplanNrLb.Text = "laut Kontenplan";
            // 
            // stammHotlineFromArchivLb
            // 
            this.stammHotlineFromArchivLb.AutoSize = true;
            this.stammHotlineFromArchivLb.Location = new System.Drawing.Point(6, 45);
            this.stammHotlineFromArchivLb.Name = "stammHotlineFromArchivLb";
            this.stammHotlineFromArchivLb.Size = new System.Drawing.Size(94, 13);
            this.stammHotlineFromArchivLb.TabIndex = 2;
            this.stammHotlineFromArchivLb.Text = "Konten aus Archiv";
            // 
            // stammHotlineFromArchivCb
            // 
            this.stammHotlineFromArchivCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.stammHotlineFromArchivCb.FormattingEnabled = true;
            this.stammHotlineFromArchivCb.Location = new System.Drawing.Point(106, 42);
            this.stammHotlineFromArchivCb.Name = "stammHotlineFromArchivCb";
            this.stammHotlineFromArchivCb.Size = new System.Drawing.Size(72, 21);
            this.stammHotlineFromArchivCb.TabIndex = 1;
            this.stammHotlineFromArchivCb.SelectionChangeCommitted += new System.EventHandler(this.StammCbs_SelectionChangeCommitted);
            // 
            // stammHotlineShowObjectIdsChk
            // 
            this.stammHotlineShowObjectIdsChk.AutoSize = true;
            this.stammHotlineShowObjectIdsChk.Location = new System.Drawing.Point(7, 19);
            this.stammHotlineShowObjectIdsChk.Name = "stammHotlineShowObjectIdsChk";
            this.stammHotlineShowObjectIdsChk.Size = new System.Drawing.Size(140, 17);
            this.stammHotlineShowObjectIdsChk.TabIndex = 0;
            this.stammHotlineShowObjectIdsChk.Text = "Objekt-Ids mit ausgeben";
            this.stammHotlineShowObjectIdsChk.UseVisualStyleBackColor = true;
            // 
            // sachkontenBindingSource
            // 
            this.sachkontenBindingSource.DataSource = typeof(ReportSettingsStamm.SachkontenListe);
            this.sachkontenBindingSource.CurrentItemChanged += new System.EventHandler(this.SachkontenBindingSource_CurrentItemChanged);
            // 
            // personenkontenBindingSource
            // 
            this.personenkontenBindingSource.DataSource = typeof(ReportSettingsStamm.PersonenkontenListe);
            this.personenkontenBindingSource.CurrentItemChanged += new System.EventHandler(this.PersonenkontenBindingSource_CurrentItemChanged);
            // 
            // stammBindingSource
            // 
            this.stammBindingSource.DataSource = typeof(ReportSettingsStamm);
            // 
            // kstktrBindingSource
            // 
            this.kstktrBindingSource.DataSource = typeof(ReportSettingsStamm.SolmerexKtrListe);
            this.kstktrBindingSource.CurrentItemChanged += new System.EventHandler(this.KstktrBindingSource_CurrentItemChanged);
            // 
            // gruppekstktrBindingSource
            // 
            this.gruppekstktrBindingSource.DataSource = typeof(ReportSettingsStamm.SolmerexKtrGruppeListe);
            this.gruppekstktrBindingSource.CurrentItemChanged += new System.EventHandler(this.GruppekstktrBindingSource_CurrentItemChanged);
            // 
            // StammReportControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.baseReportControl);
            this.Name = "StammReportControl";
            this.Size = new System.Drawing.Size(400, 585);
            this.baseReportControl.ExtendedPanel.ResumeLayout(false);
            this.baseReportControl.ExtendedPanel.PerformLayout();
            this.baseReportControl.ResumeLayout(false);
            this.baseReportControl.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ansichtGroup.ResumeLayout(false);
            this.ansichtTabControl.ResumeLayout(false);
            this.sachkontenPage.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sachkontenPropertyColumnsGrid)).EndInit();
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.sachkontenSortPanel.ResumeLayout(false);
            this.sachkontenSortPanel.PerformLayout();
            this.personenkontenPage.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.personenkontenPropertyColumnsGrid)).EndInit();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.personenkontenSortPanel.ResumeLayout(false);
            this.personenkontenSortPanel.PerformLayout();
            this.kstktrPage.ResumeLayout(false);
            this.panel10.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kstktrPropertyColumnsGrid)).EndInit();
            this.panel11.ResumeLayout(false);
            this.panel11.PerformLayout();
            this.kstktrSortPanel.ResumeLayout(false);
            this.kstktrSortPanel.PerformLayout();
            this.panel8.ResumeLayout(false);
            this.panel8.PerformLayout();
            this.gruppekstktrPage.ResumeLayout(false);
            this.panel12.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gruppekstktrPropertyColumnsGrid)).EndInit();
            this.panel13.ResumeLayout(false);
            this.panel13.PerformLayout();
            this.gruppekstktrSortPanel.ResumeLayout(false);
            this.gruppekstktrSortPanel.PerformLayout();
            this.panel9.ResumeLayout(false);
            this.panel9.PerformLayout();
            this.hotlineGroup.ResumeLayout(false);
            this.hotlineGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sachkontenBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.personenkontenBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.stammBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kstktrBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gruppekstktrBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private BaseReportControl baseReportControl;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox ansichtGroup;
        private TabControlWithoutTabs ansichtTabControl;
        private System.Windows.Forms.TabPage emptyPage;
        private System.Windows.Forms.BindingSource sachkontenBindingSource;
        private System.Windows.Forms.TabPage sachkontenPage;
        private System.Windows.Forms.Label sachkontenKontoLb;
        private System.Windows.Forms.CheckBox sachkontenMitHistorieChk;
        private C1.Win.C1FlexGrid.C1FlexGrid sachkontenPropertyColumnsGrid;
        private System.Windows.Forms.Label sachkontenPropertyColumnsLb;
        private System.Windows.Forms.TabPage personenkontenPage;
        private System.Windows.Forms.BindingSource personenkontenBindingSource;
        private System.Windows.Forms.Label personenkontenPropertyColumnsLb;
        private C1.Win.C1FlexGrid.C1FlexGrid personenkontenPropertyColumnsGrid;
        private System.Windows.Forms.CheckBox personenkontenMitHistorieChk;
        private System.Windows.Forms.Label personenkontenKontoLb;
        private System.Windows.Forms.CheckBox sachkontenArchivverbindungenAnzeigenChk;
        private System.Windows.Forms.CheckBox sachkontenArchivverbindungenFarblichChk;
        private System.Windows.Forms.BindingSource stammBindingSource;
        private System.Windows.Forms.GroupBox hotlineGroup;
        private System.Windows.Forms.CheckBox stammHotlineShowObjectIdsChk;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel sachkontenSortPanel;
        private System.Windows.Forms.Panel personenkontenSortPanel;
        private System.Windows.Forms.ComboBox sachkontenSortDescCb;
        private System.Windows.Forms.Label sachkontenSortLb;
        private System.Windows.Forms.ComboBox sachkontenSortColumnCb;
        private System.Windows.Forms.ComboBox personenkontenSortDescCb;
        private System.Windows.Forms.Label personenkontenSortLb;
        private System.Windows.Forms.ComboBox personenkontenSortColumnCb;
        private System.Windows.Forms.ComboBox stammHotlineFromArchivKontenplanNrCb;
        private System.Windows.Forms.Label stammHotlineFromArchivKontenplanNrLb;
        private System.Windows.Forms.Label stammHotlineFromArchivLb;
        private System.Windows.Forms.ComboBox stammHotlineFromArchivCb;
        private FilterKontenControl sachkontenKontoFilter;
        private FilterKontenControl personenkontenKontoFilter;
        private System.Windows.Forms.TabPage kstktrPage;
        private System.Windows.Forms.Panel panel8;
        private FilterSolmerexKtrControl kstktrKstktrFilter;
        private System.Windows.Forms.Label kstktrKstktrLb;
        private System.Windows.Forms.CheckBox kstktrMitHistorieChk;
        private System.Windows.Forms.Panel panel10;
        private C1.Win.C1FlexGrid.C1FlexGrid kstktrPropertyColumnsGrid;
        private System.Windows.Forms.Panel panel11;
        private System.Windows.Forms.Label kstktrPropertyColumnsLb;
        private System.Windows.Forms.Panel kstktrSortPanel;
        private System.Windows.Forms.ComboBox kstktrSortDescCb;
        private System.Windows.Forms.Label kstktrSortLb;
        private System.Windows.Forms.ComboBox kstktrSortColumnCb;
        private System.Windows.Forms.BindingSource kstktrBindingSource;
        private System.Windows.Forms.TabPage gruppekstktrPage;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.TextBox gruppekstktrGruppeTxt;
        private System.Windows.Forms.Label gruppekstktrGruppeLb;
        private System.Windows.Forms.CheckBox gruppekstktrMitHistorieChk;
        private System.Windows.Forms.Panel gruppekstktrSortPanel;
        private System.Windows.Forms.ComboBox gruppekstktrSortDescCb;
        private System.Windows.Forms.Label gruppekstktrSortLb;
        private System.Windows.Forms.ComboBox gruppekstktrSortColumnCb;
        private System.Windows.Forms.Panel panel12;
        private C1.Win.C1FlexGrid.C1FlexGrid gruppekstktrPropertyColumnsGrid;
        private System.Windows.Forms.Panel panel13;
        private System.Windows.Forms.Label gruppekstktrPropertyColumnsLb;
        private Vallalia.Common.Controls.SelectionContextMenuStrip propertyColumnsContextMenu;
        private System.Windows.Forms.BindingSource gruppekstktrBindingSource;
    }
}
