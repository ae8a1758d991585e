namespace Vallalia.FakturaLib.Controls
{
    partial class RechnungsdruckControl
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.previewControl = new C1.Win.C1Preview.C1PrintPreviewControl();
            this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.pdfPanel = new System.Windows.Forms.Panel();
            this.previewBox = new Vallalia.Common.Controls.PreviewBox(this.components);
            this.toolStripEx = new Vallalia.Common.Controls.ToolStripEx();
            this.loadPdfInvoiceBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.backToInvoiceToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.savePdfToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.sendMailToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.openFileToolStripButton = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.previewControl.PreviewPane)).BeginInit();
            this.previewControl.SuspendLayout();
            this.pdfPanel.SuspendLayout();
            this.toolStripEx.SuspendLayout();
            this.SuspendLayout();
            // 
            // previewControl
            // 
            this.previewControl.AvailablePreviewActions = ((C1.Win.C1Preview.C1PreviewActionFlags)(1937243932));
            this.previewControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.previewControl.Location = new System.Drawing.Point(0, 0);
            this.previewControl.Name = "previewControl";
            this.previewControl.NavigationPanelVisible = false;
            // 
            // previewControl.OutlineView
            // 
            this.previewControl.PreviewOutlineView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.previewControl.PreviewOutlineView.Location = new System.Drawing.Point(0, 0);
            this.previewControl.PreviewOutlineView.Name = "OutlineView";
            this.previewControl.PreviewOutlineView.Size = new System.Drawing.Size(165, 427);
            this.previewControl.PreviewOutlineView.TabIndex = 0;
            // 
            // previewControl.PreviewPane
            // 
            this.previewControl.PreviewPane.IntegrateExternalTools = true;
            this.previewControl.PreviewPane.TabIndex = 0;
            this.previewControl.PreviewPane.ZoomMode = C1.Win.C1Preview.ZoomModeEnum.Custom;
            // 
            // previewControl.PreviewTextSearchPanel
            // 
            this.previewControl.PreviewTextSearchPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.previewControl.PreviewTextSearchPanel.Location = new System.Drawing.Point(530, 0);
            this.previewControl.PreviewTextSearchPanel.MinimumSize = new System.Drawing.Size(200, 240);
            this.previewControl.PreviewTextSearchPanel.Name = "PreviewTextSearchPanel";
            this.previewControl.PreviewTextSearchPanel.Size = new System.Drawing.Size(200, 453);
            this.previewControl.PreviewTextSearchPanel.TabIndex = 0;
            this.previewControl.PreviewTextSearchPanel.Visible = false;
            // 
            // previewControl.ThumbnailView
            // 
            this.previewControl.PreviewThumbnailView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.previewControl.PreviewThumbnailView.HideSelection = false;
            this.previewControl.PreviewThumbnailView.Location = new System.Drawing.Point(0, 0);
            this.previewControl.PreviewThumbnailView.Name = "ThumbnailView";
            this.previewControl.PreviewThumbnailView.OwnerDraw = true;
            this.previewControl.PreviewThumbnailView.Size = new System.Drawing.Size(165, 427);
            this.previewControl.PreviewThumbnailView.TabIndex = 0;
            this.previewControl.PreviewThumbnailView.ThumbnailSize = new System.Drawing.Size(96, 96);
            this.previewControl.PreviewThumbnailView.UseImageAsThumbnail = false;
            this.previewControl.Size = new System.Drawing.Size(733, 498);
            this.previewControl.StatusBarVisible = false;
            this.previewControl.TabIndex = 0;
            this.previewControl.Text = "c1PrintPreviewControl1";
            // 
            // 
            // 
            this.previewControl.ToolBars.File.Open.Name = "btnFileOpen";
            this.previewControl.ToolBars.File.Open.Size = new System.Drawing.Size(16, 22);
            this.previewControl.ToolBars.File.PageSetup.Name = "btnPageSetup";
            this.previewControl.ToolBars.File.PageSetup.Size = new System.Drawing.Size(23, 22);
            this.previewControl.ToolBars.File.Print.Name = "btnPrint";
            this.previewControl.ToolBars.File.Print.Size = new System.Drawing.Size(23, 22);
            this.previewControl.ToolBars.File.Reflow.Name = "btnReflow";
            this.previewControl.ToolBars.File.Reflow.Size = new System.Drawing.Size(23, 22);
            this.previewControl.ToolBars.File.Save.Name = "btnFileSave";
            this.previewControl.ToolBars.File.Save.Size = new System.Drawing.Size(23, 22);
            this.previewControl.ToolBars.Navigation.GoFirst.Name = "btnGoFirst";
            this.previewControl.ToolBars.Navigation.GoFirst.Size = new System.Drawing.Size(23, 22);
            this.previewControl.ToolBars.Navigation.GoLast.Name = "btnGoLast";
            this.previewControl.ToolBars.Navigation.GoLast.Size = new System.Drawing.Size(23, 22);
            this.previewControl.ToolBars.Navigation.GoNext.Name = "btnGoNext";
            this.previewControl.ToolBars.Navigation.GoNext.Size = new System.Drawing.Size(23, 22);
            this.previewControl.ToolBars.Navigation.GoPrev.Name = "btnGoPrev";
            this.previewControl.ToolBars.Navigation.GoPrev.Size = new System.Drawing.Size(23, 22);
            this.previewControl.ToolBars.Navigation.HistoryNext.Name = "btnHistoryNext";
            this.previewControl.ToolBars.Navigation.HistoryNext.Size = new System.Drawing.Size(16, 22);
            this.previewControl.ToolBars.Navigation.HistoryPrev.Name = "btnHistoryPrev";
            this.previewControl.ToolBars.Navigation.HistoryPrev.Size = new System.Drawing.Size(16, 22);
            this.previewControl.ToolBars.Navigation.LblOfPages.Name = "lblOfPages";
            this.previewControl.ToolBars.Navigation.LblOfPages.Size = new System.Drawing.Size(0, 22);
            this.previewControl.ToolBars.Navigation.LblPage.Name = "lblPage";
            this.previewControl.ToolBars.Navigation.LblPage.Size = new System.Drawing.Size(0, 22);
            this.previewControl.ToolBars.Page.Continuous.Name = "btnPageContinuous";
            this.previewControl.ToolBars.Page.Continuous.Size = new System.Drawing.Size(23, 22);
            this.previewControl.ToolBars.Page.Facing.Name = "btnPageFacing";
            this.previewControl.ToolBars.Page.Facing.Size = new System.Drawing.Size(23, 22);
            this.previewControl.ToolBars.Page.FacingContinuous.Name = "btnPageFacingContinuous";
            this.previewControl.ToolBars.Page.FacingContinuous.Size = new System.Drawing.Size(23, 22);
            this.previewControl.ToolBars.Page.Single.Name = "btnPageSingle";
            this.previewControl.ToolBars.Page.Single.Size = new System.Drawing.Size(23, 22);
            this.previewControl.ToolBars.Text.Find.Name = "btnFind";
            this.previewControl.ToolBars.Text.Find.Size = new System.Drawing.Size(23, 22);
            this.previewControl.ToolBars.Text.Hand.Name = "btnHandTool";
            this.previewControl.ToolBars.Text.Hand.Size = new System.Drawing.Size(23, 22);
            this.previewControl.ToolBars.Text.SelectText.Name = "btnSelectTextTool";
            this.previewControl.ToolBars.Text.SelectText.Size = new System.Drawing.Size(23, 22);
            this.previewControl.ToolBars.Zoom.ZoomIn.Name = "btnZoomIn";
            this.previewControl.ToolBars.Zoom.ZoomIn.Size = new System.Drawing.Size(23, 22);
            this.previewControl.ToolBars.Zoom.ZoomInTool.Name = "itemZoomInTool";
            this.previewControl.ToolBars.Zoom.ZoomInTool.Size = new System.Drawing.Size(67, 22);
            this.previewControl.ToolBars.Zoom.ZoomOut.Name = "btnZoomOut";
            this.previewControl.ToolBars.Zoom.ZoomOut.Size = new System.Drawing.Size(23, 22);
            this.previewControl.ToolBars.Zoom.ZoomOutTool.Name = "itemZoomOutTool";
            this.previewControl.ToolBars.Zoom.ZoomOutTool.Size = new System.Drawing.Size(67, 22);
            this.previewControl.ToolBars.Zoom.ZoomTool.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.previewControl.ToolBars.Zoom.ZoomInTool,
            this.previewControl.ToolBars.Zoom.ZoomOutTool});
            this.previewControl.ToolBars.Zoom.ZoomTool.Name = "btnZoomTool";
            this.previewControl.ToolBars.Zoom.ZoomTool.Size = new System.Drawing.Size(16, 22);
            // 
            // backgroundWorker
            // 
            this.backgroundWorker.WorkerReportsProgress = true;
            this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_DoWork);
            this.backgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker_ProgressChanged);
            this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_RunWorkerCompleted);
            // 
            // pdfPanel
            // 
            this.pdfPanel.Controls.Add(this.previewBox);
            this.pdfPanel.Controls.Add(this.toolStripEx);
            this.pdfPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pdfPanel.Location = new System.Drawing.Point(0, 0);
            this.pdfPanel.Name = "pdfPanel";
            this.pdfPanel.Size = new System.Drawing.Size(733, 498);
            this.pdfPanel.TabIndex = 1;
            // 
            // previewBox
            // 
            this.previewBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.previewBox.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.previewBox.Location = new System.Drawing.Point(0, 25);
            this.previewBox.Name = "previewBox";
            this.previewBox.Size = new System.Drawing.Size(733, 473);
            this.previewBox.TabIndex = 1;
            this.previewBox.Text = "Vorschau";
            // 
            // toolStripEx
            // 
            this.toolStripEx.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripEx.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.backToInvoiceToolStripButton,
            this.savePdfToolStripButton,
            this.sendMailToolStripButton,
            this.openFileToolStripButton});
            this.toolStripEx.Location = new System.Drawing.Point(0, 0);
            this.toolStripEx.Name = "toolStripEx";
            this.toolStripEx.Size = new System.Drawing.Size(733, 25);
            this.toolStripEx.TabIndex = 0;
            this.toolStripEx.Text = "toolStripEx1";
            // 
            // loadPdfInvoiceBackgroundWorker
            // 
            this.loadPdfInvoiceBackgroundWorker.WorkerReportsProgress = true;
            this.loadPdfInvoiceBackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.loadPdfInvoiceBackgroundWorker_DoWork);
            this.loadPdfInvoiceBackgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker_ProgressChanged);
            this.loadPdfInvoiceBackgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.loadPdfInvoiceBackgroundWorker_RunWorkerCompleted);
            // 
            // backToInvoiceToolStripButton
            // 
            this.backToInvoiceToolStripButton.Image = global::Vallalia.FakturaLib.Properties.Resources.NavBack;
            this.backToInvoiceToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.backToInvoiceToolStripButton.Name = "backToInvoiceToolStripButton";
            this.backToInvoiceToolStripButton.Size = new System.Drawing.Size(140, 22);
            this.backToInvoiceToolStripButton.Text = "Zurück zur Rechnung";
            this.backToInvoiceToolStripButton.Click += new System.EventHandler(this.backToInvoiceToolStripButton_Click);
            // 
            // savePdfToolStripButton
            // 
            this.savePdfToolStripButton.Image = global::Vallalia.FakturaLib.Properties.Resources.pdfSave16x16;
            this.savePdfToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.savePdfToolStripButton.Name = "savePdfToolStripButton";
            this.savePdfToolStripButton.Size = new System.Drawing.Size(176, 22);
            this.savePdfToolStripButton.Text = "Rechnung als PDF speichern";
            this.savePdfToolStripButton.Click += new System.EventHandler(this.savePdfToolStripButton_Click);
            // 
            // sendMailToolStripButton
            // 
            this.sendMailToolStripButton.Image = global::Vallalia.FakturaLib.Properties.Resources.mail;
            this.sendMailToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.sendMailToolStripButton.Name = "sendMailToolStripButton";
            this.sendMailToolStripButton.Size = new System.Drawing.Size(192, 22);
            this.sendMailToolStripButton.Text = "Rechnung als E-Mail versenden";
            this.sendMailToolStripButton.Click += new System.EventHandler(this.sendeMail_Click);
            // 
            // openFileToolStripButton
            // 
            this.openFileToolStripButton.Image = global::Vallalia.FakturaLib.Properties.Resources.OpenFile;
            this.openFileToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.openFileToolStripButton.Name = "openFileToolStripButton";
            this.openFileToolStripButton.Size = new System.Drawing.Size(119, 22);
            this.openFileToolStripButton.Text = "Rechnung öffnen";
            this.openFileToolStripButton.Click += new System.EventHandler(this.openFileToolStripButton_Click);
            // 
            // RechnungsdruckControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pdfPanel);
            this.Controls.Add(this.previewControl);
            this.Name = "RechnungsdruckControl";
            this.Size = new System.Drawing.Size(733, 498);
            ((System.ComponentModel.ISupportInitialize)(this.previewControl.PreviewPane)).EndInit();
            this.previewControl.ResumeLayout(false);
            this.previewControl.PerformLayout();
            this.pdfPanel.ResumeLayout(false);
            this.pdfPanel.PerformLayout();
            this.toolStripEx.ResumeLayout(false);
            this.toolStripEx.PerformLayout();
            this.ResumeLayout(false);
        }

        private C1.Win.C1Preview.C1PrintPreviewControl previewControl;
        private System.ComponentModel.BackgroundWorker backgroundWorker;
        private System.Windows.Forms.Panel pdfPanel;
        private Vallalia.Common.Controls.ToolStripEx toolStripEx;
        private System.Windows.Forms.ToolStripButton sendMailToolStripButton;
        private System.Windows.Forms.ToolStripButton savePdfToolStripButton;
        private System.Windows.Forms.ToolStripButton backToInvoiceToolStripButton;
        private Vallalia.Common.Controls.PreviewBox previewBox;
        private System.ComponentModel.BackgroundWorker loadPdfInvoiceBackgroundWorker;
        private System.Windows.Forms.ToolStripButton openFileToolStripButton;
    }
}
