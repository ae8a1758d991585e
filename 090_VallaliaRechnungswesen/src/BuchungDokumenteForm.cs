/*
 * Shows the documents attached to one booking in a grid and previews the selected one in a side
 * pane. A public DisplayDokumente overload builds the window title and derives the booking key.
 * The private overload then clears the old state, loads the documents through the management
 * interface, adds file icons, sorts newest first and selects a row. A selection change restarts a
 * 400 ms timer whose tick requests the content asynchronously; the callback writes it to a temp
 * file, and the UI thread then shows it and records it in tempFiles. tempFiles and
 * loadingDokuments are shared by preview, open, save-as and delete, and ClearDokumentenListe
 * deletes the temp copies on every reload and on close.
 */
using C1.Win.C1FlexGrid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Vallalia.ComponentModel;
using Vallalia.Common;
using Vallalia.Common.Controls;
using Vallalia.IO;
using Vallalia.Interfaces;
using Vallalia.Kanzlei;
using Vallalia.Win32;
using static Vallalia.IO.Path;

namespace Vallalia.Rechnungswesen
{
    internal partial class BuchungDokumenteForm : PositionedForm 
    {
        /// <summary>
        /// Maps a document Id to its temp copy. An empty string records a failed load, so selecting
        /// the document again shows the failure instead of issuing a new request until the list is
        /// cleared.
        /// </summary>
        private readonly Dictionary<long, string> tempFiles;
        /// <summary>
        /// Ids with a content request still pending; it prevents a second request and blocks open,
        /// save and delete until the callback removes the Id.
        /// </summary>
        private readonly List<long> loadingDokuments;
        /// <summary>
        /// Keys of its ImageMap are whole file names, each mapped to the icon for its extension.
        /// </summary>
        private readonly Column colDateiname;
        /// <summary>
        /// Unbound column whose text comes from dokGrid_GetUnboundValue.
        /// </summary>
        private readonly Column colBezeichnungUnbound;
        private readonly Vallalia.ComponentModel.BindingListView<Dokument> bindList;
        /// <summary>
        /// Set by each successful display call; gates both the context menu and its two actions.
        /// </summary>
        private bool enableContextMenu;
        /// <summary>
        /// Key of the booking currently shown, reset to 0 by ClearDokumentenListe; delete uses it
        /// to remove the document and reload the list.
        /// </summary>
        private long buchungBilanzId, buchungBilanzMandantId;
        private BuchungBilanzTypen buchungBilanzTyp;
        /// <summary>
        /// Supplies the document list, the content, the privilege checks and the removal; Dispose
        /// sets it to null.
        /// </summary>
        private BuchungDokumenteWindowManager.IBuchungDokumente management;
        /// <summary>
        /// True while the list is bulk-filled, so selection changes during loading don't start the
        /// preview timer.
        /// </summary>
        private bool displayingList;
        private Vallalia.Win32.FileIconCache fileIconCache;

        /// <summary>
        /// InitializeComponent must run first, because the columns looked up by name come from the
        /// ColumnInfo resource applied in the designer code.
        /// </summary>
        public BuchungDokumenteForm(BuchungDokumenteWindowManager.IBuchungDokumente management)
        {
            this.InitializeComponent();
            this.Font = SystemFonts.MessageBoxFont;
            this.tempFiles = new Dictionary<long, string>();
            this.loadingDokuments = new List<long>();
            this.colDateiname = this.dokGrid.Cols["Dateiname"];
            // A case-insensitive comparer lets "Beleg.PDF" and "beleg.pdf" share one icon entry.
            this.colDateiname.ImageMap = new Dictionary<string, Image>(StringComparer.OrdinalIgnoreCase);
            this.colDateiname.ImageAndText = false;

            this.colBezeichnungUnbound = this.dokGrid.Cols["BezeichnungUnbound"];
            

            this.bindList = new Vallalia.ComponentModel.BindingListView<Dokument>();
            // AutoGenerateColumns is off in the designer, so only the predefined columns are shown
            // and each row's DataSource is a Dokument.
            this.dokGrid.DataSource = this.bindList;

            // Keeps a preview from loading before any list is displayed.
            this.previewTimer.Stop();

            this.management = management;
        }

        /// <summary>
        /// Null when no row is selected (Row is -1 after Select(-1, ...)) or when the row carries
        /// no Dokument.
        /// </summary>
        private Dokument SelectedDokument
        {
            get
            {
                if (this.dokGrid.Row < 0)
                    return null;
                return this.dokGrid.Rows[this.dokGrid.Row].DataSource as Dokument;
            }
        }

        /// <summary>
        /// 0 when nothing is selected; the load callback compares against it to see whether its
        /// document is still the one shown.
        /// </summary>
        private long SelectedDokumentId
        {
            get
            {
                var dok = this.SelectedDokument;
                if (dok == null)
                    return 0;
                return dok.Id;
            }
        }

        /// <summary>
        /// A null booking leaves an empty list and a generic title. Dauerbuchung and
        /// Rechnungsabgrenzung titles show only the number. Other bookings get a type prefix; for
        /// example, Handelsbilanz number 17 gives "HB-Dokumente Nr: 17 Belegdatum: " followed by
        /// the short date. Types outside the switch get no prefix.
        /// </summary>
        public void DisplayDokumente(BuchungBilanzBase buchung, bool enableContextMenu)
        {
            ClearDokumentenListe();
            if (buchung == null)
            {
                this.Text = "Buchungsdokumente";
                return;
            }

            if (buchung != null)
            {
                if (buchung.IsDauerbuchungOrRechnungsabgrenzung())
                {
                    this.Text = string.Format("Dokumente Buchung {0}", buchung.Nummer);
                }
                else
                {
                    string text = string.Empty;
                    switch (buchung.Typ)
                    {
                        case BuchungBilanzTypen.Finanzbuchhaltung:
                            text = "Fibu-";
                            break;
                        case BuchungBilanzTypen.Handelsbilanz:
                            text = "HB-";
                            break;
                        case BuchungBilanzTypen.Steuerbilanz:
                            text = "SB-";
                            break;
                    }
                    var converter = new DescriptiveEnumConverter(typeof(BuchungswertKennzeichen));
                    this.Text = text + "Dokumente Nr: " + buchung.Nummer + " " + "Belegdatum: " + buchung.Belegdatum.ToString("d");
                }
            }

            // Clears the grid selection before the private overload reloads the rows.
            dokGrid.Select(-1, dokGrid.Col);

            DisplayDokumente(buchung.GetBuchungId(), buchung.MandantId, buchung.Typ, enableContextMenu);
        }
        /// <summary>
        /// Builds the same title as the other overload, but without the Dauerbuchung branch, and
        /// chooses the key from the part or the whole booking.
        /// </summary>
        public void DisplayDokumente(BuchungBilanzSeperated buchung, bool enableContextMenu)
        {
            ClearDokumentenListe();
            if (buchung == null)
            {
                this.Text = "Buchungsdokumente";
                return;
            }

            if (buchung != null)
            {
                    string text = string.Empty;
                    switch (buchung.Typ)
                    {
                        case BuchungBilanzTypen.Finanzbuchhaltung:
                            text = "Fibu-";
                            break;
                        case BuchungBilanzTypen.Handelsbilanz:
                            text = "HB-";
                            break;
                        case BuchungBilanzTypen.Steuerbilanz:
                            text = "SB-";
                            break;
                    }
                    var converter = new DescriptiveEnumConverter(typeof(BuchungswertKennzeichen));
                    this.Text = text + "Dokumente Nr: " + buchung.Nummer + " " + "Belegdatum: " + buchung.Belegdatum.ToString("d");
            }

            dokGrid.Select(-1, dokGrid.Col);

            // Schlüssel wird bestimmt
            long tmpBuchungId = buchung.BuchungTeilId > 0 ? buchung.BuchungTeilId : buchung.BuchungId;

            // With BuchungTeilId 5 and BuchungId 42, the documents of key 5 are loaded; with
            // BuchungTeilId 0, those of key 42.
            DisplayDokumente(tmpBuchungId, buchung.MandantId, buchung.Typ, enableContextMenu);

        }




        /// <summary>
        /// Clears first, then stores the key. With buchungId 0 it stops there and shows an empty
        /// list. If loading fails, the error is shown and the form closes.
        /// </summary>
        private void DisplayDokumente(long buchungId, long buchungBilanzMandantId, BuchungBilanzTypen buchungBilanzTyp, bool enableContextMenu)
        {
            ClearDokumentenListe();
            buchungBilanzId = buchungId;
            this.buchungBilanzMandantId = buchungBilanzMandantId;
            this.buchungBilanzTyp = buchungBilanzTyp;
            if (buchungId == 0)
                return;


            this.enableContextMenu = enableContextMenu;

            try
            {
                Dictionary<long, Dokument> dokumente = this.management.LoadBuchungDokumente( buchungId);
                foreach (Dokument dok in dokumente.Values)
                {
                    // The icon is chosen by extension alone, so "a.pdf" and "b.pdf" get separate
                    // keys that hold the same kind of icon.
                    if (!this.colDateiname.ImageMap.Contains(dok.Dateiname))
                        this.colDateiname.ImageMap.Add(dok.Dateiname, this.fileIconCache.GetIcon(System.IO.Path.GetExtension(dok.Dateiname)));
                }
                // With list events off, the grid is not refreshed for each added item;
                // ResetBindings then redraws it once after sorting.
                this.displayingList = true;
                this.bindList.RaiseListChangedEvents = false;
                this.bindList.AddRange(dokumente.Values);
                // Comparing y with x sorts ErstelltAm in descending order, so the newest document
                // comes first.
                this.bindList.Sort(delegate(Dokument x, Dokument y)
                {
                    return y.ErstelltAm.CompareTo(x.ErstelltAm);
                });
                this.bindList.RaiseListChangedEvents = true;
                this.bindList.ResetBindings();

                //FlexGrid Neuselektierung Row 0 nach Dokumentenladen
                this.displayingList = false;
                // Rows.Fixed is the index of the first data row. With exactly one document, the
                // first row is selected after a deselect, so the top row changes and
                // AfterSelChange starts the preview. With several documents, nothing is selected
                // and the preview waits for the user.
                if (this.bindList.Count == 1)
                {
                    this.dokGrid.Select(-1, dokGrid.Col);
                    this.dokGrid.Select(this.dokGrid.Rows.Fixed, this.dokGrid.Col);
                }
                else
                    this.dokGrid.Select(-1, dokGrid.Col);

            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
                this.Close();
            }
        }

        /// <summary>
        /// KeyPreview is set in the designer, so Escape closes the window even when the grid has
        /// focus, unless a handler already marked the key handled.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!e.Handled)
            {
                if (e.KeyData == Keys.Escape)
                    this.Close();
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            this.ClearDokumentenListe();
        }

        /// <summary>
        /// Resets the booking key, empties the grid and the preview, and deletes the temp copies.
        /// It loops over a copy of the keys because entries are removed inside the loop. Entries
        /// with an empty or missing file are dropped. An entry whose file can't be deleted stays,
        /// so the next call tries again.
        /// </summary>
        private void ClearDokumentenListe()
        {
            buchungBilanzId = 0;
            buchungBilanzMandantId = 0;
            buchungBilanzTyp = BuchungBilanzTypen.Undefiniert;
            bindList.Clear();
            previewBox.Clear(string.Empty);
            foreach (long key in new List<long>(tempFiles.Keys))
            {
                string tempFile = tempFiles[key];
                if (string.IsNullOrEmpty(tempFile) || !File.Exists(tempFile))
                    tempFiles.Remove(key);
                else if (TryDeleteFile(tempFile))
                    tempFiles.Remove(key);
            }
        }

        /// <summary>
        /// Stopping first makes the timer one-shot. Moving through rows quickly restarts it each
        /// time, so only the row where the user stops is loaded.
        /// </summary>
        private void previewTimer_Tick(object sender, EventArgs e)
        {
            this.previewTimer.Stop();
            if (this.SelectedDokument == null)
                return;
            this.LoadAsync();
        }

        /// <summary>
        /// Handles three cases. A cached entry shows the preview or a failure text. A pending
        /// request only shows the loading text. Otherwise the Id is registered and the content is
        /// requested, with the Dokument passed as userState.
        /// </summary>
        private void LoadAsync()
        {
            Dokument selectedDok = this.SelectedDokument;
            if (selectedDok == null)
                return;

            string filename;
            if (this.tempFiles.TryGetValue(selectedDok.Id, out filename))
            {
                if (string.IsNullOrEmpty(filename) || !File.Exists(filename))
                    this.previewBox.Clear(selectedDok.Dateiname + " konnte nicht geladen werden.");
                else
                    this.previewBox.ShowPreview(filename);
                return;
            }
            this.previewBox.Clear("Dokument wird geladen...");

            if (this.loadingDokuments.Contains(selectedDok.Id))
                return;

            this.loadingDokuments.Add(selectedDok.Id);

            // The callback changes shared state and controls only inside BeginInvoke, so those
            // changes run on the UI thread whichever thread delivers the stream.
            ReadFromStream callback = new ReadFromStream(delegate(Stream stream, object userState)
            {
                Dokument userSelected = (Dokument)userState;
                if (stream == null)
                {
                    this.BeginInvoke((MethodInvoker)delegate ()
                    {
                        // The user may have moved to another row by now. The preview changes only
                        // if this document is still selected, but the outcome is cached either
                        // way.
                        if (userSelected.Id == this.SelectedDokumentId)
                            this.previewBox.Clear("Dokument konnte nicht erstellt werden.");
                        // The empty entry records the failure, so later selections of this
                        // document don't request it again.
                        this.tempFiles.Add(userSelected.Id, string.Empty);
                        this.loadingDokuments.Remove(userSelected.Id);
                    });
                    return;
                }

                string tempFile = null;
                try
                {
                    // Creates a file in the system temp folder from the document's name and
                    // extension, so the associated application can open it later.
                    tempFile = Vallalia.IO.Path.CreateTempFileName(System.IO.Path.GetTempPath(), System.IO.Path.GetFileNameWithoutExtension(userSelected.Dateiname), System.IO.Path.GetExtension(userSelected.Dateiname));
                    // Copies in 128 KB blocks until Read returns 0; FileShare.Read lets other
                    // readers open the file while it is being written.
                    using (FileStream fs = new FileStream(tempFile, FileMode.Create, FileAccess.Write, FileShare.Read, 128 * 1024))
                    {
                        int nRead, nBytesPerSegment = 128 * 1024;
                        byte[] buffer = new byte[nBytesPerSegment];
                        while ((nRead = stream.Read(buffer, 0, nBytesPerSegment)) != 0)
                            fs.Write(buffer, 0, nRead);
                    }
                }
                catch (Exception)
                {
                    // Removes a partly written file. The empty name then makes the UI branch
                    // report the failure and cache it.
                    if (!string.IsNullOrEmpty(tempFile))
                        TryDeleteFile(tempFile);
                    tempFile = string.Empty;
                }

                try
                {
                    this.BeginInvoke((MethodInvoker)delegate()
                    {
                        if (userSelected.Id == this.SelectedDokumentId)
                        {
                            if (string.IsNullOrEmpty(tempFile))
                                this.previewBox.Clear("Dokument konnte nicht erstellt werden.");
                            else
                                this.previewBox.ShowPreview(tempFile);
                        }
                        // Adding the result and removing the pending Id happen together, so open,
                        // save and delete become available again at the same moment.
                        this.tempFiles.Add(userSelected.Id, tempFile);
                        this.loadingDokuments.Remove(userSelected.Id);
                    });
                }
                catch (InvalidOperationException)
                {
                    // The window is already closed; the copy is no longer needed.
                    if (!string.IsNullOrEmpty(tempFile))
                        TryDeleteFile(tempFile);
                }

            });
            this.management.AsyncLoadDokumentContent(selectedDok.Id, callback, selectedDok);
        }

        /// <summary>
        /// Ignored during bulk loading, and when only the column changed because the top row stayed
        /// the same. Stop followed by Start restarts the full interval.
        /// </summary>
        private void dokGrid_AfterSelChange(object sender, RangeEventArgs e)
        {
            if (this.displayingList
              || e.NewRange.TopRow == e.OldRange.TopRow)
                return;

            this.previewTimer.Stop();
            this.previewTimer.Start();
        }

        /// <summary>
        /// Opens the temp copy with the application associated with its file type. A document that
        /// was never previewed has no entry, so it gets the same message as a failed load.
        /// </summary>
        private void dokGrid_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                Dokument selectedDok = this.SelectedDokument;
                if (selectedDok == null)
                    return;
                if (this.loadingDokuments.Contains(selectedDok.Id))
                {
                    MessageBox.Show(this, "Das Dokument wird noch geladen.", "Dokument wird noch geladen", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                string filename;
                if (!this.tempFiles.TryGetValue(selectedDok.Id, out filename) || string.IsNullOrEmpty(filename))
                {
                    MessageBox.Show(this, "Das Dokument konnte nicht geladen werden.", "Dokument konnte nicht geladen werden", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                System.Diagnostics.Process.Start(filename);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
            }
        }

        /// <summary>
        /// Shows Dateibezeichnung, or Dateiname when the description is empty; for example, an
        /// empty description with "Rechnung.pdf" shows "Rechnung.pdf".
        /// </summary>
        private void dokGrid_GetUnboundValue(object sender, UnboundValueEventArgs e)
        {
            if (e.Row < 0 || e.Col < 0)
                return;
            Dokument dok = this.dokGrid.Rows[e.Row].DataSource as Dokument;
            if (dok == null)
                return;
            if (e.Col == this.colBezeichnungUnbound.Index)
            {
                e.Value = string.IsNullOrEmpty(dok.Dateibezeichnung) ? dok.Dateiname : dok.Dateibezeichnung;
            }
        }

        /// <summary>
        /// The grid has AllowEditing set to false in the designer, so no values are written back.
        /// </summary>
        private void dokGrid_SetUnboundValue(object sender, UnboundValueEventArgs e)
        {
        }

        /// <summary>
        /// Suppresses the menu when actions are disabled or no document row is under the selection.
        /// </summary>
        private void dokContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            e.Cancel = !this.enableContextMenu || this.SelectedDokument == null;
        }

        /// <summary>
        /// Repeats the menu's checks before acting. Saving copies the cached temp file over any
        /// existing target; the content is not fetched here, so it needs an entry in tempFiles.
        /// </summary>
        private void dokSaveUnderStripMenu_Click(object sender, EventArgs e)
        {
            if (!this.enableContextMenu || this.SelectedDokument == null)
                return;

            Dokument selectedDok = this.SelectedDokument;
            if (this.loadingDokuments.Contains(selectedDok.Id))
            {
                MessageBox.Show(this, selectedDok.Dateiname + " wird vorbereitet.", "Dokument speichern", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            using (SaveFileDialog sd = new SaveFileDialog())
            {
                sd.FileName = selectedDok.Dateiname;
                if (sd.ShowDialog(this) != DialogResult.OK)
                    return;

                string filename;
                if (this.tempFiles.TryGetValue(selectedDok.Id, out filename))
                {
                    if (string.IsNullOrEmpty(filename) || !File.Exists(filename))
                    {
                        MessageBox.Show(this, selectedDok.Dateiname + " konnte nicht geladen werden.", "Dokument speichern", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
                    try
                    {
                        File.Copy(filename, sd.FileName, true);
                    }
                    catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                    {
                        MessageBox.Show(this, selectedDok.Dateiname + " konnte nicht gespeichert werden.\r\n" + ex.Message, "Dokument speichern", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
                    MessageBox.Show(this, selectedDok.Dateiname + " wurde gespeichert.", "Dokument speichern", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }


        /// <summary>
        /// The privilege checked depends on the type of the booking: Fibu uses one privilege, HB
        /// and SB use the other, and other types are not checked. After a confirmed delete, the
        /// list is reloaded, which also clears the cached temp copies.
        /// </summary>
        private void dokDeleteStripMenu_Click(object sender, EventArgs e)
        {
            if (!this.enableContextMenu || this.SelectedDokument == null)
                return;

            Dokument selectedDok = this.SelectedDokument;
            if (this.loadingDokuments.Contains(selectedDok.Id))
            {
                MessageBox.Show(this, selectedDok.Dateiname + " wird vorbereitet.", "Dokument entfernen", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            try
            {
                if (buchungBilanzTyp == BuchungBilanzTypen.Finanzbuchhaltung)
                {
                    if (!this.management.HasDokumentFibuPrivileg(buchungBilanzMandantId, true))
                    {
                        MessageBox.Show(this, "Für den Mandanten wurde keine Berechtigung zum entfernen von Erfassungsdokumenten erteilt.", "Keine Berechtigung zum entfernen von Erfassungsdokumenten", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }
                }
                else if (buchungBilanzTyp == BuchungBilanzTypen.Handelsbilanz
                    || buchungBilanzTyp == BuchungBilanzTypen.Steuerbilanz)
                {
                    if (!this.management.HasDokumentAbschlussPrivileg(buchungBilanzMandantId, true))
                    {
                        MessageBox.Show(this, "Für den Mandanten wurde keine Berechtigung zum entfernen von Buchungsdokumenten erteilt.", "Keine Berechtigung zum entfernen von Buchungsdokumenten", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }
                }
                string Grund;
                // The dialog returns the reason entered by the user, which is passed on with the
                // removal.
                if (!BuchungDokumentAskDeleteForm.ShowDialog(this, buchungBilanzTyp, selectedDok, out Grund))
                    return;

                this.management.RemoveBuchungBilanzDokument(buchungBilanzId, selectedDok.Id, Grund) ;
                // The fields are read as arguments before ClearDokumentenListe resets them, and
                // the overload then stores them again.
                this.DisplayDokumente(buchungBilanzId, buchungBilanzMandantId, buchungBilanzTyp, enableContextMenu);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
            }
        }
    }
}
