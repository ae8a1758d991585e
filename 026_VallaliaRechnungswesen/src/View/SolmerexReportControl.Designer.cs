namespace Vallalia.Rechnungswesen.View
{
    partial class SolmerexReportControl
    {
        private System.ComponentModel.IContainer components = null;
        private BaseReportControl baseReportControl;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox ansichtGroup;
        private TabControlWithoutTabs ansichtTabControl;
        private System.Windows.Forms.TabPage emptyPage;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.TabPage umbListePage;
        private System.Windows.Forms.Panel umbListeNormal1Panel;
        private System.Windows.Forms.CheckBox umbListeKostentraegerGruppenauswertungChk;
        private System.Windows.Forms.CheckBox umbListeKostenstelleGruppenauswertungChk;
        private System.Windows.Forms.Label umbListeKostentraegerSelektionLb;
        private System.Windows.Forms.TextBox umbListeKostentraegerSelektionTxt;
        private System.Windows.Forms.Label umbListeKostenstelleSelektionLb;
        private System.Windows.Forms.TextBox umbListeKostenstelleSelektionTxt;
        private FilterSolmerexKtrControl umbListeKostentraegerFilter;
        private FilterSolmerexKtrControl umbListeKostenstelleFilter;
        private System.Windows.Forms.TextBox umbListeDatumBisTxt;
        private System.Windows.Forms.Label umbListeDatumBisLb;
        private System.Windows.Forms.TextBox umbListeDatumVonTxt;
        private System.Windows.Forms.Label umbListeDatumVonLb;
        private System.Windows.Forms.Label umbListeKostenstelleLb;
        private System.Windows.Forms.Label umbListeKostentraegerLb;
        private System.Windows.Forms.BindingSource umbListeBindingSource;
        private System.Windows.Forms.TabPage ktoDruckListePage;
        private System.Windows.Forms.Panel ktoDruckListeNormal1Panel;
        private System.Windows.Forms.CheckBox ktoDruckListeKostentraegerGruppenauswertungChk;
        private System.Windows.Forms.CheckBox ktoDruckListeKostenstelleGruppenauswertungChk;
        private System.Windows.Forms.Label ktoDruckListeKostentraegerSelektionLb;
        private System.Windows.Forms.TextBox ktoDruckListeKostentraegerSelektionTxt;
        private System.Windows.Forms.Label ktoDruckListeKostenstelleSelektionLb;
        private System.Windows.Forms.TextBox ktoDruckListeKostenstelleSelektionTxt;
        private FilterSolmerexKtrControl ktoDruckListeKostentraegerFilter;
        private FilterSolmerexKtrControl ktoDruckListeKostenstelleFilter;
        private System.Windows.Forms.TextBox ktoDruckListeDatumBisTxt;
        private System.Windows.Forms.Label ktoDruckListeDatumBisLb;
        private System.Windows.Forms.TextBox ktoDruckListeDatumVonTxt;
        private System.Windows.Forms.Label ktoDruckListeDatumVonLb;
        private System.Windows.Forms.Label ktoDruckListeKostenstelleLb;
        private System.Windows.Forms.Label ktoDruckListeKostentraegerLb;
        private System.Windows.Forms.BindingSource ktoDruckListeBindingSource;
        private System.Windows.Forms.Label ktoDruckListeSortValueLb;
        private System.Windows.Forms.ComboBox ktoDruckListeSortValueCb;
        private System.Windows.Forms.CheckBox ktoDruckListeKontensummenChk;
        private System.Windows.Forms.Panel ktoDruckListeKontenChoicePanel;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.ComboBox ktoDruckListeKontenChoiceCb;
        private System.Windows.Forms.Label ktoDruckListeKontenChoiceLb;
        private System.Windows.Forms.Panel ktoDruckListeKontenChoiceBwaGliederungIdPanel;
        private System.Windows.Forms.ComboBox ktoDruckListeKontenChoiceBwaGliederungIdCb;
        private System.Windows.Forms.Label ktoDruckListeKontenChoiceBwaGliederungIdLb;
        private System.Windows.Forms.Panel ktoDruckListeKontenChoiceKontenauswahlPanel;
        private FilterKontenControl ktoDruckListeKontenChoiceKontenauswahlFilter;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TabPage bwaKompListePage;
        private System.Windows.Forms.TextBox bwaKompListeDatumBisTxt;
        private System.Windows.Forms.Label bwaKompListeDatumBisLb;
        private System.Windows.Forms.ComboBox bwaKompListeGliederungIdCb;
        private System.Windows.Forms.TextBox bwaKompListeDatumVonTxt;
        private System.Windows.Forms.Label bwaKompListeGliederungIdLb;
        private System.Windows.Forms.Label bwaKompListeDatumVonLb;
        private System.Windows.Forms.CheckBox bwaKompListeKostentraegerGruppenauswertungChk;
        private System.Windows.Forms.CheckBox bwaKompListeKostenstelleGruppenauswertungChk;
        private System.Windows.Forms.Label bwaKompListeKostentraegerSelektionLb;
        private System.Windows.Forms.TextBox bwaKompListeKostentraegerSelektionTxt;
        private System.Windows.Forms.Label bwaKompListeKostenstelleSelektionLb;
        private System.Windows.Forms.TextBox bwaKompListeKostenstelleSelektionTxt;
        private FilterSolmerexKtrControl bwaKompListeKostentraegerFilter;
        private FilterSolmerexKtrControl bwaKompListeKostenstelleFilter;
        private System.Windows.Forms.CheckBox bwaKompListeKumuVjChk;
        private System.Windows.Forms.Label bwaKompListeKostenstelleLb;
        private System.Windows.Forms.Label bwaKompListeKostentraegerLb;
        private System.Windows.Forms.BindingSource bwaKompListeBindingSource;
        private FilterBwaPositionenColumnsControl bwaKompListePositionenColumnsControl;
        private System.Windows.Forms.Label bwaKompListePositionenLb;
        private System.Windows.Forms.Panel bwaKompListeAllgPanel;
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.baseReportControl = new Vallalia.Rechnungswesen.View.BaseReportControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.ansichtGroup = new System.Windows.Forms.GroupBox();
            this.ansichtTabControl = new Vallalia.Rechnungswesen.View.TabControlWithoutTabs();
            this.emptyPage = new System.Windows.Forms.TabPage();
            this.umbListePage = new System.Windows.Forms.TabPage();
            this.umbListeNormal1Panel = new System.Windows.Forms.Panel();
            this.umbListeKostentraegerGruppenauswertungChk = new System.Windows.Forms.CheckBox();
            this.umbListeKostenstelleGruppenauswertungChk = new System.Windows.Forms.CheckBox();
            this.umbListeKostentraegerSelektionLb = new System.Windows.Forms.Label();
            this.umbListeKostentraegerSelektionTxt = new System.Windows.Forms.TextBox();
            this.umbListeKostenstelleSelektionLb = new System.Windows.Forms.Label();
            this.umbListeKostenstelleSelektionTxt = new System.Windows.Forms.TextBox();
            this.umbListeKostentraegerFilter = new Vallalia.Rechnungswesen.FilterSolmerexKtrControl();
            this.umbListeKostenstelleFilter = new Vallalia.Rechnungswesen.FilterSolmerexKtrControl();
            this.umbListeDatumBisTxt = new System.Windows.Forms.TextBox();
            this.umbListeDatumBisLb = new System.Windows.Forms.Label();
            this.umbListeDatumVonTxt = new System.Windows.Forms.TextBox();
            this.umbListeDatumVonLb = new System.Windows.Forms.Label();
            this.umbListeKostenstelleLb = new System.Windows.Forms.Label();
            this.umbListeKostentraegerLb = new System.Windows.Forms.Label();
            this.ktoDruckListePage = new System.Windows.Forms.TabPage();
            this.ktoDruckListeKontenChoicePanel = new System.Windows.Forms.Panel();
            this.ktoDruckListeKontenChoiceKontenauswahlPanel = new System.Windows.Forms.Panel();
            this.ktoDruckListeKontenChoiceKontenauswahlFilter = new Vallalia.Rechnungswesen.FilterKontenControl();
            this.label1 = new System.Windows.Forms.Label();
            this.ktoDruckListeKontenChoiceBwaGliederungIdPanel = new System.Windows.Forms.Panel();
            this.ktoDruckListeKontenChoiceBwaGliederungIdCb = new System.Windows.Forms.ComboBox();
            this.ktoDruckListeKontenChoiceBwaGliederungIdLb = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.ktoDruckListeKontenChoiceCb = new System.Windows.Forms.ComboBox();
            this.ktoDruckListeKontenChoiceLb = new System.Windows.Forms.Label();
            this.ktoDruckListeNormal1Panel = new System.Windows.Forms.Panel();
            this.ktoDruckListeKontensummenChk = new System.Windows.Forms.CheckBox();
            this.ktoDruckListeSortValueLb = new System.Windows.Forms.Label();
            this.ktoDruckListeSortValueCb = new System.Windows.Forms.ComboBox();
            this.ktoDruckListeKostentraegerGruppenauswertungChk = new System.Windows.Forms.CheckBox();
            this.ktoDruckListeKostenstelleGruppenauswertungChk = new System.Windows.Forms.CheckBox();
            this.ktoDruckListeKostentraegerSelektionLb = new System.Windows.Forms.Label();
            this.ktoDruckListeKostentraegerSelektionTxt = new System.Windows.Forms.TextBox();
            this.ktoDruckListeKostenstelleSelektionLb = new System.Windows.Forms.Label();
            this.ktoDruckListeKostenstelleSelektionTxt = new System.Windows.Forms.TextBox();
            this.ktoDruckListeKostentraegerFilter = new Vallalia.Rechnungswesen.FilterSolmerexKtrControl();
            this.ktoDruckListeKostenstelleFilter = new Vallalia.Rechnungswesen.FilterSolmerexKtrControl();
            this.ktoDruckListeDatumBisTxt = new System.Windows.Forms.TextBox();
            this.ktoDruckListeDatumBisLb = new System.Windows.Forms.Label();
            this.ktoDruckListeDatumVonTxt = new System.Windows.Forms.TextBox();
            this.ktoDruckListeDatumVonLb = new System.Windows.Forms.Label();
            this.ktoDruckListeKostenstelleLb = new System.Windows.Forms.Label();
            this.ktoDruckListeKostentraegerLb = new System.Windows.Forms.Label();
            this.bwaKompListePage = new System.Windows.Forms.TabPage();
            this.bwaKompListeAllgPanel = new System.Windows.Forms.Panel();
            this.bwaKompListeGliederungIdCb = new System.Windows.Forms.ComboBox();
            this.bwaKompListePositionenLb = new System.Windows.Forms.Label();
            this.bwaKompListeDatumVonLb = new System.Windows.Forms.Label();
            this.bwaKompListePositionenColumnsControl = new Vallalia.Rechnungswesen.FilterBwaPositionenColumnsControl();
            this.bwaKompListeGliederungIdLb = new System.Windows.Forms.Label();
            this.bwaKompListeKostentraegerGruppenauswertungChk = new System.Windows.Forms.CheckBox();
            this.bwaKompListeDatumVonTxt = new System.Windows.Forms.TextBox();
            this.bwaKompListeKostenstelleGruppenauswertungChk = new System.Windows.Forms.CheckBox();
            this.bwaKompListeDatumBisLb = new System.Windows.Forms.Label();
            this.bwaKompListeKostentraegerSelektionLb = new System.Windows.Forms.Label();
            this.bwaKompListeDatumBisTxt = new System.Windows.Forms.TextBox();
            this.bwaKompListeKostentraegerSelektionTxt = new System.Windows.Forms.TextBox();
            this.bwaKompListeKostentraegerLb = new System.Windows.Forms.Label();
            this.bwaKompListeKostenstelleSelektionLb = new System.Windows.Forms.Label();
            this.bwaKompListeKostenstelleLb = new System.Windows.Forms.Label();
            this.bwaKompListeKostenstelleSelektionTxt = new System.Windows.Forms.TextBox();
            this.bwaKompListeKumuVjChk = new System.Windows.Forms.CheckBox();
            this.bwaKompListeKostentraegerFilter = new Vallalia.Rechnungswesen.FilterSolmerexKtrControl();
            this.bwaKompListeKostenstelleFilter = new Vallalia.Rechnungswesen.FilterSolmerexKtrControl();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.umbListeBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.ktoDruckListeBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.bwaKompListeBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.baseReportControl.ExtendedPanel.SuspendLayout();
            this.baseReportControl.SuspendLayout();
            this.panel1.SuspendLayout();
            this.ansichtGroup.SuspendLayout();
            this.ansichtTabControl.SuspendLayout();
            this.umbListePage.SuspendLayout();
            this.umbListeNormal1Panel.SuspendLayout();
            this.ktoDruckListePage.SuspendLayout();
            this.ktoDruckListeKontenChoicePanel.SuspendLayout();
            this.ktoDruckListeKontenChoiceKontenauswahlPanel.SuspendLayout();
            this.ktoDruckListeKontenChoiceBwaGliederungIdPanel.SuspendLayout();
            this.panel2.SuspendLayout();
            this.ktoDruckListeNormal1Panel.SuspendLayout();
            this.bwaKompListePage.SuspendLayout();
            this.bwaKompListeAllgPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.umbListeBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ktoDruckListeBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bwaKompListeBindingSource)).BeginInit();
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
            this.baseReportControl.ExtendedPanel.Size = new System.Drawing.Size(515, 426);
            this.baseReportControl.ExtendedPanel.TabIndex = 1;
            this.baseReportControl.ForeColor = System.Drawing.SystemColors.WindowText;
            this.baseReportControl.Location = new System.Drawing.Point(0, 0);
            this.baseReportControl.Name = "baseReportControl";
            this.baseReportControl.Report = null;
            this.baseReportControl.ReportSettings = null;
            this.baseReportControl.Size = new System.Drawing.Size(515, 687);
            this.baseReportControl.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.ansichtGroup);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(515, 426);
            this.panel1.TabIndex = 2;
            // 
            // ansichtGroup
            // 
            this.ansichtGroup.Controls.Add(this.ansichtTabControl);
            this.ansichtGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ansichtGroup.Location = new System.Drawing.Point(0, 0);
            this.ansichtGroup.Name = "ansichtGroup";
            this.ansichtGroup.Size = new System.Drawing.Size(515, 426);
            this.ansichtGroup.TabIndex = 0;
            this.ansichtGroup.TabStop = false;
            this.ansichtGroup.Text = "Auswertungskriterien";
            // 
            // ansichtTabControl
            // 
            this.ansichtTabControl.Controls.Add(this.emptyPage);
            this.ansichtTabControl.Controls.Add(this.umbListePage);
            this.ansichtTabControl.Controls.Add(this.ktoDruckListePage);
            this.ansichtTabControl.Controls.Add(this.bwaKompListePage);
            this.ansichtTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ansichtTabControl.Location = new System.Drawing.Point(3, 16);
            this.ansichtTabControl.Name = "ansichtTabControl";
            this.ansichtTabControl.SelectedIndex = 0;
            this.ansichtTabControl.Size = new System.Drawing.Size(509, 407);
            this.ansichtTabControl.TabIndex = 0;
            // 
            // emptyPage
            // 
            this.emptyPage.Location = new System.Drawing.Point(4, 22);
            this.emptyPage.Name = "emptyPage";
            this.emptyPage.Size = new System.Drawing.Size(501, 381);
            this.emptyPage.TabIndex = 2;
            this.emptyPage.Text = "[Empty]";
            this.emptyPage.UseVisualStyleBackColor = true;
            // 
            // umbListePage
            // 
            this.umbListePage.AutoScroll = true;
            this.umbListePage.Controls.Add(this.umbListeNormal1Panel);
            this.umbListePage.Location = new System.Drawing.Point(4, 22);
            this.umbListePage.Name = "umbListePage";
            this.umbListePage.Size = new System.Drawing.Size(501, 381);
            this.umbListePage.TabIndex = 3;
            this.umbListePage.Text = "[Umbuchungsliste]";
            this.umbListePage.UseVisualStyleBackColor = true;
            // 
            // umbListeNormal1Panel
            // 
            this.umbListeNormal1Panel.Controls.Add(this.umbListeKostentraegerGruppenauswertungChk);
            this.umbListeNormal1Panel.Controls.Add(this.umbListeKostenstelleGruppenauswertungChk);
            this.umbListeNormal1Panel.Controls.Add(this.umbListeKostentraegerSelektionLb);
            this.umbListeNormal1Panel.Controls.Add(this.umbListeKostentraegerSelektionTxt);
            this.umbListeNormal1Panel.Controls.Add(this.umbListeKostenstelleSelektionLb);
            this.umbListeNormal1Panel.Controls.Add(this.umbListeKostenstelleSelektionTxt);
            this.umbListeNormal1Panel.Controls.Add(this.umbListeKostentraegerFilter);
            this.umbListeNormal1Panel.Controls.Add(this.umbListeKostenstelleFilter);
            this.umbListeNormal1Panel.Controls.Add(this.umbListeDatumBisTxt);
            this.umbListeNormal1Panel.Controls.Add(this.umbListeDatumBisLb);
            this.umbListeNormal1Panel.Controls.Add(this.umbListeDatumVonTxt);
            this.umbListeNormal1Panel.Controls.Add(this.umbListeDatumVonLb);
            this.umbListeNormal1Panel.Controls.Add(this.umbListeKostenstelleLb);
            this.umbListeNormal1Panel.Controls.Add(this.umbListeKostentraegerLb);
            this.umbListeNormal1Panel.Dock = System.Windows.Forms.DockStyle.Top;
            this.umbListeNormal1Panel.Location = new System.Drawing.Point(0, 0);
            this.umbListeNormal1Panel.Name = "umbListeNormal1Panel";
            this.umbListeNormal1Panel.Size = new System.Drawing.Size(501, 79);
            this.umbListeNormal1Panel.TabIndex = 3;
            // 
            // umbListeKostentraegerGruppenauswertungChk
            // 
            this.umbListeKostentraegerGruppenauswertungChk.AutoSize = true;
            this.umbListeKostentraegerGruppenauswertungChk.Location = new System.Drawing.Point(324, 58);
            this.umbListeKostentraegerGruppenauswertungChk.Name = "umbListeKostentraegerGruppenauswertungChk";
            this.umbListeKostentraegerGruppenauswertungChk.Size = new System.Drawing.Size(122, 17);
            this.umbListeKostentraegerGruppenauswertungChk.TabIndex = 13;
            this.umbListeKostentraegerGruppenauswertungChk.Text = "Gruppenauswertung";
            this.umbListeKostentraegerGruppenauswertungChk.UseVisualStyleBackColor = true;
            // 
            // umbListeKostenstelleGruppenauswertungChk
            // 
            this.umbListeKostenstelleGruppenauswertungChk.AutoSize = true;
            this.umbListeKostenstelleGruppenauswertungChk.Location = new System.Drawing.Point(324, 32);
            this.umbListeKostenstelleGruppenauswertungChk.Name = "umbListeKostenstelleGruppenauswertungChk";
            this.umbListeKostenstelleGruppenauswertungChk.Size = new System.Drawing.Size(122, 17);
            this.umbListeKostenstelleGruppenauswertungChk.TabIndex = 8;
            this.umbListeKostenstelleGruppenauswertungChk.Text = "Gruppenauswertung";
            this.umbListeKostenstelleGruppenauswertungChk.UseVisualStyleBackColor = true;
            // 
            // umbListeKostentraegerSelektionLb
            // 
            this.umbListeKostentraegerSelektionLb.AutoSize = true;
            this.umbListeKostentraegerSelektionLb.Location = new System.Drawing.Point(178, 59);
            this.umbListeKostentraegerSelektionLb.Name = "umbListeKostentraegerSelektionLb";
            this.umbListeKostentraegerSelektionLb.Size = new System.Drawing.Size(51, 13);
            this.umbListeKostentraegerSelektionLb.TabIndex = 11;
            this.umbListeKostentraegerSelektionLb.Text = "Selektion";
            // 
            // umbListeKostentraegerSelektionTxt
            // 
            this.umbListeKostentraegerSelektionTxt.Location = new System.Drawing.Point(238, 56);
            this.umbListeKostentraegerSelektionTxt.Name = "umbListeKostentraegerSelektionTxt";
            this.umbListeKostentraegerSelektionTxt.Size = new System.Drawing.Size(80, 20);
            this.umbListeKostentraegerSelektionTxt.TabIndex = 12;
            // 
            // umbListeKostenstelleSelektionLb
            // 
            this.umbListeKostenstelleSelektionLb.AutoSize = true;
            this.umbListeKostenstelleSelektionLb.Location = new System.Drawing.Point(178, 33);
            this.umbListeKostenstelleSelektionLb.Name = "umbListeKostenstelleSelektionLb";
            this.umbListeKostenstelleSelektionLb.Size = new System.Drawing.Size(51, 13);
            this.umbListeKostenstelleSelektionLb.TabIndex = 6;
            this.umbListeKostenstelleSelektionLb.Text = "Selektion";
            // 
            // umbListeKostenstelleSelektionTxt
            // 
            this.umbListeKostenstelleSelektionTxt.Location = new System.Drawing.Point(238, 30);
            this.umbListeKostenstelleSelektionTxt.Name = "umbListeKostenstelleSelektionTxt";
            this.umbListeKostenstelleSelektionTxt.Size = new System.Drawing.Size(80, 20);
            this.umbListeKostenstelleSelektionTxt.TabIndex = 7;
            // 
            // umbListeKostentraegerFilter
            // 
            this.umbListeKostentraegerFilter.Location = new System.Drawing.Point(92, 53);
            this.umbListeKostentraegerFilter.Name = "umbListeKostentraegerFilter";
            this.umbListeKostentraegerFilter.Size = new System.Drawing.Size(80, 23);
            this.umbListeKostentraegerFilter.TabIndex = 10;
            // 
            // umbListeKostenstelleFilter
            // 
            this.umbListeKostenstelleFilter.Location = new System.Drawing.Point(92, 27);
            this.umbListeKostenstelleFilter.Name = "umbListeKostenstelleFilter";
            this.umbListeKostenstelleFilter.Size = new System.Drawing.Size(80, 23);
            this.umbListeKostenstelleFilter.TabIndex = 5;
            // 
            // umbListeDatumBisTxt
            // 
            this.umbListeDatumBisTxt.Location = new System.Drawing.Point(238, 4);
            this.umbListeDatumBisTxt.Name = "umbListeDatumBisTxt";
            this.umbListeDatumBisTxt.Size = new System.Drawing.Size(80, 20);
            this.umbListeDatumBisTxt.TabIndex = 3;
            // 
            // umbListeDatumBisLb
            // 
            this.umbListeDatumBisLb.AutoSize = true;
            this.umbListeDatumBisLb.Location = new System.Drawing.Point(178, 7);
            this.umbListeDatumBisLb.Name = "umbListeDatumBisLb";
            this.umbListeDatumBisLb.Size = new System.Drawing.Size(54, 13);
            this.umbListeDatumBisLb.TabIndex = 2;
            this.umbListeDatumBisLb.Text = "bis Datum";
            // 
            // umbListeDatumVonTxt
            // 
            this.umbListeDatumVonTxt.Location = new System.Drawing.Point(92, 4);
            this.umbListeDatumVonTxt.Name = "umbListeDatumVonTxt";
            this.umbListeDatumVonTxt.Size = new System.Drawing.Size(80, 20);
            this.umbListeDatumVonTxt.TabIndex = 1;
            // 
            // umbListeDatumVonLb
            // 
            this.umbListeDatumVonLb.AutoSize = true;
            this.umbListeDatumVonLb.Location = new System.Drawing.Point(3, 7);
            this.umbListeDatumVonLb.Name = "umbListeDatumVonLb";
            this.umbListeDatumVonLb.Size = new System.Drawing.Size(59, 13);
            this.umbListeDatumVonLb.TabIndex = 0;
            this.umbListeDatumVonLb.Text = "von Datum";
            // 
            // umbListeKostenstelleLb
            // 
            this.umbListeKostenstelleLb.AutoSize = true;
            this.umbListeKostenstelleLb.Location = new System.Drawing.Point(3, 32);
            this.umbListeKostenstelleLb.Name = "umbListeKostenstelleLb";
            this.umbListeKostenstelleLb.Size = new System.Drawing.Size(79, 13);
            this.umbListeKostenstelleLb.TabIndex = 4;
            this.umbListeKostenstelleLb.Text = "für Kostenstelle";
            // 
            // umbListeKostentraegerLb
            // 
            this.umbListeKostentraegerLb.AutoSize = true;
            this.umbListeKostentraegerLb.Location = new System.Drawing.Point(3, 58);
            this.umbListeKostentraegerLb.Name = "umbListeKostentraegerLb";
            this.umbListeKostentraegerLb.Size = new System.Drawing.Size(82, 13);
            this.umbListeKostentraegerLb.TabIndex = 9;
            this.umbListeKostentraegerLb.Text = "für Kostenträger";
            // 
            // ktoDruckListePage
            // 
            this.ktoDruckListePage.AutoScroll = true;
            this.ktoDruckListePage.Controls.Add(this.ktoDruckListeKontenChoicePanel);
            this.ktoDruckListePage.Controls.Add(this.ktoDruckListeNormal1Panel);
            this.ktoDruckListePage.Location = new System.Drawing.Point(4, 22);
            this.ktoDruckListePage.Name = "ktoDruckListePage";
            this.ktoDruckListePage.Size = new System.Drawing.Size(501, 381);
            this.ktoDruckListePage.TabIndex = 4;
            this.ktoDruckListePage.Text = "[Kontendruck]";
            this.ktoDruckListePage.UseVisualStyleBackColor = true;
            // 
            // ktoDruckListeKontenChoicePanel
            // 
            this.ktoDruckListeKontenChoicePanel.AutoSize = true;
            this.ktoDruckListeKontenChoicePanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ktoDruckListeKontenChoicePanel.Controls.Add(this.ktoDruckListeKontenChoiceKontenauswahlPanel);
            this.ktoDruckListeKontenChoicePanel.Controls.Add(this.ktoDruckListeKontenChoiceBwaGliederungIdPanel);
            this.ktoDruckListeKontenChoicePanel.Controls.Add(this.panel2);
            this.ktoDruckListeKontenChoicePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.ktoDruckListeKontenChoicePanel.Location = new System.Drawing.Point(0, 108);
            this.ktoDruckListeKontenChoicePanel.Name = "ktoDruckListeKontenChoicePanel";
            this.ktoDruckListeKontenChoicePanel.Size = new System.Drawing.Size(501, 81);
            this.ktoDruckListeKontenChoicePanel.TabIndex = 1;
            // 
            // ktoDruckListeKontenChoiceKontenauswahlPanel
            // 
            this.ktoDruckListeKontenChoiceKontenauswahlPanel.Controls.Add(this.ktoDruckListeKontenChoiceKontenauswahlFilter);
            this.ktoDruckListeKontenChoiceKontenauswahlPanel.Controls.Add(this.label1);
            this.ktoDruckListeKontenChoiceKontenauswahlPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.ktoDruckListeKontenChoiceKontenauswahlPanel.Location = new System.Drawing.Point(0, 54);
            this.ktoDruckListeKontenChoiceKontenauswahlPanel.Name = "ktoDruckListeKontenChoiceKontenauswahlPanel";
            this.ktoDruckListeKontenChoiceKontenauswahlPanel.Size = new System.Drawing.Size(501, 27);
            this.ktoDruckListeKontenChoiceKontenauswahlPanel.TabIndex = 2;
            // 
            // ktoDruckListeKontenChoiceKontenauswahlFilter
            // 
            this.ktoDruckListeKontenChoiceKontenauswahlFilter.Location = new System.Drawing.Point(92, 1);
            this.ktoDruckListeKontenChoiceKontenauswahlFilter.Name = "ktoDruckListeKontenChoiceKontenauswahlFilter";
            this.ktoDruckListeKontenChoiceKontenauswahlFilter.Size = new System.Drawing.Size(227, 23);
            this.ktoDruckListeKontenChoiceKontenauswahlFilter.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(44, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Konten:";
            // 
            // ktoDruckListeKontenChoiceBwaGliederungIdPanel
            // 
            this.ktoDruckListeKontenChoiceBwaGliederungIdPanel.Controls.Add(this.ktoDruckListeKontenChoiceBwaGliederungIdCb);
            this.ktoDruckListeKontenChoiceBwaGliederungIdPanel.Controls.Add(this.ktoDruckListeKontenChoiceBwaGliederungIdLb);
            this.ktoDruckListeKontenChoiceBwaGliederungIdPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.ktoDruckListeKontenChoiceBwaGliederungIdPanel.Location = new System.Drawing.Point(0, 27);
            this.ktoDruckListeKontenChoiceBwaGliederungIdPanel.Name = "ktoDruckListeKontenChoiceBwaGliederungIdPanel";
            this.ktoDruckListeKontenChoiceBwaGliederungIdPanel.Size = new System.Drawing.Size(501, 27);
            this.ktoDruckListeKontenChoiceBwaGliederungIdPanel.TabIndex = 1;
            // 
            // ktoDruckListeKontenChoiceBwaGliederungIdCb
            // 
            this.ktoDruckListeKontenChoiceBwaGliederungIdCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ktoDruckListeKontenChoiceBwaGliederungIdCb.FormattingEnabled = true;
            this.ktoDruckListeKontenChoiceBwaGliederungIdCb.Location = new System.Drawing.Point(92, 3);
            this.ktoDruckListeKontenChoiceBwaGliederungIdCb.Name = "ktoDruckListeKontenChoiceBwaGliederungIdCb";
            this.ktoDruckListeKontenChoiceBwaGliederungIdCb.Size = new System.Drawing.Size(226, 21);
            this.ktoDruckListeKontenChoiceBwaGliederungIdCb.TabIndex = 1;
            this.ktoDruckListeKontenChoiceBwaGliederungIdCb.SelectionChangeCommitted += new System.EventHandler(this.KtoDruckListeCbs_SelectionChangeCommitted);
            // 
            // ktoDruckListeKontenChoiceBwaGliederungIdLb
            // 
            this.ktoDruckListeKontenChoiceBwaGliederungIdLb.AutoSize = true;
            this.ktoDruckListeKontenChoiceBwaGliederungIdLb.Location = new System.Drawing.Point(3, 6);
            this.ktoDruckListeKontenChoiceBwaGliederungIdLb.Name = "ktoDruckListeKontenChoiceBwaGliederungIdLb";
            this.ktoDruckListeKontenChoiceBwaGliederungIdLb.Size = new System.Drawing.Size(72, 13);
            this.ktoDruckListeKontenChoiceBwaGliederungIdLb.TabIndex = 0;
            this.ktoDruckListeKontenChoiceBwaGliederungIdLb.Text = "Konten-BWA:";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.ktoDruckListeKontenChoiceCb);
            this.panel2.Controls.Add(this.ktoDruckListeKontenChoiceLb);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(501, 27);
            this.panel2.TabIndex = 0;
            // 
            // ktoDruckListeKontenChoiceCb
            // 
            this.ktoDruckListeKontenChoiceCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ktoDruckListeKontenChoiceCb.FormattingEnabled = true;
            this.ktoDruckListeKontenChoiceCb.Location = new System.Drawing.Point(92, 3);
            this.ktoDruckListeKontenChoiceCb.Name = "ktoDruckListeKontenChoiceCb";
            this.ktoDruckListeKontenChoiceCb.Size = new System.Drawing.Size(226, 21);
            this.ktoDruckListeKontenChoiceCb.TabIndex = 1;
            this.ktoDruckListeKontenChoiceCb.SelectionChangeCommitted += new System.EventHandler(this.KtoDruckListeCbs_SelectionChangeCommitted);
            // 
            // ktoDruckListeKontenChoiceLb
            // 
            this.ktoDruckListeKontenChoiceLb.AutoSize = true;
            this.ktoDruckListeKontenChoiceLb.Location = new System.Drawing.Point(3, 6);
            this.ktoDruckListeKontenChoiceLb.Name = "ktoDruckListeKontenChoiceLb";
            this.ktoDruckListeKontenChoiceLb.Size = new System.Drawing.Size(83, 13);
            this.ktoDruckListeKontenChoiceLb.TabIndex = 0;
            this.ktoDruckListeKontenChoiceLb.Text = "Kontenauswahl:";
            // 
            // ktoDruckListeNormal1Panel
            // 
            this.ktoDruckListeNormal1Panel.Controls.Add(this.ktoDruckListeKontensummenChk);
            this.ktoDruckListeNormal1Panel.Controls.Add(this.ktoDruckListeSortValueLb);
            this.ktoDruckListeNormal1Panel.Controls.Add(this.ktoDruckListeSortValueCb);
            this.ktoDruckListeNormal1Panel.Controls.Add(this.ktoDruckListeKostentraegerGruppenauswertungChk);
            this.ktoDruckListeNormal1Panel.Controls.Add(this.ktoDruckListeKostenstelleGruppenauswertungChk);
            this.ktoDruckListeNormal1Panel.Controls.Add(this.ktoDruckListeKostentraegerSelektionLb);
            this.ktoDruckListeNormal1Panel.Controls.Add(this.ktoDruckListeKostentraegerSelektionTxt);
            this.ktoDruckListeNormal1Panel.Controls.Add(this.ktoDruckListeKostenstelleSelektionLb);
            this.ktoDruckListeNormal1Panel.Controls.Add(this.ktoDruckListeKostenstelleSelektionTxt);
            this.ktoDruckListeNormal1Panel.Controls.Add(this.ktoDruckListeKostentraegerFilter);
            this.ktoDruckListeNormal1Panel.Controls.Add(this.ktoDruckListeKostenstelleFilter);
            this.ktoDruckListeNormal1Panel.Controls.Add(this.ktoDruckListeDatumBisTxt);
            this.ktoDruckListeNormal1Panel.Controls.Add(this.ktoDruckListeDatumBisLb);
            this.ktoDruckListeNormal1Panel.Controls.Add(this.ktoDruckListeDatumVonTxt);
            this.ktoDruckListeNormal1Panel.Controls.Add(this.ktoDruckListeDatumVonLb);
            this.ktoDruckListeNormal1Panel.Controls.Add(this.ktoDruckListeKostenstelleLb);
            this.ktoDruckListeNormal1Panel.Controls.Add(this.ktoDruckListeKostentraegerLb);
            this.ktoDruckListeNormal1Panel.Dock = System.Windows.Forms.DockStyle.Top;
            this.ktoDruckListeNormal1Panel.Location = new System.Drawing.Point(0, 0);
            this.ktoDruckListeNormal1Panel.Name = "ktoDruckListeNormal1Panel";
            this.ktoDruckListeNormal1Panel.Size = new System.Drawing.Size(501, 108);
            this.ktoDruckListeNormal1Panel.TabIndex = 0;
            // 
            // ktoDruckListeKontensummenChk
            // 
            this.ktoDruckListeKontensummenChk.AutoSize = true;
            this.ktoDruckListeKontensummenChk.Location = new System.Drawing.Point(324, 84);
            this.ktoDruckListeKontensummenChk.Name = "ktoDruckListeKontensummenChk";
            this.ktoDruckListeKontensummenChk.Size = new System.Drawing.Size(99, 17);
            this.ktoDruckListeKontensummenChk.TabIndex = 16;
            this.ktoDruckListeKontensummenChk.Text = "Kontensummen";
            this.ktoDruckListeKontensummenChk.UseVisualStyleBackColor = true;
            // 
            // ktoDruckListeSortValueLb
            // 
            this.ktoDruckListeSortValueLb.AutoSize = true;
            this.ktoDruckListeSortValueLb.Location = new System.Drawing.Point(3, 85);
            this.ktoDruckListeSortValueLb.Name = "ktoDruckListeSortValueLb";
            this.ktoDruckListeSortValueLb.Size = new System.Drawing.Size(68, 13);
            this.ktoDruckListeSortValueLb.TabIndex = 14;
            this.ktoDruckListeSortValueLb.Text = "sortiert nach:";
            // 
            // ktoDruckListeSortValueCb
            // 
            this.ktoDruckListeSortValueCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ktoDruckListeSortValueCb.FormattingEnabled = true;
            this.ktoDruckListeSortValueCb.Location = new System.Drawing.Point(92, 82);
            this.ktoDruckListeSortValueCb.Name = "ktoDruckListeSortValueCb";
            this.ktoDruckListeSortValueCb.Size = new System.Drawing.Size(226, 21);
            this.ktoDruckListeSortValueCb.TabIndex = 15;
            this.ktoDruckListeSortValueCb.SelectionChangeCommitted += new System.EventHandler(this.KtoDruckListeCbs_SelectionChangeCommitted);
            // 
            // ktoDruckListeKostentraegerGruppenauswertungChk
            // 
            this.ktoDruckListeKostentraegerGruppenauswertungChk.AutoSize = true;
            this.ktoDruckListeKostentraegerGruppenauswertungChk.Location = new System.Drawing.Point(324, 58);
            this.ktoDruckListeKostentraegerGruppenauswertungChk.Name = "ktoDruckListeKostentraegerGruppenauswertungChk";
            this.ktoDruckListeKostentraegerGruppenauswertungChk.Size = new System.Drawing.Size(122, 17);
            this.ktoDruckListeKostentraegerGruppenauswertungChk.TabIndex = 13;
            this.ktoDruckListeKostentraegerGruppenauswertungChk.Text = "Gruppenauswertung";
            this.ktoDruckListeKostentraegerGruppenauswertungChk.UseVisualStyleBackColor = true;
            // 
            // ktoDruckListeKostenstelleGruppenauswertungChk
            // 
            this.ktoDruckListeKostenstelleGruppenauswertungChk.AutoSize = true;
            this.ktoDruckListeKostenstelleGruppenauswertungChk.Location = new System.Drawing.Point(324, 32);
            this.ktoDruckListeKostenstelleGruppenauswertungChk.Name = "ktoDruckListeKostenstelleGruppenauswertungChk";
            this.ktoDruckListeKostenstelleGruppenauswertungChk.Size = new System.Drawing.Size(122, 17);
            this.ktoDruckListeKostenstelleGruppenauswertungChk.TabIndex = 8;
            this.ktoDruckListeKostenstelleGruppenauswertungChk.Text = "Gruppenauswertung";
            this.ktoDruckListeKostenstelleGruppenauswertungChk.UseVisualStyleBackColor = true;
            // 
            // ktoDruckListeKostentraegerSelektionLb
            // 
            this.ktoDruckListeKostentraegerSelektionLb.AutoSize = true;
            this.ktoDruckListeKostentraegerSelektionLb.Location = new System.Drawing.Point(178, 59);
            this.ktoDruckListeKostentraegerSelektionLb.Name = "ktoDruckListeKostentraegerSelektionLb";
            this.ktoDruckListeKostentraegerSelektionLb.Size = new System.Drawing.Size(51, 13);
            this.ktoDruckListeKostentraegerSelektionLb.TabIndex = 11;
            this.ktoDruckListeKostentraegerSelektionLb.Text = "Selektion";
            // 
            // ktoDruckListeKostentraegerSelektionTxt
            // 
            this.ktoDruckListeKostentraegerSelektionTxt.Location = new System.Drawing.Point(238, 56);
            this.ktoDruckListeKostentraegerSelektionTxt.Name = "ktoDruckListeKostentraegerSelektionTxt";
            this.ktoDruckListeKostentraegerSelektionTxt.Size = new System.Drawing.Size(80, 20);
            this.ktoDruckListeKostentraegerSelektionTxt.TabIndex = 12;
            // 
            // ktoDruckListeKostenstelleSelektionLb
            // 
            this.ktoDruckListeKostenstelleSelektionLb.AutoSize = true;
            this.ktoDruckListeKostenstelleSelektionLb.Location = new System.Drawing.Point(178, 33);
            this.ktoDruckListeKostenstelleSelektionLb.Name = "ktoDruckListeKostenstelleSelektionLb";
            this.ktoDruckListeKostenstelleSelektionLb.Size = new System.Drawing.Size(51, 13);
            this.ktoDruckListeKostenstelleSelektionLb.TabIndex = 6;
            this.ktoDruckListeKostenstelleSelektionLb.Text = "Selektion";
            // 
            // ktoDruckListeKostenstelleSelektionTxt
            // 
            this.ktoDruckListeKostenstelleSelektionTxt.Location = new System.Drawing.Point(238, 30);
            this.ktoDruckListeKostenstelleSelektionTxt.Name = "ktoDruckListeKostenstelleSelektionTxt";
            this.ktoDruckListeKostenstelleSelektionTxt.Size = new System.Drawing.Size(80, 20);
            this.ktoDruckListeKostenstelleSelektionTxt.TabIndex = 7;
            // 
            // ktoDruckListeKostentraegerFilter
            // 
            this.ktoDruckListeKostentraegerFilter.Location = new System.Drawing.Point(92, 53);
            this.ktoDruckListeKostentraegerFilter.Name = "ktoDruckListeKostentraegerFilter";
            this.ktoDruckListeKostentraegerFilter.Size = new System.Drawing.Size(80, 23);
            this.ktoDruckListeKostentraegerFilter.TabIndex = 10;
            // 
            // ktoDruckListeKostenstelleFilter
            // 
            this.ktoDruckListeKostenstelleFilter.Location = new System.Drawing.Point(92, 27);
            this.ktoDruckListeKostenstelleFilter.Name = "ktoDruckListeKostenstelleFilter";
            this.ktoDruckListeKostenstelleFilter.Size = new System.Drawing.Size(80, 23);
            this.ktoDruckListeKostenstelleFilter.TabIndex = 5;
            // 
            // ktoDruckListeDatumBisTxt
            // 
            this.ktoDruckListeDatumBisTxt.Location = new System.Drawing.Point(238, 4);
            this.ktoDruckListeDatumBisTxt.Name = "ktoDruckListeDatumBisTxt";
            this.ktoDruckListeDatumBisTxt.Size = new System.Drawing.Size(80, 20);
            this.ktoDruckListeDatumBisTxt.TabIndex = 3;
            // 
            // ktoDruckListeDatumBisLb
            // 
            this.ktoDruckListeDatumBisLb.AutoSize = true;
            this.ktoDruckListeDatumBisLb.Location = new System.Drawing.Point(178, 7);
            this.ktoDruckListeDatumBisLb.Name = "ktoDruckListeDatumBisLb";
            this.ktoDruckListeDatumBisLb.Size = new System.Drawing.Size(54, 13);
            this.ktoDruckListeDatumBisLb.TabIndex = 2;
            this.ktoDruckListeDatumBisLb.Text = "bis Datum";
            // 
            // ktoDruckListeDatumVonTxt
            // 
            this.ktoDruckListeDatumVonTxt.Location = new System.Drawing.Point(92, 4);
            this.ktoDruckListeDatumVonTxt.Name = "ktoDruckListeDatumVonTxt";
            this.ktoDruckListeDatumVonTxt.Size = new System.Drawing.Size(80, 20);
            this.ktoDruckListeDatumVonTxt.TabIndex = 1;
            // 
            // ktoDruckListeDatumVonLb
            // 
            this.ktoDruckListeDatumVonLb.AutoSize = true;
            this.ktoDruckListeDatumVonLb.Location = new System.Drawing.Point(3, 7);
            this.ktoDruckListeDatumVonLb.Name = "ktoDruckListeDatumVonLb";
            this.ktoDruckListeDatumVonLb.Size = new System.Drawing.Size(59, 13);
            this.ktoDruckListeDatumVonLb.TabIndex = 0;
            this.ktoDruckListeDatumVonLb.Text = "von Datum";
            // 
            // ktoDruckListeKostenstelleLb
            // 
            this.ktoDruckListeKostenstelleLb.AutoSize = true;
            this.ktoDruckListeKostenstelleLb.Location = new System.Drawing.Point(3, 32);
            this.ktoDruckListeKostenstelleLb.Name = "ktoDruckListeKostenstelleLb";
            this.ktoDruckListeKostenstelleLb.Size = new System.Drawing.Size(79, 13);
            this.ktoDruckListeKostenstelleLb.TabIndex = 4;
            this.ktoDruckListeKostenstelleLb.Text = "für Kostenstelle";
            // 
            // ktoDruckListeKostentraegerLb
            // 
            this.ktoDruckListeKostentraegerLb.AutoSize = true;
            this.ktoDruckListeKostentraegerLb.Location = new System.Drawing.Point(3, 58);
            this.ktoDruckListeKostentraegerLb.Name = "ktoDruckListeKostentraegerLb";
            this.ktoDruckListeKostentraegerLb.Size = new System.Drawing.Size(82, 13);
            this.ktoDruckListeKostentraegerLb.TabIndex = 9;
            this.ktoDruckListeKostentraegerLb.Text = "für Kostenträger";
            // 
            // bwaKompListePage
            // 
            this.bwaKompListePage.AutoScroll = true;
            this.bwaKompListePage.Controls.Add(this.bwaKompListeAllgPanel);
            this.bwaKompListePage.Location = new System.Drawing.Point(4, 22);
            this.bwaKompListePage.Name = "bwaKompListePage";
            this.bwaKompListePage.Size = new System.Drawing.Size(501, 381);
            this.bwaKompListePage.TabIndex = 5;
            this.bwaKompListePage.Text = "[BWA-Komplettübersicht]";
            this.bwaKompListePage.UseVisualStyleBackColor = true;
            // 
            // bwaKompListeAllgPanel
            // 
            this.bwaKompListeAllgPanel.Controls.Add(this.bwaKompListeGliederungIdCb);
            this.bwaKompListeAllgPanel.Controls.Add(this.bwaKompListePositionenLb);
            this.bwaKompListeAllgPanel.Controls.Add(this.bwaKompListeDatumVonLb);
            this.bwaKompListeAllgPanel.Controls.Add(this.bwaKompListePositionenColumnsControl);
            this.bwaKompListeAllgPanel.Controls.Add(this.bwaKompListeGliederungIdLb);
            this.bwaKompListeAllgPanel.Controls.Add(this.bwaKompListeKostentraegerGruppenauswertungChk);
            this.bwaKompListeAllgPanel.Controls.Add(this.bwaKompListeDatumVonTxt);
            this.bwaKompListeAllgPanel.Controls.Add(this.bwaKompListeKostenstelleGruppenauswertungChk);
            this.bwaKompListeAllgPanel.Controls.Add(this.bwaKompListeDatumBisLb);
            this.bwaKompListeAllgPanel.Controls.Add(this.bwaKompListeKostentraegerSelektionLb);
            this.bwaKompListeAllgPanel.Controls.Add(this.bwaKompListeDatumBisTxt);
            this.bwaKompListeAllgPanel.Controls.Add(this.bwaKompListeKostentraegerSelektionTxt);
            this.bwaKompListeAllgPanel.Controls.Add(this.bwaKompListeKostentraegerLb);
            this.bwaKompListeAllgPanel.Controls.Add(this.bwaKompListeKostenstelleSelektionLb);
            this.bwaKompListeAllgPanel.Controls.Add(this.bwaKompListeKostenstelleLb);
            this.bwaKompListeAllgPanel.Controls.Add(this.bwaKompListeKostenstelleSelektionTxt);
            this.bwaKompListeAllgPanel.Controls.Add(this.bwaKompListeKumuVjChk);
            this.bwaKompListeAllgPanel.Controls.Add(this.bwaKompListeKostentraegerFilter);
            this.bwaKompListeAllgPanel.Controls.Add(this.bwaKompListeKostenstelleFilter);
            this.bwaKompListeAllgPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.bwaKompListeAllgPanel.Location = new System.Drawing.Point(0, 0);
            this.bwaKompListeAllgPanel.Name = "bwaKompListeAllgPanel";
            this.bwaKompListeAllgPanel.Size = new System.Drawing.Size(501, 188);
            this.bwaKompListeAllgPanel.TabIndex = 19;
            // 
            // bwaKompListeGliederungIdCb
            // 
            this.bwaKompListeGliederungIdCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.bwaKompListeGliederungIdCb.FormattingEnabled = true;
            this.bwaKompListeGliederungIdCb.Location = new System.Drawing.Point(91, 3);
            this.bwaKompListeGliederungIdCb.Name = "bwaKompListeGliederungIdCb";
            this.bwaKompListeGliederungIdCb.Size = new System.Drawing.Size(256, 21);
            this.bwaKompListeGliederungIdCb.TabIndex = 1;
            this.bwaKompListeGliederungIdCb.SelectionChangeCommitted += new System.EventHandler(this.BwaKompListeCbs_SelectionChangeCommitted);
            // 
            // bwaKompListePositionenLb
            // 
            this.bwaKompListePositionenLb.AutoSize = true;
            this.bwaKompListePositionenLb.Location = new System.Drawing.Point(3, 137);
            this.bwaKompListePositionenLb.Name = "bwaKompListePositionenLb";
            this.bwaKompListePositionenLb.Size = new System.Drawing.Size(43, 13);
            this.bwaKompListePositionenLb.TabIndex = 18;
            this.bwaKompListePositionenLb.Text = "Spalten";
            // 
            // bwaKompListeDatumVonLb
            // 
            this.bwaKompListeDatumVonLb.AutoSize = true;
            this.bwaKompListeDatumVonLb.Location = new System.Drawing.Point(3, 33);
            this.bwaKompListeDatumVonLb.Name = "bwaKompListeDatumVonLb";
            this.bwaKompListeDatumVonLb.Size = new System.Drawing.Size(59, 13);
            this.bwaKompListeDatumVonLb.TabIndex = 2;
            this.bwaKompListeDatumVonLb.Text = "von Datum";
            // 
            // bwaKompListePositionenColumnsControl
            // 
            this.bwaKompListePositionenColumnsControl.Location = new System.Drawing.Point(91, 137);
            this.bwaKompListePositionenColumnsControl.Name = "bwaKompListePositionenColumnsControl";
            this.bwaKompListePositionenColumnsControl.Size = new System.Drawing.Size(287, 45);
            this.bwaKompListePositionenColumnsControl.TabIndex = 17;
            // 
            // bwaKompListeGliederungIdLb
            // 
            this.bwaKompListeGliederungIdLb.AutoSize = true;
            this.bwaKompListeGliederungIdLb.Location = new System.Drawing.Point(3, 6);
            this.bwaKompListeGliederungIdLb.Name = "bwaKompListeGliederungIdLb";
            this.bwaKompListeGliederungIdLb.Size = new System.Drawing.Size(58, 13);
            this.bwaKompListeGliederungIdLb.TabIndex = 0;
            this.bwaKompListeGliederungIdLb.Text = "Gliederung";
            // 
            // bwaKompListeKostentraegerGruppenauswertungChk
            // 
            this.bwaKompListeKostentraegerGruppenauswertungChk.AutoSize = true;
            this.bwaKompListeKostentraegerGruppenauswertungChk.Location = new System.Drawing.Point(353, 86);
            this.bwaKompListeKostentraegerGruppenauswertungChk.Name = "bwaKompListeKostentraegerGruppenauswertungChk";
            this.bwaKompListeKostentraegerGruppenauswertungChk.Size = new System.Drawing.Size(122, 17);
            this.bwaKompListeKostentraegerGruppenauswertungChk.TabIndex = 15;
            this.bwaKompListeKostentraegerGruppenauswertungChk.Text = "Gruppenauswertung";
            this.bwaKompListeKostentraegerGruppenauswertungChk.UseVisualStyleBackColor = true;
            // 
            // bwaKompListeDatumVonTxt
            // 
            this.bwaKompListeDatumVonTxt.Location = new System.Drawing.Point(91, 30);
            this.bwaKompListeDatumVonTxt.Name = "bwaKompListeDatumVonTxt";
            this.bwaKompListeDatumVonTxt.Size = new System.Drawing.Size(95, 20);
            this.bwaKompListeDatumVonTxt.TabIndex = 3;
            // 
            // bwaKompListeKostenstelleGruppenauswertungChk
            // 
            this.bwaKompListeKostenstelleGruppenauswertungChk.AutoSize = true;
            this.bwaKompListeKostenstelleGruppenauswertungChk.Location = new System.Drawing.Point(353, 60);
            this.bwaKompListeKostenstelleGruppenauswertungChk.Name = "bwaKompListeKostenstelleGruppenauswertungChk";
            this.bwaKompListeKostenstelleGruppenauswertungChk.Size = new System.Drawing.Size(122, 17);
            this.bwaKompListeKostenstelleGruppenauswertungChk.TabIndex = 10;
            this.bwaKompListeKostenstelleGruppenauswertungChk.Text = "Gruppenauswertung";
            this.bwaKompListeKostenstelleGruppenauswertungChk.UseVisualStyleBackColor = true;
            // 
            // bwaKompListeDatumBisLb
            // 
            this.bwaKompListeDatumBisLb.AutoSize = true;
            this.bwaKompListeDatumBisLb.Location = new System.Drawing.Point(192, 33);
            this.bwaKompListeDatumBisLb.Name = "bwaKompListeDatumBisLb";
            this.bwaKompListeDatumBisLb.Size = new System.Drawing.Size(54, 13);
            this.bwaKompListeDatumBisLb.TabIndex = 4;
            this.bwaKompListeDatumBisLb.Text = "bis Datum";
            // 
            // bwaKompListeKostentraegerSelektionLb
            // 
            this.bwaKompListeKostentraegerSelektionLb.AutoSize = true;
            this.bwaKompListeKostentraegerSelektionLb.Location = new System.Drawing.Point(192, 87);
            this.bwaKompListeKostentraegerSelektionLb.Name = "bwaKompListeKostentraegerSelektionLb";
            this.bwaKompListeKostentraegerSelektionLb.Size = new System.Drawing.Size(51, 13);
            this.bwaKompListeKostentraegerSelektionLb.TabIndex = 13;
            this.bwaKompListeKostentraegerSelektionLb.Text = "Selektion";
            // 
            // bwaKompListeDatumBisTxt
            // 
            this.bwaKompListeDatumBisTxt.Location = new System.Drawing.Point(252, 30);
            this.bwaKompListeDatumBisTxt.Name = "bwaKompListeDatumBisTxt";
            this.bwaKompListeDatumBisTxt.Size = new System.Drawing.Size(95, 20);
            this.bwaKompListeDatumBisTxt.TabIndex = 5;
            // 
            // bwaKompListeKostentraegerSelektionTxt
            // 
            this.bwaKompListeKostentraegerSelektionTxt.Location = new System.Drawing.Point(252, 84);
            this.bwaKompListeKostentraegerSelektionTxt.Name = "bwaKompListeKostentraegerSelektionTxt";
            this.bwaKompListeKostentraegerSelektionTxt.Size = new System.Drawing.Size(95, 20);
            this.bwaKompListeKostentraegerSelektionTxt.TabIndex = 14;
            // 
            // bwaKompListeKostentraegerLb
            // 
            this.bwaKompListeKostentraegerLb.AutoSize = true;
            this.bwaKompListeKostentraegerLb.Location = new System.Drawing.Point(3, 90);
            this.bwaKompListeKostentraegerLb.Name = "bwaKompListeKostentraegerLb";
            this.bwaKompListeKostentraegerLb.Size = new System.Drawing.Size(82, 13);
            this.bwaKompListeKostentraegerLb.TabIndex = 11;
            this.bwaKompListeKostentraegerLb.Text = "für Kostenträger";
            // 
            // bwaKompListeKostenstelleSelektionLb
            // 
            this.bwaKompListeKostenstelleSelektionLb.AutoSize = true;
            this.bwaKompListeKostenstelleSelektionLb.Location = new System.Drawing.Point(192, 61);
            this.bwaKompListeKostenstelleSelektionLb.Name = "bwaKompListeKostenstelleSelektionLb";
            this.bwaKompListeKostenstelleSelektionLb.Size = new System.Drawing.Size(51, 13);
            this.bwaKompListeKostenstelleSelektionLb.TabIndex = 8;
            this.bwaKompListeKostenstelleSelektionLb.Text = "Selektion";
            // 
            // bwaKompListeKostenstelleLb
            // 
            this.bwaKompListeKostenstelleLb.AutoSize = true;
            this.bwaKompListeKostenstelleLb.Location = new System.Drawing.Point(3, 61);
            this.bwaKompListeKostenstelleLb.Name = "bwaKompListeKostenstelleLb";
            this.bwaKompListeKostenstelleLb.Size = new System.Drawing.Size(79, 13);
            this.bwaKompListeKostenstelleLb.TabIndex = 6;
            this.bwaKompListeKostenstelleLb.Text = "für Kostenstelle";
            // 
            // bwaKompListeKostenstelleSelektionTxt
            // 
            this.bwaKompListeKostenstelleSelektionTxt.Location = new System.Drawing.Point(252, 58);
            this.bwaKompListeKostenstelleSelektionTxt.Name = "bwaKompListeKostenstelleSelektionTxt";
            this.bwaKompListeKostenstelleSelektionTxt.Size = new System.Drawing.Size(95, 20);
            this.bwaKompListeKostenstelleSelektionTxt.TabIndex = 9;
            // 
            // bwaKompListeKumuVjChk
            // 
            this.bwaKompListeKumuVjChk.AutoSize = true;
            this.bwaKompListeKumuVjChk.Location = new System.Drawing.Point(91, 114);
            this.bwaKompListeKumuVjChk.Name = "bwaKompListeKumuVjChk";
            this.bwaKompListeKumuVjChk.Size = new System.Drawing.Size(202, 17);
            this.bwaKompListeKumuVjChk.TabIndex = 16;
            this.bwaKompListeKumuVjChk.Text = "Kostenstellen mit Kumulation Vorjahre";
            this.bwaKompListeKumuVjChk.UseVisualStyleBackColor = true;
            // 
            // bwaKompListeKostentraegerFilter
            // 
            this.bwaKompListeKostentraegerFilter.Location = new System.Drawing.Point(91, 85);
            this.bwaKompListeKostentraegerFilter.Name = "bwaKompListeKostentraegerFilter";
            this.bwaKompListeKostentraegerFilter.Size = new System.Drawing.Size(95, 23);
            this.bwaKompListeKostentraegerFilter.TabIndex = 12;
            // 
            // bwaKompListeKostenstelleFilter
            // 
            this.bwaKompListeKostenstelleFilter.Location = new System.Drawing.Point(91, 56);
            this.bwaKompListeKostenstelleFilter.Name = "bwaKompListeKostenstelleFilter";
            this.bwaKompListeKostenstelleFilter.Size = new System.Drawing.Size(95, 23);
            this.bwaKompListeKostenstelleFilter.TabIndex = 7;
            // 
            // toolTip
            // 
            this.toolTip.AutomaticDelay = 200;
            this.toolTip.AutoPopDelay = 7000;
            this.toolTip.InitialDelay = 200;
            this.toolTip.ReshowDelay = 40;
            // 
            // umbListeBindingSource
            // 
            this.umbListeBindingSource.DataSource = typeof(ReportSettingsSolmerex.UmbListe);
            this.umbListeBindingSource.CurrentItemChanged += new System.EventHandler(this.UmbListeBindingSource_CurrentItemChanged);
            // 
            // ktoDruckListeBindingSource
            // 
            this.ktoDruckListeBindingSource.DataSource = typeof(ReportSettingsSolmerex.KtoDruckListe);
            this.ktoDruckListeBindingSource.CurrentItemChanged += new System.EventHandler(this.KtoDruckListeBindingSource_CurrentItemChanged);
            // 
            // bwaKompListeBindingSource
            // 
            this.bwaKompListeBindingSource.DataSource = typeof(ReportSettingsSolmerex.KtoDruckListe);
            this.bwaKompListeBindingSource.CurrentItemChanged += new System.EventHandler(this.BwaKompListeBindingSource_CurrentItemChanged);
            // 
            // SolmerexReportControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.baseReportControl);
            this.Name = "SolmerexReportControl";
            this.Size = new System.Drawing.Size(515, 687);
            this.baseReportControl.ExtendedPanel.ResumeLayout(false);
            this.baseReportControl.ExtendedPanel.PerformLayout();
            this.baseReportControl.ResumeLayout(false);
            this.baseReportControl.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ansichtGroup.ResumeLayout(false);
            this.ansichtTabControl.ResumeLayout(false);
            this.umbListePage.ResumeLayout(false);
            this.umbListeNormal1Panel.ResumeLayout(false);
            this.umbListeNormal1Panel.PerformLayout();
            this.ktoDruckListePage.ResumeLayout(false);
            this.ktoDruckListePage.PerformLayout();
            this.ktoDruckListeKontenChoicePanel.ResumeLayout(false);
            this.ktoDruckListeKontenChoiceKontenauswahlPanel.ResumeLayout(false);
            this.ktoDruckListeKontenChoiceKontenauswahlPanel.PerformLayout();
            this.ktoDruckListeKontenChoiceBwaGliederungIdPanel.ResumeLayout(false);
            this.ktoDruckListeKontenChoiceBwaGliederungIdPanel.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ktoDruckListeNormal1Panel.ResumeLayout(false);
            this.ktoDruckListeNormal1Panel.PerformLayout();
            this.bwaKompListePage.ResumeLayout(false);
            this.bwaKompListeAllgPanel.ResumeLayout(false);
            this.bwaKompListeAllgPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.umbListeBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ktoDruckListeBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bwaKompListeBindingSource)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
