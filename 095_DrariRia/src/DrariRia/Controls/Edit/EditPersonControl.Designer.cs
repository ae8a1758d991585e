using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using Vallalia.Framework;
using Vallalia.DALC;
using Vallalia.DALC.Rechnungswesen;
using Vallalia.BusinessObjects;
using Vallalia.Common.Controls;
using Vallalia.Domcom;
using C1.Win.C1FlexGrid;
using Vallalia.Infrastructure.FennelSoft;
using Vallalia.ComponentModel;
using System.Data.SqlClient;
using Vallalia.Debugging;
using Vallalia.Anlag.Lib;
using VallaliaSecAgent;
using Vallalia.DALC.Stammdaten;
using dcLibrary;
using Vallalia.Win.Framework;

namespace DrariRia.Controls.Edit
{
	public partial class EditPersonControl : EditBaseControl
	{
		#region Methods

		/// <summary>
		/// Designer-generated layout; controls are created first, then BeginInit/SuspendLayout on
		/// every container, then configured, then resumed in reverse so no layout or binding runs
		/// on half-configured controls. All three binding sources share one CurrentItemChanged
		/// handler.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditPersonControl));
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.bindingSourceNat = new System.Windows.Forms.BindingSource(this.components);
            this.bindingSourceJur = new System.Windows.Forms.BindingSource(this.components);
            this.errorsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.allgemeinTabPage = new System.Windows.Forms.TabPage();
            this.personendatenControl = new EditPersonendatenControl();
            this.accessPanel = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.selektionZweiGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.toolStrip3 = new System.Windows.Forms.ToolStrip();
            this.editSelektionZweiToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.panel4 = new System.Windows.Forms.Panel();
            this.selektionEinsGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.editSelektionEinsToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.panel3 = new System.Windows.Forms.Panel();
            this.adressartGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.editAdressselektionenToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.gruendungTextBox = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.betriebsnummerTextBox = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.grussformelTextBox = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.kanzleigruppeTextBox = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.kdnrTextBox = new System.Windows.Forms.TextBox();
            this.kundennummerLabel = new System.Windows.Forms.Label();
            this.natPerControl = new EditBaseControl();
            this.vdbGeburtsdatumPictureBox = new System.Windows.Forms.PictureBox();
            this.natTodestagTxt = new System.Windows.Forms.TextBox();
            this.natTodestagLb = new System.Windows.Forms.Label();
            this.natGeburtsnameTxt = new System.Windows.Forms.TextBox();
            this.natGeburtsnameLb = new System.Windows.Forms.Label();
            this.natGeburtsdatumTxt = new System.Windows.Forms.TextBox();
            this.natGeburtsdatumLb = new System.Windows.Forms.Label();
            this.natGeburtsortTxt = new System.Windows.Forms.TextBox();
            this.natGeburtsortLb = new System.Windows.Forms.Label();
            this.persondataZusatzPanel = new System.Windows.Forms.Panel();
            this.firmenfreigabePanel = new System.Windows.Forms.Panel();
            this.firmenfreigabeButton = new System.Windows.Forms.Button();
            this.label30 = new System.Windows.Forms.Label();
            this.mailingPanel = new System.Windows.Forms.Panel();
            this.dsgvoCheckBox = new System.Windows.Forms.CheckBox();
            this.label28 = new System.Windows.Forms.Label();
            this.noWerbebriefeCheckBox = new System.Windows.Forms.CheckBox();
            this.label27 = new System.Windows.Forms.Label();
            this.vollmachtsdatenbankPanel = new System.Windows.Forms.Panel();
            this.label29 = new System.Windows.Forms.Label();
            this.vollmachtsdatenbankDatumLabel = new System.Windows.Forms.Label();
            this.uebermittlungsdatumTxt = new System.Windows.Forms.TextBox();
            this.vollmachtsdatenbankDatumTxt = new System.Windows.Forms.TextBox();
            this.vollmachtsdatenbankRemoveBn = new System.Windows.Forms.Button();
            this.vollmachtsdatenbankLabel = new System.Windows.Forms.Label();
            this.vollmachtsdatenbankAddBn = new System.Windows.Forms.Button();
            this.zusatzinfoPanel = new System.Windows.Forms.Panel();
            this.zusatzinformationBn = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.briefanredePanel = new System.Windows.Forms.Panel();
            this.briefanrede2Lb = new System.Windows.Forms.Label();
            this.briefanredeLb = new System.Windows.Forms.Label();
            this.briefanrede2Cb = new System.Windows.Forms.ComboBox();
            this.briefanredeCb = new System.Windows.Forms.ComboBox();
            this.syncLockPanel = new System.Windows.Forms.Panel();
            this.importinformationenButton = new System.Windows.Forms.Button();
            this.firmaLb = new System.Windows.Forms.Label();
            this.adresscodeLb = new System.Windows.Forms.Label();
            this.firmaTxt = new System.Windows.Forms.TextBox();
            this.adresscodeTxt = new System.Windows.Forms.TextBox();
            this.syncLockCb = new System.Windows.Forms.CheckBox();
            this.syncLb = new System.Windows.Forms.Label();
            this.anschriftenTabPage = new System.Windows.Forms.TabPage();
            this.personAnschriftenControl = new EditPersonAnschriftenControl();
            this.natEhegatteTabPage = new System.Windows.Forms.TabPage();
            this.natEhegattePersonSimpleControl = new EditPersonSimpleControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.natEhegatteGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.natEhegatteToolStrip = new Vallalia.Common.Controls.ToolStripEx();
            this.natEhegatteAddStripBn = new System.Windows.Forms.ToolStripDropDownButton();
            this.natEhegatteAddNewStripBn = new System.Windows.Forms.ToolStripMenuItem();
            this.natEhegatteAddExistingStripBn = new System.Windows.Forms.ToolStripMenuItem();
            this.natEhegatteRemoveStripBn = new System.Windows.Forms.ToolStripButton();
            this.natKinderTabPage = new System.Windows.Forms.TabPage();
            this.personKinderControl = new EditPersonNatKinderControl();
            this.bankverbindungTabPage = new System.Windows.Forms.TabPage();
            this.personBankverbindungenControl = new EditPersonBankverbindungenControl();
            this.kontakteTabPage = new System.Windows.Forms.TabPage();
            this.personKontakteControl = new EditKontakteControl();
            this.steuernTabPage = new System.Windows.Forms.TabPage();
            this.personSteuernControl = new EditPersonSteuernControl();
            this.natSteuerIdControl = new EditBaseControl();
            this.panel2 = new System.Windows.Forms.Panel();
            this.vdbSteuerIdPictureBox = new System.Windows.Forms.PictureBox();
            this.natSteuerIdTxt = new System.Windows.Forms.TextBox();
            this.natSteuerIdLb = new System.Windows.Forms.Label();
            this.zisTabPage = new System.Windows.Forms.TabPage();
            this.zisSplitContainer = new System.Windows.Forms.SplitContainer();
            this.kundenInfoGruppenPersonControl1 = new KundenInfoGruppenPersonControl();
            this.editKundeninfoPersonControl = new EditKundeninfoPersonControl();
            this.reweTabPage = new System.Windows.Forms.TabPage();
            this.reweEditBaseControl = new EditBaseControl();
            this.ustidTextBox = new System.Windows.Forms.TextBox();
            this.zahlungsmethodeComboBox = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.versandartComboBox = new System.Windows.Forms.ComboBox();
            this.label11 = new System.Windows.Forms.Label();
            this.preisgruppeComboBox = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.steuerbefreiungCheckBox = new System.Windows.Forms.CheckBox();
            this.label12 = new System.Windows.Forms.Label();
            this.skonti4ProzentTextBox = new System.Windows.Forms.TextBox();
            this.mandatsreferenzTextBox = new System.Windows.Forms.TextBox();
            this.skonti3ProzentTextBox = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.skonti2ProzentTextBox = new System.Windows.Forms.TextBox();
            this.lastschriftDatumTextBox = new System.Windows.Forms.TextBox();
            this.skonti1ProzentTextBox = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.faxnummerTextBox = new System.Windows.Forms.TextBox();
            this.nettotageTextBox = new System.Windows.Forms.TextBox();
            this.emailTextBox = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.rabattTextBox = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.skonti4TageTextBox = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.skonti1TageTextBox = new System.Windows.Forms.TextBox();
            this.skonti3TageTextBox = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.label26 = new System.Windows.Forms.Label();
            this.skonti2TageTextBox = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.korrespondenzadressenTabPage = new System.Windows.Forms.TabPage();
            this.editKorrespondenzadressenControl = new EditKorrespondenzadressenControl();
            this.errorGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.natErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.jurErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.vollmachtsdatenbankContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.scannenTsmi = new System.Windows.Forms.ToolStripMenuItem();
            this.durchsuchenTsmi = new System.Windows.Forms.ToolStripMenuItem();
            this.accessBindingSource = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceNat)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceJur)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorsBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.allgemeinTabPage.SuspendLayout();
            this.personendatenControl.PanelBottom.SuspendLayout();
            this.accessPanel.SuspendLayout();
            this.panel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.selektionZweiGrid)).BeginInit();
            this.toolStrip3.SuspendLayout();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.selektionEinsGrid)).BeginInit();
            this.toolStrip2.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.adressartGrid)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.natPerControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vdbGeburtsdatumPictureBox)).BeginInit();
            this.persondataZusatzPanel.SuspendLayout();
            this.firmenfreigabePanel.SuspendLayout();
            this.mailingPanel.SuspendLayout();
            this.vollmachtsdatenbankPanel.SuspendLayout();
            this.zusatzinfoPanel.SuspendLayout();
            this.briefanredePanel.SuspendLayout();
            this.syncLockPanel.SuspendLayout();
            this.anschriftenTabPage.SuspendLayout();
            this.natEhegatteTabPage.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.natEhegatteGrid)).BeginInit();
            this.natEhegatteToolStrip.SuspendLayout();
            this.natKinderTabPage.SuspendLayout();
            this.bankverbindungTabPage.SuspendLayout();
            this.kontakteTabPage.SuspendLayout();
            this.steuernTabPage.SuspendLayout();
            this.natSteuerIdControl.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vdbSteuerIdPictureBox)).BeginInit();
            this.zisTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.zisSplitContainer)).BeginInit();
            this.zisSplitContainer.Panel1.SuspendLayout();
            this.zisSplitContainer.Panel2.SuspendLayout();
            this.zisSplitContainer.SuspendLayout();
            this.reweTabPage.SuspendLayout();
            this.reweEditBaseControl.SuspendLayout();
            this.korrespondenzadressenTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.natErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.jurErrorProvider)).BeginInit();
            this.vollmachtsdatenbankContextMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.accessBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // bindingSource
            // 
            this.bindingSource.CurrentItemChanged += new System.EventHandler(this.BindingSource_CurrentItemChanged);
            // 
            // bindingSourceNat
            // 
            this.bindingSourceNat.CurrentItemChanged += new System.EventHandler(this.BindingSource_CurrentItemChanged);
            // 
            // bindingSourceJur
            // 
            this.bindingSourceJur.CurrentItemChanged += new System.EventHandler(this.BindingSource_CurrentItemChanged);
            // 
            // errorsBindingSource
            // 
            this.errorsBindingSource.AllowNew = false;
            this.errorsBindingSource.DataSource = typeof(Vallalia.ComponentModel.ValidationResult);
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(0, 19);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.tabControl);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.errorGrid);
            this.splitContainer.Size = new System.Drawing.Size(911, 1180);
            this.splitContainer.SplitterDistance = 1047;
            this.splitContainer.TabIndex = 1;
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.allgemeinTabPage);
            this.tabControl.Controls.Add(this.anschriftenTabPage);
            this.tabControl.Controls.Add(this.natEhegatteTabPage);
            this.tabControl.Controls.Add(this.natKinderTabPage);
            this.tabControl.Controls.Add(this.bankverbindungTabPage);
            this.tabControl.Controls.Add(this.kontakteTabPage);
            this.tabControl.Controls.Add(this.steuernTabPage);
            this.tabControl.Controls.Add(this.zisTabPage);
            this.tabControl.Controls.Add(this.reweTabPage);
            this.tabControl.Controls.Add(this.korrespondenzadressenTabPage);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.ImageList = this.imageList;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(911, 1047);
            this.tabControl.TabIndex = 0;
            // 
            // allgemeinTabPage
            // 
            this.allgemeinTabPage.AutoScroll = true;
            this.allgemeinTabPage.Controls.Add(this.personendatenControl);
            this.allgemeinTabPage.Controls.Add(this.syncLockPanel);
            this.allgemeinTabPage.Location = new System.Drawing.Point(4, 23);
            this.allgemeinTabPage.Name = "allgemeinTabPage";
            this.allgemeinTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.allgemeinTabPage.Size = new System.Drawing.Size(903, 1020);
            this.allgemeinTabPage.TabIndex = 0;
            this.allgemeinTabPage.Text = "Allgemein";
            this.allgemeinTabPage.UseVisualStyleBackColor = true;
            // 
            // personendatenControl
            // 
            this.personendatenControl.AutoScroll = true;
            this.personendatenControl.AutoSize = true;
            this.personendatenControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.personendatenControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.personendatenControl.EditFields = EditPersonendatenControl.InputField.Name1;
            this.personendatenControl.Location = new System.Drawing.Point(3, 31);
            this.personendatenControl.MinimumSize = new System.Drawing.Size(254, 0);
            this.personendatenControl.Name = "personendatenControl";
            // 
            // personendatenControl.PanelBottom
            // 
            this.personendatenControl.PanelBottom.AutoSize = true;
            this.personendatenControl.PanelBottom.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.personendatenControl.PanelBottom.Controls.Add(this.accessPanel);
            this.personendatenControl.PanelBottom.Controls.Add(this.natPerControl);
            this.personendatenControl.PanelBottom.Controls.Add(this.persondataZusatzPanel);
            this.personendatenControl.PanelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.personendatenControl.PanelBottom.Location = new System.Drawing.Point(0, 26);
            this.personendatenControl.PanelBottom.MinimumSize = new System.Drawing.Size(0, 30);
            this.personendatenControl.PanelBottom.Name = "PanelBottom";
            this.personendatenControl.PanelBottom.Size = new System.Drawing.Size(880, 1052);
            this.personendatenControl.PanelBottom.TabIndex = 15;
            this.personendatenControl.PanelBottom.Visible = false;
            this.personendatenControl.Size = new System.Drawing.Size(897, 986);
            this.personendatenControl.TabIndex = 0;
            this.personendatenControl.Text = "Kontakt-/Personendaten";
            this.personendatenControl.VisibleBottomPanel = true;
            this.personendatenControl.PersonendatenChanged += new System.EventHandler(this.PersonendatenControl_PersonendatenChanged);
            this.personendatenControl.CurrentDatenChanged += new System.EventHandler(this.PersonendatenControl_CurrentDatenChanged);
            this.personendatenControl.FamilienstandChanged += new System.EventHandler(this.PersonendatenControl_FamilienstandChanged);
            this.personendatenControl.UnbekanntNachLedig += new System.EventHandler(this.PersonendatenControl_UnbekanntNachLedig);
            this.personendatenControl.Name1TextBoxLeave += new System.EventHandler(this.PersonendatenControl_Name1TextBoxLeave);
            // 
            // accessPanel
            // 
            this.accessPanel.Controls.Add(this.panel5);
            this.accessPanel.Controls.Add(this.panel4);
            this.accessPanel.Controls.Add(this.panel3);
            this.accessPanel.Controls.Add(this.gruendungTextBox);
            this.accessPanel.Controls.Add(this.label8);
            this.accessPanel.Controls.Add(this.betriebsnummerTextBox);
            this.accessPanel.Controls.Add(this.label7);
            this.accessPanel.Controls.Add(this.grussformelTextBox);
            this.accessPanel.Controls.Add(this.label6);
            this.accessPanel.Controls.Add(this.kanzleigruppeTextBox);
            this.accessPanel.Controls.Add(this.label5);
            this.accessPanel.Controls.Add(this.label4);
            this.accessPanel.Controls.Add(this.label3);
            this.accessPanel.Controls.Add(this.label2);
            this.accessPanel.Controls.Add(this.kdnrTextBox);
            this.accessPanel.Controls.Add(this.kundennummerLabel);
            this.accessPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.accessPanel.Location = new System.Drawing.Point(0, 372);
            this.accessPanel.Name = "accessPanel";
            this.accessPanel.Size = new System.Drawing.Size(880, 680);
            this.accessPanel.TabIndex = 2;
            // 
            // panel5
            // 
            this.panel5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel5.Controls.Add(this.selektionZweiGrid);
            this.panel5.Controls.Add(this.toolStrip3);
            this.panel5.Location = new System.Drawing.Point(200, 392);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(694, 174);
            this.panel5.TabIndex = 18;
            // 
            // selektionZweiGrid
            // 
            this.selektionZweiGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.selektionZweiGrid.AutoGenerateColumns = false;
            this.selektionZweiGrid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromCursor;
            this.selektionZweiGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
            this.selektionZweiGrid.ColumnInfo = resources.GetString("selektionZweiGrid.ColumnInfo");
            this.selektionZweiGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.selektionZweiGrid.ExtendLastCol = true;
            this.selektionZweiGrid.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Always;
            this.selektionZweiGrid.Location = new System.Drawing.Point(0, 25);
            this.selektionZweiGrid.Name = "selektionZweiGrid";
            this.selektionZweiGrid.Rows.Count = 1;
            this.selektionZweiGrid.Rows.DefaultSize = 17;
            this.selektionZweiGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.selektionZweiGrid.Size = new System.Drawing.Size(694, 149);
            this.selektionZweiGrid.StyleInfo = resources.GetString("selektionZweiGrid.StyleInfo");
            this.selektionZweiGrid.TabIndex = 7;
            this.selektionZweiGrid.Tree.Column = 0;
            this.selektionZweiGrid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.CompleteLeaf;
            this.selektionZweiGrid.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.SelektionZweiGrid_AfterEdit);
            this.selektionZweiGrid.SetupEditor += new C1.Win.C1FlexGrid.RowColEventHandler(this.SelektionEinsGrid_SetupEditor);
            // 
            // toolStrip3
            // 
            this.toolStrip3.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip3.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editSelektionZweiToolStripButton});
            this.toolStrip3.Location = new System.Drawing.Point(0, 0);
            this.toolStrip3.Name = "toolStrip3";
            this.toolStrip3.Size = new System.Drawing.Size(694, 25);
            this.toolStrip3.TabIndex = 8;
            this.toolStrip3.Text = "toolStrip3";
            // 
            // editSelektionZweiToolStripButton
            // 
            this.editSelektionZweiToolStripButton.Image = global::Vallalia.Properties.Resources.PropertiesHS;
            this.editSelektionZweiToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.editSelektionZweiToolStripButton.Name = "editSelektionZweiToolStripButton";
            this.editSelektionZweiToolStripButton.Size = new System.Drawing.Size(143, 22);
            this.editSelektionZweiToolStripButton.Text = "Selektion 2 bearbeiten";
            this.editSelektionZweiToolStripButton.Click += new System.EventHandler(this.EditSelektionZweiToolStripButton_Click);
            // 
            // panel4
            // 
            this.panel4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel4.Controls.Add(this.selektionEinsGrid);
            this.panel4.Controls.Add(this.toolStrip2);
            this.panel4.Location = new System.Drawing.Point(200, 212);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(694, 174);
            this.panel4.TabIndex = 17;
            // 
            // selektionEinsGrid
            // 
            this.selektionEinsGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.selektionEinsGrid.AutoGenerateColumns = false;
            this.selektionEinsGrid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromCursor;
            this.selektionEinsGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
            this.selektionEinsGrid.ColumnInfo = resources.GetString("selektionEinsGrid.ColumnInfo");
            this.selektionEinsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.selektionEinsGrid.ExtendLastCol = true;
            this.selektionEinsGrid.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Always;
            this.selektionEinsGrid.Location = new System.Drawing.Point(0, 25);
            this.selektionEinsGrid.Name = "selektionEinsGrid";
            this.selektionEinsGrid.Rows.Count = 1;
            this.selektionEinsGrid.Rows.DefaultSize = 17;
            this.selektionEinsGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.selektionEinsGrid.Size = new System.Drawing.Size(694, 149);
            this.selektionEinsGrid.StyleInfo = resources.GetString("selektionEinsGrid.StyleInfo");
            this.selektionEinsGrid.TabIndex = 5;
            this.selektionEinsGrid.Tree.Column = 0;
            this.selektionEinsGrid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.CompleteLeaf;
            this.selektionEinsGrid.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.SelektionEinsGrid_AfterEdit);
            this.selektionEinsGrid.SetupEditor += new C1.Win.C1FlexGrid.RowColEventHandler(this.SelektionEinsGrid_SetupEditor);
            // 
            // toolStrip2
            // 
            this.toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editSelektionEinsToolStripButton});
            this.toolStrip2.Location = new System.Drawing.Point(0, 0);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Size = new System.Drawing.Size(694, 25);
            this.toolStrip2.TabIndex = 6;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // editSelektionEinsToolStripButton
            // 
            this.editSelektionEinsToolStripButton.Image = global::Vallalia.Properties.Resources.PropertiesHS;
            this.editSelektionEinsToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.editSelektionEinsToolStripButton.Name = "editSelektionEinsToolStripButton";
            this.editSelektionEinsToolStripButton.Size = new System.Drawing.Size(143, 22);
            this.editSelektionEinsToolStripButton.Text = "Selektion 1 bearbeiten";
            this.editSelektionEinsToolStripButton.Click += new System.EventHandler(this.EditSelektionEinsToolStripButton_Click);
            // 
            // panel3
            // 
            this.panel3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel3.Controls.Add(this.adressartGrid);
            this.panel3.Controls.Add(this.toolStrip1);
            this.panel3.Location = new System.Drawing.Point(200, 32);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(694, 174);
            this.panel3.TabIndex = 16;
            // 
            // adressartGrid
            // 
            this.adressartGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.adressartGrid.AutoGenerateColumns = false;
            this.adressartGrid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromCursor;
            this.adressartGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
            this.adressartGrid.ColumnInfo = resources.GetString("adressartGrid.ColumnInfo");
            this.adressartGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.adressartGrid.ExtendLastCol = true;
            this.adressartGrid.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Always;
            this.adressartGrid.Location = new System.Drawing.Point(0, 25);
            this.adressartGrid.Name = "adressartGrid";
            this.adressartGrid.Rows.Count = 1;
            this.adressartGrid.Rows.DefaultSize = 17;
            this.adressartGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            this.adressartGrid.Size = new System.Drawing.Size(694, 149);
            this.adressartGrid.StyleInfo = resources.GetString("adressartGrid.StyleInfo");
            this.adressartGrid.TabIndex = 3;
            this.adressartGrid.Tree.Column = 0;
            this.adressartGrid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.CompleteLeaf;
            this.adressartGrid.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.AdressartGrid_AfterEdit);
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editAdressselektionenToolStripButton});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(694, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // editAdressselektionenToolStripButton
            // 
            this.editAdressselektionenToolStripButton.Image = global::Vallalia.Properties.Resources.PropertiesHS;
            this.editAdressselektionenToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.editAdressselektionenToolStripButton.Name = "editAdressselektionenToolStripButton";
            this.editAdressselektionenToolStripButton.Size = new System.Drawing.Size(148, 22);
            this.editAdressselektionenToolStripButton.Text = "Adressarten bearbeiten";
            this.editAdressselektionenToolStripButton.Click += new System.EventHandler(this.EditAdressselektionenToolStripButton_Click);
            // 
            // gruendungTextBox
            // 
            this.gruendungTextBox.AcceptsTab = true;
            this.gruendungTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gruendungTextBox.Location = new System.Drawing.Point(200, 650);
            this.gruendungTextBox.MaxLength = 10;
            this.gruendungTextBox.Name = "gruendungTextBox";
            this.gruendungTextBox.Size = new System.Drawing.Size(694, 20);
            this.gruendungTextBox.TabIndex = 15;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(3, 653);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(54, 13);
            this.label8.TabIndex = 14;
            this.label8.Text = "Gründung";
            // 
            // betriebsnummerTextBox
            // 
            this.betriebsnummerTextBox.AcceptsTab = true;
            this.betriebsnummerTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.betriebsnummerTextBox.Location = new System.Drawing.Point(200, 624);
            this.betriebsnummerTextBox.MaxLength = 50;
            this.betriebsnummerTextBox.Name = "betriebsnummerTextBox";
            this.betriebsnummerTextBox.Size = new System.Drawing.Size(694, 20);
            this.betriebsnummerTextBox.TabIndex = 13;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(3, 627);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(82, 13);
            this.label7.TabIndex = 12;
            this.label7.Text = "Betriebsnummer";
            // 
            // grussformelTextBox
            // 
            this.grussformelTextBox.AcceptsTab = true;
            this.grussformelTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grussformelTextBox.Location = new System.Drawing.Point(200, 598);
            this.grussformelTextBox.MaxLength = 255;
            this.grussformelTextBox.Name = "grussformelTextBox";
            this.grussformelTextBox.Size = new System.Drawing.Size(694, 20);
            this.grussformelTextBox.TabIndex = 11;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(3, 601);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(58, 13);
            this.label6.TabIndex = 10;
            this.label6.Text = "Grußformel";
            // 
            // kanzleigruppeTextBox
            // 
            this.kanzleigruppeTextBox.AcceptsTab = true;
            this.kanzleigruppeTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kanzleigruppeTextBox.Location = new System.Drawing.Point(200, 572);
            this.kanzleigruppeTextBox.MaxLength = 9;
            this.kanzleigruppeTextBox.Name = "kanzleigruppeTextBox";
            this.kanzleigruppeTextBox.Size = new System.Drawing.Size(694, 20);
            this.kanzleigruppeTextBox.TabIndex = 9;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(3, 575);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(74, 13);
            this.label5.TabIndex = 8;
            this.label5.Text = "Kanzleigruppe";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(3, 392);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(60, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Selektion 2";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 212);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(60, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Selektion 1";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 32);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(51, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Adressart";
            // 
            // kdnrTextBox
            // 
            this.kdnrTextBox.AcceptsTab = true;
            this.kdnrTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kdnrTextBox.Location = new System.Drawing.Point(200, 6);
            this.kdnrTextBox.MaxLength = 10;
            this.kdnrTextBox.Name = "kdnrTextBox";
            this.kdnrTextBox.Size = new System.Drawing.Size(694, 20);
            this.kdnrTextBox.TabIndex = 1;
            // 
            // kundennummerLabel
            // 
            this.kundennummerLabel.AutoSize = true;
            this.kundennummerLabel.Location = new System.Drawing.Point(3, 9);
            this.kundennummerLabel.Name = "kundennummerLabel";
            this.kundennummerLabel.Size = new System.Drawing.Size(81, 13);
            this.kundennummerLabel.TabIndex = 0;
            this.kundennummerLabel.Text = "Kundennummer";
            // 
            // natPerControl
            // 
            this.natPerControl.Controls.Add(this.vdbGeburtsdatumPictureBox);
            this.natPerControl.Controls.Add(this.natTodestagTxt);
            this.natPerControl.Controls.Add(this.natTodestagLb);
            this.natPerControl.Controls.Add(this.natGeburtsnameTxt);
            this.natPerControl.Controls.Add(this.natGeburtsnameLb);
            this.natPerControl.Controls.Add(this.natGeburtsdatumTxt);
            this.natPerControl.Controls.Add(this.natGeburtsdatumLb);
            this.natPerControl.Controls.Add(this.natGeburtsortTxt);
            this.natPerControl.Controls.Add(this.natGeburtsortLb);
            this.natPerControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.natPerControl.Location = new System.Drawing.Point(0, 248);
            this.natPerControl.Name = "natPerControl";
            this.natPerControl.Size = new System.Drawing.Size(880, 124);
            this.natPerControl.TabIndex = 2;
            this.natPerControl.Text = "erweiterte Kontakt-/Personenangaben";
            // 
            // vdbGeburtsdatumPictureBox
            // 
            this.vdbGeburtsdatumPictureBox.Image = global::Vallalia.Properties.Resources.vdb;
            this.vdbGeburtsdatumPictureBox.Location = new System.Drawing.Point(76, 52);
            this.vdbGeburtsdatumPictureBox.Name = "vdbGeburtsdatumPictureBox";
            this.vdbGeburtsdatumPictureBox.Size = new System.Drawing.Size(11, 11);
            this.vdbGeburtsdatumPictureBox.TabIndex = 12;
            this.vdbGeburtsdatumPictureBox.TabStop = false;
            this.toolTip.SetToolTip(this.vdbGeburtsdatumPictureBox, "Vollmachtsdatenbank relevant");
            // 
            // natTodestagTxt
            // 
            this.natTodestagTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.natErrorProvider.SetIconAlignment(this.natTodestagTxt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.natTodestagTxt.Location = new System.Drawing.Point(200, 101);
            this.natTodestagTxt.MaxLength = 50;
            this.natTodestagTxt.Name = "natTodestagTxt";
            this.natTodestagTxt.Size = new System.Drawing.Size(677, 20);
            this.natTodestagTxt.TabIndex = 7;
            // 
            // natTodestagLb
            // 
            this.natTodestagLb.AutoSize = true;
            this.natTodestagLb.Location = new System.Drawing.Point(3, 104);
            this.natTodestagLb.Name = "natTodestagLb";
            this.natTodestagLb.Size = new System.Drawing.Size(52, 13);
            this.natTodestagLb.TabIndex = 6;
            this.natTodestagLb.Text = "Todestag";
            // 
            // natGeburtsnameTxt
            // 
            this.natGeburtsnameTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.natGeburtsnameTxt.Location = new System.Drawing.Point(200, 75);
            this.natGeburtsnameTxt.MaxLength = 50;
            this.natGeburtsnameTxt.Name = "natGeburtsnameTxt";
            this.natGeburtsnameTxt.Size = new System.Drawing.Size(677, 20);
            this.natGeburtsnameTxt.TabIndex = 5;
            // 
            // natGeburtsnameLb
            // 
            this.natGeburtsnameLb.AutoSize = true;
            this.natGeburtsnameLb.Location = new System.Drawing.Point(3, 78);
            this.natGeburtsnameLb.Name = "natGeburtsnameLb";
            this.natGeburtsnameLb.Size = new System.Drawing.Size(70, 13);
            this.natGeburtsnameLb.TabIndex = 4;
            this.natGeburtsnameLb.Text = "Geburtsname";
            // 
            // natGeburtsdatumTxt
            // 
            this.natGeburtsdatumTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.natErrorProvider.SetIconAlignment(this.natGeburtsdatumTxt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.natGeburtsdatumTxt.Location = new System.Drawing.Point(200, 49);
            this.natGeburtsdatumTxt.Name = "natGeburtsdatumTxt";
            this.natGeburtsdatumTxt.Size = new System.Drawing.Size(677, 20);
            this.natGeburtsdatumTxt.TabIndex = 3;
            // 
            // natGeburtsdatumLb
            // 
            this.natGeburtsdatumLb.AutoSize = true;
            this.natGeburtsdatumLb.Location = new System.Drawing.Point(3, 52);
            this.natGeburtsdatumLb.Name = "natGeburtsdatumLb";
            this.natGeburtsdatumLb.Size = new System.Drawing.Size(73, 13);
            this.natGeburtsdatumLb.TabIndex = 2;
            this.natGeburtsdatumLb.Text = "Geburtsdatum";
            // 
            // natGeburtsortTxt
            // 
            this.natGeburtsortTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.natGeburtsortTxt.Location = new System.Drawing.Point(200, 23);
            this.natGeburtsortTxt.MaxLength = 255;
            this.natGeburtsortTxt.Name = "natGeburtsortTxt";
            this.natGeburtsortTxt.Size = new System.Drawing.Size(677, 20);
            this.natGeburtsortTxt.TabIndex = 1;
            // 
            // natGeburtsortLb
            // 
            this.natGeburtsortLb.AutoSize = true;
            this.natGeburtsortLb.Location = new System.Drawing.Point(3, 26);
            this.natGeburtsortLb.Name = "natGeburtsortLb";
            this.natGeburtsortLb.Size = new System.Drawing.Size(56, 13);
            this.natGeburtsortLb.TabIndex = 0;
            this.natGeburtsortLb.Text = "Geburtsort";
            // 
            // persondataZusatzPanel
            // 
            this.persondataZusatzPanel.AutoSize = true;
            this.persondataZusatzPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.persondataZusatzPanel.Controls.Add(this.firmenfreigabePanel);
            this.persondataZusatzPanel.Controls.Add(this.mailingPanel);
            this.persondataZusatzPanel.Controls.Add(this.vollmachtsdatenbankPanel);
            this.persondataZusatzPanel.Controls.Add(this.zusatzinfoPanel);
            this.persondataZusatzPanel.Controls.Add(this.briefanredePanel);
            this.persondataZusatzPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.persondataZusatzPanel.Location = new System.Drawing.Point(0, 0);
            this.persondataZusatzPanel.Name = "persondataZusatzPanel";
            this.persondataZusatzPanel.Size = new System.Drawing.Size(880, 248);
            this.persondataZusatzPanel.TabIndex = 1;
            // 
            // firmenfreigabePanel
            // 
            this.firmenfreigabePanel.Controls.Add(this.firmenfreigabeButton);
            this.firmenfreigabePanel.Controls.Add(this.label30);
            this.firmenfreigabePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.firmenfreigabePanel.Location = new System.Drawing.Point(0, 221);
            this.firmenfreigabePanel.Name = "firmenfreigabePanel";
            this.firmenfreigabePanel.Size = new System.Drawing.Size(880, 27);
            this.firmenfreigabePanel.TabIndex = 3;
            // 
            // firmenfreigabeButton
            // 
            this.firmenfreigabeButton.Location = new System.Drawing.Point(200, 1);
            this.firmenfreigabeButton.Name = "firmenfreigabeButton";
            this.firmenfreigabeButton.Size = new System.Drawing.Size(31, 23);
            this.firmenfreigabeButton.TabIndex = 6;
            this.firmenfreigabeButton.Text = "...";
            this.firmenfreigabeButton.UseVisualStyleBackColor = true;
            this.firmenfreigabeButton.Click += new System.EventHandler(this.FirmenfreigabeButton_Click);
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Location = new System.Drawing.Point(3, 6);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(76, 13);
            this.label30.TabIndex = 2;
            this.label30.Text = "Firmenfreigabe";
            // 
            // mailingPanel
            // 
            this.mailingPanel.Controls.Add(this.dsgvoCheckBox);
            this.mailingPanel.Controls.Add(this.label28);
            this.mailingPanel.Controls.Add(this.noWerbebriefeCheckBox);
            this.mailingPanel.Controls.Add(this.label27);
            this.mailingPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.mailingPanel.Location = new System.Drawing.Point(0, 165);
            this.mailingPanel.Name = "mailingPanel";
            this.mailingPanel.Size = new System.Drawing.Size(880, 56);
            this.mailingPanel.TabIndex = 13;
            // 
            // dsgvoCheckBox
            // 
            this.dsgvoCheckBox.AutoSize = true;
            this.dsgvoCheckBox.Location = new System.Drawing.Point(200, 33);
            this.dsgvoCheckBox.Name = "dsgvoCheckBox";
            this.dsgvoCheckBox.Size = new System.Drawing.Size(15, 14);
            this.dsgvoCheckBox.TabIndex = 3;
            this.dsgvoCheckBox.UseVisualStyleBackColor = true;
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Location = new System.Drawing.Point(3, 33);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(45, 13);
            this.label28.TabIndex = 2;
            this.label28.Text = "DSGVO";
            // 
            // noWerbebriefeCheckBox
            // 
            this.noWerbebriefeCheckBox.AutoSize = true;
            this.noWerbebriefeCheckBox.Location = new System.Drawing.Point(200, 7);
            this.noWerbebriefeCheckBox.Name = "noWerbebriefeCheckBox";
            this.noWerbebriefeCheckBox.Size = new System.Drawing.Size(15, 14);
            this.noWerbebriefeCheckBox.TabIndex = 1;
            this.noWerbebriefeCheckBox.UseVisualStyleBackColor = true;
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(3, 8);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(148, 13);
            this.label27.TabIndex = 0;
            this.label27.Text = "Keine Werbebriefe versenden";
            // 
            // vollmachtsdatenbankPanel
            // 
            this.vollmachtsdatenbankPanel.Controls.Add(this.label29);
            this.vollmachtsdatenbankPanel.Controls.Add(this.vollmachtsdatenbankDatumLabel);
            this.vollmachtsdatenbankPanel.Controls.Add(this.uebermittlungsdatumTxt);
            this.vollmachtsdatenbankPanel.Controls.Add(this.vollmachtsdatenbankDatumTxt);
            this.vollmachtsdatenbankPanel.Controls.Add(this.vollmachtsdatenbankRemoveBn);
            this.vollmachtsdatenbankPanel.Controls.Add(this.vollmachtsdatenbankLabel);
            this.vollmachtsdatenbankPanel.Controls.Add(this.vollmachtsdatenbankAddBn);
            this.vollmachtsdatenbankPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.vollmachtsdatenbankPanel.Location = new System.Drawing.Point(0, 80);
            this.vollmachtsdatenbankPanel.Name = "vollmachtsdatenbankPanel";
            this.vollmachtsdatenbankPanel.Size = new System.Drawing.Size(880, 85);
            this.vollmachtsdatenbankPanel.TabIndex = 3;
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Location = new System.Drawing.Point(3, 61);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(100, 13);
            this.label29.TabIndex = 5;
            this.label29.Text = "Übermittlungsdatum";
            // 
            // vollmachtsdatenbankDatumLabel
            // 
            this.vollmachtsdatenbankDatumLabel.AutoSize = true;
            this.vollmachtsdatenbankDatumLabel.Location = new System.Drawing.Point(3, 35);
            this.vollmachtsdatenbankDatumLabel.Name = "vollmachtsdatenbankDatumLabel";
            this.vollmachtsdatenbankDatumLabel.Size = new System.Drawing.Size(116, 13);
            this.vollmachtsdatenbankDatumLabel.TabIndex = 3;
            this.vollmachtsdatenbankDatumLabel.Text = "Unterzeichnungsdatum";
            // 
            // uebermittlungsdatumTxt
            // 
            this.uebermittlungsdatumTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uebermittlungsdatumTxt.Location = new System.Drawing.Point(200, 58);
            this.uebermittlungsdatumTxt.Name = "uebermittlungsdatumTxt";
            this.uebermittlungsdatumTxt.Size = new System.Drawing.Size(677, 20);
            this.uebermittlungsdatumTxt.TabIndex = 6;
            // 
            // vollmachtsdatenbankDatumTxt
            // 
            this.vollmachtsdatenbankDatumTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.natErrorProvider.SetIconAlignment(this.vollmachtsdatenbankDatumTxt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.vollmachtsdatenbankDatumTxt.Location = new System.Drawing.Point(200, 32);
            this.vollmachtsdatenbankDatumTxt.Name = "vollmachtsdatenbankDatumTxt";
            this.vollmachtsdatenbankDatumTxt.Size = new System.Drawing.Size(677, 20);
            this.vollmachtsdatenbankDatumTxt.TabIndex = 4;
            // 
            // vollmachtsdatenbankRemoveBn
            // 
            this.vollmachtsdatenbankRemoveBn.FlatAppearance.BorderSize = 0;
            this.vollmachtsdatenbankRemoveBn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.vollmachtsdatenbankRemoveBn.Image = global::Vallalia.Properties.Resources.Delete;
            this.vollmachtsdatenbankRemoveBn.Location = new System.Drawing.Point(221, 6);
            this.vollmachtsdatenbankRemoveBn.Name = "vollmachtsdatenbankRemoveBn";
            this.vollmachtsdatenbankRemoveBn.Size = new System.Drawing.Size(18, 18);
            this.vollmachtsdatenbankRemoveBn.TabIndex = 2;
            this.toolTip.SetToolTip(this.vollmachtsdatenbankRemoveBn, "Vollmachtsdatenbank Dokument\r\nentfernen");
            this.vollmachtsdatenbankRemoveBn.UseVisualStyleBackColor = true;
            this.vollmachtsdatenbankRemoveBn.Click += new System.EventHandler(this.VollmachtsdatenbankRemoveBn_Click);
            // 
            // vollmachtsdatenbankLabel
            // 
            this.vollmachtsdatenbankLabel.AutoSize = true;
            this.vollmachtsdatenbankLabel.Location = new System.Drawing.Point(3, 8);
            this.vollmachtsdatenbankLabel.Name = "vollmachtsdatenbankLabel";
            this.vollmachtsdatenbankLabel.Size = new System.Drawing.Size(109, 13);
            this.vollmachtsdatenbankLabel.TabIndex = 0;
            this.vollmachtsdatenbankLabel.Text = "Vollmachtsdatenbank";
            // 
            // vollmachtsdatenbankAddBn
            // 
            this.vollmachtsdatenbankAddBn.FlatAppearance.BorderSize = 0;
            this.vollmachtsdatenbankAddBn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.vollmachtsdatenbankAddBn.Image = global::Vallalia.Properties.Resources.AttachmentHS;
            this.vollmachtsdatenbankAddBn.Location = new System.Drawing.Point(200, 6);
            this.vollmachtsdatenbankAddBn.Name = "vollmachtsdatenbankAddBn";
            this.vollmachtsdatenbankAddBn.Size = new System.Drawing.Size(18, 18);
            this.vollmachtsdatenbankAddBn.TabIndex = 1;
            this.toolTip.SetToolTip(this.vollmachtsdatenbankAddBn, "Vollmachtsdatenbank Dokument \r\nhinzufügen oder ansehen");
            this.vollmachtsdatenbankAddBn.UseVisualStyleBackColor = true;
            this.vollmachtsdatenbankAddBn.Click += new System.EventHandler(this.VollmachtsdatenbankAddBn_Click);
            // 
            // zusatzinfoPanel
            // 
            this.zusatzinfoPanel.Controls.Add(this.zusatzinformationBn);
            this.zusatzinfoPanel.Controls.Add(this.label1);
            this.zusatzinfoPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.zusatzinfoPanel.Location = new System.Drawing.Point(0, 52);
            this.zusatzinfoPanel.Name = "zusatzinfoPanel";
            this.zusatzinfoPanel.Size = new System.Drawing.Size(880, 28);
            this.zusatzinfoPanel.TabIndex = 2;
            // 
            // zusatzinformationBn
            // 
            this.zusatzinformationBn.Location = new System.Drawing.Point(200, 3);
            this.zusatzinformationBn.Name = "zusatzinformationBn";
            this.zusatzinformationBn.Size = new System.Drawing.Size(31, 23);
            this.zusatzinformationBn.TabIndex = 3;
            this.zusatzinformationBn.Text = "...";
            this.zusatzinformationBn.Click += new System.EventHandler(this.ZusatzinformationBn_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(90, 13);
            this.label1.TabIndex = 8;
            this.label1.Text = "Zusatzinformation";
            // 
            // briefanredePanel
            // 
            this.briefanredePanel.Controls.Add(this.briefanrede2Lb);
            this.briefanredePanel.Controls.Add(this.briefanredeLb);
            this.briefanredePanel.Controls.Add(this.briefanrede2Cb);
            this.briefanredePanel.Controls.Add(this.briefanredeCb);
            this.briefanredePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.briefanredePanel.Location = new System.Drawing.Point(0, 0);
            this.briefanredePanel.Name = "briefanredePanel";
            this.briefanredePanel.Size = new System.Drawing.Size(880, 52);
            this.briefanredePanel.TabIndex = 1;
            // 
            // briefanrede2Lb
            // 
            this.briefanrede2Lb.AutoSize = true;
            this.briefanrede2Lb.Location = new System.Drawing.Point(3, 31);
            this.briefanrede2Lb.Name = "briefanrede2Lb";
            this.briefanrede2Lb.Size = new System.Drawing.Size(70, 13);
            this.briefanrede2Lb.TabIndex = 2;
            this.briefanrede2Lb.Text = "Briefanrede 2";
            // 
            // briefanredeLb
            // 
            this.briefanredeLb.AutoSize = true;
            this.briefanredeLb.Location = new System.Drawing.Point(3, 5);
            this.briefanredeLb.Name = "briefanredeLb";
            this.briefanredeLb.Size = new System.Drawing.Size(61, 13);
            this.briefanredeLb.TabIndex = 0;
            this.briefanredeLb.Text = "Briefanrede";
            // 
            // briefanrede2Cb
            // 
            this.briefanrede2Cb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.briefanrede2Cb.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.briefanrede2Cb.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.briefanrede2Cb.FormattingEnabled = true;
            this.briefanrede2Cb.Items.AddRange(new object[] {
            "",
            "r Herr *,",
            " Frau *,",
            " Damen und Herren,",
            " Familie,"});
            this.briefanrede2Cb.Location = new System.Drawing.Point(200, 28);
            this.briefanrede2Cb.MaxLength = 50;
            this.briefanrede2Cb.Name = "briefanrede2Cb";
            this.briefanrede2Cb.Size = new System.Drawing.Size(677, 21);
            this.briefanrede2Cb.TabIndex = 2;
            // 
            // briefanredeCb
            // 
            this.briefanredeCb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.briefanredeCb.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.briefanredeCb.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.briefanredeCb.FormattingEnabled = true;
            this.briefanredeCb.Items.AddRange(new object[] {
            "",
            "r Herr *,",
            " Frau *,",
            " Damen und Herren,",
            " Familie,"});
            this.briefanredeCb.Location = new System.Drawing.Point(200, 3);
            this.briefanredeCb.MaxLength = 50;
            this.briefanredeCb.Name = "briefanredeCb";
            this.briefanredeCb.Size = new System.Drawing.Size(677, 21);
            this.briefanredeCb.TabIndex = 1;
            // 
            // syncLockPanel
            // 
            this.syncLockPanel.Controls.Add(this.importinformationenButton);
            this.syncLockPanel.Controls.Add(this.firmaLb);
            this.syncLockPanel.Controls.Add(this.adresscodeLb);
            this.syncLockPanel.Controls.Add(this.firmaTxt);
            this.syncLockPanel.Controls.Add(this.adresscodeTxt);
            this.syncLockPanel.Controls.Add(this.syncLockCb);
            this.syncLockPanel.Controls.Add(this.syncLb);
            this.syncLockPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.syncLockPanel.Location = new System.Drawing.Point(3, 3);
            this.syncLockPanel.Name = "syncLockPanel";
            this.syncLockPanel.Size = new System.Drawing.Size(897, 28);
            this.syncLockPanel.TabIndex = 2;
            // 
            // importinformationenButton
            // 
            this.importinformationenButton.Location = new System.Drawing.Point(555, 3);
            this.importinformationenButton.Name = "importinformationenButton";
            this.importinformationenButton.Size = new System.Drawing.Size(31, 23);
            this.importinformationenButton.TabIndex = 9;
            this.importinformationenButton.Text = "...";
            this.importinformationenButton.UseVisualStyleBackColor = true;
            this.importinformationenButton.Visible = false;
            this.importinformationenButton.Click += new System.EventHandler(this.ImportinformationenButton_Click);
            // 
            // firmaLb
            // 
            this.firmaLb.AutoSize = true;
            this.firmaLb.Location = new System.Drawing.Point(461, 8);
            this.firmaLb.Name = "firmaLb";
            this.firmaLb.Size = new System.Drawing.Size(32, 13);
            this.firmaLb.TabIndex = 8;
            this.firmaLb.Text = "Firma";
            // 
            // adresscodeLb
            // 
            this.adresscodeLb.AutoSize = true;
            this.adresscodeLb.Location = new System.Drawing.Point(221, 8);
            this.adresscodeLb.Name = "adresscodeLb";
            this.adresscodeLb.Size = new System.Drawing.Size(128, 13);
            this.adresscodeLb.TabIndex = 7;
            this.adresscodeLb.Text = "Vorprogramm Adresscode";
            // 
            // firmaTxt
            // 
            this.firmaTxt.Location = new System.Drawing.Point(499, 5);
            this.firmaTxt.Name = "firmaTxt";
            this.firmaTxt.ReadOnly = true;
            this.firmaTxt.Size = new System.Drawing.Size(50, 20);
            this.firmaTxt.TabIndex = 6;
            // 
            // adresscodeTxt
            // 
            this.adresscodeTxt.Location = new System.Drawing.Point(355, 5);
            this.adresscodeTxt.Name = "adresscodeTxt";
            this.adresscodeTxt.ReadOnly = true;
            this.adresscodeTxt.Size = new System.Drawing.Size(100, 20);
            this.adresscodeTxt.TabIndex = 5;
            // 
            // syncLockCb
            // 
            this.syncLockCb.AutoSize = true;
            this.syncLockCb.Location = new System.Drawing.Point(200, 8);
            this.syncLockCb.Name = "syncLockCb";
            this.syncLockCb.Size = new System.Drawing.Size(15, 14);
            this.syncLockCb.TabIndex = 4;
            this.syncLockCb.UseVisualStyleBackColor = true;
            this.syncLockCb.CheckedChanged += new System.EventHandler(this.SyncLockCb_CheckedChanged);
            // 
            // syncLb
            // 
            this.syncLb.AutoSize = true;
            this.syncLb.Location = new System.Drawing.Point(3, 8);
            this.syncLb.Name = "syncLb";
            this.syncLb.Size = new System.Drawing.Size(123, 13);
            this.syncLb.TabIndex = 0;
            this.syncLb.Text = "Synchronisation gesperrt";
            // 
            // anschriftenTabPage
            // 
            this.anschriftenTabPage.Controls.Add(this.personAnschriftenControl);
            this.anschriftenTabPage.Location = new System.Drawing.Point(4, 23);
            this.anschriftenTabPage.Name = "anschriftenTabPage";
            this.anschriftenTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.anschriftenTabPage.Size = new System.Drawing.Size(903, 1020);
            this.anschriftenTabPage.TabIndex = 5;
            this.anschriftenTabPage.Text = "Anschriften";
            this.anschriftenTabPage.UseVisualStyleBackColor = true;
            // 
            // personAnschriftenControl
            // 
            this.personAnschriftenControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.personAnschriftenControl.Location = new System.Drawing.Point(3, 3);
            this.personAnschriftenControl.Name = "personAnschriftenControl";
            this.personAnschriftenControl.Size = new System.Drawing.Size(897, 1014);
            this.personAnschriftenControl.TabIndex = 0;
            // 
            // natEhegatteTabPage
            // 
            this.natEhegatteTabPage.AutoScroll = true;
            this.natEhegatteTabPage.Controls.Add(this.natEhegattePersonSimpleControl);
            this.natEhegatteTabPage.Controls.Add(this.panel1);
            this.natEhegatteTabPage.Location = new System.Drawing.Point(4, 23);
            this.natEhegatteTabPage.Name = "natEhegatteTabPage";
            this.natEhegatteTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.natEhegatteTabPage.Size = new System.Drawing.Size(903, 1020);
            this.natEhegatteTabPage.TabIndex = 7;
            this.natEhegatteTabPage.Text = "Ehegatte/Lebenspartner(in)";
            this.natEhegatteTabPage.UseVisualStyleBackColor = true;
            // 
            // natEhegattePersonSimpleControl
            // 
            this.natEhegattePersonSimpleControl.Anschriftstyp = EditPersonSimpleControl.Anschriftstypen.Keine;
            this.natEhegattePersonSimpleControl.AutoSize = true;
            this.natEhegattePersonSimpleControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.natEhegattePersonSimpleControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.natEhegattePersonSimpleControl.Location = new System.Drawing.Point(3, 66);
            this.natEhegattePersonSimpleControl.MinimumSize = new System.Drawing.Size(284, 325);
            this.natEhegattePersonSimpleControl.Name = "natEhegattePersonSimpleControl";
            this.natEhegattePersonSimpleControl.Size = new System.Drawing.Size(897, 577);
            this.natEhegattePersonSimpleControl.TabIndex = 0;
            this.natEhegattePersonSimpleControl.VisibleErweitertePersonendaten = true;
            this.natEhegattePersonSimpleControl.VisibleKontakte = false;
            this.natEhegattePersonSimpleControl.VisibleTitle = true;
            this.natEhegattePersonSimpleControl.ChangedChanged += new System.EventHandler(this.NatEhegattePersonSimpleControl_ChangedChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.natEhegatteGrid);
            this.panel1.Controls.Add(this.natEhegatteToolStrip);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(897, 63);
            this.panel1.TabIndex = 1;
            // 
            // natEhegatteGrid
            // 
            this.natEhegatteGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.natEhegatteGrid.AllowEditing = false;
            this.natEhegatteGrid.AutoGenerateColumns = false;
            this.natEhegatteGrid.ColumnInfo = "4,0,0,0,0,85,Columns:0{Width:20;}\t1{Width:120;Name:\"Name1\";Caption:\"Name\";}\t2{Wid" +
    "th:120;Name:\"Vorname1\";Caption:\"Vorname\";}\t3{Width:17;}\t";
            this.natEhegatteGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.natEhegatteGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.natEhegatteGrid.ExtendLastCol = true;
            this.natEhegatteGrid.Location = new System.Drawing.Point(0, 25);
            this.natEhegatteGrid.Name = "natEhegatteGrid";
            this.natEhegatteGrid.Rows.Count = 2;
            this.natEhegatteGrid.Rows.DefaultSize = 17;
            this.natEhegatteGrid.Size = new System.Drawing.Size(897, 38);
            this.natEhegatteGrid.StyleInfo = resources.GetString("natEhegatteGrid.StyleInfo");
            this.natEhegatteGrid.TabIndex = 1;
            this.natEhegatteGrid.AfterDataRefresh += new System.ComponentModel.ListChangedEventHandler(this.NatEhegatteGrid_AfterDataRefresh);
            // 
            // natEhegatteToolStrip
            // 
            this.natEhegatteToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.natEhegatteToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.natEhegatteAddStripBn,
            this.natEhegatteRemoveStripBn});
            this.natEhegatteToolStrip.Location = new System.Drawing.Point(0, 0);
            this.natEhegatteToolStrip.Name = "natEhegatteToolStrip";
            this.natEhegatteToolStrip.Size = new System.Drawing.Size(897, 25);
            this.natEhegatteToolStrip.TabIndex = 0;
            this.natEhegatteToolStrip.Text = "toolStrip1";
            // 
            // natEhegatteAddStripBn
            // 
            this.natEhegatteAddStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.natEhegatteAddStripBn.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.natEhegatteAddNewStripBn,
            this.natEhegatteAddExistingStripBn});
            this.natEhegatteAddStripBn.Image = global::Vallalia.Properties.Resources.NewDocument;
            this.natEhegatteAddStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.natEhegatteAddStripBn.Name = "natEhegatteAddStripBn";
            this.natEhegatteAddStripBn.Size = new System.Drawing.Size(29, 22);
            this.natEhegatteAddStripBn.Text = "Ehegatten zuweisen";
            // 
            // natEhegatteAddNewStripBn
            // 
            this.natEhegatteAddNewStripBn.Name = "natEhegatteAddNewStripBn";
            this.natEhegatteAddNewStripBn.Size = new System.Drawing.Size(298, 22);
            this.natEhegatteAddNewStripBn.Text = "Neuen Ehegatten aufnehmen";
            this.natEhegatteAddNewStripBn.Click += new System.EventHandler(this.NatEhegatteAddNewStripBn_Click);
            // 
            // natEhegatteAddExistingStripBn
            // 
            this.natEhegatteAddExistingStripBn.Name = "natEhegatteAddExistingStripBn";
            this.natEhegatteAddExistingStripBn.Size = new System.Drawing.Size(298, 22);
            this.natEhegatteAddExistingStripBn.Text = "Bestehende Person als Ehegatten zuweisen";
            this.natEhegatteAddExistingStripBn.Click += new System.EventHandler(this.NatEhegatteAddExistingStripBn_Click);
            // 
            // natEhegatteRemoveStripBn
            // 
            this.natEhegatteRemoveStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.natEhegatteRemoveStripBn.Image = global::Vallalia.Properties.Resources.Delete;
            this.natEhegatteRemoveStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.natEhegatteRemoveStripBn.Name = "natEhegatteRemoveStripBn";
            this.natEhegatteRemoveStripBn.Size = new System.Drawing.Size(23, 22);
            this.natEhegatteRemoveStripBn.Text = "Ehegatte entfernen";
            this.natEhegatteRemoveStripBn.Click += new System.EventHandler(this.NatEhegatteRemoveStripBn_Click);
            // 
            // natKinderTabPage
            // 
            this.natKinderTabPage.Controls.Add(this.personKinderControl);
            this.natKinderTabPage.Location = new System.Drawing.Point(4, 23);
            this.natKinderTabPage.Name = "natKinderTabPage";
            this.natKinderTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.natKinderTabPage.Size = new System.Drawing.Size(903, 1020);
            this.natKinderTabPage.TabIndex = 4;
            this.natKinderTabPage.Text = "Kinder";
            this.natKinderTabPage.UseVisualStyleBackColor = true;
            // 
            // personKinderControl
            // 
            this.personKinderControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.personKinderControl.Location = new System.Drawing.Point(3, 3);
            this.personKinderControl.Name = "personKinderControl";
            this.personKinderControl.Size = new System.Drawing.Size(897, 1014);
            this.personKinderControl.TabIndex = 0;
            this.personKinderControl.KindChanged += new System.EventHandler(this.PersonKinderControl_KindChanged);
            // 
            // bankverbindungTabPage
            // 
            this.bankverbindungTabPage.Controls.Add(this.personBankverbindungenControl);
            this.bankverbindungTabPage.Location = new System.Drawing.Point(4, 23);
            this.bankverbindungTabPage.Name = "bankverbindungTabPage";
            this.bankverbindungTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.bankverbindungTabPage.Size = new System.Drawing.Size(903, 1020);
            this.bankverbindungTabPage.TabIndex = 1;
            this.bankverbindungTabPage.Text = "Bankverbindungen";
            this.bankverbindungTabPage.UseVisualStyleBackColor = true;
            // 
            // personBankverbindungenControl
            // 
            this.personBankverbindungenControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.personBankverbindungenControl.Location = new System.Drawing.Point(3, 3);
            this.personBankverbindungenControl.Name = "personBankverbindungenControl";
            this.personBankverbindungenControl.SelectedBankverbindungId = ((long)(0));
            this.personBankverbindungenControl.Size = new System.Drawing.Size(897, 1014);
            this.personBankverbindungenControl.TabIndex = 0;
            // 
            // kontakteTabPage
            // 
            this.kontakteTabPage.Controls.Add(this.personKontakteControl);
            this.kontakteTabPage.Location = new System.Drawing.Point(4, 23);
            this.kontakteTabPage.Name = "kontakteTabPage";
            this.kontakteTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.kontakteTabPage.Size = new System.Drawing.Size(903, 1020);
            this.kontakteTabPage.TabIndex = 2;
            this.kontakteTabPage.Text = "Kommunikationsverbindungen";
            this.kontakteTabPage.UseVisualStyleBackColor = true;
            // 
            // personKontakteControl
            // 
            this.personKontakteControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.personKontakteControl.KontaktArt = Vallalia.Kontaktarten.Firmenverbindung;
            this.personKontakteControl.Location = new System.Drawing.Point(3, 3);
            this.personKontakteControl.Name = "personKontakteControl";
            this.personKontakteControl.SelectedKontaktId = ((long)(0));
            this.personKontakteControl.Size = new System.Drawing.Size(897, 1014);
            this.personKontakteControl.TabIndex = 0;
            // 
            // steuernTabPage
            // 
            this.steuernTabPage.Controls.Add(this.personSteuernControl);
            this.steuernTabPage.Controls.Add(this.natSteuerIdControl);
            this.steuernTabPage.Location = new System.Drawing.Point(4, 23);
            this.steuernTabPage.Name = "steuernTabPage";
            this.steuernTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.steuernTabPage.Size = new System.Drawing.Size(903, 1020);
            this.steuernTabPage.TabIndex = 6;
            this.steuernTabPage.Text = "Steuern";
            this.steuernTabPage.UseVisualStyleBackColor = true;
            // 
            // personSteuernControl
            // 
            this.personSteuernControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.personSteuernControl.Location = new System.Drawing.Point(3, 48);
            this.personSteuernControl.Name = "personSteuernControl";
            this.personSteuernControl.Size = new System.Drawing.Size(897, 969);
            this.personSteuernControl.SteuerArt = Vallalia.Steuerarten.Unbekannt;
            this.personSteuernControl.TabIndex = 1;
            this.personSteuernControl.Text = "editPersonSteuernControl1";
            // 
            // natSteuerIdControl
            // 
            this.natSteuerIdControl.AutoSize = true;
            this.natSteuerIdControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.natSteuerIdControl.Controls.Add(this.panel2);
            this.natSteuerIdControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.natSteuerIdControl.Location = new System.Drawing.Point(3, 3);
            this.natSteuerIdControl.Name = "natSteuerIdControl";
            this.natSteuerIdControl.Size = new System.Drawing.Size(897, 45);
            this.natSteuerIdControl.TabIndex = 0;
            this.natSteuerIdControl.Text = "Steuer-Identifikationsnummer";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.vdbSteuerIdPictureBox);
            this.panel2.Controls.Add(this.natSteuerIdTxt);
            this.panel2.Controls.Add(this.natSteuerIdLb);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 19);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(897, 26);
            this.panel2.TabIndex = 2;
            // 
            // vdbSteuerIdPictureBox
            // 
            this.vdbSteuerIdPictureBox.Image = global::Vallalia.Properties.Resources.vdb;
            this.vdbSteuerIdPictureBox.Location = new System.Drawing.Point(123, 6);
            this.vdbSteuerIdPictureBox.Name = "vdbSteuerIdPictureBox";
            this.vdbSteuerIdPictureBox.Size = new System.Drawing.Size(11, 11);
            this.vdbSteuerIdPictureBox.TabIndex = 13;
            this.vdbSteuerIdPictureBox.TabStop = false;
            this.toolTip.SetToolTip(this.vdbSteuerIdPictureBox, "Vollmachtsdatenbank relevant");
            // 
            // natSteuerIdTxt
            // 
            this.natSteuerIdTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.errorProvider.SetIconAlignment(this.natSteuerIdTxt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.natErrorProvider.SetIconAlignment(this.natSteuerIdTxt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.natSteuerIdTxt.Location = new System.Drawing.Point(203, 3);
            this.natSteuerIdTxt.MaxLength = 14;
            this.natSteuerIdTxt.Name = "natSteuerIdTxt";
            this.natSteuerIdTxt.Size = new System.Drawing.Size(694, 20);
            this.natSteuerIdTxt.TabIndex = 1;
            // 
            // natSteuerIdLb
            // 
            this.natSteuerIdLb.AutoSize = true;
            this.natSteuerIdLb.Location = new System.Drawing.Point(6, 6);
            this.natSteuerIdLb.Name = "natSteuerIdLb";
            this.natSteuerIdLb.Size = new System.Drawing.Size(118, 13);
            this.natSteuerIdLb.TabIndex = 0;
            this.natSteuerIdLb.Text = "Steuer-Identifikationsnr.";
            // 
            // zisTabPage
            // 
            this.zisTabPage.Controls.Add(this.zisSplitContainer);
            this.zisTabPage.Location = new System.Drawing.Point(4, 23);
            this.zisTabPage.Name = "zisTabPage";
            this.zisTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.zisTabPage.Size = new System.Drawing.Size(903, 1020);
            this.zisTabPage.TabIndex = 10;
            this.zisTabPage.Text = "ZIS";
            this.zisTabPage.UseVisualStyleBackColor = true;
            // 
            // zisSplitContainer
            // 
            this.zisSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.zisSplitContainer.Location = new System.Drawing.Point(3, 3);
            this.zisSplitContainer.Name = "zisSplitContainer";
            this.zisSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // zisSplitContainer.Panel1
            // 
            this.zisSplitContainer.Panel1.Controls.Add(this.kundenInfoGruppenPersonControl1);
            // 
            // zisSplitContainer.Panel2
            // 
            this.zisSplitContainer.Panel2.Controls.Add(this.editKundeninfoPersonControl);
            this.zisSplitContainer.Size = new System.Drawing.Size(897, 1014);
            this.zisSplitContainer.SplitterDistance = 213;
            this.zisSplitContainer.TabIndex = 0;
            // 
            // kundenInfoGruppenPersonControl1
            // 
            this.kundenInfoGruppenPersonControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kundenInfoGruppenPersonControl1.Location = new System.Drawing.Point(0, 0);
            this.kundenInfoGruppenPersonControl1.Name = "kundenInfoGruppenPersonControl1";
            this.kundenInfoGruppenPersonControl1.Size = new System.Drawing.Size(897, 213);
            this.kundenInfoGruppenPersonControl1.TabIndex = 0;
            this.kundenInfoGruppenPersonControl1.SelectionChangedHauptgruppe += new System.EventHandler(this.KundenInfoGruppenPersonControl_SelectionChangedHauptgruppe);
            // 
            // editKundeninfoPersonControl
            // 
            this.editKundeninfoPersonControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.editKundeninfoPersonControl.Location = new System.Drawing.Point(0, 0);
            this.editKundeninfoPersonControl.Name = "editKundeninfoPersonControl";
            this.editKundeninfoPersonControl.ReadOnly = false;
            this.editKundeninfoPersonControl.Size = new System.Drawing.Size(897, 797);
            this.editKundeninfoPersonControl.TabIndex = 0;
            // 
            // reweTabPage
            // 
            this.reweTabPage.Controls.Add(this.reweEditBaseControl);
            this.reweTabPage.Location = new System.Drawing.Point(4, 23);
            this.reweTabPage.Name = "reweTabPage";
            this.reweTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.reweTabPage.Size = new System.Drawing.Size(903, 1020);
            this.reweTabPage.TabIndex = 11;
            this.reweTabPage.Text = "Rechnungswesen";
            this.reweTabPage.UseVisualStyleBackColor = true;
            // 
            // reweEditBaseControl
            // 
            this.reweEditBaseControl.Controls.Add(this.ustidTextBox);
            this.reweEditBaseControl.Controls.Add(this.zahlungsmethodeComboBox);
            this.reweEditBaseControl.Controls.Add(this.label9);
            this.reweEditBaseControl.Controls.Add(this.versandartComboBox);
            this.reweEditBaseControl.Controls.Add(this.label11);
            this.reweEditBaseControl.Controls.Add(this.preisgruppeComboBox);
            this.reweEditBaseControl.Controls.Add(this.label10);
            this.reweEditBaseControl.Controls.Add(this.steuerbefreiungCheckBox);
            this.reweEditBaseControl.Controls.Add(this.label12);
            this.reweEditBaseControl.Controls.Add(this.skonti4ProzentTextBox);
            this.reweEditBaseControl.Controls.Add(this.mandatsreferenzTextBox);
            this.reweEditBaseControl.Controls.Add(this.skonti3ProzentTextBox);
            this.reweEditBaseControl.Controls.Add(this.label13);
            this.reweEditBaseControl.Controls.Add(this.skonti2ProzentTextBox);
            this.reweEditBaseControl.Controls.Add(this.lastschriftDatumTextBox);
            this.reweEditBaseControl.Controls.Add(this.skonti1ProzentTextBox);
            this.reweEditBaseControl.Controls.Add(this.label14);
            this.reweEditBaseControl.Controls.Add(this.faxnummerTextBox);
            this.reweEditBaseControl.Controls.Add(this.nettotageTextBox);
            this.reweEditBaseControl.Controls.Add(this.emailTextBox);
            this.reweEditBaseControl.Controls.Add(this.label16);
            this.reweEditBaseControl.Controls.Add(this.rabattTextBox);
            this.reweEditBaseControl.Controls.Add(this.label15);
            this.reweEditBaseControl.Controls.Add(this.skonti4TageTextBox);
            this.reweEditBaseControl.Controls.Add(this.label18);
            this.reweEditBaseControl.Controls.Add(this.label21);
            this.reweEditBaseControl.Controls.Add(this.skonti1TageTextBox);
            this.reweEditBaseControl.Controls.Add(this.skonti3TageTextBox);
            this.reweEditBaseControl.Controls.Add(this.label20);
            this.reweEditBaseControl.Controls.Add(this.label25);
            this.reweEditBaseControl.Controls.Add(this.label17);
            this.reweEditBaseControl.Controls.Add(this.label19);
            this.reweEditBaseControl.Controls.Add(this.label22);
            this.reweEditBaseControl.Controls.Add(this.label26);
            this.reweEditBaseControl.Controls.Add(this.skonti2TageTextBox);
            this.reweEditBaseControl.Controls.Add(this.label24);
            this.reweEditBaseControl.Controls.Add(this.label23);
            this.reweEditBaseControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.reweEditBaseControl.Location = new System.Drawing.Point(3, 3);
            this.reweEditBaseControl.Name = "reweEditBaseControl";
            this.reweEditBaseControl.Size = new System.Drawing.Size(897, 1014);
            this.reweEditBaseControl.TabIndex = 6;
            this.reweEditBaseControl.Text = "Rechnungswesen";
            // 
            // ustidTextBox
            // 
            this.ustidTextBox.Location = new System.Drawing.Point(179, 22);
            this.ustidTextBox.MaxLength = 14;
            this.ustidTextBox.Name = "ustidTextBox";
            this.ustidTextBox.Size = new System.Drawing.Size(100, 20);
            this.ustidTextBox.TabIndex = 1;
            // 
            // zahlungsmethodeComboBox
            // 
            this.zahlungsmethodeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.zahlungsmethodeComboBox.FormattingEnabled = true;
            this.zahlungsmethodeComboBox.Location = new System.Drawing.Point(179, 48);
            this.zahlungsmethodeComboBox.Name = "zahlungsmethodeComboBox";
            this.zahlungsmethodeComboBox.Size = new System.Drawing.Size(133, 21);
            this.zahlungsmethodeComboBox.TabIndex = 3;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(3, 25);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(43, 13);
            this.label9.TabIndex = 0;
            this.label9.Text = "UST-ID";
            // 
            // versandartComboBox
            // 
            this.versandartComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.versandartComboBox.FormattingEnabled = true;
            this.versandartComboBox.Location = new System.Drawing.Point(179, 362);
            this.versandartComboBox.Name = "versandartComboBox";
            this.versandartComboBox.Size = new System.Drawing.Size(133, 21);
            this.versandartComboBox.TabIndex = 0;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(3, 78);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(86, 13);
            this.label11.TabIndex = 4;
            this.label11.Text = "Mandatsreferenz";
            // 
            // preisgruppeComboBox
            // 
            this.preisgruppeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.preisgruppeComboBox.FormattingEnabled = true;
            this.preisgruppeComboBox.Location = new System.Drawing.Point(179, 283);
            this.preisgruppeComboBox.Name = "preisgruppeComboBox";
            this.preisgruppeComboBox.Size = new System.Drawing.Size(133, 21);
            this.preisgruppeComboBox.TabIndex = 31;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(3, 51);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(92, 13);
            this.label10.TabIndex = 2;
            this.label10.Text = "Zahlungsmethode";
            // 
            // steuerbefreiungCheckBox
            // 
            this.steuerbefreiungCheckBox.AutoSize = true;
            this.steuerbefreiungCheckBox.Location = new System.Drawing.Point(241, 129);
            this.steuerbefreiungCheckBox.Name = "steuerbefreiungCheckBox";
            this.steuerbefreiungCheckBox.Size = new System.Drawing.Size(101, 17);
            this.steuerbefreiungCheckBox.TabIndex = 11;
            this.steuerbefreiungCheckBox.Text = "Steuerbefreiung";
            this.steuerbefreiungCheckBox.UseVisualStyleBackColor = true;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(3, 104);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(89, 13);
            this.label12.TabIndex = 6;
            this.label12.Text = "Lastschrift-Datum";
            // 
            // skonti4ProzentTextBox
            // 
            this.skonti4ProzentTextBox.Location = new System.Drawing.Point(259, 231);
            this.skonti4ProzentTextBox.MaxLength = 5;
            this.skonti4ProzentTextBox.Name = "skonti4ProzentTextBox";
            this.skonti4ProzentTextBox.Size = new System.Drawing.Size(53, 20);
            this.skonti4ProzentTextBox.TabIndex = 27;
            // 
            // mandatsreferenzTextBox
            // 
            this.mandatsreferenzTextBox.Location = new System.Drawing.Point(179, 75);
            this.mandatsreferenzTextBox.MaxLength = 35;
            this.mandatsreferenzTextBox.Name = "mandatsreferenzTextBox";
            this.mandatsreferenzTextBox.Size = new System.Drawing.Size(100, 20);
            this.mandatsreferenzTextBox.TabIndex = 5;
            // 
            // skonti3ProzentTextBox
            // 
            this.skonti3ProzentTextBox.Location = new System.Drawing.Point(259, 205);
            this.skonti3ProzentTextBox.MaxLength = 5;
            this.skonti3ProzentTextBox.Name = "skonti3ProzentTextBox";
            this.skonti3ProzentTextBox.Size = new System.Drawing.Size(53, 20);
            this.skonti3ProzentTextBox.TabIndex = 23;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(3, 130);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(61, 13);
            this.label13.TabIndex = 8;
            this.label13.Text = "Netto-Tage";
            // 
            // skonti2ProzentTextBox
            // 
            this.skonti2ProzentTextBox.Location = new System.Drawing.Point(259, 179);
            this.skonti2ProzentTextBox.MaxLength = 5;
            this.skonti2ProzentTextBox.Name = "skonti2ProzentTextBox";
            this.skonti2ProzentTextBox.Size = new System.Drawing.Size(53, 20);
            this.skonti2ProzentTextBox.TabIndex = 19;
            // 
            // lastschriftDatumTextBox
            // 
            this.lastschriftDatumTextBox.Location = new System.Drawing.Point(179, 101);
            this.lastschriftDatumTextBox.MaxLength = 10;
            this.lastschriftDatumTextBox.Name = "lastschriftDatumTextBox";
            this.lastschriftDatumTextBox.Size = new System.Drawing.Size(100, 20);
            this.lastschriftDatumTextBox.TabIndex = 7;
            // 
            // skonti1ProzentTextBox
            // 
            this.skonti1ProzentTextBox.Location = new System.Drawing.Point(259, 153);
            this.skonti1ProzentTextBox.MaxLength = 5;
            this.skonti1ProzentTextBox.Name = "skonti1ProzentTextBox";
            this.skonti1ProzentTextBox.Size = new System.Drawing.Size(53, 20);
            this.skonti1ProzentTextBox.TabIndex = 15;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(3, 156);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(65, 13);
            this.label14.TabIndex = 12;
            this.label14.Text = "Skonti Tage";
            // 
            // faxnummerTextBox
            // 
            this.faxnummerTextBox.Location = new System.Drawing.Point(179, 336);
            this.faxnummerTextBox.MaxLength = 64;
            this.faxnummerTextBox.Name = "faxnummerTextBox";
            this.faxnummerTextBox.Size = new System.Drawing.Size(250, 20);
            this.faxnummerTextBox.TabIndex = 35;
            // 
            // nettotageTextBox
            // 
            this.nettotageTextBox.Location = new System.Drawing.Point(179, 127);
            this.nettotageTextBox.MaxLength = 3;
            this.nettotageTextBox.Name = "nettotageTextBox";
            this.nettotageTextBox.Size = new System.Drawing.Size(53, 20);
            this.nettotageTextBox.TabIndex = 9;
            // 
            // emailTextBox
            // 
            this.emailTextBox.Location = new System.Drawing.Point(179, 310);
            this.emailTextBox.MaxLength = 64;
            this.emailTextBox.Name = "emailTextBox";
            this.emailTextBox.Size = new System.Drawing.Size(250, 20);
            this.emailTextBox.TabIndex = 33;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(3, 182);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(65, 13);
            this.label16.TabIndex = 16;
            this.label16.Text = "Skonti Tage";
            // 
            // rabattTextBox
            // 
            this.rabattTextBox.Location = new System.Drawing.Point(179, 257);
            this.rabattTextBox.MaxLength = 5;
            this.rabattTextBox.Name = "rabattTextBox";
            this.rabattTextBox.Size = new System.Drawing.Size(53, 20);
            this.rabattTextBox.TabIndex = 29;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(238, 156);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(15, 13);
            this.label15.TabIndex = 14;
            this.label15.Text = "%";
            // 
            // skonti4TageTextBox
            // 
            this.skonti4TageTextBox.Location = new System.Drawing.Point(179, 231);
            this.skonti4TageTextBox.MaxLength = 3;
            this.skonti4TageTextBox.Name = "skonti4TageTextBox";
            this.skonti4TageTextBox.Size = new System.Drawing.Size(53, 20);
            this.skonti4TageTextBox.TabIndex = 25;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(3, 208);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(65, 13);
            this.label18.TabIndex = 20;
            this.label18.Text = "Skonti Tage";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(238, 234);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(15, 13);
            this.label21.TabIndex = 26;
            this.label21.Text = "%";
            // 
            // skonti1TageTextBox
            // 
            this.skonti1TageTextBox.Location = new System.Drawing.Point(179, 153);
            this.skonti1TageTextBox.MaxLength = 3;
            this.skonti1TageTextBox.Name = "skonti1TageTextBox";
            this.skonti1TageTextBox.Size = new System.Drawing.Size(53, 20);
            this.skonti1TageTextBox.TabIndex = 13;
            // 
            // skonti3TageTextBox
            // 
            this.skonti3TageTextBox.Location = new System.Drawing.Point(179, 205);
            this.skonti3TageTextBox.MaxLength = 3;
            this.skonti3TageTextBox.Name = "skonti3TageTextBox";
            this.skonti3TageTextBox.Size = new System.Drawing.Size(53, 20);
            this.skonti3TageTextBox.TabIndex = 21;
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(3, 234);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(65, 13);
            this.label20.TabIndex = 24;
            this.label20.Text = "Skonti Tage";
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(3, 339);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(61, 13);
            this.label25.TabIndex = 34;
            this.label25.Text = "Faxnummer";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(238, 182);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(15, 13);
            this.label17.TabIndex = 18;
            this.label17.Text = "%";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(238, 208);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(15, 13);
            this.label19.TabIndex = 22;
            this.label19.Text = "%";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(3, 260);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(56, 13);
            this.label22.TabIndex = 28;
            this.label22.Text = "Rabatt (%)";
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(3, 365);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(58, 13);
            this.label26.TabIndex = 36;
            this.label26.Text = "Versandart";
            // 
            // skonti2TageTextBox
            // 
            this.skonti2TageTextBox.Location = new System.Drawing.Point(179, 179);
            this.skonti2TageTextBox.MaxLength = 3;
            this.skonti2TageTextBox.Name = "skonti2TageTextBox";
            this.skonti2TageTextBox.Size = new System.Drawing.Size(53, 20);
            this.skonti2TageTextBox.TabIndex = 17;
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(3, 313);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(73, 13);
            this.label24.TabIndex = 32;
            this.label24.Text = "E-Mailadresse";
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(3, 286);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(63, 13);
            this.label23.TabIndex = 30;
            this.label23.Text = "Preisgruppe";
            // 
            // korrespondenzadressenTabPage
            // 
            this.korrespondenzadressenTabPage.Controls.Add(this.editKorrespondenzadressenControl);
            this.korrespondenzadressenTabPage.Location = new System.Drawing.Point(4, 23);
            this.korrespondenzadressenTabPage.Name = "korrespondenzadressenTabPage";
            this.korrespondenzadressenTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.korrespondenzadressenTabPage.Size = new System.Drawing.Size(903, 1020);
            this.korrespondenzadressenTabPage.TabIndex = 12;
            this.korrespondenzadressenTabPage.Text = "Korrespondenzadressen";
            this.korrespondenzadressenTabPage.UseVisualStyleBackColor = true;
            // 
            // editKorrespondenzadressenControl
            // 
            this.editKorrespondenzadressenControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.editKorrespondenzadressenControl.Location = new System.Drawing.Point(3, 3);
            this.editKorrespondenzadressenControl.Name = "editKorrespondenzadressenControl";
            this.editKorrespondenzadressenControl.Size = new System.Drawing.Size(897, 1014);
            this.editKorrespondenzadressenControl.TabIndex = 0;
            this.editKorrespondenzadressenControl.Text = "Korrespondenzadressen";
            // 
            // errorGrid
            // 
            this.errorGrid.AllowEditing = false;
            this.errorGrid.AutoGenerateColumns = false;
            this.errorGrid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromTop;
            this.errorGrid.ColumnInfo = resources.GetString("errorGrid.ColumnInfo");
            this.errorGrid.DataSource = this.errorsBindingSource;
            this.errorGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.errorGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.errorGrid.ExtendLastCol = true;
            this.errorGrid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.errorGrid.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
            this.errorGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
            this.errorGrid.Location = new System.Drawing.Point(0, 0);
            this.errorGrid.Name = "errorGrid";
            this.errorGrid.Rows.Count = 1;
            this.errorGrid.Rows.DefaultSize = 17;
            this.errorGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.errorGrid.ShowThemedHeaders = C1.Win.C1FlexGrid.ShowThemedHeadersEnum.Both;
            this.errorGrid.Size = new System.Drawing.Size(911, 129);
            this.errorGrid.StyleInfo = resources.GetString("errorGrid.StyleInfo");
            this.errorGrid.TabIndex = 2;
            this.errorGrid.DoubleClick += new System.EventHandler(this.ErrorGrid_DoubleClick);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // natErrorProvider
            // 
            this.natErrorProvider.ContainerControl = this;
            this.natErrorProvider.DataSource = this.bindingSourceNat;
            // 
            // jurErrorProvider
            // 
            this.jurErrorProvider.ContainerControl = this;
            this.jurErrorProvider.DataSource = this.bindingSourceJur;
            // 
            // openFileDialog
            // 
            this.openFileDialog.FileName = "Vollmachtsdatenbank";
            // 
            // vollmachtsdatenbankContextMenuStrip
            // 
            this.vollmachtsdatenbankContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.scannenTsmi,
            this.durchsuchenTsmi});
            this.vollmachtsdatenbankContextMenuStrip.Name = "vollmachtsdatenbankContextMenuStrip";
            this.vollmachtsdatenbankContextMenuStrip.Size = new System.Drawing.Size(181, 70);
            // 
            // scannenTsmi
            // 
            this.scannenTsmi.Image = global::Vallalia.Properties.Resources.Scanner_24;
            this.scannenTsmi.Name = "scannenTsmi";
            this.scannenTsmi.Size = new System.Drawing.Size(180, 22);
            this.scannenTsmi.Text = "Scannen";
            this.scannenTsmi.Click += new System.EventHandler(this.ScannenTsmi_Click);
            // 
            // durchsuchenTsmi
            // 
            this.durchsuchenTsmi.Image = global::Vallalia.Properties.Resources.Open;
            this.durchsuchenTsmi.Name = "durchsuchenTsmi";
            this.durchsuchenTsmi.Size = new System.Drawing.Size(180, 22);
            this.durchsuchenTsmi.Text = "Durchsuchen";
            this.durchsuchenTsmi.Click += new System.EventHandler(this.DurchsuchenTsmi_Click);
            // 
            // EditPersonControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.Name = "EditPersonControl";
            this.Size = new System.Drawing.Size(911, 1199);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceNat)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourceJur)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorsBindingSource)).EndInit();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.allgemeinTabPage.ResumeLayout(false);
            this.allgemeinTabPage.PerformLayout();
            this.personendatenControl.PanelBottom.ResumeLayout(false);
            this.personendatenControl.PanelBottom.PerformLayout();
            this.accessPanel.ResumeLayout(false);
            this.accessPanel.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.selektionZweiGrid)).EndInit();
            this.toolStrip3.ResumeLayout(false);
            this.toolStrip3.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.selektionEinsGrid)).EndInit();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.adressartGrid)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.natPerControl.ResumeLayout(false);
            this.natPerControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vdbGeburtsdatumPictureBox)).EndInit();
            this.persondataZusatzPanel.ResumeLayout(false);
            this.firmenfreigabePanel.ResumeLayout(false);
            this.firmenfreigabePanel.PerformLayout();
            this.mailingPanel.ResumeLayout(false);
            this.mailingPanel.PerformLayout();
            this.vollmachtsdatenbankPanel.ResumeLayout(false);
            this.vollmachtsdatenbankPanel.PerformLayout();
            this.zusatzinfoPanel.ResumeLayout(false);
            this.zusatzinfoPanel.PerformLayout();
            this.briefanredePanel.ResumeLayout(false);
            this.briefanredePanel.PerformLayout();
            this.syncLockPanel.ResumeLayout(false);
            this.syncLockPanel.PerformLayout();
            this.anschriftenTabPage.ResumeLayout(false);
            this.natEhegatteTabPage.ResumeLayout(false);
            this.natEhegatteTabPage.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.natEhegatteGrid)).EndInit();
            this.natEhegatteToolStrip.ResumeLayout(false);
            this.natEhegatteToolStrip.PerformLayout();
            this.natKinderTabPage.ResumeLayout(false);
            this.bankverbindungTabPage.ResumeLayout(false);
            this.kontakteTabPage.ResumeLayout(false);
            this.steuernTabPage.ResumeLayout(false);
            this.steuernTabPage.PerformLayout();
            this.natSteuerIdControl.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vdbSteuerIdPictureBox)).EndInit();
            this.zisTabPage.ResumeLayout(false);
            this.zisSplitContainer.Panel1.ResumeLayout(false);
            this.zisSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.zisSplitContainer)).EndInit();
            this.zisSplitContainer.ResumeLayout(false);
            this.reweTabPage.ResumeLayout(false);
            this.reweEditBaseControl.ResumeLayout(false);
            this.reweEditBaseControl.PerformLayout();
            this.korrespondenzadressenTabPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.natErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.jurErrorProvider)).EndInit();
            this.vollmachtsdatenbankContextMenuStrip.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.accessBindingSource)).EndInit();
            this.ResumeLayout(false);

		}

		#endregion

	}
}
