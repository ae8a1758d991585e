/*
 * Asks the accounting service to compute a report in the background, writes the returned stream to
 * a temporary file and loads that file into a C1 print preview, where it can be printed or
 * exported as PDF. OnShown builds the request and switches the split container to the progress
 * panel. The service callback may run off the UI thread, so it hands its result back through
 * BeginInvoke, either to show the preview or to set a failure status. The temp file is registered
 * with TempFileManager and deleted when the form closes, or at once if the form is already gone
 * when the result arrives.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.IO;
using Vallalia.Kanzlei;
using Vallalia.Rechnungswesen.Design;
using Vallalia.Rechnungswesen.Properties;
using DrariRia;
using ReportBaseEx = Vallalia.Rechnungswesen.Design.ReportBaseEx;

namespace Vallalia.Rechnungswesen
{
    internal class AuswertungenPreviewC1Form : PositionedForm
    {
        /// <summary>
        /// The getter reports whether Panel1, which holds the preview and buttons, is collapsed.
        /// The setter collapses one panel or the other. SplitContainer keeps at most one panel
        /// collapsed, so collapsing one brings the other back.
        /// </summary>
        public bool Generating
        {
            get { return splitContainer.Panel1Collapsed; }
            private set
            {
                if (value)
                    splitContainer.Panel1Collapsed = true;
                else
                    splitContainer.Panel2Collapsed = true;
            }
        }

        FibuClientService fibuService;
        Stammdaten.Mandant mandant;
        Wirtschaftsjahr wirtschaftsjahr;
        ReportBaseEx report;
        ReportSettingsBase settings;
        DateTime stichtag;
        DateTime druckdatum;
        /// <summary>
        /// Read once from C1's measurement DPI. It is sent to the service and set as CreationDpi on
        /// the loaded document, so both sides lay out with the same value.
        /// </summary>
        readonly float reportDpi;
        /// <summary>
        /// Null until the service callback writes a result; OnFormClosed checks it before deleting.
        /// </summary>
        string tempFile;
        
        public AuswertungenPreviewC1Form(FibuClientService fibuService, Stammdaten.Mandant mandant, Wirtschaftsjahr wirtschaftsjahr, ReportBaseEx report, ReportSettingsBase settings, DateTime stichtag, DateTime druckdatum)
        {
            // A static, process-wide switch, set here and again in ShowPreview before a document
            // is created.
            C1.C1Preview.C1PrintDocument.UsePrinterForDefaultPageSettings = false;

            var device = C1.C1Preview.C1PrintDocument.MeasurementDevice;
            reportDpi = C1.C1Preview.C1PrintDocument.MeasurementDpi;
            C1Localizer.SetCustomStrings();

            InitializeComponent();
            this.Font = SystemFonts.MessageBoxFont;
            this.Icon = Vallalia.Rechnungswesen.Properties.Resources.auswertungen;
            // Pressing Escape triggers the close button.
            this.CancelButton = closeBn;


            this.fibuService = fibuService;
            this.mandant = mandant;
            this.wirtschaftsjahr = wirtschaftsjahr;
            this.report = report;
            this.settings = settings;
            this.stichtag = stichtag;
            this.druckdatum = druckdatum;

            printPreviewControl.PreviewPane.ZoomFactor = 1.0;
            // The built-in open, page setup, reflow and save commands are hidden; the PDF button
            // inserted below takes the place of save.
            printPreviewControl.ToolBars.File.Open.Visible = false;
            printPreviewControl.ToolBars.File.PageSetup.Visible = false;
            printPreviewControl.ToolBars.File.Reflow.Visible = false;
            printPreviewControl.ToolBars.File.Save.Visible = false;
            

            var tool = new ToolStripButton()
            {
                DisplayStyle = ToolStripItemDisplayStyle.Image,
                Image = Resources.saveHS,
                Name = "saveAsPdfToolStripButton",
                Size = new System.Drawing.Size(23, 22),
                Text = "Als PDF-Dokument speichern",
            };
            tool.Click += this.pdfBn_Click;
            // Index 0 puts the PDF button first on the File toolbar.
            printPreviewControl.ToolBars.File.ToolStrip.Items.Insert(0, tool);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Printer settings are applied before any document exists, so later printing from the
            // pane uses them.
            printPreviewControl.PreviewPane.PrinterSettings = ReportUtils.Printer.GetPrinterSettings(report, settings);
            var viewData = new ReportViewSelectableBase();
            viewData.ReportId = report.Id;
            viewData.Kategorie = report.Kategorie;
            viewData.Bezeichnung = report.Bezeichnung;
            viewData.BaseSettings = settings.CreateBaseSettings(true, true, true);
            viewData.InheritedSettings = settings.CreateInheritedSettings();

            // The progress panel stays visible until the callback switches back.
            Generating = true;
            // The callback receives either the report stream or null; null as the last argument is
            // the user state, which the callback ignores.
            fibuService.AsyncCalculateReportC1(viewData, mandant.Id, stichtag, druckdatum, reportDpi, (stream, userState) =>
            {
                if (stream == null)
                {
                    try
                    {
                        // BeginInvoke throws InvalidOperationException once the window handle is
                        // gone, which is how a closed form is detected here.
                        this.BeginInvoke(new Action(() =>
                        {
                            this.SetStatus("Auswertung konnte nicht erstellt werden.");
                        }));
                    }
                    catch (InvalidOperationException)
                    {
                        // The form was closed before the result arrived.
                    }
                    return;
                }

                // The file is created and fully written on the callback thread before the UI is
                // told, so ShowPreview always reads a complete file.
                tempFile = Vallalia.IO.Path.CreateTempFileName(System.IO.Path.GetTempPath(), "vallalia.onlinefibu.auswertung", "c1");
                TempFileManager.AddTempFile(tempFile, false);
                // FileShare.Read lets others read while writing; the buffer is 128 KB.
                using (FileStream tempStream = new FileStream(tempFile, FileMode.Create, FileAccess.Write, FileShare.Read, 128*1024))
                {
                    stream.CopyTo(tempStream);
                }
                try
                {
                    this.BeginInvoke(new Action(() =>
                    {
                        Generating = false;
                        ShowPreview(tempFile);
                    }));
                }
                catch (InvalidOperationException)
                {
                    // The form was closed before the result arrived, so nothing will show the file.
                    if (Vallalia.IO.Path.TryDeleteFile(tempFile))
                    {
                        TempFileManager.RemoveTempFile(tempFile);
                    }
                }
            }, null);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            ClearPreview();
            // tempFile is still null if the form closes before any result arrived.
            if (!string.IsNullOrEmpty(tempFile) && System.IO.File.Exists(tempFile))
            {
                if (Vallalia.IO.Path.TryDeleteFile(tempFile))
                {
                    TempFileManager.RemoveTempFile(tempFile);
                }
            }
        }


        void ShowPreview(string file)
        {
            // Any previous document is released before a new one is loaded.
            ClearPreview();
            C1.C1Preview.C1PrintDocument.UsePrinterForDefaultPageSettings = false;
            var doc = new HeaderFooterPrintdocument();
            doc.Load(file);
            // CreationDpi is set after Load.
            doc.CreationDpi = reportDpi;
            printPreviewControl.Document = doc;
            SetStatus("Auswertung geladen.");
            // Warnings carried in the loaded document are shown once, after the status is set.
            if (!string.IsNullOrWhiteSpace(doc.WarningText))
            {
                MessageBox.Show(this, doc.WarningText, "vallalia.onlineauswertungen", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        void ClearPreview()
        {
            // The document is detached from the control before it is disposed. One still
            // generating is only detached, not cleared or disposed.
            if (printPreviewControl.Document != null)
            {
                var doc = printPreviewControl.Document as C1.C1Preview.C1PrintDocument;
                printPreviewControl.Document = null;
                if (doc != null && !doc.IsGenerating)
                {
                    doc.Clear();
                    doc.Dispose();
                }
            }
        }

        /// <summary>
        /// statusLb sits in the progress panel, so its text is seen only while Generating is true.
        /// On failure Generating stays true, and the message replaces "Druckvorschau wird
        /// generiert...".
        /// </summary>
        public void SetStatus(string text)
        {
            statusLb.Text = text;
        }

        private void closeBn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void pdfBn_Click(object sender, EventArgs e)
        {
            // The same guard as in printBn_Click: nothing is exported while there is no document
            // or it is still generating.
            var doc = printPreviewControl.Document as C1.C1Preview.C1PrintDocument;
            if (doc == null || doc.IsGenerating)
            {
                MessageBox.Show(this, "Die Auswertung wird gerade geladen und kann noch nicht gespeichert werden.", "Auswertung wird geladen", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Title = "Auswertung als PDF Speichern";
                dialog.Filter = "PDF-Datei (*.pdf)|*.pdf";
                dialog.OverwritePrompt = true;

                if (!string.IsNullOrWhiteSpace(report.Bezeichnung))
                {
                    // For example, Mandant number 12 adds "_m12". "hh" is the 12-hour clock, so
                    // 14:05:09 becomes "020509". Without a Bezeichnung the dialog starts with an
                    // empty name.
                    dialog.FileName = "ausw_" + ReportUtils.CreateQualifiedName(report.Bezeichnung).ToLower() +
                                                           "_m" + mandant.Nummer + "_wj" + wirtschaftsjahr.Endedatum.Year + "_" +
                                                           DateTime.Now.ToString("ddMMyyyy") + "_" +
                                                           DateTime.Now.ToString("hhmmss");
                }

                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    C1.C1Preview.Export.PdfExporter exporter = new C1.C1Preview.Export.PdfExporter();
                    // Exports directly to the chosen path without showing C1's options dialog.
                    exporter.ShowOptions = false;
                    exporter.Document = doc;
                    exporter.Export(dialog.FileName);
                    MessageBox.Show(this, "PDF Datei wurde gespeichert.", "PDF Datei gespeichert", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }

            }

        }

        private void printBn_Click(object sender, EventArgs e)
        {
            var doc = printPreviewControl.Document as C1.C1Preview.C1PrintDocument;
            if (doc == null || doc.IsGenerating)
            {
                MessageBox.Show(this, "Die Auswertung wird gerade geladen und kann noch nicht gespeichert werden.", "Auswertung wird geladen", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // Prints through the pane, using the printer settings assigned in OnShown.
            printPreviewControl.PreviewPane.Print();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // ClearPreview may already have run in OnFormClosed; a second call finds Document
                // null and does nothing.
                ClearPreview();
                fibuService = null;
                mandant = null;
                wirtschaftsjahr = null;
                report = null;
                settings = null;
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;
        private Panel panel1;
        private C1.Win.C1Preview.C1PrintPreviewControl printPreviewControl;
        private SplitContainer splitContainer;
        private ProgressBar progressBar1;
        private Label statusLb;
        private Button printBn;
        private Button pdfBn;
        private Button closeBn;
        private StatusStrip statusStrip1;

        /// <summary>
        /// Panel1 holds the preview above a bottom bar with the three buttons. Panel2 holds the
        /// status label and a marquee progress bar, both anchored to None so they stay centred.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new Panel();
            this.printBn = new Button();
            this.pdfBn = new Button();
            this.closeBn = new Button();
            this.printPreviewControl = new C1.Win.C1Preview.C1PrintPreviewControl();
            this.splitContainer = new SplitContainer();
            this.progressBar1 = new ProgressBar();
            this.statusLb = new Label();
            this.statusStrip1 = new StatusStrip();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.printPreviewControl.PreviewPane)).BeginInit();
            this.printPreviewControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.printBn);
            this.panel1.Controls.Add(this.pdfBn);
            this.panel1.Controls.Add(this.closeBn);
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Location = new Point(5, 399);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(353, 35);
            this.panel1.TabIndex = 0;
            // 
            // printBn
            // 
            this.printBn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.printBn.Location = new Point(113, 6);
            this.printBn.Name = "printBn";
            this.printBn.Size = new Size(75, 23);
            this.printBn.TabIndex = 2;
            this.printBn.Text = "Drucken";
            this.printBn.UseVisualStyleBackColor = true;
            this.printBn.Click += new EventHandler(this.printBn_Click);
            // 
            // pdfBn
            // 
            this.pdfBn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.pdfBn.Location = new Point(194, 6);
            this.pdfBn.Name = "pdfBn";
            this.pdfBn.Size = new Size(75, 23);
            this.pdfBn.TabIndex = 1;
            this.pdfBn.Text = "PDF Export";
            this.pdfBn.UseVisualStyleBackColor = true;
            this.pdfBn.Click += new EventHandler(this.pdfBn_Click);
            // 
            // closeBn
            // 
            this.closeBn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.closeBn.Location = new Point(275, 6);
            this.closeBn.Name = "closeBn";
            this.closeBn.Size = new Size(75, 23);
            this.closeBn.TabIndex = 0;
            this.closeBn.Text = "Beenden";
            this.closeBn.UseVisualStyleBackColor = true;
            this.closeBn.Click += new EventHandler(this.closeBn_Click);
            // 
            // printPreviewControl
            // 
            this.printPreviewControl.Dock = DockStyle.Fill;
            this.printPreviewControl.Location = new Point(5, 5);
            this.printPreviewControl.Name = "printPreviewControl";
            this.printPreviewControl.PreviewOutlineView.Dock = DockStyle.Fill;
            this.printPreviewControl.PreviewOutlineView.Location = new Point(0, 0);
            this.printPreviewControl.PreviewOutlineView.Name = "OutlineView";
            this.printPreviewControl.PreviewOutlineView.Size = new Size(165, 427);
            this.printPreviewControl.PreviewOutlineView.TabIndex = 0;
            this.printPreviewControl.PreviewPane.IntegrateExternalTools = true;
            this.printPreviewControl.PreviewPane.TabIndex = 0;
            this.printPreviewControl.PreviewTextSearchPanel.Dock = DockStyle.Right;
            this.printPreviewControl.PreviewTextSearchPanel.Location = new Point(530, 0);
            this.printPreviewControl.PreviewTextSearchPanel.MinimumSize = new Size(200, 240);
            this.printPreviewControl.PreviewTextSearchPanel.Name = "PreviewTextSearchPanel";
            this.printPreviewControl.PreviewTextSearchPanel.Size = new Size(200, 453);
            this.printPreviewControl.PreviewTextSearchPanel.TabIndex = 0;
            this.printPreviewControl.PreviewTextSearchPanel.Visible = false;
            this.printPreviewControl.PreviewThumbnailView.Dock = DockStyle.Fill;
            this.printPreviewControl.PreviewThumbnailView.HideSelection = false;
            this.printPreviewControl.PreviewThumbnailView.Location = new Point(0, 0);
            this.printPreviewControl.PreviewThumbnailView.Name = "ThumbnailView";
            this.printPreviewControl.PreviewThumbnailView.OwnerDraw = true;
            this.printPreviewControl.PreviewThumbnailView.Size = new Size(165, 343);
            this.printPreviewControl.PreviewThumbnailView.TabIndex = 0;
            this.printPreviewControl.PreviewThumbnailView.ThumbnailSize = new Size(96, 96);
            this.printPreviewControl.PreviewThumbnailView.UseImageAsThumbnail = false;
            this.printPreviewControl.Size = new Size(353, 394);
            this.printPreviewControl.StatusBarVisible = false;
            this.printPreviewControl.TabIndex = 1;
            this.printPreviewControl.Text = "c1PrintPreviewControl1";
            this.printPreviewControl.ToolBars.File.Open.Name = "btnFileOpen";
            this.printPreviewControl.ToolBars.File.Open.Size = new Size(16, 22);
            this.printPreviewControl.ToolBars.File.PageSetup.Name = "btnPageSetup";
            this.printPreviewControl.ToolBars.File.PageSetup.Size = new Size(23, 22);
            this.printPreviewControl.ToolBars.File.Print.Name = "btnPrint";
            this.printPreviewControl.ToolBars.File.Print.Size = new Size(23, 22);
            this.printPreviewControl.ToolBars.File.Reflow.Name = "btnReflow";
            this.printPreviewControl.ToolBars.File.Reflow.Size = new Size(23, 22);
            this.printPreviewControl.ToolBars.File.Save.Name = "btnFileSave";
            this.printPreviewControl.ToolBars.File.Save.Size = new Size(23, 22);
            this.printPreviewControl.ToolBars.Navigation.GoFirst.Name = "btnGoFirst";
            this.printPreviewControl.ToolBars.Navigation.GoFirst.Size = new Size(23, 22);
            this.printPreviewControl.ToolBars.Navigation.GoLast.Name = "btnGoLast";
            this.printPreviewControl.ToolBars.Navigation.GoLast.Size = new Size(23, 4);
            this.printPreviewControl.ToolBars.Navigation.GoNext.Name = "btnGoNext";
            this.printPreviewControl.ToolBars.Navigation.GoNext.Size = new Size(23, 4);
            this.printPreviewControl.ToolBars.Navigation.GoPrev.Name = "btnGoPrev";
            this.printPreviewControl.ToolBars.Navigation.GoPrev.Size = new Size(23, 4);
            this.printPreviewControl.ToolBars.Navigation.HistoryNext.Name = "btnHistoryNext";
            this.printPreviewControl.ToolBars.Navigation.HistoryNext.Size = new Size(16, 4);
            this.printPreviewControl.ToolBars.Navigation.HistoryPrev.Name = "btnHistoryPrev";
            this.printPreviewControl.ToolBars.Navigation.HistoryPrev.Size = new Size(16, 4);
            this.printPreviewControl.ToolBars.Navigation.LblOfPages.Name = "lblOfPages";
            this.printPreviewControl.ToolBars.Navigation.LblOfPages.Size = new Size(0, 0);
            this.printPreviewControl.ToolBars.Navigation.LblPage.Name = "lblPage";
            this.printPreviewControl.ToolBars.Navigation.LblPage.Size = new Size(0, 0);
            this.printPreviewControl.ToolBars.Page.Continuous.Name = "btnPageContinuous";
            this.printPreviewControl.ToolBars.Page.Continuous.Size = new Size(23, 22);
            this.printPreviewControl.ToolBars.Page.Facing.Name = "btnPageFacing";
            this.printPreviewControl.ToolBars.Page.Facing.Size = new Size(23, 22);
            this.printPreviewControl.ToolBars.Page.FacingContinuous.Name = "btnPageFacingContinuous";
            this.printPreviewControl.ToolBars.Page.FacingContinuous.Size = new Size(23, 22);
            this.printPreviewControl.ToolBars.Page.Single.Name = "btnPageSingle";
            this.printPreviewControl.ToolBars.Page.Single.Size = new Size(23, 22);
            this.printPreviewControl.ToolBars.Text.Find.Name = "btnFind";
            this.printPreviewControl.ToolBars.Text.Find.Size = new Size(23, 22);
            this.printPreviewControl.ToolBars.Text.Hand.Name = "btnHandTool";
            this.printPreviewControl.ToolBars.Text.Hand.Size = new Size(23, 22);
            this.printPreviewControl.ToolBars.Text.SelectText.Name = "btnSelectTextTool";
            this.printPreviewControl.ToolBars.Text.SelectText.Size = new Size(23, 22);
            this.printPreviewControl.ToolBars.Zoom.ZoomIn.Name = "btnZoomIn";
            this.printPreviewControl.ToolBars.Zoom.ZoomIn.Size = new Size(23, 22);
            this.printPreviewControl.ToolBars.Zoom.ZoomInTool.Name = "itemZoomInTool";
            this.printPreviewControl.ToolBars.Zoom.ZoomInTool.Size = new Size(67, 22);
            this.printPreviewControl.ToolBars.Zoom.ZoomOut.Name = "btnZoomOut";
            this.printPreviewControl.ToolBars.Zoom.ZoomOut.Size = new Size(23, 22);
            this.printPreviewControl.ToolBars.Zoom.ZoomOutTool.Name = "itemZoomOutTool";
            this.printPreviewControl.ToolBars.Zoom.ZoomOutTool.Size = new Size(67, 22);
            this.printPreviewControl.ToolBars.Zoom.ZoomTool.DropDownItems.AddRange(new ToolStripItem[] {
            this.printPreviewControl.ToolBars.Zoom.ZoomInTool,
            this.printPreviewControl.ToolBars.Zoom.ZoomOutTool});
            this.printPreviewControl.ToolBars.Zoom.ZoomTool.Name = "btnZoomTool";
            this.printPreviewControl.ToolBars.Zoom.ZoomTool.Size = new Size(16, 22);
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = DockStyle.Fill;
            this.splitContainer.Location = new Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.printPreviewControl);
            this.splitContainer.Panel1.Controls.Add(this.panel1);
            this.splitContainer.Panel1.Padding = new Padding(5);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.progressBar1);
            this.splitContainer.Panel2.Controls.Add(this.statusLb);
            this.splitContainer.Size = new Size(684, 439);
            this.splitContainer.SplitterDistance = 363;
            this.splitContainer.TabIndex = 2;
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = AnchorStyles.None;
            this.progressBar1.Location = new Point(50, 226);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new Size(217, 23);
            this.progressBar1.Style = ProgressBarStyle.Marquee;
            this.progressBar1.TabIndex = 3;
            // 
            // statusLb
            // 
            this.statusLb.Anchor = AnchorStyles.None;
            this.statusLb.Location = new Point(50, 190);
            this.statusLb.Name = "statusLb";
            this.statusLb.Size = new Size(217, 33);
            this.statusLb.TabIndex = 2;
            this.statusLb.Text = "Druckvorschau wird generiert...";
            // 
            // statusStrip1
            // 
            this.statusStrip1.Location = new Point(0, 439);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new Size(684, 22);
            this.statusStrip1.TabIndex = 3;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // AuswertungenPreviewC1Form
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(684, 461);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.statusStrip1);
            this.MinimumSize = new Size(700, 500);
            this.Name = "AuswertungenPreviewForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "vallalia.onlinefibu Auswertungen - Vorschau";
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.printPreviewControl.PreviewPane)).EndInit();
            this.printPreviewControl.ResumeLayout(false);
            this.printPreviewControl.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
