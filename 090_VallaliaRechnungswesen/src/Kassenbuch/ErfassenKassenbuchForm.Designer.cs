using System;
using System.Drawing;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.Kassenbuch
{
    partial class ErfassenKassenbuchForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ErfassenKassenbuchForm));
            this.kassenkontoPanel = new System.Windows.Forms.Panel();
            this.kassenkontoInfoPanel = new System.Windows.Forms.Panel();
            this.kassenkontoSettingsButton = new System.Windows.Forms.Button();
            this.kasseTextBox = new System.Windows.Forms.TextBox();
            this.kassenkontoAuswahlButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.einnahmenAusgabenPanel = new System.Windows.Forms.Panel();
            this.label14 = new System.Windows.Forms.Label();
            this.ausgabenTextBox = new System.Windows.Forms.TextBox();
            this.einnahmenTextBox = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.nextDayButton = new System.Windows.Forms.Button();
            this.prevDayButton = new System.Windows.Forms.Button();
            this.heutigerTagButton = new System.Windows.Forms.Button();
            this.letzterTagButton = new System.Windows.Forms.Button();
            this.label15 = new System.Windows.Forms.Label();
            this.bestandTextBox = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.korrekturLabel = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.textPanel = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.textbausteinLabel = new System.Windows.Forms.Label();
            this.textTextBox = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.ktrPanel = new System.Windows.Forms.Panel();
            this.ktrTextBox = new System.Windows.Forms.TextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.solmerexPanel = new System.Windows.Forms.Panel();
            this.solmerexTextBox = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.oposPanel = new System.Windows.Forms.Panel();
            this.oposBelegTextBox = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.kontoPanel = new System.Windows.Forms.Panel();
            this.kontoTextBox = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.stschlPanel = new System.Windows.Forms.Panel();
            this.stschlTextBox = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.panel5 = new System.Windows.Forms.Panel();
            this.label6 = new System.Windows.Forms.Label();
            this.tagTextBox = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.eaCheckBox = new System.Windows.Forms.CheckBox();
            this.belegTextBox = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.splittCheckBox = new System.Windows.Forms.CheckBox();
            this.betragTextBox = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.divider1 = new Vallalia.Common.Controls.Divider();
            this.panel3 = new System.Windows.Forms.Panel();
            this.grid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.korrigierenMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.korrekturverlaufMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dokumenteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.docOpenMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.docScanMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.loeschenMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.prevMonthButton = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.nextMonthButton = new System.Windows.Forms.Button();
            this.navExportPicture = new System.Windows.Forms.PictureBox();
            this.navUebernahmePicture = new System.Windows.Forms.PictureBox();
            this.navZaehlprotokollPicture = new System.Windows.Forms.PictureBox();
            this.navKassenbuchPicture = new System.Windows.Forms.PictureBox();
            this.navCollapsedButton = new System.Windows.Forms.Button();
            this.zaehlprotokollCancelButton = new System.Windows.Forms.Button();
            this.zaehlprotokollVortagButton = new System.Windows.Forms.Button();
            this.korrekturPanel = new System.Windows.Forms.Panel();
            this.navPanel = new Vallalia.Common.Controls.VisualStylePanel();
            this.divider6 = new Vallalia.Common.Controls.Divider();
            this.navExportLabel = new System.Windows.Forms.Label();
            this.divider5 = new Vallalia.Common.Controls.Divider();
            this.navUebernahmeLabel = new System.Windows.Forms.Label();
            this.divider4 = new Vallalia.Common.Controls.Divider();
            this.navZaehlprotokollLabel = new System.Windows.Forms.Label();
            this.divider3 = new Vallalia.Common.Controls.Divider();
            this.navKassenbuchLabel = new System.Windows.Forms.Label();
            this.infoKasseLabel = new System.Windows.Forms.Label();
            this.divider2 = new Vallalia.Common.Controls.Divider();
            this.infoPanel = new System.Windows.Forms.Panel();
            this.infoBuchungEndLabel = new System.Windows.Forms.Label();
            this.infoZaehllabel = new System.Windows.Forms.Label();
            this.infoBuchungBisLabel = new System.Windows.Forms.Label();
            this.infoBuchungUeberLabel = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.mainTabControlPanel = new System.Windows.Forms.Panel();
            this.mainTabControl = new Vallalia.Rechnungswesen.Kassenbuch.ErfassenKassenbuchForm.TabControlWithoutTabs();
            this.kassenbuchTabPage = new System.Windows.Forms.TabPage();
            this.currentKtrPanel = new System.Windows.Forms.Panel();
            this.label26 = new System.Windows.Forms.Label();
            this.currentKtrBezTextBox = new System.Windows.Forms.TextBox();
            this.currentKtrNrTextBox = new System.Windows.Forms.TextBox();
            this.currentSolmerexPanel = new System.Windows.Forms.Panel();
            this.label24 = new System.Windows.Forms.Label();
            this.currentSolmerexBezTextBox = new System.Windows.Forms.TextBox();
            this.currentSolmerexNrTextBox = new System.Windows.Forms.TextBox();
            this.currentKontoPanel = new System.Windows.Forms.Panel();
            this.label23 = new System.Windows.Forms.Label();
            this.currentKontoBezTextBox = new System.Windows.Forms.TextBox();
            this.currentKontoNrTextBox = new System.Windows.Forms.TextBox();
            this.zaehlprotokollTabPage = new System.Windows.Forms.TabPage();
            this.zaehlprotokollUserControl = new Vallalia.Rechnungswesen.Kassenbuch.ZaehlprotokollUserControl();
            this.panel4 = new System.Windows.Forms.Panel();
            this.zaehlprotokollDatumLabel = new System.Windows.Forms.Label();
            this.zaehlprotokollDatumInfoLabel = new System.Windows.Forms.Label();
            this.zaehlprotokollSavePanel = new System.Windows.Forms.Panel();
            this.zaehlprotokollDruckButton = new System.Windows.Forms.Button();
            this.zaehlprotokollSaveButton = new System.Windows.Forms.Button();
            this.uebernahmeTabPage = new System.Windows.Forms.TabPage();
            this.uebernahmeControl = new Vallalia.Rechnungswesen.Kassenbuch.UebernahmeKennzeichenControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.druckButton = new System.Windows.Forms.Button();
            this.uebernahmeButton = new System.Windows.Forms.Button();
            this.exportTabPage = new System.Windows.Forms.TabPage();
            this.druckTabPage = new System.Windows.Forms.TabPage();
            this.datumPanel = new System.Windows.Forms.Panel();
            this.wjComboBox = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.kassenbuchPictureBox = new System.Windows.Forms.PictureBox();
            this.navPicturePanel = new Vallalia.Common.Controls.VisualStylePanel();
            this.navExportPanel = new Vallalia.Common.Controls.VisualStylePanel();
            this.navUebernahmePanel = new Vallalia.Common.Controls.VisualStylePanel();
            this.navZaehlprotokollPanel = new Vallalia.Common.Controls.VisualStylePanel();
            this.navKassenbuchPanel = new Vallalia.Common.Controls.VisualStylePanel();
            this.visualStylePanel1 = new Vallalia.Common.Controls.VisualStylePanel();
            this.kassenkontoPanel.SuspendLayout();
            this.kassenkontoInfoPanel.SuspendLayout();
            this.einnahmenAusgabenPanel.SuspendLayout();
            this.panel2.SuspendLayout();
            this.textPanel.SuspendLayout();
            this.panel6.SuspendLayout();
            this.ktrPanel.SuspendLayout();
            this.solmerexPanel.SuspendLayout();
            this.oposPanel.SuspendLayout();
            this.kontoPanel.SuspendLayout();
            this.stschlPanel.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.navExportPicture)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.navUebernahmePicture)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.navZaehlprotokollPicture)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.navKassenbuchPicture)).BeginInit();
            this.korrekturPanel.SuspendLayout();
            this.navPanel.SuspendLayout();
            this.infoPanel.SuspendLayout();
            this.mainTabControlPanel.SuspendLayout();
            this.mainTabControl.SuspendLayout();
            this.kassenbuchTabPage.SuspendLayout();
            this.currentKtrPanel.SuspendLayout();
            this.currentSolmerexPanel.SuspendLayout();
            this.currentKontoPanel.SuspendLayout();
            this.zaehlprotokollTabPage.SuspendLayout();
            this.panel4.SuspendLayout();
            this.zaehlprotokollSavePanel.SuspendLayout();
            this.uebernahmeTabPage.SuspendLayout();
            this.panel1.SuspendLayout();
            this.datumPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kassenbuchPictureBox)).BeginInit();
            this.navPicturePanel.SuspendLayout();
            this.navExportPanel.SuspendLayout();
            this.navUebernahmePanel.SuspendLayout();
            this.navZaehlprotokollPanel.SuspendLayout();
            this.navKassenbuchPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // kassenkontoPanel
            // 
            this.kassenkontoPanel.Controls.Add(this.kassenkontoInfoPanel);
            this.kassenkontoPanel.Controls.Add(this.einnahmenAusgabenPanel);
            this.kassenkontoPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.kassenkontoPanel.Location = new System.Drawing.Point(260, 0);
            this.kassenkontoPanel.Name = "kassenkontoPanel";
            this.kassenkontoPanel.Size = new System.Drawing.Size(824, 32);
            this.kassenkontoPanel.TabIndex = 2;
            // 
            // kassenkontoInfoPanel
            // 
            this.kassenkontoInfoPanel.Controls.Add(this.kassenkontoSettingsButton);
            this.kassenkontoInfoPanel.Controls.Add(this.kasseTextBox);
            this.kassenkontoInfoPanel.Controls.Add(this.kassenkontoAuswahlButton);
            this.kassenkontoInfoPanel.Controls.Add(this.label1);
            this.kassenkontoInfoPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kassenkontoInfoPanel.Location = new System.Drawing.Point(0, 0);
            this.kassenkontoInfoPanel.Name = "kassenkontoInfoPanel";
            this.kassenkontoInfoPanel.Size = new System.Drawing.Size(510, 32);
            this.kassenkontoInfoPanel.TabIndex = 0;
            // 
            // kassenkontoSettingsButton
            // 
            this.kassenkontoSettingsButton.AutoSize = true;
            this.kassenkontoSettingsButton.Image = global::Vallalia.Rechnungswesen.Images.Properties;
            this.kassenkontoSettingsButton.Location = new System.Drawing.Point(308, 6);
            this.kassenkontoSettingsButton.Name = "kassenkontoSettingsButton";
            this.kassenkontoSettingsButton.Size = new System.Drawing.Size(25, 23);
            this.kassenkontoSettingsButton.TabIndex = 3;
            this.kassenkontoSettingsButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.kassenkontoSettingsButton, "Einstellungen");
            this.kassenkontoSettingsButton.UseVisualStyleBackColor = true;
            this.kassenkontoSettingsButton.Click += new System.EventHandler(this.kassenkontoSettingsButton_Click);
            // 
            // kasseTextBox
            // 
            this.kasseTextBox.Location = new System.Drawing.Point(91, 8);
            this.kasseTextBox.Name = "kasseTextBox";
            this.kasseTextBox.ReadOnly = true;
            this.kasseTextBox.Size = new System.Drawing.Size(180, 20);
            this.kasseTextBox.TabIndex = 1;
            this.kasseTextBox.TabStop = false;
            // 
            // kassenkontoAuswahlButton
            // 
            this.kassenkontoAuswahlButton.AutoSize = true;
            this.kassenkontoAuswahlButton.Image = global::Vallalia.Rechnungswesen.Images.openfolderHS;
            this.kassenkontoAuswahlButton.Location = new System.Drawing.Point(277, 6);
            this.kassenkontoAuswahlButton.Name = "kassenkontoAuswahlButton";
            this.kassenkontoAuswahlButton.Size = new System.Drawing.Size(25, 23);
            this.kassenkontoAuswahlButton.TabIndex = 2;
            this.kassenkontoAuswahlButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.kassenkontoAuswahlButton, "Auswahl Kassenkonto");
            this.kassenkontoAuswahlButton.UseVisualStyleBackColor = true;
            this.kassenkontoAuswahlButton.Click += new System.EventHandler(this.kassenkontoAuswahlButton_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Kassenkonto:";
            // 
            // einnahmenAusgabenPanel
            // 
            this.einnahmenAusgabenPanel.Controls.Add(this.label14);
            this.einnahmenAusgabenPanel.Controls.Add(this.ausgabenTextBox);
            this.einnahmenAusgabenPanel.Controls.Add(this.einnahmenTextBox);
            this.einnahmenAusgabenPanel.Controls.Add(this.label13);
            this.einnahmenAusgabenPanel.Controls.Add(this.label3);
            this.einnahmenAusgabenPanel.Controls.Add(this.label4);
            this.einnahmenAusgabenPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.einnahmenAusgabenPanel.Location = new System.Drawing.Point(510, 0);
            this.einnahmenAusgabenPanel.Name = "einnahmenAusgabenPanel";
            this.einnahmenAusgabenPanel.Size = new System.Drawing.Size(314, 32);
            this.einnahmenAusgabenPanel.TabIndex = 1;
            // 
            // label14
            // 
            this.label14.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(295, 11);
            this.label14.Margin = new System.Windows.Forms.Padding(0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(13, 13);
            this.label14.TabIndex = 5;
            this.label14.Text = "€";
            // 
            // ausgabenTextBox
            // 
            this.ausgabenTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ausgabenTextBox.Location = new System.Drawing.Point(219, 8);
            this.ausgabenTextBox.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.ausgabenTextBox.Name = "ausgabenTextBox";
            this.ausgabenTextBox.ReadOnly = true;
            this.ausgabenTextBox.Size = new System.Drawing.Size(76, 20);
            this.ausgabenTextBox.TabIndex = 4;
            this.ausgabenTextBox.TabStop = false;
            this.ausgabenTextBox.Text = "0,00";
            this.ausgabenTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // einnahmenTextBox
            // 
            this.einnahmenTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.einnahmenTextBox.Location = new System.Drawing.Point(66, 8);
            this.einnahmenTextBox.Margin = new System.Windows.Forms.Padding(0);
            this.einnahmenTextBox.Name = "einnahmenTextBox";
            this.einnahmenTextBox.ReadOnly = true;
            this.einnahmenTextBox.Size = new System.Drawing.Size(76, 20);
            this.einnahmenTextBox.TabIndex = 1;
            this.einnahmenTextBox.TabStop = false;
            this.einnahmenTextBox.Text = "0,00";
            this.einnahmenTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label13
            // 
            this.label13.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(142, 11);
            this.label13.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(13, 13);
            this.label13.TabIndex = 2;
            this.label13.Text = "€";
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 11);
            this.label3.Margin = new System.Windows.Forms.Padding(0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(63, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Einnahmen:";
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(161, 11);
            this.label4.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(58, 13);
            this.label4.TabIndex = 3;
            this.label4.Text = "Ausgaben:";
            // 
            // nextDayButton
            // 
            this.nextDayButton.FlatAppearance.BorderSize = 0;
            this.nextDayButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.nextDayButton.Image = global::Vallalia.Rechnungswesen.Images.DataContainer_MoveNextHS;
            this.nextDayButton.Location = new System.Drawing.Point(407, 3);
            this.nextDayButton.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.nextDayButton.Name = "nextDayButton";
            this.nextDayButton.Size = new System.Drawing.Size(16, 23);
            this.nextDayButton.TabIndex = 5;
            this.toolTip1.SetToolTip(this.nextDayButton, "Nächster Tag");
            this.nextDayButton.UseVisualStyleBackColor = true;
            this.nextDayButton.Click += new System.EventHandler(this.dateButton_Click);
            // 
            // prevDayButton
            // 
            this.prevDayButton.FlatAppearance.BorderSize = 0;
            this.prevDayButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.errorProvider1.SetIconAlignment(this.prevDayButton, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.prevDayButton.Image = global::Vallalia.Rechnungswesen.Images.DataContainer_MovePreviousHS;
            this.prevDayButton.Location = new System.Drawing.Point(75, 3);
            this.prevDayButton.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.prevDayButton.Name = "prevDayButton";
            this.prevDayButton.Size = new System.Drawing.Size(16, 23);
            this.prevDayButton.TabIndex = 2;
            this.toolTip1.SetToolTip(this.prevDayButton, "Vorheriger Tag");
            this.prevDayButton.UseVisualStyleBackColor = true;
            this.prevDayButton.Click += new System.EventHandler(this.dateButton_Click);
            // 
            // heutigerTagButton
            // 
            this.heutigerTagButton.Location = new System.Drawing.Point(476, 3);
            this.heutigerTagButton.Name = "heutigerTagButton";
            this.heutigerTagButton.Size = new System.Drawing.Size(25, 23);
            this.heutigerTagButton.TabIndex = 8;
            this.heutigerTagButton.TabStop = false;
            this.heutigerTagButton.Text = "H";
            this.toolTip1.SetToolTip(this.heutigerTagButton, "Zum heutigen Tag");
            this.heutigerTagButton.UseVisualStyleBackColor = true;
            this.heutigerTagButton.Click += new System.EventHandler(this.heutigerTagButton_Click);
            // 
            // letzterTagButton
            // 
            this.letzterTagButton.Location = new System.Drawing.Point(445, 3);
            this.letzterTagButton.Name = "letzterTagButton";
            this.letzterTagButton.Size = new System.Drawing.Size(25, 23);
            this.letzterTagButton.TabIndex = 7;
            this.letzterTagButton.TabStop = false;
            this.letzterTagButton.Text = "L";
            this.toolTip1.SetToolTip(this.letzterTagButton, "Zum zuletzt bebuchten Tag");
            this.letzterTagButton.UseVisualStyleBackColor = true;
            this.letzterTagButton.Click += new System.EventHandler(this.letzterTagButton_Click);
            // 
            // label15
            // 
            this.label15.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(805, 8);
            this.label15.Margin = new System.Windows.Forms.Padding(0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(13, 13);
            this.label15.TabIndex = 11;
            this.label15.Text = "€";
            // 
            // bestandTextBox
            // 
            this.bestandTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bestandTextBox.Location = new System.Drawing.Point(729, 5);
            this.bestandTextBox.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.bestandTextBox.Name = "bestandTextBox";
            this.bestandTextBox.ReadOnly = true;
            this.bestandTextBox.Size = new System.Drawing.Size(76, 20);
            this.bestandTextBox.TabIndex = 10;
            this.bestandTextBox.TabStop = false;
            this.bestandTextBox.Text = "0,00";
            this.bestandTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label5.AutoSize = true;
            this.errorProvider1.SetIconAlignment(this.label5, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.label5.Location = new System.Drawing.Point(680, 8);
            this.label5.Margin = new System.Windows.Forms.Padding(0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(49, 13);
            this.label5.TabIndex = 9;
            this.label5.Text = "Bestand:";
            // 
            // korrekturLabel
            // 
            this.korrekturLabel.AutoSize = true;
            this.korrekturLabel.ForeColor = System.Drawing.Color.Red;
            this.korrekturLabel.Location = new System.Drawing.Point(0, 3);
            this.korrekturLabel.Margin = new System.Windows.Forms.Padding(3);
            this.korrekturLabel.Name = "korrekturLabel";
            this.korrekturLabel.Size = new System.Drawing.Size(53, 13);
            this.korrekturLabel.TabIndex = 0;
            this.korrekturLabel.Text = "Korrektur:";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.textPanel);
            this.panel2.Controls.Add(this.ktrPanel);
            this.panel2.Controls.Add(this.solmerexPanel);
            this.panel2.Controls.Add(this.oposPanel);
            this.panel2.Controls.Add(this.kontoPanel);
            this.panel2.Controls.Add(this.stschlPanel);
            this.panel2.Controls.Add(this.panel5);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 16);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(804, 45);
            this.panel2.TabIndex = 0;
            this.panel2.Enter += new System.EventHandler(this.panel2_Enter);
            // 
            // textPanel
            // 
            this.textPanel.Controls.Add(this.panel6);
            this.textPanel.Controls.Add(this.textTextBox);
            this.textPanel.Controls.Add(this.label12);
            this.textPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textPanel.Location = new System.Drawing.Point(572, 0);
            this.textPanel.Name = "textPanel";
            this.textPanel.Size = new System.Drawing.Size(232, 45);
            this.textPanel.TabIndex = 6;
            // 
            // panel6
            // 
            this.panel6.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel6.Controls.Add(this.textbausteinLabel);
            this.panel6.Location = new System.Drawing.Point(31, 3);
            this.panel6.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(198, 15);
            this.panel6.TabIndex = 2;
            // 
            // textbausteinLabel
            // 
            this.textbausteinLabel.AutoSize = true;
            this.textbausteinLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textbausteinLabel.Dock = System.Windows.Forms.DockStyle.Right;
            this.textbausteinLabel.ForeColor = System.Drawing.Color.Red;
            this.textbausteinLabel.Location = new System.Drawing.Point(80, 0);
            this.textbausteinLabel.Name = "textbausteinLabel";
            this.textbausteinLabel.Size = new System.Drawing.Size(118, 15);
            this.textbausteinLabel.TabIndex = 0;
            this.textbausteinLabel.Text = "Textbaustein entfernen";
            this.textbausteinLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.textbausteinLabel.Visible = false;
            this.textbausteinLabel.Click += new System.EventHandler(this.textbausteinLabel_Click);
            // 
            // textTextBox
            // 
            this.textTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textTextBox.Location = new System.Drawing.Point(3, 19);
            this.textTextBox.Name = "textTextBox";
            this.textTextBox.Size = new System.Drawing.Size(226, 20);
            this.textTextBox.TabIndex = 1;
            this.textTextBox.Click += new System.EventHandler(this.Textbox_Enter);
            this.textTextBox.Enter += new System.EventHandler(this.Textbox_Enter);
            this.textTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // label12
            // 
            this.label12.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(0, 3);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(28, 13);
            this.label12.TabIndex = 0;
            this.label12.Text = "Text";
            // 
            // ktrPanel
            // 
            this.ktrPanel.Controls.Add(this.ktrTextBox);
            this.ktrPanel.Controls.Add(this.label25);
            this.ktrPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.ktrPanel.Location = new System.Drawing.Point(516, 0);
            this.ktrPanel.Name = "ktrPanel";
            this.ktrPanel.Size = new System.Drawing.Size(56, 45);
            this.ktrPanel.TabIndex = 5;
            // 
            // ktrTextBox
            // 
            this.ktrTextBox.Location = new System.Drawing.Point(3, 19);
            this.ktrTextBox.Name = "ktrTextBox";
            this.ktrTextBox.Size = new System.Drawing.Size(50, 20);
            this.ktrTextBox.TabIndex = 1;
            this.ktrTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.ktrTextBox.Click += new System.EventHandler(this.Textbox_Enter);
            this.ktrTextBox.Enter += new System.EventHandler(this.Textbox_Enter);
            this.ktrTextBox.MouseHover += new System.EventHandler(this.solmerexTextBox_MouseHover);
            this.ktrTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(0, 3);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(49, 13);
            this.label25.TabIndex = 0;
            this.label25.Text = "Kostentr.";
            this.toolTip1.SetToolTip(this.label25, "Kostenträger");
            // 
            // solmerexPanel
            // 
            this.solmerexPanel.Controls.Add(this.solmerexTextBox);
            this.solmerexPanel.Controls.Add(this.label16);
            this.solmerexPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.solmerexPanel.Location = new System.Drawing.Point(460, 0);
            this.solmerexPanel.Name = "solmerexPanel";
            this.solmerexPanel.Size = new System.Drawing.Size(56, 45);
            this.solmerexPanel.TabIndex = 4;
            // 
            // solmerexTextBox
            // 
            this.solmerexTextBox.Location = new System.Drawing.Point(3, 19);
            this.solmerexTextBox.Name = "solmerexTextBox";
            this.solmerexTextBox.Size = new System.Drawing.Size(50, 20);
            this.solmerexTextBox.TabIndex = 1;
            this.solmerexTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.solmerexTextBox.Click += new System.EventHandler(this.Textbox_Enter);
            this.solmerexTextBox.Enter += new System.EventHandler(this.Textbox_Enter);
            this.solmerexTextBox.MouseHover += new System.EventHandler(this.solmerexTextBox_MouseHover);
            this.solmerexTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(0, 3);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(51, 13);
            this.label16.TabIndex = 0;
            this.label16.Text = "Kostenst.";
            this.toolTip1.SetToolTip(this.label16, "Kostenstelle");
            // 
            // oposPanel
            // 
            this.oposPanel.Controls.Add(this.oposBelegTextBox);
            this.oposPanel.Controls.Add(this.label18);
            this.oposPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.oposPanel.Location = new System.Drawing.Point(394, 0);
            this.oposPanel.Name = "oposPanel";
            this.oposPanel.Size = new System.Drawing.Size(66, 45);
            this.oposPanel.TabIndex = 3;
            // 
            // oposBelegTextBox
            // 
            this.oposBelegTextBox.Location = new System.Drawing.Point(3, 19);
            this.oposBelegTextBox.Name = "oposBelegTextBox";
            this.oposBelegTextBox.Size = new System.Drawing.Size(60, 20);
            this.oposBelegTextBox.TabIndex = 1;
            this.oposBelegTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.oposBelegTextBox.Click += new System.EventHandler(this.Textbox_Enter);
            this.oposBelegTextBox.Enter += new System.EventHandler(this.Textbox_Enter);
            this.oposBelegTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(0, 3);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(62, 13);
            this.label18.TabIndex = 0;
            this.label18.Text = "Opos Beleg";
            // 
            // kontoPanel
            // 
            this.kontoPanel.Controls.Add(this.kontoTextBox);
            this.kontoPanel.Controls.Add(this.label11);
            this.kontoPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.kontoPanel.Location = new System.Drawing.Point(338, 0);
            this.kontoPanel.Name = "kontoPanel";
            this.kontoPanel.Size = new System.Drawing.Size(56, 45);
            this.kontoPanel.TabIndex = 2;
            // 
            // kontoTextBox
            // 
            this.kontoTextBox.Location = new System.Drawing.Point(3, 19);
            this.kontoTextBox.Name = "kontoTextBox";
            this.kontoTextBox.Size = new System.Drawing.Size(50, 20);
            this.kontoTextBox.TabIndex = 1;
            this.kontoTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.kontoTextBox.Click += new System.EventHandler(this.Textbox_Enter);
            this.kontoTextBox.Enter += new System.EventHandler(this.Textbox_Enter);
            this.kontoTextBox.MouseHover += new System.EventHandler(this.kontoTextBox_MouseHover);
            this.kontoTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(0, 3);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(35, 13);
            this.label11.TabIndex = 0;
            this.label11.Text = "Konto";
            // 
            // stschlPanel
            // 
            this.stschlPanel.Controls.Add(this.stschlTextBox);
            this.stschlPanel.Controls.Add(this.label10);
            this.stschlPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.stschlPanel.Location = new System.Drawing.Point(295, 0);
            this.stschlPanel.Name = "stschlPanel";
            this.stschlPanel.Size = new System.Drawing.Size(43, 45);
            this.stschlPanel.TabIndex = 1;
            // 
            // stschlTextBox
            // 
            this.stschlTextBox.Location = new System.Drawing.Point(3, 19);
            this.stschlTextBox.MaxLength = 2;
            this.stschlTextBox.Name = "stschlTextBox";
            this.stschlTextBox.Size = new System.Drawing.Size(37, 20);
            this.stschlTextBox.TabIndex = 1;
            this.stschlTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.stschlTextBox.Click += new System.EventHandler(this.Textbox_Enter);
            this.stschlTextBox.Enter += new System.EventHandler(this.Textbox_Enter);
            this.stschlTextBox.MouseHover += new System.EventHandler(this.stschlTextBox_MouseHover);
            this.stschlTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(0, 3);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(41, 13);
            this.label10.TabIndex = 0;
            this.label10.Text = "StSchl.";
            this.toolTip1.SetToolTip(this.label10, "Steuerschlüssel");
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.label6);
            this.panel5.Controls.Add(this.tagTextBox);
            this.panel5.Controls.Add(this.label7);
            this.panel5.Controls.Add(this.eaCheckBox);
            this.panel5.Controls.Add(this.belegTextBox);
            this.panel5.Controls.Add(this.label17);
            this.panel5.Controls.Add(this.label8);
            this.panel5.Controls.Add(this.splittCheckBox);
            this.panel5.Controls.Add(this.betragTextBox);
            this.panel5.Controls.Add(this.label9);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel5.Location = new System.Drawing.Point(0, 0);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(295, 45);
            this.panel5.TabIndex = 0;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(0, 3);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(26, 13);
            this.label6.TabIndex = 0;
            this.label6.Text = "Tag";
            // 
            // tagTextBox
            // 
            this.tagTextBox.Location = new System.Drawing.Point(3, 19);
            this.tagTextBox.MaxLength = 6;
            this.tagTextBox.Name = "tagTextBox";
            this.tagTextBox.Size = new System.Drawing.Size(37, 20);
            this.tagTextBox.TabIndex = 1;
            this.tagTextBox.Click += new System.EventHandler(this.Textbox_Enter);
            this.tagTextBox.Enter += new System.EventHandler(this.Textbox_Enter);
            this.tagTextBox.MouseHover += new System.EventHandler(this.tagTextBox_MouseHover);
            this.tagTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(43, 3);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(34, 13);
            this.label7.TabIndex = 2;
            this.label7.Text = "Beleg";
            // 
            // eaCheckBox
            // 
            this.eaCheckBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.eaCheckBox.AutoCheck = false;
            this.eaCheckBox.BackColor = System.Drawing.Color.LightGreen;
            this.eaCheckBox.Enabled = false;
            this.eaCheckBox.Location = new System.Drawing.Point(222, 18);
            this.eaCheckBox.Name = "eaCheckBox";
            this.eaCheckBox.Size = new System.Drawing.Size(70, 21);
            this.eaCheckBox.TabIndex = 9;
            this.eaCheckBox.TabStop = false;
            this.eaCheckBox.Text = "Einnahme";
            this.eaCheckBox.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.eaCheckBox.UseVisualStyleBackColor = false;
            this.eaCheckBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.CheckBox_MouseClick);
            // 
            // belegTextBox
            // 
            this.belegTextBox.Location = new System.Drawing.Point(46, 19);
            this.belegTextBox.Name = "belegTextBox";
            this.belegTextBox.ReadOnly = true;
            this.belegTextBox.Size = new System.Drawing.Size(50, 20);
            this.belegTextBox.TabIndex = 3;
            this.belegTextBox.TabStop = false;
            this.belegTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(99, 3);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(38, 13);
            this.label17.TabIndex = 4;
            this.label17.Text = "SplBu.";
            this.toolTip1.SetToolTip(this.label17, "Splittbuchung");
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(137, 3);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(38, 13);
            this.label8.TabIndex = 6;
            this.label8.Text = "Betrag";
            // 
            // splittCheckBox
            // 
            this.splittCheckBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.splittCheckBox.AutoCheck = false;
            this.splittCheckBox.Location = new System.Drawing.Point(102, 18);
            this.splittCheckBox.Name = "splittCheckBox";
            this.splittCheckBox.Size = new System.Drawing.Size(32, 21);
            this.splittCheckBox.TabIndex = 5;
            this.splittCheckBox.Text = "S";
            this.splittCheckBox.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.splittCheckBox.UseVisualStyleBackColor = true;
            this.splittCheckBox.MouseClick += new System.Windows.Forms.MouseEventHandler(this.CheckBox_MouseClick);
            // 
            // betragTextBox
            // 
            this.betragTextBox.Location = new System.Drawing.Point(140, 19);
            this.betragTextBox.Name = "betragTextBox";
            this.betragTextBox.Size = new System.Drawing.Size(76, 20);
            this.betragTextBox.TabIndex = 7;
            this.betragTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.betragTextBox.Click += new System.EventHandler(this.Textbox_Enter);
            this.betragTextBox.Enter += new System.EventHandler(this.Textbox_Enter);
            this.betragTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(219, 3);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(63, 13);
            this.label9.TabIndex = 8;
            this.label9.Text = "Einn./Ausg.";
            this.toolTip1.SetToolTip(this.label9, "Einnahme/Ausgabe");
            // 
            // divider1
            // 
            this.divider1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.divider1.Location = new System.Drawing.Point(9, 3);
            this.divider1.Name = "divider1";
            this.divider1.Size = new System.Drawing.Size(805, 1);
            this.divider1.TabIndex = 0;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.grid);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(0, 139);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(804, 120);
            this.panel3.TabIndex = 4;
            // 
            // grid
            // 
            this.grid.AllowEditing = false;
            this.grid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grid.AutoGenerateColumns = false;
            this.grid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromTop;
            this.grid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Fixed3D;
            this.grid.ColumnInfo = resources.GetString("grid.ColumnInfo");
            this.grid.ContextMenuStrip = this.contextMenuStrip;
            this.grid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.grid.DropMode = C1.Win.C1FlexGrid.DropModeEnum.Manual;
            this.grid.ExtendLastCol = true;
            this.grid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
            this.grid.Location = new System.Drawing.Point(3, 3);
            this.grid.Name = "grid";
            this.grid.ReselectWithRightMouse = true;
            this.grid.Rows.Count = 1;
            this.grid.Rows.DefaultSize = 17;
            this.grid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.grid.ShowSort = false;
            this.grid.Size = new System.Drawing.Size(798, 114);
            this.grid.StyleInfo = resources.GetString("grid.StyleInfo");
            this.grid.TabIndex = 0;
            this.grid.Tree.Column = 0;
            this.grid.Tree.LineStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.grid.Tree.Style = ((C1.Win.C1FlexGrid.TreeStyleFlags)((C1.Win.C1FlexGrid.TreeStyleFlags.Complete | C1.Win.C1FlexGrid.TreeStyleFlags.Leaf)));
            this.grid.MouseHoverCell += new System.EventHandler(this.grid_MouseHoverCell);
            this.grid.RowColChange += new System.EventHandler(this.grid_RowColChange);
            this.grid.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.grid_OwnerDrawCell);
            this.grid.DragDrop += new System.Windows.Forms.DragEventHandler(this.grid_DragDrop);
            this.grid.DragOver += new System.Windows.Forms.DragEventHandler(this.grid_DragOver);
            this.grid.DoubleClick += new System.EventHandler(this.grid_DoubleClick);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.korrigierenMenuItem,
            this.korrekturverlaufMenuItem,
            this.dokumenteMenuItem,
            this.toolStripSeparator3,
            this.docOpenMenuItem,
            this.docScanMenuItem,
            this.toolStripSeparator2,
            this.loeschenMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(203, 148);
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // korrigierenMenuItem
            // 
            this.korrigierenMenuItem.Image = global::Vallalia.Rechnungswesen.Images.stift;
            this.korrigierenMenuItem.Name = "korrigierenMenuItem";
            this.korrigierenMenuItem.Size = new System.Drawing.Size(202, 22);
            this.korrigierenMenuItem.Text = "Erfassung korrigieren";
            this.korrigierenMenuItem.Click += new System.EventHandler(this.korrigierenToolStripMenuItem_Click);
            // 
            // korrekturverlaufMenuItem
            // 
            this.korrekturverlaufMenuItem.Image = global::Vallalia.Rechnungswesen.Images.mahnbriefEdit;
            this.korrekturverlaufMenuItem.Name = "korrekturverlaufMenuItem";
            this.korrekturverlaufMenuItem.Size = new System.Drawing.Size(202, 22);
            this.korrekturverlaufMenuItem.Text = "Korrekturverlauf...";
            this.korrekturverlaufMenuItem.Click += new System.EventHandler(this.korrekturverlaufToolStripMenuItem_Click);
            // 
            // dokumenteMenuItem
            // 
            this.dokumenteMenuItem.Image = global::Vallalia.Rechnungswesen.Images.AttachmentHS;
            this.dokumenteMenuItem.Name = "dokumenteMenuItem";
            this.dokumenteMenuItem.Size = new System.Drawing.Size(202, 22);
            this.dokumenteMenuItem.Text = "Dokumente anzeigen...";
            this.dokumenteMenuItem.Click += new System.EventHandler(this.dokumenteMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(199, 6);
            // 
            // docOpenMenuItem
            // 
            this.docOpenMenuItem.Image = global::Vallalia.Rechnungswesen.Images.openfolderHS;
            this.docOpenMenuItem.Name = "docOpenMenuItem";
            this.docOpenMenuItem.Size = new System.Drawing.Size(202, 22);
            this.docOpenMenuItem.Text = "Dokument hinzufügen...";
            this.docOpenMenuItem.Click += new System.EventHandler(this.docOpenMenuItem_Click);
            // 
            // docScanMenuItem
            // 
            this.docScanMenuItem.Image = global::Vallalia.Rechnungswesen.Images.Scanner;
            this.docScanMenuItem.Name = "docScanMenuItem";
            this.docScanMenuItem.Size = new System.Drawing.Size(202, 22);
            this.docScanMenuItem.Text = "Dokument scannen...";
            this.docScanMenuItem.Click += new System.EventHandler(this.docScanMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(199, 6);
            // 
            // loeschenMenuItem
            // 
            this.loeschenMenuItem.Image = global::Vallalia.Rechnungswesen.Images.doc_delete;
            this.loeschenMenuItem.Name = "loeschenMenuItem";
            this.loeschenMenuItem.Size = new System.Drawing.Size(202, 22);
            this.loeschenMenuItem.Text = "Erfassung löschen";
            this.loeschenMenuItem.Click += new System.EventHandler(this.loeschenToolStripMenuItem_Click);
            // 
            // errorProvider1
            // 
            this.errorProvider1.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider1.ContainerControl = this;
            // 
            // prevMonthButton
            // 
            this.prevMonthButton.FlatAppearance.BorderSize = 0;
            this.prevMonthButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.errorProvider1.SetIconAlignment(this.prevMonthButton, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.prevMonthButton.Image = global::Vallalia.Rechnungswesen.Images.DataContainer_MovePreviousHS2;
            this.prevMonthButton.Location = new System.Drawing.Point(59, 3);
            this.prevMonthButton.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.prevMonthButton.Name = "prevMonthButton";
            this.prevMonthButton.Size = new System.Drawing.Size(16, 23);
            this.prevMonthButton.TabIndex = 1;
            this.toolTip1.SetToolTip(this.prevMonthButton, "Vorheriger Monat");
            this.prevMonthButton.UseVisualStyleBackColor = true;
            this.prevMonthButton.Click += new System.EventHandler(this.dateButton_Click);
            // 
            // nextMonthButton
            // 
            this.nextMonthButton.FlatAppearance.BorderSize = 0;
            this.nextMonthButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.nextMonthButton.Image = global::Vallalia.Rechnungswesen.Images.DataContainer_MoveNextHS2;
            this.nextMonthButton.Location = new System.Drawing.Point(423, 3);
            this.nextMonthButton.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.nextMonthButton.Name = "nextMonthButton";
            this.nextMonthButton.Size = new System.Drawing.Size(16, 23);
            this.nextMonthButton.TabIndex = 6;
            this.toolTip1.SetToolTip(this.nextMonthButton, "Nächster Monat");
            this.nextMonthButton.UseVisualStyleBackColor = true;
            this.nextMonthButton.Click += new System.EventHandler(this.dateButton_Click);
            // 
            // navExportPicture
            // 
            this.navExportPicture.Dock = System.Windows.Forms.DockStyle.Fill;
            this.navExportPicture.Image = global::Vallalia.Rechnungswesen.Images.export;
            this.navExportPicture.Location = new System.Drawing.Point(0, 0);
            this.navExportPicture.Name = "navExportPicture";
            this.navExportPicture.Size = new System.Drawing.Size(29, 28);
            this.navExportPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.navExportPicture.TabIndex = 8;
            this.navExportPicture.TabStop = false;
            this.toolTip1.SetToolTip(this.navExportPicture, "Export Finanzbuchhaltung");
            this.navExportPicture.MouseClick += new System.Windows.Forms.MouseEventHandler(this.nav_MouseClick);
            this.navExportPicture.MouseEnter += new System.EventHandler(this.nav_MouseEnter);
            this.navExportPicture.MouseLeave += new System.EventHandler(this.nav_MouseLeave);
            // 
            // navUebernahmePicture
            // 
            this.navUebernahmePicture.Dock = System.Windows.Forms.DockStyle.Fill;
            this.navUebernahmePicture.Image = global::Vallalia.Rechnungswesen.Images.PrintHS;
            this.navUebernahmePicture.Location = new System.Drawing.Point(0, 0);
            this.navUebernahmePicture.Name = "navUebernahmePicture";
            this.navUebernahmePicture.Size = new System.Drawing.Size(29, 28);
            this.navUebernahmePicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.navUebernahmePicture.TabIndex = 7;
            this.navUebernahmePicture.TabStop = false;
            this.toolTip1.SetToolTip(this.navUebernahmePicture, "Kassenbuch festschreiben und drucken");
            this.navUebernahmePicture.MouseClick += new System.Windows.Forms.MouseEventHandler(this.nav_MouseClick);
            this.navUebernahmePicture.MouseEnter += new System.EventHandler(this.nav_MouseEnter);
            this.navUebernahmePicture.MouseLeave += new System.EventHandler(this.nav_MouseLeave);
            // 
            // navZaehlprotokollPicture
            // 
            this.navZaehlprotokollPicture.Dock = System.Windows.Forms.DockStyle.Fill;
            this.navZaehlprotokollPicture.Image = global::Vallalia.Rechnungswesen.Images.CalculatorHS;
            this.navZaehlprotokollPicture.Location = new System.Drawing.Point(0, 0);
            this.navZaehlprotokollPicture.Name = "navZaehlprotokollPicture";
            this.navZaehlprotokollPicture.Size = new System.Drawing.Size(29, 28);
            this.navZaehlprotokollPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.navZaehlprotokollPicture.TabIndex = 6;
            this.navZaehlprotokollPicture.TabStop = false;
            this.toolTip1.SetToolTip(this.navZaehlprotokollPicture, "Zählprotokoll erfassen");
            this.navZaehlprotokollPicture.MouseClick += new System.Windows.Forms.MouseEventHandler(this.nav_MouseClick);
            this.navZaehlprotokollPicture.MouseEnter += new System.EventHandler(this.nav_MouseEnter);
            this.navZaehlprotokollPicture.MouseLeave += new System.EventHandler(this.nav_MouseLeave);
            // 
            // navKassenbuchPicture
            // 
            this.navKassenbuchPicture.Dock = System.Windows.Forms.DockStyle.Fill;
            this.navKassenbuchPicture.Image = global::Vallalia.Rechnungswesen.Images.NewDocumentHS;
            this.navKassenbuchPicture.Location = new System.Drawing.Point(0, 0);
            this.navKassenbuchPicture.Name = "navKassenbuchPicture";
            this.navKassenbuchPicture.Size = new System.Drawing.Size(29, 28);
            this.navKassenbuchPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.navKassenbuchPicture.TabIndex = 5;
            this.navKassenbuchPicture.TabStop = false;
            this.toolTip1.SetToolTip(this.navKassenbuchPicture, "Kassenbuch erfassen");
            this.navKassenbuchPicture.MouseClick += new System.Windows.Forms.MouseEventHandler(this.nav_MouseClick);
            this.navKassenbuchPicture.MouseEnter += new System.EventHandler(this.nav_MouseEnter);
            this.navKassenbuchPicture.MouseLeave += new System.EventHandler(this.nav_MouseLeave);
            // 
            // navCollapsedButton
            // 
            this.navCollapsedButton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.navCollapsedButton.FlatAppearance.BorderSize = 0;
            this.navCollapsedButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.navCollapsedButton.Image = global::Vallalia.Rechnungswesen.Images.DataContainer_MovePreviousHS;
            this.navCollapsedButton.Location = new System.Drawing.Point(0, 334);
            this.navCollapsedButton.Name = "navCollapsedButton";
            this.navCollapsedButton.Size = new System.Drawing.Size(29, 28);
            this.navCollapsedButton.TabIndex = 4;
            this.toolTip1.SetToolTip(this.navCollapsedButton, "Navigationsleiste auf- und zuklappen");
            this.navCollapsedButton.UseVisualStyleBackColor = true;
            this.navCollapsedButton.Click += new System.EventHandler(this.navCollapsedButton_Click);
            // 
            // zaehlprotokollCancelButton
            // 
            this.zaehlprotokollCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.zaehlprotokollCancelButton.AutoSize = true;
            this.zaehlprotokollCancelButton.Image = global::Vallalia.Rechnungswesen.Images.Edit_UndoHS;
            this.zaehlprotokollCancelButton.Location = new System.Drawing.Point(619, 3);
            this.zaehlprotokollCancelButton.Name = "zaehlprotokollCancelButton";
            this.zaehlprotokollCancelButton.Size = new System.Drawing.Size(98, 23);
            this.zaehlprotokollCancelButton.TabIndex = 1;
            this.zaehlprotokollCancelButton.Text = "Zurü&cksetzen";
            this.zaehlprotokollCancelButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.zaehlprotokollCancelButton, "Änderungen zurücksetzen");
            this.zaehlprotokollCancelButton.UseVisualStyleBackColor = true;
            this.zaehlprotokollCancelButton.Click += new System.EventHandler(this.zaehlprotokollCancelButton_Click);
            // 
            // zaehlprotokollVortagButton
            // 
            this.zaehlprotokollVortagButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.zaehlprotokollVortagButton.AutoSize = true;
            this.zaehlprotokollVortagButton.Image = global::Vallalia.Rechnungswesen.Images.ArrowCurve_Blue;
            this.zaehlprotokollVortagButton.Location = new System.Drawing.Point(420, 3);
            this.zaehlprotokollVortagButton.Name = "zaehlprotokollVortagButton";
            this.zaehlprotokollVortagButton.Size = new System.Drawing.Size(193, 23);
            this.zaehlprotokollVortagButton.TabIndex = 3;
            this.zaehlprotokollVortagButton.Text = "&Letztes Zählprotokoll übernehmen";
            this.zaehlprotokollVortagButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.zaehlprotokollVortagButton, "Werte aus letztem Zählprotokoll übernehmen");
            this.zaehlprotokollVortagButton.UseVisualStyleBackColor = true;
            this.zaehlprotokollVortagButton.Click += new System.EventHandler(this.zaehlprotokollVortagButton_Click);
            // 
            // korrekturPanel
            // 
            this.korrekturPanel.Controls.Add(this.korrekturLabel);
            this.korrekturPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.korrekturPanel.Location = new System.Drawing.Point(0, 0);
            this.korrekturPanel.Name = "korrekturPanel";
            this.korrekturPanel.Size = new System.Drawing.Size(804, 16);
            this.korrekturPanel.TabIndex = 0;
            this.korrekturPanel.Visible = false;
            // 
            // navPanel
            // 
            this.navPanel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.navPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.navPanel.Controls.Add(this.divider6);
            this.navPanel.Controls.Add(this.navExportLabel);
            this.navPanel.Controls.Add(this.divider5);
            this.navPanel.Controls.Add(this.navUebernahmeLabel);
            this.navPanel.Controls.Add(this.divider4);
            this.navPanel.Controls.Add(this.navZaehlprotokollLabel);
            this.navPanel.Controls.Add(this.divider3);
            this.navPanel.Controls.Add(this.navKassenbuchLabel);
            this.navPanel.Controls.Add(this.infoKasseLabel);
            this.navPanel.Controls.Add(this.divider2);
            this.navPanel.Controls.Add(this.infoPanel);
            this.navPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.navPanel.Location = new System.Drawing.Point(30, 0);
            this.navPanel.Name = "navPanel";
            this.navPanel.Size = new System.Drawing.Size(230, 362);
            this.navPanel.TabIndex = 1;
            // 
            // divider6
            // 
            this.divider6.Dock = System.Windows.Forms.DockStyle.Top;
            this.divider6.Location = new System.Drawing.Point(0, 115);
            this.divider6.Name = "divider6";
            this.divider6.Size = new System.Drawing.Size(229, 1);
            this.divider6.TabIndex = 0;
            // 
            // navExportLabel
            // 
            this.navExportLabel.AutoEllipsis = true;
            this.navExportLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.navExportLabel.Location = new System.Drawing.Point(0, 87);
            this.navExportLabel.Name = "navExportLabel";
            this.navExportLabel.Size = new System.Drawing.Size(229, 28);
            this.navExportLabel.TabIndex = 3;
            this.navExportLabel.Text = "Export Torderel";
            this.navExportLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.navExportLabel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.nav_MouseClick);
            this.navExportLabel.MouseEnter += new System.EventHandler(this.nav_MouseEnter);
            this.navExportLabel.MouseLeave += new System.EventHandler(this.nav_MouseLeave);
            // 
            // divider5
            // 
            this.divider5.Dock = System.Windows.Forms.DockStyle.Top;
            this.divider5.Location = new System.Drawing.Point(0, 86);
            this.divider5.Name = "divider5";
            this.divider5.Size = new System.Drawing.Size(229, 1);
            this.divider5.TabIndex = 0;
            // 
            // navUebernahmeLabel
            // 
            this.navUebernahmeLabel.AutoEllipsis = true;
            this.navUebernahmeLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.navUebernahmeLabel.Location = new System.Drawing.Point(0, 58);
            this.navUebernahmeLabel.Name = "navUebernahmeLabel";
            this.navUebernahmeLabel.Size = new System.Drawing.Size(229, 28);
            this.navUebernahmeLabel.TabIndex = 2;
            this.navUebernahmeLabel.Text = "Kassenbuch festschreiben und drucken";
            this.navUebernahmeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.navUebernahmeLabel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.nav_MouseClick);
            this.navUebernahmeLabel.MouseEnter += new System.EventHandler(this.nav_MouseEnter);
            this.navUebernahmeLabel.MouseLeave += new System.EventHandler(this.nav_MouseLeave);
            // 
            // divider4
            // 
            this.divider4.Dock = System.Windows.Forms.DockStyle.Top;
            this.divider4.Location = new System.Drawing.Point(0, 57);
            this.divider4.Name = "divider4";
            this.divider4.Size = new System.Drawing.Size(229, 1);
            this.divider4.TabIndex = 0;
            // 
            // navZaehlprotokollLabel
            // 
            this.navZaehlprotokollLabel.AutoEllipsis = true;
            this.navZaehlprotokollLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.navZaehlprotokollLabel.Location = new System.Drawing.Point(0, 29);
            this.navZaehlprotokollLabel.Name = "navZaehlprotokollLabel";
            this.navZaehlprotokollLabel.Size = new System.Drawing.Size(229, 28);
            this.navZaehlprotokollLabel.TabIndex = 1;
            this.navZaehlprotokollLabel.Text = "Zählprotokoll erfassen";
            this.navZaehlprotokollLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.navZaehlprotokollLabel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.nav_MouseClick);
            this.navZaehlprotokollLabel.MouseEnter += new System.EventHandler(this.nav_MouseEnter);
            this.navZaehlprotokollLabel.MouseLeave += new System.EventHandler(this.nav_MouseLeave);
            // 
            // divider3
            // 
            this.divider3.Dock = System.Windows.Forms.DockStyle.Top;
            this.divider3.Location = new System.Drawing.Point(0, 28);
            this.divider3.Name = "divider3";
            this.divider3.Size = new System.Drawing.Size(229, 1);
            this.divider3.TabIndex = 0;
            // 
            // navKassenbuchLabel
            // 
            this.navKassenbuchLabel.AutoEllipsis = true;
            this.navKassenbuchLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.navKassenbuchLabel.Location = new System.Drawing.Point(0, 0);
            this.navKassenbuchLabel.Name = "navKassenbuchLabel";
            this.navKassenbuchLabel.Size = new System.Drawing.Size(229, 28);
            this.navKassenbuchLabel.TabIndex = 0;
            this.navKassenbuchLabel.Text = "Kassenbuch erfassen";
            this.navKassenbuchLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.navKassenbuchLabel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.nav_MouseClick);
            this.navKassenbuchLabel.MouseEnter += new System.EventHandler(this.nav_MouseEnter);
            this.navKassenbuchLabel.MouseLeave += new System.EventHandler(this.nav_MouseLeave);
            // 
            // infoKasseLabel
            // 
            this.infoKasseLabel.AutoEllipsis = true;
            this.infoKasseLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.infoKasseLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.infoKasseLabel.Location = new System.Drawing.Point(0, 249);
            this.infoKasseLabel.Name = "infoKasseLabel";
            this.infoKasseLabel.Padding = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.infoKasseLabel.Size = new System.Drawing.Size(229, 30);
            this.infoKasseLabel.TabIndex = 4;
            this.infoKasseLabel.Text = "Info...";
            // 
            // divider2
            // 
            this.divider2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.divider2.Location = new System.Drawing.Point(0, 279);
            this.divider2.Name = "divider2";
            this.divider2.Size = new System.Drawing.Size(229, 1);
            this.divider2.TabIndex = 0;
            // 
            // infoPanel
            // 
            this.infoPanel.Controls.Add(this.infoBuchungEndLabel);
            this.infoPanel.Controls.Add(this.infoZaehllabel);
            this.infoPanel.Controls.Add(this.infoBuchungBisLabel);
            this.infoPanel.Controls.Add(this.infoBuchungUeberLabel);
            this.infoPanel.Controls.Add(this.label22);
            this.infoPanel.Controls.Add(this.label21);
            this.infoPanel.Controls.Add(this.label20);
            this.infoPanel.Controls.Add(this.label19);
            this.infoPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.infoPanel.Location = new System.Drawing.Point(0, 280);
            this.infoPanel.Name = "infoPanel";
            this.infoPanel.Size = new System.Drawing.Size(229, 82);
            this.infoPanel.TabIndex = 5;
            //
            // infoBuchungEndLabel
            // 
            this.infoBuchungEndLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.infoBuchungEndLabel.Location = new System.Drawing.Point(168, 44);
            this.infoBuchungEndLabel.Margin = new System.Windows.Forms.Padding(3);
            this.infoBuchungEndLabel.Name = "infoBuchungEndLabel";
            this.infoBuchungEndLabel.Size = new System.Drawing.Size(58, 13);
            this.infoBuchungEndLabel.TabIndex = 5;
            this.infoBuchungEndLabel.Text = "...";
            this.infoBuchungEndLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // infoZaehllabel
            // 
            this.infoZaehllabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.infoZaehllabel.Location = new System.Drawing.Point(168, 25);
            this.infoZaehllabel.Margin = new System.Windows.Forms.Padding(3);
            this.infoZaehllabel.Name = "infoZaehllabel";
            this.infoZaehllabel.Size = new System.Drawing.Size(58, 13);
            this.infoZaehllabel.TabIndex = 3;
            this.infoZaehllabel.Text = "...";
            this.infoZaehllabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // infoBuchungBisLabel
            // 
            this.infoBuchungBisLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.infoBuchungBisLabel.Location = new System.Drawing.Point(168, 6);
            this.infoBuchungBisLabel.Margin = new System.Windows.Forms.Padding(3);
            this.infoBuchungBisLabel.Name = "infoBuchungBisLabel";
            this.infoBuchungBisLabel.Size = new System.Drawing.Size(58, 13);
            this.infoBuchungBisLabel.TabIndex = 1;
            this.infoBuchungBisLabel.Text = "...";
            this.infoBuchungBisLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // infoBuchungUeberLabel
            // 
            this.infoBuchungUeberLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.infoBuchungUeberLabel.Location = new System.Drawing.Point(168, 63);
            this.infoBuchungUeberLabel.Margin = new System.Windows.Forms.Padding(3);
            this.infoBuchungUeberLabel.Name = "infoBuchungUeberLabel";
            this.infoBuchungUeberLabel.Size = new System.Drawing.Size(58, 13);
            this.infoBuchungUeberLabel.TabIndex = 7;
            this.infoBuchungUeberLabel.Text = "...";
            this.infoBuchungUeberLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(3, 25);
            this.label22.Margin = new System.Windows.Forms.Padding(3);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(87, 13);
            this.label22.TabIndex = 2;
            this.label22.Text = "Zählprotokoll bis:";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(3, 63);
            this.label21.Margin = new System.Windows.Forms.Padding(3);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(145, 13);
            this.label21.TabIndex = 6;
            this.label21.Text = "Buchungen übernommen bis:";
            //
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(3, 44);
            this.label20.Margin = new System.Windows.Forms.Padding(3);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(159, 13);
            this.label20.TabIndex = 4;
            this.label20.Text = "Buchungen festgeschrieben bis:";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(3, 6);
            this.label19.Margin = new System.Windows.Forms.Padding(3);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(115, 13);
            this.label19.TabIndex = 0;
            this.label19.Text = "Buchungen erfasst bis:";
            // 
            // mainTabControlPanel
            // 
            this.mainTabControlPanel.Controls.Add(this.divider1);
            this.mainTabControlPanel.Controls.Add(this.mainTabControl);
            this.mainTabControlPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainTabControlPanel.Location = new System.Drawing.Point(260, 61);
            this.mainTabControlPanel.Name = "mainTabControlPanel";
            this.mainTabControlPanel.Padding = new System.Windows.Forms.Padding(3);
            this.mainTabControlPanel.Size = new System.Drawing.Size(824, 301);
            this.mainTabControlPanel.TabIndex = 3;
            // 
            // mainTabControl
            // 
            this.mainTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mainTabControl.Controls.Add(this.kassenbuchTabPage);
            this.mainTabControl.Controls.Add(this.zaehlprotokollTabPage);
            this.mainTabControl.Controls.Add(this.uebernahmeTabPage);
            this.mainTabControl.Controls.Add(this.exportTabPage);
            this.mainTabControl.Controls.Add(this.druckTabPage);
            this.mainTabControl.Location = new System.Drawing.Point(6, 10);
            this.mainTabControl.Name = "mainTabControl";
            this.mainTabControl.SelectedIndex = 0;
            this.mainTabControl.Size = new System.Drawing.Size(812, 285);
            this.mainTabControl.TabIndex = 0;
            // 
            // kassenbuchTabPage
            // 
            this.kassenbuchTabPage.BackColor = System.Drawing.SystemColors.Control;
            this.kassenbuchTabPage.Controls.Add(this.panel3);
            this.kassenbuchTabPage.Controls.Add(this.currentKtrPanel);
            this.kassenbuchTabPage.Controls.Add(this.currentSolmerexPanel);
            this.kassenbuchTabPage.Controls.Add(this.currentKontoPanel);
            this.kassenbuchTabPage.Controls.Add(this.panel2);
            this.kassenbuchTabPage.Controls.Add(this.korrekturPanel);
            this.kassenbuchTabPage.Location = new System.Drawing.Point(4, 22);
            this.kassenbuchTabPage.Name = "kassenbuchTabPage";
            this.kassenbuchTabPage.Size = new System.Drawing.Size(804, 259);
            this.kassenbuchTabPage.TabIndex = 0;
            this.kassenbuchTabPage.Text = "[Kassenbuch]";
            // 
            // currentKtrPanel
            // 
            this.currentKtrPanel.Controls.Add(this.label26);
            this.currentKtrPanel.Controls.Add(this.currentKtrBezTextBox);
            this.currentKtrPanel.Controls.Add(this.currentKtrNrTextBox);
            this.currentKtrPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.currentKtrPanel.Location = new System.Drawing.Point(0, 113);
            this.currentKtrPanel.Name = "currentKtrPanel";
            this.currentKtrPanel.Size = new System.Drawing.Size(804, 26);
            this.currentKtrPanel.TabIndex = 3;
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(0, 6);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(70, 13);
            this.label26.TabIndex = 0;
            this.label26.Text = "Kostenträger:";
            // 
            // currentKtrBezTextBox
            // 
            this.currentKtrBezTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.currentKtrBezTextBox.Location = new System.Drawing.Point(129, 3);
            this.currentKtrBezTextBox.Name = "currentKtrBezTextBox";
            this.currentKtrBezTextBox.ReadOnly = true;
            this.currentKtrBezTextBox.Size = new System.Drawing.Size(672, 20);
            this.currentKtrBezTextBox.TabIndex = 2;
            // 
            // currentKtrNrTextBox
            // 
            this.currentKtrNrTextBox.Location = new System.Drawing.Point(73, 3);
            this.currentKtrNrTextBox.Name = "currentKtrNrTextBox";
            this.currentKtrNrTextBox.ReadOnly = true;
            this.currentKtrNrTextBox.Size = new System.Drawing.Size(50, 20);
            this.currentKtrNrTextBox.TabIndex = 1;
            this.currentKtrNrTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // currentSolmerexPanel
            // 
            this.currentSolmerexPanel.Controls.Add(this.label24);
            this.currentSolmerexPanel.Controls.Add(this.currentSolmerexBezTextBox);
            this.currentSolmerexPanel.Controls.Add(this.currentSolmerexNrTextBox);
            this.currentSolmerexPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.currentSolmerexPanel.Location = new System.Drawing.Point(0, 87);
            this.currentSolmerexPanel.Name = "currentSolmerexPanel";
            this.currentSolmerexPanel.Size = new System.Drawing.Size(804, 26);
            this.currentSolmerexPanel.TabIndex = 2;
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(0, 6);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(67, 13);
            this.label24.TabIndex = 0;
            this.label24.Text = "Kostenstelle:";
            // 
            // currentSolmerexBezTextBox
            // 
            this.currentSolmerexBezTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.currentSolmerexBezTextBox.Location = new System.Drawing.Point(129, 3);
            this.currentSolmerexBezTextBox.Name = "currentSolmerexBezTextBox";
            this.currentSolmerexBezTextBox.ReadOnly = true;
            this.currentSolmerexBezTextBox.Size = new System.Drawing.Size(672, 20);
            this.currentSolmerexBezTextBox.TabIndex = 2;
            // 
            // currentSolmerexNrTextBox
            // 
            this.currentSolmerexNrTextBox.Location = new System.Drawing.Point(73, 3);
            this.currentSolmerexNrTextBox.Name = "currentSolmerexNrTextBox";
            this.currentSolmerexNrTextBox.ReadOnly = true;
            this.currentSolmerexNrTextBox.Size = new System.Drawing.Size(50, 20);
            this.currentSolmerexNrTextBox.TabIndex = 1;
            this.currentSolmerexNrTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // currentKontoPanel
            // 
            this.currentKontoPanel.Controls.Add(this.label23);
            this.currentKontoPanel.Controls.Add(this.currentKontoBezTextBox);
            this.currentKontoPanel.Controls.Add(this.currentKontoNrTextBox);
            this.currentKontoPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.currentKontoPanel.Location = new System.Drawing.Point(0, 61);
            this.currentKontoPanel.Name = "currentKontoPanel";
            this.currentKontoPanel.Size = new System.Drawing.Size(804, 26);
            this.currentKontoPanel.TabIndex = 1;
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(0, 6);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(38, 13);
            this.label23.TabIndex = 0;
            this.label23.Text = "Konto:";
            // 
            // currentKontoBezTextBox
            // 
            this.currentKontoBezTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.currentKontoBezTextBox.Location = new System.Drawing.Point(129, 3);
            this.currentKontoBezTextBox.Name = "currentKontoBezTextBox";
            this.currentKontoBezTextBox.ReadOnly = true;
            this.currentKontoBezTextBox.Size = new System.Drawing.Size(672, 20);
            this.currentKontoBezTextBox.TabIndex = 2;
            // 
            // currentKontoNrTextBox
            // 
            this.currentKontoNrTextBox.Location = new System.Drawing.Point(73, 3);
            this.currentKontoNrTextBox.Name = "currentKontoNrTextBox";
            this.currentKontoNrTextBox.ReadOnly = true;
            this.currentKontoNrTextBox.Size = new System.Drawing.Size(50, 20);
            this.currentKontoNrTextBox.TabIndex = 1;
            this.currentKontoNrTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // zaehlprotokollTabPage
            // 
            this.zaehlprotokollTabPage.BackColor = System.Drawing.SystemColors.Control;
            this.zaehlprotokollTabPage.Controls.Add(this.zaehlprotokollUserControl);
            this.zaehlprotokollTabPage.Controls.Add(this.panel4);
            this.zaehlprotokollTabPage.Controls.Add(this.zaehlprotokollSavePanel);
            this.zaehlprotokollTabPage.Location = new System.Drawing.Point(4, 22);
            this.zaehlprotokollTabPage.Name = "zaehlprotokollTabPage";
            this.zaehlprotokollTabPage.Size = new System.Drawing.Size(804, 259);
            this.zaehlprotokollTabPage.TabIndex = 1;
            this.zaehlprotokollTabPage.Text = "[Zählprotokoll]";
            // 
            // zaehlprotokollUserControl
            // 
            this.zaehlprotokollUserControl.AutoScroll = true;
            this.zaehlprotokollUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.zaehlprotokollUserControl.Location = new System.Drawing.Point(0, 23);
            this.zaehlprotokollUserControl.Name = "zaehlprotokollUserControl";
            this.zaehlprotokollUserControl.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.zaehlprotokollUserControl.Size = new System.Drawing.Size(804, 210);
            this.zaehlprotokollUserControl.TabIndex = 1;
            this.zaehlprotokollUserControl.SummeChanged += new System.Action<decimal>(this.zaehlprotokollUserControl_SummeChanged);
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.zaehlprotokollDatumLabel);
            this.panel4.Controls.Add(this.zaehlprotokollDatumInfoLabel);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel4.Location = new System.Drawing.Point(0, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(804, 23);
            this.panel4.TabIndex = 3;
            // 
            // zaehlprotokollDatumLabel
            // 
            this.zaehlprotokollDatumLabel.AutoSize = true;
            this.zaehlprotokollDatumLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.zaehlprotokollDatumLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.zaehlprotokollDatumLabel.Location = new System.Drawing.Point(107, 0);
            this.zaehlprotokollDatumLabel.Name = "zaehlprotokollDatumLabel";
            this.zaehlprotokollDatumLabel.Padding = new System.Windows.Forms.Padding(0, 0, 0, 9);
            this.zaehlprotokollDatumLabel.Size = new System.Drawing.Size(71, 22);
            this.zaehlprotokollDatumLabel.TabIndex = 1;
            this.zaehlprotokollDatumLabel.Text = "01.01.2018";
            // 
            // zaehlprotokollDatumInfoLabel
            // 
            this.zaehlprotokollDatumInfoLabel.AutoSize = true;
            this.zaehlprotokollDatumInfoLabel.Dock = System.Windows.Forms.DockStyle.Left;
            this.zaehlprotokollDatumInfoLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.zaehlprotokollDatumInfoLabel.Location = new System.Drawing.Point(0, 0);
            this.zaehlprotokollDatumInfoLabel.Name = "zaehlprotokollDatumInfoLabel";
            this.zaehlprotokollDatumInfoLabel.Padding = new System.Windows.Forms.Padding(0, 0, 0, 9);
            this.zaehlprotokollDatumInfoLabel.Size = new System.Drawing.Size(107, 22);
            this.zaehlprotokollDatumInfoLabel.TabIndex = 0;
            this.zaehlprotokollDatumInfoLabel.Text = "Zählprotokoll per:";
            // 
            // zaehlprotokollSavePanel
            // 
            this.zaehlprotokollSavePanel.Controls.Add(this.zaehlprotokollVortagButton);
            this.zaehlprotokollSavePanel.Controls.Add(this.zaehlprotokollDruckButton);
            this.zaehlprotokollSavePanel.Controls.Add(this.zaehlprotokollCancelButton);
            this.zaehlprotokollSavePanel.Controls.Add(this.zaehlprotokollSaveButton);
            this.zaehlprotokollSavePanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.zaehlprotokollSavePanel.Location = new System.Drawing.Point(0, 233);
            this.zaehlprotokollSavePanel.Name = "zaehlprotokollSavePanel";
            this.zaehlprotokollSavePanel.Size = new System.Drawing.Size(804, 26);
            this.zaehlprotokollSavePanel.TabIndex = 2;
            // 
            // zaehlprotokollDruckButton
            // 
            this.zaehlprotokollDruckButton.AutoSize = true;
            this.zaehlprotokollDruckButton.Image = global::Vallalia.Rechnungswesen.Images.PrintHS;
            this.zaehlprotokollDruckButton.Location = new System.Drawing.Point(0, 3);
            this.zaehlprotokollDruckButton.Name = "zaehlprotokollDruckButton";
            this.zaehlprotokollDruckButton.Size = new System.Drawing.Size(74, 23);
            this.zaehlprotokollDruckButton.TabIndex = 2;
            this.zaehlprotokollDruckButton.Text = "&Drucken";
            this.zaehlprotokollDruckButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.zaehlprotokollDruckButton.UseVisualStyleBackColor = true;
            this.zaehlprotokollDruckButton.Click += new System.EventHandler(this.zaehlprotokollDruckButton_Click);
            // 
            // zaehlprotokollSaveButton
            // 
            this.zaehlprotokollSaveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.zaehlprotokollSaveButton.AutoSize = true;
            this.zaehlprotokollSaveButton.Image = global::Vallalia.Rechnungswesen.Images.doc_save;
            this.zaehlprotokollSaveButton.Location = new System.Drawing.Point(723, 3);
            this.zaehlprotokollSaveButton.Name = "zaehlprotokollSaveButton";
            this.zaehlprotokollSaveButton.Size = new System.Drawing.Size(81, 23);
            this.zaehlprotokollSaveButton.TabIndex = 0;
            this.zaehlprotokollSaveButton.Text = "&Speichern";
            this.zaehlprotokollSaveButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.zaehlprotokollSaveButton.UseVisualStyleBackColor = true;
            this.zaehlprotokollSaveButton.Click += new System.EventHandler(this.zaehlprotokollSaveButton_Click);
            // 
            // uebernahmeTabPage
            // 
            this.uebernahmeTabPage.BackColor = System.Drawing.SystemColors.Control;
            this.uebernahmeTabPage.Controls.Add(this.uebernahmeControl);
            this.uebernahmeTabPage.Controls.Add(this.panel1);
            this.uebernahmeTabPage.Location = new System.Drawing.Point(4, 22);
            this.uebernahmeTabPage.Name = "uebernahmeTabPage";
            this.uebernahmeTabPage.Size = new System.Drawing.Size(804, 259);
            this.uebernahmeTabPage.TabIndex = 2;
            this.uebernahmeTabPage.Text = "[Übernahme]";
            // 
            // uebernahmeControl
            // 
            this.uebernahmeControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uebernahmeControl.Location = new System.Drawing.Point(0, 0);
            this.uebernahmeControl.MinimumSize = new System.Drawing.Size(500, 200);
            this.uebernahmeControl.Name = "uebernahmeControl";
            this.uebernahmeControl.Size = new System.Drawing.Size(804, 230);
            this.uebernahmeControl.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.druckButton);
            this.panel1.Controls.Add(this.uebernahmeButton);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 230);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(804, 29);
            this.panel1.TabIndex = 3;
            // 
            // druckButton
            // 
            this.druckButton.AutoSize = true;
            this.druckButton.Image = global::Vallalia.Rechnungswesen.Images.PrintHS;
            this.druckButton.Location = new System.Drawing.Point(0, 6);
            this.druckButton.Name = "druckButton";
            this.druckButton.Size = new System.Drawing.Size(74, 23);
            this.druckButton.TabIndex = 1;
            this.druckButton.Text = "&Drucken";
            this.druckButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.druckButton.UseVisualStyleBackColor = true;
            this.druckButton.Click += new System.EventHandler(this.druckButton_Click);
            // 
            // uebernahmeButton
            // 
            this.uebernahmeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uebernahmeButton.AutoSize = true;
            this.uebernahmeButton.Image = global::Vallalia.Rechnungswesen.Images.PlayHS;
            this.uebernahmeButton.Location = new System.Drawing.Point(705, 6);
            this.uebernahmeButton.Name = "uebernahmeButton";
            this.uebernahmeButton.Size = new System.Drawing.Size(99, 23);
            this.uebernahmeButton.TabIndex = 0;
            this.uebernahmeButton.Text = "Fest&schreiben";
            this.uebernahmeButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.uebernahmeButton.UseVisualStyleBackColor = true;
            this.uebernahmeButton.Click += new System.EventHandler(this.uebernahmeButton_Click);
            // 
            // exportTabPage
            // 
            this.exportTabPage.BackColor = System.Drawing.SystemColors.Control;
            this.exportTabPage.Location = new System.Drawing.Point(4, 22);
            this.exportTabPage.Name = "exportTabPage";
            this.exportTabPage.Size = new System.Drawing.Size(804, 259);
            this.exportTabPage.TabIndex = 3;
            this.exportTabPage.Text = "[Export]";
            // 
            // druckTabPage
            // 
            this.druckTabPage.BackColor = System.Drawing.SystemColors.Control;
            this.druckTabPage.Location = new System.Drawing.Point(4, 22);
            this.druckTabPage.Name = "druckTabPage";
            this.druckTabPage.Size = new System.Drawing.Size(804, 259);
            this.druckTabPage.TabIndex = 4;
            this.druckTabPage.Text = "[Druck]";
            // 
            // datumPanel
            // 
            this.datumPanel.Controls.Add(this.nextMonthButton);
            this.datumPanel.Controls.Add(this.prevMonthButton);
            this.datumPanel.Controls.Add(this.wjComboBox);
            this.datumPanel.Controls.Add(this.dateTimePicker1);
            this.datumPanel.Controls.Add(this.label2);
            this.datumPanel.Controls.Add(this.nextDayButton);
            this.datumPanel.Controls.Add(this.prevDayButton);
            this.datumPanel.Controls.Add(this.heutigerTagButton);
            this.datumPanel.Controls.Add(this.letzterTagButton);
            this.datumPanel.Controls.Add(this.label15);
            this.datumPanel.Controls.Add(this.label5);
            this.datumPanel.Controls.Add(this.bestandTextBox);
            this.datumPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.datumPanel.Location = new System.Drawing.Point(260, 32);
            this.datumPanel.Name = "datumPanel";
            this.datumPanel.Size = new System.Drawing.Size(824, 29);
            this.datumPanel.TabIndex = 2;
            // 
            // wjComboBox
            // 
            this.wjComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.wjComboBox.FormattingEnabled = true;
            this.wjComboBox.Location = new System.Drawing.Point(277, 5);
            this.wjComboBox.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.wjComboBox.Name = "wjComboBox";
            this.wjComboBox.Size = new System.Drawing.Size(130, 21);
            this.wjComboBox.TabIndex = 4;
            this.wjComboBox.SelectionChangeCommitted += new System.EventHandler(this.wjComboBox_SelectionChangeCommitted);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 8);
            this.label2.Margin = new System.Windows.Forms.Padding(3, 0, 9, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Datum:";
            // 
            // dateTimePicker1
            // 
            this.dateTimePicker1.Location = new System.Drawing.Point(91, 5);
            this.dateTimePicker1.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.dateTimePicker1.Name = "dateTimePicker1";
            this.dateTimePicker1.Size = new System.Drawing.Size(180, 20);
            this.dateTimePicker1.TabIndex = 3;
            this.dateTimePicker1.CloseUp += new System.EventHandler(this.dateTimePicker1_CloseUp);
            this.dateTimePicker1.ValueChanged += new System.EventHandler(this.dateTimePicker1_ValueChanged);
            this.dateTimePicker1.DropDown += new System.EventHandler(this.dateTimePicker1_DropDown);
            // 
            // pictureBox3
            // 
            this.pictureBox3.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBox3.Image = global::Vallalia.Rechnungswesen.Images.DataContainer_MoveNextHS;
            this.pictureBox3.Location = new System.Drawing.Point(0, 0);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(16, 27);
            this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox3.TabIndex = 4;
            this.pictureBox3.TabStop = false;
            // 
            // pictureBox4
            // 
            this.pictureBox4.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBox4.Image = global::Vallalia.Rechnungswesen.Images.DataContainer_MoveNextHS;
            this.pictureBox4.Location = new System.Drawing.Point(0, 0);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(16, 27);
            this.pictureBox4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox4.TabIndex = 4;
            this.pictureBox4.TabStop = false;
            // 
            // kassenbuchPictureBox
            // 
            this.kassenbuchPictureBox.Dock = System.Windows.Forms.DockStyle.Left;
            this.kassenbuchPictureBox.Image = global::Vallalia.Rechnungswesen.Images.DataContainer_MoveNextHS;
            this.kassenbuchPictureBox.Location = new System.Drawing.Point(0, 0);
            this.kassenbuchPictureBox.Name = "kassenbuchPictureBox";
            this.kassenbuchPictureBox.Size = new System.Drawing.Size(16, 27);
            this.kassenbuchPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.kassenbuchPictureBox.TabIndex = 4;
            this.kassenbuchPictureBox.TabStop = false;
            // 
            // navPicturePanel
            // 
            this.navPicturePanel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.navPicturePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.navPicturePanel.Controls.Add(this.navCollapsedButton);
            this.navPicturePanel.Controls.Add(this.navExportPanel);
            this.navPicturePanel.Controls.Add(this.navUebernahmePanel);
            this.navPicturePanel.Controls.Add(this.navZaehlprotokollPanel);
            this.navPicturePanel.Controls.Add(this.navKassenbuchPanel);
            this.navPicturePanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.navPicturePanel.Location = new System.Drawing.Point(0, 0);
            this.navPicturePanel.Name = "navPicturePanel";
            this.navPicturePanel.Size = new System.Drawing.Size(30, 362);
            this.navPicturePanel.TabIndex = 0;
            // 
            // navExportPanel
            // 
            this.navExportPanel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom;
            this.navExportPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.navExportPanel.Controls.Add(this.navExportPicture);
            this.navExportPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.navExportPanel.Location = new System.Drawing.Point(0, 87);
            this.navExportPanel.Name = "navExportPanel";
            this.navExportPanel.Size = new System.Drawing.Size(29, 29);
            this.navExportPanel.TabIndex = 3;
            // 
            // navUebernahmePanel
            // 
            this.navUebernahmePanel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom;
            this.navUebernahmePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.navUebernahmePanel.Controls.Add(this.navUebernahmePicture);
            this.navUebernahmePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.navUebernahmePanel.Location = new System.Drawing.Point(0, 58);
            this.navUebernahmePanel.Name = "navUebernahmePanel";
            this.navUebernahmePanel.Size = new System.Drawing.Size(29, 29);
            this.navUebernahmePanel.TabIndex = 2;
            // 
            // navZaehlprotokollPanel
            // 
            this.navZaehlprotokollPanel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom;
            this.navZaehlprotokollPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.navZaehlprotokollPanel.Controls.Add(this.navZaehlprotokollPicture);
            this.navZaehlprotokollPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.navZaehlprotokollPanel.Location = new System.Drawing.Point(0, 29);
            this.navZaehlprotokollPanel.Name = "navZaehlprotokollPanel";
            this.navZaehlprotokollPanel.Size = new System.Drawing.Size(29, 29);
            this.navZaehlprotokollPanel.TabIndex = 1;
            // 
            // navKassenbuchPanel
            // 
            this.navKassenbuchPanel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom;
            this.navKassenbuchPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.navKassenbuchPanel.Controls.Add(this.navKassenbuchPicture);
            this.navKassenbuchPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.navKassenbuchPanel.Location = new System.Drawing.Point(0, 0);
            this.navKassenbuchPanel.Name = "navKassenbuchPanel";
            this.navKassenbuchPanel.Size = new System.Drawing.Size(29, 29);
            this.navKassenbuchPanel.TabIndex = 0;
            //
            // visualStylePanel1
            // 
            this.visualStylePanel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.visualStylePanel1.Location = new System.Drawing.Point(20, 0);
            this.visualStylePanel1.Name = "visualStylePanel1";
            this.visualStylePanel1.Size = new System.Drawing.Size(121, 362);
            this.visualStylePanel1.TabIndex = 3;
            // 
            // ErfassenKassenbuchForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1084, 362);
            this.Controls.Add(this.mainTabControlPanel);
            this.Controls.Add(this.datumPanel);
            this.Controls.Add(this.kassenkontoPanel);
            this.Controls.Add(this.navPanel);
            this.Controls.Add(this.navPicturePanel);
            this.KeyPreview = true;
            this.Name = "ErfassenKassenbuchForm";
            this.SaveLocation = false;
            this.SaveSize = false;
            this.ShowInTaskbar = false;
            this.Text = "Erfassen Kassenbuch";
            this.kassenkontoPanel.ResumeLayout(false);
            this.kassenkontoInfoPanel.ResumeLayout(false);
            this.kassenkontoInfoPanel.PerformLayout();
            this.einnahmenAusgabenPanel.ResumeLayout(false);
            this.einnahmenAusgabenPanel.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.textPanel.ResumeLayout(false);
            this.textPanel.PerformLayout();
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.ktrPanel.ResumeLayout(false);
            this.ktrPanel.PerformLayout();
            this.solmerexPanel.ResumeLayout(false);
            this.solmerexPanel.PerformLayout();
            this.oposPanel.ResumeLayout(false);
            this.oposPanel.PerformLayout();
            this.kontoPanel.ResumeLayout(false);
            this.kontoPanel.PerformLayout();
            this.stschlPanel.ResumeLayout(false);
            this.stschlPanel.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.navExportPicture)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.navUebernahmePicture)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.navZaehlprotokollPicture)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.navKassenbuchPicture)).EndInit();
            this.korrekturPanel.ResumeLayout(false);
            this.korrekturPanel.PerformLayout();
            this.navPanel.ResumeLayout(false);
            this.navPanel.PerformLayout();
            this.infoPanel.ResumeLayout(false);
            this.infoPanel.PerformLayout();
            this.mainTabControlPanel.ResumeLayout(false);
            this.mainTabControlPanel.PerformLayout();
            this.mainTabControl.ResumeLayout(false);
            this.kassenbuchTabPage.ResumeLayout(false);
            this.currentKtrPanel.ResumeLayout(false);
            this.currentKtrPanel.PerformLayout();
            this.currentSolmerexPanel.ResumeLayout(false);
            this.currentSolmerexPanel.PerformLayout();
            this.currentKontoPanel.ResumeLayout(false);
            this.currentKontoPanel.PerformLayout();
            this.zaehlprotokollTabPage.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.zaehlprotokollSavePanel.ResumeLayout(false);
            this.zaehlprotokollSavePanel.PerformLayout();
            this.uebernahmeTabPage.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.datumPanel.ResumeLayout(false);
            this.datumPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kassenbuchPictureBox)).EndInit();
            this.navPicturePanel.ResumeLayout(false);
            this.navExportPanel.ResumeLayout(false);
            this.navUebernahmePanel.ResumeLayout(false);
            this.navZaehlprotokollPanel.ResumeLayout(false);
            this.navKassenbuchPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel kassenkontoPanel;
        private Panel kassenkontoInfoPanel;
        private Button kassenkontoSettingsButton;
        private TextBox kasseTextBox;
        private Button kassenkontoAuswahlButton;
        private Label label1;
        private Panel einnahmenAusgabenPanel;
        private Label label14;
        private TextBox ausgabenTextBox;
        private TextBox einnahmenTextBox;
        private Label label13;
        private Label label3;
        private Label label4;
        private Button nextDayButton;
        private Button prevDayButton;
        private Button heutigerTagButton;
        private Button letzterTagButton;
        private Label label15;
        private TextBox bestandTextBox;
        private Label label5;
        private DateTimePicker dateTimePicker1;
        private Label korrekturLabel;
        private Panel panel2;
        private Panel textPanel;
        private Panel panel6;
        private Label textbausteinLabel;
        private TextBox textTextBox;
        private Label label12;
        private Panel ktrPanel;
        private TextBox ktrTextBox;
        private Label label25;
        private Panel solmerexPanel;
        private TextBox solmerexTextBox;
        private Label label16;
        private Panel oposPanel;
        private TextBox oposBelegTextBox;
        private Label label18;
        private Panel kontoPanel;
        private TextBox kontoTextBox;
        private Label label11;
        private Panel stschlPanel;
        private TextBox stschlTextBox;
        private Label label10;
        private Panel panel5;
        private Label label6;
        private TextBox tagTextBox;
        private Label label7;
        private CheckBox eaCheckBox;
        private TextBox belegTextBox;
        private Label label17;
        private Label label8;
        private CheckBox splittCheckBox;
        private TextBox betragTextBox;
        private Label label9;
        private Common.Controls.Divider divider1;
        private Panel panel3;
        private Common.Controls.ProfessionalFlexGrid grid;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem korrigierenMenuItem;
        private ToolStripMenuItem korrekturverlaufMenuItem;
        private ToolStripMenuItem dokumenteMenuItem;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem docOpenMenuItem;
        private ToolStripMenuItem docScanMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem loeschenMenuItem;
        private ErrorProvider errorProvider1;
        private Button prevMonthButton;
        private ToolTip toolTip1;
        private Button nextMonthButton;
        private Common.Controls.VisualStylePanel navPanel;
        private Common.Controls.Divider divider6;
        private Label navExportLabel;
        private Common.Controls.Divider divider5;
        private Label navUebernahmeLabel;
        private Common.Controls.Divider divider4;
        private Label navZaehlprotokollLabel;
        private Common.Controls.Divider divider3;
        private Label navKassenbuchLabel;
        private Label infoKasseLabel;
        private Common.Controls.Divider divider2;
        private Panel infoPanel;
        private Label infoBuchungEndLabel;
        private Label infoZaehllabel;
        private Label infoBuchungBisLabel;
        private Label infoBuchungUeberLabel;
        private Label label22;
        private Label label21;
        private Label label20;
        private Label label19;
        private Panel mainTabControlPanel;
        private TabControlWithoutTabs mainTabControl;
        private TabPage kassenbuchTabPage;
        private Panel currentKtrPanel;
        private Label label26;
        private TextBox currentKtrBezTextBox;
        private TextBox currentKtrNrTextBox;
        private Panel currentSolmerexPanel;
        private Label label24;
        private TextBox currentSolmerexBezTextBox;
        private TextBox currentSolmerexNrTextBox;
        private Panel currentKontoPanel;
        private Label label23;
        private TextBox currentKontoBezTextBox;
        private TextBox currentKontoNrTextBox;
        private TabPage zaehlprotokollTabPage;
        private Vallalia.Rechnungswesen.Kassenbuch.ZaehlprotokollUserControl zaehlprotokollUserControl;
        private Panel panel4;
        private Label zaehlprotokollDatumLabel;
        private Label zaehlprotokollDatumInfoLabel;
        private Panel zaehlprotokollSavePanel;
        private Button zaehlprotokollCancelButton;
        private Button zaehlprotokollVortagButton;
        private Button zaehlprotokollDruckButton;
        private Button zaehlprotokollSaveButton;
        private TabPage uebernahmeTabPage;
        private Vallalia.Rechnungswesen.Kassenbuch.UebernahmeKennzeichenControl uebernahmeControl;
        private Panel panel1;
        private Button druckButton;
        private Button uebernahmeButton;
        private TabPage exportTabPage;
        private TabPage druckTabPage;
        private Panel datumPanel;
        private ComboBox wjComboBox;
        private Label label2;
        private PictureBox pictureBox3;
        private PictureBox pictureBox4;
        private PictureBox kassenbuchPictureBox;
        private Common.Controls.VisualStylePanel navPicturePanel;
        private Button navCollapsedButton;
        private Common.Controls.VisualStylePanel navExportPanel;
        private PictureBox navExportPicture;
        private Common.Controls.VisualStylePanel navUebernahmePanel;
        private PictureBox navUebernahmePicture;
        private Common.Controls.VisualStylePanel navZaehlprotokollPanel;
        private PictureBox navZaehlprotokollPicture;
        private Common.Controls.VisualStylePanel navKassenbuchPanel;
        private PictureBox navKassenbuchPicture;
        private Panel korrekturPanel;
        private Common.Controls.VisualStylePanel visualStylePanel1;
    }
}
