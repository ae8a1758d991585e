namespace Vallalia.FakturaLib.Dialogs
{
    partial class FibuTransferDialog
    {
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FibuTransferDialog));
            this.rechnungenGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.selectionContextMenuStrip = new Vallalia.Common.Controls.SelectionContextMenuStrip(this.components);
            this.cancelButton = new System.Windows.Forms.Button();
            this.bookingButton = new System.Windows.Forms.Button();
            this.statusVisualStylePanel = new Vallalia.Common.Controls.VisualStylePanel();
            this.statusLabel = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.loadBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.bookingBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.panel1 = new System.Windows.Forms.Panel();
            this.noneInvoiceVisualStylePanel = new Vallalia.Common.Controls.VisualStylePanel();
            this.noneInvoiceLabel = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.selectAllToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.selectNoneToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.bookingArchiveToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.hideExportedOnceToolStripButton = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.rechnungenGrid)).BeginInit();
            this.statusVisualStylePanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.noneInvoiceVisualStylePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // rechnungenGrid
            // 
            this.rechnungenGrid.AutoGenerateColumns = false;
            this.rechnungenGrid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromCursor;
            this.rechnungenGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
            this.rechnungenGrid.ColumnInfo = resources.GetString("rechnungenGrid.ColumnInfo");
            this.rechnungenGrid.ContextMenuStrip = this.selectionContextMenuStrip;
            this.rechnungenGrid.Cursor = System.Windows.Forms.Cursors.Default;
            this.rechnungenGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rechnungenGrid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.rechnungenGrid.Location = new System.Drawing.Point(0, 0);
            this.rechnungenGrid.Name = "rechnungenGrid";
            this.rechnungenGrid.Rows.Count = 1;
            this.rechnungenGrid.Rows.DefaultSize = 17;
            this.rechnungenGrid.Rows.MinSize = 21;
            this.rechnungenGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
            this.rechnungenGrid.Size = new System.Drawing.Size(710, 252);
            this.rechnungenGrid.StyleInfo = resources.GetString("rechnungenGrid.StyleInfo");
            this.rechnungenGrid.TabIndex = 6;
            this.rechnungenGrid.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.rechnungenGrid_AfterEdit);
            // 
            // selectionContextMenuStrip
            // 
            this.selectionContextMenuStrip.Name = "selectionContextMenuStrip";
            this.selectionContextMenuStrip.Size = new System.Drawing.Size(258, 98);
            this.selectionContextMenuStrip.SelectionItemClicked += new System.EventHandler<Vallalia.Common.Controls.SelectionItemClickedEventArgs>(this.selectionContextMenuStrip_SelectionItemClicked);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(647, 286);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 7;
            this.cancelButton.Text = "Abbrechen";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // bookingButton
            // 
            this.bookingButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bookingButton.Enabled = false;
            this.bookingButton.Location = new System.Drawing.Point(566, 286);
            this.bookingButton.Name = "bookingButton";
            this.bookingButton.Size = new System.Drawing.Size(75, 23);
            this.bookingButton.TabIndex = 7;
            this.bookingButton.Text = "Verbuchen";
            this.bookingButton.UseVisualStyleBackColor = true;
            this.bookingButton.Click += new System.EventHandler(this.bookingButton_Click);
            // 
            // statusVisualStylePanel
            // 
            this.statusVisualStylePanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.statusVisualStylePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.statusVisualStylePanel.Controls.Add(this.statusLabel);
            this.statusVisualStylePanel.Controls.Add(this.progressBar);
            this.statusVisualStylePanel.Location = new System.Drawing.Point(13, 286);
            this.statusVisualStylePanel.Name = "statusVisualStylePanel";
            this.statusVisualStylePanel.Padding = new System.Windows.Forms.Padding(1);
            this.statusVisualStylePanel.Size = new System.Drawing.Size(547, 23);
            this.statusVisualStylePanel.TabIndex = 7;
            // 
            // statusLabel
            // 
            this.statusLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.statusLabel.Location = new System.Drawing.Point(113, 2);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(432, 19);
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
            // loadBackgroundWorker
            // 
            this.loadBackgroundWorker.WorkerReportsProgress = true;
            this.loadBackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.loadBackgroundWorker_DoWork);
            this.loadBackgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bw_ProgressChanged);
            this.loadBackgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.loadBackgroundWorker_RunWorkerCompleted);
            // 
            // bookingBackgroundWorker
            // 
            this.bookingBackgroundWorker.WorkerReportsProgress = true;
            this.bookingBackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bookingBackgroundWorker_DoWork);
            this.bookingBackgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bw_ProgressChanged);
            this.bookingBackgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bookingBackgroundWorker_RunWorkerCompleted);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.noneInvoiceVisualStylePanel);
            this.panel1.Controls.Add(this.rechnungenGrid);
            this.panel1.Location = new System.Drawing.Point(12, 28);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(710, 252);
            this.panel1.TabIndex = 9;
            // 
            // noneInvoiceVisualStylePanel
            // 
            this.noneInvoiceVisualStylePanel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.noneInvoiceVisualStylePanel.BackColor = System.Drawing.Color.Ivory;
            this.noneInvoiceVisualStylePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.noneInvoiceVisualStylePanel.Controls.Add(this.noneInvoiceLabel);
            this.noneInvoiceVisualStylePanel.Controls.Add(this.pictureBox1);
            this.noneInvoiceVisualStylePanel.Location = new System.Drawing.Point(191, 96);
            this.noneInvoiceVisualStylePanel.Name = "noneInvoiceVisualStylePanel";
            this.noneInvoiceVisualStylePanel.Padding = new System.Windows.Forms.Padding(10);
            this.noneInvoiceVisualStylePanel.Size = new System.Drawing.Size(328, 60);
            this.noneInvoiceVisualStylePanel.TabIndex = 8;
            this.noneInvoiceVisualStylePanel.Visible = false;
            // 
            // noneInvoiceLabel
            // 
            this.noneInvoiceLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.noneInvoiceLabel.Location = new System.Drawing.Point(51, 11);
            this.noneInvoiceLabel.Name = "noneInvoiceLabel";
            this.noneInvoiceLabel.Size = new System.Drawing.Size(266, 38);
            this.noneInvoiceLabel.TabIndex = 1;
            this.noneInvoiceLabel.Text = "Es existieren keine Rechnungen für den vallalia.fibu Transfer.";
            this.noneInvoiceLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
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
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectAllToolStripButton,
            this.selectNoneToolStripButton,
            this.hideExportedOnceToolStripButton,
            this.bookingArchiveToolStripButton});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(734, 25);
            this.toolStrip.TabIndex = 7;
            this.toolStrip.Text = "toolStrip1";
            // 
            // selectAllToolStripButton
            // 
            this.selectAllToolStripButton.Image = global::Vallalia.FakturaLib.Properties.Resources.SelectAllXp;
            this.selectAllToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.selectAllToolStripButton.Name = "selectAllToolStripButton";
            this.selectAllToolStripButton.Size = new System.Drawing.Size(176, 22);
            this.selectAllToolStripButton.Text = "Alle Rechnungen auswählen";
            this.selectAllToolStripButton.Click += new System.EventHandler(this.selectAllToolStripButton_Click);
            // 
            // selectNoneToolStripButton
            // 
            this.selectNoneToolStripButton.Image = global::Vallalia.FakturaLib.Properties.Resources.SelectNoneXP;
            this.selectNoneToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.selectNoneToolStripButton.Name = "selectNoneToolStripButton";
            this.selectNoneToolStripButton.Size = new System.Drawing.Size(171, 22);
            this.selectNoneToolStripButton.Text = "Alle Rechnungen abwählen";
            this.selectNoneToolStripButton.Click += new System.EventHandler(this.selectNoneToolStripButton_Click);
            // 
            // bookingArchiveToolStripButton
            // 
            this.bookingArchiveToolStripButton.Image = global::Vallalia.FakturaLib.Properties.Resources.Archiv;
            this.bookingArchiveToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.bookingArchiveToolStripButton.Name = "bookingArchiveToolStripButton";
            this.bookingArchiveToolStripButton.Size = new System.Drawing.Size(112, 22);
            this.bookingArchiveToolStripButton.Text = "Protokoll Archiv";
            this.bookingArchiveToolStripButton.Click += new System.EventHandler(this.bookingArchiveToolStripButton_Click);
            // 
            // hideExportedOnceToolStripButton
            // 
            this.hideExportedOnceToolStripButton.CheckOnClick = true;
            this.hideExportedOnceToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.hideExportedOnceToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("hideExportedOnceToolStripButton.Image")));
            this.hideExportedOnceToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.hideExportedOnceToolStripButton.Name = "hideExportedOnceToolStripButton";
            this.hideExportedOnceToolStripButton.Size = new System.Drawing.Size(167, 22);
            this.hideExportedOnceToolStripButton.Text = "Bereits exportierte einblenden";
            this.hideExportedOnceToolStripButton.ToolTipText = "An (TORDEREL Extf / TORDERELUnternehmen online) exporte ein-/ausblenden";
            this.hideExportedOnceToolStripButton.Click += new System.EventHandler(this.hideExportedOnceToolStripButton_Click);
            // 
            // FibuTransferDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(734, 321);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.statusVisualStylePanel);
            this.Controls.Add(this.bookingButton);
            this.Controls.Add(this.cancelButton);
            this.MinimumSize = new System.Drawing.Size(750, 360);
            this.Name = "FibuTransferDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "vallalia.fibu Transfer";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.FibuTransferDialog_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.rechnungenGrid)).EndInit();
            this.statusVisualStylePanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.noneInvoiceVisualStylePanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private C1.Win.C1FlexGrid.C1FlexGrid rechnungenGrid;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button bookingButton;
        private Vallalia.Common.Controls.VisualStylePanel statusVisualStylePanel;
        private System.Windows.Forms.Label statusLabel;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.ComponentModel.BackgroundWorker loadBackgroundWorker;
        private System.ComponentModel.BackgroundWorker bookingBackgroundWorker;
        private Vallalia.Common.Controls.SelectionContextMenuStrip selectionContextMenuStrip;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton selectAllToolStripButton;
        private System.Windows.Forms.ToolStripButton selectNoneToolStripButton;
        private Vallalia.Common.Controls.VisualStylePanel noneInvoiceVisualStylePanel;
        private System.Windows.Forms.Label noneInvoiceLabel;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ToolStripButton bookingArchiveToolStripButton;
        private System.Windows.Forms.ToolStripButton hideExportedOnceToolStripButton;
    }
}
