using Vallalia.Common.Controls;
using Vallalia.Rechnungswesen.StandIo;
using Vallalia.Rechnungswesen.UI;
using Vallalia.Rechnungswesen.View;

namespace Vallalia.Rechnungswesen.View
{
    partial class BilanzReportControl
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BilanzReportControl));
            this.baseReportControl = new BaseReportControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.ansichtGroup = new System.Windows.Forms.GroupBox();
            this.ansichtTabControl = new TabControlWithoutTabs();
            this.emptyPage = new System.Windows.Forms.TabPage();
            this.umbListePage = new System.Windows.Forms.TabPage();
            this.umbListeKontoFilter = new FilterKontenControl();
            this.umbListeKostentraegerFilter = new FilterSolmerexKtrControl();
            this.umbListeKostenstelleFilter = new FilterSolmerexKtrControl();
            this.umbListeDatumBisTxt = new System.Windows.Forms.TextBox();
            this.umbListeDatumBisLb = new System.Windows.Forms.Label();
            this.umbListeDatumVonTxt = new System.Windows.Forms.TextBox();
            this.umbListeDatumVonLb = new System.Windows.Forms.Label();
            this.umbListeKontoSelektionTxt = new System.Windows.Forms.TextBox();
            this.umbListeKontoSelektionLb = new System.Windows.Forms.Label();
            this.umbListeBuchungsartLb = new System.Windows.Forms.Label();
            this.umbListeBuchungsartCb = new System.Windows.Forms.ComboBox();
            this.umbListeSortDescCb = new System.Windows.Forms.ComboBox();
            this.umbListeSortLb = new System.Windows.Forms.Label();
            this.umbListeSortColumnCb = new System.Windows.Forms.ComboBox();
            this.umbListeKostentraegerLb = new System.Windows.Forms.Label();
            this.umbListeKostenstelleLb = new System.Windows.Forms.Label();
            this.umbListeSearchInTextTxt = new System.Windows.Forms.TextBox();
            this.umbListeSearchInTextLb = new System.Windows.Forms.Label();
            this.umbListeSearchInBelegNr1Txt = new System.Windows.Forms.TextBox();
            this.umbListeSearchInBelegNr1Lb = new System.Windows.Forms.Label();
            this.umbListeSteuerschluesselTxt = new System.Windows.Forms.TextBox();
            this.umbListeSteuerschluesselLb = new System.Windows.Forms.Label();
            this.umbListeKontoLb = new System.Windows.Forms.Label();
            this.umbListeNummerBisTxt = new System.Windows.Forms.TextBox();
            this.umbListeNummerBisLb = new System.Windows.Forms.Label();
            this.umbListeNummerVonTxt = new System.Windows.Forms.TextBox();
            this.umbListeNummerVonLb = new System.Windows.Forms.Label();
            this.ktoListePage = new System.Windows.Forms.TabPage();
            this.ktoListeDebKredPanel = new System.Windows.Forms.Panel();
            this.ktoListeHideSaldoNullChk = new System.Windows.Forms.CheckBox();
            this.ktoListeAlleDebKredMitSaldoChk = new System.Windows.Forms.CheckBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.ktoListeKontoSelektionTxt = new System.Windows.Forms.TextBox();
            this.ktoListeKontoSelektionLb = new System.Windows.Forms.Label();
            this.ktoListeKontoBisLb = new System.Windows.Forms.Label();
            this.ktoListeKontoVonTxt = new System.Windows.Forms.TextBox();
            this.ktoListeKontoBisTxt = new System.Windows.Forms.TextBox();
            this.ktoListeMit0SaldenChk = new System.Windows.Forms.CheckBox();
            this.ktoListeKontoVonLb = new System.Windows.Forms.Label();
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
            this.ktoListeExtendedPanel = new System.Windows.Forms.Panel();
            this.ktoListeKontentypLb = new System.Windows.Forms.Label();
            this.ktoListeKontentypCb = new System.Windows.Forms.ComboBox();
            this.hueListePage = new System.Windows.Forms.TabPage();
            this.hueListeKontoSelektionTxt = new System.Windows.Forms.TextBox();
            this.hueListeKontoSelektionLb = new System.Windows.Forms.Label();
            this.hueListeMitUmbuchungenCb = new System.Windows.Forms.ComboBox();
            this.hueListeKontoBisLb = new System.Windows.Forms.Label();
            this.hueListeKontoBisTxt = new System.Windows.Forms.TextBox();
            this.hueListeKontoVonLb = new System.Windows.Forms.Label();
            this.hueListeKontoVonTxt = new System.Windows.Forms.TextBox();
            this.hueListeKontenklassePanel = new System.Windows.Forms.Panel();
            this.hueListeKontenfunktionenLb = new System.Windows.Forms.Label();
            this.hueListeKontenfunktionenGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.hueListeKontenklasse9Chk = new System.Windows.Forms.CheckBox();
            this.hueListeKontenklasse8Chk = new System.Windows.Forms.CheckBox();
            this.hueListeKontenklasse7Chk = new System.Windows.Forms.CheckBox();
            this.hueListeKontenklasse6Chk = new System.Windows.Forms.CheckBox();
            this.hueListeKontenklasse5Chk = new System.Windows.Forms.CheckBox();
            this.hueListeKontenklasse4Chk = new System.Windows.Forms.CheckBox();
            this.hueListeKontenklasse3Chk = new System.Windows.Forms.CheckBox();
            this.hueListeKontenklasse2Chk = new System.Windows.Forms.CheckBox();
            this.hueListeKontenklasse1Chk = new System.Windows.Forms.CheckBox();
            this.hueListeKontenklasseLb = new System.Windows.Forms.Label();
            this.hueListeKontenklasse0Chk = new System.Windows.Forms.CheckBox();
            this.gliedListePage = new System.Windows.Forms.TabPage();
            this.gliedListeTabControl = new System.Windows.Forms.TabControl();
            this.gliedListeAllgemeinPage = new System.Windows.Forms.TabPage();
            this.gliedListe43Panel = new System.Windows.Forms.Panel();
            this.gliedListeErgaenzendeAngCb = new System.Windows.Forms.ComboBox();
            this.gliedListeErgaenzendeAngLb = new System.Windows.Forms.Label();
            this.gliedListeSteuerlGewCb = new System.Windows.Forms.ComboBox();
            this.gliedListeSteuerlGewLb = new System.Windows.Forms.Label();
            this.gliedListeNormalPanel = new System.Windows.Forms.Panel();
            this.label17 = new System.Windows.Forms.Label();
            this.gliedListeKommentareCb = new System.Windows.Forms.ComboBox();
            this.gliedListeOhneUebertragChk = new System.Windows.Forms.CheckBox();
            this.gliedListeGruppensummenInHauptspalteChk = new System.Windows.Forms.CheckBox();
            this.gliedListeUseVerdichtungskontoChk = new System.Windows.Forms.CheckBox();
            this.gliedListeMitPersonenkontenChk = new System.Windows.Forms.CheckBox();
            this.gliedListeExtraColumnsDiffVjProzentChk = new System.Windows.Forms.CheckBox();
            this.gliedListeExtraColumnsDiffVjBetragChk = new System.Windows.Forms.CheckBox();
            this.label16 = new System.Windows.Forms.Label();
            this.gliedListeVorjahreAnzahlNum = new System.Windows.Forms.NumericUpDown();
            this.gliedListeExtraColumnsProzentGruppeChk = new System.Windows.Forms.CheckBox();
            this.gliedListeExtraColumnsProzentSummeChk = new System.Windows.Forms.CheckBox();
            this.gliedListeVorjahreBisStichtagChk = new System.Windows.Forms.CheckBox();
            this.gliedListeKonsolidiertChk = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.gliedListeBezeichnungOhneEinrueckungChk = new System.Windows.Forms.CheckBox();
            this.gliedListeBezeichnungOhneUmbruchChk = new System.Windows.Forms.CheckBox();
            this.gliedListeGliederungIdCb = new System.Windows.Forms.ComboBox();
            this.gliedListeTKontenChk = new System.Windows.Forms.CheckBox();
            this.gliedListeVerdichtungCb = new System.Windows.Forms.ComboBox();
            this.gliedListeGliederungIdLb = new System.Windows.Forms.Label();
            this.gliedListeVerdichtungLb = new System.Windows.Forms.Label();
            this.gliedListeMitKontonummerChk = new System.Windows.Forms.CheckBox();
            this.gliedListeExtraColumnsVorspalteChk = new System.Windows.Forms.CheckBox();
            this.gliedListeNurBewegtePositionenChk = new System.Windows.Forms.CheckBox();
            this.gliedListeAnzeigeDavonPositionenVorjahrChk = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.gliedListeAnzeigeDavonPositionenChk = new System.Windows.Forms.CheckBox();
            this.gliedListeExtendedPanel = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.gliedListeBereicheErtragChk = new System.Windows.Forms.CheckBox();
            this.gliedListeBereicheAufwandChk = new System.Windows.Forms.CheckBox();
            this.gliedListeBereichePassivaChk = new System.Windows.Forms.CheckBox();
            this.gliedListeBereicheAktivaChk = new System.Windows.Forms.CheckBox();
            this.gliedListeBereicheLb = new System.Windows.Forms.Label();
            this.gliedListeLeerzeilenPage = new System.Windows.Forms.TabPage();
            this.gliedListeLeerzeilenGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.label18 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.gliedListeLeerzeileVorKontenChk = new System.Windows.Forms.CheckBox();
            this.gliedListeKopfFussPage = new System.Windows.Forms.TabPage();
            this.gliedListeHeaderFooterGuvPanel = new System.Windows.Forms.Panel();
            this.gliedListeGuvHeaderIdCb = new System.Windows.Forms.ComboBox();
            this.gliedListeGuvFooterIdCb = new System.Windows.Forms.ComboBox();
            this.guvHeaderIdLb = new System.Windows.Forms.Label();
            this.guvFooterIdLb = new System.Windows.Forms.Label();
            this.gliedListeHeaderFooterBilanzPanel = new System.Windows.Forms.Panel();
            this.gliedListeBilanzHeaderIdCb = new System.Windows.Forms.ComboBox();
            this.gliedListeBilanzFooterIdCb = new System.Windows.Forms.ComboBox();
            this.bilanzHeaderIdLb = new System.Windows.Forms.Label();
            this.bilanzFooterIdLb = new System.Windows.Forms.Label();
            this.anlSpiegelListePage = new System.Windows.Forms.TabPage();
            this.anlSpiegelListeUseVerdichtungskontoChk = new System.Windows.Forms.CheckBox();
            this.anlSpiegelListeMitWirtschaftsgueternChk = new System.Windows.Forms.CheckBox();
            this.anlSpiegelListeKonsolidiertChk = new System.Windows.Forms.CheckBox();
            this.anlSpiegelListeGliederungIdLb = new System.Windows.Forms.Label();
            this.anlSpiegelListeGliederungIdCb = new System.Windows.Forms.ComboBox();
            this.anlSpiegelListeDarstellungLb = new System.Windows.Forms.Label();
            this.anlSpiegelListeNurBewegtePositionenChk = new System.Windows.Forms.CheckBox();
            this.anlSpiegelListeMitKontonummerChk = new System.Windows.Forms.CheckBox();
            this.anlSpiegelListeVerdichtungLb = new System.Windows.Forms.Label();
            this.anlSpiegelListeVerdichtungCb = new System.Windows.Forms.ComboBox();
            this.stGewListePage = new System.Windows.Forms.TabPage();
            this.stGewListeHideEmptyPositionsChk = new System.Windows.Forms.CheckBox();
            this.ueberListePage = new System.Windows.Forms.TabPage();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.ueberOhneKtoNrChk = new System.Windows.Forms.CheckBox();
            this.ueberOhneEinrueckungChk = new System.Windows.Forms.CheckBox();
            this.ueberKontenAbwChk = new System.Windows.Forms.CheckBox();
            this.ueberKontenChk = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.ueberGliederungIdCb = new System.Windows.Forms.ComboBox();
            this.ergebnisverwTabPage = new System.Windows.Forms.TabPage();
            this.ergebnisSpaltenChk = new System.Windows.Forms.CheckBox();
            this.label8 = new System.Windows.Forms.Label();
            this.kapitalkontenTabPage = new System.Windows.Forms.TabPage();
            this.kapitalHideFremdkapitalChk = new System.Windows.Forms.CheckBox();
            this.kapitalHideEigenkapitalChk = new System.Windows.Forms.CheckBox();
            this.eigenkapitalHeaderIdCb = new System.Windows.Forms.ComboBox();
            this.eigenkapitalFooterIdCb = new System.Windows.Forms.ComboBox();
            this.label15 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.fremdkapitalHeaderIdCb = new System.Windows.Forms.ComboBox();
            this.fremdkapitalFooterIdCb = new System.Windows.Forms.ComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.kapitalSummeKtoChk = new System.Windows.Forms.CheckBox();
            this.kapitalSeiteGesellChk = new System.Windows.Forms.CheckBox();
            this.kapitalKontenartenChk = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.ktoListeBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.umbListeBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.hueListeBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.gliedListeBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.anlSpiegelListeBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.stGewListeBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.ueberListeBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.ergebnisverwBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.kapitalkontenBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.baseReportControl.ExtendedPanel.SuspendLayout();
            this.baseReportControl.SuspendLayout();
            this.panel1.SuspendLayout();
            this.ansichtGroup.SuspendLayout();

            this.ansichtTabControl.SuspendLayout();
            this.umbListePage.SuspendLayout();
            this.ktoListePage.SuspendLayout();
            this.ktoListeDebKredPanel.SuspendLayout();
            this.panel2.SuspendLayout();
            this.ktoListeKontenklassePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ktoListeKontenfunktionenGrid)).BeginInit();
            this.ktoListeExtendedPanel.SuspendLayout();
            this.hueListePage.SuspendLayout();
            this.hueListeKontenklassePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.hueListeKontenfunktionenGrid)).BeginInit();
            this.gliedListePage.SuspendLayout();
            this.gliedListeTabControl.SuspendLayout();
            this.gliedListeAllgemeinPage.SuspendLayout();
            this.gliedListe43Panel.SuspendLayout();
            this.gliedListeNormalPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gliedListeVorjahreAnzahlNum)).BeginInit();
            this.gliedListeExtendedPanel.SuspendLayout();
            this.gliedListeLeerzeilenPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gliedListeLeerzeilenGrid)).BeginInit();
            this.panel3.SuspendLayout();
            this.gliedListeKopfFussPage.SuspendLayout();
            this.gliedListeHeaderFooterGuvPanel.SuspendLayout();
            this.gliedListeHeaderFooterBilanzPanel.SuspendLayout();
            this.anlSpiegelListePage.SuspendLayout();
            this.stGewListePage.SuspendLayout();
            this.ueberListePage.SuspendLayout();
            this.ergebnisverwTabPage.SuspendLayout();
            this.kapitalkontenTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ktoListeBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.umbListeBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.hueListeBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gliedListeBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.anlSpiegelListeBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.stGewListeBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ueberListeBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ergebnisverwBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kapitalkontenBindingSource)).BeginInit();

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
            this.baseReportControl.ExtendedPanel.Size = new System.Drawing.Size(461, 544);
            this.baseReportControl.ExtendedPanel.TabIndex = 1;
            this.baseReportControl.ForeColor = System.Drawing.SystemColors.WindowText;
            this.baseReportControl.Location = new System.Drawing.Point(0, 0);
            this.baseReportControl.Name = "baseReportControl";
            this.baseReportControl.Report = null;
            this.baseReportControl.ReportSettings = null;
            this.baseReportControl.Size = new System.Drawing.Size(461, 805);
            this.baseReportControl.TabIndex = 0;
            this.baseReportControl.GetDisplayableCultures += new System.EventHandler<DisplayableCulturesEventArgs>(this.baseReportControl_GetDisplayableCultures);

            this.panel1.Controls.Add(this.ansichtGroup);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(461, 544);
            this.panel1.TabIndex = 2;

            // 
            // ansichtGroup
            // 
            this.ansichtGroup.Controls.Add(this.ansichtTabControl);
            this.ansichtGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ansichtGroup.Location = new System.Drawing.Point(0, 0);
            this.ansichtGroup.Name = "ansichtGroup";
            this.ansichtGroup.Size = new System.Drawing.Size(461, 544);
            this.ansichtGroup.TabIndex = 0;
            this.ansichtGroup.TabStop = false;
            this.ansichtGroup.Text = "Auswertungskriterien";
            // 
            // ansichtTabControl
            // 
            this.ansichtTabControl.Controls.Add(this.emptyPage);
            this.ansichtTabControl.Controls.Add(this.umbListePage);
            this.ansichtTabControl.Controls.Add(this.ktoListePage);
            this.ansichtTabControl.Controls.Add(this.hueListePage);
            this.ansichtTabControl.Controls.Add(this.gliedListePage);
            this.ansichtTabControl.Controls.Add(this.anlSpiegelListePage);
            this.ansichtTabControl.Controls.Add(this.stGewListePage);
            this.ansichtTabControl.Controls.Add(this.ueberListePage);
            this.ansichtTabControl.Controls.Add(this.ergebnisverwTabPage);
            this.ansichtTabControl.Controls.Add(this.kapitalkontenTabPage);
            this.ansichtTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ansichtTabControl.Location = new System.Drawing.Point(3, 16);
            this.ansichtTabControl.Name = "ansichtTabControl";
            this.ansichtTabControl.SelectedIndex = 0;
            this.ansichtTabControl.Size = new System.Drawing.Size(455, 525);
            this.ansichtTabControl.TabIndex = 0;
            // 
            // emptyPage
            // 
            this.emptyPage.Location = new System.Drawing.Point(4, 22);
            this.emptyPage.Name = "emptyPage";
            this.emptyPage.Size = new System.Drawing.Size(447, 499);
            this.emptyPage.TabIndex = 2;
            this.emptyPage.Text = "[Empty]";
            this.emptyPage.UseVisualStyleBackColor = true;

            // 
            // umbListePage
            // 
            this.umbListePage.AutoScroll = true;
            this.umbListePage.Controls.Add(this.umbListeKontoFilter);
            this.umbListePage.Controls.Add(this.umbListeKostentraegerFilter);
            this.umbListePage.Controls.Add(this.umbListeKostenstelleFilter);
            this.umbListePage.Controls.Add(this.umbListeDatumBisTxt);
            this.umbListePage.Controls.Add(this.umbListeDatumBisLb);
            this.umbListePage.Controls.Add(this.umbListeDatumVonTxt);
            this.umbListePage.Controls.Add(this.umbListeDatumVonLb);
            this.umbListePage.Controls.Add(this.umbListeKontoSelektionTxt);
            this.umbListePage.Controls.Add(this.umbListeKontoSelektionLb);
            this.umbListePage.Controls.Add(this.umbListeBuchungsartLb);
            this.umbListePage.Controls.Add(this.umbListeBuchungsartCb);
            this.umbListePage.Controls.Add(this.umbListeSortDescCb);
            this.umbListePage.Controls.Add(this.umbListeSortLb);
            this.umbListePage.Controls.Add(this.umbListeSortColumnCb);
            this.umbListePage.Controls.Add(this.umbListeKostentraegerLb);
            this.umbListePage.Controls.Add(this.umbListeKostenstelleLb);
            this.umbListePage.Controls.Add(this.umbListeSearchInTextTxt);
            this.umbListePage.Controls.Add(this.umbListeSearchInTextLb);
            this.umbListePage.Controls.Add(this.umbListeSearchInBelegNr1Txt);
            this.umbListePage.Controls.Add(this.umbListeSearchInBelegNr1Lb);
            this.umbListePage.Controls.Add(this.umbListeSteuerschluesselTxt);
            this.umbListePage.Controls.Add(this.umbListeSteuerschluesselLb);
            this.umbListePage.Controls.Add(this.umbListeKontoLb);
            this.umbListePage.Controls.Add(this.umbListeNummerBisTxt);
            this.umbListePage.Controls.Add(this.umbListeNummerBisLb);
            this.umbListePage.Controls.Add(this.umbListeNummerVonTxt);
            this.umbListePage.Controls.Add(this.umbListeNummerVonLb);
            this.umbListePage.Location = new System.Drawing.Point(4, 22);
            this.umbListePage.Name = "umbListePage";
            this.umbListePage.Size = new System.Drawing.Size(447, 499);
            this.umbListePage.TabIndex = 1;
            this.umbListePage.Text = "[UmbListe]";
            this.umbListePage.UseVisualStyleBackColor = true;
            // 
            // umbListeKontoFilter
            // 
            this.umbListeKontoFilter.Location = new System.Drawing.Point(89, 53);
            this.umbListeKontoFilter.Name = "umbListeKontoFilter";
            this.umbListeKontoFilter.Size = new System.Drawing.Size(95, 23);
            this.umbListeKontoFilter.TabIndex = 27;
            // 
            // umbListeKostentraegerFilter
            // 
            this.umbListeKostentraegerFilter.Location = new System.Drawing.Point(292, 105);
            this.umbListeKostentraegerFilter.Name = "umbListeKostentraegerFilter";
            this.umbListeKostentraegerFilter.Size = new System.Drawing.Size(95, 23);
            this.umbListeKostentraegerFilter.TabIndex = 19;
            // 
            // umbListeKostenstelleFilter
            // 
            this.umbListeKostenstelleFilter.Location = new System.Drawing.Point(89, 105);
            this.umbListeKostenstelleFilter.Name = "umbListeKostenstelleFilter";
            this.umbListeKostenstelleFilter.Size = new System.Drawing.Size(95, 23);
            this.umbListeKostenstelleFilter.TabIndex = 17;
            // 
            // umbListeDatumBisTxt
            // 
            this.umbListeDatumBisTxt.Location = new System.Drawing.Point(292, 29);
            this.umbListeDatumBisTxt.Name = "umbListeDatumBisTxt";
            this.umbListeDatumBisTxt.Size = new System.Drawing.Size(95, 20);
            this.umbListeDatumBisTxt.TabIndex = 7;
            // 
            // umbListeDatumBisLb
            // 
            this.umbListeDatumBisLb.AutoSize = true;
            this.umbListeDatumBisLb.Location = new System.Drawing.Point(190, 32);
            this.umbListeDatumBisLb.Name = "umbListeDatumBisLb";
            this.umbListeDatumBisLb.Size = new System.Drawing.Size(54, 13);
            this.umbListeDatumBisLb.TabIndex = 6;
            this.umbListeDatumBisLb.Text = "bis Datum";
            // 
            // umbListeDatumVonTxt
            // 
            this.umbListeDatumVonTxt.Location = new System.Drawing.Point(89, 29);
            this.umbListeDatumVonTxt.Name = "umbListeDatumVonTxt";
            this.umbListeDatumVonTxt.Size = new System.Drawing.Size(95, 20);
            this.umbListeDatumVonTxt.TabIndex = 5;
            // 
            // umbListeDatumVonLb
            // 
            this.umbListeDatumVonLb.AutoSize = true;
            this.umbListeDatumVonLb.Location = new System.Drawing.Point(3, 32);
            this.umbListeDatumVonLb.Name = "umbListeDatumVonLb";
            this.umbListeDatumVonLb.Size = new System.Drawing.Size(59, 13);
            this.umbListeDatumVonLb.TabIndex = 4;
            this.umbListeDatumVonLb.Text = "von Datum";
            // 
            // umbListeKontoSelektionTxt
            // 
            this.umbListeKontoSelektionTxt.Location = new System.Drawing.Point(89, 133);
            this.umbListeKontoSelektionTxt.Name = "umbListeKontoSelektionTxt";
            this.umbListeKontoSelektionTxt.Size = new System.Drawing.Size(95, 20);
            this.umbListeKontoSelektionTxt.TabIndex = 21;
            // 
            // umbListeKontoSelektionLb
            // 
            this.umbListeKontoSelektionLb.AutoSize = true;
            this.umbListeKontoSelektionLb.Location = new System.Drawing.Point(3, 136);
            this.umbListeKontoSelektionLb.Name = "umbListeKontoSelektionLb";
            this.umbListeKontoSelektionLb.Size = new System.Drawing.Size(66, 13);
            this.umbListeKontoSelektionLb.TabIndex = 20;
            this.umbListeKontoSelektionLb.Text = "für Selektion";
            // 
            // umbListeBuchungsartLb
            // 
            this.umbListeBuchungsartLb.AutoSize = true;
            this.umbListeBuchungsartLb.Location = new System.Drawing.Point(3, 189);
            this.umbListeBuchungsartLb.Name = "umbListeBuchungsartLb";
            this.umbListeBuchungsartLb.Size = new System.Drawing.Size(67, 13);
            this.umbListeBuchungsartLb.TabIndex = 25;
            this.umbListeBuchungsartLb.Text = "Buchungsart";
            // 
            // umbListeBuchungsartCb
            // 
            this.umbListeBuchungsartCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.umbListeBuchungsartCb.FormattingEnabled = true;
            this.umbListeBuchungsartCb.Location = new System.Drawing.Point(89, 186);
            this.umbListeBuchungsartCb.Name = "umbListeBuchungsartCb";
            this.umbListeBuchungsartCb.Size = new System.Drawing.Size(298, 21);
            this.umbListeBuchungsartCb.TabIndex = 26;
            this.umbListeBuchungsartCb.SelectionChangeCommitted += new System.EventHandler(this.umbListeCbs_SelectionChangeCommitted);

            // 
            // umbListeSortDescCb
            // 
            this.umbListeSortDescCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.umbListeSortDescCb.FormattingEnabled = true;
            this.umbListeSortDescCb.Location = new System.Drawing.Point(292, 159);
            this.umbListeSortDescCb.Name = "umbListeSortDescCb";
            this.umbListeSortDescCb.Size = new System.Drawing.Size(95, 21);
            this.umbListeSortDescCb.TabIndex = 24;
            this.umbListeSortDescCb.SelectionChangeCommitted += new System.EventHandler(this.umbListeCbs_SelectionChangeCommitted);

            // 
            // umbListeSortLb
            // 
            this.umbListeSortLb.AutoSize = true;
            this.umbListeSortLb.Location = new System.Drawing.Point(3, 162);
            this.umbListeSortLb.Name = "umbListeSortLb";
            this.umbListeSortLb.Size = new System.Drawing.Size(55, 13);
            this.umbListeSortLb.TabIndex = 22;
            this.umbListeSortLb.Text = "Sortierung";
            // 
            // umbListeSortColumnCb
            // 
            this.umbListeSortColumnCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.umbListeSortColumnCb.FormattingEnabled = true;
            this.umbListeSortColumnCb.Location = new System.Drawing.Point(89, 159);
            this.umbListeSortColumnCb.Name = "umbListeSortColumnCb";
            this.umbListeSortColumnCb.Size = new System.Drawing.Size(197, 21);
            this.umbListeSortColumnCb.TabIndex = 23;
            this.umbListeSortColumnCb.SelectionChangeCommitted += new System.EventHandler(this.umbListeCbs_SelectionChangeCommitted);

            // 
            // umbListeKostentraegerLb
            // 
            this.umbListeKostentraegerLb.AutoSize = true;
            this.umbListeKostentraegerLb.Location = new System.Drawing.Point(190, 110);
            this.umbListeKostentraegerLb.Name = "umbListeKostentraegerLb";
            this.umbListeKostentraegerLb.Size = new System.Drawing.Size(82, 13);
            this.umbListeKostentraegerLb.TabIndex = 18;
            this.umbListeKostentraegerLb.Text = "für Kostenträger";
            // 
            // umbListeKostenstelleLb
            // 
            this.umbListeKostenstelleLb.AutoSize = true;
            this.umbListeKostenstelleLb.Location = new System.Drawing.Point(3, 110);
            this.umbListeKostenstelleLb.Name = "umbListeKostenstelleLb";
            this.umbListeKostenstelleLb.Size = new System.Drawing.Size(79, 13);
            this.umbListeKostenstelleLb.TabIndex = 16;
            this.umbListeKostenstelleLb.Text = "für Kostenstelle";
            // 
            // umbListeSearchInTextTxt
            // 
            this.umbListeSearchInTextTxt.Location = new System.Drawing.Point(292, 81);
            this.umbListeSearchInTextTxt.Name = "umbListeSearchInTextTxt";
            this.umbListeSearchInTextTxt.Size = new System.Drawing.Size(95, 20);
            this.umbListeSearchInTextTxt.TabIndex = 15;
            // 
            // umbListeSearchInTextLb
            // 
            this.umbListeSearchInTextLb.AutoSize = true;
            this.umbListeSearchInTextLb.Location = new System.Drawing.Point(190, 84);
            this.umbListeSearchInTextLb.Name = "umbListeSearchInTextLb";
            this.umbListeSearchInTextLb.Size = new System.Drawing.Size(43, 13);
            this.umbListeSearchInTextLb.TabIndex = 14;
            this.umbListeSearchInTextLb.Text = "für Text";
            // 
            // umbListeSearchInBelegNr1Txt
            // 
            this.umbListeSearchInBelegNr1Txt.Location = new System.Drawing.Point(89, 81);
            this.umbListeSearchInBelegNr1Txt.Name = "umbListeSearchInBelegNr1Txt";
            this.umbListeSearchInBelegNr1Txt.Size = new System.Drawing.Size(95, 20);
            this.umbListeSearchInBelegNr1Txt.TabIndex = 13;
            // 
            // umbListeSearchInBelegNr1Lb
            // 
            this.umbListeSearchInBelegNr1Lb.AutoSize = true;
            this.umbListeSearchInBelegNr1Lb.Location = new System.Drawing.Point(3, 84);
            this.umbListeSearchInBelegNr1Lb.Name = "umbListeSearchInBelegNr1Lb";
            this.umbListeSearchInBelegNr1Lb.Size = new System.Drawing.Size(75, 13);
            this.umbListeSearchInBelegNr1Lb.TabIndex = 12;
            this.umbListeSearchInBelegNr1Lb.Text = "für Beleg Nr. 1";
            // 
            // umbListeSteuerschluesselTxt
            // 
            this.umbListeSteuerschluesselTxt.Location = new System.Drawing.Point(292, 55);
            this.umbListeSteuerschluesselTxt.Name = "umbListeSteuerschluesselTxt";
            this.umbListeSteuerschluesselTxt.Size = new System.Drawing.Size(95, 20);
            this.umbListeSteuerschluesselTxt.TabIndex = 11;
            // 
            // umbListeSteuerschluesselLb
            // 
            this.umbListeSteuerschluesselLb.AutoSize = true;
            this.umbListeSteuerschluesselLb.Location = new System.Drawing.Point(190, 58);
            this.umbListeSteuerschluesselLb.Name = "umbListeSteuerschluesselLb";
            this.umbListeSteuerschluesselLb.Size = new System.Drawing.Size(96, 13);
            this.umbListeSteuerschluesselLb.TabIndex = 10;
            this.umbListeSteuerschluesselLb.Text = "für Steuerschlüssel";
            // 
            // umbListeKontoLb
            // 
            this.umbListeKontoLb.AutoSize = true;
            this.umbListeKontoLb.Location = new System.Drawing.Point(3, 58);
            this.umbListeKontoLb.Name = "umbListeKontoLb";
            this.umbListeKontoLb.Size = new System.Drawing.Size(50, 13);
            this.umbListeKontoLb.TabIndex = 8;
            this.umbListeKontoLb.Text = "für Konto";
            // 
            // umbListeNummerBisTxt
            // 
            this.umbListeNummerBisTxt.Location = new System.Drawing.Point(292, 3);
            this.umbListeNummerBisTxt.Name = "umbListeNummerBisTxt";
            this.umbListeNummerBisTxt.Size = new System.Drawing.Size(95, 20);
            this.umbListeNummerBisTxt.TabIndex = 3;
            // 
            // umbListeNummerBisLb
            // 
            this.umbListeNummerBisLb.AutoSize = true;
            this.umbListeNummerBisLb.Location = new System.Drawing.Point(190, 6);
            this.umbListeNummerBisLb.Name = "umbListeNummerBisLb";
            this.umbListeNummerBisLb.Size = new System.Drawing.Size(62, 13);
            this.umbListeNummerBisLb.TabIndex = 2;
            this.umbListeNummerBisLb.Text = "bis Nummer";
            // 
            // umbListeNummerVonTxt
            // 
            this.umbListeNummerVonTxt.Location = new System.Drawing.Point(89, 3);
            this.umbListeNummerVonTxt.Name = "umbListeNummerVonTxt";
            this.umbListeNummerVonTxt.Size = new System.Drawing.Size(95, 20);
            this.umbListeNummerVonTxt.TabIndex = 1;
            // 
            // umbListeNummerVonLb
            // 
            this.umbListeNummerVonLb.AutoSize = true;
            this.umbListeNummerVonLb.Location = new System.Drawing.Point(3, 6);
            this.umbListeNummerVonLb.Name = "umbListeNummerVonLb";
            this.umbListeNummerVonLb.Size = new System.Drawing.Size(67, 13);
            this.umbListeNummerVonLb.TabIndex = 0;
            this.umbListeNummerVonLb.Text = "von Nummer";

            // 
            // ktoListePage
            // 
            this.ktoListePage.AutoScroll = true;
            this.ktoListePage.Controls.Add(this.ktoListeDebKredPanel);
            this.ktoListePage.Controls.Add(this.panel2);
            this.ktoListePage.Controls.Add(this.ktoListeKontenklassePanel);
            this.ktoListePage.Controls.Add(this.ktoListeExtendedPanel);
            this.ktoListePage.Location = new System.Drawing.Point(4, 22);
            this.ktoListePage.Name = "ktoListePage";
            this.ktoListePage.Size = new System.Drawing.Size(447, 499);
            this.ktoListePage.TabIndex = 0;
            this.ktoListePage.Text = "[KtoListe]";
            this.ktoListePage.UseVisualStyleBackColor = true;
            // 
            // ktoListeDebKredPanel
            // 
            this.ktoListeDebKredPanel.Controls.Add(this.ktoListeHideSaldoNullChk);
            this.ktoListeDebKredPanel.Controls.Add(this.ktoListeAlleDebKredMitSaldoChk);
            this.ktoListeDebKredPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.ktoListeDebKredPanel.Location = new System.Drawing.Point(0, 253);
            this.ktoListeDebKredPanel.Name = "ktoListeDebKredPanel";
            this.ktoListeDebKredPanel.Size = new System.Drawing.Size(447, 53);
            this.ktoListeDebKredPanel.TabIndex = 2;
            // 
            // ktoListeHideSaldoNullChk
            // 
            this.ktoListeHideSaldoNullChk.AutoSize = true;
            this.ktoListeHideSaldoNullChk.Location = new System.Drawing.Point(6, 31);
            this.ktoListeHideSaldoNullChk.Name = "ktoListeHideSaldoNullChk";
            this.ktoListeHideSaldoNullChk.Size = new System.Drawing.Size(140, 17);
            this.ktoListeHideSaldoNullChk.TabIndex = 7;
            this.ktoListeHideSaldoNullChk.Text = "Saldo Null unterdrücken";
            this.ktoListeHideSaldoNullChk.UseVisualStyleBackColor = true;
            // 
            // ktoListeAlleDebKredMitSaldoChk
            // 
            this.ktoListeAlleDebKredMitSaldoChk.AutoSize = true;
            this.ktoListeAlleDebKredMitSaldoChk.Location = new System.Drawing.Point(6, 6);
            this.ktoListeAlleDebKredMitSaldoChk.Name = "ktoListeAlleDebKredMitSaldoChk";
            this.ktoListeAlleDebKredMitSaldoChk.Size = new System.Drawing.Size(203, 17);
            this.ktoListeAlleDebKredMitSaldoChk.TabIndex = 6;
            this.ktoListeAlleDebKredMitSaldoChk.Text = "Alle Debitoren / Kreditoren mit Salden";
            this.ktoListeAlleDebKredMitSaldoChk.UseVisualStyleBackColor = true;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.ktoListeKontoSelektionTxt);
            this.panel2.Controls.Add(this.ktoListeKontoSelektionLb);
            this.panel2.Controls.Add(this.ktoListeKontoBisLb);
            this.panel2.Controls.Add(this.ktoListeKontoVonTxt);
            this.panel2.Controls.Add(this.ktoListeKontoBisTxt);
            this.panel2.Controls.Add(this.ktoListeMit0SaldenChk);
            this.panel2.Controls.Add(this.ktoListeKontoVonLb);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 173);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(447, 80);
            this.panel2.TabIndex = 1;
            // 
            // ktoListeKontoSelektionTxt
            // 
            this.ktoListeKontoSelektionTxt.Location = new System.Drawing.Point(95, 32);
            this.ktoListeKontoSelektionTxt.Name = "ktoListeKontoSelektionTxt";
            this.ktoListeKontoSelektionTxt.Size = new System.Drawing.Size(224, 20);
            this.ktoListeKontoSelektionTxt.TabIndex = 5;
            // 
            // ktoListeKontoSelektionLb
            // 
            this.ktoListeKontoSelektionLb.AutoSize = true;
            this.ktoListeKontoSelektionLb.Location = new System.Drawing.Point(3, 35);
            this.ktoListeKontoSelektionLb.Name = "ktoListeKontoSelektionLb";
            this.ktoListeKontoSelektionLb.Size = new System.Drawing.Size(51, 13);
            this.ktoListeKontoSelektionLb.TabIndex = 4;
            this.ktoListeKontoSelektionLb.Text = "Selektion";
            // 
            // ktoListeKontoBisLb
            // 
            this.ktoListeKontoBisLb.AutoSize = true;
            this.ktoListeKontoBisLb.Location = new System.Drawing.Point(197, 9);
            this.ktoListeKontoBisLb.Name = "ktoListeKontoBisLb";
            this.ktoListeKontoBisLb.Size = new System.Drawing.Size(21, 13);
            this.ktoListeKontoBisLb.TabIndex = 2;
            this.ktoListeKontoBisLb.Text = "Bis";
            // 
            // ktoListeKontoVonTxt
            // 
            this.ktoListeKontoVonTxt.Location = new System.Drawing.Point(95, 6);
            this.ktoListeKontoVonTxt.Name = "ktoListeKontoVonTxt";
            this.ktoListeKontoVonTxt.Size = new System.Drawing.Size(96, 20);
            this.ktoListeKontoVonTxt.TabIndex = 1;
            // 
            // ktoListeKontoBisTxt
            // 
            this.ktoListeKontoBisTxt.Location = new System.Drawing.Point(224, 6);
            this.ktoListeKontoBisTxt.Name = "ktoListeKontoBisTxt";
            this.ktoListeKontoBisTxt.Size = new System.Drawing.Size(95, 20);
            this.ktoListeKontoBisTxt.TabIndex = 3;
            // 
            // ktoListeMit0SaldenChk
            // 
            this.ktoListeMit0SaldenChk.AutoSize = true;
            this.ktoListeMit0SaldenChk.Location = new System.Drawing.Point(6, 58);
            this.ktoListeMit0SaldenChk.Name = "ktoListeMit0SaldenChk";
            this.ktoListeMit0SaldenChk.Size = new System.Drawing.Size(157, 17);
            this.ktoListeMit0SaldenChk.TabIndex = 6;
            this.ktoListeMit0SaldenChk.Text = "Konten mit Saldo 0 drucken";
            this.ktoListeMit0SaldenChk.UseVisualStyleBackColor = true;
            // 
            // ktoListeKontoVonLb
            // 
            this.ktoListeKontoVonLb.AutoSize = true;
            this.ktoListeKontoVonLb.Location = new System.Drawing.Point(3, 9);
            this.ktoListeKontoVonLb.Name = "ktoListeKontoVonLb";
            this.ktoListeKontoVonLb.Size = new System.Drawing.Size(26, 13);
            this.ktoListeKontoVonLb.TabIndex = 0;
            this.ktoListeKontoVonLb.Text = "Von";
            // 
            // ktoListeKontenklassePanel
            // 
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
            this.ktoListeKontenklassePanel.Location = new System.Drawing.Point(0, 27);
            this.ktoListeKontenklassePanel.Name = "ktoListeKontenklassePanel";
            this.ktoListeKontenklassePanel.Size = new System.Drawing.Size(447, 146);
            this.ktoListeKontenklassePanel.TabIndex = 0;
            // 
            // ktoListeKontenfunktionenLb
            // 
            this.ktoListeKontenfunktionenLb.AutoSize = true;
            this.ktoListeKontenfunktionenLb.Location = new System.Drawing.Point(3, 40);
            this.ktoListeKontenfunktionenLb.Name = "ktoListeKontenfunktionenLb";
            this.ktoListeKontenfunktionenLb.Size = new System.Drawing.Size(79, 13);
            this.ktoListeKontenfunktionenLb.TabIndex = 12;
            this.ktoListeKontenfunktionenLb.Text = "Kontenfunktion";
            // 
            // ktoListeKontenfunktionenGrid
            // 
            this.ktoListeKontenfunktionenGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.ktoListeKontenfunktionenGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.ktoListeKontenfunktionenGrid.AutoGenerateColumns = false;
            this.ktoListeKontenfunktionenGrid.AutoResize = false;
            this.ktoListeKontenfunktionenGrid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromTop;
            this.ktoListeKontenfunktionenGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
            this.ktoListeKontenfunktionenGrid.ColumnInfo = "2,0,1,0,0,85,Columns:0{Width:30;Name:\"Selected\";Style:\"DataType:System.Boolean;TextA" +
    "lign:LeftCenter;ImageAlign:CenterCenter;\";}\t1{Width:80;Name:\"Bezeichnung\";Caption" +
    ":\"Funktion\";AllowEditing:False;}\t";
            this.ktoListeKontenfunktionenGrid.ContextMenuStrip = this.selectionContextMenuStrip;
            this.ktoListeKontenfunktionenGrid.ExtendLastCol = true;
            this.ktoListeKontenfunktionenGrid.Location = new System.Drawing.Point(95, 40);
            this.ktoListeKontenfunktionenGrid.Name = "ktoListeKontenfunktionenGrid";
            this.ktoListeKontenfunktionenGrid.Rows.Count = 1;
            this.ktoListeKontenfunktionenGrid.Rows.DefaultSize = 17;
            this.ktoListeKontenfunktionenGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            this.ktoListeKontenfunktionenGrid.Size = new System.Drawing.Size(224, 103);
            this.ktoListeKontenfunktionenGrid.StyleInfo = ((string)(resources.GetObject("ktoListeKontenfunktionenGrid.StyleInfo")));
            this.ktoListeKontenfunktionenGrid.TabIndex = 11;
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
            // ktoListeExtendedPanel
            // 
            this.ktoListeExtendedPanel.Controls.Add(this.ktoListeKontentypLb);
            this.ktoListeExtendedPanel.Controls.Add(this.ktoListeKontentypCb);
            this.ktoListeExtendedPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.ktoListeExtendedPanel.Location = new System.Drawing.Point(0, 0);
            this.ktoListeExtendedPanel.Name = "ktoListeExtendedPanel";
            this.ktoListeExtendedPanel.Size = new System.Drawing.Size(447, 27);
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
            this.ktoListeKontentypCb.SelectionChangeCommitted += new System.EventHandler(this.ktoListeCbs_SelectionChangeCommitted);

            // 
            // hueListePage
            // 
            this.hueListePage.AutoScroll = true;
            this.hueListePage.Controls.Add(this.hueListeKontoSelektionTxt);
            this.hueListePage.Controls.Add(this.hueListeKontoSelektionLb);
            this.hueListePage.Controls.Add(this.hueListeMitUmbuchungenCb);
            this.hueListePage.Controls.Add(this.hueListeKontoBisLb);
            this.hueListePage.Controls.Add(this.hueListeKontoBisTxt);
            this.hueListePage.Controls.Add(this.hueListeKontoVonLb);
            this.hueListePage.Controls.Add(this.hueListeKontoVonTxt);
            this.hueListePage.Controls.Add(this.hueListeKontenklassePanel);
            this.hueListePage.Location = new System.Drawing.Point(4, 22);
            this.hueListePage.Name = "hueListePage";
            this.hueListePage.Size = new System.Drawing.Size(447, 499);
            this.hueListePage.TabIndex = 3;
            this.hueListePage.Text = "[HueListe]";
            this.hueListePage.UseVisualStyleBackColor = true;
            // 
            // hueListeKontoSelektionTxt
            // 
            this.hueListeKontoSelektionTxt.Location = new System.Drawing.Point(95, 178);
            this.hueListeKontoSelektionTxt.Name = "hueListeKontoSelektionTxt";
            this.hueListeKontoSelektionTxt.Size = new System.Drawing.Size(224, 20);
            this.hueListeKontoSelektionTxt.TabIndex = 6;
            // 
            // hueListeKontoSelektionLb
            // 
            this.hueListeKontoSelektionLb.AutoSize = true;
            this.hueListeKontoSelektionLb.Location = new System.Drawing.Point(3, 181);
            this.hueListeKontoSelektionLb.Name = "hueListeKontoSelektionLb";
            this.hueListeKontoSelektionLb.Size = new System.Drawing.Size(51, 13);
            this.hueListeKontoSelektionLb.TabIndex = 5;
            this.hueListeKontoSelektionLb.Text = "Selektion";
            // 
            // hueListeMitUmbuchungenCb
            // 
            this.hueListeMitUmbuchungenCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.hueListeMitUmbuchungenCb.FormattingEnabled = true;
            this.hueListeMitUmbuchungenCb.Location = new System.Drawing.Point(95, 204);
            this.hueListeMitUmbuchungenCb.Name = "hueListeMitUmbuchungenCb";
            this.hueListeMitUmbuchungenCb.Size = new System.Drawing.Size(224, 21);
            this.hueListeMitUmbuchungenCb.TabIndex = 7;
            this.hueListeMitUmbuchungenCb.SelectionChangeCommitted += new System.EventHandler(this.hueListeCbs_SelectionChangeCommitted);

            // 
            // hueListeKontoBisLb
            // 
            this.hueListeKontoBisLb.AutoSize = true;
            this.hueListeKontoBisLb.Location = new System.Drawing.Point(196, 155);
            this.hueListeKontoBisLb.Name = "hueListeKontoBisLb";
            this.hueListeKontoBisLb.Size = new System.Drawing.Size(21, 13);
            this.hueListeKontoBisLb.TabIndex = 3;
            this.hueListeKontoBisLb.Text = "Bis";
            // 
            // hueListeKontoBisTxt
            // 
            this.hueListeKontoBisTxt.Location = new System.Drawing.Point(223, 152);
            this.hueListeKontoBisTxt.Name = "hueListeKontoBisTxt";
            this.hueListeKontoBisTxt.Size = new System.Drawing.Size(96, 20);
            this.hueListeKontoBisTxt.TabIndex = 4;
            // 
            // hueListeKontoVonLb
            // 
            this.hueListeKontoVonLb.AutoSize = true;
            this.hueListeKontoVonLb.Location = new System.Drawing.Point(3, 155);
            this.hueListeKontoVonLb.Name = "hueListeKontoVonLb";
            this.hueListeKontoVonLb.Size = new System.Drawing.Size(26, 13);
            this.hueListeKontoVonLb.TabIndex = 1;
            this.hueListeKontoVonLb.Text = "Von";
            // 
            // hueListeKontoVonTxt
            // 
            this.hueListeKontoVonTxt.Location = new System.Drawing.Point(95, 152);
            this.hueListeKontoVonTxt.Name = "hueListeKontoVonTxt";
            this.hueListeKontoVonTxt.Size = new System.Drawing.Size(95, 20);
            this.hueListeKontoVonTxt.TabIndex = 2;
            // 
            // hueListeKontenklassePanel
            // 
            this.hueListeKontenklassePanel.Controls.Add(this.hueListeKontenfunktionenLb);
            this.hueListeKontenklassePanel.Controls.Add(this.hueListeKontenfunktionenGrid);
            this.hueListeKontenklassePanel.Controls.Add(this.hueListeKontenklasse9Chk);
            this.hueListeKontenklassePanel.Controls.Add(this.hueListeKontenklasse8Chk);
            this.hueListeKontenklassePanel.Controls.Add(this.hueListeKontenklasse7Chk);
            this.hueListeKontenklassePanel.Controls.Add(this.hueListeKontenklasse6Chk);
            this.hueListeKontenklassePanel.Controls.Add(this.hueListeKontenklasse5Chk);
            this.hueListeKontenklassePanel.Controls.Add(this.hueListeKontenklasse4Chk);
            this.hueListeKontenklassePanel.Controls.Add(this.hueListeKontenklasse3Chk);
            this.hueListeKontenklassePanel.Controls.Add(this.hueListeKontenklasse2Chk);
            this.hueListeKontenklassePanel.Controls.Add(this.hueListeKontenklasse1Chk);
            this.hueListeKontenklassePanel.Controls.Add(this.hueListeKontenklasseLb);
            this.hueListeKontenklassePanel.Controls.Add(this.hueListeKontenklasse0Chk);
            this.hueListeKontenklassePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.hueListeKontenklassePanel.Location = new System.Drawing.Point(0, 0);
            this.hueListeKontenklassePanel.Name = "hueListeKontenklassePanel";
            this.hueListeKontenklassePanel.Size = new System.Drawing.Size(447, 146);
            this.hueListeKontenklassePanel.TabIndex = 0;
            // 
            // hueListeKontenfunktionenLb
            // 
            this.hueListeKontenfunktionenLb.AutoSize = true;
            this.hueListeKontenfunktionenLb.Location = new System.Drawing.Point(3, 40);
            this.hueListeKontenfunktionenLb.Name = "hueListeKontenfunktionenLb";
            this.hueListeKontenfunktionenLb.Size = new System.Drawing.Size(79, 13);
            this.hueListeKontenfunktionenLb.TabIndex = 14;
            this.hueListeKontenfunktionenLb.Text = "Kontenfunktion";
            // 
            // hueListeKontenfunktionenGrid
            // 
            this.hueListeKontenfunktionenGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.hueListeKontenfunktionenGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.hueListeKontenfunktionenGrid.AutoGenerateColumns = false;
            this.hueListeKontenfunktionenGrid.AutoResize = false;
            this.hueListeKontenfunktionenGrid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromTop;
            this.hueListeKontenfunktionenGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
            this.hueListeKontenfunktionenGrid.ColumnInfo = "2,0,1,0,0,85,Columns:0{Width:30;Name:\"Selected\";Style:\"DataType:System.Boolean;TextA" +
    "lign:LeftCenter;ImageAlign:CenterCenter;\";}\t1{Width:80;Name:\"Bezeichnung\";Caption" +
    ":\"Funktion\";AllowEditing:False;}\t";
            this.hueListeKontenfunktionenGrid.ContextMenuStrip = this.selectionContextMenuStrip;
            this.hueListeKontenfunktionenGrid.ExtendLastCol = true;
            this.hueListeKontenfunktionenGrid.Location = new System.Drawing.Point(95, 40);
            this.hueListeKontenfunktionenGrid.Name = "hueListeKontenfunktionenGrid";
            this.hueListeKontenfunktionenGrid.Rows.Count = 1;
            this.hueListeKontenfunktionenGrid.Rows.DefaultSize = 17;
            this.hueListeKontenfunktionenGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            this.hueListeKontenfunktionenGrid.Size = new System.Drawing.Size(224, 103);
            this.hueListeKontenfunktionenGrid.StyleInfo = ((string)(resources.GetObject("hueListeKontenfunktionenGrid.StyleInfo")));
            this.hueListeKontenfunktionenGrid.TabIndex = 13;
            // 
            // hueListeKontenklasse9Chk
            // 
            this.hueListeKontenklasse9Chk.AutoSize = true;
            this.hueListeKontenklasse9Chk.CheckAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.hueListeKontenklasse9Chk.Location = new System.Drawing.Point(302, 3);
            this.hueListeKontenklasse9Chk.Name = "hueListeKontenklasse9Chk";
            this.hueListeKontenklasse9Chk.Size = new System.Drawing.Size(17, 31);
            this.hueListeKontenklasse9Chk.TabIndex = 10;
            this.hueListeKontenklasse9Chk.Text = "9";
            this.hueListeKontenklasse9Chk.UseVisualStyleBackColor = true;
            // 
            // hueListeKontenklasse8Chk
            // 
            this.hueListeKontenklasse8Chk.AutoSize = true;
            this.hueListeKontenklasse8Chk.CheckAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.hueListeKontenklasse8Chk.Location = new System.Drawing.Point(279, 3);
            this.hueListeKontenklasse8Chk.Name = "hueListeKontenklasse8Chk";
            this.hueListeKontenklasse8Chk.Size = new System.Drawing.Size(17, 31);
            this.hueListeKontenklasse8Chk.TabIndex = 9;
            this.hueListeKontenklasse8Chk.Text = "8";
            this.hueListeKontenklasse8Chk.UseVisualStyleBackColor = true;
            // 
            // hueListeKontenklasse7Chk
            // 
            this.hueListeKontenklasse7Chk.AutoSize = true;
            this.hueListeKontenklasse7Chk.CheckAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.hueListeKontenklasse7Chk.Location = new System.Drawing.Point(256, 3);
            this.hueListeKontenklasse7Chk.Name = "hueListeKontenklasse7Chk";
            this.hueListeKontenklasse7Chk.Size = new System.Drawing.Size(17, 31);
            this.hueListeKontenklasse7Chk.TabIndex = 8;
            this.hueListeKontenklasse7Chk.Text = "7";
            this.hueListeKontenklasse7Chk.UseVisualStyleBackColor = true;
            // 
            // hueListeKontenklasse6Chk
            // 
            this.hueListeKontenklasse6Chk.AutoSize = true;
            this.hueListeKontenklasse6Chk.CheckAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.hueListeKontenklasse6Chk.Location = new System.Drawing.Point(233, 3);
            this.hueListeKontenklasse6Chk.Name = "hueListeKontenklasse6Chk";
            this.hueListeKontenklasse6Chk.Size = new System.Drawing.Size(17, 31);
            this.hueListeKontenklasse6Chk.TabIndex = 7;
            this.hueListeKontenklasse6Chk.Text = "6";
            this.hueListeKontenklasse6Chk.UseVisualStyleBackColor = true;
            // 
            // hueListeKontenklasse5Chk
            // 
            this.hueListeKontenklasse5Chk.AutoSize = true;
            this.hueListeKontenklasse5Chk.CheckAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.hueListeKontenklasse5Chk.Location = new System.Drawing.Point(210, 3);
            this.hueListeKontenklasse5Chk.Name = "hueListeKontenklasse5Chk";
            this.hueListeKontenklasse5Chk.Size = new System.Drawing.Size(17, 31);
            this.hueListeKontenklasse5Chk.TabIndex = 6;
            this.hueListeKontenklasse5Chk.Text = "5";
            this.hueListeKontenklasse5Chk.UseVisualStyleBackColor = true;
            // 
            // hueListeKontenklasse4Chk
            // 
            this.hueListeKontenklasse4Chk.AutoSize = true;
            this.hueListeKontenklasse4Chk.CheckAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.hueListeKontenklasse4Chk.Location = new System.Drawing.Point(187, 3);
            this.hueListeKontenklasse4Chk.Name = "hueListeKontenklasse4Chk";
            this.hueListeKontenklasse4Chk.Size = new System.Drawing.Size(17, 31);
            this.hueListeKontenklasse4Chk.TabIndex = 5;
            this.hueListeKontenklasse4Chk.Text = "4";
            this.hueListeKontenklasse4Chk.UseVisualStyleBackColor = true;
            // 
            // hueListeKontenklasse3Chk
            // 
            this.hueListeKontenklasse3Chk.AutoSize = true;
            this.hueListeKontenklasse3Chk.CheckAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.hueListeKontenklasse3Chk.Location = new System.Drawing.Point(164, 3);
            this.hueListeKontenklasse3Chk.Name = "hueListeKontenklasse3Chk";
            this.hueListeKontenklasse3Chk.Size = new System.Drawing.Size(17, 31);
            this.hueListeKontenklasse3Chk.TabIndex = 4;
            this.hueListeKontenklasse3Chk.Text = "3";
            this.hueListeKontenklasse3Chk.UseVisualStyleBackColor = true;
            // 
            // hueListeKontenklasse2Chk
            // 
            this.hueListeKontenklasse2Chk.AutoSize = true;
            this.hueListeKontenklasse2Chk.CheckAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.hueListeKontenklasse2Chk.Location = new System.Drawing.Point(141, 3);
            this.hueListeKontenklasse2Chk.Name = "hueListeKontenklasse2Chk";
            this.hueListeKontenklasse2Chk.Size = new System.Drawing.Size(17, 31);
            this.hueListeKontenklasse2Chk.TabIndex = 3;
            this.hueListeKontenklasse2Chk.Text = "2";
            this.hueListeKontenklasse2Chk.UseVisualStyleBackColor = true;
            // 
            // hueListeKontenklasse1Chk
            // 
            this.hueListeKontenklasse1Chk.AutoSize = true;
            this.hueListeKontenklasse1Chk.CheckAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.hueListeKontenklasse1Chk.Location = new System.Drawing.Point(118, 3);
            this.hueListeKontenklasse1Chk.Name = "hueListeKontenklasse1Chk";
            this.hueListeKontenklasse1Chk.Size = new System.Drawing.Size(17, 31);
            this.hueListeKontenklasse1Chk.TabIndex = 2;
            this.hueListeKontenklasse1Chk.Text = "1";
            this.hueListeKontenklasse1Chk.UseVisualStyleBackColor = true;
            // 
            // hueListeKontenklasseLb
            // 
            this.hueListeKontenklasseLb.AutoSize = true;
            this.hueListeKontenklasseLb.Location = new System.Drawing.Point(3, 19);
            this.hueListeKontenklasseLb.Name = "hueListeKontenklasseLb";
            this.hueListeKontenklasseLb.Size = new System.Drawing.Size(77, 13);
            this.hueListeKontenklasseLb.TabIndex = 0;
            this.hueListeKontenklasseLb.Text = "Kontenklassen";
            // 
            // hueListeKontenklasse0Chk
            // 
            this.hueListeKontenklasse0Chk.AutoSize = true;
            this.hueListeKontenklasse0Chk.CheckAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.hueListeKontenklasse0Chk.Location = new System.Drawing.Point(95, 3);
            this.hueListeKontenklasse0Chk.Name = "hueListeKontenklasse0Chk";
            this.hueListeKontenklasse0Chk.Size = new System.Drawing.Size(17, 31);
            this.hueListeKontenklasse0Chk.TabIndex = 1;
            this.hueListeKontenklasse0Chk.Text = "0";
            this.hueListeKontenklasse0Chk.UseVisualStyleBackColor = true;

            // 
            // gliedListePage
            // 
            this.gliedListePage.AutoScroll = true;
            this.gliedListePage.Controls.Add(this.gliedListeTabControl);
            this.gliedListePage.Location = new System.Drawing.Point(4, 22);
            this.gliedListePage.Name = "gliedListePage";
            this.gliedListePage.Size = new System.Drawing.Size(447, 499);
            this.gliedListePage.TabIndex = 4;
            this.gliedListePage.Text = "[GliedListe]";
            this.gliedListePage.UseVisualStyleBackColor = true;
            // 
            // gliedListeTabControl
            // 
            this.gliedListeTabControl.Controls.Add(this.gliedListeAllgemeinPage);
            this.gliedListeTabControl.Controls.Add(this.gliedListeLeerzeilenPage);
            this.gliedListeTabControl.Controls.Add(this.gliedListeKopfFussPage);
            this.gliedListeTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gliedListeTabControl.Location = new System.Drawing.Point(0, 0);
            this.gliedListeTabControl.Name = "gliedListeTabControl";
            this.gliedListeTabControl.SelectedIndex = 0;
            this.gliedListeTabControl.Size = new System.Drawing.Size(447, 499);
            this.gliedListeTabControl.TabIndex = 0;
            // 
            // gliedListeAllgemeinPage
            // 
            this.gliedListeAllgemeinPage.AutoScroll = true;
            this.gliedListeAllgemeinPage.Controls.Add(this.gliedListe43Panel);
            this.gliedListeAllgemeinPage.Controls.Add(this.gliedListeNormalPanel);
            this.gliedListeAllgemeinPage.Controls.Add(this.gliedListeExtendedPanel);
            this.gliedListeAllgemeinPage.Location = new System.Drawing.Point(4, 22);
            this.gliedListeAllgemeinPage.Name = "gliedListeAllgemeinPage";
            this.gliedListeAllgemeinPage.Size = new System.Drawing.Size(439, 473);
            this.gliedListeAllgemeinPage.TabIndex = 0;
            this.gliedListeAllgemeinPage.Text = "Allgemein";
            this.gliedListeAllgemeinPage.UseVisualStyleBackColor = true;
            // 
            // gliedListe43Panel
            // 
            this.gliedListe43Panel.Controls.Add(this.gliedListeErgaenzendeAngCb);
            this.gliedListe43Panel.Controls.Add(this.gliedListeErgaenzendeAngLb);
            this.gliedListe43Panel.Controls.Add(this.gliedListeSteuerlGewCb);
            this.gliedListe43Panel.Controls.Add(this.gliedListeSteuerlGewLb);
            this.gliedListe43Panel.Dock = System.Windows.Forms.DockStyle.Top;
            this.gliedListe43Panel.Location = new System.Drawing.Point(0, 390);
            this.gliedListe43Panel.Name = "gliedListe43Panel";
            this.gliedListe43Panel.Size = new System.Drawing.Size(439, 54);
            this.gliedListe43Panel.TabIndex = 2;
            // 
            // gliedListeErgaenzendeAngCb
            // 
            this.gliedListeErgaenzendeAngCb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gliedListeErgaenzendeAngCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.gliedListeErgaenzendeAngCb.DropDownWidth = 250;
            this.gliedListeErgaenzendeAngCb.FormattingEnabled = true;
            this.gliedListeErgaenzendeAngCb.Location = new System.Drawing.Point(97, 30);
            this.gliedListeErgaenzendeAngCb.Name = "gliedListeErgaenzendeAngCb";
            this.gliedListeErgaenzendeAngCb.Size = new System.Drawing.Size(326, 21);
            this.gliedListeErgaenzendeAngCb.TabIndex = 3;
            this.gliedListeErgaenzendeAngCb.SelectionChangeCommitted += new System.EventHandler(this.gliedListeCbs_SelectionChangeCommitted);

            // 
            // gliedListeErgaenzendeAngLb
            // 
            this.gliedListeErgaenzendeAngLb.AutoSize = true;
            this.gliedListeErgaenzendeAngLb.Location = new System.Drawing.Point(3, 33);
            this.gliedListeErgaenzendeAngLb.Name = "gliedListeErgaenzendeAngLb";
            this.gliedListeErgaenzendeAngLb.Size = new System.Drawing.Size(89, 13);
            this.gliedListeErgaenzendeAngLb.TabIndex = 2;
            this.gliedListeErgaenzendeAngLb.Text = "Ergänz. Angaben";
            // 
            // gliedListeSteuerlGewCb
            // 
            this.gliedListeSteuerlGewCb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gliedListeSteuerlGewCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.gliedListeSteuerlGewCb.DropDownWidth = 250;
            this.gliedListeSteuerlGewCb.FormattingEnabled = true;
            this.gliedListeSteuerlGewCb.Location = new System.Drawing.Point(97, 3);
            this.gliedListeSteuerlGewCb.Name = "gliedListeSteuerlGewCb";
            this.gliedListeSteuerlGewCb.Size = new System.Drawing.Size(326, 21);
            this.gliedListeSteuerlGewCb.TabIndex = 1;
            this.gliedListeSteuerlGewCb.SelectionChangeCommitted += new System.EventHandler(this.gliedListeCbs_SelectionChangeCommitted);

            // 
            // gliedListeSteuerlGewLb
            // 
            this.gliedListeSteuerlGewLb.AutoSize = true;
            this.gliedListeSteuerlGewLb.Location = new System.Drawing.Point(3, 6);
            this.gliedListeSteuerlGewLb.Name = "gliedListeSteuerlGewLb";
            this.gliedListeSteuerlGewLb.Size = new System.Drawing.Size(71, 13);
            this.gliedListeSteuerlGewLb.TabIndex = 0;
            this.gliedListeSteuerlGewLb.Text = "Steuerl. Gew.";
            // 
            // gliedListeNormalPanel
            // 
            this.gliedListeNormalPanel.AutoScroll = true;
            this.gliedListeNormalPanel.Controls.Add(this.label17);
            this.gliedListeNormalPanel.Controls.Add(this.gliedListeKommentareCb);
            this.gliedListeNormalPanel.Controls.Add(this.gliedListeOhneUebertragChk);
            this.gliedListeNormalPanel.Controls.Add(this.gliedListeGruppensummenInHauptspalteChk);
            this.gliedListeNormalPanel.Controls.Add(this.gliedListeUseVerdichtungskontoChk);
            this.gliedListeNormalPanel.Controls.Add(this.gliedListeMitPersonenkontenChk);
            this.gliedListeNormalPanel.Controls.Add(this.gliedListeExtraColumnsDiffVjProzentChk);
            this.gliedListeNormalPanel.Controls.Add(this.gliedListeExtraColumnsDiffVjBetragChk);
            this.gliedListeNormalPanel.Controls.Add(this.label16);
            this.gliedListeNormalPanel.Controls.Add(this.gliedListeVorjahreAnzahlNum);
            this.gliedListeNormalPanel.Controls.Add(this.gliedListeExtraColumnsProzentGruppeChk);
            this.gliedListeNormalPanel.Controls.Add(this.gliedListeExtraColumnsProzentSummeChk);
            this.gliedListeNormalPanel.Controls.Add(this.gliedListeVorjahreBisStichtagChk);
            this.gliedListeNormalPanel.Controls.Add(this.gliedListeKonsolidiertChk);
            this.gliedListeNormalPanel.Controls.Add(this.label2);
            this.gliedListeNormalPanel.Controls.Add(this.gliedListeBezeichnungOhneEinrueckungChk);
            this.gliedListeNormalPanel.Controls.Add(this.gliedListeBezeichnungOhneUmbruchChk);
            this.gliedListeNormalPanel.Controls.Add(this.gliedListeGliederungIdCb);
            this.gliedListeNormalPanel.Controls.Add(this.gliedListeTKontenChk);
            this.gliedListeNormalPanel.Controls.Add(this.gliedListeVerdichtungCb);
            this.gliedListeNormalPanel.Controls.Add(this.gliedListeGliederungIdLb);
            this.gliedListeNormalPanel.Controls.Add(this.gliedListeVerdichtungLb);
            this.gliedListeNormalPanel.Controls.Add(this.gliedListeMitKontonummerChk);
            this.gliedListeNormalPanel.Controls.Add(this.gliedListeExtraColumnsVorspalteChk);
            this.gliedListeNormalPanel.Controls.Add(this.gliedListeNurBewegtePositionenChk);
            this.gliedListeNormalPanel.Controls.Add(this.gliedListeAnzeigeDavonPositionenVorjahrChk);
            this.gliedListeNormalPanel.Controls.Add(this.label1);
            this.gliedListeNormalPanel.Controls.Add(this.gliedListeAnzeigeDavonPositionenChk);
            this.gliedListeNormalPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.gliedListeNormalPanel.Location = new System.Drawing.Point(0, 48);
            this.gliedListeNormalPanel.Name = "gliedListeNormalPanel";
            this.gliedListeNormalPanel.Size = new System.Drawing.Size(439, 342);
            this.gliedListeNormalPanel.TabIndex = 1;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(3, 60);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(66, 13);
            this.label17.TabIndex = 4;
            this.label17.Text = "Kommentare";
            // 
            // gliedListeKommentareCb
            // 
            this.gliedListeKommentareCb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gliedListeKommentareCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.gliedListeKommentareCb.FormattingEnabled = true;
            this.gliedListeKommentareCb.Location = new System.Drawing.Point(97, 57);
            this.gliedListeKommentareCb.Name = "gliedListeKommentareCb";
            this.gliedListeKommentareCb.Size = new System.Drawing.Size(326, 21);
            this.gliedListeKommentareCb.TabIndex = 5;
            this.gliedListeKommentareCb.SelectionChangeCommitted += new System.EventHandler(this.gliedListeCbs_SelectionChangeCommitted);

            // 
            // gliedListeOhneUebertragChk
            // 
            this.gliedListeOhneUebertragChk.AutoSize = true;
            this.gliedListeOhneUebertragChk.Location = new System.Drawing.Point(97, 270);
            this.gliedListeOhneUebertragChk.Name = "gliedListeOhneUebertragChk";
            this.gliedListeOhneUebertragChk.Size = new System.Drawing.Size(94, 17);
            this.gliedListeOhneUebertragChk.TabIndex = 19;
            this.gliedListeOhneUebertragChk.Text = "ohne Übertrag";
            this.gliedListeOhneUebertragChk.UseVisualStyleBackColor = true;
            // 
            // gliedListeGruppensummenInHauptspalteChk
            // 
            this.gliedListeGruppensummenInHauptspalteChk.AutoSize = true;
            this.gliedListeGruppensummenInHauptspalteChk.Location = new System.Drawing.Point(190, 155);
            this.gliedListeGruppensummenInHauptspalteChk.Name = "gliedListeGruppensummenInHauptspalteChk";
            this.gliedListeGruppensummenInHauptspalteChk.Size = new System.Drawing.Size(223, 17);
            this.gliedListeGruppensummenInHauptspalteChk.TabIndex = 13;
            this.gliedListeGruppensummenInHauptspalteChk.Text = "Gruppen-/Vorjahressumme in Hauptspalte";
            this.gliedListeGruppensummenInHauptspalteChk.UseVisualStyleBackColor = true;
            // 
            // gliedListeUseVerdichtungskontoChk
            // 
            this.gliedListeUseVerdichtungskontoChk.AutoSize = true;
            this.gliedListeUseVerdichtungskontoChk.Location = new System.Drawing.Point(97, 247);
            this.gliedListeUseVerdichtungskontoChk.Name = "gliedListeUseVerdichtungskontoChk";
            this.gliedListeUseVerdichtungskontoChk.Size = new System.Drawing.Size(177, 17);
            this.gliedListeUseVerdichtungskontoChk.TabIndex = 18;
            this.gliedListeUseVerdichtungskontoChk.Text = "Verdichtungskonten verwenden";
            this.gliedListeUseVerdichtungskontoChk.UseVisualStyleBackColor = true;
            // 
            // gliedListeMitPersonenkontenChk
            // 
            this.gliedListeMitPersonenkontenChk.AutoSize = true;
            this.gliedListeMitPersonenkontenChk.Location = new System.Drawing.Point(211, 86);
            this.gliedListeMitPersonenkontenChk.Name = "gliedListeMitPersonenkontenChk";
            this.gliedListeMitPersonenkontenChk.Size = new System.Drawing.Size(121, 17);
            this.gliedListeMitPersonenkontenChk.TabIndex = 8;
            this.gliedListeMitPersonenkontenChk.Text = "Mit Personenkonten";
            this.gliedListeMitPersonenkontenChk.UseVisualStyleBackColor = true;
            // 
            // gliedListeExtraColumnsDiffVjProzentChk
            // 
            this.gliedListeExtraColumnsDiffVjProzentChk.AutoSize = true;
            this.gliedListeExtraColumnsDiffVjProzentChk.Location = new System.Drawing.Point(322, 295);
            this.gliedListeExtraColumnsDiffVjProzentChk.Name = "gliedListeExtraColumnsDiffVjProzentChk";
            this.gliedListeExtraColumnsDiffVjProzentChk.Size = new System.Drawing.Size(79, 17);
            this.gliedListeExtraColumnsDiffVjProzentChk.TabIndex = 24;
            this.gliedListeExtraColumnsDiffVjProzentChk.Text = "Differenz %";
            this.gliedListeExtraColumnsDiffVjProzentChk.UseVisualStyleBackColor = true;
            // 
            // gliedListeExtraColumnsDiffVjBetragChk
            // 
            this.gliedListeExtraColumnsDiffVjBetragChk.AutoSize = true;
            this.gliedListeExtraColumnsDiffVjBetragChk.Location = new System.Drawing.Point(248, 295);
            this.gliedListeExtraColumnsDiffVjBetragChk.Name = "gliedListeExtraColumnsDiffVjBetragChk";
            this.gliedListeExtraColumnsDiffVjBetragChk.Size = new System.Drawing.Size(68, 17);
            this.gliedListeExtraColumnsDiffVjBetragChk.TabIndex = 23;
            this.gliedListeExtraColumnsDiffVjBetragChk.Text = "Differenz";
            this.gliedListeExtraColumnsDiffVjBetragChk.UseVisualStyleBackColor = true;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(3, 295);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(46, 13);
            this.label16.TabIndex = 20;
            this.label16.Text = "Vorjahre";
            // 
            // gliedListeVorjahreAnzahlNum
            // 
            this.gliedListeVorjahreAnzahlNum.Location = new System.Drawing.Point(97, 293);
            this.gliedListeVorjahreAnzahlNum.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.gliedListeVorjahreAnzahlNum.Name = "gliedListeVorjahreAnzahlNum";
            this.gliedListeVorjahreAnzahlNum.Size = new System.Drawing.Size(58, 20);
            this.gliedListeVorjahreAnzahlNum.TabIndex = 21;
            // 
            // gliedListeExtraColumnsProzentGruppeChk
            // 
            this.gliedListeExtraColumnsProzentGruppeChk.AutoSize = true;
            this.gliedListeExtraColumnsProzentGruppeChk.Location = new System.Drawing.Point(220, 178);
            this.gliedListeExtraColumnsProzentGruppeChk.Name = "gliedListeExtraColumnsProzentGruppeChk";
            this.gliedListeExtraColumnsProzentGruppeChk.Size = new System.Drawing.Size(117, 17);
            this.gliedListeExtraColumnsProzentGruppeChk.TabIndex = 15;
            this.gliedListeExtraColumnsProzentGruppeChk.Text = "Prozent zur Gruppe";
            this.gliedListeExtraColumnsProzentGruppeChk.UseVisualStyleBackColor = true;
            // 
            // gliedListeExtraColumnsProzentSummeChk
            // 
            this.gliedListeExtraColumnsProzentSummeChk.AutoSize = true;
            this.gliedListeExtraColumnsProzentSummeChk.Location = new System.Drawing.Point(97, 178);
            this.gliedListeExtraColumnsProzentSummeChk.Name = "gliedListeExtraColumnsProzentSummeChk";
            this.gliedListeExtraColumnsProzentSummeChk.Size = new System.Drawing.Size(117, 17);
            this.gliedListeExtraColumnsProzentSummeChk.TabIndex = 14;
            this.gliedListeExtraColumnsProzentSummeChk.Text = "Prozent zur Summe";
            this.gliedListeExtraColumnsProzentSummeChk.UseVisualStyleBackColor = true;
            // 
            // gliedListeVorjahreBisStichtagChk
            // 
            this.gliedListeVorjahreBisStichtagChk.AutoSize = true;
            this.gliedListeVorjahreBisStichtagChk.Location = new System.Drawing.Point(161, 295);
            this.gliedListeVorjahreBisStichtagChk.Name = "gliedListeVorjahreBisStichtagChk";
            this.gliedListeVorjahreBisStichtagChk.Size = new System.Drawing.Size(81, 17);
            this.gliedListeVorjahreBisStichtagChk.TabIndex = 22;
            this.gliedListeVorjahreBisStichtagChk.Text = "bis Stichtag";
            this.gliedListeVorjahreBisStichtagChk.UseVisualStyleBackColor = true;
            // 
            // gliedListeKonsolidiertChk
            // 
            this.gliedListeKonsolidiertChk.AutoSize = true;
            this.gliedListeKonsolidiertChk.Location = new System.Drawing.Point(97, 224);
            this.gliedListeKonsolidiertChk.Name = "gliedListeKonsolidiertChk";
            this.gliedListeKonsolidiertChk.Size = new System.Drawing.Size(124, 17);
            this.gliedListeKonsolidiertChk.TabIndex = 17;
            this.gliedListeKonsolidiertChk.Text = "Konsolidierte Ansicht";
            this.gliedListeKonsolidiertChk.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 320);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(69, 13);
            this.label2.TabIndex = 25;
            this.label2.Text = "Bezeichnung";
            // 
            // gliedListeBezeichnungOhneEinrueckungChk
            // 
            this.gliedListeBezeichnungOhneEinrueckungChk.AutoSize = true;
            this.gliedListeBezeichnungOhneEinrueckungChk.Location = new System.Drawing.Point(232, 319);
            this.gliedListeBezeichnungOhneEinrueckungChk.Name = "gliedListeBezeichnungOhneEinrueckungChk";
            this.gliedListeBezeichnungOhneEinrueckungChk.Size = new System.Drawing.Size(107, 17);
            this.gliedListeBezeichnungOhneEinrueckungChk.TabIndex = 27;
            this.gliedListeBezeichnungOhneEinrueckungChk.Text = "ohne Einrückung";
            this.gliedListeBezeichnungOhneEinrueckungChk.UseVisualStyleBackColor = true;
            // 
            // gliedListeBezeichnungOhneUmbruchChk
            // 
            this.gliedListeBezeichnungOhneUmbruchChk.AutoSize = true;
            this.gliedListeBezeichnungOhneUmbruchChk.Location = new System.Drawing.Point(97, 319);
            this.gliedListeBezeichnungOhneUmbruchChk.Name = "gliedListeBezeichnungOhneUmbruchChk";
            this.gliedListeBezeichnungOhneUmbruchChk.Size = new System.Drawing.Size(129, 17);
            this.gliedListeBezeichnungOhneUmbruchChk.TabIndex = 26;
            this.gliedListeBezeichnungOhneUmbruchChk.Text = "ohne Zeilenumbrüche";
            this.gliedListeBezeichnungOhneUmbruchChk.UseVisualStyleBackColor = true;
            // 
            // gliedListeGliederungIdCb
            // 
            this.gliedListeGliederungIdCb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gliedListeGliederungIdCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.gliedListeGliederungIdCb.DropDownWidth = 250;
            this.gliedListeGliederungIdCb.FormattingEnabled = true;
            this.gliedListeGliederungIdCb.Location = new System.Drawing.Point(97, 3);
            this.gliedListeGliederungIdCb.Name = "gliedListeGliederungIdCb";
            this.gliedListeGliederungIdCb.Size = new System.Drawing.Size(326, 21);
            this.gliedListeGliederungIdCb.TabIndex = 1;
            this.gliedListeGliederungIdCb.SelectionChangeCommitted += new System.EventHandler(this.gliedListeCbs_SelectionChangeCommitted);

            // 
            // gliedListeTKontenChk
            // 
            this.gliedListeTKontenChk.AutoSize = true;
            this.gliedListeTKontenChk.Location = new System.Drawing.Point(97, 201);
            this.gliedListeTKontenChk.Name = "gliedListeTKontenChk";
            this.gliedListeTKontenChk.Size = new System.Drawing.Size(176, 17);
            this.gliedListeTKontenChk.TabIndex = 16;
            this.gliedListeTKontenChk.Text = "T-Kontenbilanz / T-Konten GuV";
            this.gliedListeTKontenChk.UseVisualStyleBackColor = true;
            // 
            // gliedListeVerdichtungCb
            // 
            this.gliedListeVerdichtungCb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gliedListeVerdichtungCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.gliedListeVerdichtungCb.FormattingEnabled = true;
            this.gliedListeVerdichtungCb.Location = new System.Drawing.Point(97, 30);
            this.gliedListeVerdichtungCb.Name = "gliedListeVerdichtungCb";
            this.gliedListeVerdichtungCb.Size = new System.Drawing.Size(326, 21);
            this.gliedListeVerdichtungCb.TabIndex = 3;
            this.gliedListeVerdichtungCb.SelectionChangeCommitted += new System.EventHandler(this.gliedListeCbs_SelectionChangeCommitted);

            // 
            // gliedListeGliederungIdLb
            // 
            this.gliedListeGliederungIdLb.AutoSize = true;
            this.gliedListeGliederungIdLb.Location = new System.Drawing.Point(3, 6);
            this.gliedListeGliederungIdLb.Name = "gliedListeGliederungIdLb";
            this.gliedListeGliederungIdLb.Size = new System.Drawing.Size(58, 13);
            this.gliedListeGliederungIdLb.TabIndex = 0;
            this.gliedListeGliederungIdLb.Text = "Gliederung";
            // 
            // gliedListeVerdichtungLb
            // 
            this.gliedListeVerdichtungLb.AutoSize = true;
            this.gliedListeVerdichtungLb.Location = new System.Drawing.Point(3, 33);
            this.gliedListeVerdichtungLb.Name = "gliedListeVerdichtungLb";
            this.gliedListeVerdichtungLb.Size = new System.Drawing.Size(64, 13);
            this.gliedListeVerdichtungLb.TabIndex = 2;
            this.gliedListeVerdichtungLb.Text = "Verdichtung";
            // 
            // gliedListeMitKontonummerChk
            // 
            this.gliedListeMitKontonummerChk.AutoSize = true;
            this.gliedListeMitKontonummerChk.Location = new System.Drawing.Point(97, 86);
            this.gliedListeMitKontonummerChk.Name = "gliedListeMitKontonummerChk";
            this.gliedListeMitKontonummerChk.Size = new System.Drawing.Size(108, 17);
            this.gliedListeMitKontonummerChk.TabIndex = 7;
            this.gliedListeMitKontonummerChk.Text = "Mit Kontonummer";
            this.gliedListeMitKontonummerChk.UseVisualStyleBackColor = true;
            // 
            // gliedListeExtraColumnsVorspalteChk
            // 
            this.gliedListeExtraColumnsVorspalteChk.AutoSize = true;
            this.gliedListeExtraColumnsVorspalteChk.Location = new System.Drawing.Point(97, 155);
            this.gliedListeExtraColumnsVorspalteChk.Name = "gliedListeExtraColumnsVorspalteChk";
            this.gliedListeExtraColumnsVorspalteChk.Size = new System.Drawing.Size(87, 17);
            this.gliedListeExtraColumnsVorspalteChk.TabIndex = 12;
            this.gliedListeExtraColumnsVorspalteChk.Text = "Mit Vorspalte";
            this.gliedListeExtraColumnsVorspalteChk.UseVisualStyleBackColor = true;
            // 
            // gliedListeNurBewegtePositionenChk
            // 
            this.gliedListeNurBewegtePositionenChk.AutoSize = true;
            this.gliedListeNurBewegtePositionenChk.Location = new System.Drawing.Point(97, 109);
            this.gliedListeNurBewegtePositionenChk.Name = "gliedListeNurBewegtePositionenChk";
            this.gliedListeNurBewegtePositionenChk.Size = new System.Drawing.Size(139, 17);
            this.gliedListeNurBewegtePositionenChk.TabIndex = 9;
            this.gliedListeNurBewegtePositionenChk.Text = "Nur bewegte Positionen";
            this.gliedListeNurBewegtePositionenChk.UseVisualStyleBackColor = true;
            // 
            // gliedListeAnzeigeDavonPositionenVorjahrChk
            // 
            this.gliedListeAnzeigeDavonPositionenVorjahrChk.AutoSize = true;
            this.gliedListeAnzeigeDavonPositionenVorjahrChk.Location = new System.Drawing.Point(213, 132);
            this.gliedListeAnzeigeDavonPositionenVorjahrChk.Name = "gliedListeAnzeigeDavonPositionenVorjahrChk";
            this.gliedListeAnzeigeDavonPositionenVorjahrChk.Size = new System.Drawing.Size(75, 17);
            this.gliedListeAnzeigeDavonPositionenVorjahrChk.TabIndex = 11;
            this.gliedListeAnzeigeDavonPositionenVorjahrChk.Text = "mit Vorjahr";
            this.gliedListeAnzeigeDavonPositionenVorjahrChk.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 87);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "Darstellung";
            // 
            // gliedListeAnzeigeDavonPositionenChk
            // 
            this.gliedListeAnzeigeDavonPositionenChk.AutoSize = true;
            this.gliedListeAnzeigeDavonPositionenChk.Location = new System.Drawing.Point(97, 132);
            this.gliedListeAnzeigeDavonPositionenChk.Name = "gliedListeAnzeigeDavonPositionenChk";
            this.gliedListeAnzeigeDavonPositionenChk.Size = new System.Drawing.Size(110, 17);
            this.gliedListeAnzeigeDavonPositionenChk.TabIndex = 10;
            this.gliedListeAnzeigeDavonPositionenChk.Text = "Davon-Positionen";
            this.gliedListeAnzeigeDavonPositionenChk.UseVisualStyleBackColor = true;
            // 
            // gliedListeExtendedPanel
            // 
            this.gliedListeExtendedPanel.Controls.Add(this.label4);
            this.gliedListeExtendedPanel.Controls.Add(this.label3);
            this.gliedListeExtendedPanel.Controls.Add(this.gliedListeBereicheErtragChk);
            this.gliedListeExtendedPanel.Controls.Add(this.gliedListeBereicheAufwandChk);
            this.gliedListeExtendedPanel.Controls.Add(this.gliedListeBereichePassivaChk);
            this.gliedListeExtendedPanel.Controls.Add(this.gliedListeBereicheAktivaChk);
            this.gliedListeExtendedPanel.Controls.Add(this.gliedListeBereicheLb);
            this.gliedListeExtendedPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.gliedListeExtendedPanel.Location = new System.Drawing.Point(0, 0);
            this.gliedListeExtendedPanel.Name = "gliedListeExtendedPanel";
            this.gliedListeExtendedPanel.Size = new System.Drawing.Size(439, 48);
            this.gliedListeExtendedPanel.TabIndex = 0;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(94, 28);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(28, 13);
            this.label4.TabIndex = 4;
            this.label4.Text = "GuV";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(94, 5);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(35, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "Bilanz";
            // 
            // gliedListeBereicheErtragChk
            // 
            this.gliedListeBereicheErtragChk.AutoSize = true;
            this.gliedListeBereicheErtragChk.Location = new System.Drawing.Point(225, 27);
            this.gliedListeBereicheErtragChk.Name = "gliedListeBereicheErtragChk";
            this.gliedListeBereicheErtragChk.Size = new System.Drawing.Size(54, 17);
            this.gliedListeBereicheErtragChk.TabIndex = 6;
            this.gliedListeBereicheErtragChk.Text = "Ertrag";
            this.gliedListeBereicheErtragChk.UseVisualStyleBackColor = true;
            // 
            // gliedListeBereicheAufwandChk
            // 
            this.gliedListeBereicheAufwandChk.AutoSize = true;
            this.gliedListeBereicheAufwandChk.Location = new System.Drawing.Point(151, 26);
            this.gliedListeBereicheAufwandChk.Name = "gliedListeBereicheAufwandChk";
            this.gliedListeBereicheAufwandChk.Size = new System.Drawing.Size(68, 17);
            this.gliedListeBereicheAufwandChk.TabIndex = 5;
            this.gliedListeBereicheAufwandChk.Text = "Aufwand";
            this.gliedListeBereicheAufwandChk.UseVisualStyleBackColor = true;
            // 
            // gliedListeBereichePassivaChk
            // 
            this.gliedListeBereichePassivaChk.AutoSize = true;
            this.gliedListeBereichePassivaChk.Location = new System.Drawing.Point(225, 4);
            this.gliedListeBereichePassivaChk.Name = "gliedListeBereichePassivaChk";
            this.gliedListeBereichePassivaChk.Size = new System.Drawing.Size(63, 17);
            this.gliedListeBereichePassivaChk.TabIndex = 3;
            this.gliedListeBereichePassivaChk.Text = "Passiva";
            this.gliedListeBereichePassivaChk.UseVisualStyleBackColor = true;
            // 
            // gliedListeBereicheAktivaChk
            // 
            this.gliedListeBereicheAktivaChk.AutoSize = true;
            this.gliedListeBereicheAktivaChk.Location = new System.Drawing.Point(151, 3);
            this.gliedListeBereicheAktivaChk.Name = "gliedListeBereicheAktivaChk";
            this.gliedListeBereicheAktivaChk.Size = new System.Drawing.Size(56, 17);
            this.gliedListeBereicheAktivaChk.TabIndex = 2;
            this.gliedListeBereicheAktivaChk.Text = "Aktiva";
            this.gliedListeBereicheAktivaChk.UseVisualStyleBackColor = true;
            // 
            // gliedListeBereicheLb
            // 
            this.gliedListeBereicheLb.AutoSize = true;
            this.gliedListeBereicheLb.Location = new System.Drawing.Point(3, 4);
            this.gliedListeBereicheLb.Name = "gliedListeBereicheLb";
            this.gliedListeBereicheLb.Size = new System.Drawing.Size(43, 13);
            this.gliedListeBereicheLb.TabIndex = 0;
            this.gliedListeBereicheLb.Text = "Bereich";

            // 
            // gliedListeLeerzeilenPage
            // 
            this.gliedListeLeerzeilenPage.Controls.Add(this.gliedListeLeerzeilenGrid);
            this.gliedListeLeerzeilenPage.Controls.Add(this.label18);
            this.gliedListeLeerzeilenPage.Controls.Add(this.panel3);
            this.gliedListeLeerzeilenPage.Location = new System.Drawing.Point(4, 22);
            this.gliedListeLeerzeilenPage.Name = "gliedListeLeerzeilenPage";
            this.gliedListeLeerzeilenPage.Size = new System.Drawing.Size(439, 473);
            this.gliedListeLeerzeilenPage.TabIndex = 2;
            this.gliedListeLeerzeilenPage.Text = "Leerzeilen";
            this.gliedListeLeerzeilenPage.UseVisualStyleBackColor = true;
            // 
            // gliedListeLeerzeilenGrid
            // 
            this.gliedListeLeerzeilenGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.gliedListeLeerzeilenGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.gliedListeLeerzeilenGrid.AutoGenerateColumns = false;
            this.gliedListeLeerzeilenGrid.AutoResize = false;
            this.gliedListeLeerzeilenGrid.ColumnInfo = resources.GetString("gliedListeLeerzeilenGrid.ColumnInfo");
            this.gliedListeLeerzeilenGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gliedListeLeerzeilenGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gliedListeLeerzeilenGrid.Location = new System.Drawing.Point(0, 50);
            this.gliedListeLeerzeilenGrid.Name = "gliedListeLeerzeilenGrid";
            this.gliedListeLeerzeilenGrid.Rows.Count = 1;
            this.gliedListeLeerzeilenGrid.Rows.DefaultSize = 17;
            this.gliedListeLeerzeilenGrid.Size = new System.Drawing.Size(439, 423);
            this.gliedListeLeerzeilenGrid.StyleInfo = resources.GetString("gliedListeLeerzeilenGrid.StyleInfo");
            this.gliedListeLeerzeilenGrid.TabIndex = 1;
            // 
            // label18
            // 
            this.label18.Dock = System.Windows.Forms.DockStyle.Top;
            this.label18.Location = new System.Drawing.Point(0, 30);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(439, 20);
            this.label18.TabIndex = 4;
            this.label18.Text = "Leerzeilen laut Nummerierung der Positionen:";
            this.label18.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.gliedListeLeerzeileVorKontenChk);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(439, 30);
            this.panel3.TabIndex = 2;
            // 
            // gliedListeLeerzeileVorKontenChk
            // 
            this.gliedListeLeerzeileVorKontenChk.AutoSize = true;
            this.gliedListeLeerzeileVorKontenChk.Location = new System.Drawing.Point(4, 7);
            this.gliedListeLeerzeileVorKontenChk.Name = "gliedListeLeerzeileVorKontenChk";
            this.gliedListeLeerzeileVorKontenChk.Size = new System.Drawing.Size(123, 17);
            this.gliedListeLeerzeileVorKontenChk.TabIndex = 0;
            this.gliedListeLeerzeileVorKontenChk.Text = "Leerzeile vor Konten";
            this.gliedListeLeerzeileVorKontenChk.UseVisualStyleBackColor = true;

            // 
            // gliedListeKopfFussPage
            // 
            this.gliedListeKopfFussPage.AutoScroll = true;
            this.gliedListeKopfFussPage.Controls.Add(this.gliedListeHeaderFooterGuvPanel);
            this.gliedListeKopfFussPage.Controls.Add(this.gliedListeHeaderFooterBilanzPanel);
            this.gliedListeKopfFussPage.Location = new System.Drawing.Point(4, 22);
            this.gliedListeKopfFussPage.Name = "gliedListeKopfFussPage";
            this.gliedListeKopfFussPage.Size = new System.Drawing.Size(439, 473);
            this.gliedListeKopfFussPage.TabIndex = 1;
            this.gliedListeKopfFussPage.Text = "Kopf-/Fußzeilen";
            this.gliedListeKopfFussPage.UseVisualStyleBackColor = true;
            // 
            // gliedListeHeaderFooterGuvPanel
            // 
            this.gliedListeHeaderFooterGuvPanel.Controls.Add(this.gliedListeGuvHeaderIdCb);
            this.gliedListeHeaderFooterGuvPanel.Controls.Add(this.gliedListeGuvFooterIdCb);
            this.gliedListeHeaderFooterGuvPanel.Controls.Add(this.guvHeaderIdLb);
            this.gliedListeHeaderFooterGuvPanel.Controls.Add(this.guvFooterIdLb);
            this.gliedListeHeaderFooterGuvPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.gliedListeHeaderFooterGuvPanel.Location = new System.Drawing.Point(0, 55);
            this.gliedListeHeaderFooterGuvPanel.Name = "gliedListeHeaderFooterGuvPanel";
            this.gliedListeHeaderFooterGuvPanel.Size = new System.Drawing.Size(439, 55);
            this.gliedListeHeaderFooterGuvPanel.TabIndex = 3;
            // 
            // gliedListeGuvHeaderIdCb
            // 
            this.gliedListeGuvHeaderIdCb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gliedListeGuvHeaderIdCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.gliedListeGuvHeaderIdCb.DropDownWidth = 250;
            this.gliedListeGuvHeaderIdCb.FormattingEnabled = true;
            this.gliedListeGuvHeaderIdCb.Location = new System.Drawing.Point(89, 3);
            this.gliedListeGuvHeaderIdCb.Name = "gliedListeGuvHeaderIdCb";
            this.gliedListeGuvHeaderIdCb.Size = new System.Drawing.Size(341, 21);
            this.gliedListeGuvHeaderIdCb.TabIndex = 1;
            this.gliedListeGuvHeaderIdCb.SelectionChangeCommitted += new System.EventHandler(this.gliedListeCbs_SelectionChangeCommitted);

            // 
            // gliedListeGuvFooterIdCb
            // 
            this.gliedListeGuvFooterIdCb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gliedListeGuvFooterIdCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.gliedListeGuvFooterIdCb.DropDownWidth = 250;
            this.gliedListeGuvFooterIdCb.FormattingEnabled = true;
            this.gliedListeGuvFooterIdCb.Location = new System.Drawing.Point(89, 30);
            this.gliedListeGuvFooterIdCb.Name = "gliedListeGuvFooterIdCb";
            this.gliedListeGuvFooterIdCb.Size = new System.Drawing.Size(341, 21);
            this.gliedListeGuvFooterIdCb.TabIndex = 3;
            this.gliedListeGuvFooterIdCb.SelectionChangeCommitted += new System.EventHandler(this.gliedListeCbs_SelectionChangeCommitted);

            // 
            // guvHeaderIdLb
            // 
            this.guvHeaderIdLb.AutoSize = true;
            this.guvHeaderIdLb.Location = new System.Drawing.Point(3, 6);
            this.guvHeaderIdLb.Name = "guvHeaderIdLb";
            this.guvHeaderIdLb.Size = new System.Drawing.Size(74, 13);
            this.guvHeaderIdLb.TabIndex = 0;
            this.guvHeaderIdLb.Text = "GuV Kopfzeile";
            // 
            // guvFooterIdLb
            // 
            this.guvFooterIdLb.AutoSize = true;
            this.guvFooterIdLb.Location = new System.Drawing.Point(3, 33);
            this.guvFooterIdLb.Name = "guvFooterIdLb";
            this.guvFooterIdLb.Size = new System.Drawing.Size(70, 13);
            this.guvFooterIdLb.TabIndex = 2;
            this.guvFooterIdLb.Text = "GuV Fußzeile";
            // 
            // gliedListeHeaderFooterBilanzPanel
            // 
            this.gliedListeHeaderFooterBilanzPanel.Controls.Add(this.gliedListeBilanzHeaderIdCb);
            this.gliedListeHeaderFooterBilanzPanel.Controls.Add(this.gliedListeBilanzFooterIdCb);
            this.gliedListeHeaderFooterBilanzPanel.Controls.Add(this.bilanzHeaderIdLb);
            this.gliedListeHeaderFooterBilanzPanel.Controls.Add(this.bilanzFooterIdLb);
            this.gliedListeHeaderFooterBilanzPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.gliedListeHeaderFooterBilanzPanel.Location = new System.Drawing.Point(0, 0);
            this.gliedListeHeaderFooterBilanzPanel.Name = "gliedListeHeaderFooterBilanzPanel";
            this.gliedListeHeaderFooterBilanzPanel.Size = new System.Drawing.Size(439, 55);
            this.gliedListeHeaderFooterBilanzPanel.TabIndex = 2;
            // 
            // gliedListeBilanzHeaderIdCb
            // 
            this.gliedListeBilanzHeaderIdCb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gliedListeBilanzHeaderIdCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.gliedListeBilanzHeaderIdCb.DropDownWidth = 250;
            this.gliedListeBilanzHeaderIdCb.FormattingEnabled = true;
            this.gliedListeBilanzHeaderIdCb.Location = new System.Drawing.Point(89, 3);
            this.gliedListeBilanzHeaderIdCb.Name = "gliedListeBilanzHeaderIdCb";
            this.gliedListeBilanzHeaderIdCb.Size = new System.Drawing.Size(341, 21);
            this.gliedListeBilanzHeaderIdCb.TabIndex = 1;
            this.gliedListeBilanzHeaderIdCb.SelectionChangeCommitted += new System.EventHandler(this.gliedListeCbs_SelectionChangeCommitted);

            // 
            // gliedListeBilanzFooterIdCb
            // 
            this.gliedListeBilanzFooterIdCb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gliedListeBilanzFooterIdCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.gliedListeBilanzFooterIdCb.DropDownWidth = 250;
            this.gliedListeBilanzFooterIdCb.FormattingEnabled = true;
            this.gliedListeBilanzFooterIdCb.Location = new System.Drawing.Point(89, 30);
            this.gliedListeBilanzFooterIdCb.Name = "gliedListeBilanzFooterIdCb";
            this.gliedListeBilanzFooterIdCb.Size = new System.Drawing.Size(341, 21);
            this.gliedListeBilanzFooterIdCb.TabIndex = 3;
            this.gliedListeBilanzFooterIdCb.SelectionChangeCommitted += new System.EventHandler(this.gliedListeCbs_SelectionChangeCommitted);

            // 
            // bilanzHeaderIdLb
            // 
            this.bilanzHeaderIdLb.AutoSize = true;
            this.bilanzHeaderIdLb.Location = new System.Drawing.Point(3, 6);
            this.bilanzHeaderIdLb.Name = "bilanzHeaderIdLb";
            this.bilanzHeaderIdLb.Size = new System.Drawing.Size(81, 13);
            this.bilanzHeaderIdLb.TabIndex = 0;
            this.bilanzHeaderIdLb.Text = "Bilanz Kopfzeile";
            // 
            // bilanzFooterIdLb
            // 
            this.bilanzFooterIdLb.AutoSize = true;
            this.bilanzFooterIdLb.Location = new System.Drawing.Point(3, 33);
            this.bilanzFooterIdLb.Name = "bilanzFooterIdLb";
            this.bilanzFooterIdLb.Size = new System.Drawing.Size(77, 13);
            this.bilanzFooterIdLb.TabIndex = 2;
            this.bilanzFooterIdLb.Text = "Bilanz Fußzeile";

            // 
            // anlSpiegelListePage
            // 
            this.anlSpiegelListePage.AutoScroll = true;
            this.anlSpiegelListePage.Controls.Add(this.anlSpiegelListeUseVerdichtungskontoChk);
            this.anlSpiegelListePage.Controls.Add(this.anlSpiegelListeMitWirtschaftsgueternChk);
            this.anlSpiegelListePage.Controls.Add(this.anlSpiegelListeKonsolidiertChk);
            this.anlSpiegelListePage.Controls.Add(this.anlSpiegelListeGliederungIdLb);
            this.anlSpiegelListePage.Controls.Add(this.anlSpiegelListeGliederungIdCb);
            this.anlSpiegelListePage.Controls.Add(this.anlSpiegelListeDarstellungLb);
            this.anlSpiegelListePage.Controls.Add(this.anlSpiegelListeNurBewegtePositionenChk);
            this.anlSpiegelListePage.Controls.Add(this.anlSpiegelListeMitKontonummerChk);
            this.anlSpiegelListePage.Controls.Add(this.anlSpiegelListeVerdichtungLb);
            this.anlSpiegelListePage.Controls.Add(this.anlSpiegelListeVerdichtungCb);
            this.anlSpiegelListePage.Location = new System.Drawing.Point(4, 22);
            this.anlSpiegelListePage.Name = "anlSpiegelListePage";
            this.anlSpiegelListePage.Size = new System.Drawing.Size(447, 499);
            this.anlSpiegelListePage.TabIndex = 5;
            this.anlSpiegelListePage.Text = "[AnlSpiegelListe]";
            this.anlSpiegelListePage.UseVisualStyleBackColor = true;
            // 
            // anlSpiegelListeUseVerdichtungskontoChk
            // 
            this.anlSpiegelListeUseVerdichtungskontoChk.AutoSize = true;
            this.anlSpiegelListeUseVerdichtungskontoChk.Location = new System.Drawing.Point(89, 123);
            this.anlSpiegelListeUseVerdichtungskontoChk.Name = "anlSpiegelListeUseVerdichtungskontoChk";
            this.anlSpiegelListeUseVerdichtungskontoChk.Size = new System.Drawing.Size(177, 17);
            this.anlSpiegelListeUseVerdichtungskontoChk.TabIndex = 16;
            this.anlSpiegelListeUseVerdichtungskontoChk.Text = "Verdichtungskonten verwenden";
            this.anlSpiegelListeUseVerdichtungskontoChk.UseVisualStyleBackColor = true;
            // 
            // anlSpiegelListeMitWirtschaftsgueternChk
            // 
            this.anlSpiegelListeMitWirtschaftsgueternChk.AutoSize = true;
            this.anlSpiegelListeMitWirtschaftsgueternChk.Location = new System.Drawing.Point(203, 54);
            this.anlSpiegelListeMitWirtschaftsgueternChk.Name = "anlSpiegelListeMitWirtschaftsgueternChk";
            this.anlSpiegelListeMitWirtschaftsgueternChk.Size = new System.Drawing.Size(126, 17);
            this.anlSpiegelListeMitWirtschaftsgueternChk.TabIndex = 6;
            this.anlSpiegelListeMitWirtschaftsgueternChk.Text = "Mit Wirtschaftsgütern";
            this.anlSpiegelListeMitWirtschaftsgueternChk.UseVisualStyleBackColor = true;
            // 
            // anlSpiegelListeKonsolidiertChk
            // 
            this.anlSpiegelListeKonsolidiertChk.AutoSize = true;
            this.anlSpiegelListeKonsolidiertChk.Location = new System.Drawing.Point(89, 100);
            this.anlSpiegelListeKonsolidiertChk.Name = "anlSpiegelListeKonsolidiertChk";
            this.anlSpiegelListeKonsolidiertChk.Size = new System.Drawing.Size(124, 17);
            this.anlSpiegelListeKonsolidiertChk.TabIndex = 8;
            this.anlSpiegelListeKonsolidiertChk.Text = "Konsolidierte Ansicht";
            this.anlSpiegelListeKonsolidiertChk.UseVisualStyleBackColor = true;

            // 
            // anlSpiegelListeGliederungIdLb
            // 
            this.anlSpiegelListeGliederungIdLb.AutoSize = true;
            this.anlSpiegelListeGliederungIdLb.Location = new System.Drawing.Point(3, 6);
            this.anlSpiegelListeGliederungIdLb.Name = "anlSpiegelListeGliederungIdLb";
            this.anlSpiegelListeGliederungIdLb.Size = new System.Drawing.Size(58, 13);
            this.anlSpiegelListeGliederungIdLb.TabIndex = 0;
            this.anlSpiegelListeGliederungIdLb.Text = "Gliederung";
            // 
            // anlSpiegelListeGliederungIdCb
            // 
            this.anlSpiegelListeGliederungIdCb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.anlSpiegelListeGliederungIdCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.anlSpiegelListeGliederungIdCb.FormattingEnabled = true;
            this.anlSpiegelListeGliederungIdCb.Location = new System.Drawing.Point(89, 3);
            this.anlSpiegelListeGliederungIdCb.Name = "anlSpiegelListeGliederungIdCb";
            this.anlSpiegelListeGliederungIdCb.Size = new System.Drawing.Size(298, 21);
            this.anlSpiegelListeGliederungIdCb.TabIndex = 1;
            this.anlSpiegelListeGliederungIdCb.SelectionChangeCommitted += new System.EventHandler(this.anlSpiegelListeCbs_SelectionChangeCommitted);

            // 
            // anlSpiegelListeDarstellungLb
            // 
            this.anlSpiegelListeDarstellungLb.AutoSize = true;
            this.anlSpiegelListeDarstellungLb.Location = new System.Drawing.Point(3, 55);
            this.anlSpiegelListeDarstellungLb.Name = "anlSpiegelListeDarstellungLb";
            this.anlSpiegelListeDarstellungLb.Size = new System.Drawing.Size(60, 13);
            this.anlSpiegelListeDarstellungLb.TabIndex = 4;
            this.anlSpiegelListeDarstellungLb.Text = "Darstellung";
            // 
            // anlSpiegelListeNurBewegtePositionenChk
            // 
            this.anlSpiegelListeNurBewegtePositionenChk.AutoSize = true;
            this.anlSpiegelListeNurBewegtePositionenChk.Location = new System.Drawing.Point(89, 77);
            this.anlSpiegelListeNurBewegtePositionenChk.Name = "anlSpiegelListeNurBewegtePositionenChk";
            this.anlSpiegelListeNurBewegtePositionenChk.Size = new System.Drawing.Size(139, 17);
            this.anlSpiegelListeNurBewegtePositionenChk.TabIndex = 7;
            this.anlSpiegelListeNurBewegtePositionenChk.Text = "Nur bewegte Positionen";
            this.anlSpiegelListeNurBewegtePositionenChk.UseVisualStyleBackColor = true;
            // 
            // anlSpiegelListeMitKontonummerChk
            // 
            this.anlSpiegelListeMitKontonummerChk.AutoSize = true;
            this.anlSpiegelListeMitKontonummerChk.Location = new System.Drawing.Point(89, 54);
            this.anlSpiegelListeMitKontonummerChk.Name = "anlSpiegelListeMitKontonummerChk";
            this.anlSpiegelListeMitKontonummerChk.Size = new System.Drawing.Size(108, 17);
            this.anlSpiegelListeMitKontonummerChk.TabIndex = 5;
            this.anlSpiegelListeMitKontonummerChk.Text = "Mit Kontonummer";
            this.anlSpiegelListeMitKontonummerChk.UseVisualStyleBackColor = true;
            // 
            // anlSpiegelListeVerdichtungLb
            // 
            this.anlSpiegelListeVerdichtungLb.AutoSize = true;
            this.anlSpiegelListeVerdichtungLb.Location = new System.Drawing.Point(3, 30);
            this.anlSpiegelListeVerdichtungLb.Name = "anlSpiegelListeVerdichtungLb";
            this.anlSpiegelListeVerdichtungLb.Size = new System.Drawing.Size(64, 13);
            this.anlSpiegelListeVerdichtungLb.TabIndex = 2;
            this.anlSpiegelListeVerdichtungLb.Text = "Verdichtung";
            // 
            // anlSpiegelListeVerdichtungCb
            // 
            this.anlSpiegelListeVerdichtungCb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.anlSpiegelListeVerdichtungCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.anlSpiegelListeVerdichtungCb.FormattingEnabled = true;
            this.anlSpiegelListeVerdichtungCb.Location = new System.Drawing.Point(89, 30);
            this.anlSpiegelListeVerdichtungCb.Name = "anlSpiegelListeVerdichtungCb";
            this.anlSpiegelListeVerdichtungCb.Size = new System.Drawing.Size(298, 21);
            this.anlSpiegelListeVerdichtungCb.TabIndex = 3;
            this.anlSpiegelListeVerdichtungCb.SelectionChangeCommitted += new System.EventHandler(this.anlSpiegelListeCbs_SelectionChangeCommitted);

            // 
            // stGewListePage
            // 
            this.stGewListePage.AutoScroll = true;
            this.stGewListePage.Controls.Add(this.stGewListeHideEmptyPositionsChk);
            this.stGewListePage.Location = new System.Drawing.Point(4, 22);
            this.stGewListePage.Name = "stGewListePage";
            this.stGewListePage.Size = new System.Drawing.Size(447, 499);
            this.stGewListePage.TabIndex = 6;
            this.stGewListePage.Text = "[StGewListe]";
            this.stGewListePage.UseVisualStyleBackColor = true;
            // 
            // stGewListeHideEmptyPositionsChk
            // 
            this.stGewListeHideEmptyPositionsChk.AutoSize = true;
            this.stGewListeHideEmptyPositionsChk.Location = new System.Drawing.Point(3, 3);
            this.stGewListeHideEmptyPositionsChk.Name = "stGewListeHideEmptyPositionsChk";
            this.stGewListeHideEmptyPositionsChk.Size = new System.Drawing.Size(163, 17);
            this.stGewListeHideEmptyPositionsChk.TabIndex = 2;
            this.stGewListeHideEmptyPositionsChk.Text = "Leere Positionen ausblenden";
            this.stGewListeHideEmptyPositionsChk.UseVisualStyleBackColor = true;

            // 
            // ueberListePage
            // 
            this.ueberListePage.AutoScroll = true;
            this.ueberListePage.Controls.Add(this.label7);
            this.ueberListePage.Controls.Add(this.label6);
            this.ueberListePage.Controls.Add(this.ueberOhneKtoNrChk);
            this.ueberListePage.Controls.Add(this.ueberOhneEinrueckungChk);
            this.ueberListePage.Controls.Add(this.ueberKontenAbwChk);
            this.ueberListePage.Controls.Add(this.ueberKontenChk);
            this.ueberListePage.Controls.Add(this.label5);
            this.ueberListePage.Controls.Add(this.ueberGliederungIdCb);
            this.ueberListePage.Location = new System.Drawing.Point(4, 22);
            this.ueberListePage.Name = "ueberListePage";
            this.ueberListePage.Size = new System.Drawing.Size(447, 499);
            this.ueberListePage.TabIndex = 7;
            this.ueberListePage.Text = "[UeberListPage]";
            this.ueberListePage.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(3, 77);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(69, 13);
            this.label7.TabIndex = 6;
            this.label7.Text = "Bezeichnung";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(3, 31);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(60, 13);
            this.label6.TabIndex = 6;
            this.label6.Text = "Darstellung";
            // 
            // ueberOhneKtoNrChk
            // 
            this.ueberOhneKtoNrChk.AutoSize = true;
            this.ueberOhneKtoNrChk.Location = new System.Drawing.Point(202, 76);
            this.ueberOhneKtoNrChk.Name = "ueberOhneKtoNrChk";
            this.ueberOhneKtoNrChk.Size = new System.Drawing.Size(118, 17);
            this.ueberOhneKtoNrChk.TabIndex = 7;
            this.ueberOhneKtoNrChk.Text = "ohne Kontonummer";
            this.ueberOhneKtoNrChk.UseVisualStyleBackColor = true;
            // 
            // ueberOhneEinrueckungChk
            // 
            this.ueberOhneEinrueckungChk.AutoSize = true;
            this.ueberOhneEinrueckungChk.Location = new System.Drawing.Point(89, 76);
            this.ueberOhneEinrueckungChk.Name = "ueberOhneEinrueckungChk";
            this.ueberOhneEinrueckungChk.Size = new System.Drawing.Size(107, 17);
            this.ueberOhneEinrueckungChk.TabIndex = 7;
            this.ueberOhneEinrueckungChk.Text = "ohne Einrückung";
            this.ueberOhneEinrueckungChk.UseVisualStyleBackColor = true;
            // 
            // ueberKontenAbwChk
            // 
            this.ueberKontenAbwChk.AutoSize = true;
            this.ueberKontenAbwChk.Location = new System.Drawing.Point(89, 53);
            this.ueberKontenAbwChk.Name = "ueberKontenAbwChk";
            this.ueberKontenAbwChk.Size = new System.Drawing.Size(151, 17);
            this.ueberKontenAbwChk.TabIndex = 7;
            this.ueberKontenAbwChk.Text = "Nur Abweichung anzeigen";
            this.ueberKontenAbwChk.UseVisualStyleBackColor = true;
            // 
            // ueberKontenChk
            // 
            this.ueberKontenChk.AutoSize = true;
            this.ueberKontenChk.Location = new System.Drawing.Point(89, 30);
            this.ueberKontenChk.Name = "ueberKontenChk";
            this.ueberKontenChk.Size = new System.Drawing.Size(106, 17);
            this.ueberKontenChk.TabIndex = 7;
            this.ueberKontenChk.Text = "Konten anzeigen";
            this.ueberKontenChk.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(3, 6);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(58, 13);
            this.label5.TabIndex = 2;
            this.label5.Text = "Gliederung";
            // 
            // ueberGliederungIdCb
            // 
            this.ueberGliederungIdCb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ueberGliederungIdCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ueberGliederungIdCb.FormattingEnabled = true;
            this.ueberGliederungIdCb.Location = new System.Drawing.Point(89, 3);
            this.ueberGliederungIdCb.Name = "ueberGliederungIdCb";
            this.ueberGliederungIdCb.Size = new System.Drawing.Size(298, 21);
            this.ueberGliederungIdCb.TabIndex = 3;

            // 
            // ergebnisverwTabPage
            // 
            this.ergebnisverwTabPage.AutoScroll = true;
            this.ergebnisverwTabPage.Controls.Add(this.ergebnisSpaltenChk);
            this.ergebnisverwTabPage.Controls.Add(this.label8);
            this.ergebnisverwTabPage.Location = new System.Drawing.Point(4, 22);
            this.ergebnisverwTabPage.Name = "ergebnisverwTabPage";
            this.ergebnisverwTabPage.Size = new System.Drawing.Size(447, 499);
            this.ergebnisverwTabPage.TabIndex = 8;
            this.ergebnisverwTabPage.Text = "[ErgebnisverwListe]";
            this.ergebnisverwTabPage.UseVisualStyleBackColor = true;
            // 
            // ergebnisSpaltenChk
            // 
            this.ergebnisSpaltenChk.AutoSize = true;
            this.ergebnisSpaltenChk.Location = new System.Drawing.Point(89, 3);
            this.ergebnisSpaltenChk.Name = "ergebnisSpaltenChk";
            this.ergebnisSpaltenChk.Size = new System.Drawing.Size(166, 17);
            this.ergebnisSpaltenChk.TabIndex = 8;
            this.ergebnisSpaltenChk.Text = "Unbewegte Spalten anzeigen";
            this.ergebnisSpaltenChk.UseVisualStyleBackColor = true;

            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(3, 4);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(60, 13);
            this.label8.TabIndex = 7;
            this.label8.Text = "Darstellung";
            // 
            // kapitalkontenTabPage
            // 
            this.kapitalkontenTabPage.AutoScroll = true;
            this.kapitalkontenTabPage.Controls.Add(this.kapitalHideFremdkapitalChk);
            this.kapitalkontenTabPage.Controls.Add(this.kapitalHideEigenkapitalChk);
            this.kapitalkontenTabPage.Controls.Add(this.eigenkapitalHeaderIdCb);
            this.kapitalkontenTabPage.Controls.Add(this.eigenkapitalFooterIdCb);
            this.kapitalkontenTabPage.Controls.Add(this.label15);
            this.kapitalkontenTabPage.Controls.Add(this.label14);
            this.kapitalkontenTabPage.Controls.Add(this.label10);
            this.kapitalkontenTabPage.Controls.Add(this.label11);
            this.kapitalkontenTabPage.Controls.Add(this.fremdkapitalHeaderIdCb);
            this.kapitalkontenTabPage.Controls.Add(this.fremdkapitalFooterIdCb);
            this.kapitalkontenTabPage.Controls.Add(this.label12);
            this.kapitalkontenTabPage.Controls.Add(this.label13);
            this.kapitalkontenTabPage.Controls.Add(this.kapitalSummeKtoChk);
            this.kapitalkontenTabPage.Controls.Add(this.kapitalSeiteGesellChk);
            this.kapitalkontenTabPage.Controls.Add(this.kapitalKontenartenChk);
            this.kapitalkontenTabPage.Controls.Add(this.label9);
            this.kapitalkontenTabPage.Location = new System.Drawing.Point(4, 22);
            this.kapitalkontenTabPage.Name = "kapitalkontenTabPage";
            this.kapitalkontenTabPage.Size = new System.Drawing.Size(447, 499);
            this.kapitalkontenTabPage.TabIndex = 9;
            this.kapitalkontenTabPage.Text = "[Kapitalkontenentw.]";
            this.kapitalkontenTabPage.UseVisualStyleBackColor = true;
            // 
            // kapitalHideFremdkapitalChk
            // 
            this.kapitalHideFremdkapitalChk.AutoSize = true;
            this.kapitalHideFremdkapitalChk.Location = new System.Drawing.Point(89, 95);
            this.kapitalHideFremdkapitalChk.Name = "kapitalHideFremdkapitalChk";
            this.kapitalHideFremdkapitalChk.Size = new System.Drawing.Size(144, 17);
            this.kapitalHideFremdkapitalChk.TabIndex = 5;
            this.kapitalHideFremdkapitalChk.Text = "Fremdkapital ausblenden";
            this.kapitalHideFremdkapitalChk.UseVisualStyleBackColor = true;

            // 
            // kapitalHideEigenkapitalChk
            // 
            this.kapitalHideEigenkapitalChk.AutoSize = true;
            this.kapitalHideEigenkapitalChk.Location = new System.Drawing.Point(89, 72);
            this.kapitalHideEigenkapitalChk.Name = "kapitalHideEigenkapitalChk";
            this.kapitalHideEigenkapitalChk.Size = new System.Drawing.Size(142, 17);
            this.kapitalHideEigenkapitalChk.TabIndex = 4;
            this.kapitalHideEigenkapitalChk.Text = "Eigenkapital ausblenden";
            this.kapitalHideEigenkapitalChk.UseVisualStyleBackColor = true;

            // 
            // eigenkapitalHeaderIdCb
            // 
            this.eigenkapitalHeaderIdCb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.eigenkapitalHeaderIdCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.eigenkapitalHeaderIdCb.DropDownWidth = 250;
            this.eigenkapitalHeaderIdCb.FormattingEnabled = true;
            this.eigenkapitalHeaderIdCb.Location = new System.Drawing.Point(142, 118);
            this.eigenkapitalHeaderIdCb.Name = "eigenkapitalHeaderIdCb";
            this.eigenkapitalHeaderIdCb.Size = new System.Drawing.Size(245, 21);
            this.eigenkapitalHeaderIdCb.TabIndex = 8;
            // 
            // eigenkapitalFooterIdCb
            // 
            this.eigenkapitalFooterIdCb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.eigenkapitalFooterIdCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.eigenkapitalFooterIdCb.DropDownWidth = 250;
            this.eigenkapitalFooterIdCb.FormattingEnabled = true;
            this.eigenkapitalFooterIdCb.Location = new System.Drawing.Point(142, 145);
            this.eigenkapitalFooterIdCb.Name = "eigenkapitalFooterIdCb";
            this.eigenkapitalFooterIdCb.Size = new System.Drawing.Size(245, 21);
            this.eigenkapitalFooterIdCb.TabIndex = 10;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(86, 175);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(50, 13);
            this.label15.TabIndex = 12;
            this.label15.Text = "Kopfzeile";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(86, 121);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(50, 13);
            this.label14.TabIndex = 7;
            this.label14.Text = "Kopfzeile";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(3, 121);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(65, 13);
            this.label10.TabIndex = 6;
            this.label10.Text = "Eigenkapital";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(86, 148);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(46, 13);
            this.label11.TabIndex = 9;
            this.label11.Text = "Fußzeile";
            // 
            // fremdkapitalHeaderIdCb
            // 
            this.fremdkapitalHeaderIdCb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fremdkapitalHeaderIdCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.fremdkapitalHeaderIdCb.DropDownWidth = 250;
            this.fremdkapitalHeaderIdCb.FormattingEnabled = true;
            this.fremdkapitalHeaderIdCb.Location = new System.Drawing.Point(142, 172);
            this.fremdkapitalHeaderIdCb.Name = "fremdkapitalHeaderIdCb";
            this.fremdkapitalHeaderIdCb.Size = new System.Drawing.Size(245, 21);
            this.fremdkapitalHeaderIdCb.TabIndex = 13;
            // 
            // fremdkapitalFooterIdCb
            // 
            this.fremdkapitalFooterIdCb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fremdkapitalFooterIdCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.fremdkapitalFooterIdCb.DropDownWidth = 250;
            this.fremdkapitalFooterIdCb.FormattingEnabled = true;
            this.fremdkapitalFooterIdCb.Location = new System.Drawing.Point(142, 199);
            this.fremdkapitalFooterIdCb.Name = "fremdkapitalFooterIdCb";
            this.fremdkapitalFooterIdCb.Size = new System.Drawing.Size(245, 21);
            this.fremdkapitalFooterIdCb.TabIndex = 15;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(3, 175);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(67, 13);
            this.label12.TabIndex = 11;
            this.label12.Text = "Fremdkapital";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(86, 202);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(46, 13);
            this.label13.TabIndex = 14;
            this.label13.Text = "Fußzeile";
            // 
            // kapitalSummeKtoChk
            // 
            this.kapitalSummeKtoChk.AutoSize = true;
            this.kapitalSummeKtoChk.Location = new System.Drawing.Point(89, 3);
            this.kapitalSummeKtoChk.Name = "kapitalSummeKtoChk";
            this.kapitalSummeKtoChk.Size = new System.Drawing.Size(222, 17);
            this.kapitalSummeKtoChk.TabIndex = 1;
            this.kapitalSummeKtoChk.Text = "Summenzeile unter Kontenarten anzeigen";
            this.kapitalSummeKtoChk.UseVisualStyleBackColor = true;
            // 
            // kapitalSeiteGesellChk
            // 
            this.kapitalSeiteGesellChk.AutoSize = true;
            this.kapitalSeiteGesellChk.Location = new System.Drawing.Point(89, 26);
            this.kapitalSeiteGesellChk.Name = "kapitalSeiteGesellChk";
            this.kapitalSeiteGesellChk.Size = new System.Drawing.Size(215, 17);
            this.kapitalSeiteGesellChk.TabIndex = 2;
            this.kapitalSeiteGesellChk.Text = "Gesellschafter auf neuer Seite beginnen";
            this.kapitalSeiteGesellChk.UseVisualStyleBackColor = true;
            // 
            // kapitalKontenartenChk
            // 
            this.kapitalKontenartenChk.AutoSize = true;
            this.kapitalKontenartenChk.Location = new System.Drawing.Point(89, 49);
            this.kapitalKontenartenChk.Name = "kapitalKontenartenChk";
            this.kapitalKontenartenChk.Size = new System.Drawing.Size(188, 17);
            this.kapitalKontenartenChk.TabIndex = 3;
            this.kapitalKontenartenChk.Text = "Unbewegte Kontenarten anzeigen";
            this.kapitalKontenartenChk.UseVisualStyleBackColor = true;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(3, 4);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(60, 13);
            this.label9.TabIndex = 0;
            this.label9.Text = "Darstellung";

            // 
            // ktoListeBindingSource
            // 
            this.ktoListeBindingSource.DataSource = typeof(ReportSettingsBilanz.KtoListe);
            // 
            // umbListeBindingSource
            // 
            this.umbListeBindingSource.DataSource = typeof(ReportSettingsBilanz.UmbListe);
            // 
            // hueListeBindingSource
            // 
            this.hueListeBindingSource.DataSource = typeof(ReportSettingsBilanz.HueListe);
            // 
            // gliedListeBindingSource
            // 
            this.gliedListeBindingSource.DataSource = typeof(ReportSettingsBilanz.GliederungListe);
            // 
            // anlSpiegelListeBindingSource
            // 
            this.anlSpiegelListeBindingSource.DataSource = typeof(ReportSettingsBilanz.GliederungListe);
            // 
            // stGewListeBindingSource
            // 
            this.stGewListeBindingSource.DataSource = typeof(ReportSettingsBilanz.StGewListe);
            // 
            // ueberListeBindingSource
            // 
            this.ueberListeBindingSource.DataSource = typeof(ReportSettingsBilanz.GliederungListe);
            // 
            // ergebnisverwBindingSource
            // 
            this.ergebnisverwBindingSource.DataSource = typeof(ReportSettingsBilanz.ErgebnisverwendungListe);
            // 
            // kapitalkontenBindingSource
            // 
            this.kapitalkontenBindingSource.DataSource = typeof(ReportSettingsBilanz.KapitalkontenListe);

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.baseReportControl);
            this.Name = "BilanzReportControl";
            this.Size = new System.Drawing.Size(461, 805);
            this.baseReportControl.ExtendedPanel.ResumeLayout(false);
            this.baseReportControl.ExtendedPanel.PerformLayout();
            this.baseReportControl.ResumeLayout(false);
            this.baseReportControl.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ansichtGroup.ResumeLayout(false);
            this.ansichtTabControl.ResumeLayout(false);
            this.umbListePage.ResumeLayout(false);
            this.umbListePage.PerformLayout();
            this.ktoListePage.ResumeLayout(false);
            this.ktoListeDebKredPanel.ResumeLayout(false);
            this.ktoListeDebKredPanel.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ktoListeKontenklassePanel.ResumeLayout(false);
            this.ktoListeKontenklassePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ktoListeKontenfunktionenGrid)).EndInit();
            this.ktoListeExtendedPanel.ResumeLayout(false);
            this.ktoListeExtendedPanel.PerformLayout();
            this.hueListePage.ResumeLayout(false);
            this.hueListePage.PerformLayout();
            this.hueListeKontenklassePanel.ResumeLayout(false);
            this.hueListeKontenklassePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.hueListeKontenfunktionenGrid)).EndInit();
            this.gliedListePage.ResumeLayout(false);
            this.gliedListeTabControl.ResumeLayout(false);
            this.gliedListeAllgemeinPage.ResumeLayout(false);
            this.gliedListe43Panel.ResumeLayout(false);
            this.gliedListe43Panel.PerformLayout();
            this.gliedListeNormalPanel.ResumeLayout(false);
            this.gliedListeNormalPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gliedListeVorjahreAnzahlNum)).EndInit();
            this.gliedListeExtendedPanel.ResumeLayout(false);
            this.gliedListeExtendedPanel.PerformLayout();
            this.gliedListeLeerzeilenPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gliedListeLeerzeilenGrid)).EndInit();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.gliedListeKopfFussPage.ResumeLayout(false);
            this.gliedListeHeaderFooterGuvPanel.ResumeLayout(false);
            this.gliedListeHeaderFooterGuvPanel.PerformLayout();
            this.gliedListeHeaderFooterBilanzPanel.ResumeLayout(false);
            this.gliedListeHeaderFooterBilanzPanel.PerformLayout();
            this.anlSpiegelListePage.ResumeLayout(false);
            this.anlSpiegelListePage.PerformLayout();
            this.stGewListePage.ResumeLayout(false);
            this.stGewListePage.PerformLayout();
            this.ueberListePage.ResumeLayout(false);
            this.ueberListePage.PerformLayout();
            this.ergebnisverwTabPage.ResumeLayout(false);
            this.ergebnisverwTabPage.PerformLayout();
            this.kapitalkontenTabPage.ResumeLayout(false);
            this.kapitalkontenTabPage.PerformLayout();

            ((System.ComponentModel.ISupportInitialize)(this.ktoListeBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.umbListeBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.hueListeBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gliedListeBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.anlSpiegelListeBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.stGewListeBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ueberListeBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ergebnisverwBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kapitalkontenBindingSource)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
