using C1.Win.C1FlexGrid;
using Vallalia.Common.Controls;
using Vallalia.FakturaLib.Component;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Vallalia.FakturaLib.Dialogs
{
    partial class ExportProtokolleDialog
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private IContainer components = null;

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

        #region Vom Windows Form-Designer generierter Code

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ExportProtokolleDialog));
            this.statusVisualStylePanel = new VisualStylePanel();
            this.statusLabel = new Label();
            this.progressBar = new ProgressBar();
            this.cancelButton = new Button();
            this.splitContainer1 = new SplitContainer();
            this.protokollGrid = new C1FlexGrid();
            this.gradientVisualStylesPanel2 = new GradientVisualStylesPanel(this.components);
            this.protokolleHeaderLabel = new Label();
            this.previewSplitContainer = new SplitContainer();
            this.noneExportentryVisualStylePanel = new VisualStylePanel();
            this.noneExportentryLabel = new Label();
            this.pictureBox1 = new PictureBox();
            this.previewBox = new Common.Controls.PreviewBox(this.components);
            this.gradientVisualStylesPanel1 = new GradientVisualStylesPanel(this.components);
            this.dokumentevorschauHeaderLabel = new Label();
            this.dxsoGrid = new C1FlexGrid();
            this.dxsoProtocolEntriesBindingSource = new BindingSource(this.components);
            this.panel1 = new Panel();
            this.dxsoStatusTextBox = new TextBox();
            this.torderelStatusLabel = new Label();
            this.dxsoToolStrip = new ToolStrip();
            this.getCurrentTorderelStatusToolStripButton = new ToolStripButton();
            this.lastUpdateToolStripLabel = new ToolStripLabel();
            this.toolStripLabel1 = new ToolStripLabel();
            this.gradientVisualStylesPanel3 = new GradientVisualStylesPanel(this.components);
            this.label1 = new Label();
            this.toolStrip = new ToolStrip();
            this.saveToolStripButton = new ToolStripButton();
            this.saveExportFileToolStripButton = new ToolStripButton();
            this.loadBackgroundWorker = new BackgroundWorker();
            this.loadprotokollBackgroundWorker = new BackgroundWorker();
            this.calImgToolStripLabel = new ToolStripLabel();
            this.statusVisualStylePanel.SuspendLayout();
            ((ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((ISupportInitialize)(this.protokollGrid)).BeginInit();
            this.gradientVisualStylesPanel2.SuspendLayout();
            ((ISupportInitialize)(this.previewSplitContainer)).BeginInit();
            this.previewSplitContainer.Panel1.SuspendLayout();
            this.previewSplitContainer.Panel2.SuspendLayout();
            this.previewSplitContainer.SuspendLayout();
            this.noneExportentryVisualStylePanel.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.gradientVisualStylesPanel1.SuspendLayout();
            ((ISupportInitialize)(this.dxsoGrid)).BeginInit();
            ((ISupportInitialize)(this.dxsoProtocolEntriesBindingSource)).BeginInit();
            this.panel1.SuspendLayout();
            this.dxsoToolStrip.SuspendLayout();
            this.gradientVisualStylesPanel3.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusVisualStylePanel
            // 
            this.statusVisualStylePanel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.statusVisualStylePanel.BorderStyle = BorderStyle.FixedSingle;
            this.statusVisualStylePanel.Controls.Add(this.statusLabel);
            this.statusVisualStylePanel.Controls.Add(this.progressBar);
            this.statusVisualStylePanel.Location = new Point(12, 373);
            this.statusVisualStylePanel.Name = "statusVisualStylePanel";
            this.statusVisualStylePanel.Padding = new Padding(1);
            this.statusVisualStylePanel.Size = new Size(670, 23);
            this.statusVisualStylePanel.TabIndex = 14;
            // 
            // statusLabel
            // 
            this.statusLabel.Dock = DockStyle.Fill;
            this.statusLabel.Location = new Point(113, 2);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new Size(555, 19);
            this.statusLabel.TabIndex = 1;
            this.statusLabel.Text = "...";
            this.statusLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.statusLabel.Visible = false;
            // 
            // progressBar
            // 
            this.progressBar.Dock = DockStyle.Left;
            this.progressBar.Location = new Point(2, 2);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new Size(111, 19);
            this.progressBar.Style = ProgressBarStyle.Marquee;
            this.progressBar.TabIndex = 0;
            this.progressBar.Visible = false;
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(688, 373);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.TabIndex = 15;
            this.cancelButton.Text = "Abbrechen";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // splitContainer1
            // 
            this.splitContainer1.BorderStyle = BorderStyle.FixedSingle;
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.FixedPanel = FixedPanel.Panel1;
            this.splitContainer1.Location = new Point(0, 25);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.protokollGrid);
            this.splitContainer1.Panel1.Controls.Add(this.gradientVisualStylesPanel2);
            this.splitContainer1.Panel2.Controls.Add(this.previewSplitContainer);
            this.splitContainer1.Size = new Size(775, 383);
            this.splitContainer1.SplitterDistance = 281;
            this.splitContainer1.TabIndex = 16;
            // 
            // protokollGrid
            // 
            this.protokollGrid.AutoGenerateColumns = false;
            this.protokollGrid.AutoSearch = AutoSearchEnum.FromCursor;
            this.protokollGrid.BorderStyle = global::C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
            this.protokollGrid.ColumnInfo = resources.GetString("protokollGrid.ColumnInfo");
            this.protokollGrid.Dock = DockStyle.Fill;
            this.protokollGrid.ExtendLastCol = true;
            this.protokollGrid.FocusRect = FocusRectEnum.None;
            this.protokollGrid.Location = new Point(0, 26);
            this.protokollGrid.Name = "protokollGrid";
            this.protokollGrid.Rows.Count = 1;
            this.protokollGrid.Rows.DefaultSize = 17;
            this.protokollGrid.Rows.MinSize = 21;
            this.protokollGrid.SelectionMode = SelectionModeEnum.Row;
            this.protokollGrid.Size = new Size(279, 355);
            this.protokollGrid.StyleInfo = resources.GetString("protokollGrid.StyleInfo");
            this.protokollGrid.TabIndex = 2;
            this.protokollGrid.BeforeSelChange += new RangeEventHandler(this.protokollGrid_BeforeSelChange);
            this.protokollGrid.SelChange += new global::System.EventHandler(this.protokollGrid_SelChange);
            // 
            // gradientVisualStylesPanel2
            // 
            this.gradientVisualStylesPanel2.BackgroundImage = (Image)resources.GetObject("gradientVisualStylesPanel2.BackgroundImage");
            this.gradientVisualStylesPanel2.BackgroundImageLayout = ImageLayout.Stretch;
            this.gradientVisualStylesPanel2.Controls.Add(this.protokolleHeaderLabel);
            this.gradientVisualStylesPanel2.Dock = DockStyle.Top;
            this.gradientVisualStylesPanel2.Location = new Point(0, 0);
            this.gradientVisualStylesPanel2.Name = "gradientVisualStylesPanel2";
            this.gradientVisualStylesPanel2.PageEndColor = Color.FromArgb(179, 194, 223);
            this.gradientVisualStylesPanel2.PageMiddleColor = Color.FromArgb(213, 222, 237);
            this.gradientVisualStylesPanel2.PageStartColor = Color.FromArgb(238, 242, 251);
            this.gradientVisualStylesPanel2.Size = new Size(279, 26);
            this.gradientVisualStylesPanel2.TabIndex = 12;
            // 
            // protokolleHeaderLabel
            // 
            this.protokolleHeaderLabel.BackColor = Color.Transparent;
            this.protokolleHeaderLabel.Dock = DockStyle.Fill;
            this.protokolleHeaderLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.protokolleHeaderLabel.Location = new Point(0, 0);
            this.protokolleHeaderLabel.Name = "protokolleHeaderLabel";
            this.protokolleHeaderLabel.Size = new Size(279, 26);
            this.protokolleHeaderLabel.TabIndex = 0;
            this.protokolleHeaderLabel.Text = "Protokolle";
            this.protokolleHeaderLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // previewSplitContainer
            // 
            this.previewSplitContainer.Dock = DockStyle.Fill;
            this.previewSplitContainer.Location = new Point(0, 0);
            this.previewSplitContainer.Name = "previewSplitContainer";
            this.previewSplitContainer.Orientation = Orientation.Horizontal;
            this.previewSplitContainer.Panel1.Controls.Add(this.noneExportentryVisualStylePanel);
            this.previewSplitContainer.Panel1.Controls.Add(this.previewBox);
            this.previewSplitContainer.Panel1.Controls.Add(this.gradientVisualStylesPanel1);
            this.previewSplitContainer.Panel2.Controls.Add(this.dxsoGrid);
            this.previewSplitContainer.Panel2.Controls.Add(this.panel1);
            this.previewSplitContainer.Panel2.Controls.Add(this.dxsoToolStrip);
            this.previewSplitContainer.Panel2.Controls.Add(this.gradientVisualStylesPanel3);
            this.previewSplitContainer.Size = new Size(488, 381);
            this.previewSplitContainer.SplitterDistance = 238;
            this.previewSplitContainer.TabIndex = 12;
            // 
            // noneExportentryVisualStylePanel
            // 
            this.noneExportentryVisualStylePanel.Anchor = AnchorStyles.None;
            this.noneExportentryVisualStylePanel.BackColor = Color.Ivory;
            this.noneExportentryVisualStylePanel.BorderStyle = BorderStyle.FixedSingle;
            this.noneExportentryVisualStylePanel.Controls.Add(this.noneExportentryLabel);
            this.noneExportentryVisualStylePanel.Controls.Add(this.pictureBox1);
            this.noneExportentryVisualStylePanel.Location = new Point(103, 89);
            this.noneExportentryVisualStylePanel.Name = "noneExportentryVisualStylePanel";
            this.noneExportentryVisualStylePanel.Padding = new Padding(10);
            this.noneExportentryVisualStylePanel.Size = new Size(282, 60);
            this.noneExportentryVisualStylePanel.TabIndex = 10;
            this.noneExportentryVisualStylePanel.Visible = false;
            // 
            // noneExportentryLabel
            // 
            this.noneExportentryLabel.Dock = DockStyle.Fill;
            this.noneExportentryLabel.Location = new Point(51, 11);
            this.noneExportentryLabel.Name = "noneExportentryLabel";
            this.noneExportentryLabel.Size = new Size(220, 38);
            this.noneExportentryLabel.TabIndex = 1;
            this.noneExportentryLabel.Text = "Es existieren keine Exportprotokolle.";
            this.noneExportentryLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = DockStyle.Left;
            this.pictureBox1.Image = Properties.Resources.info;
            this.pictureBox1.Location = new Point(11, 11);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(40, 38);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // previewBox
            // 
            this.previewBox.Dock = DockStyle.Fill;
            this.previewBox.Font = new Font("Segoe UI", 9F);
            this.previewBox.Location = new Point(0, 26);
            this.previewBox.Name = "previewBox";
            this.previewBox.Size = new Size(488, 212);
            this.previewBox.TabIndex = 0;
            this.previewBox.Text = "Vorschau";
            // 
            // gradientVisualStylesPanel1
            // 
            this.gradientVisualStylesPanel1.BackgroundImage = (Image)resources.GetObject("gradientVisualStylesPanel1.BackgroundImage");
            this.gradientVisualStylesPanel1.BackgroundImageLayout = ImageLayout.Stretch;
            this.gradientVisualStylesPanel1.Controls.Add(this.dokumentevorschauHeaderLabel);
            this.gradientVisualStylesPanel1.Dock = DockStyle.Top;
            this.gradientVisualStylesPanel1.Location = new Point(0, 0);
            this.gradientVisualStylesPanel1.Name = "gradientVisualStylesPanel1";
            this.gradientVisualStylesPanel1.PageEndColor = Color.FromArgb(179, 194, 223);
            this.gradientVisualStylesPanel1.PageMiddleColor = Color.FromArgb(213, 222, 237);
            this.gradientVisualStylesPanel1.PageStartColor = Color.FromArgb(238, 242, 251);
            this.gradientVisualStylesPanel1.Size = new Size(488, 26);
            this.gradientVisualStylesPanel1.TabIndex = 11;
            // 
            // dokumentevorschauHeaderLabel
            // 
            this.dokumentevorschauHeaderLabel.BackColor = Color.Transparent;
            this.dokumentevorschauHeaderLabel.Dock = DockStyle.Fill;
            this.dokumentevorschauHeaderLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.dokumentevorschauHeaderLabel.Location = new Point(0, 0);
            this.dokumentevorschauHeaderLabel.Name = "dokumentevorschauHeaderLabel";
            this.dokumentevorschauHeaderLabel.Size = new Size(488, 26);
            this.dokumentevorschauHeaderLabel.TabIndex = 0;
            this.dokumentevorschauHeaderLabel.Text = "Dokumentenvorschau";
            this.dokumentevorschauHeaderLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // dxsoGrid
            // 
            this.dxsoGrid.AllowEditing = false;
            this.dxsoGrid.AutoGenerateColumns = false;
            this.dxsoGrid.AutoSearch = AutoSearchEnum.FromCursor;
            this.dxsoGrid.BorderStyle = global::C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
            this.dxsoGrid.ColumnInfo = resources.GetString("dxsoGrid.ColumnInfo");
            this.dxsoGrid.DataSource = this.dxsoProtocolEntriesBindingSource;
            this.dxsoGrid.Dock = DockStyle.Fill;
            this.dxsoGrid.ExtendLastCol = true;
            this.dxsoGrid.FocusRect = FocusRectEnum.None;
            this.dxsoGrid.Location = new Point(0, 79);
            this.dxsoGrid.Name = "dxsoGrid";
            this.dxsoGrid.Rows.Count = 1;
            this.dxsoGrid.Rows.DefaultSize = 17;
            this.dxsoGrid.Rows.MinSize = 21;
            this.dxsoGrid.SelectionMode = SelectionModeEnum.Row;
            this.dxsoGrid.Size = new Size(488, 60);
            this.dxsoGrid.StyleInfo = resources.GetString("dxsoGrid.StyleInfo");
            this.dxsoGrid.TabIndex = 14;
            // 
            // dxsoProtocolEntriesBindingSource
            // 
            this.dxsoProtocolEntriesBindingSource.DataSource = typeof(vallalia.TorderelTransfer.TorderelUnternehmenOnline.Models.DxsoProtocolEntry);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.dxsoStatusTextBox);
            this.panel1.Controls.Add(this.torderelStatusLabel);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Location = new Point(0, 51);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(488, 28);
            this.panel1.TabIndex = 16;
            // 
            // dxsoStatusTextBox
            // 
            this.dxsoStatusTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.dxsoStatusTextBox.Location = new Point(50, 4);
            this.dxsoStatusTextBox.Name = "dxsoStatusTextBox";
            this.dxsoStatusTextBox.ReadOnly = true;
            this.dxsoStatusTextBox.Size = new Size(435, 20);
            this.dxsoStatusTextBox.TabIndex = 1;
            // 
            // torderelStatusLabel
            // 
            this.torderelStatusLabel.AutoSize = true;
            this.torderelStatusLabel.Location = new Point(4, 7);
            this.torderelStatusLabel.Name = "torderelStatusLabel";
            this.torderelStatusLabel.Size = new Size(40, 13);
            this.torderelStatusLabel.TabIndex = 0;
            this.torderelStatusLabel.Text = "Status:";
            // 
            // dxsoToolStrip
            // 
            this.dxsoToolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.dxsoToolStrip.Items.AddRange(new ToolStripItem[] {
            this.getCurrentTorderelStatusToolStripButton,
            this.lastUpdateToolStripLabel,
            this.toolStripLabel1,
            this.calImgToolStripLabel});
            this.dxsoToolStrip.Location = new Point(0, 26);
            this.dxsoToolStrip.Name = "dxsoToolStrip";
            this.dxsoToolStrip.Size = new Size(488, 25);
            this.dxsoToolStrip.TabIndex = 15;
            this.dxsoToolStrip.Text = "toolStrip1";
            // 
            // getCurrentTorderelStatusToolStripButton
            // 
            this.getCurrentTorderelStatusToolStripButton.Image = Properties.Resources.Import16;
            this.getCurrentTorderelStatusToolStripButton.ImageTransparentColor = Color.Magenta;
            this.getCurrentTorderelStatusToolStripButton.Name = "getCurrentTorderelStatusToolStripButton";
            this.getCurrentTorderelStatusToolStripButton.Size = new Size(261, 22);
            this.getCurrentTorderelStatusToolStripButton.Text = "Abruf vom aktuellen TORDEREL Status/Protokoll";
            this.getCurrentTorderelStatusToolStripButton.Click += new global::System.EventHandler(this.getCurrentTorderelStatusToolStripButton_Click);
            // 
            // lastUpdateToolStripLabel
            // 
            this.lastUpdateToolStripLabel.Alignment = ToolStripItemAlignment.Right;
            this.lastUpdateToolStripLabel.Name = "lastUpdateToolStripLabel";
            this.lastUpdateToolStripLabel.Size = new Size(0, 22);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Alignment = ToolStripItemAlignment.Right;
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new Size(120, 22);
            this.toolStripLabel1.Text = "Letzte Aktualisierung:";
            // 
            // gradientVisualStylesPanel3
            // 
            this.gradientVisualStylesPanel3.BackgroundImage = (Image)resources.GetObject("gradientVisualStylesPanel3.BackgroundImage");
            this.gradientVisualStylesPanel3.BackgroundImageLayout = ImageLayout.Stretch;
            this.gradientVisualStylesPanel3.Controls.Add(this.label1);
            this.gradientVisualStylesPanel3.Dock = DockStyle.Top;
            this.gradientVisualStylesPanel3.Location = new Point(0, 0);
            this.gradientVisualStylesPanel3.Name = "gradientVisualStylesPanel3";
            this.gradientVisualStylesPanel3.PageEndColor = Color.FromArgb(179, 194, 223);
            this.gradientVisualStylesPanel3.PageMiddleColor = Color.FromArgb(213, 222, 237);
            this.gradientVisualStylesPanel3.PageStartColor = Color.FromArgb(238, 242, 251);
            this.gradientVisualStylesPanel3.Size = new Size(488, 26);
            this.gradientVisualStylesPanel3.TabIndex = 13;
            // 
            // label1
            // 
            this.label1.BackColor = Color.Transparent;
            this.label1.Dock = DockStyle.Fill;
            this.label1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(488, 26);
            this.label1.TabIndex = 0;
            this.label1.Text = "TORDEREL Unternehmen online Status/Protokoll";
            this.label1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new ToolStripItem[] {
            this.saveToolStripButton,
            this.saveExportFileToolStripButton});
            this.toolStrip.Location = new Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new Size(775, 25);
            this.toolStrip.TabIndex = 17;
            this.toolStrip.Text = "toolStrip1";
            // 
            // saveToolStripButton
            // 
            this.saveToolStripButton.Image = Properties.Resources.saveHS;
            this.saveToolStripButton.ImageTransparentColor = Color.Magenta;
            this.saveToolStripButton.Name = "saveToolStripButton";
            this.saveToolStripButton.Size = new Size(155, 22);
            this.saveToolStripButton.Text = "Protokolldatei speichern";
            this.saveToolStripButton.Click += new global::System.EventHandler(this.saveToolStripButton_Click);
            // 
            // saveExportFileToolStripButton
            // 
            this.saveExportFileToolStripButton.Image = Properties.Resources.saveHS;
            this.saveExportFileToolStripButton.ImageTransparentColor = Color.Magenta;
            this.saveExportFileToolStripButton.Name = "saveExportFileToolStripButton";
            this.saveExportFileToolStripButton.Size = new Size(140, 22);
            this.saveExportFileToolStripButton.Text = "Exportdatei speichern";
            this.saveExportFileToolStripButton.Visible = false;
            // 
            // loadBackgroundWorker
            // 
            this.loadBackgroundWorker.WorkerReportsProgress = true;
            this.loadBackgroundWorker.DoWork += new DoWorkEventHandler(this.loadBackgroundWorker_DoWork);
            this.loadBackgroundWorker.ProgressChanged += new ProgressChangedEventHandler(this.status_ProgressChanged);
            this.loadBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.loadBackgroundWorker_RunWorkerCompleted);
            // 
            // loadprotokollBackgroundWorker
            // 
            this.loadprotokollBackgroundWorker.WorkerReportsProgress = true;
            this.loadprotokollBackgroundWorker.DoWork += new DoWorkEventHandler(this.loadprotokollBackgroundWorker_DoWork);
            this.loadprotokollBackgroundWorker.ProgressChanged += new ProgressChangedEventHandler(this.status_ProgressChanged);
            this.loadprotokollBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.loadprotokollBackgroundWorker_RunWorkerCompleted);
            // 
            // calImgToolStripLabel
            // 
            this.calImgToolStripLabel.Alignment = ToolStripItemAlignment.Right;
            this.calImgToolStripLabel.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.calImgToolStripLabel.Image = Properties.Resources.Calendar_scheduleHS;
            this.calImgToolStripLabel.Name = "calImgToolStripLabel";
            this.calImgToolStripLabel.Size = new Size(16, 22);
            this.calImgToolStripLabel.TextImageRelation = TextImageRelation.ImageAboveText;
            // 
            // ExportProtokolleDialog
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(775, 408);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.statusVisualStylePanel);
            this.MinimumSize = new Size(650, 370);
            this.Name = "ExportProtokolleDialog";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Export-Protokolle";
            this.statusVisualStylePanel.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((ISupportInitialize)(this.protokollGrid)).EndInit();
            this.gradientVisualStylesPanel2.ResumeLayout(false);
            this.previewSplitContainer.Panel1.ResumeLayout(false);
            this.previewSplitContainer.Panel2.ResumeLayout(false);
            this.previewSplitContainer.Panel2.PerformLayout();
            ((ISupportInitialize)(this.previewSplitContainer)).EndInit();
            this.previewSplitContainer.ResumeLayout(false);
            this.noneExportentryVisualStylePanel.ResumeLayout(false);
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.gradientVisualStylesPanel1.ResumeLayout(false);
            ((ISupportInitialize)(this.dxsoGrid)).EndInit();
            ((ISupportInitialize)(this.dxsoProtocolEntriesBindingSource)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.dxsoToolStrip.ResumeLayout(false);
            this.dxsoToolStrip.PerformLayout();
            this.gradientVisualStylesPanel3.ResumeLayout(false);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private VisualStylePanel statusVisualStylePanel;
        private Label statusLabel;
        private ProgressBar progressBar;
        private Button cancelButton;
        private SplitContainer splitContainer1;
        private Common.Controls.PreviewBox previewBox;
        private C1FlexGrid protokollGrid;
        private ToolStrip toolStrip;
        private ToolStripButton saveToolStripButton;
        private BackgroundWorker loadBackgroundWorker;
        private BackgroundWorker loadprotokollBackgroundWorker;
        private VisualStylePanel noneExportentryVisualStylePanel;
        private Label noneExportentryLabel;
        private PictureBox pictureBox1;
        private ToolStripButton saveExportFileToolStripButton;
        private GradientVisualStylesPanel gradientVisualStylesPanel2;
        private Label protokolleHeaderLabel;
        private GradientVisualStylesPanel gradientVisualStylesPanel1;
        private Label dokumentevorschauHeaderLabel;
        private C1FlexGrid dxsoGrid;
        private GradientVisualStylesPanel gradientVisualStylesPanel3;
        private Label label1;
        private SplitContainer previewSplitContainer;
        private BindingSource dxsoProtocolEntriesBindingSource;
        private ToolStrip dxsoToolStrip;
        private ToolStripButton getCurrentTorderelStatusToolStripButton;
        private Panel panel1;
        private TextBox dxsoStatusTextBox;
        private Label torderelStatusLabel;
        private ToolStripLabel toolStripLabel1;
        private ToolStripLabel lastUpdateToolStripLabel;
        private ToolStripLabel calImgToolStripLabel;
    }
}
