/*
 * Shows the documents of one cash account for one fiscal year in a two-level tree grid, previews
 * the selected document and lets the user save a copy of it. OnShown fills the grid once, with
 * top-level rows from the keys of the loaded groups and document rows beneath them. On each
 * selection change, dokumenteGrid_RowColChange either shows a cached temp file or starts an
 * asynchronous download whose callback writes a temp file and records it. tempFiles and
 * loadingFiles hold the per-document load state that the preview, the save button and cleanup all
 * read. Every recorded temp file is deleted when the form closes or is disposed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Vallalia.Kanzlei;
using Vallalia.Rechnungswesen.Lib;
using System.IO;
using Vallalia.Common;
using Vallalia.Common.BaseClasses;
using System.Drawing;

namespace Vallalia.Rechnungswesen.Kassenbuch
{
    /// <summary>
    /// Dokumentenfenster (mit Vorschau) für die Kasse.
    /// </summary>
    internal class KasseDokumenteDialog : PositionedForm
    {
        /// <summary>
        /// Set to null in Dispose so the dialog no longer holds the management object.
        /// </summary>
        private KasseBaseManagement management; //remove reference on close

        /// <summary>
        /// Column positions are looked up by name in the constructor, so they follow the column
        /// layout loaded from resources.
        /// </summary>
        private readonly int extensionColIdx;
        private readonly int datumColIdx;
        private readonly int dateinameColIdx;
        /// <summary>
        /// Maps an extension to its shell icon and serves as the extension column's ImageMap, so
        /// the column shows the icon instead of the text; it gets one entry per distinct non-empty
        /// extension.
        /// </summary>
        private readonly Dictionary<string, Image> extenionImageMap;
        /// <summary>
        /// Ids whose content request is still pending, so reselecting a row does not start a second
        /// download.
        /// </summary>
        private readonly List<long> loadingFiles;
        /// <summary>
        /// A missing key means not requested yet, a path means ready, and an empty string records a
        /// failed load so it is not retried.
        /// </summary>
        private readonly Dictionary<long, string> tempFiles; //TempDatei für Vorschau

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private Vallalia.Common.Controls.PreviewBox previewBox;
        private Vallalia.Win32.FileIconCache fileIconCache;
        private Vallalia.Common.Controls.ProfessionalFlexGrid dokumenteGrid;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button saveButton;
        private System.Windows.Forms.Label statusLabel;
        private Vallalia.Common.Controls.VisualStylePanel gridStylePanel;
        private Vallalia.Common.Controls.VisualStylePanel previewStylePanel;
        private System.Windows.Forms.Button closeButton;

        /// <summary>
        /// Ctor
        /// </summary>
        public KasseDokumenteDialog(KasseBaseManagement management)
        {
            InitializeComponent();

            Font = SystemFonts.MessageBoxFont;
            Icon = Images.vallaliaIcon;
            this.Text = "Dokumente - " + management.Kassenkonto.Kontonummer + " " + management.Kassenkonto.BezeichnungFibu
                    + ", " + management.Wirtschaftsjahr.Beginndatum.ToShortDateString() + " - " + management.Wirtschaftsjahr.Endedatum.ToShortDateString();

            this.management = management;

            extensionColIdx = this.dokumenteGrid.Cols["Extension"].Index;
            datumColIdx = this.dokumenteGrid.Cols["Datum"].Index;
            dateinameColIdx = this.dokumenteGrid.Cols["Dateiname"].Index;
            // ImageAndText is false, so cells in this column show only the mapped icon.
            dokumenteGrid.Cols[extensionColIdx].ImageMap = extenionImageMap = new Dictionary<string, Image>();
            dokumenteGrid.Cols[extensionColIdx].ImageAndText = false;

            tempFiles = new Dictionary<long, string>();
            loadingFiles = new List<long>();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Paints the empty form before the blocking load so the window is not blank while data
            // is read.
            Refresh(); //draw the form before loading the grid

            try
            {
                using (var status = new WorkerStatus(statusLabel, this, null))
                {
                    status.Cursor = Cursors.WaitCursor;
                    const string loadHint = "Dokumente werden geladen...";
                    status.Text = loadHint;

                    //Dokumente laden: jahr wird in monat-gruppiert
                    var monate = management.LoadKasseDokumente(management.Mandant.Id, management.Kassenkonto.Id, management.Wirtschaftsjahr.Beginndatum, management.Wirtschaftsjahr.Endedatum);

                    // Redraw is switched back on in finally, so an exception cannot leave the grid
                    // frozen.
                    dokumenteGrid.Redraw = false;
                    // Dropping the count to the fixed rows removes all earlier data rows and keeps
                    // the header.
                    dokumenteGrid.Rows.Count = dokumenteGrid.Rows.Fixed;

                    foreach (var pair in monate)
                    {
                        // Group rows are level-0 nodes labelled in column 0, the tree column; they
                        // get no UserData, so selecting one yields no document.
                        var monatNode = dokumenteGrid.Rows.Add();
                        monatNode.IsNode = true;
                        monatNode.Node.Level = 0;
                        monatNode[0] = pair.Key;

                        foreach (var dok in pair.Value)
                        {
                            var row = dokumenteGrid.Rows.Add();
                            row.IsNode = true;
                            row.Node.Level = 1;
                            // SelectedDokument reads the document back from UserData.
                            row.UserData = dok;

                            row[extensionColIdx] = dok.Extension;
                            // "G" is the general date and long time format of the current culture.
                            row[datumColIdx] = dok.Datum.ToString("G");
                            row[dateinameColIdx] = dok.Dateiname;

                            if (string.IsNullOrEmpty(dok.Extension) == false && extenionImageMap.ContainsKey(dok.Extension) == false)
                            {
                                // Each extension asks fileIconCache only once; later rows reuse
                                // the stored icon.
                                extenionImageMap.Add(dok.Extension, fileIconCache.GetIcon(dok.Extension));
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.Show(this, exc);
                // A failed load shows the error and closes the dialog instead of leaving a partly
                // filled grid.
                this.Close();
            }
            finally
            {
                dokumenteGrid.Redraw = true;
                dokumenteGrid.AutoSizeCol(datumColIdx);
                // Leaves no cell selected, so nothing is downloaded until the user picks a
                // document.
                dokumenteGrid.Select(-1, -1);
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            // Deletes the temp files once the form has closed.
            ClearTempFiles();
        }

        private Vallalia.Kanzlei.Dokument SelectedDokument
        {
            get
            {
                // Covers both the header rows and the value -1 for no selection.
                if (dokumenteGrid.Row < dokumenteGrid.Rows.Fixed) return null;
                return dokumenteGrid.Rows[dokumenteGrid.Row].UserData as Vallalia.Kanzlei.Dokument;
            }
        }

        private long SelectedDokumentId
        {
            get
            {
                var dok = SelectedDokument;
                // 0 stands for no selection; the download callbacks compare against it.
                return dok == null ? 0 : dok.Id;
            }
        }

        private void ClearTempFiles()
        {
            previewBox.Clear("Kein Dokument ausgewählt");
            foreach (var f in tempFiles.Values)
            {
                // Empty entries are failure markers with no file behind them.
                if (string.IsNullOrEmpty(f)) continue;
                Vallalia.IO.TempFileManager.TryDeleteFile(f);
            }
            tempFiles.Clear();
        }

        private void dokumenteGrid_RowColChange(object sender, EventArgs e)
        {
            // Stays disabled unless a ready temp file is being shown.
            saveButton.Enabled = false;

            var dok = SelectedDokument;

            if (dok is null)
            {
                previewBox.Clear("Kein Dokument ausgewählt");
                return;
            }

            // Cached entry: an empty string means the earlier load failed, otherwise the file is
            // previewed at once.
            if (tempFiles.TryGetValue(dok.Id, out var file))
            {
                if (string.IsNullOrEmpty(file))
                {
                    previewBox.Clear("Dokument " + dok.Dateiname + " konnte nicht geladen werden.");
                    return;
                }

                previewBox.ShowPreview(file);
                saveButton.Enabled = true;
            }
            else
            {
                previewBox.Clear("Dokument " + dok.Dateiname + " wird geladen...");

                //Das Dokument wurde noch nicht für die Vorschau heruntergeladen
                if (loadingFiles.Contains(dok.Id)) return;
                // Marked before the request starts; the entry is removed again on the UI thread
                // when the result is recorded.
                loadingFiles.Add(dok.Id);


                // Changes to the controls and to both collections are sent to the UI thread with
                // BeginInvoke.
                var callback = new ReadFromStream((stream, userState) =>
                {
                    // userState is the document passed as the last argument of
                    // AsyncLoadDokumentContent.
                    var userSelected = (Dokument)userState;

                    if (stream == null) //Fehler beim Holen
                    {
                        BeginInvoke(new MethodInvoker(() =>
                        {
                            // The preview changes only if the user still has this document
                            // selected; otherwise the result is just cached.
                            if (userSelected.Id == SelectedDokumentId)
                            {
                                previewBox.Clear("Dokument " + userSelected.Dateiname + " konnte nicht geladen werden.");
                            }

                            // Caches the failure, so later selections show the error without
                            // another request.
                            tempFiles.Add(userSelected.Id, string.Empty);
                            loadingFiles.Remove(userSelected.Id);
                        }));
                        return;
                    }

                    // Skips writing a temp file once the form is gone.
                    if (IsDisposed || Disposing) return;

                    //temp datei erstellen
                    string tempFile = null;
                    try
                    {
                        // Keeps the document's name and extension, so the preview and the save
                        // dialog see the right file type.
                        tempFile = Vallalia.IO.Path.CreateTempFileName(System.IO.Path.GetTempPath(), System.IO.Path.GetFileNameWithoutExtension(userSelected.Dateiname), System.IO.Path.GetExtension(userSelected.Dateiname));

                        // FileShare.Read lets other readers open the file while it is being
                        // written.
                        using (var tempFileStream = new FileStream(tempFile, FileMode.Create, FileAccess.Write, FileShare.Read, 131072))
                        {
                            int read;
                            const int bufSize = 131072; //128kb
                            byte[] buffer = new byte[bufSize];
                            // Copies in 128 KiB blocks until Read returns 0 at end of stream.
                            while ((read = stream.Read(buffer, 0, bufSize)) != 0)
                            {
                                tempFileStream.Write(buffer, 0, read);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        if (!string.IsNullOrEmpty(tempFile)) Vallalia.IO.TempFileManager.TryDeleteFile(tempFile);
                        // An empty string makes the UI step record a failure rather than a path.
                        tempFile = string.Empty;
                    }

                    try
                    {
                        // BeginInvoke throws InvalidOperationException when the window handle no
                        // longer exists; the catch then deletes the file, because no entry will
                        // record it for cleanup.
                        BeginInvoke(new MethodInvoker(() =>
                        {
                            if (userSelected.Id == SelectedDokumentId)
                            {
                                if (string.IsNullOrEmpty(tempFile))
                                {
                                    previewBox.Clear("Dokument " + userSelected.Dateiname + " konnte nicht geladen werden.");
                                }
                                else
                                {
                                    previewBox.ShowPreview(tempFile);
                                    saveButton.Enabled = true;
                                }
                            }

                            // Recording the path also puts it on the list ClearTempFiles deletes;
                            // the loadingFiles guard keeps a second request, and so a duplicate
                            // Add, from being started for the same id.
                            tempFiles.Add(userSelected.Id, tempFile);
                            loadingFiles.Remove(userSelected.Id);
                        }));
                    }
                    catch (InvalidOperationException)
                    {
                        if (!string.IsNullOrEmpty(tempFile)) Vallalia.IO.TempFileManager.TryDeleteFile(tempFile);
                    }
                });

                // The document goes along as userState so the callback knows which row the stream
                // belongs to.
                management.AsyncLoadDokumentContent(management.Mandant.Id, dok.Id, callback, dok);
            }
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            var dok = SelectedDokument;
            if (dok is null) return;

            //Kann sein,, dass der Dokumenteninhalt noch geladen wird
            if (loadingFiles.Contains(dok.Id))
            {
                // Saving waits for the download, because the copy is taken from the temp file.
                MessageBox.Show(this, "Der Inhalt des Dokuments wird noch geladen. Bitte warten Sie bis der Ladevorgang abgeschlossen wurde.", "Dokument speichern", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            using (var dlg = new SaveFileDialog())
            {
                dlg.FileName = dok.Dateiname;
                if (dlg.ShowDialog(this) != DialogResult.OK) return;

                // An empty value here is the failure marker written by the download callback.
                var temp = tempFiles[dok.Id];

                
                if (string.IsNullOrEmpty(temp)) //Temp File exisitert nicht (Fehler beim Holen des Dokuments)
                {
                    MessageBox.Show(this, "Dokument " + dok.Dateiname + " konnte nicht geladen werden.", "Dokument speichern", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }

                try
                {
                    // Overwrites the target, which the user picked in the save dialog.
                    File.Copy(temp, dlg.FileName, true);
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    MessageBox.Show(this, "Dokument " + dok.Dateiname + " konnte nicht gespeichert werden.\r\n" + ex.Message, "Dokument speichern", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }



        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // ClearTempFiles may already have run in OnFormClosed; a second call finds the
                // dictionary empty.
                this.management = null;
                ClearTempFiles();
            }


            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid's column layout and style come from resource strings, which also define the
        /// column names looked up in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KasseDokumenteDialog));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.gridStylePanel = new Vallalia.Common.Controls.VisualStylePanel();
            this.dokumenteGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.previewStylePanel = new Vallalia.Common.Controls.VisualStylePanel();
            this.previewBox = new Vallalia.Common.Controls.PreviewBox(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.closeButton = new System.Windows.Forms.Button();
            this.statusLabel = new System.Windows.Forms.Label();
            this.saveButton = new System.Windows.Forms.Button();
            this.fileIconCache = new Vallalia.Win32.FileIconCache(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.gridStylePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dokumenteGrid)).BeginInit();
            this.previewStylePanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.gridStylePanel);
            this.splitContainer1.Panel2.Controls.Add(this.previewStylePanel);
            this.splitContainer1.Size = new System.Drawing.Size(684, 333);
            this.splitContainer1.SplitterDistance = 249;
            this.splitContainer1.TabIndex = 0;
            // 
            // gridStylePanel
            // 
            this.gridStylePanel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.gridStylePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.gridStylePanel.Controls.Add(this.dokumenteGrid);
            this.gridStylePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridStylePanel.Location = new System.Drawing.Point(0, 0);
            this.gridStylePanel.Name = "gridStylePanel";
            this.gridStylePanel.Size = new System.Drawing.Size(249, 333);
            this.gridStylePanel.TabIndex = 0;
            // 
            // dokumenteGrid
            // 
            this.dokumenteGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.dokumenteGrid.AllowEditing = false;
            this.dokumenteGrid.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Nodes;
            this.dokumenteGrid.AutoGenerateColumns = false;
            this.dokumenteGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            this.dokumenteGrid.ColumnInfo = resources.GetString("dokumenteGrid.ColumnInfo");
            this.dokumenteGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dokumenteGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.dokumenteGrid.ExtendLastCol = true;
            this.dokumenteGrid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.dokumenteGrid.Location = new System.Drawing.Point(0, 0);
            this.dokumenteGrid.Name = "dokumenteGrid";
            this.dokumenteGrid.ReselectWithRightMouse = true;
            this.dokumenteGrid.Rows.Count = 1;
            this.dokumenteGrid.Rows.DefaultSize = 17;
            this.dokumenteGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.dokumenteGrid.Size = new System.Drawing.Size(248, 332);
            this.dokumenteGrid.StyleInfo = resources.GetString("dokumenteGrid.StyleInfo");
            this.dokumenteGrid.TabIndex = 0;
            this.dokumenteGrid.Tree.Column = 0;
            this.dokumenteGrid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.CompleteLeaf;
            this.dokumenteGrid.RowColChange += new System.EventHandler(this.dokumenteGrid_RowColChange);
            // 
            // previewStylePanel
            // 
            this.previewStylePanel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom | System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
            this.previewStylePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.previewStylePanel.Controls.Add(this.previewBox);
            this.previewStylePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.previewStylePanel.Location = new System.Drawing.Point(0, 0);
            this.previewStylePanel.Name = "previewStylePanel";
            this.previewStylePanel.Size = new System.Drawing.Size(431, 333);
            this.previewStylePanel.TabIndex = 0;
            // 
            // previewBox
            // 
            this.previewBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.previewBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.previewBox.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.previewBox.Location = new System.Drawing.Point(1, 0);
            this.previewBox.Name = "previewBox";
            this.previewBox.Size = new System.Drawing.Size(430, 332);
            this.previewBox.TabIndex = 0;
            this.previewBox.Text = "Vorschau";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.closeButton);
            this.panel1.Controls.Add(this.statusLabel);
            this.panel1.Controls.Add(this.saveButton);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 333);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(684, 29);
            this.panel1.TabIndex = 1;
            // 
            // closeButton
            // 
            this.closeButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.closeButton.AutoSize = true;
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeButton.Location = new System.Drawing.Point(617, 3);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(64, 23);
            this.closeButton.TabIndex = 2;
            this.closeButton.Text = "S&chließen";
            this.closeButton.UseVisualStyleBackColor = true;
            // 
            // statusLabel
            // 
            this.statusLabel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.statusLabel.AutoEllipsis = true;
            this.statusLabel.Location = new System.Drawing.Point(3, 3);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(435, 23);
            this.statusLabel.TabIndex = 0;
            this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // saveButton
            // 
            this.saveButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.saveButton.AutoSize = true;
            this.saveButton.Image = Images.doc_save;
            this.saveButton.Location = new System.Drawing.Point(444, 3);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(167, 23);
            this.saveButton.TabIndex = 1;
            this.saveButton.Text = "Dokument &speichern unter...";
            this.saveButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // KasseDokumenteDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.closeButton;
            this.ClientSize = new System.Drawing.Size(684, 362);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panel1);
            this.MinimumSize = new System.Drawing.Size(700, 400);
            this.Name = "KasseDokumenteDialog";
            this.SaveLocation = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Dokumente";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.gridStylePanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dokumenteGrid)).EndInit();
            this.previewStylePanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
