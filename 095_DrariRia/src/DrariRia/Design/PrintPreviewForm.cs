/*
 * Shows a given print document in a docked preview control, in a form whose title the caller
 * supplies. The toolbar's Open button is hidden.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.C1Preview;
using Vallalia.Common;

namespace DrariRia.Design
{    
    internal class PrintPreviewForm : PositionedForm
    {
        private C1.Win.C1Preview.C1PrintPreviewControl previewControl;

        private System.ComponentModel.Container components = null;
        
        private readonly C1PrintDocument doc;

        /// <summary>
        /// Throws ArgumentNullException for a null doc, but only after the controls exist and the
        /// title is set.
        /// </summary>
        public PrintPreviewForm(C1PrintDocument doc, string headerTxt)
        {
            InitializeComponent();
            Text = headerTxt;

            if (doc == null) 
            {
                throw new ArgumentNullException("doc");
            }

            // disable open access to files.
            this.previewControl.ToolBars.File.Open.Visible = false;

            this.doc = doc;
            this.previewControl.Document = doc;
        }

        protected override void Dispose(bool disposing)
        {
            if( disposing )
            {
                if(components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// The "Vorschau" title set here is overwritten by headerTxt in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
          this.previewControl = new C1.Win.C1Preview.C1PrintPreviewControl();
          ((System.ComponentModel.ISupportInitialize)(this.previewControl.PreviewPane)).BeginInit();
          this.previewControl.SuspendLayout();
          this.SuspendLayout();
          // 
          // previewControl
          // 
          this.previewControl.Dock = System.Windows.Forms.DockStyle.Fill;
          this.previewControl.Location = new System.Drawing.Point(0, 0);
          this.previewControl.Name = "previewControl";
          // 
          // OutlineView
          // 
          this.previewControl.PreviewOutlineView.Location = new System.Drawing.Point(0, 0);
          this.previewControl.PreviewOutlineView.Name = "OutlineView";
          this.previewControl.PreviewOutlineView.Size = new System.Drawing.Size(121, 97);
          this.previewControl.PreviewOutlineView.TabIndex = 0;
          // 
          // PreviewPane
          // 
          this.previewControl.PreviewPane.ExportOptions.Content = new C1.Win.C1Preview.ExporterOptions[] {
                new C1.Win.C1Preview.ExporterOptions("C1dExportProvider", "", false, false, false),
                new C1.Win.C1Preview.ExporterOptions("EmfExportProvider", "C1.C1Preview.Export.EmfOptionsForm", false, true, true)};
          this.previewControl.PreviewPane.IntegrateExternalTools = true;
          this.previewControl.PreviewPane.TabIndex = 0;
          // 
          // PreviewTextSearchPanel
          // 
          this.previewControl.PreviewTextSearchPanel.Location = new System.Drawing.Point(530, 0);
          this.previewControl.PreviewTextSearchPanel.Name = "PreviewTextSearchPanel";
          this.previewControl.PreviewTextSearchPanel.Size = new System.Drawing.Size(150, 150);
          this.previewControl.PreviewTextSearchPanel.TabIndex = 0;
          // 
          // ThumbnailView
          // 
          this.previewControl.PreviewThumbnailView.Location = new System.Drawing.Point(0, 0);
          this.previewControl.PreviewThumbnailView.Name = "ThumbnailView";
          this.previewControl.PreviewThumbnailView.Size = new System.Drawing.Size(128, 260);
          this.previewControl.PreviewThumbnailView.TabIndex = 0;
          this.previewControl.PreviewThumbnailView.ThumbnailSize = new System.Drawing.Size(96, 96);
          this.previewControl.PreviewThumbnailView.UseImageAsThumbnail = false;
          this.previewControl.Size = new System.Drawing.Size(862, 478);
          this.previewControl.TabIndex = 0;
          // 
          // btnFileOpen
          // 
          this.previewControl.ToolBars.File.Open.Name = "btnFileOpen";
          this.previewControl.ToolBars.File.Open.Size = new System.Drawing.Size(16, 22);
          // 
          // btnPageSetup
          // 
          this.previewControl.ToolBars.File.PageSetup.Name = "btnPageSetup";
          this.previewControl.ToolBars.File.PageSetup.Size = new System.Drawing.Size(23, 22);
          // 
          // btnPrint
          // 
          this.previewControl.ToolBars.File.Print.Name = "btnPrint";
          this.previewControl.ToolBars.File.Print.Size = new System.Drawing.Size(23, 22);
          // 
          // btnReflow
          // 
          this.previewControl.ToolBars.File.Reflow.Name = "btnReflow";
          this.previewControl.ToolBars.File.Reflow.Size = new System.Drawing.Size(23, 22);
          // 
          // btnFileSave
          // 
          this.previewControl.ToolBars.File.Save.Name = "btnFileSave";
          this.previewControl.ToolBars.File.Save.Size = new System.Drawing.Size(23, 22);
          // 
          // btnGoFirst
          // 
          this.previewControl.ToolBars.Navigation.GoFirst.Name = "btnGoFirst";
          this.previewControl.ToolBars.Navigation.GoFirst.Size = new System.Drawing.Size(23, 22);
          // 
          // btnGoLast
          // 
          this.previewControl.ToolBars.Navigation.GoLast.Name = "btnGoLast";
          this.previewControl.ToolBars.Navigation.GoLast.Size = new System.Drawing.Size(23, 22);
          // 
          // btnGoNext
          // 
          this.previewControl.ToolBars.Navigation.GoNext.Name = "btnGoNext";
          this.previewControl.ToolBars.Navigation.GoNext.Size = new System.Drawing.Size(23, 22);
          // 
          // btnGoPrev
          // 
          this.previewControl.ToolBars.Navigation.GoPrev.Name = "btnGoPrev";
          this.previewControl.ToolBars.Navigation.GoPrev.Size = new System.Drawing.Size(23, 22);
          // 
          // btnHistoryNext
          // 
          this.previewControl.ToolBars.Navigation.HistoryNext.Name = "btnHistoryNext";
          this.previewControl.ToolBars.Navigation.HistoryNext.Size = new System.Drawing.Size(16, 22);
          // 
          // btnHistoryPrev
          // 
          this.previewControl.ToolBars.Navigation.HistoryPrev.Name = "btnHistoryPrev";
          this.previewControl.ToolBars.Navigation.HistoryPrev.Size = new System.Drawing.Size(16, 22);
          // 
          // lblOfPages
          // 
          this.previewControl.ToolBars.Navigation.LblOfPages.Name = "lblOfPages";
          this.previewControl.ToolBars.Navigation.LblOfPages.Size = new System.Drawing.Size(0, 22);
          // 
          // lblPage
          // 
          this.previewControl.ToolBars.Navigation.LblPage.Name = "lblPage";
          this.previewControl.ToolBars.Navigation.LblPage.Size = new System.Drawing.Size(0, 22);
          // 
          // btnPageContinuous
          // 
          this.previewControl.ToolBars.Page.Continuous.Name = "btnPageContinuous";
          this.previewControl.ToolBars.Page.Continuous.Size = new System.Drawing.Size(23, 22);
          // 
          // btnPageFacing
          // 
          this.previewControl.ToolBars.Page.Facing.Name = "btnPageFacing";
          this.previewControl.ToolBars.Page.Facing.Size = new System.Drawing.Size(23, 22);
          // 
          // btnPageFacingContinuous
          // 
          this.previewControl.ToolBars.Page.FacingContinuous.Name = "btnPageFacingContinuous";
          this.previewControl.ToolBars.Page.FacingContinuous.Size = new System.Drawing.Size(23, 22);
          // 
          // btnPageSingle
          // 
          this.previewControl.ToolBars.Page.Single.Name = "btnPageSingle";
          this.previewControl.ToolBars.Page.Single.Size = new System.Drawing.Size(23, 22);
          // 
          // btnFind
          // 
          this.previewControl.ToolBars.Text.Find.Name = "btnFind";
          this.previewControl.ToolBars.Text.Find.Size = new System.Drawing.Size(23, 22);
          // 
          // btnHandTool
          // 
          this.previewControl.ToolBars.Text.Hand.Name = "btnHandTool";
          this.previewControl.ToolBars.Text.Hand.Size = new System.Drawing.Size(23, 22);
          // 
          // btnSelectTextTool
          // 
          this.previewControl.ToolBars.Text.SelectText.Name = "btnSelectTextTool";
          this.previewControl.ToolBars.Text.SelectText.Size = new System.Drawing.Size(23, 22);
          // 
          // btnZoomIn
          // 
          this.previewControl.ToolBars.Zoom.ZoomIn.Name = "btnZoomIn";
          this.previewControl.ToolBars.Zoom.ZoomIn.Size = new System.Drawing.Size(23, 22);
          // 
          // itemZoomInTool
          // 
          this.previewControl.ToolBars.Zoom.ZoomInTool.Name = "itemZoomInTool";
          this.previewControl.ToolBars.Zoom.ZoomInTool.Size = new System.Drawing.Size(67, 22);
          // 
          // btnZoomOut
          // 
          this.previewControl.ToolBars.Zoom.ZoomOut.Name = "btnZoomOut";
          this.previewControl.ToolBars.Zoom.ZoomOut.Size = new System.Drawing.Size(23, 22);
          // 
          // itemZoomOutTool
          // 
          this.previewControl.ToolBars.Zoom.ZoomOutTool.Name = "itemZoomOutTool";
          this.previewControl.ToolBars.Zoom.ZoomOutTool.Size = new System.Drawing.Size(67, 22);
          // 
          // btnZoomTool
          // 
          this.previewControl.ToolBars.Zoom.ZoomTool.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.previewControl.ToolBars.Zoom.ZoomInTool,
            this.previewControl.ToolBars.Zoom.ZoomOutTool});
          this.previewControl.ToolBars.Zoom.ZoomTool.Name = "btnZoomTool";
          this.previewControl.ToolBars.Zoom.ZoomTool.Size = new System.Drawing.Size(16, 22);
          // 
          // PrintPreviewForm
          // 
          this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.ClientSize = new System.Drawing.Size(862, 478);
          this.Controls.Add(this.previewControl);
          this.Name = "PrintPreviewForm";
          this.ShowIcon = false;
          this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
          this.Text = "Vorschau";
          ((System.ComponentModel.ISupportInitialize)(this.previewControl.PreviewPane)).EndInit();
          this.previewControl.ResumeLayout(false);
          this.previewControl.PerformLayout();
          this.ResumeLayout(false);

        }
        #endregion
    }
}
