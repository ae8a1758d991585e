namespace Vallalia.FakturaLib.Dialogs
{
    partial class FibuProtokolleDialog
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

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FibuProtokolleDialog));
            this.loadprotokollBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.saveToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.dokumentevorschauHeaderLabel = new System.Windows.Forms.Label();
            this.previewBox = new Vallalia.Common.Controls.PreviewBox(this.components);
            this.gradientVisualStylesPanel1 = new Vallalia.FakturaLib.Component.GradientVisualStylesPanel(this.components);
            this.loadBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.noneExportentryLabel = new System.Windows.Forms.Label();
            this.protokolleHeaderLabel = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.protokollGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.gradientVisualStylesPanel2 = new Vallalia.FakturaLib.Component.GradientVisualStylesPanel(this.components);
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.noneExportentryVisualStylePanel = new Vallalia.Common.Controls.VisualStylePanel();
            this.cancelButton = new System.Windows.Forms.Button();
            this.statusLabel = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.statusVisualStylePanel = new Vallalia.Common.Controls.VisualStylePanel();
            this.toolStrip.SuspendLayout();
            this.gradientVisualStylesPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.protokollGrid)).BeginInit();
            this.gradientVisualStylesPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.noneExportentryVisualStylePanel.SuspendLayout();
            this.statusVisualStylePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // loadprotokollBackgroundWorker
            // 
            this.loadprotokollBackgroundWorker.WorkerReportsProgress = true;
            this.loadprotokollBackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.loadprotokollBackgroundWorker_DoWork);
            this.loadprotokollBackgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.status_ProgressChanged);
            this.loadprotokollBackgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.loadprotokollBackgroundWorker_RunWorkerCompleted);
            // 
            // saveToolStripButton
            // 
            this.saveToolStripButton.Image = global::Vallalia.FakturaLib.Properties.Resources.saveHS;
            this.saveToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.saveToolStripButton.Name = "saveToolStripButton";
            this.saveToolStripButton.Size = new System.Drawing.Size(155, 22);
            this.saveToolStripButton.Text = "Protokolldatei speichern";
            this.saveToolStripButton.Click += new System.EventHandler(this.saveToolStripButton_Click);
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripButton});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(724, 25);
            this.toolStrip.TabIndex = 21;
            this.toolStrip.Text = "toolStrip1";
            // 
            // dokumentevorschauHeaderLabel
            // 
            this.dokumentevorschauHeaderLabel.BackColor = System.Drawing.Color.Transparent;
            this.dokumentevorschauHeaderLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dokumentevorschauHeaderLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dokumentevorschauHeaderLabel.Location = new System.Drawing.Point(0, 0);
            this.dokumentevorschauHeaderLabel.Name = "dokumentevorschauHeaderLabel";
            this.dokumentevorschauHeaderLabel.Size = new System.Drawing.Size(503, 26);
            this.dokumentevorschauHeaderLabel.TabIndex = 0;
            this.dokumentevorschauHeaderLabel.Text = "Dokumentenvorschau";
            this.dokumentevorschauHeaderLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // previewBox
            // 
            this.previewBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.previewBox.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.previewBox.Location = new System.Drawing.Point(0, 26);
            this.previewBox.Name = "previewBox";
            this.previewBox.Size = new System.Drawing.Size(503, 329);
            this.previewBox.TabIndex = 0;
            this.previewBox.Text = "Vorschau";
            // 
            // gradientVisualStylesPanel1
            // 
            this.gradientVisualStylesPanel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("gradientVisualStylesPanel1.BackgroundImage")));
            this.gradientVisualStylesPanel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.gradientVisualStylesPanel1.Controls.Add(this.dokumentevorschauHeaderLabel);
            this.gradientVisualStylesPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.gradientVisualStylesPanel1.Location = new System.Drawing.Point(0, 0);
            this.gradientVisualStylesPanel1.Name = "gradientVisualStylesPanel1";
            this.gradientVisualStylesPanel1.PageEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(179)))), ((int)(((byte)(194)))), ((int)(((byte)(223)))));
            this.gradientVisualStylesPanel1.PageMiddleColor = System.Drawing.Color.FromArgb(((int)(((byte)(213)))), ((int)(((byte)(222)))), ((int)(((byte)(237)))));
            this.gradientVisualStylesPanel1.PageStartColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(242)))), ((int)(((byte)(251)))));
            this.gradientVisualStylesPanel1.Size = new System.Drawing.Size(503, 26);
            this.gradientVisualStylesPanel1.TabIndex = 11;
            // 
            // loadBackgroundWorker
            // 
            this.loadBackgroundWorker.WorkerReportsProgress = true;
            this.loadBackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.loadBackgroundWorker_DoWork);
            this.loadBackgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.status_ProgressChanged);
            this.loadBackgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.loadBackgroundWorker_RunWorkerCompleted);
            // 
            // noneExportentryLabel
            // 
            this.noneExportentryLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.noneExportentryLabel.Location = new System.Drawing.Point(51, 11);
            this.noneExportentryLabel.Name = "noneExportentryLabel";
            this.noneExportentryLabel.Size = new System.Drawing.Size(247, 38);
            this.noneExportentryLabel.TabIndex = 1;
            this.noneExportentryLabel.Text = "Es existieren keine Fibu-Verbuchungsprotokolle";
            this.noneExportentryLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // protokolleHeaderLabel
            // 
            this.protokolleHeaderLabel.BackColor = System.Drawing.Color.Transparent;
            this.protokolleHeaderLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.protokolleHeaderLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.protokolleHeaderLabel.Location = new System.Drawing.Point(0, 0);
            this.protokolleHeaderLabel.Name = "protokolleHeaderLabel";
            this.protokolleHeaderLabel.Size = new System.Drawing.Size(189, 26);
            this.protokolleHeaderLabel.TabIndex = 0;
            this.protokolleHeaderLabel.Text = "Protokolle";
            this.protokolleHeaderLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBox1.Image = global::Vallalia.FakturaLib.Properties.Resources.info;
            this.pictureBox1.Location = new System.Drawing.Point(11, 11);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(40, 38);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // protokollGrid
            // 
            this.protokollGrid.AutoGenerateColumns = false;
            this.protokollGrid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromCursor;
            this.protokollGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
            this.protokollGrid.ColumnInfo = "1,0,0,0,0,85,Columns:0{Width:136;Name:\"Exportdatum\";Caption:\"Exportdatum\";AllowEditing:False;Style:\"Format:\"G\";DataType:System.DateTime;TextAlign:LeftCenter;\";StyleFixed:\"TextAlign:LeftCenter;\";}\t";
            this.protokollGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.protokollGrid.ExtendLastCol = true;
            this.protokollGrid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.protokollGrid.Location = new System.Drawing.Point(0, 26);
            this.protokollGrid.Name = "protokollGrid";
            this.protokollGrid.Rows.Count = 1;
            this.protokollGrid.Rows.DefaultSize = 17;
            this.protokollGrid.Rows.MinSize = 21;
            this.protokollGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.protokollGrid.Size = new System.Drawing.Size(189, 329);
            this.protokollGrid.StyleInfo = resources.GetString("protokollGrid.StyleInfo");
            this.protokollGrid.TabIndex = 2;
            this.protokollGrid.BeforeSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.protokollGrid_BeforeSelChange);
            this.protokollGrid.SelChange += new System.EventHandler(this.protokollGrid_SelChange);
            // 
            // gradientVisualStylesPanel2
            // 
            this.gradientVisualStylesPanel2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("gradientVisualStylesPanel2.BackgroundImage")));
            this.gradientVisualStylesPanel2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.gradientVisualStylesPanel2.Controls.Add(this.protokolleHeaderLabel);
            this.gradientVisualStylesPanel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.gradientVisualStylesPanel2.Location = new System.Drawing.Point(0, 0);
            this.gradientVisualStylesPanel2.Name = "gradientVisualStylesPanel2";
            this.gradientVisualStylesPanel2.PageEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(179)))), ((int)(((byte)(194)))), ((int)(((byte)(223)))));
            this.gradientVisualStylesPanel2.PageMiddleColor = System.Drawing.Color.FromArgb(((int)(((byte)(213)))), ((int)(((byte)(222)))), ((int)(((byte)(237)))));
            this.gradientVisualStylesPanel2.PageStartColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(242)))), ((int)(((byte)(251)))));
            this.gradientVisualStylesPanel2.Size = new System.Drawing.Size(189, 26);
            this.gradientVisualStylesPanel2.TabIndex = 12;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(12, 28);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.protokollGrid);
            this.splitContainer1.Panel1.Controls.Add(this.gradientVisualStylesPanel2);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.noneExportentryVisualStylePanel);
            this.splitContainer1.Panel2.Controls.Add(this.previewBox);
            this.splitContainer1.Panel2.Controls.Add(this.gradientVisualStylesPanel1);
            this.splitContainer1.Size = new System.Drawing.Size(700, 357);
            this.splitContainer1.SplitterDistance = 191;
            this.splitContainer1.TabIndex = 20;
            // 
            // noneExportentryVisualStylePanel
            // 
            this.noneExportentryVisualStylePanel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.noneExportentryVisualStylePanel.BackColor = System.Drawing.Color.Ivory;
            this.noneExportentryVisualStylePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.noneExportentryVisualStylePanel.Controls.Add(this.noneExportentryLabel);
            this.noneExportentryVisualStylePanel.Controls.Add(this.pictureBox1);
            this.noneExportentryVisualStylePanel.Location = new System.Drawing.Point(97, 147);
            this.noneExportentryVisualStylePanel.Name = "noneExportentryVisualStylePanel";
            this.noneExportentryVisualStylePanel.Padding = new System.Windows.Forms.Padding(10);
            this.noneExportentryVisualStylePanel.Size = new System.Drawing.Size(309, 60);
            this.noneExportentryVisualStylePanel.TabIndex = 10;
            this.noneExportentryVisualStylePanel.Visible = false;
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(637, 391);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 19;
            this.cancelButton.Text = "Abbrechen";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // statusLabel
            // 
            this.statusLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.statusLabel.Location = new System.Drawing.Point(113, 2);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(504, 19);
            this.statusLabel.TabIndex = 1;
            this.statusLabel.Text = "...";
            this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.statusLabel.Visible = false;
            // 
            // progressBar
            // 
            this.progressBar.Dock = System.Windows.Forms.DockStyle.Left;
            this.progressBar.Location = new System.Drawing.Point(2, 2);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(111, 19);
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar.TabIndex = 0;
            this.progressBar.Visible = false;
            // 
            // statusVisualStylePanel
            // 
            this.statusVisualStylePanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.statusVisualStylePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.statusVisualStylePanel.Controls.Add(this.statusLabel);
            this.statusVisualStylePanel.Controls.Add(this.progressBar);
            this.statusVisualStylePanel.Location = new System.Drawing.Point(12, 391);
            this.statusVisualStylePanel.Name = "statusVisualStylePanel";
            this.statusVisualStylePanel.Padding = new System.Windows.Forms.Padding(1);
            this.statusVisualStylePanel.Size = new System.Drawing.Size(619, 23);
            this.statusVisualStylePanel.TabIndex = 18;
            // 
            // FibuProtokolleDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(724, 426);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.statusVisualStylePanel);
            this.MinimumSize = new System.Drawing.Size(650, 370);
            this.Name = "FibuProtokolleDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Fibu-Verbuchungsprotokolle";
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.gradientVisualStylesPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.protokollGrid)).EndInit();
            this.gradientVisualStylesPanel2.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.noneExportentryVisualStylePanel.ResumeLayout(false);
            this.statusVisualStylePanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.ComponentModel.BackgroundWorker loadprotokollBackgroundWorker;
        private System.Windows.Forms.ToolStripButton saveToolStripButton;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.Label dokumentevorschauHeaderLabel;
        private Vallalia.Common.Controls.PreviewBox previewBox;
        private Vallalia.FakturaLib.Component.GradientVisualStylesPanel gradientVisualStylesPanel1;
        private System.ComponentModel.BackgroundWorker loadBackgroundWorker;
        private System.Windows.Forms.Label noneExportentryLabel;
        private System.Windows.Forms.Label protokolleHeaderLabel;
        private System.Windows.Forms.PictureBox pictureBox1;
        private C1.Win.C1FlexGrid.C1FlexGrid protokollGrid;
        private Vallalia.FakturaLib.Component.GradientVisualStylesPanel gradientVisualStylesPanel2;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private Vallalia.Common.Controls.VisualStylePanel noneExportentryVisualStylePanel;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Label statusLabel;
        private System.Windows.Forms.ProgressBar progressBar;
        private Vallalia.Common.Controls.VisualStylePanel statusVisualStylePanel;
    }
}
