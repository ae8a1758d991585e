/*
 * Lets the user pick which central master-data update files to import and runs those imports on a
 * background worker. The constructor keeps only menu items whose update file exists and passes the
 * license check, and OnShown compares each file's version with the version last stored by
 * UpdateInfoManager, preselecting the outdated ones. The update handler collects the selected
 * items in a fixed order, asks for chart-of-accounts choices when Konten is included, locks the
 * controls and hands a BwArgs snapshot to the worker. DoWork imports each item through one shared
 * ManagerPool, reports progress and stores versions. RunWorkerCompleted shows the collected
 * errors, closes the form when every listed row is Ok and otherwise unlocks the controls.
 */
using Vallalia;
using Vallalia.Anlag.Stammdaten.Updater;
using Vallalia.BankFinaGem.Loader;
using Vallalia.Common;
using Vallalia.Common.Controls;
using Vallalia.Serialization;
using DrariRia.Update.HeaderFooter;
using DrariRia.Update.Konten;
using DrariRia.Update.Kontenzuordnungen;
using DrariRia.Update.Laender;
using DrariRia.Update.Properties;
using DrariRia.Update.Rechtsformen;
using DrariRia.Update.Report;
using DrariRia.Update.Textanlagen;
using DrariRia.Update.UStVAKontenzuordnungen;
using DrariRia.Update.UStVAVerbuchung;
using DrariRia.Update.Vorlagen;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace DrariRia.Update
{
    internal partial class MainForm : PositionedForm
    {
        /// <summary>
        /// Matches UpdateProgress(int), so a progress call made off the UI thread can be posted
        /// back with BeginInvoke.
        /// </summary>
        private delegate void UICallerDelegate(int percentage);

        /// <summary>
        /// True when OnShown finds nothing outdated, or when a finished run leaves every row in
        /// menuList Ok; a caller can read it after the form has closed.
        /// </summary>
        public bool AllOk { get; private set; }

        /// <summary>
        /// Drive or path handed in by the caller; every file-name lookup, license check, version
        /// lookup and manager pool in this form is built from it.
        /// </summary>
        private readonly string vallaliaLw;
        /// <summary>
        /// When true, OnShown starts the update by itself, but only if at least one listed item is
        /// outdated.
        /// </summary>
        private readonly bool autostart;
        /// <summary>
        /// Rows of the grid, filled once in the constructor; only items whose update file exists
        /// and whose license check passed are added.
        /// </summary>
        private readonly BindingList<UpdateMenu> menuList;

        /// <summary>
        /// CreateImageMap has to run after InitializeComponent, because it looks up the "Status"
        /// column that the designer builds from ColumnInfo.
        /// </summary>
        internal MainForm(string prgLw, bool autostart)
        {
            InitializeComponent();
            Icon = Resources.vallalia;
            Font = SystemFonts.MessageBoxFont;
            // Escape now triggers the close button's click handler, which simply calls Close, so
            // OnClosing still decides whether closing is allowed.
            CancelButton = beendenBn;
            CreateImageMap();
            vallaliaLw = prgLw;
            this.autostart = autostart;
            menuList = new BindingList<UpdateMenu>();
            // Items left out are deselected, because aktualisierenBn_Click walks the static
            // UpdateMenu members rather than menuList and would otherwise still see their Selected
            // flag.
            foreach (UpdateMenu um in UpdateMenu.GetMenuList())
            {
                // Both the existence check and the license check use the same drive; an item
                // failing either never shows up in the grid.
                if (File.Exists(um.File.GetFileName(vallaliaLw)) && um.File.LizenzOk(vallaliaLw))
                {
                    menuList.Add(um);
                }
                else
                {
                    um.Selected = false;
                }
            }
        }

        /// <summary>
        /// Runs after the window first appears, so the wait cursor and status text are visible
        /// while versions are read; Refresh paints the form before the reading starts.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            Cursor = Cursors.WaitCursor;
            try
            {
                bool needUpdate = false;
                // The status object is disposed when this block ends, which is after the data
                // source is bound but before autostart runs.
                using (GetWorkerStatus("Dateien werden eingelesen ..."))
                {
                    Refresh();
                    // One UpdateInfoManager answers the stored version for every item and is
                    // disposed right after the loop.
                    using (UpdateInfoManager umgr = new UpdateInfoManager(vallaliaLw))
                    {
                        foreach (UpdateMenu mi in menuList)
                        {
                            // True when the file's version is not newer than the version stored
                            // for this program number, so there is nothing to import. Example:
                            // file 2.1 against stored 2.0 gives false, status None, the row
                            // selected and needUpdate set; file 2.0 against stored 2.0 gives Ok
                            // and an unchecked row.
                            bool haveNewUpdate = mi.File.GetFileVersion(vallaliaLw) <= umgr.LoadUpdateVersion((int)mi.ProgNr);
                            mi.Status = haveNewUpdate ? UpdateStatus.Ok : UpdateStatus.None;
                            // Only outdated rows start selected, so a plain click on update
                            // imports just those unless the user changes the ticks.
                            mi.Selected = !haveNewUpdate;
                            if (!haveNewUpdate)
                            {
                                needUpdate = true;
                            }
                        }
                    }
                    // The list is bound only after every status and selection is set, so the grid
                    // draws the final values at once.
                    bindingSource.DataSource = menuList;
                }
                // PerformClick runs the same handler as a manual click, including the Konten
                // dialog, so an autostart can still stop at that dialog and import nothing.
                if (autostart && needUpdate)
                {
                    aktualisierenBn.PerformClick();
                }
                // When an update was needed, AllOk stays false here even if autostart ran;
                // RunWorkerCompleted sets it after a fully successful run.
                if (!needUpdate)
                {
                    AllOk = true;
                }
            }
            catch (Exception ex)
            {
                // A failure while reading versions is shown to the user and the form closes with
                // AllOk still false.
                ExceptionHandler.Show(this, ex);
                Close();
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Closing is refused while the worker runs, which covers the close box, the menu and
        /// Escape alike. base.OnClosing runs first, so Closing event subscribers decide before this
        /// check and an already cancelled close stays cancelled.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            if (!e.Cancel && backGroundW1.IsBusy)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Ok and Error map to images; UpdateStatus.None has no entry, so such rows show no image.
        /// ImageAndText false makes the cell show the image without the value's text.
        /// </summary>
        private void CreateImageMap()
        {
            Dictionary<UpdateStatus, Image> imageMap = new Dictionary<UpdateStatus, Image>();
            imageMap.Add(UpdateStatus.Ok, Resources.Complete_OK);
            imageMap.Add(UpdateStatus.Error, Resources.Blocked);
            menuGrid.Cols["Status"].ImageAndText = false;
            menuGrid.Cols["Status"].ImageMap = imageMap;
        }

        private void beendenBn_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Builds the import list, collects the chart-of-accounts choice for Konten, then locks the
        /// UI and starts the worker. The work happens in backGroundW1_DoWork; this handler only
        /// prepares it on the UI thread.
        /// </summary>
        private void aktualisierenBn_Click(object sender, EventArgs e)
        {
            List<UpdateMenu> importList = new List<UpdateMenu>();
            List<long> importKontenImportableKontenplaene = new List<long>();
            using (GetWorkerStatus("Aktualisierung wird vorbereitet..."))
            {
                // The worker imports in the order of this array, not in the grid's row order; an
                // item absent from this array is never imported even when ticked.
                foreach (UpdateMenu mi in new[] {
                    UpdateMenu.Laender,
                    UpdateMenu.Kirchensteuer,
                    UpdateMenu.Banken,
                    UpdateMenu.Finanzaemter,
                    UpdateMenu.Gemeinden,
                    UpdateMenu.Hebesaetze,
                    UpdateMenu.AfaArten,
                    UpdateMenu.Rechtsformen,
                    UpdateMenu.Konten,
                    UpdateMenu.HeaderFooter,
                    UpdateMenu.Fachbereiche,
                    UpdateMenu.GliederungenBilanz1,
                    UpdateMenu.GliederungenBilanz2,
                    UpdateMenu.GliederungenBilanz3,
                    UpdateMenu.GliederungenBwa,
                    UpdateMenu.GliederungenEBilanz,
                    UpdateMenu.GliederungenDiFin,
                    UpdateMenu.GliederungenBericht,
                    UpdateMenu.Auswertungen,
                    UpdateMenu.InfoBrief,
                    UpdateMenu.Mahnbrief,
                    UpdateMenu.Textanlagen,
                    UpdateMenu.Kontenzuordnungen,
                    UpdateMenu.UStVAKontenzuordnungen,
                    UpdateMenu.UStVAVerbuchung})
                {
                    // The file must still exist at click time, not just at construction; an empty
                    // or null file name is rejected before File.Exists is asked.
                    if (mi.Selected && !String.IsNullOrEmpty(mi.File.GetFileName(vallaliaLw)) && File.Exists(mi.File.GetFileName(vallaliaLw)))
                    {
                        // Konten needs the file's content on the UI thread so KontenplaeneForm can
                        // offer the charts found in it; the file reader and a KontenImporter are
                        // created for the read and disposed before the dialog opens.
                        if (mi == UpdateMenu.Konten)
                        {
                            KontenFileDatas kfd;
                            using (KontenFile kf = new KontenFile(UpdateFile.Konten.GetFileName(vallaliaLw), FileMode.Open, FileAccess.Read, FileShare.Read))
                            using (new KontenImporter(vallaliaLw))
                            {
                                kfd = kf.GetContentData();
                            }
                            using (KontenplaeneForm kp = new KontenplaeneForm(vallaliaLw, kfd))
                            {
                                // Cancelling the dialog ends the whole click: nothing is imported,
                                // the controls stay enabled and the worker does not start, even
                                // for items already collected.
                                if (kp.ShowDialog(this) != DialogResult.OK)
                                {
                                    return;
                                }
                                // The chosen chart ids travel in BwArgs to the Konten branch of
                                // DoWork.
                                importKontenImportableKontenplaene.AddRange(kp.Selected);
                                importList.Add(UpdateMenu.Konten);
                            }
                        }
                        else
                        {
                            importList.Add(mi);
                        }
                    }
                }
                // These controls stay disabled for the whole run; RunWorkerCompleted enables them
                // again, and OnClosing refuses closing meanwhile.
                allSelBn.Enabled = false;
                allNonSellBn.Enabled = false;
                aktualisierenBn.Enabled = false;
                menuGrid.AllowEditing = false;
                beendenBn.Enabled = false;
                menuStrip.Enabled = false;
            }
            Cursor = Cursors.WaitCursor;
            // BwArgs copies both lists, so the worker reads its own list instances. If nothing was
            // selected the worker starts anyway and returns at once without a result.
            backGroundW1.RunWorkerAsync(new BwArgs(vallaliaLw, importList, importKontenImportableKontenplaene));
        }

        /// <summary>
        /// Callers wrap the returned WorkerStatus in using blocks, so it is disposed as soon as the
        /// enclosed work finishes.
        /// </summary>
        private WorkerStatus GetWorkerStatus(String statusText)
        {
            return new WorkerStatus(statusLabel, this, null)
            {
                Text = statusText,
                Cursor = Cursors.WaitCursor
            };
        }

        /// <summary>
        /// Changes the flag only on rows in menuList; items filtered out in the constructor stay
        /// deselected.
        /// </summary>
        private void allSelBn_Click(object sender, EventArgs e)
        {
            foreach (UpdateMenu mi in menuList)
            {
                mi.Selected = true;
            }
        }

        /// <summary>
        /// Like allSelBn_Click, only rows in menuList are touched.
        /// </summary>
        private void allNonSellBn_Click(object sender, EventArgs e)
        {
            foreach (UpdateMenu mi in menuList)
            {
                mi.Selected = false;
            }
        }

        private void infoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AboutBox.Show(this, vallaliaLw, "Aktualisieren der Stammdaten", String.Empty, true, true);
        }

        /// <summary>
        /// Adapter that lets the Updater's UpdateProgress event, raised on the worker thread, feed
        /// the int overload below.
        /// </summary>
        private void UpdateProgress(Object sender, UpdateProgressEventArgs e)
        {
            UpdateProgress(e.Percentage);
        }

        private void UpdateProgress(int percentage)
        {
            // On a non-UI thread the call is posted to the UI thread with BeginInvoke and returns
            // without waiting for the bar to change.
            if (InvokeRequired)
            {
                BeginInvoke(new UICallerDelegate(UpdateProgress), percentage);
            }
            else
            {
                // The bar is only touched once the form has a window handle, and unchanged values
                // are skipped. The value has to lie within the bar's default range of 0 to 100.
                if (IsHandleCreated && progBar.Value != percentage)
                {
                    progBar.Value = percentage;
                    // Forces a repaint only at multiples of ten, e.g. 10, 20, 30, which limits
                    // redraws when progress events come quickly.
                    if (percentage % 10 == 0)
                    {
                        Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the worker thread. Each item in turn gets a progress report, a status reset to
        /// None, a type-specific import through the shared pool and, when it ends Ok, a stored
        /// version and an unticked row. An exception stops the loop and reaches RunWorkerCompleted
        /// as e.Error, leaving later items untouched.
        /// </summary>
        private void backGroundW1_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker w = sender as BackgroundWorker;
            BwArgs args = (BwArgs)e.Argument;
            // Returning here leaves e.Result null, so RunWorkerCompleted neither shows "Fertig"
            // nor opens the error list.
            if (args.ImportList.Count == 0)
            {
                return;
            }
            // Collects the messages of all items without duplicates; it becomes the worker's
            // result.
            List<string> errorList = new List<string>();
            // One pool serves every item and is disposed once after the loop, also when an import
            // throws.
            using (ManagerPool pool = new ManagerPool(args.Laufwerk))
            {
                for (int i = 0; i < args.ImportList.Count; i++)
                {
                    UpdateMenu mi = args.ImportList[i];
                    string text = String.Empty;
                    // This chain only picks the text shown after the counter; the import itself is
                    // chosen by the second chain further down.
                    if (mi == UpdateMenu.Laender)
                    {
                        text = " (Aktualisiere Länder...)";
                    }
                    else if (mi == UpdateMenu.Kirchensteuer)
                    {
                        text = " (Aktualisiere Kirchensteuersätze...)";
                    }
                    else if (mi == UpdateMenu.Banken)
                    {
                        text = " (Aktualisiere Banken...)";
                    }
                    else if (mi == UpdateMenu.Finanzaemter)
                    {
                        text = " (Aktualisiere Finanzämter...)";
                    }
                    else if (mi == UpdateMenu.Gemeinden)
                    {
                        text = " (Aktualisiere Gemeinden...)";
                    }
                    else if (mi == UpdateMenu.Hebesaetze)
                    {
                        text = " (Aktualisiere Hebesätze...)";
                    }
                    else if (mi == UpdateMenu.AfaArten)
                    {
                        text = " (Aktualisiere AfaArten...)";
                    }
                    else if (mi == UpdateMenu.Rechtsformen)
                    {
                        text = " (Aktualisiere Rechtsformen...)";
                    }
                    else if (mi == UpdateMenu.Konten)
                    {
                        text = " (Aktualisiere Konten...)";
                    }
                    else if (mi == UpdateMenu.HeaderFooter)
                    {
                        text = " (Aktualisiere Kopf-/Fußzeilen...)";
                    }
                    else if (mi == UpdateMenu.Fachbereiche)
                    {
                        text = " (Aktualisiere Fachbereiche...)";
                    }
                    else if (mi == UpdateMenu.GliederungenBilanz1)
                    {
                        text = " (Aktualisiere Gliederungen vallalia.abschluss 1...)";
                    }
                    else if (mi == UpdateMenu.GliederungenBilanz2)
                    {
                        text = " (Aktualisiere Gliederungen vallalia.abschluss 2...)";
                    }
                    else if (mi == UpdateMenu.GliederungenBilanz3)
                    {
                        text = " (Aktualisiere Gliederungen vallalia.abschluss 3...)";
                    }
                    else if (mi == UpdateMenu.GliederungenBwa)
                    {
                        text = " (Aktualisiere Gliederungen vallalia.abschluss...)";
                    }
                    else if (mi == UpdateMenu.GliederungenEBilanz)
                    {
                        text = " (Aktualisiere Gliederungen E-Bilanz...)";
                    }
                    else if (mi == UpdateMenu.GliederungenDiFin)
                    {
                        text = " (Aktualisiere Gliederungen Digitale Finanzbericht...)";
                    }
                    else if (mi == UpdateMenu.GliederungenBericht)
                    {
                        text = " (Aktualisiere Bericht vallalia.abschluss...)";
                    }
                    else if (mi == UpdateMenu.Auswertungen)
                    {
                        text = " (Aktualisiere Auswertungen...)";
                    }
                    else if (mi == UpdateMenu.InfoBrief)
                    {
                        text = " (Aktualisiere Info-Brief Vorlagen...)";
                    }
                    else if (mi == UpdateMenu.Mahnbrief)
                    {
                        text = " (Aktualisiere Mahnbrief Vorlagen...)";
                    }
                    else if (mi == UpdateMenu.Textanlagen)
                    {
                        text = " (Aktualisiere vallalia.steuern Textanlagen...)";
                    }
                    else if (mi == UpdateMenu.Kontenzuordnungen)
                    {
                        text = " (Aktualisiere vallalia.steuern Kontenzuordnungen...)";
                    }
                    else if (mi == UpdateMenu.UStVAKontenzuordnungen)
                    {
                        text = " (Aktualisiere UStVA-Kontenzuordnungen...)";
                    }
                    else if (mi == UpdateMenu.UStVAVerbuchung)
                    {
                        text = " (Aktualisiere UStVA-Verbuchungen...)";
                    }
                    // Progress is reported before the item's import. With three items the values
                    // are 33, 66 and 100, and the label reads for example "2/3" followed by the
                    // item's text.
                    w.ReportProgress((i + 1) * 100 / args.ImportList.Count, String.Concat((i + 1), "/", args.ImportList.Count, text));
                    List<string> errors = new List<string>();
                    // Status is reset first, so an item whose file is missing or empty stays None
                    // and is neither versioned nor unticked.
                    mi.Status = UpdateStatus.None;
                    if (mi == UpdateMenu.Laender)
                    {
                        LandFileDatas lfd = null;
                        if (!String.IsNullOrEmpty(UpdateFile.Laender.GetFileName(vallaliaLw)) && File.Exists(UpdateFile.Laender.GetFileName(vallaliaLw)))
                        {
                            using (LaenderFile lf = new LaenderFile(UpdateFile.Laender.GetFileName(vallaliaLw), FileMode.Open, FileAccess.Read, FileShare.Read))
                            {
                                lfd = lf.GetContentData();
                            }
                        }
                        if (lfd != null && lfd.Laender != null && lfd.Laender.Count > 0)
                        {
                            // Kirchensteuer reads this same Laender file and differs only by
                            // passing true as the second argument.
                            pool.GetManager<LaenderImporter>().StartImport(lfd, false);
                            mi.Status = UpdateStatus.Ok;
                        }
                    }
                    else if (mi == UpdateMenu.Kirchensteuer)
                    {
                        LandFileDatas lfd = null;
                        if (!String.IsNullOrEmpty(UpdateFile.Laender.GetFileName(vallaliaLw)) && File.Exists(UpdateFile.Laender.GetFileName(vallaliaLw)))
                        {
                            using (LaenderFile lf = new LaenderFile(UpdateFile.Laender.GetFileName(vallaliaLw), FileMode.Open, FileAccess.Read, FileShare.Read))
                            {
                                lfd = lf.GetContentData();
                            }
                        }
                        if (lfd != null && lfd.Laender != null && lfd.Laender.Count > 0)
                        {
                            pool.GetManager<LaenderImporter>().StartImport(lfd, true);
                            mi.Status = UpdateStatus.Ok;
                        }
                    }
                    else if (mi == UpdateMenu.Banken)
                    {
                        StammdatenUpdate su = null;
                        if (!String.IsNullOrEmpty(UpdateFile.Banken.GetFileName(vallaliaLw)) && File.Exists(UpdateFile.Banken.GetFileName(vallaliaLw)))
                        {
                            using (BfgBinaryFile f = new BfgBinaryFile(UpdateFile.Banken.GetFileName(vallaliaLw), FileMode.Open, FileAccess.Read, FileShare.Read))
                            {
                                // The binder set on the formatter maps each serialized type name
                                // to the type that is created; the header handler delegate is
                                // passed to Deserialize together with the file's content.
                                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                                bf.Binder = new AllowedTypesBinder();
                                su = bf.Deserialize(f.GetContentData(), StammdatenUpdateHeaderHandler.HeaderHandlerDelegate()) as StammdatenUpdate;
                            }
                        }
                        // Nothing is imported when the file is missing, does not cast to
                        // StammdatenUpdate or has no Banken entries; the status then stays None.
                        if (su != null && su.Banken != null && su.Banken.Count > 0)
                        {
                            Updater updater = new Updater(pool);
                            updater.UpdateProgress += UpdateProgress;
                            updater.Update(su, Updater.StammdatenBereiche.Banken, out errors);
                            // Any error marks the item Error, and continue skips the version save
                            // and the unticking, so the row stays selected for another run.
                            if (errors.Count > 0)
                            {
                                mi.Status = UpdateStatus.Error;
                                foreach (string e2 in errors)
                                {
                                    // Contains keeps each message only once across all items.
                                    if (!errorList.Contains(e2))
                                    {
                                        errorList.Add(e2);
                                    }
                                }
                                continue;
                            }
                            mi.Status = UpdateStatus.Ok;
                        }
                    }
                    else if (mi == UpdateMenu.Finanzaemter)
                    {
                        StammdatenUpdate su = null;
                        if (!String.IsNullOrEmpty(UpdateFile.Finanzaemter.GetFileName(vallaliaLw)) && File.Exists(UpdateFile.Finanzaemter.GetFileName(vallaliaLw)))
                        {
                            using (BfgBinaryFile f = new BfgBinaryFile(UpdateFile.Finanzaemter.GetFileName(vallaliaLw), FileMode.Open, FileAccess.Read, FileShare.Read))
                            {
                                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                                bf.Binder = new AllowedTypesBinder();
                                su = bf.Deserialize(f.GetContentData(), StammdatenUpdateHeaderHandler.HeaderHandlerDelegate()) as StammdatenUpdate;
                            }
                        }
                        if (su != null && su.Finanzaemter != null && su.Finanzaemter.Count > 0)
                        {
                            Updater updater = new Updater(pool);
                            updater.UpdateProgress += UpdateProgress;
                            updater.Update(su, Updater.StammdatenBereiche.Finanzaemter, out errors);
                            if (errors.Count > 0)
                            {
                                mi.Status = UpdateStatus.Error;
                                foreach (string e1 in errors)
                                {
                                    if (!errorList.Contains(e1))
                                    {
                                        errorList.Add(e1);
                                    }
                                }
                                continue;
                            }
                            mi.Status = UpdateStatus.Ok;
                        }
                    }
                    else if (mi == UpdateMenu.Gemeinden)
                    {
                        StammdatenUpdate su = null;
                        if (!String.IsNullOrEmpty(UpdateFile.Gemeinden.GetFileName(vallaliaLw)) && File.Exists(UpdateFile.Gemeinden.GetFileName(vallaliaLw)))
                        {
                            using (BfgBinaryFile f = new BfgBinaryFile(UpdateFile.Gemeinden.GetFileName(vallaliaLw), FileMode.Open, FileAccess.Read, FileShare.Read))
                            {
                                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                                bf.Binder = new AllowedTypesBinder();
                                su = bf.Deserialize(f.GetContentData(), StammdatenUpdateHeaderHandler.HeaderHandlerDelegate()) as StammdatenUpdate;
                            }
                        }
                        if (su != null && su.GemAdressen != null && su.GemAdressen.Count > 0)
                        {
                            Updater updater = new Updater(pool);
                            updater.UpdateProgress += UpdateProgress;
                            updater.Update(su, Updater.StammdatenBereiche.Gemeinden, out errors);
                            if (errors.Count > 0)
                            {
                                mi.Status = UpdateStatus.Error;
                                foreach (string e1 in errors)
                                {
                                    if (!errorList.Contains(e1))
                                    {
                                        errorList.Add(e1);
                                    }
                                }
                                continue;
                            }
                            mi.Status = UpdateStatus.Ok;
                        }
                    }
                    else if (mi == UpdateMenu.Hebesaetze)
                    {
                        StammdatenUpdate su = null;
                        // Hebesaetze reads the Gemeinden update file and uses its GemHebesaetze
                        // part.
                        if (!String.IsNullOrEmpty(UpdateFile.Gemeinden.GetFileName(vallaliaLw)) && File.Exists(UpdateFile.Gemeinden.GetFileName(vallaliaLw)))
                        {
                            using (BfgBinaryFile f = new BfgBinaryFile(UpdateFile.Gemeinden.GetFileName(vallaliaLw), FileMode.Open, FileAccess.Read, FileShare.Read))
                            {
                                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                                bf.Binder = new AllowedTypesBinder();
                                su = bf.Deserialize(f.GetContentData(), StammdatenUpdateHeaderHandler.HeaderHandlerDelegate()) as StammdatenUpdate;
                            }
                        }
                        if (su != null && su.GemHebesaetze != null && su.GemHebesaetze.Count > 0)
                        {
                            Updater updater = new Updater(pool);
                            updater.UpdateProgress += UpdateProgress;
                            updater.Update(su, Updater.StammdatenBereiche.Hebesaetze, out errors);
                            // Errors go into the shared list, but unlike the Banken, Finanzaemter
                            // and Gemeinden branches there is no continue, so the loop goes on to
                            // the version check below.
                            if (errors.Count > 0)
                            {
                                foreach (string e3 in errors)
                                {
                                    if (!errorList.Contains(e3))
                                    {
                                        errorList.Add(e3);
                                    }
                                }
                                if (mi.Status != UpdateStatus.Error)
                                {
                                    mi.Status = UpdateStatus.Ok;
                                }
                            }
                            else
                            {
                                mi.Status = UpdateStatus.Ok;
                            }
                        }
                    }
                    else if (mi == UpdateMenu.AfaArten)
                    {
                        // No file check and no result check here: the item ends Ok unless the call
                        // throws.
                        UpdateManager.ImportAfaArtenManuell(UpdateMenu.AfaArten.File.GetFileName(args.Laufwerk), pool);
                        mi.Status = UpdateStatus.Ok;
                    }
                    else if (mi == UpdateMenu.Rechtsformen)
                    {
                        string filename = mi.File.GetFileName(args.Laufwerk);
                        if (!String.IsNullOrEmpty(filename) && File.Exists(filename))
                        {
                            using (RechtsformenFile rf = new RechtsformenFile(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
                            {
                                pool.GetManager<RechtsformenImporter>().StartImport(rf.GetContentData());
                            }
                            mi.Status = UpdateStatus.Ok;
                        }
                    }
                    else if (mi == UpdateMenu.Konten)
                    {
                        string filename = mi.File.GetFileName(args.Laufwerk);
                        if (!String.IsNullOrEmpty(filename) && File.Exists(filename))
                        {
                            using (KontenFile kf = new KontenFile(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
                            {
                                // The chart ids chosen in KontenplaeneForm are passed along with
                                // the file's content.
                                pool.GetManager<KontenImporter>().StartImport(kf.GetContentData(), args.ImportKontenImportableKontenplaene);
                            }
                            mi.Status = UpdateStatus.Ok;
                        }
                    }
                    else if (mi == UpdateMenu.HeaderFooter)
                    {
                        string filename = mi.File.GetFileName(args.Laufwerk);
                        if (!String.IsNullOrEmpty(filename) && File.Exists(filename))
                        {
                            using (HeaderFooterFile hff = new HeaderFooterFile(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
                            {
                                pool.GetManager<HeaderFooterImporter>().StartImport(hff.GetContentData());
                            }
                            mi.Status = UpdateStatus.Ok;
                        }
                    }
                    else if (mi == UpdateMenu.Fachbereiche)
                    {
                        string filename = mi.File.GetFileName(args.Laufwerk);
                        if (!String.IsNullOrEmpty(filename) && File.Exists(filename))
                        {
                            var fbx = DrariRia.FachbereicheExportFile.LoadFile(filename);
                            pool.GetManager<DrariRia.FachbereichManager>().ImportData(fbx);
                            mi.Status = UpdateStatus.Ok;
                        }
                    }
                    else if (mi == UpdateMenu.GliederungenBilanz1
                        || mi == UpdateMenu.GliederungenBilanz2
                        || mi == UpdateMenu.GliederungenBilanz3
                        || mi == UpdateMenu.GliederungenBwa
                        || mi == UpdateMenu.GliederungenEBilanz
                        || mi == UpdateMenu.GliederungenDiFin)
                    {
                        string filename = mi.File.GetFileName(args.Laufwerk);
                        if (!String.IsNullOrEmpty(filename) && File.Exists(filename))
                        {
                            // The content is read and the file disposed before the import starts.
                            DrariRia.Update.Gliederungen.GliederungenFileDatas data;
                            using (DrariRia.Update.Gliederungen.GliederungenFile gf = new DrariRia.Update.Gliederungen.GliederungenFile(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
                            {
                                data = gf.GetContentData();
                            }
                            pool.GetManager<DrariRia.Update.Gliederungen.GliederungenImporter>().StartImport(data);
                            mi.Status = UpdateStatus.Ok;
                        }
                    }
                    else if (mi == UpdateMenu.GliederungenBericht)
                    {
                        string filename = mi.File.GetFileName(args.Laufwerk);
                        if (!String.IsNullOrEmpty(filename) && File.Exists(filename))
                        {
                            using (DrariRia.Update.Gliederungen.GliederungenFile gf = new DrariRia.Update.Gliederungen.GliederungenFile(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
                            {
                                // Here the import runs while the file is still open.
                                pool.GetManager<DrariRia.Update.Gliederungen.GliederungenImporter>().StartImport(gf.GetContentData());
                            }
                            mi.Status = UpdateStatus.Ok;
                        }
                    }
                    else if (mi == UpdateMenu.Auswertungen)
                    {
                        string filename = mi.File.GetFileName(args.Laufwerk);
                        if (!String.IsNullOrEmpty(filename) && File.Exists(filename))
                        {
                            using (ReportFile rf = new ReportFile(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
                            using (ReportImporter ri = new ReportImporter(pool))
                            {
                                // A ReportImporter is created for this file with the pool and
                                // disposed after the import.
                                ri.StartImport(rf.GetContentData());
                            }
                            mi.Status = UpdateStatus.Ok;
                        }
                    }
                    else if (mi == UpdateMenu.InfoBrief || mi == UpdateMenu.Mahnbrief)
                    {
                        string filename = mi.File.GetFileName(args.Laufwerk);
                        if (!String.IsNullOrEmpty(filename) && File.Exists(filename))
                        {
                            using (VorlagenUpdateFile vf = new VorlagenUpdateFile(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
                            {
                                // InfoBrief and Mahnbrief share this branch; each reads its own
                                // file name from mi.File.
                                vf.ImportReweVorlagen(pool);
                            }
                            mi.Status = UpdateStatus.Ok;
                        }
                    }
                    else if (mi == UpdateMenu.Textanlagen)
                    {
                        string filename = mi.File.GetFileName(args.Laufwerk);
                        if (!String.IsNullOrEmpty(filename) && File.Exists(filename))
                        {
                            using (TextanlageFile tf = new TextanlageFile(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
                            {
                                tf.ImportTextanlagen(pool);
                            }
                            mi.Status = UpdateStatus.Ok;
                        }
                    }
                    else if (mi == UpdateMenu.Kontenzuordnungen)
                    {
                        String filename = mi.File.GetFileName(args.Laufwerk);
                        if (!String.IsNullOrEmpty(filename) && File.Exists(filename))
                        {
                            using (ArchivKontenFile af = new ArchivKontenFile(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
                            {
                                af.ImportKontenzuordnungen(pool);
                            }
                            mi.Status = UpdateStatus.Ok;
                        }
                    }
                    else if (mi == UpdateMenu.UStVAKontenzuordnungen)
                    {
                        string filename = mi.File.GetFileName(args.Laufwerk);
                        if (!String.IsNullOrEmpty(filename) && File.Exists(filename))
                        {
                            using (UStVAArchivKontenFile af = new UStVAArchivKontenFile(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
                            {
                                af.ImportKontenzuordnungen(pool);
                            }
                            mi.Status = UpdateStatus.Ok;
                        }
                    }
                    else if (mi == UpdateMenu.UStVAVerbuchung)
                    {
                        String filename = mi.File.GetFileName(args.Laufwerk);
                        if (!String.IsNullOrEmpty(filename) && File.Exists(filename))
                        {
                            using (UStVAVerbuchungFile uf = new UStVAVerbuchungFile(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
                            {
                                uf.ImportVerbuchung(pool);
                            }
                            mi.Status = UpdateStatus.Ok;
                        }
                    }
                    // Only items ending Ok store their file's version under their program number,
                    // which OnShown compares with on the next start; unticking the row keeps it
                    // out of a repeated click.
                    if (mi.Status == UpdateStatus.Ok)
                    {
                        Version version = mi.File.GetFileVersion(args.Laufwerk);
                        // A missing file version is stored as new Version(), which is 0.0.
                        if (version == null)
                        {
                            version = new Version();
                        }
                        pool.GetManager<UpdateInfoManager>().SaveUpdateVersion((int)mi.ProgNr, version);
                        mi.Selected = false;
                    }
                }
            }
            // The list is returned even when empty, which is how RunWorkerCompleted tells a
            // finished run from an empty one.
            e.Result = errorList;
        }

        /// <summary>
        /// Runs on the UI thread; UserState carries the counter text passed to ReportProgress.
        /// </summary>
        private void backGroundW1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            UpdateProgress(e.ProgressPercentage);
            if (e.UserState is String)
            {
                statusLabel.Text = e.UserState as String;
            }
        }

        /// <summary>
        /// An exception from DoWork is shown; a normal run sets "Fertig" and a full bar and shows
        /// collected errors in ErrorForm.
        /// </summary>
        private void backGroundW1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                ExceptionHandler.Show(this, e.Error);
            }
            else
            {
                List<String> strList = e.Result as List<String>;
                if (strList != null)
                {
                    statusLabel.Text = "Fertig";
                    progBar.Value = 100;
                    if (strList.Count > 0)
                    {
                        using (ErrorForm ef = new ErrorForm(strList))
                        {
                            ef.ShowDialog(this);
                        }
                    }
                }
            }
            Cursor = Cursors.Default;
            // Checks every row in menuList, not only the imported ones, so any listed item still
            // None or Error keeps the form open.
            Boolean allWasOk = true;
            foreach (UpdateMenu mi in menuList)
            {
                if (mi.Status != UpdateStatus.Ok)
                {
                    allWasOk = false;
                }
            }
            // On success the form closes with AllOk true; the lines re-enabling controls below
            // still run on the closing form.
            if (allWasOk)
            {
                MessageBox.Show(this, "Aktualisierungen wurden erfolgreich durchgeführt.", "Aktualisierungen durchgeführt", MessageBoxButtons.OK, MessageBoxIcon.Information);
                AllOk = allWasOk;
                Close();
            }
            // Reached when some row is not Ok, for example after errors or for an item left
            // unticked; restores the controls locked in aktualisierenBn_Click.
            menuStrip.Enabled = true;
            allSelBn.Enabled = true;
            allNonSellBn.Enabled = true;
            aktualisierenBn.Enabled = true;
            menuGrid.AllowEditing = true;
            beendenBn.Enabled = true;
        }

        /// <summary>
        /// Read-only snapshot of drive, import list and chosen charts, passed as the worker's
        /// argument and read only in DoWork.
        /// </summary>
        private struct BwArgs
        {
            private readonly String laufwerk;
            private readonly List<UpdateMenu> importList;
            private readonly List<Int64> importKontenImportableKontenplaene;

            internal BwArgs(String laufwerk, IEnumerable<UpdateMenu> importList, IEnumerable<Int64> importKontenImportableKontenplaene)
            {
                this.laufwerk = laufwerk;
                // New lists are made, so later changes to the caller's lists do not reach the
                // worker.
                this.importList = new List<UpdateMenu>(importList);
                this.importKontenImportableKontenplaene = new List<Int64>(importKontenImportableKontenplaene);
            }

            public String Laufwerk
            {
                get { return laufwerk; }
            }

            public List<UpdateMenu> ImportList
            {
                get { return importList; }
            }

            public List<Int64> ImportKontenImportableKontenplaene
            {
                get { return importKontenImportableKontenplaene; }
            }
        }
    }
}
