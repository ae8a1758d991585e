namespace DrariRia.Design
{
	partial class KontenplaeneForm
	{
		private System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				RemoveBindings();
			}
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Windows Form-Designer generierter Code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KontenplaeneForm));
			this.noneEditablePanel = new System.Windows.Forms.Panel();
			this.keineBn = new System.Windows.Forms.Button();
			this.ueberBn = new System.Windows.Forms.Button();
			this.abbrBn = new System.Windows.Forms.Button();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.plaeneGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.neuenKontenplanAnlegenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.kontenplanBearbeitenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.kontenplanEntfernenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.editKontenplanControl = new DrariRia.Controls.Edit.EditBaseControl();
			this.lizenzPanel = new System.Windows.Forms.Panel();
			this.lizUnterProgLb = new System.Windows.Forms.Label();
			this.lizUnterProgTxt = new System.Windows.Forms.TextBox();
			this.lizProgLb = new System.Windows.Forms.Label();
			this.lizProgTxt = new System.Windows.Forms.TextBox();
			this.alphaFormatPanel = new System.Windows.Forms.Panel();
			this.visualStylePanel1 = new Vallalia.Common.Controls.VisualStylePanel();
			this.alphaFormatGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.label1 = new System.Windows.Forms.Label();
			this.alphaFormatLb = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.nummerTxt = new System.Windows.Forms.TextBox();
			this.nummerLb = new System.Windows.Forms.Label();
			this.typAlphaLb = new System.Windows.Forms.Label();
			this.bezeichnungTxt = new System.Windows.Forms.TextBox();
			this.typAlphaChk = new System.Windows.Forms.CheckBox();
			this.bezeichnungLb = new System.Windows.Forms.Label();
			this.aehnlichKontenplanLb = new System.Windows.Forms.Label();
			this.stellenTxt = new System.Windows.Forms.TextBox();
			this.aehnlichKontenplanTxt = new System.Windows.Forms.TextBox();
			this.stellenLb = new System.Windows.Forms.Label();
			this.aehnlichKontenplanBn = new System.Windows.Forms.Button();
			this.toolStrip = new Vallalia.Common.Controls.ToolStripEx();
			this.addPlanStripBn = new System.Windows.Forms.ToolStripButton();
			this.editPlanStripBn = new System.Windows.Forms.ToolStripButton();
			this.editCancelPlanStripBn = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.savePlanStripBn = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.removePlanStripBn = new System.Windows.Forms.ToolStripButton();
			this.planBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.planErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.editsavePanel = new System.Windows.Forms.Panel();
			this.saveButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.noneEditablePanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.plaeneGrid)).BeginInit();
			this.contextMenuStrip.SuspendLayout();
			this.editKontenplanControl.SuspendLayout();
			this.lizenzPanel.SuspendLayout();
			this.alphaFormatPanel.SuspendLayout();
			this.visualStylePanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.alphaFormatGrid)).BeginInit();
			this.panel1.SuspendLayout();
			this.toolStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.planBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.planErrorProvider)).BeginInit();
			this.editsavePanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// noneEditablePanel
			// 
			this.noneEditablePanel.Controls.Add(this.keineBn);
			this.noneEditablePanel.Controls.Add(this.ueberBn);
			this.noneEditablePanel.Controls.Add(this.abbrBn);
			this.noneEditablePanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.noneEditablePanel.Location = new System.Drawing.Point(0, 433);
			this.noneEditablePanel.Name = "noneEditablePanel";
			this.noneEditablePanel.Size = new System.Drawing.Size(790, 43);
			this.noneEditablePanel.TabIndex = 2;
			// 
			// keineBn
			// 
			this.keineBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.keineBn.Location = new System.Drawing.Point(496, 6);
			this.keineBn.Name = "keineBn";
			this.keineBn.Size = new System.Drawing.Size(75, 23);
			this.keineBn.TabIndex = 0;
			this.keineBn.Text = "Keine";
			this.keineBn.UseVisualStyleBackColor = true;
			this.keineBn.Click += new System.EventHandler(this.keineBn_Click);
			// 
			// ueberBn
			// 
			this.ueberBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.ueberBn.Location = new System.Drawing.Point(604, 6);
			this.ueberBn.Name = "ueberBn";
			this.ueberBn.Size = new System.Drawing.Size(93, 23);
			this.ueberBn.TabIndex = 1;
			this.ueberBn.Text = "Übernehmen";
			this.ueberBn.UseVisualStyleBackColor = true;
			this.ueberBn.Click += new System.EventHandler(this.ueberBn_Click);
			// 
			// abbrBn
			// 
			this.abbrBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.abbrBn.Location = new System.Drawing.Point(703, 6);
			this.abbrBn.Name = "abbrBn";
			this.abbrBn.Size = new System.Drawing.Size(75, 23);
			this.abbrBn.TabIndex = 2;
			this.abbrBn.Text = "Abbrechen";
			this.abbrBn.UseVisualStyleBackColor = true;
			this.abbrBn.Click += new System.EventHandler(this.abbrBn_Click);
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer1.Location = new System.Drawing.Point(0, 25);
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.plaeneGrid);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.editKontenplanControl);
			this.splitContainer1.Size = new System.Drawing.Size(790, 408);
			this.splitContainer1.SplitterDistance = 262;
			this.splitContainer1.TabIndex = 1;
			// 
			// plaeneGrid
			// 
			this.plaeneGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.plaeneGrid.AllowEditing = false;
			this.plaeneGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.plaeneGrid.AutoGenerateColumns = false;
			this.plaeneGrid.AutoResize = false;
			this.plaeneGrid.ColumnInfo = "2,0,0,0,0,85,Columns:0{Width:50;Name:\"Nummer\";Caption:\"Nummer\";AllowEditing:False;}\t1{Width:125;Name:\"Bezeichnung\";Caption:\"Bezeichnung\";AllowEditing:False;}\t";
			this.plaeneGrid.ContextMenuStrip = this.contextMenuStrip;
			this.plaeneGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.plaeneGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			this.plaeneGrid.ExtendLastCol = true;
			this.plaeneGrid.Location = new System.Drawing.Point(0, 0);
			this.plaeneGrid.Name = "plaeneGrid";
			this.plaeneGrid.ReselectWithRightMouse = true;
			this.plaeneGrid.Rows.Count = 1;
			this.plaeneGrid.Rows.DefaultSize = 17;
			this.plaeneGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
			this.plaeneGrid.Size = new System.Drawing.Size(262, 408);
			this.plaeneGrid.StyleInfo = resources.GetString("plaeneGrid.StyleInfo");
			this.plaeneGrid.TabIndex = 0;
			this.plaeneGrid.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.plaeneGrid_AfterSelChange);
			this.plaeneGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.plaeneGrid_MouseDoubleClick);
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.neuenKontenplanAnlegenToolStripMenuItem,
			this.kontenplanBearbeitenToolStripMenuItem,
			this.toolStripSeparator3,
			this.kontenplanEntfernenToolStripMenuItem});
			this.contextMenuStrip.Name = "contextMenuStrip";
			this.contextMenuStrip.Size = new System.Drawing.Size(219, 76);
			this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
			// 
			// neuenKontenplanAnlegenToolStripMenuItem
			// 
			this.neuenKontenplanAnlegenToolStripMenuItem.Image = global::Vallalia.Properties.Resources.NewDocument;
			this.neuenKontenplanAnlegenToolStripMenuItem.Name = "neuenKontenplanAnlegenToolStripMenuItem";
			this.neuenKontenplanAnlegenToolStripMenuItem.Size = new System.Drawing.Size(218, 22);
			this.neuenKontenplanAnlegenToolStripMenuItem.Text = "Neuen Kontenplan anlegen";
			this.neuenKontenplanAnlegenToolStripMenuItem.Click += new System.EventHandler(this.addPlanStripBn_Click);
			// 
			// kontenplanBearbeitenToolStripMenuItem
			// 
			this.kontenplanBearbeitenToolStripMenuItem.Image = global::Vallalia.Properties.Resources.doc_edit;
			this.kontenplanBearbeitenToolStripMenuItem.Name = "kontenplanBearbeitenToolStripMenuItem";
			this.kontenplanBearbeitenToolStripMenuItem.Size = new System.Drawing.Size(218, 22);
			this.kontenplanBearbeitenToolStripMenuItem.Text = "Kontenplan bearbeiten";
			this.kontenplanBearbeitenToolStripMenuItem.Click += new System.EventHandler(this.editPlanStripBn_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(215, 6);
			// 
			// kontenplanEntfernenToolStripMenuItem
			// 
			this.kontenplanEntfernenToolStripMenuItem.Image = global::Vallalia.Properties.Resources.Delete;
			this.kontenplanEntfernenToolStripMenuItem.Name = "kontenplanEntfernenToolStripMenuItem";
			this.kontenplanEntfernenToolStripMenuItem.Size = new System.Drawing.Size(218, 22);
			this.kontenplanEntfernenToolStripMenuItem.Text = "Kontenplan entfernen";
			this.kontenplanEntfernenToolStripMenuItem.Click += new System.EventHandler(this.removePlanStripBn_Click);
			// 
			// editKontenplanControl
			// 
			this.editKontenplanControl.Controls.Add(this.lizenzPanel);
			this.editKontenplanControl.Controls.Add(this.alphaFormatPanel);
			this.editKontenplanControl.Controls.Add(this.panel1);
			this.editKontenplanControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.editKontenplanControl.Headline = false;
			this.editKontenplanControl.Location = new System.Drawing.Point(0, 0);
			this.editKontenplanControl.Name = "editKontenplanControl";
			this.editKontenplanControl.Size = new System.Drawing.Size(524, 408);
			this.editKontenplanControl.TabIndex = 0;
			this.editKontenplanControl.Text = "editBaseControl1";
			this.editKontenplanControl.ReadOnlyChanged += new System.EventHandler(this.editKontenplanControl_ReadOnlyChanged);
			// 
			// lizenzPanel
			// 
			this.lizenzPanel.Controls.Add(this.lizUnterProgLb);
			this.lizenzPanel.Controls.Add(this.lizUnterProgTxt);
			this.lizenzPanel.Controls.Add(this.lizProgLb);
			this.lizenzPanel.Controls.Add(this.lizProgTxt);
			this.lizenzPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.lizenzPanel.Location = new System.Drawing.Point(0, 252);
			this.lizenzPanel.Name = "lizenzPanel";
			this.lizenzPanel.Size = new System.Drawing.Size(524, 58);
			this.lizenzPanel.TabIndex = 2;
			// 
			// lizUnterProgLb
			// 
			this.lizUnterProgLb.AutoSize = true;
			this.lizUnterProgLb.Location = new System.Drawing.Point(3, 35);
			this.lizUnterProgLb.Name = "lizUnterProgLb";
			this.lizUnterProgLb.Size = new System.Drawing.Size(172, 13);
			this.lizUnterProgLb.TabIndex = 2;
			this.lizUnterProgLb.Text = "vallalia-Lizenz Unterprogrammnummer";
			// 
			// lizUnterProgTxt
			// 
			this.lizUnterProgTxt.Location = new System.Drawing.Point(200, 32);
			this.lizUnterProgTxt.Name = "lizUnterProgTxt";
			this.lizUnterProgTxt.Size = new System.Drawing.Size(100, 20);
			this.lizUnterProgTxt.TabIndex = 3;
			// 
			// lizProgLb
			// 
			this.lizProgLb.AutoSize = true;
			this.lizProgLb.Location = new System.Drawing.Point(3, 9);
			this.lizProgLb.Name = "lizProgLb";
			this.lizProgLb.Size = new System.Drawing.Size(147, 13);
			this.lizProgLb.TabIndex = 0;
			this.lizProgLb.Text = "vallalia-Lizenz Programmnummer";
			// 
			// lizProgTxt
			// 
			this.lizProgTxt.Location = new System.Drawing.Point(200, 6);
			this.lizProgTxt.Name = "lizProgTxt";
			this.lizProgTxt.Size = new System.Drawing.Size(100, 20);
			this.lizProgTxt.TabIndex = 1;
			// 
			// alphaFormatPanel
			// 
			this.alphaFormatPanel.Controls.Add(this.visualStylePanel1);
			this.alphaFormatPanel.Controls.Add(this.label1);
			this.alphaFormatPanel.Controls.Add(this.alphaFormatLb);
			this.alphaFormatPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.alphaFormatPanel.Location = new System.Drawing.Point(0, 134);
			this.alphaFormatPanel.Name = "alphaFormatPanel";
			this.alphaFormatPanel.Size = new System.Drawing.Size(524, 118);
			this.alphaFormatPanel.TabIndex = 1;
			// 
			// visualStylePanel1
			// 
			this.visualStylePanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.visualStylePanel1.Controls.Add(this.alphaFormatGrid);
			this.visualStylePanel1.Location = new System.Drawing.Point(200, 3);
			this.visualStylePanel1.Name = "visualStylePanel1";
			this.visualStylePanel1.Size = new System.Drawing.Size(312, 70);
			this.visualStylePanel1.TabIndex = 3;
			// 
			// alphaFormatGrid
			// 
			this.alphaFormatGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.alphaFormatGrid.AllowEditing = false;
			this.alphaFormatGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.alphaFormatGrid.AutoGenerateColumns = false;
			this.alphaFormatGrid.AutoResize = false;
			this.alphaFormatGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
			this.alphaFormatGrid.ColumnInfo = "0,0,0,25,25,85,Columns:";
			this.alphaFormatGrid.ContextMenuStrip = this.contextMenuStrip;
			this.alphaFormatGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.alphaFormatGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			this.alphaFormatGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
			this.alphaFormatGrid.Location = new System.Drawing.Point(0, 0);
			this.alphaFormatGrid.Name = "alphaFormatGrid";
			this.alphaFormatGrid.Rows.Count = 0;
			this.alphaFormatGrid.Rows.DefaultSize = 17;
			this.alphaFormatGrid.Rows.Fixed = 0;
			this.alphaFormatGrid.Rows.MaxSize = 20;
			this.alphaFormatGrid.Rows.MinSize = 20;
			this.alphaFormatGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Cell;
			this.alphaFormatGrid.Size = new System.Drawing.Size(312, 70);
			this.alphaFormatGrid.StyleInfo = resources.GetString("alphaFormatGrid.StyleInfo");
			this.alphaFormatGrid.TabIndex = 1;
			this.alphaFormatGrid.MouseHoverCell += new System.EventHandler(this.alphaFormatGrid_MouseHoverCell);
			this.alphaFormatGrid.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.alphaFormatGrid_OwnerDrawCell);
			this.alphaFormatGrid.Click += new System.EventHandler(this.alphaFormatGrid_Click);
			this.alphaFormatGrid.KeyUp += new System.Windows.Forms.KeyEventHandler(this.alphaFormatGrid_KeyUp);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(197, 76);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(100, 26);
			this.label1.TabIndex = 2;
			this.label1.Text = "N = numerisch\r\nA = alphanumerisch";
			// 
			// alphaFormatLb
			// 
			this.alphaFormatLb.AutoSize = true;
			this.alphaFormatLb.Location = new System.Drawing.Point(3, 3);
			this.alphaFormatLb.Name = "alphaFormatLb";
			this.alphaFormatLb.Size = new System.Drawing.Size(152, 13);
			this.alphaFormatLb.TabIndex = 0;
			this.alphaFormatLb.Text = "Format der alphanum. Kontonr.";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.nummerTxt);
			this.panel1.Controls.Add(this.nummerLb);
			this.panel1.Controls.Add(this.typAlphaLb);
			this.panel1.Controls.Add(this.bezeichnungTxt);
			this.panel1.Controls.Add(this.typAlphaChk);
			this.panel1.Controls.Add(this.bezeichnungLb);
			this.panel1.Controls.Add(this.aehnlichKontenplanLb);
			this.panel1.Controls.Add(this.stellenTxt);
			this.panel1.Controls.Add(this.aehnlichKontenplanTxt);
			this.panel1.Controls.Add(this.stellenLb);
			this.panel1.Controls.Add(this.aehnlichKontenplanBn);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(524, 134);
			this.panel1.TabIndex = 0;
			// 
			// nummerTxt
			// 
			this.planErrorProvider.SetIconAlignment(this.nummerTxt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
			this.nummerTxt.Location = new System.Drawing.Point(200, 3);
			this.nummerTxt.MaxLength = 18;
			this.nummerTxt.Name = "nummerTxt";
			this.nummerTxt.Size = new System.Drawing.Size(214, 20);
			this.nummerTxt.TabIndex = 1;
			// 
			// nummerLb
			// 
			this.nummerLb.AutoSize = true;
			this.nummerLb.Location = new System.Drawing.Point(3, 6);
			this.nummerLb.Name = "nummerLb";
			this.nummerLb.Size = new System.Drawing.Size(46, 13);
			this.nummerLb.TabIndex = 0;
			this.nummerLb.Text = "Nummer";
			// 
			// typAlphaLb
			// 
			this.typAlphaLb.AutoSize = true;
			this.typAlphaLb.Location = new System.Drawing.Point(3, 111);
			this.typAlphaLb.Name = "typAlphaLb";
			this.typAlphaLb.Size = new System.Drawing.Size(144, 13);
			this.typAlphaLb.TabIndex = 9;
			this.typAlphaLb.Text = "Alphanum. Kontonr. zulassen";
			// 
			// bezeichnungTxt
			// 
			this.planErrorProvider.SetIconAlignment(this.bezeichnungTxt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
			this.bezeichnungTxt.Location = new System.Drawing.Point(200, 29);
			this.bezeichnungTxt.MaxLength = 50;
			this.bezeichnungTxt.Name = "bezeichnungTxt";
			this.bezeichnungTxt.Size = new System.Drawing.Size(214, 20);
			this.bezeichnungTxt.TabIndex = 3;
			// 
			// typAlphaChk
			// 
			this.typAlphaChk.AutoSize = true;
			this.typAlphaChk.Location = new System.Drawing.Point(200, 110);
			this.typAlphaChk.Name = "typAlphaChk";
			this.typAlphaChk.Size = new System.Drawing.Size(15, 14);
			this.typAlphaChk.TabIndex = 10;
			this.typAlphaChk.UseVisualStyleBackColor = true;
			this.typAlphaChk.CheckedChanged += new System.EventHandler(this.typAlphaChk_CheckedChanged);
			// 
			// bezeichnungLb
			// 
			this.bezeichnungLb.AutoSize = true;
			this.bezeichnungLb.Location = new System.Drawing.Point(3, 32);
			this.bezeichnungLb.Name = "bezeichnungLb";
			this.bezeichnungLb.Size = new System.Drawing.Size(69, 13);
			this.bezeichnungLb.TabIndex = 2;
			this.bezeichnungLb.Text = "Bezeichnung";
			// 
			// aehnlichKontenplanLb
			// 
			this.aehnlichKontenplanLb.AutoSize = true;
			this.aehnlichKontenplanLb.Location = new System.Drawing.Point(3, 84);
			this.aehnlichKontenplanLb.Name = "aehnlichKontenplanLb";
			this.aehnlichKontenplanLb.Size = new System.Drawing.Size(153, 13);
			this.aehnlichKontenplanLb.TabIndex = 6;
			this.aehnlichKontenplanLb.Text = "Korrespondierende Kontenplan";
			// 
			// stellenTxt
			// 
			this.planErrorProvider.SetIconAlignment(this.stellenTxt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
			this.stellenTxt.Location = new System.Drawing.Point(200, 55);
			this.stellenTxt.Name = "stellenTxt";
			this.stellenTxt.Size = new System.Drawing.Size(214, 20);
			this.stellenTxt.TabIndex = 5;
			this.stellenTxt.Validating += new System.ComponentModel.CancelEventHandler(this.stellenTxt_Validating);
			// 
			// aehnlichKontenplanTxt
			// 
			this.planErrorProvider.SetIconAlignment(this.aehnlichKontenplanTxt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
			this.aehnlichKontenplanTxt.Location = new System.Drawing.Point(200, 81);
			this.aehnlichKontenplanTxt.Name = "aehnlichKontenplanTxt";
			this.aehnlichKontenplanTxt.ReadOnly = true;
			this.aehnlichKontenplanTxt.Size = new System.Drawing.Size(178, 20);
			this.aehnlichKontenplanTxt.TabIndex = 7;
			// 
			// stellenLb
			// 
			this.stellenLb.AutoSize = true;
			this.stellenLb.Location = new System.Drawing.Point(3, 58);
			this.stellenLb.Name = "stellenLb";
			this.stellenLb.Size = new System.Drawing.Size(135, 13);
			this.stellenLb.TabIndex = 4;
			this.stellenLb.Text = "Anzahl Stellen Sachkonten";
			// 
			// aehnlichKontenplanBn
			// 
			this.aehnlichKontenplanBn.Location = new System.Drawing.Point(384, 79);
			this.aehnlichKontenplanBn.Name = "aehnlichKontenplanBn";
			this.aehnlichKontenplanBn.Size = new System.Drawing.Size(30, 23);
			this.aehnlichKontenplanBn.TabIndex = 8;
			this.aehnlichKontenplanBn.Text = "...";
			this.aehnlichKontenplanBn.UseVisualStyleBackColor = true;
			this.aehnlichKontenplanBn.Click += new System.EventHandler(this.aehnlichKontenplanBn_Click);
			// 
			// toolStrip
			// 
			this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.addPlanStripBn,
			this.editPlanStripBn,
			this.editCancelPlanStripBn,
			this.toolStripSeparator1,
			this.savePlanStripBn,
			this.toolStripSeparator2,
			this.removePlanStripBn});
			this.toolStrip.Location = new System.Drawing.Point(0, 0);
			this.toolStrip.Name = "toolStrip";
			this.toolStrip.Size = new System.Drawing.Size(790, 25);
			this.toolStrip.TabIndex = 0;
			this.toolStrip.Text = "toolStrip1";
			// 
			// addPlanStripBn
			// 
			this.addPlanStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.addPlanStripBn.Image = global::Vallalia.Properties.Resources.NewDocument;
			this.addPlanStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.addPlanStripBn.Name = "addPlanStripBn";
			this.addPlanStripBn.Size = new System.Drawing.Size(23, 22);
			this.addPlanStripBn.Text = "Neuen Kontenplan anlegen";
			this.addPlanStripBn.Click += new System.EventHandler(this.addPlanStripBn_Click);
			// 
			// editPlanStripBn
			// 
			this.editPlanStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.editPlanStripBn.Image = global::Vallalia.Properties.Resources.doc_edit;
			this.editPlanStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.editPlanStripBn.Name = "editPlanStripBn";
			this.editPlanStripBn.Size = new System.Drawing.Size(23, 22);
			this.editPlanStripBn.Text = "Kontenplan bearbeiten";
			this.editPlanStripBn.Click += new System.EventHandler(this.editPlanStripBn_Click);
			// 
			// editCancelPlanStripBn
			// 
			this.editCancelPlanStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.editCancelPlanStripBn.Image = global::Vallalia.Properties.Resources.doc_editCancel;
			this.editCancelPlanStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.editCancelPlanStripBn.Name = "editCancelPlanStripBn";
			this.editCancelPlanStripBn.Size = new System.Drawing.Size(23, 22);
			this.editCancelPlanStripBn.Text = "Die aktuelle Bearbeitung abbrechen";
			this.editCancelPlanStripBn.Click += new System.EventHandler(this.editCancelPlanStripBn_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// savePlanStripBn
			// 
			this.savePlanStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.savePlanStripBn.Image = global::Vallalia.Properties.Resources.doc_save;
			this.savePlanStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.savePlanStripBn.Name = "savePlanStripBn";
			this.savePlanStripBn.Size = new System.Drawing.Size(23, 22);
			this.savePlanStripBn.Text = "Änderungen speichern";
			this.savePlanStripBn.Click += new System.EventHandler(this.savePlanStripBn_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// removePlanStripBn
			// 
			this.removePlanStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.removePlanStripBn.Image = global::Vallalia.Properties.Resources.Delete;
			this.removePlanStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.removePlanStripBn.Name = "removePlanStripBn";
			this.removePlanStripBn.Size = new System.Drawing.Size(23, 22);
			this.removePlanStripBn.Text = "Ausgewählten Kontenplan löschen";
			this.removePlanStripBn.Click += new System.EventHandler(this.removePlanStripBn_Click);
			// 
			// planBindingSource
			// 
			this.planBindingSource.DataSource = typeof(Vallalia.Rechnungswesen.Kontenplan);
			this.planBindingSource.CurrentChanged += new System.EventHandler(this.planBindingSource_CurrentChanged);
			this.planBindingSource.CurrentItemChanged += new System.EventHandler(this.planBindingSource_CurrentItemChanged);
			// 
			// planErrorProvider
			// 
			this.planErrorProvider.ContainerControl = this;
			// 
			// editsavePanel
			// 
			this.editsavePanel.Controls.Add(this.saveButton);
			this.editsavePanel.Controls.Add(this.cancelButton);
			this.editsavePanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.editsavePanel.Location = new System.Drawing.Point(0, 390);
			this.editsavePanel.Name = "editsavePanel";
			this.editsavePanel.Size = new System.Drawing.Size(790, 43);
			this.editsavePanel.TabIndex = 3;
			this.editsavePanel.Visible = false;
			// 
			// saveButton
			// 
			this.saveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.saveButton.Location = new System.Drawing.Point(604, 6);
			this.saveButton.Name = "saveButton";
			this.saveButton.Size = new System.Drawing.Size(93, 23);
			this.saveButton.TabIndex = 1;
			this.saveButton.Text = "Speichern";
			this.saveButton.UseVisualStyleBackColor = true;
			this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(703, 6);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 2;
			this.cancelButton.Text = "Abbrechen";
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// KontenplaeneForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(790, 476);
			this.Controls.Add(this.editsavePanel);
			this.Controls.Add(this.splitContainer1);
			this.Controls.Add(this.toolStrip);
			this.Controls.Add(this.noneEditablePanel);
			this.MinimumSize = new System.Drawing.Size(700, 400);
			this.Name = "KontenplaeneForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "Kontenpläne";
			this.noneEditablePanel.ResumeLayout(false);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.plaeneGrid)).EndInit();
			this.contextMenuStrip.ResumeLayout(false);
			this.editKontenplanControl.ResumeLayout(false);
			this.lizenzPanel.ResumeLayout(false);
			this.lizenzPanel.PerformLayout();
			this.alphaFormatPanel.ResumeLayout(false);
			this.alphaFormatPanel.PerformLayout();
			this.visualStylePanel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.alphaFormatGrid)).EndInit();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.planBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.planErrorProvider)).EndInit();
			this.editsavePanel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private System.Windows.Forms.Panel noneEditablePanel;
		private System.Windows.Forms.Button keineBn;
		private System.Windows.Forms.Button ueberBn;
		private System.Windows.Forms.Button abbrBn;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private Vallalia.Common.Controls.ProfessionalFlexGrid plaeneGrid;
		private Vallalia.Common.Controls.ToolStripEx toolStrip;
		private System.Windows.Forms.ToolStripButton addPlanStripBn;
		private System.Windows.Forms.ToolStripButton editPlanStripBn;
		private System.Windows.Forms.ToolStripButton editCancelPlanStripBn;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton savePlanStripBn;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton removePlanStripBn;
		private DrariRia.Controls.Edit.EditBaseControl editKontenplanControl;
		private System.Windows.Forms.Label stellenLb;
		private System.Windows.Forms.TextBox stellenTxt;
		private System.Windows.Forms.Label bezeichnungLb;
		private System.Windows.Forms.TextBox bezeichnungTxt;
		private System.Windows.Forms.Label nummerLb;
		private System.Windows.Forms.TextBox nummerTxt;
		private System.Windows.Forms.BindingSource planBindingSource;
		private System.Windows.Forms.ErrorProvider planErrorProvider;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem neuenKontenplanAnlegenToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem kontenplanBearbeitenToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripMenuItem kontenplanEntfernenToolStripMenuItem;
		private System.Windows.Forms.Label aehnlichKontenplanLb;
		private System.Windows.Forms.TextBox aehnlichKontenplanTxt;
		private System.Windows.Forms.Button aehnlichKontenplanBn;
		private System.Windows.Forms.Label typAlphaLb;
		private System.Windows.Forms.CheckBox typAlphaChk;
		private System.Windows.Forms.Panel alphaFormatPanel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label alphaFormatLb;
		private C1.Win.C1FlexGrid.C1FlexGrid alphaFormatGrid;
		private System.Windows.Forms.Panel panel1;
		private Vallalia.Common.Controls.VisualStylePanel visualStylePanel1;
		private System.Windows.Forms.Panel lizenzPanel;
		private System.Windows.Forms.Label lizUnterProgLb;
		private System.Windows.Forms.TextBox lizUnterProgTxt;
		private System.Windows.Forms.Label lizProgLb;
		private System.Windows.Forms.TextBox lizProgTxt;
		private System.Windows.Forms.Panel editsavePanel;
		private System.Windows.Forms.Button saveButton;
		private System.Windows.Forms.Button cancelButton;
	}
}
