using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.Kanzlei.Scan.Properties;

namespace Vallalia.Kanzlei.Scan.Extern
{
    internal partial class DocumentForm : PositionedForm
    {
        /// <summary>
        /// Paths of the multi-TIFFs this form creates in the temp folder. They are deleted only
        /// when the form closes.
        /// </summary>
        private readonly List<string> tempFiles;

        public DocumentForm()
        {
            InitializeComponent();

            // Variable(n) initialisieren.
            InfragisticsLocalizer.SetCustomStrings(InfragisticsLocalizerVersions.Version_8);
            tempFiles = new List<string>();
        }

        protected override void OnShown(EventArgs e)
        {
            // Basismethode _immer_ aufrufen.
            base.OnShown(e);

            try
            {
                // Aktivieren.
                Refresh();

                // Wenn der Scan-Pfad definiert wurde, wird der letzte Ordner automatisch eingelesen, ansonsten wird der Start-Ordner anfegezeigt.
                if (!string.IsNullOrEmpty(ExternManager.Externpath) && Directory.Exists(ExternManager.Externpath))
                {
                    // Cleared first so thumbnails from an earlier load do not stay next to the
                    // reloaded folder.
                    stapelScanControl.Clear();
                    stapelScanControl.AddImages(ExternManager.LoadFiles(ExternManager.Externpath), 100);
                }
            }
            catch (Exception subex)
            {
                ExceptionHandler.Show(this, subex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Basismethode _immer_ aufrufen.
            base.OnFormClosing(e);

            // base.OnFormClosing has already raised FormClosing, so handlers may have cancelled.
            // Cleanup runs only if the form really closes.
            if (!e.Cancel)
            {
                // Alle Images freigeben.
                stapelScanControl.Select(new StapelScanImage[] { });

                // Temporalisierte Files löschen.
                foreach (var item in tempFiles)
                    try { File.Delete(item); }
                    catch { /* capture all Exceptions and don't do anything. */ }

                // Settings speichern.
                stapelScanControl.SaveSettings();
            }
        }

        private void beendenMenu_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void ordnerMenu_Click(object sender, EventArgs e)
        {
            try
            {
                // Standard-Verzeichnis festlegen.
                if (!string.IsNullOrEmpty(ExternManager.Externpath))
                    folderBrowserDialog.SelectedPath = ExternManager.Externpath;

                // Bei Ok Dokumente einlesen.
                if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Stored before loading, so the folder is remembered for the next start even
                    // if loading it fails.
                    ExternManager.Externpath = folderBrowserDialog.SelectedPath;

                    // Set only after the dialog closes. The finally block restores it even when
                    // loading throws.
                    this.Cursor = Cursors.WaitCursor;
                    stapelScanControl.Clear();
                    stapelScanControl.AddImages(ExternManager.LoadFiles(folderBrowserDialog.SelectedPath), 100);
                }
            }
            catch (Exception subex)
            {
                ExceptionHandler.Show(this, subex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// This strip is also the dropdown of the "Bearbeiten" menu, so these rules apply to both
        /// menus.
        /// </summary>
        private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // Das Dokumente-löschen-Menu nur aktiviert lassen wenn ein Dokument markiert ist.
            removeDokMenu.Enabled = stapelScanControl.Selected.Count > 0;

            // Wenn mehr als ein Dokument markiert ist, soll der Multi-Tiff besteht werden können.
            createMultiTiffMenu.Enabled = stapelScanControl.Selected.Count > 1;
        }

        private void removeDokMenu_Click(object sender, EventArgs e)
        {
            // Gibt es markierte Dokumente?
            if (stapelScanControl.Selected.Count == 0) return;

            // Dokumente entfernen.
            stapelScanControl.RemoveImages(stapelScanControl.Selected);
        }

        /// <summary>
        /// A merge needs at least two documents, so this matches the menu's enabled rule.
        /// </summary>
        private void createMultiTiffMenu_Click(object sender, EventArgs e)
        {
            // Wenn mehr als ein Dokument markiert ist, soll der Multi-Tiff besteht werden können.
            if (stapelScanControl.Selected.Count <= 1) return;

            try
            {
                // Cursor anzeigen.
                this.Cursor = Cursors.WaitCursor;

                // Multi-Tiff erstellen.
                var selection = new StapelScanSelection(stapelScanControl.Selected);
                var file = Vallalia.IO.Path.CreateTempFileName(Path.GetTempPath(), "dokStapel", ".tif");
                string errors;
                // On failure the new file is deleted and never tracked, so only successfully
                // written TIFFs end up in tempFiles.
                if (!selection.CreateDocumentTiff(file, out errors))
                {
                    // If its not allowed to create, the multi-tiff, show error message.
                    MessageBox.Show(this, "Dokument konnte nicht erstellt werden.\r\n" + errors, "Dokument wurde nicht erstellt", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // loeschen und fertig.
                    try { File.Delete(file); }
                    catch { /* capture all Exceptions and don't do anything. */ }
                    return;
                }

                // Temporars-Datei verwalten um beim Schliessen wieder zu loeschen.
                tempFiles.Add(file);

                // The thumbnail is taken from the finished TIFF. The merged source files stay on
                // disk and only leave the list.
                var newImage = new StapelScanImage(file, ExternManager.ThumbImage(file));
                newImage.IsNew = true; // Image ist neu.

                // Die mergten Rohdokumente entfernen und den Multi-Tiff & Thumbnail an deren Stelle setzen.
                stapelScanControl.RemoveImages(stapelScanControl.Selected);
                stapelScanControl.AddImage(newImage, 100);
                stapelScanControl.Select(newImage); // und selektieren.
            }
            catch (Exception subex)
            {
                ExceptionHandler.Show(this, subex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void dragDropManager_StartDragDrop(object sender, ComponentModel.DragDropManager.StartDragDropEventArgs e)
        {
            // Cancelled up front so every early return aborts the drag. It is re-enabled only when
            // there is something to drop.
            e.Cancel = true;

            // Steuerelement ermitteln.
            var control = e.DragControl as StapelScanControl;
            if (control == null) return;

            // Dokument ermitteln.
            var image = control.MouseImage(e.MouseInControlX, e.MouseInControlY);
            // A drag starts only on a document that is part of the selection. A press on an
            // unselected document or on empty space does nothing.
            if (image == null || !control.Selected.Contains(image)) return;

            var files = new List<string>();
            // Selected documents whose file has vanished from disk are left out. The count shown
            // may then be lower than the selection.
            foreach (var item in control.Selected)
                if (File.Exists(item.Path)) files.Add(item.Path);

            if (files.Count > 0)
            {
                // DragDrop Effekt.
                e.DisplayText = string.Format("Ziehe {0} Dokumente", files.Count);
                e.DragDropObject = new StapelDataObject(files.ToArray());
                e.Effect = DragDropEffects.Copy;
                e.Cancel = false;
            }
        }

        private void dragDropManager_DragDropCompleted(object sender, ComponentModel.DragDropManager.DragDropCompletedEventArgs e)
        {
            // None means the drop was refused or aborted, and the list stays unchanged. Otherwise
            // the dropped documents leave the list, but their files are not deleted.
            if (e.Effect == DragDropEffects.None) return;

            // Erfolgreich?
            stapelScanControl.RemoveImages(stapelScanControl.Selected);
        }
    }
}
