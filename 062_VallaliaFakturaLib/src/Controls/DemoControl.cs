/*
 * Shows a print preview of a demo invoice or credit note built from a given configuration. The
 * constructor adds two pairs of toggle buttons (R/G and Ü/L) and a refresh button to the preview's
 * zoom toolbar. Changing a pair, or clicking refresh, calls refresh_Click, which re-runs Display
 * with the configuration and flag stored by the last Display call. Display builds the demo data
 * with Demo.GetRechnung, turns it into a print document with RechnungsPrintManager, and swaps it
 * into the preview, disposing the previous document.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.C1Preview;
using C1.Win.C1Preview;
using Vallalia.Data.Faktura.Models;
using Vallalia.Data.Faktura.Statics;
using Vallalia.FakturaLib.Properties;
// ReSharper disable AccessToModifiedClosure
// ReSharper disable AccessToDisposedClosure

namespace Vallalia.FakturaLib.Controls
{
    using EventArgs = System.EventArgs;
    public class DemoControl : UserControl
    {


        public DemoControl()
        {
            // The preview control has to exist before the inserts below reach its ToolBars.
            InitializeComponent();

            ((C1PrintPreviewControl.PreviewToolBar)previewControl.ToolBars.Zoom).ToolStrip.Items.Insert(
                0, 
                new ToolStripSeparator());

            // L starts unchecked and Ü checked, so a bank transfer is shown by default. Likewise R
            // starts checked and G unchecked.
            _lastschriftTsi = new ToolStripButton("L")
            {
                Name = "lastschriftTsi", 
                DisplayStyle = ToolStripItemDisplayStyle.Text, 
                CheckOnClick = true, 
                Checked = false, 
                CheckState = CheckState.Unchecked, 
                ToolTipText = "Lastschrift als Vorschau anzeigen", 
            };
            _lastschriftTsi.Click += LastschriftTsi_Click;
            ((C1PrintPreviewControl.PreviewToolBar)previewControl.ToolBars.Zoom).ToolStrip.Items.Insert(
                0, 
                _lastschriftTsi);

            _ueberweisungTsi = new ToolStripButton("Ü")
            {
                Name = "ueberweisungTsi", 
                DisplayStyle = ToolStripItemDisplayStyle.Text, 
                CheckOnClick = true, 
                Checked = true, 
                CheckState = CheckState.Checked, 
                ToolTipText = "Überweisung als Vorschau anzeigen"
            };
            _ueberweisungTsi.Click += UeberweisungTsi_Click;
            ((C1PrintPreviewControl.PreviewToolBar)previewControl.ToolBars.Zoom).ToolStrip.Items.Insert(
                0, 
                _ueberweisungTsi);

            ((C1PrintPreviewControl.PreviewToolBar)previewControl.ToolBars.Zoom).ToolStrip.Items.Insert(
                0,
                new ToolStripSeparator());


            _gutschriftTsi = new ToolStripButton("G")
            {
                Name = "gutschriftTsi", 
                DisplayStyle = ToolStripItemDisplayStyle.Text, 
                CheckOnClick = true, 
                Checked = false, 
                CheckState = CheckState.Unchecked, 
                ToolTipText = "Eine Gutschrift als Vorschau anzeigen", 
            };
            _gutschriftTsi.Click += GutschriftTsi_Click;
            ((C1PrintPreviewControl.PreviewToolBar)previewControl.ToolBars.Zoom).ToolStrip.Items.Insert(
                0, 
                _gutschriftTsi);

            _rechnungTsi = new ToolStripButton("R")
            {
                Name = "rechnungTsi", 
                DisplayStyle = ToolStripItemDisplayStyle.Text, 
                CheckOnClick = true, 
                Checked = true, 
                CheckState = CheckState.Checked, 
                ToolTipText = "Eine Rechnung als Vorschau anzeigen"
            };
            _rechnungTsi.Click += _rechnungTsi_Click;
            ((C1PrintPreviewControl.PreviewToolBar)previewControl.ToolBars.Zoom).ToolStrip.Items.Insert(
                0,
                _rechnungTsi);


            ((C1PrintPreviewControl.PreviewToolBar)previewControl.ToolBars.Zoom).ToolStrip.Items.Insert(
                0, 
                new ToolStripSeparator());

			// Added last, so it sits leftmost. It shows both its image and its text.
			ToolStripItem refreshTsi = new ToolStripButton("Aktualisieren", Resources.refresh);
	        refreshTsi.Name = "refreshTsi";
			refreshTsi.Click += refresh_Click;
	        refreshTsi.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;

			((C1PrintPreviewControl.PreviewToolBar)previewControl.ToolBars.Zoom).ToolStrip.Items.Insert(0, refreshTsi);

        }

        /// <summary>
        /// Holds the arguments of the last Display call so that the toolbar handlers can repeat it.
        /// </summary>
        private Ini _config;
        private bool _isKleinunternehmer;
        private readonly ToolStripButton _rechnungTsi;
        private readonly ToolStripButton _gutschriftTsi;
        private readonly ToolStripButton _lastschriftTsi;
        private readonly ToolStripButton _ueberweisungTsi;
        private IContainer components;
        private C1PrintPreviewControl previewControl;

        /// <summary>
        /// Ermöglicht das Umschalten, dass nicht nur eine Rechnung, sondern auch eine Gutschrift 
        /// als Vorschau angezeigt werden kann.
        /// </summary>
        private void _rechnungTsi_Click(object sender, EventArgs e)
        {
            // CheckOnClick has already toggled the state when Click runs. If the button is
            // unchecked here, the user clicked the already active button, so it is re-checked and
            // nothing is refreshed. This keeps exactly one of R and G checked.
            if (!_rechnungTsi.Checked)
            {
                _rechnungTsi.Checked = true;
                return;
            }

            // Clearing the partner makes the pair act as a two-way switch. Setting Checked in code
            // raises no Click, so the partner's handler does not run.
            _gutschriftTsi.Checked = false;
           


            refresh_Click(this, EventArgs.Empty);
        }
        
        /// <summary>
        /// Ermöglicht das Umschalten, dass nicht nur eine Rechnung, sondern auch eine Gutschrift 
        /// als Vorschau angezeigt werden kann.
        /// </summary>
        private void GutschriftTsi_Click(object sender, EventArgs e)
        {
            // Same pattern as the R handler, with the roles of R and G swapped.
            if (!_gutschriftTsi.Checked)
            {
                _gutschriftTsi.Checked = true;
                return;
            }

            _rechnungTsi.Checked = false;

            

            refresh_Click(this, EventArgs.Empty);
        }

        /// <summary>
        /// Ermöglicht das Umschalten zwischen Lastschrift und Überweisung.
        /// </summary>
        private void LastschriftTsi_Click(object sender, EventArgs e)
        {
            // Same pattern for the L/Ü pair: clicking an active button only re-checks it.
            if (!_lastschriftTsi.Checked)
            {
                _lastschriftTsi.Checked = true;
                return;
            }

            _ueberweisungTsi.Checked = false;

            refresh_Click(this, EventArgs.Empty);
        }

        /// <summary>
        /// Ermöglicht das Umschalten zwischen Überweisung und Lastschrift.
        /// </summary>
        private void UeberweisungTsi_Click(object sender, EventArgs e)
        {
            // Mirror of the L handler, with the roles of Ü and L swapped.
            if (!_ueberweisungTsi.Checked)
            {
                _ueberweisungTsi.Checked = true;
                return;
            }

            _lastschriftTsi.Checked = false;

            refresh_Click(this, EventArgs.Empty);
        }

	    /// <summary>
	    /// Uses the stored values, not the event arguments, so every toggle handler can call it
	    /// with EventArgs.Empty.
	    /// </summary>
	    private void refresh_Click(object sender, EventArgs e)
        {
            Display(_config, _isKleinunternehmer);
        }

        public void Display(Ini config, bool isKleinunternehmer)
        {
            // Stored before the try block, so the values are kept even if building the preview
            // fails.
            _config = config;
            _isKleinunternehmer = isKleinunternehmer;

            try
            {
                var datum = DateTime.Now;
                // Picks the first non-deleted fiscal-year setting whose year contains today. If
                // none matches, wj is null and the invoice numbers and chart-of-accounts id below
                // fall back to 0.
                var wj = config.WjBezogeneEinstellungen.Find(p => !p.DbData.Geloescht && p.Wirtschaftsjahr != null && p.Wirtschaftsjahr.IsDatumInWj(datum));

                // G checked selects the text before and after the credit-note block; otherwise the
                // invoice texts are used. The L state is passed the same way in both calls.
                var invoice = _gutschriftTsi.Checked
                                  ? Demo.GetRechnung(
                                      wj?.BeginnRechnungsnummer ?? 0, datum, wj?.BeginnVorlaeufigeRechnungsnummer ?? 0,
                                      config.AllgemeineEinstellungen.GutschrifttextVorGutschriftblock,
                                      config.AllgemeineEinstellungen.GutschrifttextNachGutschriftblock,
                                        _lastschriftTsi.Checked, 
                                        wj?.Wirtschaftsjahr.KontenplanId ?? 0)
								  : Demo.GetRechnung(
									        wj?.BeginnRechnungsnummer ?? 0, datum, wj?.BeginnVorlaeufigeRechnungsnummer ?? 0,
									        config.AllgemeineEinstellungen.RechnungstextVorRechnungsblock,
									        config.AllgemeineEinstellungen.RechnungstextNachRechnungsblock,
                                            _lastschriftTsi.Checked, 
											wj?.Wirtschaftsjahr.KontenplanId ?? 0);
                // The flag is set only for a credit note; an invoice keeps whatever
                // Demo.GetRechnung returned.
                if (_gutschriftTsi.Checked)
                    invoice.Gutschrift = _gutschriftTsi.Checked;

                var doc = RechnungsPrintManager.CreateInvoicePrintdocument(invoice, config.AllgemeineEinstellungen, true, isKleinunternehmer);

                // The old document is disposed and detached before the new one is assigned, so
                // repeated refreshes do not pile up documents.
                var oldDoc = previewControl.Document as C1PrintDocument;

                if (oldDoc != null)
                {
                    oldDoc.Dispose();
                    previewControl.Document = null;
                }
                
                previewControl.Document = doc;

            }
            catch (Exception ex)
            {
                // Any failure while building the preview is shown in a dialog owned by this
                // control instead of propagating out of a toolbar click.
                ExceptionHelper.ShowError(this, ex);
            }
        
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the component container only on an explicit dispose, then lets the base
            // class release the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style setup. BeginInit and SuspendLayout at the start pair with EndInit and
        /// ResumeLayout at the end, so the many property changes are applied in one layout pass.
        /// The toolbar items added in the constructor come on top of this setup.
        /// </summary>
        private void InitializeComponent()
        {
            this.previewControl = new C1PrintPreviewControl();
            ((ISupportInitialize)(this.previewControl.PreviewPane)).BeginInit();
            this.previewControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // previewControl
            // 
            this.previewControl.AvailablePreviewActions = ((C1PreviewActionFlags)(57675520));
            this.previewControl.Dock = DockStyle.Fill;
            this.previewControl.Location = new Point(0, 0);
            this.previewControl.Name = "previewControl";
            this.previewControl.NavigationPanelVisible = false;
            // 
            // previewControl.OutlineView
            // 
            this.previewControl.PreviewOutlineView.Dock = DockStyle.Fill;
            this.previewControl.PreviewOutlineView.Location = new Point(0, 0);
            this.previewControl.PreviewOutlineView.Name = "OutlineView";
            this.previewControl.PreviewOutlineView.Size = new Size(165, 427);
            this.previewControl.PreviewOutlineView.TabIndex = 0;
            // 
            // previewControl.PreviewPane
            // 
            this.previewControl.PreviewPane.ExportOptions.Content = new ExporterOptions[] {
                new ExporterOptions("C1dExportProvider", "", false, false, false),
                new ExporterOptions("RtfExportProvider", "C1.C1Preview.Export.RtfOptionsForm", false, true, true),
                new ExporterOptions("DocxExportProvider", "C1.C1Preview.Export.DocxOptionsForm", false, true, true),
                new ExporterOptions("XlsxExportProvider", "C1.C1Preview.Export.XlsxOptionsForm", false, true, true),
                new ExporterOptions("EmfExportProvider", "C1.C1Preview.Export.EmfOptionsForm", false, true, true),
                new ExporterOptions("PngExportProvider", "C1.C1Preview.Export.ImagesOptionsForm", false, true, true),
                new ExporterOptions("JpegExportProvider", "C1.C1Preview.Export.ImagesOptionsForm", false, true, true),
                new ExporterOptions("GifExportProvider", "C1.C1Preview.Export.ImagesOptionsForm", false, true, true),
                new ExporterOptions("BmpExportProvider", "C1.C1Preview.Export.ImagesOptionsForm", false, true, true)};
            this.previewControl.PreviewPane.IntegrateExternalTools = true;
            this.previewControl.PreviewPane.TabIndex = 0;
            // 
            // previewControl.PreviewTextSearchPanel
            // 
            this.previewControl.PreviewTextSearchPanel.Dock = DockStyle.Right;
            this.previewControl.PreviewTextSearchPanel.Location = new Point(530, 0);
            this.previewControl.PreviewTextSearchPanel.MinimumSize = new Size(200, 240);
            this.previewControl.PreviewTextSearchPanel.Name = "PreviewTextSearchPanel";
            this.previewControl.PreviewTextSearchPanel.Size = new Size(200, 453);
            this.previewControl.PreviewTextSearchPanel.TabIndex = 0;
            this.previewControl.PreviewTextSearchPanel.Visible = false;
            // 
            // previewControl.ThumbnailView
            // 
            this.previewControl.PreviewThumbnailView.Dock = DockStyle.Fill;
            this.previewControl.PreviewThumbnailView.HideSelection = false;
            this.previewControl.PreviewThumbnailView.Location = new Point(0, 0);
            this.previewControl.PreviewThumbnailView.Name = "ThumbnailView";
            this.previewControl.PreviewThumbnailView.OwnerDraw = true;
            this.previewControl.PreviewThumbnailView.Size = new Size(165, 426);
            this.previewControl.PreviewThumbnailView.TabIndex = 0;
            this.previewControl.PreviewThumbnailView.ThumbnailSize = new Size(96, 96);
            this.previewControl.PreviewThumbnailView.UseImageAsThumbnail = false;
            this.previewControl.Size = new Size(777, 499);
            this.previewControl.StatusBarVisible = false;
            this.previewControl.TabIndex = 0;
            this.previewControl.Text = "c1PrintPreviewControl1";
            // 
            // 
            // 
            this.previewControl.ToolBars.File.Open.Name = "btnFileOpen";
            this.previewControl.ToolBars.File.Open.Size = new Size(16, 22);
            this.previewControl.ToolBars.File.PageSetup.Name = "btnPageSetup";
            this.previewControl.ToolBars.File.PageSetup.Size = new Size(23, 22);
            this.previewControl.ToolBars.File.Print.Name = "btnPrint";
            this.previewControl.ToolBars.File.Print.Size = new Size(23, 22);
            this.previewControl.ToolBars.File.Reflow.Name = "btnReflow";
            this.previewControl.ToolBars.File.Reflow.Size = new Size(23, 22);
            this.previewControl.ToolBars.File.Save.Name = "btnFileSave";
            this.previewControl.ToolBars.File.Save.Size = new Size(23, 22);
            this.previewControl.ToolBars.Navigation.GoFirst.Name = "btnGoFirst";
            this.previewControl.ToolBars.Navigation.GoFirst.Size = new Size(23, 22);
            this.previewControl.ToolBars.Navigation.GoLast.Name = "btnGoLast";
            this.previewControl.ToolBars.Navigation.GoLast.Size = new Size(23, 22);
            this.previewControl.ToolBars.Navigation.GoNext.Name = "btnGoNext";
            this.previewControl.ToolBars.Navigation.GoNext.Size = new Size(23, 22);
            this.previewControl.ToolBars.Navigation.GoPrev.Name = "btnGoPrev";
            this.previewControl.ToolBars.Navigation.GoPrev.Size = new Size(23, 22);
            this.previewControl.ToolBars.Navigation.HistoryNext.Name = "btnHistoryNext";
            this.previewControl.ToolBars.Navigation.HistoryNext.Size = new Size(16, 22);
            this.previewControl.ToolBars.Navigation.HistoryPrev.Name = "btnHistoryPrev";
            this.previewControl.ToolBars.Navigation.HistoryPrev.Size = new Size(16, 22);
            this.previewControl.ToolBars.Navigation.LblOfPages.Name = "lblOfPages";
            this.previewControl.ToolBars.Navigation.LblOfPages.Size = new Size(0, 22);
            this.previewControl.ToolBars.Navigation.LblPage.Name = "lblPage";
            this.previewControl.ToolBars.Navigation.LblPage.Size = new Size(0, 22);
            this.previewControl.ToolBars.Page.Continuous.Name = "btnPageContinuous";
            this.previewControl.ToolBars.Page.Continuous.Size = new Size(23, 22);
            this.previewControl.ToolBars.Page.Facing.Name = "btnPageFacing";
            this.previewControl.ToolBars.Page.Facing.Size = new Size(23, 22);
            this.previewControl.ToolBars.Page.FacingContinuous.Name = "btnPageFacingContinuous";
            this.previewControl.ToolBars.Page.FacingContinuous.Size = new Size(23, 22);
            this.previewControl.ToolBars.Page.Single.Name = "btnPageSingle";
            this.previewControl.ToolBars.Page.Single.Size = new Size(23, 22);
            this.previewControl.ToolBars.Text.Find.Name = "btnFind";
            this.previewControl.ToolBars.Text.Find.Size = new Size(23, 22);
            this.previewControl.ToolBars.Text.Hand.Name = "btnHandTool";
            this.previewControl.ToolBars.Text.Hand.Size = new Size(23, 22);
            this.previewControl.ToolBars.Text.SelectText.Name = "btnSelectTextTool";
            this.previewControl.ToolBars.Text.SelectText.Size = new Size(23, 22);
            this.previewControl.ToolBars.Zoom.ZoomIn.Name = "btnZoomIn";
            this.previewControl.ToolBars.Zoom.ZoomIn.Size = new Size(23, 22);
            this.previewControl.ToolBars.Zoom.ZoomInTool.Name = "itemZoomInTool";
            this.previewControl.ToolBars.Zoom.ZoomInTool.Size = new Size(67, 22);
            this.previewControl.ToolBars.Zoom.ZoomOut.Name = "btnZoomOut";
            this.previewControl.ToolBars.Zoom.ZoomOut.Size = new Size(23, 22);
            this.previewControl.ToolBars.Zoom.ZoomOutTool.Name = "itemZoomOutTool";
            this.previewControl.ToolBars.Zoom.ZoomOutTool.Size = new Size(67, 22);
            this.previewControl.ToolBars.Zoom.ZoomTool.DropDownItems.AddRange(new ToolStripItem[] {
                this.previewControl.ToolBars.Zoom.ZoomInTool,
                this.previewControl.ToolBars.Zoom.ZoomOutTool});
            this.previewControl.ToolBars.Zoom.ZoomTool.Name = "btnZoomTool";
            this.previewControl.ToolBars.Zoom.ZoomTool.Size = new Size(16, 22);
            // 
            // DemoControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.previewControl);
            this.Name = "DemoControl";
            this.Size = new Size(777, 499);
            ((ISupportInitialize)(this.previewControl.PreviewPane)).EndInit();
            this.previewControl.ResumeLayout(false);
            this.previewControl.PerformLayout();
            this.ResumeLayout(false);
        }

    }
}
