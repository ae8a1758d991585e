/*
 * Shows one C1PrintDocument, given to the constructor, in a print preview control that fills the
 * form.
 */
namespace Vallalia.FakturaLib.Dialogs
{
    using C1.C1Preview;
    using C1.Win.C1Preview;
    using Vallalia.Common;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    internal sealed class PreviewDialog : PositionedForm
    {
        readonly C1PrintDocument _document;

        private IContainer components;
        private C1PrintPreviewControl previewControl;


        public PreviewDialog(C1PrintDocument document)
        {
            InitializeComponent();
            Font = SystemFonts.MessageBoxFont;
            // A null document is rejected here, before the form is shown, so OnShown never assigns
            // null to the control.
            _document = document ?? throw new ArgumentNullException(nameof(document));
        }


        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // The control gets its document only here, after base.OnShown has run;
            // InitializeComponent sets no document.
            previewControl.Document = _document;
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();
            }

            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            this.previewControl = new C1.Win.C1Preview.C1PrintPreviewControl();
            ((System.ComponentModel.ISupportInitialize)(this.previewControl.PreviewPane)).BeginInit();
            this.previewControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // previewControl
            // 
            this.previewControl.AvailablePreviewActions = (C1.Win.C1Preview.C1PreviewActionFlags)1937243934;
            this.previewControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.previewControl.Location = new System.Drawing.Point(0, 0);
            this.previewControl.Name = "previewControl";
            // 
            // previewControl.PreviewOutlineView
            // 
            this.previewControl.PreviewOutlineView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.previewControl.PreviewOutlineView.Location = new System.Drawing.Point(0, 0);
            this.previewControl.PreviewOutlineView.Name = "OutlineView";
            this.previewControl.PreviewOutlineView.Size = new System.Drawing.Size(165, 427);
            this.previewControl.PreviewOutlineView.TabIndex = 0;
            // 
            // previewControl.PreviewPane
            // 
            this.previewControl.PreviewPane.ExportOptions.Content = new C1.Win.C1Preview.ExporterOptions[] {
        new C1.Win.C1Preview.ExporterOptions("C1dExportProvider", "", false, false, false),
        new C1.Win.C1Preview.ExporterOptions("RtfExportProvider", "C1.C1Preview.Export.RtfOptionsForm", false, true, true),
        new C1.Win.C1Preview.ExporterOptions("DocxExportProvider", "C1.C1Preview.Export.DocxOptionsForm", false, true, true),
        new C1.Win.C1Preview.ExporterOptions("XlsxExportProvider", "C1.C1Preview.Export.XlsxOptionsForm", false, true, true),
        new C1.Win.C1Preview.ExporterOptions("EmfExportProvider", "C1.C1Preview.Export.EmfOptionsForm", false, true, true),
        new C1.Win.C1Preview.ExporterOptions("BmpExportProvider", "C1.C1Preview.Export.ImagesOptionsForm", false, true, true)};
            this.previewControl.PreviewPane.IntegrateExternalTools = true;
            this.previewControl.PreviewPane.TabIndex = 0;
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
            // previewControl.PreviewThumbnailView
            // 
            this.previewControl.PreviewThumbnailView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.previewControl.PreviewThumbnailView.HideSelection = false;
            this.previewControl.PreviewThumbnailView.Location = new System.Drawing.Point(0, 0);
            this.previewControl.PreviewThumbnailView.Name = "ThumbnailView";
            this.previewControl.PreviewThumbnailView.OwnerDraw = true;
            this.previewControl.PreviewThumbnailView.Size = new System.Drawing.Size(165, 406);
            this.previewControl.PreviewThumbnailView.TabIndex = 0;
            this.previewControl.PreviewThumbnailView.ThumbnailSize = new System.Drawing.Size(96, 96);
            this.previewControl.PreviewThumbnailView.UseImageAsThumbnail = false;
            this.previewControl.Size = new System.Drawing.Size(773, 479);
            this.previewControl.TabIndex = 0;
            this.previewControl.Text = "c1PrintPreviewControl1";
            // 
            // previewControl.ToolBars.File.Open
            // 
            this.previewControl.ToolBars.File.Open.Name = "btnFileOpen";
            this.previewControl.ToolBars.File.Open.Size = new System.Drawing.Size(16, 22);
            // 
            // previewControl.ToolBars.File.PageSetup
            // 
            this.previewControl.ToolBars.File.PageSetup.Name = "btnPageSetup";
            this.previewControl.ToolBars.File.PageSetup.Size = new System.Drawing.Size(23, 22);
            // 
            // previewControl.ToolBars.File.Print
            // 
            this.previewControl.ToolBars.File.Print.Name = "btnPrint";
            this.previewControl.ToolBars.File.Print.Size = new System.Drawing.Size(23, 22);
            // 
            // previewControl.ToolBars.File.Reflow
            // 
            this.previewControl.ToolBars.File.Reflow.Name = "btnReflow";
            this.previewControl.ToolBars.File.Reflow.Size = new System.Drawing.Size(23, 22);
            // 
            // previewControl.ToolBars.File.Save
            // 
            this.previewControl.ToolBars.File.Save.Name = "btnFileSave";
            this.previewControl.ToolBars.File.Save.Size = new System.Drawing.Size(23, 22);
            // 
            // previewControl.ToolBars.Navigation.GoFirst
            // 
            this.previewControl.ToolBars.Navigation.GoFirst.Name = "btnGoFirst";
            this.previewControl.ToolBars.Navigation.GoFirst.Size = new System.Drawing.Size(23, 22);
            // 
            // previewControl.ToolBars.Navigation.GoLast
            // 
            this.previewControl.ToolBars.Navigation.GoLast.Name = "btnGoLast";
            this.previewControl.ToolBars.Navigation.GoLast.Size = new System.Drawing.Size(23, 22);
            // 
            // previewControl.ToolBars.Navigation.GoNext
            // 
            this.previewControl.ToolBars.Navigation.GoNext.Name = "btnGoNext";
            this.previewControl.ToolBars.Navigation.GoNext.Size = new System.Drawing.Size(23, 22);
            // 
            // previewControl.ToolBars.Navigation.GoPrev
            // 
            this.previewControl.ToolBars.Navigation.GoPrev.Name = "btnGoPrev";
            this.previewControl.ToolBars.Navigation.GoPrev.Size = new System.Drawing.Size(23, 22);
            // 
            // previewControl.ToolBars.Navigation.HistoryNext
            // 
            this.previewControl.ToolBars.Navigation.HistoryNext.Name = "btnHistoryNext";
            this.previewControl.ToolBars.Navigation.HistoryNext.Size = new System.Drawing.Size(16, 22);
            // 
            // previewControl.ToolBars.Navigation.HistoryPrev
            // 
            this.previewControl.ToolBars.Navigation.HistoryPrev.Name = "btnHistoryPrev";
            this.previewControl.ToolBars.Navigation.HistoryPrev.Size = new System.Drawing.Size(16, 22);
            // 
            // previewControl.ToolBars.Navigation.LblOfPages
            // 
            this.previewControl.ToolBars.Navigation.LblOfPages.Name = "lblOfPages";
            this.previewControl.ToolBars.Navigation.LblOfPages.Size = new System.Drawing.Size(0, 22);
            // 
            // previewControl.ToolBars.Navigation.LblPage
            // 
            this.previewControl.ToolBars.Navigation.LblPage.Name = "lblPage";
            this.previewControl.ToolBars.Navigation.LblPage.Size = new System.Drawing.Size(0, 22);
            // 
            // previewControl.ToolBars.Page.Continuous
            // 
            this.previewControl.ToolBars.Page.Continuous.Name = "btnPageContinuous";
            this.previewControl.ToolBars.Page.Continuous.Size = new System.Drawing.Size(23, 22);
            // 
            // previewControl.ToolBars.Page.Facing
            // 
            this.previewControl.ToolBars.Page.Facing.Name = "btnPageFacing";
            this.previewControl.ToolBars.Page.Facing.Size = new System.Drawing.Size(23, 22);
            // 
            // previewControl.ToolBars.Page.FacingContinuous
            // 
            this.previewControl.ToolBars.Page.FacingContinuous.Name = "btnPageFacingContinuous";
            this.previewControl.ToolBars.Page.FacingContinuous.Size = new System.Drawing.Size(23, 22);
            // 
            // previewControl.ToolBars.Page.Single
            // 
            this.previewControl.ToolBars.Page.Single.Name = "btnPageSingle";
            this.previewControl.ToolBars.Page.Single.Size = new System.Drawing.Size(23, 22);
            // 
            // previewControl.ToolBars.Text.Find
            // 
            this.previewControl.ToolBars.Text.Find.Name = "btnFind";
            this.previewControl.ToolBars.Text.Find.Size = new System.Drawing.Size(23, 22);
            // 
            // previewControl.ToolBars.Text.Hand
            // 
            this.previewControl.ToolBars.Text.Hand.Name = "btnHandTool";
            this.previewControl.ToolBars.Text.Hand.Size = new System.Drawing.Size(23, 22);
            // 
            // previewControl.ToolBars.Text.SelectText
            // 
            this.previewControl.ToolBars.Text.SelectText.Name = "btnSelectTextTool";
            this.previewControl.ToolBars.Text.SelectText.Size = new System.Drawing.Size(23, 22);
            // 
            // previewControl.ToolBars.Zoom.ZoomIn
            // 
            this.previewControl.ToolBars.Zoom.ZoomIn.Name = "btnZoomIn";
            this.previewControl.ToolBars.Zoom.ZoomIn.Size = new System.Drawing.Size(23, 22);
            // 
            // previewControl.ToolBars.Zoom.ZoomInTool
            // 
            this.previewControl.ToolBars.Zoom.ZoomInTool.Name = "itemZoomInTool";
            this.previewControl.ToolBars.Zoom.ZoomInTool.Size = new System.Drawing.Size(67, 22);
            // 
            // previewControl.ToolBars.Zoom.ZoomOut
            // 
            this.previewControl.ToolBars.Zoom.ZoomOut.Name = "btnZoomOut";
            this.previewControl.ToolBars.Zoom.ZoomOut.Size = new System.Drawing.Size(23, 22);
            // 
            // previewControl.ToolBars.Zoom.ZoomOutTool
            // 
            this.previewControl.ToolBars.Zoom.ZoomOutTool.Name = "itemZoomOutTool";
            this.previewControl.ToolBars.Zoom.ZoomOutTool.Size = new System.Drawing.Size(67, 22);
            // 
            // previewControl.ToolBars.Zoom.ZoomTool
            // 
            this.previewControl.ToolBars.Zoom.ZoomTool.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.previewControl.ToolBars.Zoom.ZoomInTool,
            this.previewControl.ToolBars.Zoom.ZoomOutTool});
            this.previewControl.ToolBars.Zoom.ZoomTool.Name = "btnZoomTool";
            this.previewControl.ToolBars.Zoom.ZoomTool.Size = new System.Drawing.Size(16, 22);
            // 
            // PreviewDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(773, 479);
            this.Controls.Add(this.previewControl);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(650, 480);
            this.Name = "PreviewDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Vorschau";
            ((System.ComponentModel.ISupportInitialize)(this.previewControl.PreviewPane)).EndInit();
            this.previewControl.ResumeLayout(false);
            this.previewControl.PerformLayout();
            this.ResumeLayout(false);

        }

    }
}
