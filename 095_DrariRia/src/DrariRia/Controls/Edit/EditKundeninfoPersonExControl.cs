/*
 * A WinForms control that wraps a person's customer-info editor with a status bar, and loads and
 * saves that person's data in the background through a nested view model. Initialize must run
 * before DisplayAsync: it stores the drive value, creates the view model once, prepares the inner
 * editor and, in Connector authentication mode, subscribes to change messages. DisplayAsync queues
 * a person id and, unless a load is already running, works through the queue on pool threads. It
 * then hands the loaded groups, values and hidden groups to the inner editor on the UI thread.
 * Progress strings from the background work reach the status panel, and edits made in the inner
 * editor are saved and synchronised through the view model.
 */
using Vallalia;
using Vallalia.DALC;
using Vallalia.Messaging;
using Vallalia.Security;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DrariRia.Controls.Edit
{
    public class EditKundeninfoPersonExControl : UserControl
    {
        /// <summary>
        /// Progress&lt;string&gt; captures the synchronization context it is created on, so Report
        /// calls made inside the view model's Task.Run bodies run ReportProgress on the UI thread.
        /// </summary>
        private readonly IProgress<string> _progress;
        private ViewModel _viewModel;
        private ILocalClient _msgClient;
        private string _laufwerk;
        private IContainer components;
        private EditKundeninfoPersonControl editKundeninfoPersonControl;
        private Vallalia.Common.Controls.VisualStylePanel statusVisualStylePanel;
        private Label statusLabel;
        private ProgressBar progressBar;

        public EditKundeninfoPersonExControl()
        {
            this.InitializeComponent();
            this._progress = new Progress<string>(this.ReportProgress);
        }

        public void Initialize(string laufwerk)
        {
            this._laufwerk = laufwerk;
            // The view model is built only on the first call, so a later Initialize with another
            // drive updates the inner editor and the subscription, while the view model keeps its
            // first drive value.
            if (this._viewModel == null)
                this._viewModel = new ViewModel(laufwerk, this._progress);
            this.editKundeninfoPersonControl.Init(laufwerk);
            this.editKundeninfoPersonControl.ReadOnly = false;
            try
            {
                // WireBroadcaster first drops any earlier client, so calling Initialize again does
                // not subscribe twice.
                this.WireBroadcaster();
            }
            catch (ArgumentException ex)
            {
                throw ex;
            }
        }

        public async Task DisplayAsync(long personId)
        {
            if (string.IsNullOrEmpty(this._laufwerk))
                throw new InvalidOperationException("EditKundeninfoPersonExControl wurde nicht initialisiert.");
            // The id is queued before the Loading check, so a load that is already running picks
            // it up on its next pass. For example, while person 5 is loading, a call for 7 returns
            // here at once, and the first call then loads and displays 7.
            this._viewModel.EnqueuePersonId(personId);
            if (this._viewModel.Loading)
                return;
            // A false result means another call won the lock. A failed load rethrows to the
            // caller.
            if (!await this._viewModel.LoadDataAsync(personId))
                return;
            // PersonId is the last id taken from the queue, which can differ from the personId
            // argument.
            Action action = (Action)(() =>
            {
                // For ids of zero or below, RunLoader left every collection empty, so the editor
                // is cleared.
                if (this._viewModel.PersonId <= 0L)
                {
                    this.editKundeninfoPersonControl.Clear();
                }
                else
                {
                    this.editKundeninfoPersonControl.Display(this._viewModel.PersonId, this._viewModel.Groups, this._viewModel.PersonValues, this._viewModel.InvisibleGroups);
                }
            });
            // The continuation after the await may run on a pool thread, so the editor update is
            // marshalled to the UI thread when needed.
            if (this.InvokeRequired)
                this.Invoke((Delegate)action);
            else
                action();
        }

        /// <summary>
        /// Returns 0 until Initialize has created the view model.
        /// </summary>
        public long CurrentPersonId => this._viewModel?.PersonId ?? 0L;

        private void ReportProgress(string reportmsg)
        {
            // A null or empty message hides the status panel; each background task reports null
            // when it ends.
            this.statusVisualStylePanel.Visible = !string.IsNullOrEmpty(reportmsg);
            this.statusLabel.Text = reportmsg;
        }

        private void WireBroadcaster()
        {
            this.UnwireBroadcaster();
            // Outside Connector mode no client is registered, so change messages never trigger a
            // reload.
            if (Vallalia.Security.AuthContext.Mode != AuthenticationMode.Connector)
                return;
            // Registers under the drive value for PersonKundeninfoChangedMessage only.
            this._msgClient = (ILocalClient)BroadcasterManager.RegisterClient(this._laufwerk, "ZIS-Control", true, new Type[1]
            {
        typeof (PersonKundeninfoChangedMessage)
            });
            this._msgClient.MessageArrived += new EventHandler<MessageArrivedEventArgs>(this.OnMessageArrived);
        }

        private void UnwireBroadcaster()
        {
            if (this._msgClient == null)
                return;
            // The handler is detached before the client is removed and disposed, so no message
            // arrives on a disposed control.
            this._msgClient.MessageArrived -= new EventHandler<MessageArrivedEventArgs>(this.OnMessageArrived);
            BroadcasterManager.RemoveClient((ILocalClient)this._msgClient);
            this._msgClient.Dispose();
            this._msgClient = (ILocalClient)null;
        }

        private void OnMessageArrived(object sender, MessageArrivedEventArgs e)
        {
            // The handle and disposal checks protect the later Invoke in DisplayAsync. Messages
            // about any person other than the one shown are ignored.
            if (e == null || this.IsDisposed || !this.IsHandleCreated || !(e.Message is PersonKundeninfoChangedMessage message) || message.PersonId != this._viewModel.PersonId)
                return;
            // Reloads the person currently shown; the returned task is not awaited.
            this.DisplayAsync(message.PersonId);
        }

        private async void editKundeninfoPersonControl_AfterEdit(
          object sender,
          EditKundeninfoWertPersonEventArgs e)
        {
            if (e.Wert == null)
                return;
            // The save and the sync run on a pool thread while the UI stays responsive.
            await this._viewModel.SaveKundeninfoWertPerson(e.Wert);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            // Disposing also ends the broadcaster subscription.
            if (disposing)
                this.UnwireBroadcaster();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.statusVisualStylePanel = new Vallalia.Common.Controls.VisualStylePanel();
            this.statusLabel = new Label();
            this.progressBar = new ProgressBar();
            this.editKundeninfoPersonControl = new EditKundeninfoPersonControl();
            this.statusVisualStylePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusVisualStylePanel
            // 
            this.statusVisualStylePanel.BorderSides = ToolStripStatusLabelBorderSides.Bottom | ToolStripStatusLabelBorderSides.Left | ToolStripStatusLabelBorderSides.Right;
            this.statusVisualStylePanel.BorderStyle = BorderStyle.FixedSingle;
            this.statusVisualStylePanel.Controls.Add((Control)this.statusLabel);
            this.statusVisualStylePanel.Controls.Add((Control)this.progressBar);
            this.statusVisualStylePanel.Dock = DockStyle.Bottom;
            this.statusVisualStylePanel.Location = new Point(0, 338);
            this.statusVisualStylePanel.Name = "statusVisualStylePanel";
            this.statusVisualStylePanel.Padding = new Padding(5);
            this.statusVisualStylePanel.Size = new Size(675, 30);
            this.statusVisualStylePanel.TabIndex = 2;
            this.statusVisualStylePanel.Visible = false;
            // 
            // statusLabel
            // 
            this.statusLabel.Dock = DockStyle.Fill;
            this.statusLabel.Location = new Point(106, 5);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new Size(563, 19);
            this.statusLabel.TabIndex = 1;
            this.statusLabel.Text = "...";
            this.statusLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // progressBar
            // 
            this.progressBar.Dock = DockStyle.Left;
            this.progressBar.Location = new Point(6, 5);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new Size(100, 19);
            this.progressBar.Style = ProgressBarStyle.Marquee;
            this.progressBar.TabIndex = 0;
            // 
            // editKundeninfoPersonControl
            // 
            this.editKundeninfoPersonControl.Dock = DockStyle.Fill;
            this.editKundeninfoPersonControl.Location = new Point(0, 0);
            this.editKundeninfoPersonControl.Name = "editKundeninfoPersonControl";
            this.editKundeninfoPersonControl.ReadOnly = false;
            this.editKundeninfoPersonControl.Size = new Size(675, 338);
            this.editKundeninfoPersonControl.TabIndex = 0;
            this.editKundeninfoPersonControl.AfterEdit += new EventHandler<EditKundeninfoWertPersonEventArgs>(this.editKundeninfoPersonControl_AfterEdit);
            // 
            // EditKundeninfoPersonExControl
            // 
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add((Control)this.editKundeninfoPersonControl);
            this.Controls.Add((Control)this.statusVisualStylePanel);
            this.Name = "EditKundeninfoPersonExControl";
            this.Size = new Size(675, 368);
            this.statusVisualStylePanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Holds the loaded data of one person, shared between the UI thread and pool threads.
        /// _locker guards _loading and the queue.
        /// </summary>
        internal class ViewModel
        {
            private readonly string _laufwerk;
            /// <summary>
            /// Holds at most one id, because EnqueuePersonId clears the queue before adding, so
            /// only the newest request is kept.
            /// </summary>
            private readonly Queue<long> _loadPersonQueue;
            private readonly IProgress<string> _progress;
            private readonly object _locker = new object();
            private bool _loading;

            internal ViewModel(string laufwerk, IProgress<string> progress)
            {
                this._laufwerk = laufwerk ?? throw new ArgumentNullException(nameof(laufwerk));
                this._progress = progress;
                this.Groups = new List<KundeninfoGruppe>();
                this._loadPersonQueue = new Queue<long>(1);
            }

            internal long PersonId { get; private set; }

            internal bool Loading
            {
                get => this._loading;
                // Only the catch path in LoadDataAsync uses this setter.
                private set
                {
                    if (this._loading == value)
                        return;
                    lock (this._locker)
                        this._loading = value;
                }
            }

            internal List<KundeninfoGruppe> Groups { get; }

            internal Dictionary<long, KundeninfoWertPerson> PersonValues { get; private set; }

            internal Dictionary<long, KundeninfoGruppePersAus> InvisibleGroups { get; private set; }

            internal async Task<bool> LoadDataAsync(long personId)
            {
                // The test and set happen under one lock, so only one drain loop runs at a time.
                lock (this._locker)
                {
                    if (this._loading)
                        return false;
                    this._loading = true;
                }
                try
                {
                    while (true)
                    {
                        lock (this._locker)
                        {
                            // The empty check and the flag reset share a lock with
                            // EnqueuePersonId. An id queued concurrently is therefore either
                            // dequeued here, or the caller afterwards sees Loading as false and
                            // starts its own load.
                            if (this._loadPersonQueue.Count == 0)
                            {
                                this._loading = false;
                                return true;
                            }
                            // PersonId must be set before RunLoader, which reads it on the pool
                            // thread.
                            this.PersonId = this._loadPersonQueue.Dequeue();
                        }
                        await this.RunLoader();
                    }
                }
                catch
                {
                    // Clearing the flag lets later calls load again, and the null report hides the
                    // status panel before the exception goes on to DisplayAsync.
                    this.Loading = false;
                    this._progress.Report((string)null);
                    throw;
                }
            }

            internal void EnqueuePersonId(long personId)
            {
                lock (this._locker)
                {
                    // A repeated id keeps the existing queue entry; any other id replaces it.
                    if (this._loadPersonQueue.Contains(personId))
                        return;
                    this._loadPersonQueue.Clear();
                    this._loadPersonQueue.Enqueue(personId);
                }
            }

            private Task RunLoader()
            {
                return Task.Run((Action)(() =>
               {
                   // Old results are cleared first, so an id of zero or below ends with empty
                   // data. PersonValues and InvisibleGroups are still null before the first real
                   // load.
                   this.Groups.Clear();
                   this.PersonValues?.Clear();
                   this.InvisibleGroups?.Clear();
                   if (this.PersonId <= 0L)
                       return;
                   using (ManagerPool managerPool = new ManagerPool(this._laufwerk))
                   {
                       this._progress.Report("Personenbezogene ZIS-Gruppen werden geladen...");
                       // Only groups of the person that are not flagged as deleted are kept, each
                       // fully loaded before it is added.
                       foreach (KundeninfoGruppePerson gruppePerson in (IEnumerable<KundeninfoGruppePerson>)managerPool.GetManager<KundeninfoGruppePersonManager>().LoadPersonId(this.PersonId, false))
                       {
                           if (!gruppePerson.Geloescht)
                           {
                               managerPool.GetManager<KundeninfoGruppeManager>().LoadComplete(gruppePerson.KundeninfoGruppe);
                               this.Groups.Add(gruppePerson.KundeninfoGruppe);
                           }
                       }
                       // When the person has no kept groups, the main groups are shown instead.
                       if (this.Groups.Count == 0)
                       {
                           this._progress.Report("Hauptgruppen werden geladen...");
                           this.Groups.AddRange((IEnumerable<KundeninfoGruppe>)managerPool.GetManager<KundeninfoGruppeManager>().LoadHauptgruppen(true));
                       }
                       this._progress.Report("Personenbezogene ZIS-Werte werden geladen...");
                       this.PersonValues = KundeninfoCalc.LoadPersonValues(managerPool, this.PersonId);
                       this._progress.Report("Auszublende Untergruppen werden geladen...");
                       this.InvisibleGroups = managerPool.GetManager<KundeninfoGruppePersAusManager>().LoadPersonId(this.PersonId);
                       // Expands every group and, through recursion, all of its children.
                       this.SetCollapse((IEnumerable<KundeninfoGruppe>)this.Groups, false);
                   }
                   this._progress.Report((string)null);
               }));
            }

            internal Task SaveKundeninfoWertPerson(KundeninfoWertPerson kiwp)
            {
                return Task.Run((Action)(() =>
               {
                   using (ManagerPool managerPool = new ManagerPool(this._laufwerk))
                   {
                       // Nothing is saved unless values were loaded for the current person; in
                       // that case the task only reports null.
                       if (this.PersonValues != null && this.PersonValues.Count > 0)
                       {
                           this._progress.Report("Personenbezogener ZIS-Werte wird gespeichert...");
                           managerPool.GetManager<KundeninfoWertPersonManager>().Save(kiwp);
                           // After the save, only this one value is passed to the sync manager,
                           // created with no company.
                           using (KundeninfoSyncManager kundeninfoSyncManager = new KundeninfoSyncManager(this._laufwerk, managerPool, (Firma)null))
                           {
                               this._progress.Report("Personenbezogene ZIS-Werte werden synchronisiert...");
                               kundeninfoSyncManager.UpdateKundeninfo((IEnumerable<KundeninfoWertPerson>)new KundeninfoWertPerson[1]
                               {
                  kiwp
                               });
                           }
                       }
                   }
                   this._progress.Report((string)null);
               }));
            }

            /// <summary>
            /// Depth-first walk over Childs that sets the same Collapsed value on every level.
            /// </summary>
            private void SetCollapse(IEnumerable<KundeninfoGruppe> groups, bool collapse)
            {
                foreach (KundeninfoGruppe group in groups)
                {
                    group.Collapsed = collapse;
                    this.SetCollapse((IEnumerable<KundeninfoGruppe>)group.Childs, collapse);
                }
            }
        }
    }
}
