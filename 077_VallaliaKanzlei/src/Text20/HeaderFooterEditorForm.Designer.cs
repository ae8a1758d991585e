namespace Vallalia.Kanzlei.Text20
{
  partial class HeaderFooterEditorForm
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Vallalia.Kanzlei.Text20.HeaderFooterEditorForm));
      this.previewTimer = new System.Windows.Forms.Timer(this.components);
      this.tabControl = new Vallalia.Kanzlei.TabControlWithoutTabs();
      this.startPage = new System.Windows.Forms.TabPage();
      this.startSplitContainer = new System.Windows.Forms.SplitContainer();
      this.startFilterProgGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
      this.startFilterProgSelectionContextMenuStrip = new Vallalia.Common.Controls.SelectionContextMenuStrip(this.components);
      this.visualStylePanel1 = new Vallalia.Common.Controls.VisualStylePanel();
      this.startFitlerLb = new System.Windows.Forms.Label();
      this.startGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
      this.startContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.startRemoveStripMenu = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.fileStripMenu = new System.Windows.Forms.ToolStripMenuItem();
      this.saveToFileReportStripMenu = new System.Windows.Forms.ToolStripMenuItem();
      this.loadFromFileReportStripMenu = new System.Windows.Forms.ToolStripMenuItem();
      this.label2 = new System.Windows.Forms.Label();
      this.startPreview = new Vallalia.Kanzlei.HeaderFooterControl();
      this.startTabControl = new Vallalia.Kanzlei.TabReiterControl();
      this.startHeaderPage = new System.Windows.Forms.TabPage();
      this.startFooterPage = new System.Windows.Forms.TabPage();
      this.startButtonPanel = new System.Windows.Forms.Panel();
      this.startCopyBn = new System.Windows.Forms.Button();
      this.startNewBn = new System.Windows.Forms.Button();
      this.startLoadBn = new System.Windows.Forms.Button();
      this.startAbbrBn = new System.Windows.Forms.Button();
      this.editPage = new System.Windows.Forms.TabPage();
      this.editPreviewPanel = new System.Windows.Forms.Panel();
      this.editPreviewTextControl = new Vallalia.Kanzlei.Text20.VallaliaTextControl20();
      this.panel1 = new System.Windows.Forms.Panel();
      this.label4 = new System.Windows.Forms.Label();
      this.editPreviewMandantBn = new System.Windows.Forms.Button();
      this.editPreviewMandantTxt = new System.Windows.Forms.TextBox();
      this.label3 = new System.Windows.Forms.Label();
      this.previewLandscapeChk = new System.Windows.Forms.CheckBox();
      this.label1 = new System.Windows.Forms.Label();
      this.previewGridLinesChk = new System.Windows.Forms.CheckBox();
      this.headerFooterControl = new Vallalia.Kanzlei.HeaderFooterControl();
      this.editButtonPanel = new System.Windows.Forms.Panel();
      this.editSpeichernBn = new System.Windows.Forms.Button();
      this.editAbbrBn = new System.Windows.Forms.Button();
      this.toolTip = new System.Windows.Forms.ToolTip(this.components);
      this.startFilterProgTimer = new System.Windows.Forms.Timer(this.components);
      this.tabControl.SuspendLayout();
      this.startPage.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.startSplitContainer)).BeginInit();
      this.startSplitContainer.Panel1.SuspendLayout();
      this.startSplitContainer.Panel2.SuspendLayout();
      this.startSplitContainer.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.startFilterProgGrid)).BeginInit();
      this.visualStylePanel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.startGrid)).BeginInit();
      this.startContextMenuStrip.SuspendLayout();
      this.startTabControl.SuspendLayout();
      this.startButtonPanel.SuspendLayout();
      this.editPage.SuspendLayout();
      this.editPreviewPanel.SuspendLayout();
      this.panel1.SuspendLayout();
      this.editButtonPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // previewTimer
      // 
      this.previewTimer.Interval = 600;
      this.previewTimer.Tick += new System.EventHandler(this.previewTimer_Tick);
      // 
      // tabControl
      // 
      this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.tabControl.Controls.Add(this.startPage);
      this.tabControl.Controls.Add(this.editPage);
      this.tabControl.Location = new System.Drawing.Point(12, 12);
      this.tabControl.Name = "tabControl";
      this.tabControl.SelectedIndex = 0;
      this.tabControl.Size = new System.Drawing.Size(610, 538);
      this.tabControl.TabIndex = 0;
      // 
      // startPage
      // 
      this.startPage.Controls.Add(this.startSplitContainer);
      this.startPage.Controls.Add(this.label2);
      this.startPage.Controls.Add(this.startPreview);
      this.startPage.Controls.Add(this.startTabControl);
      this.startPage.Controls.Add(this.startButtonPanel);
      this.startPage.Location = new System.Drawing.Point(4, 22);
      this.startPage.Name = "startPage";
      this.startPage.Size = new System.Drawing.Size(602, 512);
      this.startPage.TabIndex = 0;
      this.startPage.Text = "[Start]";
      this.startPage.UseVisualStyleBackColor = true;
      // 
      // startSplitContainer
      // 
      this.startSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
      this.startSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
      this.startSplitContainer.Location = new System.Drawing.Point(0, 18);
      this.startSplitContainer.Name = "startSplitContainer";
      // 
      // startSplitContainer.Panel1
      // 
      this.startSplitContainer.Panel1.Controls.Add(this.startFilterProgGrid);
      this.startSplitContainer.Panel1.Controls.Add(this.visualStylePanel1);
      // 
      // startSplitContainer.Panel2
      // 
      this.startSplitContainer.Panel2.Controls.Add(this.startGrid);
      this.startSplitContainer.Size = new System.Drawing.Size(602, 390);
      this.startSplitContainer.SplitterDistance = 217;
      this.startSplitContainer.TabIndex = 5;
      // 
      // startFilterProgGrid
      // 
      this.startFilterProgGrid.AutoGenerateColumns = false;
      this.startFilterProgGrid.ColumnInfo = "2,0,0,0,0,85,Columns:0{Width:25;Name:\"Selected\";Style:\"DataType:System.Boolean;TextAlign:LeftCenter;ImageAlign:CenterCenter;\";}\t1{Width:50;Name:\"Bezeichnung\";AllowEditing:False;}\t";
      this.startFilterProgGrid.ContextMenuStrip = this.startFilterProgSelectionContextMenuStrip;
      this.startFilterProgGrid.Dock = System.Windows.Forms.DockStyle.Fill;
      this.startFilterProgGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
      this.startFilterProgGrid.ExtendLastCol = true;
      this.startFilterProgGrid.Location = new System.Drawing.Point(0, 14);
      this.startFilterProgGrid.Name = "startFilterProgGrid";
      this.startFilterProgGrid.Rows.Count = 1;
      this.startFilterProgGrid.Rows.DefaultSize = 17;
      this.startFilterProgGrid.Rows.Fixed = 0;
      this.startFilterProgGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
      this.startFilterProgGrid.Size = new System.Drawing.Size(217, 376);
      this.startFilterProgGrid.StyleInfo = resources.GetString("startFilterProgGrid.StyleInfo");
      this.startFilterProgGrid.TabIndex = 8;
      // 
      // startFilterProgSelectionContextMenuStrip
      // 
      this.startFilterProgSelectionContextMenuStrip.Name = "startFilterProgSelectionContextMenuStrip";
      this.startFilterProgSelectionContextMenuStrip.Size = new System.Drawing.Size(258, 98);
      // 
      // visualStylePanel1
      // 
      this.visualStylePanel1.AutoSize = true;
      this.visualStylePanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.visualStylePanel1.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)(((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top)));
      this.visualStylePanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.visualStylePanel1.Controls.Add(this.startFitlerLb);
      this.visualStylePanel1.Dock = System.Windows.Forms.DockStyle.Top;
      this.visualStylePanel1.Location = new System.Drawing.Point(0, 0);
      this.visualStylePanel1.Name = "visualStylePanel1";
      this.visualStylePanel1.Size = new System.Drawing.Size(217, 14);
      this.visualStylePanel1.TabIndex = 6;
      // 
      // startFitlerLb
      // 
      this.startFitlerLb.AutoSize = true;
      this.startFitlerLb.Dock = System.Windows.Forms.DockStyle.Top;
      this.startFitlerLb.Location = new System.Drawing.Point(1, 1);
      this.startFitlerLb.Name = "startFitlerLb";
      this.startFitlerLb.Size = new System.Drawing.Size(140, 13);
      this.startFitlerLb.TabIndex = 6;
      this.startFitlerLb.Text = "Liste Anzeigen laut Freigabe";
      // 
      // startGrid
      // 
      this.startGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
      this.startGrid.AllowEditing = false;
      this.startGrid.AutoGenerateColumns = false;
      this.startGrid.AutoResize = false;
      this.startGrid.ColumnInfo = "1,0,0,0,0,85,Columns:0{Name:\"Bezeichnung\";Caption:\"Bezeichnung\";}\t";
      this.startGrid.ContextMenuStrip = this.startContextMenuStrip;
      this.startGrid.Dock = System.Windows.Forms.DockStyle.Fill;
      this.startGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
      this.startGrid.ExtendLastCol = true;
      this.startGrid.Location = new System.Drawing.Point(0, 0);
      this.startGrid.Name = "startGrid";
      this.startGrid.Rows.Count = 1;
      this.startGrid.Rows.DefaultSize = 17;
      this.startGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
      this.startGrid.Size = new System.Drawing.Size(381, 390);
      this.startGrid.StyleInfo = resources.GetString("startGrid.StyleInfo");
      this.startGrid.TabIndex = 2;
      this.startGrid.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.startGrid_AfterSelChange);
      this.startGrid.DoubleClick += new System.EventHandler(this.startLoadBn_Click);
      // 
      // startContextMenuStrip
      // 
      this.startContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.startRemoveStripMenu,
            this.toolStripSeparator1,
            this.fileStripMenu});
      this.startContextMenuStrip.Name = "startContextMenuStrip";
      this.startContextMenuStrip.Size = new System.Drawing.Size(119, 54);
      this.startContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.startContextMenuStrip_Opening);
      // 
      // startRemoveStripMenu
      // 
      this.startRemoveStripMenu.Name = "startRemoveStripMenu";
      this.startRemoveStripMenu.Size = new System.Drawing.Size(118, 22);
      this.startRemoveStripMenu.Text = "Löschen";
      this.startRemoveStripMenu.Click += new System.EventHandler(this.startRemoveStripMenu_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new System.Drawing.Size(115, 6);
      // 
      // fileStripMenu
      // 
      this.fileStripMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToFileReportStripMenu,
            this.loadFromFileReportStripMenu});
      this.fileStripMenu.Name = "fileStripMenu";
      this.fileStripMenu.Size = new System.Drawing.Size(118, 22);
      this.fileStripMenu.Text = "Datei";
      // 
      // saveToFileReportStripMenu
      // 
      this.saveToFileReportStripMenu.Name = "saveToFileReportStripMenu";
      this.saveToFileReportStripMenu.Size = new System.Drawing.Size(174, 22);
      this.saveToFileReportStripMenu.Text = "Als Datei speichern";
      this.saveToFileReportStripMenu.Click += new System.EventHandler(this.saveToFileReportStripMenu_Click);
      // 
      // loadFromFileReportStripMenu
      // 
      this.loadFromFileReportStripMenu.Name = "loadFromFileReportStripMenu";
      this.loadFromFileReportStripMenu.Size = new System.Drawing.Size(174, 22);
      this.loadFromFileReportStripMenu.Text = "Aus Datei laden";
      this.loadFromFileReportStripMenu.Click += new System.EventHandler(this.loadFromFileReportStripMenu_Click);
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.label2.Location = new System.Drawing.Point(0, 408);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(52, 13);
      this.label2.TabIndex = 4;
      this.label2.Text = "Vorschau";
      // 
      // startPreview
      // 
      this.startPreview.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.startPreview.LanguageCulture = null;
      this.startPreview.Location = new System.Drawing.Point(0, 421);
      this.startPreview.Name = "startPreview";
      this.startPreview.ReadOnly = true;
      this.startPreview.Size = new System.Drawing.Size(602, 62);
      this.startPreview.TabIndex = 3;
      this.startPreview.ZoomFactor = 0.75F;
      // 
      // startTabControl
      // 
      this.startTabControl.Controls.Add(this.startHeaderPage);
      this.startTabControl.Controls.Add(this.startFooterPage);
      this.startTabControl.Dock = System.Windows.Forms.DockStyle.Top;
      this.startTabControl.Location = new System.Drawing.Point(0, 0);
      this.startTabControl.Name = "startTabControl";
      this.startTabControl.SelectedIndex = 0;
      this.startTabControl.Size = new System.Drawing.Size(602, 18);
      this.startTabControl.TabIndex = 2;
      this.startTabControl.Selected += new System.Windows.Forms.TabControlEventHandler(this.startTabControl_Selected);
      // 
      // startHeaderPage
      // 
      this.startHeaderPage.Location = new System.Drawing.Point(4, 24);
      this.startHeaderPage.Name = "startHeaderPage";
      this.startHeaderPage.Padding = new System.Windows.Forms.Padding(3);
      this.startHeaderPage.Size = new System.Drawing.Size(594, 0);
      this.startHeaderPage.TabIndex = 0;
      this.startHeaderPage.Text = "Kopfzeilen";
      this.startHeaderPage.UseVisualStyleBackColor = true;
      // 
      // startFooterPage
      // 
      this.startFooterPage.Location = new System.Drawing.Point(4, 24);
      this.startFooterPage.Name = "startFooterPage";
      this.startFooterPage.Padding = new System.Windows.Forms.Padding(3);
      this.startFooterPage.Size = new System.Drawing.Size(594, 0);
      this.startFooterPage.TabIndex = 1;
      this.startFooterPage.Text = "Fußzeilen";
      this.startFooterPage.UseVisualStyleBackColor = true;
      // 
      // startButtonPanel
      // 
      this.startButtonPanel.Controls.Add(this.startCopyBn);
      this.startButtonPanel.Controls.Add(this.startNewBn);
      this.startButtonPanel.Controls.Add(this.startLoadBn);
      this.startButtonPanel.Controls.Add(this.startAbbrBn);
      this.startButtonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.startButtonPanel.Location = new System.Drawing.Point(0, 483);
      this.startButtonPanel.Name = "startButtonPanel";
      this.startButtonPanel.Size = new System.Drawing.Size(602, 29);
      this.startButtonPanel.TabIndex = 0;
      // 
      // startCopyBn
      // 
      this.startCopyBn.Image = global::Vallalia.Kanzlei.Properties.Resources.NewDocument;
      this.startCopyBn.Location = new System.Drawing.Point(100, 3);
      this.startCopyBn.Name = "startCopyBn";
      this.startCopyBn.Size = new System.Drawing.Size(90, 23);
      this.startCopyBn.TabIndex = 4;
      this.startCopyBn.Text = "Kopieren";
      this.startCopyBn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      this.startCopyBn.UseVisualStyleBackColor = true;
      this.startCopyBn.Click += new System.EventHandler(this.startCopyBn_Click);
      // 
      // startNewBn
      // 
      this.startNewBn.Image = global::Vallalia.Kanzlei.Properties.Resources.NewDocument;
      this.startNewBn.Location = new System.Drawing.Point(4, 3);
      this.startNewBn.Name = "startNewBn";
      this.startNewBn.Size = new System.Drawing.Size(90, 23);
      this.startNewBn.TabIndex = 3;
      this.startNewBn.Text = "Neu";
      this.startNewBn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      this.startNewBn.UseVisualStyleBackColor = true;
      this.startNewBn.Click += new System.EventHandler(this.startNewBn_Click);
      // 
      // startLoadBn
      // 
      this.startLoadBn.Image = global::Vallalia.Kanzlei.Properties.Resources.Open;
      this.startLoadBn.Location = new System.Drawing.Point(196, 3);
      this.startLoadBn.Name = "startLoadBn";
      this.startLoadBn.Size = new System.Drawing.Size(110, 23);
      this.startLoadBn.TabIndex = 2;
      this.startLoadBn.Text = "Bearbeiten";
      this.startLoadBn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      this.startLoadBn.UseVisualStyleBackColor = true;
      this.startLoadBn.Click += new System.EventHandler(this.startLoadBn_Click);
      // 
      // startAbbrBn
      // 
      this.startAbbrBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.startAbbrBn.Location = new System.Drawing.Point(508, 3);
      this.startAbbrBn.Name = "startAbbrBn";
      this.startAbbrBn.Size = new System.Drawing.Size(90, 23);
      this.startAbbrBn.TabIndex = 2;
      this.startAbbrBn.Text = "Beenden";
      this.startAbbrBn.UseVisualStyleBackColor = true;
      this.startAbbrBn.Click += new System.EventHandler(this.startAbbrBn_Click);
      // 
      // editPage
      // 
      this.editPage.Controls.Add(this.editPreviewPanel);
      this.editPage.Controls.Add(this.headerFooterControl);
      this.editPage.Controls.Add(this.editButtonPanel);
      this.editPage.Location = new System.Drawing.Point(4, 22);
      this.editPage.Name = "editPage";
      this.editPage.Size = new System.Drawing.Size(602, 512);
      this.editPage.TabIndex = 1;
      this.editPage.Text = "[Edit]";
      this.editPage.UseVisualStyleBackColor = true;
      // 
      // editPreviewPanel
      // 
      this.editPreviewPanel.Controls.Add(this.editPreviewTextControl);
      this.editPreviewPanel.Controls.Add(this.panel1);
      this.editPreviewPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.editPreviewPanel.Location = new System.Drawing.Point(0, 165);
      this.editPreviewPanel.Name = "editPreviewPanel";
      this.editPreviewPanel.Size = new System.Drawing.Size(602, 318);
      this.editPreviewPanel.TabIndex = 0;
      // 
      // editPreviewTextControl
      // 
      this.editPreviewTextControl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.editPreviewTextControl.Location = new System.Drawing.Point(0, 80);
      this.editPreviewTextControl.Name = "editPreviewTextControl";
      this.editPreviewTextControl.ReadOnly = true;
      this.editPreviewTextControl.Size = new System.Drawing.Size(602, 238);
      this.editPreviewTextControl.TabIndex = 0;
      this.editPreviewTextControl.TextFieldsDeleteable = true;
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.label4);
      this.panel1.Controls.Add(this.editPreviewMandantBn);
      this.panel1.Controls.Add(this.editPreviewMandantTxt);
      this.panel1.Controls.Add(this.label3);
      this.panel1.Controls.Add(this.previewLandscapeChk);
      this.panel1.Controls.Add(this.label1);
      this.panel1.Controls.Add(this.previewGridLinesChk);
      this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
      this.panel1.Location = new System.Drawing.Point(0, 0);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(602, 80);
      this.panel1.TabIndex = 2;
      // 
      // label4
      // 
      this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.label4.AutoSize = true;
      this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label4.Location = new System.Drawing.Point(420, 0);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(137, 13);
      this.label4.TabIndex = 6;
      this.label4.Text = "Vorschau mit Mandant:";
      // 
      // editPreviewMandantBn
      // 
      this.editPreviewMandantBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.editPreviewMandantBn.Location = new System.Drawing.Point(519, 39);
      this.editPreviewMandantBn.Name = "editPreviewMandantBn";
      this.editPreviewMandantBn.Size = new System.Drawing.Size(75, 23);
      this.editPreviewMandantBn.TabIndex = 5;
      this.editPreviewMandantBn.Text = "Berechnen";
      this.toolTip.SetToolTip(this.editPreviewMandantBn, "Berechnet die Kürzel laut des Mandanten mit der angegebenen Nummer.");
      this.editPreviewMandantBn.UseVisualStyleBackColor = true;
      this.editPreviewMandantBn.Click += new System.EventHandler(this.editPreviewMandantBn_Click);
      // 
      // editPreviewMandantTxt
      // 
      this.editPreviewMandantTxt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.editPreviewMandantTxt.Location = new System.Drawing.Point(420, 16);
      this.editPreviewMandantTxt.Name = "editPreviewMandantTxt";
      this.editPreviewMandantTxt.Size = new System.Drawing.Size(174, 20);
      this.editPreviewMandantTxt.TabIndex = 4;
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label3.Location = new System.Drawing.Point(5, 59);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(300, 13);
      this.label3.TabIndex = 3;
      this.label3.Text = "In der Vorschau wird ein A4 Blatt  in gekürzter Höhe angezeigt.";
      // 
      // previewLandscapeChk
      // 
      this.previewLandscapeChk.AutoSize = true;
      this.previewLandscapeChk.Location = new System.Drawing.Point(8, 39);
      this.previewLandscapeChk.Name = "previewLandscapeChk";
      this.previewLandscapeChk.Size = new System.Drawing.Size(185, 17);
      this.previewLandscapeChk.TabIndex = 3;
      this.previewLandscapeChk.Text = "Vorschau im Querformat anzeigen";
      this.previewLandscapeChk.UseVisualStyleBackColor = true;
      this.previewLandscapeChk.CheckedChanged += new System.EventHandler(this.previewLandscapeChk_CheckedChanged);
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label1.Location = new System.Drawing.Point(5, 0);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(60, 13);
      this.label1.TabIndex = 2;
      this.label1.Text = "Vorschau";
      // 
      // previewGridLinesChk
      // 
      this.previewGridLinesChk.AutoSize = true;
      this.previewGridLinesChk.Checked = true;
      this.previewGridLinesChk.CheckState = System.Windows.Forms.CheckState.Checked;
      this.previewGridLinesChk.Location = new System.Drawing.Point(8, 16);
      this.previewGridLinesChk.Name = "previewGridLinesChk";
      this.previewGridLinesChk.Size = new System.Drawing.Size(225, 17);
      this.previewGridLinesChk.TabIndex = 1;
      this.previewGridLinesChk.Text = "Tabellenrahmen in der Vorschau anzeigen";
      this.previewGridLinesChk.UseVisualStyleBackColor = true;
      this.previewGridLinesChk.CheckedChanged += new System.EventHandler(this.previewGridLinesChk_CheckedChanged);
      // 
      // headerFooterControl
      // 
      this.headerFooterControl.Dock = System.Windows.Forms.DockStyle.Top;
      this.headerFooterControl.LanguageCulture = null;
      this.headerFooterControl.Location = new System.Drawing.Point(0, 0);
      this.headerFooterControl.Name = "headerFooterControl";
      this.headerFooterControl.Size = new System.Drawing.Size(602, 165);
      this.headerFooterControl.TabIndex = 2;
      this.headerFooterControl.HeaderFooterChanged += new System.EventHandler(this.HeaderFooterControl_HeaderFooterChanged);
      // 
      // editButtonPanel
      // 
      this.editButtonPanel.Controls.Add(this.editSpeichernBn);
      this.editButtonPanel.Controls.Add(this.editAbbrBn);
      this.editButtonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.editButtonPanel.Location = new System.Drawing.Point(0, 483);
      this.editButtonPanel.Name = "editButtonPanel";
      this.editButtonPanel.Size = new System.Drawing.Size(602, 29);
      this.editButtonPanel.TabIndex = 1;
      // 
      // editSpeichernBn
      // 
      this.editSpeichernBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.editSpeichernBn.Location = new System.Drawing.Point(408, 3);
      this.editSpeichernBn.Name = "editSpeichernBn";
      this.editSpeichernBn.Size = new System.Drawing.Size(90, 23);
      this.editSpeichernBn.TabIndex = 4;
      this.editSpeichernBn.Text = "Speichern";
      this.editSpeichernBn.UseVisualStyleBackColor = true;
      this.editSpeichernBn.Click += new System.EventHandler(this.editSpeichernBn_Click);
      // 
      // editAbbrBn
      // 
      this.editAbbrBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.editAbbrBn.Location = new System.Drawing.Point(504, 3);
      this.editAbbrBn.Name = "editAbbrBn";
      this.editAbbrBn.Size = new System.Drawing.Size(90, 23);
      this.editAbbrBn.TabIndex = 2;
      this.editAbbrBn.Text = "Abbrechen";
      this.editAbbrBn.UseVisualStyleBackColor = true;
      this.editAbbrBn.Click += new System.EventHandler(this.editAbbrBn_Click);
      // 
      // startFilterProgTimer
      // 
      this.startFilterProgTimer.Interval = 200;
      this.startFilterProgTimer.Tick += new System.EventHandler(this.StartFilterProgTimer_Tick);
      // 
      // HeaderFooterEditorForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(634, 562);
      this.Controls.Add(this.tabControl);
      this.KeyPreview = true;
      this.MinimumSize = new System.Drawing.Size(650, 600);
      this.Name = "HeaderFooterEditorForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.Text = "Kopf-/Fußzeilen einrichten";
      this.tabControl.ResumeLayout(false);
      this.startPage.ResumeLayout(false);
      this.startPage.PerformLayout();
      this.startSplitContainer.Panel1.ResumeLayout(false);
      this.startSplitContainer.Panel1.PerformLayout();
      this.startSplitContainer.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.startSplitContainer)).EndInit();
      this.startSplitContainer.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.startFilterProgGrid)).EndInit();
      this.visualStylePanel1.ResumeLayout(false);
      this.visualStylePanel1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.startGrid)).EndInit();
      this.startContextMenuStrip.ResumeLayout(false);
      this.startTabControl.ResumeLayout(false);
      this.startButtonPanel.ResumeLayout(false);
      this.editPage.ResumeLayout(false);
      this.editPreviewPanel.ResumeLayout(false);
      this.panel1.ResumeLayout(false);
      this.panel1.PerformLayout();
      this.editButtonPanel.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion

    private TabControlWithoutTabs tabControl;
    private System.Windows.Forms.TabPage startPage;
    private System.Windows.Forms.TabPage editPage;
    private System.Windows.Forms.Panel startButtonPanel;
    private System.Windows.Forms.Button startAbbrBn;
    private System.Windows.Forms.Panel editButtonPanel;
    private System.Windows.Forms.Button editAbbrBn;
    private HeaderFooterControl headerFooterControl;
    private VallaliaTextControl20 editPreviewTextControl;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.CheckBox previewGridLinesChk;
    private System.Windows.Forms.Timer previewTimer;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.CheckBox previewLandscapeChk;
    private System.Windows.Forms.Button startNewBn;
    private System.Windows.Forms.Button startLoadBn;
    private Vallalia.Common.Controls.ProfessionalFlexGrid startGrid;
    private HeaderFooterControl startPreview;
    private System.Windows.Forms.Label label2;
    private TabReiterControl startTabControl;
    private System.Windows.Forms.TabPage startHeaderPage;
    private System.Windows.Forms.TabPage startFooterPage;
    private System.Windows.Forms.Panel editPreviewPanel;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Button editPreviewMandantBn;
    private System.Windows.Forms.TextBox editPreviewMandantTxt;
    private System.Windows.Forms.ToolTip toolTip;
    private System.Windows.Forms.Button editSpeichernBn;
    private System.Windows.Forms.ContextMenuStrip startContextMenuStrip;
    private System.Windows.Forms.ToolStripMenuItem startRemoveStripMenu;
    private System.Windows.Forms.Button startCopyBn;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripMenuItem fileStripMenu;
    private System.Windows.Forms.ToolStripMenuItem saveToFileReportStripMenu;
    private System.Windows.Forms.ToolStripMenuItem loadFromFileReportStripMenu;
    private System.Windows.Forms.SplitContainer startSplitContainer;
    private System.Windows.Forms.Label startFitlerLb;
    private Common.Controls.ProfessionalFlexGrid startFilterProgGrid;
    private Common.Controls.SelectionContextMenuStrip startFilterProgSelectionContextMenuStrip;
    private System.Windows.Forms.Timer startFilterProgTimer;
    private Common.Controls.VisualStylePanel visualStylePanel1;
  }
}
