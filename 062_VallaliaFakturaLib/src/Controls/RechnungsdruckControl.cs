/*
 * Shows an invoice in one of two views. A final invoice (Endgueltig) has its stored PDF path
 * fetched by loadPdfInvoiceBackgroundWorker and shown in previewBox inside pdfPanel. A draft is
 * turned into a C1PrintDocument by backgroundWorker and shown in previewControl. Initialize must
 * run before Display or any button, because every path uses _runtimeEnvironment. Both workers send
 * their progress through one handler to the runtime status bar, and each completion resets the
 * status and cursor. Toolbar buttons on both views save the PDF, send it by mail, open it, or
 * raise ShowInvoice to go back.
 */
using Vallalia.Common;

using Vallalia.Common.Controls;
using Vallalia.ComponentModel;
using Vallalia.Data.Faktura.DataTransferObjects;
using Vallalia.Data.Faktura.Models;
using Vallalia.Data.Faktura.QueryFilter;
using Vallalia.IO;
using Vallalia.Lizenz;
using Vallalia.Net.Mail;
using DrariRia.Repositories;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Vallalia.StammdatenRepositoryLib.Repositories;
using Vallalia.Data.Faktura.Statics;
using C1.C1Preview;
using Vallalia.Data.Faktura.Service;
using Vallalia.C1Controls;
using Vallalia.Data.Faktura.Properties;
using Vallalia.Extensions;
using Vallalia.Data.Faktura.Repositories;

namespace Vallalia.FakturaLib.Controls
{
    using EventArgs = System.EventArgs;
    public partial class RechnungsdruckControl : UserControl
    {
        /// <summary>
        /// Set only by Initialize; it stays null until then, so the handlers below would fail if
        /// used earlier.
        /// </summary>
        private RuntimeEnvironment _runtimeEnvironment = null;
        /// <summary>
        /// The invoice last passed to Display. All button handlers act on it, even while a load for
        /// another invoice is still running.
        /// </summary>
        private RechnungBase _rechnung = null;
        /// <summary>
        /// The final invoice whose PDF load was last started. The load completion compares it with
        /// _rechnung to spot a Display call that arrived while the worker was busy.
        /// </summary>
        private RechnungBase _geladeneRechnung = null;

        /// <summary>
        /// Raised by both back buttons once no load is running, so the host can switch back to the
        /// invoice itself.
        /// </summary>
        public event EventHandler ShowInvoice;

        public RechnungsdruckControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each button is inserted at index 0, so the File toolbar ends up ordered back, save as
        /// PDF, send mail, then the built-in buttons.
        /// </summary>
        public void Initialize(RuntimeEnvironment runtimeEnvironment)
        {
            _runtimeEnvironment = runtimeEnvironment ?? throw new ArgumentNullException(nameof(runtimeEnvironment));

            ToolStripItem sendeMailTsi = new ToolStripButton("Rechnung als E-Mail versenden", Properties.Resources.mail);
            sendeMailTsi.Name = "sendeMailTsi";
            sendeMailTsi.Click += sendeMail_Click;
            sendeMailTsi.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;

            previewControl.ToolBars.File.ToolStrip.Items.Insert(0, sendeMailTsi);

            ToolStripItem invoiceToPdfTsi = new ToolStripButton("Rechnung als PDF speichern", Properties.Resources.pdfSave16x16);
            invoiceToPdfTsi.Name = "invoiceToPdfTsi";
            invoiceToPdfTsi.Click += invoiceToPdf_Click;
            invoiceToPdfTsi.DisplayStyle = ToolStripItemDisplayStyle.Image;

            previewControl.ToolBars.File.ToolStrip.Items.Insert(0, invoiceToPdfTsi);

            ToolStripItem backToInvoiceTsi = new ToolStripButton("Zurück zur Rechnung", Properties.Resources.NavBack);
            backToInvoiceTsi.Name = "backToInvoiceTsi";
            backToInvoiceTsi.Click += backToInvoice_Click;

            previewControl.ToolBars.File.ToolStrip.Items.Insert(0, backToInvoiceTsi);
        }

        /// <summary>
        /// _rechnung is assigned before the busy checks, so the newest invoice is always the one
        /// the buttons and the PDF load completion see.
        /// </summary>
        public void Display(RechnungBase rechnungBase)
        {
            this.Refresh();
            _rechnung = rechnungBase;

            if (rechnungBase.Endgueltig == true)
            {
                pdfPanel.Visible = true;
                previewControl.Visible = false;
                previewBox.Text = "Rechnungsdokument wird geladen...";
                // A call made while this worker is busy starts no new load here. The completion of
                // the running load then starts the load of the current invoice.
                if (loadPdfInvoiceBackgroundWorker.IsBusy)
                    return;

                Cursor = Cursors.WaitCursor;

                // Recorded right before the worker starts, so it always names the invoice whose
                // result the completion handler receives.
                _geladeneRechnung = rechnungBase;
                loadPdfInvoiceBackgroundWorker.RunWorkerAsync(rechnungBase);
            }
            else
            {
                pdfPanel.Visible = false;
                previewControl.Visible = true;
                if (backgroundWorker.IsBusy)
                    return;

                Cursor = Cursors.WaitCursor;

                backgroundWorker.RunWorkerAsync(rechnungBase);
            }
        }

        /// <summary>
        /// Puts a PDF into the temp folder, either a copy of the stored file for a final invoice or
        /// a fresh export for a draft. It then opens a MAPI mail window with that file attached.
        /// </summary>
        private void sendeMail_Click(object sender, EventArgs e)
        {
            var config = _runtimeEnvironment.GetConfig();
            // True for every final invoice. A draft gets true only when the setting is true, so a
            // null config or null settings gives false (Endgueltig false, config null → false).
            var zahlungszielAufVorlaeufigeRechnungAnzeigen = _rechnung.Endgueltig ||
                (_rechnung.Endgueltig == false && config?.AllgemeineEinstellungen?.ZahlungszielAufVorlaeufigeRechnung == true);

            // Invoice number 1042 gives RN1042.pdf in the user's temp folder. The copy and the
            // export both overwrite an existing file of that name.
            string pfad = System.IO.Path.Combine(System.IO.Path.GetTempPath(), string.Format("RN{0}.pdf", _rechnung.Nummer));

            if (_rechnung.Endgueltig)
            {
                File.Copy(_runtimeEnvironment.GetRechnung(_rechnung.DbData.DokumentId), pfad, true);
            }
            else
            {
                using (var c1DocumentRechnung = RechnungsPrintManager.CreateInvoicePrintdocument(_rechnung, config?.AllgemeineEinstellungen, zahlungszielAufVorlaeufigeRechnungAnzeigen, _runtimeEnvironment.IsKleinunternehmer(_rechnung.Datum)))
                {
                    c1DocumentRechnung.Generate();
                    c1DocumentRechnung.Export(pfad, C1.C1Preview.Export.ExportProviders.PdfExportProvider, new OutputRange(), true);
                }
            }

            try
            {
                using (Mapi msg = new Mapi())
                {
                    // A recipient is added only when the customer's default address is non-blank.
                    // Otherwise the mail window opens with no recipient.
                    if (string.IsNullOrWhiteSpace(_rechnung.Kunde?.StandardeMailAdresse?.Nummer) == false)
                    {
                        msg.AddRecipientTo(_rechnung.Kunde?.StandardeMailAdresse?.Nummer);
                    }

                    msg.AddAttachment(pfad);
                    msg.SendMailPopup(string.Format(@"Rechnung {0}", _rechnung.Nummer), string.Empty);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(FindForm(), ex);
            }
            finally
            {
                // Runs after a failed send too, so any file written above is handed to
                // TempFileManager.
                if (File.Exists(pfad))
                {
                    TempFileManager.AddTempFile(pfad);
                }
            }
        }

        /// <summary>
        /// Builds and generates a new document from _rechnung for the export instead of reusing the
        /// one shown in previewControl.
        /// </summary>
        private void invoiceToPdf_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                sfd.Filter = "PDF Datei|*.pdf";
                sfd.Title = "Rechnung speichern unter...";
                sfd.FileName = string.Format(@"RN{0}.pdf", _rechnung.Nummer);

                if (sfd.ShowDialog(this) != DialogResult.OK)
                    return;

                var config = _runtimeEnvironment.GetConfig();
                var zahlungszielAufVorlaeufigeRechnungAnzeigen = _rechnung.Endgueltig ||
                    (_rechnung.Endgueltig == false && config?.AllgemeineEinstellungen?.ZahlungszielAufVorlaeufigeRechnung == true);

                using (var c1DocumentRechnung = RechnungsPrintManager.CreateInvoicePrintdocument(_rechnung, config?.AllgemeineEinstellungen, zahlungszielAufVorlaeufigeRechnungAnzeigen, _runtimeEnvironment.IsKleinunternehmer(_rechnung.Datum)))
                {
                    c1DocumentRechnung.Generate();
                    c1DocumentRechnung.Export(sfd.FileName, C1.C1Preview.Export.ExportProviders.PdfExportProvider, new OutputRange(), true);
                }
            }
        }

        /// <summary>
        /// Stops the switch while a draft is still generating, because its completion would
        /// otherwise replace the preview after the user has left.
        /// </summary>
        private void backToInvoice_Click(object sender, EventArgs e)
        {
            if (backgroundWorker.IsBusy)
            {
                MessageBox.Show(this, "Die Rechnungsvorschau wird angefordert, bitte warten Sie diesen Prozess ab.", "Rechnungsvorschau", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            OnShowInvoice();
        }

        /// <summary>
        /// Runs off the UI thread. A non-invoice argument ends with a null Result, and the
        /// completion handler then shows an empty preview.
        /// </summary>
        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            RechnungBase rechnungBase = e.Argument as RechnungBase;
            if (rechnungBase == null)
                return;

            backgroundWorker.ReportProgress(-3, "Rechnungsdokument wird angefordert...");

            var config = _runtimeEnvironment.GetConfig();
            var zahlungszielAufVorlaeufigeRechnungAnzeigen = rechnungBase.Endgueltig ||
                (rechnungBase.Endgueltig == false && config?.AllgemeineEinstellungen?.ZahlungszielAufVorlaeufigeRechnung == true);

            var c1DocumentRechnung = RechnungsPrintManager.CreateInvoicePrintdocument(rechnungBase, config?.AllgemeineEinstellungen, zahlungszielAufVorlaeufigeRechnungAnzeigen, _runtimeEnvironment.IsKleinunternehmer(rechnungBase.Datum));
            c1DocumentRechnung.Generate();

            // The generated document passes to the completion handler, which attaches it to
            // previewControl and later disposes it.
            e.Result = c1DocumentRechnung;
        }

        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            _runtimeEnvironment.SetStatus(this, new StatusChangedEventArgs(e.UserState as string, e.ProgressPercentage));
        }

        /// <summary>
        /// Swaps the finished document into the preview. The error case still runs the swap, so the
        /// old document is removed and the preview is left empty.
        /// </summary>
        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                ExceptionHelper.ShowError(this, e.Error);
            }

            try
            {
                var temp = C1PrintDocument.UsePrinterForDefaultPageSettings;
                C1PrintDocument.UsePrinterForDefaultPageSettings = false;

                // PreviewControl.Document muss auf null gesetzt werden vor dem Aufräumen durch den Garbege Collector.
                C1PrintDocument destroyDocument = previewControl.Document as C1PrintDocument;
                if (destroyDocument != null)
                {
                    // The old document is detached first and then cleared and disposed. If it is
                    // still generating it is only detached.
                    previewControl.Document = null;

                    if (!destroyDocument.IsGenerating)
                    {
                        // Document schließen und dispose aufrufen.
                        destroyDocument.Clear();
                        destroyDocument.Dispose();
                    }
                }

                // RunWorkerCompletedEventArgs.Result throws when Error is set, so Result is read
                // only when there was no error.
                C1PrintDocument c1DocumentRechnung = e.Error == null ? e.Result as C1PrintDocument : null;
                previewControl.Document = c1DocumentRechnung;
            }
            catch (Exception ex)
            {
                ExceptionHelper.ShowError(this, ex);
            }
            finally
            {
                // Runs on success and on failure, so the status text set by the progress handler
                // is always replaced and the wait cursor always ends.
                _runtimeEnvironment.SetStatus(this, new StatusChangedEventArgs(null, -2));
                Cursor = Cursors.Default;
            }
        }

        protected virtual void OnShowInvoice()
        {
            // Copied to a local first, so a handler removed between the null check and the call
            // can't cause a null call.
            EventHandler handler = ShowInvoice;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void loadPdfInvoiceBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            RechnungBase rechnungBase = e.Argument as RechnungBase;
            if (rechnungBase == null)
                return;

            loadPdfInvoiceBackgroundWorker.ReportProgress(-3, "Rechnungsdokument wird angefordert...");

            // GetRechnung yields the path of the stored PDF for the document id. The completion
            // handler passes that string to previewBox.
            e.Result = _runtimeEnvironment.GetRechnung(rechnungBase.DbData.DokumentId);
        }

        /// <summary>
        /// The cursor and status are reset before any early return, so they recover even when the
        /// result is dropped or failed.
        /// </summary>
        private void loadPdfInvoiceBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Cursor = Cursors.Default;
            _runtimeEnvironment.SetStatus(this, new StatusChangedEventArgs(null, -2));

            // Display asked for another final invoice while this load ran. This result, or its
            // error, is dropped and a load for _rechnung starts.
            if (_rechnung != null && _rechnung.Endgueltig && !ReferenceEquals(_rechnung, _geladeneRechnung))
            {
                Display(_rechnung);
                return;
            }

            if (e.Error != null)
            {
                ExceptionHelper.ShowError(this, e.Error);
                return;
            }

            previewBox.Text = "Vorschau wird geladen...";
            // The result is cast with as, so a result that isn't a string reaches ShowPreview as
            // null.
            this.previewBox.ShowPreview(e.Result as string);
        }

        private void backToInvoiceToolStripButton_Click(object sender, EventArgs e)
        {
            if (loadPdfInvoiceBackgroundWorker.IsBusy)
            {
                MessageBox.Show(this, "Die Rechnungsvorschau wird angefordert, bitte warten Sie diesen Prozess ab.", "Rechnungsvorschau", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // The loaded PDF is cleared before leaving, so the next final invoice starts from the
            // plain "Vorschau" text.
            previewBox.Clear("Vorschau");
            OnShowInvoice();
        }

        private void savePdfToolStripButton_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                sfd.Filter = "PDF Datei|*.pdf";
                sfd.Title = "Rechnung speichern unter...";
                sfd.FileName = string.Format(@"RN{0}.pdf", _rechnung.Nummer);

                if (sfd.ShowDialog(this) != DialogResult.OK)
                    return;

                try
                {
                    // Copies the stored file as it is rather than regenerating it. A failed lookup
                    // or copy is shown to the user.
                    System.IO.File.Copy(_runtimeEnvironment.GetRechnung(_rechnung.DbData.DokumentId), sfd.FileName, true);
                }
                catch (Exception ex)
                {
                    ExceptionHelper.ShowError(this, ex);
                }
            }
        }

        private void openFileToolStripButton_Click(object sender, EventArgs e)
        {
            // Returns silently when no invoice is shown or its document id is the default value.
            if (_rechnung == null ||
                _rechnung.DbData.DokumentId == default)
                return;

            var pdf = _runtimeEnvironment.GetRechnung(_rechnung.DbData.DokumentId);

            var tempDir = System.IO.Path.GetTempPath();
            // A new name starting with "Rechnung" in the temp folder, so opening twice won't
            // overwrite a file that may still be open.
            var tempFileName = Vallalia.IO.Path.CreateTempFileName(tempDir, "Rechnung", ".pdf");

            try
            {
                File.Copy(pdf, tempFileName, true);

                // Starts the file by its path, so the program the system links to .pdf files opens
                // it.
                Process.Start(tempFileName);
            }
            catch (Exception ex)
            {
                ExceptionHelper.ShowError(this, ex);
            }
            finally
            {
                if (File.Exists(tempFileName))
                {
                    TempFileManager.AddTempFile(tempFileName);
                }
            }
        }
    }
}
