/*
 * Maintains the list of Mengenbezeichnung entries for the current Mandant: a grid and bound edit
 * fields show them, and an IArtikelRepository loads, saves and removes them. Loading, saving and
 * removing run on three BackgroundWorkers that share one progress handler, and
 * CheckRunningBackgroundThread stops the toolbar actions from starting a worker while any is busy.
 * The worker finishes update _mengenbezeichnungen on the UI thread. Before the selection moves, a
 * new item is added or the form closes, the user is asked about unsaved changes to the selected
 * item. ReadOnly locks the edit fields while no item exists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia.ComponentModel;
using Vallalia.Data;
using Vallalia.Data.Faktura;
using Vallalia.Data.Faktura.Annotations;
using Vallalia.Data.Faktura.Models;
using Vallalia.Data.Faktura.Repositories;
using Mengenbezeichnung = DrariRia.FakturaMengenbezeichnung;

namespace Vallalia.FakturaLib.Dialogs
{
    using EventArgs = System.EventArgs;
    internal sealed partial class MengenbezeichnungstammDialog : Common.PositionedForm
    {
        /// <summary>
        /// Supplies the Mandant Id for loading and for new items, and shows the help topic.
        /// </summary>
        private readonly RuntimeEnvironment _runtimeEnvironment;
        /// <summary>
        /// The list behind the grid. bindingSource is pointed at it only after a load returns a
        /// list, and the add, save and remove paths all change it on the UI thread.
        /// </summary>
        private readonly BindingListView<Mengenbezeichnung> _mengenbezeichnungen;
        /// <summary>
        /// Starts as false, so the first assignment of true in OnShown really disables the
        /// controls.
        /// </summary>
        private bool _readonly;

        public MengenbezeichnungstammDialog([NotNull] RuntimeEnvironment runtimeEnvironment)
        {
            InitializeComponent();
            Font = SystemFonts.MessageBoxFont;
            _runtimeEnvironment = runtimeEnvironment ?? throw new ArgumentNullException(nameof(runtimeEnvironment)); ;
            _mengenbezeichnungen = new BindingListView<Mengenbezeichnung>();

            // ArtikelArt.Einheit is the only choice, matching the Artikelart that
            // AddNewMengenbezeichnung assigns.
            artComboBox.DataSource = new List<ArtikelArt>
            {
                ArtikelArt.Einheit
            };
        }

        /// <summary>
        /// The getter returns null when the grid row is negative or past the row count, or when the
        /// row's data is not a Mengenbezeichnung. The setter selects the first row bound to that
        /// exact instance, matched by reference and not by Id, and does nothing if no row matches.
        /// </summary>
        private Mengenbezeichnung SelectedMengenbezeichnung
        {
            get
            {
                if (bezGrid.Row < 0) return null;
                return bezGrid.Row >= bezGrid.Rows.Count ? null : 
                           bezGrid.Rows[bezGrid.Row].DataSource as Mengenbezeichnung;
            }
            set
            {
                foreach (Row row in bezGrid.Rows)
                    if (ReferenceEquals(row.DataSource as Mengenbezeichnung, value))
                    {
                        bezGrid.Select(row.Index, 0, true);
                        return;
                    }
            }
        }

        /// <summary>
        /// The setter returns early when the value is unchanged and only toggles the three edit
        /// controls; the grid and toolbar stay usable.
        /// </summary>
        private bool ReadOnly
        {
            get { return _readonly; }
            set
            {
                if(_readonly == value) return;
                _readonly = value;
                artComboBox.Enabled = !_readonly;
                bezExtendedTextBox.Enabled = !_readonly;
                kurzbezExtendedTextBox.Enabled = !_readonly;
            }
        }

        /// <summary>
        /// Refresh paints the form before the load starts, and the edit fields stay locked until
        /// ladenBackgroundWorker_RunWorkerCompleted decides otherwise.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            Refresh();

            ReadOnly = true;
            Cursor = Cursors.WaitCursor;

            ladenBackgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Closing is cancelled only when the user chooses to save, because that save runs
        /// asynchronously, so the user has to close again once it finishes.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            e.Cancel = BeforeCloseSaveItemCheck();
        }
        
        /// <summary>
        /// If the selected item has unsaved changes and the user declines to save, no item is
        /// added. The new item is marked Changed, so switching rows or closing asks about saving
        /// it.
        /// </summary>
        private void AddNewMengenbezeichnung()
        {
            if (!BeforeChangeItemCheck()) return;

            Mengenbezeichnung mengenbezeichnung = new Mengenbezeichnung
            {
                Artikelart = ArtikelArt.Einheit,
                MandantId = _runtimeEnvironment.Mandant.Id,
                Changed = true
            };

            _mengenbezeichnungen.Add(mengenbezeichnung);

            SelectedMengenbezeichnung = mengenbezeichnung;
            // After the add the count is at least one, so this unlocks the edit fields.
            ReadOnly = _mengenbezeichnungen?.Count == 0;
            bezExtendedTextBox.Focus();
        }
        
        /// <summary>
        /// Returns true when nothing is selected or nothing changed. On Yes it saves synchronously
        /// and returns true, so the caller continues after the save finishes; on No it returns
        /// false and the caller aborts.
        /// </summary>
        private bool BeforeChangeItemCheck()
        {
            Mengenbezeichnung mengenbezeichnung = SelectedMengenbezeichnung;
            if (!(mengenbezeichnung?.Changed ?? false)) return true;

            if (MessageBox.Show(this, "Möchten Sie die Änderung speichern?", "Mengenbezeichnung",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return false;
            SaveMengenbezeichnung();
            return true;
        }

        /// <summary>
        /// Returns true, which cancels closing, only for a changed item and a Yes answer. It still
        /// returns true if the save was refused because another worker is busy.
        /// </summary>
        private bool BeforeCloseSaveItemCheck()
        {
            Mengenbezeichnung mengenbezeichnung = SelectedMengenbezeichnung;
            if (!(mengenbezeichnung?.Changed ?? false)) return false;

            if (MessageBox.Show(this, "Möchten Sie die Änderung speichern?", "Mengenbezeichnung",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return false;
            SaveMengenbezeichnungAsync();
            return true;
        }

        /// <summary>
        /// Passes the selected instance to the worker; the stored copy is merged into the list in
        /// speichernBackgroundWorker_RunWorkerCompleted.
        /// </summary>
        private void SaveMengenbezeichnungAsync()
        {
            if (!CheckRunningBackgroundThread()) return;
            Mengenbezeichnung mengenbezeichnung = SelectedMengenbezeichnung;
            if (mengenbezeichnung == null) return;

            Cursor = Cursors.WaitCursor;
            speichernBackgroundWorker.RunWorkerAsync(mengenbezeichnung);
        }

        /// <summary>
        /// Runs on the UI thread and calls the progress handler directly to show and hide the
        /// status. Exceptions are shown to the user, and the cursor is reset in the finally block.
        /// </summary>
        private void SaveMengenbezeichnung()
        {
            Mengenbezeichnung mengenbezeichnung = SelectedMengenbezeichnung;
            if (mengenbezeichnung == null) return;

            try
            {
                Cursor = Cursors.WaitCursor;
                backgroundWorker_ProgressChanged(this, new ProgressChangedEventArgs(0, "Mengenbezeichnungen wird gespeichert..."));
                Mengenbezeichnung storedMengenbezeichnung;
                using (IArtikelRepository repository = DataFactoryRegistrar.ResolveRepository<IArtikelRepository>())
                {
                    storedMengenbezeichnung = repository.SaveMengenbezeichnungen(mengenbezeichnung);
                }
                backgroundWorker_ProgressChanged(this, new ProgressChangedEventArgs(-1, null));

                if(storedMengenbezeichnung == null) return;
                
                // The loop has no break, so the last entry whose Id matches the stored one wins.
                // If none matches, the selected item's index is used instead, so the stored copy
                // replaces it in place rather than being appended.
                int idx = -1;
                for (int i = 0; i < _mengenbezeichnungen.Count; i++)
                {
                    if (_mengenbezeichnungen[i]?.Id == storedMengenbezeichnung.Id)
                        idx = i;
                }
                
                if (idx == -1)
                {
                    if (SelectedMengenbezeichnung == null) return;
                    idx = _mengenbezeichnungen.IndexOf(SelectedMengenbezeichnung);
                }

                if (idx > -1)
                    _mengenbezeichnungen[idx] = storedMengenbezeichnung;
                else
                    _mengenbezeichnungen.Add(storedMengenbezeichnung);
            }
            catch (Exception ex)
            {
                ExceptionHelper.ShowError(this, ex); 
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Returns true only when none of the three workers is busy; otherwise it tells the user
        /// and returns false.
        /// </summary>
        private bool CheckRunningBackgroundThread()
        {
            if (!ladenBackgroundWorker.IsBusy && !speichernBackgroundWorker.IsBusy && !loeschenBackgroundWorker.IsBusy) 
                return true;

            MessageBox.Show(this, "Es läuft bereits ein Prozess. Warten Sie diesen ab und versuchen es erneut.", "Prozess", 
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
            return false;
        }
   
        /// <summary>
        /// Asks for no confirmation. The row leaves the list only in
        /// loeschenBackgroundWorker_RunWorkerCompleted, after the repository call returns.
        /// </summary>
        private void RemoveMengenbezeichnung()
        {
            if (!CheckRunningBackgroundThread()) return;

            Mengenbezeichnung mengenbezeichnung = SelectedMengenbezeichnung;
            if (mengenbezeichnung == null) return;

            Cursor = Cursors.WaitCursor;
            loeschenBackgroundWorker.RunWorkerAsync(mengenbezeichnung);
        }

        #region  backgroudworker
        /// <summary>
        /// Runs on the worker thread. Progress 0 with text shows the status and -1 hides it. An
        /// exception from the repository reaches the completion handler as e.Error.
        /// </summary>
        private void ladenBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            ladenBackgroundWorker.ReportProgress(0, "Mengenbezeichnungen werden geladen...");
            using (IArtikelRepository repository = DataFactoryRegistrar.ResolveRepository<IArtikelRepository>())
            {
                e.Result = repository.LoadMengenbezeichnungen(_runtimeEnvironment.Mandant.Id);
            }
            ladenBackgroundWorker.ReportProgress(-1, null);
        }

        /// <summary>
        /// Shared by all three workers and also called directly by SaveMengenbezeichnung. Any
        /// percentage of zero or more shows the bar and label, and a negative one hides them.
        /// UserState must be a string or null for the cast.
        /// </summary>
        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            toolStripProgressBar.Visible = e.ProgressPercentage >= 0;
            statusLabel.Visible = e.ProgressPercentage >= 0;
            statusLabel.Text = (string) e.UserState;
        }

        /// <summary>
        /// On error the list keeps its earlier contents and ReadOnly keeps its value. Otherwise the
        /// list is cleared first. A result that is not a List&lt;Mengenbezeichnung&gt; resets
        /// bindingSource to the bare type, so the grid shows no rows and editing stays locked.
        /// </summary>
        private void ladenBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Cursor = Cursors.Default;
            if (e.Error != null)
            {
                ExceptionHelper.ShowError(this, e.Error);
                return;
            }

            _mengenbezeichnungen.Clear();

            List<Mengenbezeichnung> result = e.Result as List<Mengenbezeichnung>;
            if (result != null)
            {
                _mengenbezeichnungen.AddRange(result);
                bindingSource.DataSource = _mengenbezeichnungen;
                // An empty result keeps the fields locked until AddNewMengenbezeichnung adds an
                // item.
                ReadOnly = result.Count == 0;
            }
            else
            {
                bindingSource.DataSource = typeof(Mengenbezeichnung);
                ReadOnly = true;
            }
        }

        /// <summary>
        /// The argument is the instance that was selected when the save started. A null argument
        /// leaves e.Result unset, so the completion handler does nothing.
        /// </summary>
        private void speichernBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            Mengenbezeichnung mengenbezeichnung = e.Argument as Mengenbezeichnung;
            if (mengenbezeichnung == null) return;
            
            speichernBackgroundWorker.ReportProgress(0, "Mengenbezeichnungen wird gespeichert...");
            using (IArtikelRepository repository = DataFactoryRegistrar.ResolveRepository<IArtikelRepository>())
            {
                e.Result = repository.SaveMengenbezeichnungen(mengenbezeichnung);
            }
            speichernBackgroundWorker.ReportProgress(-1, null);
        }

        /// <summary>
        /// Uses the same merge as SaveMengenbezeichnung. The fallback index is taken from the
        /// selection at completion time, which can differ from the item passed to the worker.
        /// </summary>
        private void speichernBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Cursor = Cursors.Default;
            if (e.Error != null)
            {
                ExceptionHelper.ShowError(this, e.Error);
                return;
            }

            Mengenbezeichnung storedMengenbezeichnung = e.Result as Mengenbezeichnung;
            if (storedMengenbezeichnung == null) return;

            int idx = -1;
            for (int i = 0; i < _mengenbezeichnungen.Count; i++)
            {
                if (_mengenbezeichnungen[i]?.Id == storedMengenbezeichnung.Id)
                    idx = i;
            }
            if (idx == -1)
            {
                if (SelectedMengenbezeichnung == null) return;
                idx = _mengenbezeichnungen.IndexOf(SelectedMengenbezeichnung);
            }

            if (idx > -1)
                _mengenbezeichnungen[idx] = storedMengenbezeichnung;
            else
                _mengenbezeichnungen.Add(storedMengenbezeichnung);
        }

        /// <summary>
        /// e.Result is set only after the repository call returns, so a failed removal leaves the
        /// item in the list.
        /// </summary>
        private void loeschenBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            Mengenbezeichnung mengenbezeichnung = e.Argument as Mengenbezeichnung;
            if (mengenbezeichnung == null) return;
            
            loeschenBackgroundWorker.ReportProgress(0, "Mengenbezeichnungen wird entfernt...");
            using (IArtikelRepository repository = DataFactoryRegistrar.ResolveRepository<IArtikelRepository>())
            {
                repository.RemoveMengenbezeichnung(mengenbezeichnung);
            }
            e.Result = mengenbezeichnung;
            loeschenBackgroundWorker.ReportProgress(-1, null);
        }

        /// <summary>
        /// Removes the exact instance that was passed to the worker and locks the edit fields once
        /// the list is empty.
        /// </summary>
        private void loeschenBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Cursor = Cursors.Default;
            if (e.Error != null)
            {
                ExceptionHelper.ShowError(this, e.Error);
                return;
            }

            Mengenbezeichnung mengenbezeichnung = e.Result as Mengenbezeichnung;
            if (mengenbezeichnung != null) _mengenbezeichnungen.Remove(mengenbezeichnung);
            ReadOnly = _mengenbezeichnungen?.Count == 0;
        }

        #endregion

        #region events

        private void newBezToolStripButton_Click(object sender, EventArgs e)
        {
            AddNewMengenbezeichnung();
        }

        private void removeBezToolStripButton_Click(object sender, EventArgs e)
        {
            RemoveMengenbezeichnung();
        }

        private void saveToolStripButton_Click(object sender, EventArgs e)
        {
            SaveMengenbezeichnungAsync();
        }

        private void refreshToolStripButton_Click(object sender, EventArgs e)
        {
            if (!CheckRunningBackgroundThread()) return;

            Cursor = Cursors.WaitCursor;
            ladenBackgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Yes starts an asynchronous save and lets the selection move. No rolls back the pending
        /// edits through ITransactableObject. Cancel, or closing the box, sets e.Cancel so the
        /// current row stays selected.
        /// </summary>
        private void bezGrid_BeforeSelChange(object sender, RangeEventArgs e)
        {
            Mengenbezeichnung mengenbezeichnung = SelectedMengenbezeichnung;
            if (mengenbezeichnung == null) return;

            if (mengenbezeichnung.Changed)
            {
                DialogResult result = MessageBox.Show(this, "Möchten Sie die Änderungen speichern?", "Speichern",
                                                      MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                switch (result)
                {
                    case DialogResult.Yes:
                        SaveMengenbezeichnungAsync();
                        break;
                    case DialogResult.No:
                        ((ITransactableObject)mengenbezeichnung).Rollback();
                        break;
                    default:
                        e.Cancel = true;
                        break;
                }
            }
        }
        
        /// <summary>
        /// Acts only when no other handler has already marked the request as handled.
        /// </summary>
        private void MengenbezeichnungstammDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            if (!hlpevent.Handled)
                _runtimeEnvironment?.ShowHelp(this, HelpNavigator.TopicId, "1017"); // Hilfeindex Mengenbezeichnung
        }
        #endregion
    }
}
