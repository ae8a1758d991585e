namespace DrariRia.Controls.Edit
{
	partial class EditOeffBaseControl
	{
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Verwendete Ressourcen bereinigen.
		/// </summary>
		/// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Komponenten-Designer generierter Code

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditOeffBaseControl));
			this.tabControl = new System.Windows.Forms.TabControl();
			this.allgemeinPage = new System.Windows.Forms.TabPage();
			this.panelAllgemein = new System.Windows.Forms.Panel();
			this.anschriftenPage = new System.Windows.Forms.TabPage();
			this.anschriftenSplitContainer = new System.Windows.Forms.SplitContainer();
			this.anschriftenGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
			this.anschriftContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.neueAnschriftAufnehmenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.anschriftEntfernenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.editAnschriftControl = new DrariRia.Controls.Edit.EditAnschriftControl();
			this.anschriftenToolStrip = new Vallalia.Common.Controls.ToolStripEx();
			this.anschriftAddStripBn = new System.Windows.Forms.ToolStripDropDownButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.anschriftRemoveStripBn = new System.Windows.Forms.ToolStripButton();
			this.bankverbindungenPage = new System.Windows.Forms.TabPage();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.bankverbindungenGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
			this.bankverbindungContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.neueBankverbindungAufnehmenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.bankverbindungEntfernenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.bankverbindungenToolStrip = new Vallalia.Common.Controls.ToolStripEx();
			this.bankverbindungAddStripBn = new System.Windows.Forms.ToolStripButton();
			this.bankverbindungRemoveStripBn = new System.Windows.Forms.ToolStripButton();
			this.editBankverbindungControl = new DrariRia.Controls.Edit.EditBankverbindungControl();
			this.kontaktePage = new System.Windows.Forms.TabPage();
			this.editKontakteControl = new DrariRia.Controls.Edit.EditKontakteControl();
			this.aussenstellenPage = new System.Windows.Forms.TabPage();
			this.editAussenstellenControl = new DrariRia.Controls.Edit.EditAussenstellenControl();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.tabControl.SuspendLayout();
			this.allgemeinPage.SuspendLayout();
			this.anschriftenPage.SuspendLayout();
			this.anschriftenSplitContainer.Panel1.SuspendLayout();
			this.anschriftenSplitContainer.Panel2.SuspendLayout();
			this.anschriftenSplitContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.anschriftenGrid)).BeginInit();
			this.anschriftContextMenuStrip.SuspendLayout();
			this.anschriftenToolStrip.SuspendLayout();
			this.bankverbindungenPage.SuspendLayout();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.bankverbindungenGrid)).BeginInit();
			this.bankverbindungContextMenuStrip.SuspendLayout();
			this.bankverbindungenToolStrip.SuspendLayout();
			this.kontaktePage.SuspendLayout();
			this.aussenstellenPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
			this.SuspendLayout();
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.allgemeinPage);
			this.tabControl.Controls.Add(this.anschriftenPage);
			this.tabControl.Controls.Add(this.bankverbindungenPage);
			this.tabControl.Controls.Add(this.kontaktePage);
			this.tabControl.Controls.Add(this.aussenstellenPage);
			this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl.ImageList = this.imageList;
			this.tabControl.Location = new System.Drawing.Point(0, 19);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(867, 465);
			this.tabControl.TabIndex = 0;
			// 
			// allgemeinPage
			// 
			this.allgemeinPage.Controls.Add(this.panelAllgemein);
			this.allgemeinPage.Location = new System.Drawing.Point(4, 23);
			this.allgemeinPage.Name = "allgemeinPage";
			this.allgemeinPage.Padding = new System.Windows.Forms.Padding(3);
			this.allgemeinPage.Size = new System.Drawing.Size(859, 438);
			this.allgemeinPage.TabIndex = 0;
			this.allgemeinPage.Text = "Allgemein";
			this.allgemeinPage.UseVisualStyleBackColor = true;
			// 
			// panelAllgemein
			// 
			this.panelAllgemein.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelAllgemein.Location = new System.Drawing.Point(3, 3);
			this.panelAllgemein.Name = "panelAllgemein";
			this.panelAllgemein.Size = new System.Drawing.Size(853, 432);
			this.panelAllgemein.TabIndex = 0;
			// 
			// anschriftenPage
			// 
			this.anschriftenPage.Controls.Add(this.anschriftenSplitContainer);
			this.anschriftenPage.Controls.Add(this.anschriftenToolStrip);
			this.anschriftenPage.Location = new System.Drawing.Point(4, 23);
			this.anschriftenPage.Name = "anschriftenPage";
			this.anschriftenPage.Padding = new System.Windows.Forms.Padding(3);
			this.anschriftenPage.Size = new System.Drawing.Size(859, 438);
			this.anschriftenPage.TabIndex = 1;
			this.anschriftenPage.Text = "Anschriften";
			this.anschriftenPage.UseVisualStyleBackColor = true;
			// 
			// anschriftenSplitContainer
			// 
			this.anschriftenSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.anschriftenSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.anschriftenSplitContainer.Location = new System.Drawing.Point(3, 28);
			this.anschriftenSplitContainer.Name = "anschriftenSplitContainer";
			this.anschriftenSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// anschriftenSplitContainer.Panel1
			// 
			this.anschriftenSplitContainer.Panel1.Controls.Add(this.anschriftenGrid);
			// 
			// anschriftenSplitContainer.Panel2
			// 
			this.anschriftenSplitContainer.Panel2.AutoScroll = true;
			this.anschriftenSplitContainer.Panel2.Controls.Add(this.editAnschriftControl);
			this.anschriftenSplitContainer.Size = new System.Drawing.Size(853, 407);
			this.anschriftenSplitContainer.SplitterDistance = 191;
			this.anschriftenSplitContainer.TabIndex = 3;
			// 
			// anschriftenGrid
			// 
			this.anschriftenGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.anschriftenGrid.AllowEditing = false;
			this.anschriftenGrid.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Nodes;
			this.anschriftenGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.anschriftenGrid.AutoGenerateColumns = false;
			this.anschriftenGrid.AutoResize = false;
			this.anschriftenGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
			this.anschriftenGrid.ColumnInfo = "3,0,0,0,0,85,Columns:0{Width:20;Name:\"Error\";}\t1{Width:118;Name:\"Typ\";Caption:\"" +
"Verwendungszwecke\";}\t2{Name:\"Anschrift\";Caption:\"Anschrift\";}\t";
			this.anschriftenGrid.ContextMenuStrip = this.anschriftContextMenuStrip;
			this.anschriftenGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.anschriftenGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			this.anschriftenGrid.ExtendLastCol = true;
			this.anschriftenGrid.Location = new System.Drawing.Point(0, 0);
			this.anschriftenGrid.Name = "anschriftenGrid";
			this.anschriftenGrid.ReselectWithRightMouse = true;
			this.anschriftenGrid.Rows.Count = 1;
			this.anschriftenGrid.Rows.DefaultSize = 17;
			this.anschriftenGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
			this.anschriftenGrid.ShowErrors = true;
			this.anschriftenGrid.Size = new System.Drawing.Size(853, 191);
			this.anschriftenGrid.StyleInfo = resources.GetString("anschriftenGrid.StyleInfo");
			this.anschriftenGrid.TabIndex = 1;
			this.anschriftenGrid.Tree.Column = 0;
			this.anschriftenGrid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.Lines | C1.Win.C1FlexGrid.TreeStyleFlags.Symbols | C1.Win.C1FlexGrid.TreeStyleFlags.ButtonBar | C1.Win.C1FlexGrid.TreeStyleFlags.Leaf;
			this.anschriftenGrid.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.anschriftenGrid_AfterSelChange);
			this.anschriftenGrid.GetCellErrorInfo += new C1.Win.C1FlexGrid.GetErrorInfoEventHandler(this.anschriftenGrid_GetCellErrorInfo);
			// 
			// anschriftContextMenuStrip
			// 
			this.anschriftContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.neueAnschriftAufnehmenToolStripMenuItem,
            this.toolStripSeparator2,
            this.anschriftEntfernenToolStripMenuItem});
			this.anschriftContextMenuStrip.Name = "contextMenuStrip";
			this.anschriftContextMenuStrip.Size = new System.Drawing.Size(214, 54);
			// 
			// neueAnschriftAufnehmenToolStripMenuItem
			// 
			this.neueAnschriftAufnehmenToolStripMenuItem.Image = global::Vallalia.Properties.Resources.NewDocument;
			this.neueAnschriftAufnehmenToolStripMenuItem.Name = "neueAnschriftAufnehmenToolStripMenuItem";
			this.neueAnschriftAufnehmenToolStripMenuItem.Size = new System.Drawing.Size(213, 22);
			this.neueAnschriftAufnehmenToolStripMenuItem.Text = "Neue Anschrift aufnehmen";
			this.neueAnschriftAufnehmenToolStripMenuItem.DropDownOpening += new System.EventHandler(this.anschriftAddStripBn_DropDownOpening);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(210, 6);
			// 
			// anschriftEntfernenToolStripMenuItem
			// 
			this.anschriftEntfernenToolStripMenuItem.Image = global::Vallalia.Properties.Resources.Delete;
			this.anschriftEntfernenToolStripMenuItem.Name = "anschriftEntfernenToolStripMenuItem";
			this.anschriftEntfernenToolStripMenuItem.Size = new System.Drawing.Size(213, 22);
			this.anschriftEntfernenToolStripMenuItem.Text = "Anschrift entfernen";
			this.anschriftEntfernenToolStripMenuItem.Click += new System.EventHandler(this.anschriftRemoveStripBn_Click);
			// 
			// editAnschriftControl
			// 
			this.editAnschriftControl.AutoSize = true;
			this.editAnschriftControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.editAnschriftControl.Dock = System.Windows.Forms.DockStyle.Top;
			this.editAnschriftControl.Location = new System.Drawing.Point(0, 0);
			this.editAnschriftControl.MinimumSize = new System.Drawing.Size(254, 0);
			this.editAnschriftControl.Name = "editAnschriftControl";
			this.editAnschriftControl.Size = new System.Drawing.Size(853, 186);
			this.editAnschriftControl.TabIndex = 1;
			this.editAnschriftControl.Text = "Anschrift bearbeiten";
			this.editAnschriftControl.VisibleLand = false;
			this.editAnschriftControl.AnschriftCreated += new System.EventHandler(this.editAnschriftControl_AnschriftCreated);
			this.editAnschriftControl.ChangedChanged += new System.EventHandler(this.editAnschriftControl_ChangedChanged);
			// 
			// anschriftenToolStrip
			// 
			this.anschriftenToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.anschriftenToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.anschriftAddStripBn,
            this.toolStripSeparator1,
            this.anschriftRemoveStripBn});
			this.anschriftenToolStrip.Location = new System.Drawing.Point(3, 3);
			this.anschriftenToolStrip.Name = "anschriftenToolStrip";
			this.anschriftenToolStrip.Size = new System.Drawing.Size(853, 25);
			this.anschriftenToolStrip.TabIndex = 1;
			this.anschriftenToolStrip.Text = "toolStrip1";
			// 
			// anschriftAddStripBn
			// 
			this.anschriftAddStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.anschriftAddStripBn.Image = global::Vallalia.Properties.Resources.NewDocument;
			this.anschriftAddStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.anschriftAddStripBn.Name = "anschriftAddStripBn";
			this.anschriftAddStripBn.Size = new System.Drawing.Size(29, 22);
			this.anschriftAddStripBn.Text = "Neue Anschrift aufnehmen";
			this.anschriftAddStripBn.DropDownOpening += new System.EventHandler(this.anschriftAddStripBn_DropDownOpening);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// anschriftRemoveStripBn
			// 
			this.anschriftRemoveStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.anschriftRemoveStripBn.Image = global::Vallalia.Properties.Resources.Delete;
			this.anschriftRemoveStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.anschriftRemoveStripBn.Name = "anschriftRemoveStripBn";
			this.anschriftRemoveStripBn.Size = new System.Drawing.Size(23, 22);
			this.anschriftRemoveStripBn.Text = "Anschrift entfernen";
			this.anschriftRemoveStripBn.Click += new System.EventHandler(this.anschriftRemoveStripBn_Click);
			// 
			// bankverbindungenPage
			// 
			this.bankverbindungenPage.Controls.Add(this.splitContainer1);
			this.bankverbindungenPage.Location = new System.Drawing.Point(4, 23);
			this.bankverbindungenPage.Name = "bankverbindungenPage";
			this.bankverbindungenPage.Padding = new System.Windows.Forms.Padding(3);
			this.bankverbindungenPage.Size = new System.Drawing.Size(859, 438);
			this.bankverbindungenPage.TabIndex = 2;
			this.bankverbindungenPage.Text = "Bankverbindungen";
			this.bankverbindungenPage.UseVisualStyleBackColor = true;
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer1.Location = new System.Drawing.Point(3, 3);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.bankverbindungenGrid);
			this.splitContainer1.Panel1.Controls.Add(this.bankverbindungenToolStrip);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.AutoScroll = true;
			this.splitContainer1.Panel2.Controls.Add(this.editBankverbindungControl);
			this.splitContainer1.Size = new System.Drawing.Size(853, 432);
			this.splitContainer1.SplitterDistance = 167;
			this.splitContainer1.TabIndex = 0;
			// 
			// bankverbindungenGrid
			// 
			this.bankverbindungenGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.bankverbindungenGrid.AutoGenerateColumns = false;
			this.bankverbindungenGrid.AutoResize = false;
			this.bankverbindungenGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
			this.bankverbindungenGrid.ColumnInfo = resources.GetString("bankverbindungenGrid.ColumnInfo");
			this.bankverbindungenGrid.ContextMenuStrip = this.bankverbindungContextMenuStrip;
			this.bankverbindungenGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.bankverbindungenGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			this.bankverbindungenGrid.ExtendLastCol = true;
			this.bankverbindungenGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.Edit;
			this.bankverbindungenGrid.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.Edit;
			this.bankverbindungenGrid.Location = new System.Drawing.Point(0, 25);
			this.bankverbindungenGrid.Name = "bankverbindungenGrid";
			this.bankverbindungenGrid.ReselectWithRightMouse = true;
			this.bankverbindungenGrid.Rows.Count = 1;
			this.bankverbindungenGrid.Rows.DefaultSize = 17;
			this.bankverbindungenGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
			this.bankverbindungenGrid.ShowButtons = C1.Win.C1FlexGrid.ShowButtonsEnum.Always;
			this.bankverbindungenGrid.ShowErrors = true;
			this.bankverbindungenGrid.Size = new System.Drawing.Size(853, 142);
			this.bankverbindungenGrid.StyleInfo = resources.GetString("bankverbindungenGrid.StyleInfo");
			this.bankverbindungenGrid.TabIndex = 2;
			this.bankverbindungenGrid.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.bankverbindungenGrid_AfterSelChange);
			this.bankverbindungenGrid.CellButtonClick += new C1.Win.C1FlexGrid.RowColEventHandler(this.bankverbindungenGrid_CellButtonClick);
			this.bankverbindungenGrid.GetCellErrorInfo += new C1.Win.C1FlexGrid.GetErrorInfoEventHandler(this.bankverbindungenGrid_GetCellErrorInfo);
			// 
			// bankverbindungContextMenuStrip
			// 
			this.bankverbindungContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.neueBankverbindungAufnehmenToolStripMenuItem,
            this.toolStripSeparator3,
            this.bankverbindungEntfernenToolStripMenuItem});
			this.bankverbindungContextMenuStrip.Name = "bankverbindungContextMenuStrip";
			this.bankverbindungContextMenuStrip.Size = new System.Drawing.Size(248, 54);
			// 
			// neueBankverbindungAufnehmenToolStripMenuItem
			// 
			this.neueBankverbindungAufnehmenToolStripMenuItem.Image = global::Vallalia.Properties.Resources.NewDocument;
			this.neueBankverbindungAufnehmenToolStripMenuItem.Name = "neueBankverbindungAufnehmenToolStripMenuItem";
			this.neueBankverbindungAufnehmenToolStripMenuItem.Size = new System.Drawing.Size(247, 22);
			this.neueBankverbindungAufnehmenToolStripMenuItem.Text = "Neue Bankverbindung aufnehmen";
			this.neueBankverbindungAufnehmenToolStripMenuItem.Click += new System.EventHandler(this.bankverbindungAddStripBn_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(244, 6);
			// 
			// bankverbindungEntfernenToolStripMenuItem
			// 
			this.bankverbindungEntfernenToolStripMenuItem.Image = global::Vallalia.Properties.Resources.Delete;
			this.bankverbindungEntfernenToolStripMenuItem.Name = "bankverbindungEntfernenToolStripMenuItem";
			this.bankverbindungEntfernenToolStripMenuItem.Size = new System.Drawing.Size(247, 22);
			this.bankverbindungEntfernenToolStripMenuItem.Text = "Bankverbindung entfernen";
			this.bankverbindungEntfernenToolStripMenuItem.Click += new System.EventHandler(this.bankverbindungRemoveStripBn_Click);
			// 
			// bankverbindungenToolStrip
			// 
			this.bankverbindungenToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.bankverbindungenToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.bankverbindungAddStripBn,
            this.bankverbindungRemoveStripBn});
			this.bankverbindungenToolStrip.Location = new System.Drawing.Point(0, 0);
			this.bankverbindungenToolStrip.Name = "bankverbindungenToolStrip";
			this.bankverbindungenToolStrip.Size = new System.Drawing.Size(853, 25);
			this.bankverbindungenToolStrip.TabIndex = 3;
			this.bankverbindungenToolStrip.Text = "toolStrip1";
			// 
			// bankverbindungAddStripBn
			// 
			this.bankverbindungAddStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.bankverbindungAddStripBn.Image = global::Vallalia.Properties.Resources.NewDocument;
			this.bankverbindungAddStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.bankverbindungAddStripBn.Name = "bankverbindungAddStripBn";
			this.bankverbindungAddStripBn.Size = new System.Drawing.Size(23, 22);
			this.bankverbindungAddStripBn.Text = "Eine neue Bankverbindung aufnehmen";
			this.bankverbindungAddStripBn.Click += new System.EventHandler(this.bankverbindungAddStripBn_Click);
			// 
			// bankverbindungRemoveStripBn
			// 
			this.bankverbindungRemoveStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.bankverbindungRemoveStripBn.Image = global::Vallalia.Properties.Resources.Delete;
			this.bankverbindungRemoveStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.bankverbindungRemoveStripBn.Name = "bankverbindungRemoveStripBn";
			this.bankverbindungRemoveStripBn.Size = new System.Drawing.Size(23, 22);
			this.bankverbindungRemoveStripBn.Text = "Bankverbindung entfernen";
			this.bankverbindungRemoveStripBn.Click += new System.EventHandler(this.bankverbindungRemoveStripBn_Click);
			// 
			// editBankverbindungControl
			// 
			this.editBankverbindungControl.AutoSize = true;
			this.editBankverbindungControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.editBankverbindungControl.Dock = System.Windows.Forms.DockStyle.Top;
			this.editBankverbindungControl.Location = new System.Drawing.Point(0, 0);
			this.editBankverbindungControl.MinimumSize = new System.Drawing.Size(254, 0);
			this.editBankverbindungControl.Name = "editBankverbindungControl";
			this.editBankverbindungControl.Size = new System.Drawing.Size(853, 145);
			this.editBankverbindungControl.TabIndex = 0;
			this.editBankverbindungControl.Text = "Bankverbindung bearbeiten";
			this.editBankverbindungControl.VisibleLastschriftvereinbarung = false;
			this.editBankverbindungControl.ChangedChanged += new System.EventHandler(this.editBankverbindungControl_ChangedChanged);
			// 
			// kontaktePage
			// 
			this.kontaktePage.Controls.Add(this.editKontakteControl);
			this.kontaktePage.Location = new System.Drawing.Point(4, 23);
			this.kontaktePage.Name = "kontaktePage";
			this.kontaktePage.Padding = new System.Windows.Forms.Padding(3);
			this.kontaktePage.Size = new System.Drawing.Size(859, 438);
			this.kontaktePage.TabIndex = 3;
			this.kontaktePage.Text = "Kommunikationsverbindungen";
			this.kontaktePage.UseVisualStyleBackColor = true;
			// 
			// editKontakteControl
			// 
			this.editKontakteControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.editKontakteControl.KontaktArt = Vallalia.Kontaktarten.Undefiniert;
			this.editKontakteControl.Location = new System.Drawing.Point(3, 3);
			this.editKontakteControl.Name = "editKontakteControl";
			this.editKontakteControl.SelectedKontaktId = 0L;
			this.editKontakteControl.Size = new System.Drawing.Size(853, 432);
			this.editKontakteControl.TabIndex = 0;
			this.editKontakteControl.Text = "editKontakteControl1";
			// 
			// aussenstellenPage
			// 
			this.aussenstellenPage.Controls.Add(this.editAussenstellenControl);
			this.aussenstellenPage.Location = new System.Drawing.Point(4, 23);
			this.aussenstellenPage.Name = "aussenstellenPage";
			this.aussenstellenPage.Padding = new System.Windows.Forms.Padding(3);
			this.aussenstellenPage.Size = new System.Drawing.Size(859, 438);
			this.aussenstellenPage.TabIndex = 4;
			this.aussenstellenPage.Text = "Außenstellen";
			this.aussenstellenPage.UseVisualStyleBackColor = true;
			// 
			// editAussenstellenControl
			// 
			this.editAussenstellenControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.editAussenstellenControl.Headline = false;
			this.editAussenstellenControl.Location = new System.Drawing.Point(3, 3);
			this.editAussenstellenControl.Name = "editAussenstellenControl";
			this.editAussenstellenControl.Size = new System.Drawing.Size(853, 432);
			this.editAussenstellenControl.TabIndex = 0;
			this.editAussenstellenControl.Text = "editAussenstellenControl1";
			// 
			// imageList
			// 
			this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageList.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// EditOeffBaseControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tabControl);
			this.Name = "EditOeffBaseControl";
			this.Size = new System.Drawing.Size(867, 484);
			this.tabControl.ResumeLayout(false);
			this.allgemeinPage.ResumeLayout(false);
			this.anschriftenPage.ResumeLayout(false);
			this.anschriftenPage.PerformLayout();
			this.anschriftenSplitContainer.Panel1.ResumeLayout(false);
			this.anschriftenSplitContainer.Panel2.ResumeLayout(false);
			this.anschriftenSplitContainer.Panel2.PerformLayout();
			this.anschriftenSplitContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.anschriftenGrid)).EndInit();
			this.anschriftContextMenuStrip.ResumeLayout(false);
			this.anschriftenToolStrip.ResumeLayout(false);
			this.anschriftenToolStrip.PerformLayout();
			this.bankverbindungenPage.ResumeLayout(false);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel1.PerformLayout();
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.Panel2.PerformLayout();
			this.splitContainer1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.bankverbindungenGrid)).EndInit();
			this.bankverbindungContextMenuStrip.ResumeLayout(false);
			this.bankverbindungenToolStrip.ResumeLayout(false);
			this.bankverbindungenToolStrip.PerformLayout();
			this.kontaktePage.ResumeLayout(false);
			this.aussenstellenPage.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage allgemeinPage;
		private System.Windows.Forms.TabPage anschriftenPage;
		private System.Windows.Forms.Panel panelAllgemein;
		private Vallalia.Common.Controls.ToolStripEx anschriftenToolStrip;
		private System.Windows.Forms.ToolStripDropDownButton anschriftAddStripBn;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton anschriftRemoveStripBn;
		private System.Windows.Forms.SplitContainer anschriftenSplitContainer;
		private Vallalia.Common.Controls.ProfessionalFlexGrid anschriftenGrid;
		private Edit.EditAnschriftControl editAnschriftControl;
		private System.Windows.Forms.ContextMenuStrip anschriftContextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem neueAnschriftAufnehmenToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripMenuItem anschriftEntfernenToolStripMenuItem;
		private System.Windows.Forms.BindingSource bindingSource;
		private System.Windows.Forms.TabPage bankverbindungenPage;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private DrariRia.Controls.Edit.EditBankverbindungControl editBankverbindungControl;
		private Vallalia.Common.Controls.ProfessionalFlexGrid bankverbindungenGrid;
		private Vallalia.Common.Controls.ToolStripEx bankverbindungenToolStrip;
		private System.Windows.Forms.ToolStripButton bankverbindungAddStripBn;
		private System.Windows.Forms.ToolStripButton bankverbindungRemoveStripBn;
		private System.Windows.Forms.ContextMenuStrip bankverbindungContextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem neueBankverbindungAufnehmenToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripMenuItem bankverbindungEntfernenToolStripMenuItem;
		private System.Windows.Forms.TabPage kontaktePage;
		private Edit.EditKontakteControl editKontakteControl;
		private System.Windows.Forms.TabPage aussenstellenPage;
		private EditAussenstellenControl editAussenstellenControl;
		private System.Windows.Forms.ImageList imageList;
	}
}
