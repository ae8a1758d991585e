/*
 * Shows a modal dialog that synchronizes a source natural person into a target person and works in
 * two background steps. After the form is first shown, the load worker fills in any related data
 * still missing on both persons through one ManagerPool, and its completion hands each person to a
 * PersonSyncControl. The sync button is bound to the view model's WarnhinweisCheck, so it is
 * enabled only while the warning checkbox is ticked. A click runs the sync worker, which calls
 * EStPersonSync.Sync and reloads the current data of both persons, and success closes the form
 * with DialogResult.OK. Both workers report through bw_ProgressChanged, where a negative
 * percentage hides the status display.
 */
using Vallalia;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.Steuern;

namespace DrariRia.Import
{
    /// <summary>
    /// Provides a form for synchronizing attributes of person A into person B.
    /// </summary>
    public sealed partial class PersonenAbgleichForm : Form
    {
        /// <summary>
        /// Database name handed to every ManagerPool opened by the two workers and to
        /// EStPersonSync.Sync.
        /// </summary>
        readonly string _laufwerk;
        /// <summary>
        /// Both workers change these person objects on background threads, and the sync controls
        /// are built from them on the UI thread.
        /// </summary>
        readonly NatuerlichePerson _sourcePerson;
        readonly NatuerlichePerson _targetPerson;

        /// <summary>
        /// Initializes a new instance of the <see cref="PersonenAbgleichForm"/> class.
        /// </summary>
        /// <param name="laufwerk">The name of the mandant database.</param>
        /// <param name="headerText">The form header text.</param>
        /// <param name="sourcePerson">The source person that is the master of the synchronization.</param>
        /// <param name="sourcePersonText">The text description of the source person.</param>
        /// <param name="targetPerson">The target person that will synchronized by the source person.</param>
        /// <param name="targetPersonText">The text description of the target person.</param>
        /// <exception cref="ArgumentNullException">Occurs if <paramref name="laufwerk"/>, <paramref name="sourcePerson"/> or <paramref name="targetPerson"/> is null.</exception>
        public PersonenAbgleichForm(string laufwerk, string headerText, NatuerlichePerson sourcePerson, string sourcePersonText, NatuerlichePerson targetPerson, string targetPersonText)
        {
            // Must run first, because the following lines overwrite the label texts and the
            // binding source created by the designer.
            InitializeComponent();
            // Set after InitializeComponent so it replaces the designer font; with
            // AutoScaleMode.Font the layout scales to it.
            Font = System.Drawing.SystemFonts.MessageBoxFont;

            Text = headerText;

            // Only these three arguments are checked; headerText and the two person texts are
            // assigned as given.
            _laufwerk = laufwerk ?? throw new ArgumentNullException(nameof(laufwerk));
            _sourcePerson = sourcePerson ?? throw new ArgumentNullException(nameof(sourcePerson));
            _targetPerson = targetPerson ?? throw new ArgumentNullException(nameof(targetPerson));

            aPersonLabel.Text = sourcePersonText;
            bPersonLabel.Text = targetPersonText;

            // Replaces the designer's type-only DataSource with a live instance. WarnhinweisCheck
            // starts false, so the bound sync button starts disabled until the checkbox is ticked.
            bindingSource.DataSource = new PersonenAbgleichViewModel();
        }

        #region overrides
        /// <summary>
        /// Raises the <see cref="Form.Shown" /> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"></see> that contains the event data.</param>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Loading begins only once the form is visible, so the marquee and status text are on
            // screen while it runs.
            loadBackgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Raises the <see cref="Form.Closing" /> event.
        /// </summary>
        /// <param name="e">A <see cref="CancelEventArgs"></see> that contains the event data.</param>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            // Closing is refused only while the sync worker runs. This also covers the cancel
            // button, whose DialogResult would otherwise close the form.
            if (syncBackgroundWorker.IsBusy)
            {
                MessageBox.Show(this, "Der Prozess für den Personenabgleich läuft bereits, bitte warten Sie diesen ab und versuchen es erneut.", "Prozess läuft bereits", MessageBoxButtons.OK, MessageBoxIcon.Information);

                e.Cancel = true;
            }
        }
        #endregion
        #region loadBackgroundWorker
        /// <summary>
        /// Runs on a worker thread. Each part is loaded only when its Loaded flag is false, so data
        /// already present on a person is reused. Both persons go through the same order: current
        /// data, all dated data, spouses, address, children, then tax liabilities with their tax
        /// offices.
        /// </summary>
        private void loadBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            loadBackgroundWorker.ReportProgress(1, "Benötigte Daten werden geladen...");

            using (var managerPool = new ManagerPool(_laufwerk))
            {
                // Holt alle zeitlich bezogenen Daten der natürlichen Person A
                if (!_sourcePerson.DatenLoaded)
                    managerPool.GetManager<NatuerlichePersonManager>().LoadDaten(_sourcePerson, false);

                if (!_sourcePerson.DatenAllLoaded)
                    _sourcePerson.SetDatenAll(managerPool.GetManager<NatuerlichePersonManager>().LoadAllDaten(_sourcePerson.Id, DateTime.MaxValue));

                // A spouse is loaded only for entries whose assignment and data are both not
                // deleted and whose spouse is not yet loaded.
                foreach (StichtagZuordnung<NatPersDaten> sourceData in _sourcePerson.DatenAll)
                {
                    if (!sourceData.Geloescht && !sourceData.Eigenschaft.Geloescht && !sourceData.Eigenschaft.EhegatteLoaded)
                        managerPool.GetManager<NatPersDatenManager>().LoadEhegatte(sourceData.Eigenschaft, false);
                }

                if (!_sourcePerson.AnschriftWohnortLoaded)
                    managerPool.GetManager<NatuerlichePersonManager>().LoadAnschriftWohnort(_sourcePerson, false);

                if (!_sourcePerson.KinderLoaded)
                    managerPool.GetManager<NatuerlichePersonManager>().LoadKinder(_sourcePerson, false);

                // Every child entry gets its person loaded, with no deleted or already-loaded
                // check.
                foreach (StichtagZuordnung<Kind> kindSource in _sourcePerson.Kinder)
                {
                    managerPool.GetManager<KindManager>().LoadPerson(kindSource.Eigenschaft, false);
                }

                if (!_sourcePerson.SteuerpflichtenLoaded)
                    managerPool.GetManager<NatuerlichePersonManager>().LoadSteuerpflichten(_sourcePerson, false);

                // The tax office is loaded only for non-deleted income tax liabilities; other tax
                // types are skipped.
                foreach (StichtagZuordnung<Steuerpflicht> steuerpflichtZ in _sourcePerson.Steuerpflichten)
                {
                    if (!steuerpflichtZ.Geloescht
                        && !steuerpflichtZ.Eigenschaft.Geloescht
                        && steuerpflichtZ.Eigenschaft.Steuerart == Steuerarten.Einkommensteuer)
                    {
                        managerPool.GetManager<SteuerpflichtManager>().LoadFA(steuerpflichtZ.Eigenschaft, false);
                    }
                }

                // Holt alle zeitlich bezogenen Daten der natürlichen Person B
                if (!_targetPerson.DatenLoaded)
                    managerPool.GetManager<NatuerlichePersonManager>().LoadDaten(_targetPerson, false);

                if (!_targetPerson.DatenAllLoaded)
                    _targetPerson.SetDatenAll(managerPool.GetManager<NatuerlichePersonManager>().LoadAllDaten(_targetPerson.Id, DateTime.MaxValue));

                foreach (StichtagZuordnung<NatPersDaten> targetData in _targetPerson.DatenAll)
                {
                    if (!targetData.Geloescht && !targetData.Eigenschaft.Geloescht && !targetData.Eigenschaft.EhegatteLoaded)
                        managerPool.GetManager<NatPersDatenManager>().LoadEhegatte(targetData.Eigenschaft, false);
                }

                if (!_targetPerson.AnschriftWohnortLoaded)
                    managerPool.GetManager<NatuerlichePersonManager>().LoadAnschriftWohnort(_targetPerson, false);

                if (!_targetPerson.KinderLoaded)
                    managerPool.GetManager<NatuerlichePersonManager>().LoadKinder(_targetPerson, false);

                foreach (StichtagZuordnung<Kind> kindZ in _targetPerson.Kinder)
                {
                    managerPool.GetManager<KindManager>().LoadPerson(kindZ.Eigenschaft, false);
                }

                if (!_targetPerson.SteuerpflichtenLoaded)
                    managerPool.GetManager<NatuerlichePersonManager>().LoadSteuerpflichten(_targetPerson, false);

                foreach (StichtagZuordnung<Steuerpflicht> steuerpflichtZ in _targetPerson.Steuerpflichten)
                {
                    if (!steuerpflichtZ.Geloescht
                        && !steuerpflichtZ.Eigenschaft.Geloescht
                        && steuerpflichtZ.Eigenschaft.Steuerart == Steuerarten.Einkommensteuer)
                    {
                        managerPool.GetManager<SteuerpflichtManager>().LoadFA(steuerpflichtZ.Eigenschaft, false);
                    }
                }
            }
        }

        /// <summary>
        /// The percentage works as a show or hide flag. A value of 1 from the workers shows the
        /// label and the marquee with the message as text, and -1 from the completion handlers
        /// hides both, while the null state clears the text.
        /// </summary>
        private void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            statusLabel.Visible = e.ProgressPercentage >= 0;
            progressBar.Visible = e.ProgressPercentage >= 0;
            statusLabel.Text = (string)e.UserState;
        }

        private void loadBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Hides the status display before the error check, so a failed load does not leave the
            // marquee running.
            bw_ProgressChanged(this, new ProgressChangedEventArgs(-1, null));

            if (e.Error != null)
            {
                // After a load error the sync controls stay uninitialized and the form stays open.
                ExceptionHandler.Show(this, e.Error);
                return;
            }

            // Each control gets its own view model built from the person data the worker has just
            // loaded.
            aPersonSyncControl.Initialize(new SyncEstPersonViewModel(_sourcePerson));
            bPersonSyncControl.Initialize(new SyncEstPersonViewModel(_targetPerson));
        }
        #endregion
        #region syncBackgroundWorker
        private void syncButton_Click(object sender, EventArgs e)
        {
            // The sync waits until loading has finished, since both workers use the same person objects.
            if (loadBackgroundWorker.IsBusy)
            {
                MessageBox.Show(this, "Die benötigten Daten werden noch geladen, bitte warten Sie diesen Vorgang ab und versuchen es erneut.", "Prozess läuft bereits", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Bindings stay suspended while the worker changes the persons. The sync completion
            // handler resumes them whether the sync succeeded or failed.
            aPersonSyncControl.SuspendBindings();
            bPersonSyncControl.SuspendBindings();

            syncBackgroundWorker.RunWorkerAsync();
        }

        private void syncBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            syncBackgroundWorker.ReportProgress(1, "Synchronisierung läuft...");

            // The sync runs first, and the current data of both persons is then reloaded with true
            // so the controls show the synchronized state.
            EStPerson.EStPersonSync.Sync(_laufwerk, _sourcePerson, _targetPerson);

            using (var managerPool = new ManagerPool(_laufwerk))
            {
                managerPool.GetManager<NatuerlichePersonManager>().LoadDaten(_sourcePerson, true);
                managerPool.GetManager<NatuerlichePersonManager>().LoadDaten(_targetPerson, true);

                // When Daten is null the comparison yields null rather than false, so no spouse
                // load is attempted.
                if (_sourcePerson.Daten?.Eigenschaft.EhegatteLoaded == false)
                    managerPool.GetManager<NatPersDatenManager>().LoadEhegatte(_sourcePerson.Daten.Eigenschaft, false);

                if (_targetPerson.Daten?.Eigenschaft.EhegatteLoaded == false)
                    managerPool.GetManager<NatPersDatenManager>().LoadEhegatte(_targetPerson.Daten.Eigenschaft, false);
            }
        }

        private void syncBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            bw_ProgressChanged(this, new ProgressChangedEventArgs(-1, null));

            // Resumed before the error check, so the controls are bound again even after a failed
            // sync.
            aPersonSyncControl.ResumeBindings();
            bPersonSyncControl.ResumeBindings();

            if (e.Error != null)
            {
                ExceptionHandler.Show(this, e.Error);
                return;
            }

            // Setting DialogResult closes the modal form with OK; this happens only on success,
            // and on error the form stays open.
            DialogResult = DialogResult.OK;
        }
        #endregion
    }
}
