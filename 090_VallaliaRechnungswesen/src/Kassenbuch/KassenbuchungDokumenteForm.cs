/*
 * Shows the documents attached to one cash book entry in a grid and previews the selected one.
 * ShowDokumente loads the document list and icons, and selecting a row then starts an asynchronous
 * content load that writes the data to a temp file. Two shared collections track the loads:
 * loadingFiles holds the requests still in flight, and tempFiles holds the finished results, which
 * the preview and the "save as" command reuse. The context menu saves or removes the document
 * under the mouse. All temp files are deleted when another entry is shown, when the form closes
 * and when it is disposed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.Common.Controls;
using Vallalia.ComponentModel;
using Vallalia.IO;
using Vallalia.Kanzlei;
using Vallalia.Win32;

namespace Vallalia.Rechnungswesen.Kassenbuch
{
	public partial class KassenbuchungDokumenteForm : PositionedForm
	{
        /// <summary>
        /// Supplies the document lists and content loads, performs removals and takes change
        /// notifications; Dispose sets it to null.
        /// </summary>
        private KasseBaseManagement management;
        private readonly int extensionColIdx;
        /// <summary>
        /// Maps each file extension to its icon and serves as the grid column's ImageMap, so an
        /// extension cell shows its icon; entries build up across ShowDokumente calls and are never
        /// removed.
        /// </summary>
        private readonly Dictionary<string, Image> extenionImageMap;
        /// <summary>
        /// Ids whose content request is still pending; this stops a second request for the same id
        /// and blocks saving until the load completes.
        /// </summary>
        private readonly List<long> loadingFiles;
        /// <summary>
        /// Maps a document id to its temp file path; an empty string marks a failed load, and a
        /// missing key means no load has finished since the last clear.
        /// </summary>
        private readonly Dictionary<long, string> tempFiles;

        private KassenBuchung currentBuchung;

        public KassenbuchungDokumenteForm(KasseBaseManagement management)
		{
			InitializeComponent();

		    Font = SystemFonts.MessageBoxFont;
		    Icon = Images.vallaliaIcon;
		    this.management = management;

            // Looked up by name, so the designer's ColumnInfo must define a column called
            // "Extension".
            extensionColIdx = dokumenteGrid.Cols["Extension"].Index;
            extenionImageMap = new Dictionary<string, Image>();
            dokumenteGrid.Cols[extensionColIdx].ImageMap = extenionImageMap;
            dokumenteGrid.Cols[extensionColIdx].ImageAndText = false;

            tempFiles = new Dictionary<long, string>();
            loadingFiles = new List<long>();
		}

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            // Dispose calls ClearTempFiles as well; by then the dictionary is already empty, so
            // that second pass does nothing.
            ClearTempFiles();
        }

        public KassenBuchung CurrentBuchung
        {
            get { return currentBuchung; }
            private set
            {
                // Assigning the same entry again leaves the window title unchanged.
                if (currentBuchung != value)
                {
                    currentBuchung = value;
                    Text = currentBuchung != null
                        ? $"Dokumente - Buchung {currentBuchung.Beleg} vom {currentBuchung.Datum.ToShortDateString()}"
                        : "Dokumente";
                }
            }
        }

        /// <summary>
        /// Replaces the shown list; the previous entry's temp files are deleted first, and on any
        /// error the form falls back to an empty list with no entry.
        /// </summary>
        public void ShowDokumente(KassenBuchung buchung)
        {
            ClearTempFiles();
            try
            {
                Vallalia.Common.BindingListView<Dokument> dokumente;
                // Entries whose DokumenteCount is zero get an empty list without a call to
                // management.
                if (buchung.DokumenteCount > 0)
                {
                    using (GetWorkerStatus())
                    {
                        dokumente = new Vallalia.Common.BindingListView<Dokument>(
                            management.LoadKasseBuchungDokumente(buchung.MandantId, buchung.Id));
                    }
                }
                else
                {
                    dokumente = new Vallalia.Common.BindingListView<Dokument>();
                }

                // Fetches each distinct, non-empty extension only once, so two "pdf" documents and
                // one "docx" mean two GetIcon calls the first time and none afterwards.
                foreach (Dokument dokument in dokumente)
                {
                    if (string.IsNullOrEmpty(dokument.Extension)) continue;
                    if (extenionImageMap.ContainsKey(dokument.Extension)) continue;
                    extenionImageMap.Add(dokument.Extension, fileIconCache.GetIcon(dokument.Extension));
                }

                // Setting DataSource can raise CurrentChanged, whose handler reads
                // CurrentBuchung.MandantId, so the entry has to be set first.
                CurrentBuchung = buchung;
                dokumente.Sort("Datum", ListSortDirection.Descending);
                bindingSource.DataSource = dokumente;
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex, "Unbekannter Fehler beim laden der Dokumente.");
                CurrentBuchung = null;
                bindingSource.DataSource = new Vallalia.Common.BindingListView<Dokument>();
            }
        }

        private void ClearTempFiles()
        {
            // Also resets the preview, so the callers depend on this method for both tasks.
            previewBox.Clear("Kein Dokument ausgewählt");
            foreach (string tempFile in tempFiles.Values)
            {
                // Failed loads have no file to delete, but clearing the dictionary removes them
                // too, so a later selection tries the load again.
                if(string.IsNullOrEmpty(tempFile)) continue;
                TempFileManager.TryDeleteFile(tempFile);
            }
            tempFiles.Clear();
        }

		private Dokument SelectedDokument
		{
            get { return bindingSource.Current as Dokument; }
		}

        /// <summary>
        /// Returns 0 when nothing is selected; the load callbacks compare against it to see whether
        /// their document is still the one on screen.
        /// </summary>
        private long SelectedDokumentId
        {
            get
            {
                Dokument dokument = SelectedDokument;
                return dokument == null ? 0 : dokument.Id;
            }
        }

        private void bindingSource_CurrentChanged(object sender, EventArgs e)
        {
            Dokument dokument = SelectedDokument;
            // Null when the list is empty or has no current position.
            if (dokument == null) return;

            string tempFile;
            if (tempFiles.TryGetValue(dokument.Id, out tempFile))
            {
                // A recorded failure is shown as is, with no new attempt until the temp files are
                // cleared.
                if (string.IsNullOrEmpty(tempFile))
                {
                    previewBox.Clear($"Dokument {dokument.Dateiname} konnte nicht geladen werden.");
                }
                else
                {
                    previewBox.ShowPreview(tempFile);
                }
            }
            else
            {
                previewBox.Clear($"Dokument {dokument.Dateiname} wird geladen...");
                // The load is already pending, so only the message is updated; the pending
                // callback shows the preview if the document is still selected then.
                if (loadingFiles.Contains(dokument.Id)) return;
                loadingFiles.Add(dokument.Id);

                // userState is the Dokument passed at the request below, so the callback acts on
                // the document it asked for and not on whatever row is now selected.
                ReadFromStream readCallback = (stream, userState) =>
                {
                    Dokument userSelected = (Dokument)userState;
                    if (stream == null)
                    {
                        // The state changes run through BeginInvoke so that the preview and both
                        // collections are only touched on the form's thread.
                        BeginInvoke(new MethodInvoker(() =>
                        {
                            if (userSelected.Id == SelectedDokumentId)
                            {
                                previewBox.Clear($"Dokument {userSelected.Dateiname} konnte nicht geladen werden.");
                            }
                            // Storing an empty path makes a later reselection show the error at
                            // once instead of loading again.
                            tempFiles.Add(userSelected.Id, string.Empty);
                            loadingFiles.Remove(userSelected.Id);
                        }));
                    }
                    else
                    {
                        // Keeps the document's name and extension in the temp file name, so
                        // "Rechnung.pdf" yields a name built from "Rechnung" and ".pdf".
                        string fileName = Vallalia.IO.Path.CreateTempFileName(System.IO.Path.GetTempPath(),
                            System.IO.Path.GetFileNameWithoutExtension(userSelected.Dateiname),
                            System.IO.Path.GetExtension(userSelected.Dateiname));

                        try
                        {
                            // 0x20000 is 131072 bytes, used for both the file buffer and the copy
                            // buffer; FileShare.Read lets other readers open the file while it is
                            // being written.
                            using (FileStream fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write,
                                FileShare.Read, 0x20000))
                            {
                                int count;
                                const int bufferSize = 0x20000;
                                byte[] buffer = new byte[bufferSize];
                                while ((count = stream.Read(buffer, 0, bufferSize)) != 0)
                                {
                                    fileStream.Write(buffer, 0, count);
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // The partial file is deleted, and the empty name then serves as the
                            // failure marker stored below.
                            TempFileManager.TryDeleteFile(fileName);
                            fileName = string.Empty;
                        }

                        try
                        {
                            BeginInvoke(new MethodInvoker(() =>
                            {
                                if (userSelected.Id == SelectedDokumentId)
                                {
                                    if (string.IsNullOrEmpty(fileName))
                                    {
                                        previewBox.Clear($"Dokument {userSelected.Dateiname} konnte nicht geladen werden.");
                                    }
                                    else
                                    {
                                        previewBox.ShowPreview(fileName);
                                    }
                                }
                                // The path is recorded even when another row is now selected, so
                                // choosing this document later shows it without a reload.
                                tempFiles.Add(userSelected.Id, fileName);
                                loadingFiles.Remove(userSelected.Id);
                            }));
                        }
                        catch (InvalidOperationException)
                        {
                            // The form is already closed, so the file is no longer tracked.
                            if (!string.IsNullOrEmpty(fileName)) TempFileManager.TryDeleteFile(fileName);
                        }
                    }
                };

                // The MandantId comes from the entry shown when the request starts.
                management.AsyncLoadDokumentContent(CurrentBuchung.MandantId, dokument.Id, readCallback, dokument);
            }
        }

        /// <summary>
        /// The menu acts on the row under the mouse, not on the selected row; header rows below
        /// Rows.Fixed give no document, and Tag hands the document to the click handlers.
        /// </summary>
        private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            int mouseRow = dokumenteGrid.MouseRow;
            Dokument dokument = mouseRow < dokumenteGrid.Rows.Fixed
                ? null : dokumenteGrid.Rows[mouseRow].DataSource as Dokument;

            if (dokument != null)
            {
                saveMenuItem.Enabled = true;
                // Removal stays disabled once the entry is marked DruckEndgueltig.
                removeMenuItem.Enabled = (!CurrentBuchung.DruckEndgueltig);

                saveMenuItem.Tag = removeMenuItem.Tag = dokument;
                return;
            }

            saveMenuItem.Enabled = removeMenuItem.Enabled = false;
            saveMenuItem.Tag = removeMenuItem.Tag = null;
        }

        /// <summary>
        /// Copies the cached temp file instead of downloading again, so a document that has never
        /// been previewed has no entry and gets the "could not be loaded" message.
        /// </summary>
        private void saveMenuItem_Click(object sender, EventArgs e)
        {
            Dokument dokument = saveMenuItem.Tag as Dokument;
            if (dokument == null) return;
            if (loadingFiles.Contains(dokument.Id))
            {
                MessageBox.Show(this, "Der Inhalt des Dokuments wird noch geladen. Bitte warten Sie bis der Ladevorgang abgeschlossen wurde.",
                    "Dokument speichern", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            using (SaveFileDialog saveDialog = new SaveFileDialog())
            {
                saveDialog.FileName = dokument.Dateiname;
                if (saveDialog.ShowDialog(this) != DialogResult.OK) return;

                string fileName;
                tempFiles.TryGetValue(dokument.Id, out fileName);
                if (string.IsNullOrEmpty(fileName))
                {
                    MessageBox.Show(this, $"Dokument {dokument.Dateiname} konnte nicht geladen werden.",
                        "Dokument speichern", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                try
                {
                    // Overwrites an existing target.
                    File.Copy(fileName, saveDialog.FileName, true);
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    MessageBox.Show(this, $"Dokument {dokument.Dateiname} konnte nicht gespeichert werden.\r\n{ex.Message}",
                        "Dokument speichern", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void removeMenuItem_Click(object sender, EventArgs e)
        {
            // Checked again here, not only when the menu opens.
            if (CurrentBuchung.DruckEndgueltig) return;

            Dokument dokument = removeMenuItem.Tag as Dokument;
            if (dokument == null) return;

            // The removal runs through management before the list changes, so an exception here
            // leaves the grid as it was.
            management.RemoveDokumentFromKasseBuchungInt(CurrentBuchung, dokument.Id);

            // Cleared because the removed document may be the one in the preview; its temp file
            // stays in tempFiles until the next clear.
            previewBox.Clear("Kein Dokument ausgewählt");
            bindingSource.Remove(dokument);

            management.OnBuchungenChanged(management.Datum);
		}

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Drops the reference to management, then deletes the temp files and resets the
                // preview.
                management = null;
                ClearTempFiles();
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
