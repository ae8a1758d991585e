/*
 * A Windows Forms dialog for choosing which firms a person is released to, by toggling the active
 * flag on each firm assignment, while the person's relations and the computed release tasks are
 * shown below. When the dialog is shown, the nested ViewModel loads the import information and
 * firm assignments on a worker thread, deep-copies them so the grid edits a copy, and then loads
 * the person's relation tree. Each edit in the first grid column gathers the active firm ids,
 * recomputes FirmReleaseTasks and raises PropertyChanged for CanCommit, which drives the Enabled
 * binding of the OK button. OK writes Aktiv and Geloescht from the copy back onto the person.
 * Cancel discards the copy.
 */
using Vallalia;
using C1.Win.C1FlexGrid;
using Vallalia.Common;
using Vallalia.ComponentModel.Design;
using Vallalia.Security;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DrariRia.Firmenfreigabe;
using System.Threading.Tasks;
using System.Collections.Generic;

using Properties = global::Vallalia.Properties;
namespace DrariRia.Design
{
	internal sealed class PersonFirmenfreigabeDialog : PositionedForm
    {
        /// <summary>
        /// Holds the loaded state for the dialog. The relations must be loaded through
        /// GetPersonZuordnungAsync before DetermineFirmsRelease runs, otherwise that method throws.
        /// </summary>
        internal class ViewModel : INotifyPropertyChanged
        {
            private readonly string _laufwerk;
            private readonly IProgress<string> _progress;

            /// <summary>
            /// A null or empty laufwerk throws ArgumentNullException; person is not checked.
            /// Account is fetched once here and may be null, which the permission checks treat as
            /// denial.
            /// </summary>
            internal ViewModel(string laufwerk, Person person, IProgress<string> progress)
            {
                if (string.IsNullOrEmpty(laufwerk))
                {
                    throw new ArgumentNullException(nameof(laufwerk));
                }

                _laufwerk = laufwerk;
                RootPerson = person;
                _progress = progress;

                // An initial task set lets CanCommit be evaluated before any edit has happened.
                Tasks = new FirmReleaseTasks();

                Account = AuthContext.GetAuthenticatedUser(_laufwerk, true);
            }

            internal IAccount Account { get; }

            internal Person RootPerson { get; }

            internal FirmaDatenCollection<PersonFirmen> Firmenzuordnungen { get; private set; }

            internal Relation RootRelation { get; private set; }

            public FirmReleaseTasks Tasks { get; private set; }

            internal FirmaCollection Firmen { get; private set; }

            /// <summary>
            /// Bindings only see a change to this value through the PropertyChanged raised in
            /// DetermineFirmsRelease.
            /// </summary>
            public bool CanCommit => Tasks.PersonCommitIsPossible();

            internal async Task LoadAsync()
            {
                // Load runs on the thread pool. Progress reports still reach the UI because the
                // Progress<string> was created on the UI thread.
                await Task.Run(() => { Load(); });
            }

            private void Load()
            {
                using (var pool = new ManagerPool(_laufwerk))
                {
                    // Each load step runs only if its flag is unset, so a person whose data was
                    // loaded earlier skips the database call.
                    if (!RootPerson.ImportInformationLoaded)
                    {
                        _progress?.Report("Importinformationen werden ermittelt...");
                        pool.GetManager<PersonManager>().LoadImportinformation(RootPerson);
                    }

                    if (!RootPerson.FirmenLoaded)
                    {
                        _progress?.Report("Firmenzuordnung wird geladen...");
                        pool.GetManager<PersonManager>().LoadFirmen(RootPerson);
                    }

                    var firmen = RootPerson.Firmen;

                    // The grid binds to this copy, so edits leave RootPerson.Firmen untouched
                    // until CommitFirmsRelease.
                    Firmenzuordnungen = DeepClone(firmen);
                    // A null report hides the progress bar and the status label.
                    _progress?.Report(null);

                    // Read while the pool is still open; relationsControl uses it later to display
                    // the relations.
                    Firmen = pool.Firmen;
                }
            }

            internal async Task<bool> CommitFirmsReleaseAsync()
            {
                return await Task.Run(() => CommitFirmsRelease());
            }

            /// <summary>
            /// Matches copy entries to the person's assignments by FirmaId and skips entries with
            /// no match. The BeginInit/EndInit pair brackets the batch of changes. The result is
            /// true whenever no exception is thrown.
            /// </summary>
            private bool CommitFirmsRelease()
            {
                RootPerson.BeginInit();

                foreach (var item in Firmenzuordnungen)
                {
                    if (RootPerson.Firmen.TryGetValue(item.FirmaId, out var zuordnung))
                    {
                        zuordnung.Aktiv = item.Aktiv;
                        zuordnung.Geloescht = item.Geloescht;
                    }
                }

                RootPerson.EndInit();

                return true;
            }

            /// <summary>
            /// Used only for row styling, so it shows no message. It returns false when there is no
            /// account.
            /// </summary>
            public bool CheckLocalPermission(long firmaId)
            {
                if (Account == null)
                {
                    return false;
                }

                return Account.CheckPermission(CentralPrivilege.EditPersonen, firmaId);
            }

            /// <summary>
            /// First checks the edited firm, then the person's import firm if its assignment is
            /// inactive. Example: the import firm is 7 and its row is inactive; with permission on
            /// 7 the loop stops and true is returned, without it an access-denied message is shown
            /// and false is returned. owner may be null when this is called from
            /// DetermineFirmsRelease.
            /// </summary>
            public bool CheckPermissions(IWin32Window owner, Firma firma)
            {
                if (Account == null)
                {
                    return false;
                }

                if (!Account.CheckPermission(CentralPrivilege.EditPersonen, firma.Id))
                {
                    UserAgent.ShowAccessDenied(owner, CentralPrivilege.EditPersonen.GetAccessDeniedMessage(firma.Bezeichnung));

                    return false;
                }

                foreach (var item in Firmenzuordnungen)
                {
                    if (item.FirmaId == RootPerson.ImportInformation?.ImportFirmaId && !item.Aktiv)
                    {
                        if (Account.CheckPermission(CentralPrivilege.EditPersonen, item.FirmaId))
                        {
                            break;
                        }

                        UserAgent.ShowAccessDenied(owner, CentralPrivilege.EditPersonen.GetAccessDeniedMessage(item.FirmenName));

                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// Performs a serialize/deserialize round trip through a MemoryStream, which yields an
            /// independent object graph. Every type reachable from obj must be serializable.
            /// </summary>
            private static T DeepClone<T>(T obj)
            {
                using (var ms = new System.IO.MemoryStream())
                {
                    var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    formatter.Serialize(ms, obj);

                    ms.Position = 0;
                    return (T)formatter.Deserialize(ms);
                }
            }

            /// <summary>
            /// Sets RootRelation, which DetermineFirmsRelease requires.
            /// </summary>
            internal async Task GetPersonZuordnungAsync()
            {
                await Task.Run(() =>
                {
                    _progress?.Report(@"Relationen zur Person werden ermittelt...");
                    using (var managerPool = new ManagerPool(_laufwerk))
                    {
                        RootRelation = RelationsManager.LoadRelationsFromPersonId(managerPool, RootPerson.Id);
                        _progress?.Report(null);
                    }
                });
            }

            /// <summary>
            /// When at least one firm is selected, an inactive import-firm assignment is forced
            /// active and its id is appended. Example: firmIds {3} with import firm 7 inactive
            /// becomes {3, 7}. If the permission check then fails, the method returns and Tasks
            /// keeps its previous value. An empty array skips this step and computes tasks for no
            /// firms.
            /// </summary>
            internal async Task DetermineFirmsRelease(long[] firmIds)
            {
                if (RootRelation == null)
                {
                    throw new InvalidOperationException("Die Relationen zur Hauptperson wurden noch nicht geladen.");
                }

                if (firmIds.Length > 0)
                {
                    foreach (var item in Firmenzuordnungen)
                    {
                        if (item.FirmaId == RootPerson.ImportInformation?.ImportFirmaId && !item.Aktiv)
                        {
                            item.Aktiv = true;
                            firmIds = firmIds.Concat(new[] { item.FirmaId }).ToArray();
                            if (!CheckPermissions(null, item.Firma))
                            {
                                return;
                            }

                            break;
                        }
                    }
                }

                Tasks = await DetermineFirmsReleaseInternal(firmIds);
                // Makes the OK button's binding read CanCommit again.
                OnPropertyChanged(nameof(CanCommit));
            }

            private async Task<FirmReleaseTasks> DetermineFirmsReleaseInternal(long[] firmIds)
            {
                return await Task.Run(() => RootRelation.DetermineFirmsRelease(firmIds));
            }

            #region INotifyPropertyChanged

            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// CallerMemberName fills in the caller's name when no name is passed.
            /// </summary>
            protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }

            #endregion
        }

        #region Fields

        private readonly ViewModel _viewModel;

        /// <summary>
        /// Column indices are resolved by name once in the constructor so the grid handlers can
        /// compare against them.
        /// </summary>
        private readonly int _colUnboundAccesspfad;
        private readonly int _colUnboundImportiert;

        /// <summary>
        /// The link image marks the import firm's row; the two styles mark rows the account may or
        /// may not edit.
        /// </summary>
        private readonly Image _importImage;
        private readonly CellStyle _normalCellStyle;
        private readonly CellStyle _disableCellStyle;

        private IContainer components;
        private BaseObjectGrid firmenGrid;
        private Button abbrechenBn;
        private Button okBn;
        private BindingSource bindingSource;
        private Panel panel1;
        private Label statusLabel;
        private ProgressBar progressBar;
        private Panel gridPanel;
        private ToolStrip toolStrip;
        private ToolStripButton showDeletedFirmsToolStripButton;
        private SplitContainer splitContainer;
        private BindingSource viewModelBindingSource;
        private PersonRelationsControl relationsControl;

        #endregion Fields

        /// <summary>
        /// The binding source first gets only the ViewModel type, so the OK button binding can be
        /// created before data exists. OnShown assigns the real instance.
        /// </summary>
        public PersonFirmenfreigabeDialog(string laufwerk, Person person)
        {
            InitializeComponent();

            Font = SystemFonts.MessageBoxFont;

            _colUnboundAccesspfad = firmenGrid.Cols["UnboundAccesspfad"].Index;
            _colUnboundImportiert = firmenGrid.Cols["UnboundImportiert"].Index;

            _disableCellStyle = firmenGrid.Styles["DisabledRowStyle"];
            _normalCellStyle = firmenGrid.Styles.Normal;

            _importImage = Properties.Resources.link;


            // Creating Progress here, on the UI thread, makes ReportProgress run on that thread.
            _viewModel = new ViewModel(laufwerk, person, new Progress<string>(ReportProgress));
            viewModelBindingSource.DataSource = typeof(ViewModel);

            okBn.DataBindings.Add(new Binding("Enabled", viewModelBindingSource, "CanCommit"));
        }

        /// <summary>
        /// A null or empty text hides both controls; any other text shows both.
        /// </summary>
        private void ReportProgress(string progress)
        {
            progressBar.Visible = !string.IsNullOrEmpty(progress);
            statusLabel.Visible = !string.IsNullOrEmpty(progress);
            statusLabel.Text = progress;
        }

        /// <summary>
        /// async void, so every exception is caught here and shown instead of escaping. The steps
        /// run in order: bind the view model, load the assignments, bind the grid, then load and
        /// display the relations.
        /// </summary>
        protected override async void OnShown(EventArgs e)
        {
            base.OnShown(e);

            try
            {
                // Assigning the instance makes the OK button read CanCommit for the first time.
                viewModelBindingSource.DataSource = _viewModel;

                await _viewModel.LoadAsync();

                if (_viewModel.Firmenzuordnungen != null)
                {
                    bindingSource.DataSource = _viewModel.Firmenzuordnungen;
                }
                else
                {
                    // A typed data source keeps the grid's column schema when no assignments were
                    // loaded.
                    bindingSource.DataSource = typeof(FirmaDatenCollection<PersonFirmen>);
                }

                // The grid stays disabled while the relations load and is re-enabled in finally,
                // even on failure.
                firmenGrid.Enabled = false;

                await _viewModel.GetPersonZuordnungAsync();
                relationsControl.DisplayRelation(_viewModel.RootRelation, null, _viewModel.Firmen, new List<RelationTyp>() {RelationTyp.PersonToPerson, RelationTyp.MandantToPerson});
            }
            catch (Exception ex)
            {
                // Hides any progress text left over from the failed step.
                ReportProgress(null);

                ExceptionHandler.Show(this, ex);
            }
            finally
            {
                firmenGrid.Enabled = true;
            }
        }

        private void showDeletedFirmenCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            firmenGrid.ShowDeleted = showDeletedFirmsToolStripButton.Checked;
        }

        /// <summary>
        /// Cancels editing on rows that are not a PersonFirmen and on firms the account may not
        /// edit. CheckPermissions shows the message itself.
        /// </summary>
        private void firmenGrid_StartEdit(object sender, RowColEventArgs e)
        {
            var firmenZuordnung = firmenGrid.Rows[e.Row].DataSource as PersonFirmen;
            if (firmenZuordnung == null)
            {
                e.Cancel = true;
                return;
            }

            if (!_viewModel.CheckPermissions(this, firmenZuordnung.Firma))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Supplies the firm's AccessPfad for the unbound path column. Header rows and other
        /// columns are left alone.
        /// </summary>
        private void firmenGrid_GetUnboundValue(object sender, UnboundValueEventArgs e)
        {
            if (e.Row < 0 || e.Col != _colUnboundAccesspfad)
            {
                return;
            }

            var firmenZuordnung = firmenGrid.Rows[e.Row].DataSource as PersonFirmen;
            if (firmenZuordnung == null)
            {
                return;
            }

            if (e.Col == _colUnboundAccesspfad && firmenZuordnung.Firma != null)
            {
                e.Value = firmenZuordnung.Firma.AccessPfad;
            }
        }

        /// <summary>
        /// Rejects rows whose firm has no AccessPfad with a message; otherwise the grid is
        /// repainted.
        /// </summary>
        private void firmenGrid_SetUnboundValue(object sender, UnboundValueEventArgs e)
        {
            if (e.Row <= -1)
            {
                return;
            }

            var firmenZuordnung = firmenGrid.Rows[e.Row].DataSource as PersonFirmen;
            if (firmenZuordnung == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(firmenZuordnung.Firma.AccessPfad))
            {
                MessageBox.Show(this, @"Die Firmenfreigabe kann nicht auf diese Firma belegt werden, da diese keinen Accesspfad beinhaltet.", "Kein Accesspfad", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            firmenGrid.Invalidate();
        }

        /// <summary>
        /// Runs only on a full Reset, such as a rebind. Non-deleted firms are styled by local
        /// permission, while deleted firms and rows without a Firma keep their style. The import
        /// firm's row gets the link image and every other row gets none.
        /// </summary>
        private void firmenGrid_AfterDataRefresh(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType != ListChangedType.Reset)
            {
                return;
            }

            foreach (Row row in firmenGrid.Rows)
            {
                if (row.DataSource is PersonFirmen personFirma)
                {
                    if (personFirma.Firma?.Geloescht == false)
                    {
                        row.Style = _viewModel.CheckLocalPermission(personFirma.FirmaId) ? _normalCellStyle : _disableCellStyle;
                    }

                    firmenGrid.SetCellImage(row.Index,
                        _colUnboundImportiert,
                        personFirma.FirmaId == _viewModel.RootPerson?.ImportInformation?.ImportFirmaId
                            ? _importImage
                            : null);
                }
            }
        }

        /// <summary>
        /// Reacts only to edits in column 0. Ids are gathered from every active row, not just the
        /// edited one, because the tasks are recomputed from the whole selection.
        /// </summary>
        private async void firmenGrid_AfterEdit(object sender, RowColEventArgs e)
        {
            if (e.Col != 0)
            {
                return;
            }

            var firmenZuordnung = firmenGrid.Rows[e.Row].DataSource as PersonFirmen;
            if (firmenZuordnung == null)
            {
                return;
            }

            var firmIds = new List<long>();
            foreach (Row row in firmenGrid.Rows)
            {
                if(row.DataSource is PersonFirmen zuordnung && zuordnung.Aktiv)
                {
                    firmIds.Add(zuordnung.FirmaId);
                }
            }

            try
            {
                await _viewModel.DetermineFirmsRelease(firmIds.ToArray());
                relationsControl.DisplayTasks(_viewModel.Tasks);
            }
            catch (Exception exc)
            {
                ExceptionHandler.Show(this, exc);
            }
        }

        /// <summary>
        /// The dialog closes only after a successful commit; on an exception it stays open and
        /// shows the error.
        /// </summary>
        private async void okBn_Click(object sender, EventArgs e)
        {
            try
            {
                await _viewModel.CommitFirmsReleaseAsync();
                Close();
            }
            catch (Exception exc)
            {
                ExceptionHandler.Show(this, exc);
            }
        }

        /// <summary>
        /// The components container owns both binding sources, so disposing it releases them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Column layout and styles come from resources, including the DisabledRowStyle and unbound
        /// column names the constructor looks up. The grid event handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(PersonFirmenfreigabeDialog));
            abbrechenBn = new Button();
            okBn = new Button();
            panel1 = new Panel();
            statusLabel = new Label();
            progressBar = new ProgressBar();
            gridPanel = new Panel();
            splitContainer = new SplitContainer();
            firmenGrid = new BaseObjectGrid();
            bindingSource = new BindingSource(components);
            relationsControl = new PersonRelationsControl();
            toolStrip = new ToolStrip();
            showDeletedFirmsToolStripButton = new ToolStripButton();
            viewModelBindingSource = new BindingSource(components);
            panel1.SuspendLayout();
            gridPanel.SuspendLayout();
            ((ISupportInitialize)splitContainer).BeginInit();
            splitContainer.Panel1.SuspendLayout();
            splitContainer.Panel2.SuspendLayout();
            splitContainer.SuspendLayout();
            ((ISupportInitialize)firmenGrid).BeginInit();
            ((ISupportInitialize)bindingSource).BeginInit();
            toolStrip.SuspendLayout();
            ((ISupportInitialize)viewModelBindingSource).BeginInit();
            SuspendLayout();
            // 
            // abbrechenBn
            // 
            abbrechenBn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            abbrechenBn.DialogResult = DialogResult.Cancel;
            abbrechenBn.Location = new Point(495, 405);
            abbrechenBn.Name = "abbrechenBn";
            abbrechenBn.Size = new Size(81, 23);
            abbrechenBn.TabIndex = 35;
            abbrechenBn.Text = "Abbrechen";
            abbrechenBn.UseVisualStyleBackColor = true;
            // 
            // okBn
            // 
            okBn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            okBn.Location = new Point(408, 405);
            okBn.Name = "okBn";
            okBn.Size = new Size(81, 23);
            okBn.TabIndex = 34;
            okBn.Text = "Übernehmen";
            okBn.UseVisualStyleBackColor = true;
            okBn.Click += okBn_Click;
            // 
            // panel1
            // 
            panel1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            panel1.Controls.Add(statusLabel);
            panel1.Controls.Add(progressBar);
            panel1.Location = new Point(12, 405);
            panel1.Name = "panel1";
            panel1.Size = new Size(390, 23);
            panel1.TabIndex = 36;
            // 
            // statusLabel
            // 
            statusLabel.Dock = DockStyle.Fill;
            statusLabel.Location = new Point(100, 0);
            statusLabel.Name = "statusLabel";
            statusLabel.Size = new Size(290, 23);
            statusLabel.TabIndex = 1;
            statusLabel.Text = "...";
            statusLabel.TextAlign = ContentAlignment.MiddleLeft;
            statusLabel.Visible = false;
            // 
            // progressBar
            // 
            progressBar.Dock = DockStyle.Left;
            progressBar.Location = new Point(0, 0);
            progressBar.Name = "progressBar";
            progressBar.Size = new Size(100, 23);
            progressBar.Style = ProgressBarStyle.Marquee;
            progressBar.TabIndex = 0;
            progressBar.Visible = false;
            // 
            // gridPanel
            // 
            gridPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            gridPanel.Controls.Add(splitContainer);
            gridPanel.Controls.Add(toolStrip);
            gridPanel.Location = new Point(12, 12);
            gridPanel.Name = "gridPanel";
            gridPanel.Size = new Size(564, 387);
            gridPanel.TabIndex = 37;
            // 
            // splitContainer
            // 
            splitContainer.Dock = DockStyle.Fill;
            splitContainer.FixedPanel = FixedPanel.Panel1;
            splitContainer.Location = new Point(0, 25);
            splitContainer.Name = "splitContainer";
            splitContainer.Orientation = Orientation.Horizontal;
            splitContainer.Panel1.Controls.Add(firmenGrid);
            splitContainer.Panel2.Controls.Add(relationsControl);
            splitContainer.Size = new Size(564, 362);
            splitContainer.SplitterDistance = 192;
            splitContainer.TabIndex = 36;
            // 
            // firmenGrid
            // 
            firmenGrid.AllowDragging = AllowDraggingEnum.None;
            firmenGrid.AutoGenerateColumns = false;
            firmenGrid.ColumnInfo = resources.GetString("firmenGrid.ColumnInfo");
            firmenGrid.DataSource = bindingSource;
            firmenGrid.Dock = DockStyle.Fill;
            firmenGrid.DrawMode = DrawModeEnum.OwnerDraw;
            firmenGrid.ExtendLastCol = true;
            firmenGrid.KeyActionEnter = KeyActionEnum.None;
            firmenGrid.Location = new Point(0, 0);
            firmenGrid.Name = "firmenGrid";
            firmenGrid.Rows.Count = 1;
            firmenGrid.Rows.DefaultSize = 17;
            firmenGrid.SelectionMode = SelectionModeEnum.Row;
            firmenGrid.Size = new Size(564, 192);
            firmenGrid.StyleInfo = resources.GetString("firmenGrid.StyleInfo");
            firmenGrid.TabIndex = 33;
            firmenGrid.UsePropertyTypeConverters = true;
            firmenGrid.StartEdit += firmenGrid_StartEdit;
            firmenGrid.AfterEdit += firmenGrid_AfterEdit;
            firmenGrid.AfterDataRefresh += firmenGrid_AfterDataRefresh;
            firmenGrid.GetUnboundValue += firmenGrid_GetUnboundValue;
            firmenGrid.SetUnboundValue += firmenGrid_SetUnboundValue;
            // 
            // bindingSource
            // 
            bindingSource.DataSource = typeof(PersonFirmen);
            // 
            // relationsControl
            // 
            relationsControl.Dock = DockStyle.Fill;
            relationsControl.Location = new Point(0, 0);
            relationsControl.Name = "relationsControl";
            relationsControl.Size = new Size(564, 166);
            relationsControl.TabIndex = 0;
            // 
            // toolStrip
            // 
            toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            toolStrip.Items.AddRange(new ToolStripItem[] { showDeletedFirmsToolStripButton });
            toolStrip.Location = new Point(0, 0);
            toolStrip.Name = "toolStrip";
            toolStrip.Size = new Size(564, 25);
            toolStrip.TabIndex = 34;
            toolStrip.Text = "toolStrip1";
            // 
            // showDeletedFirmsToolStripButton
            // 
            showDeletedFirmsToolStripButton.CheckOnClick = true;
            showDeletedFirmsToolStripButton.Image = Properties.Resources.ShowDeleted;
            showDeletedFirmsToolStripButton.ImageTransparentColor = Color.Magenta;
            showDeletedFirmsToolStripButton.Name = "showDeletedFirmsToolStripButton";
            showDeletedFirmsToolStripButton.Size = new Size(168, 22);
            showDeletedFirmsToolStripButton.Text = "gelöschte Firmen anzeigen";
            showDeletedFirmsToolStripButton.CheckedChanged += showDeletedFirmenCheckBox_CheckedChanged;
            // 
            // PersonFirmenfreigabeDialog
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(588, 440);
            Controls.Add(gridPanel);
            Controls.Add(panel1);
            Controls.Add(abbrechenBn);
            Controls.Add(okBn);
            MinimumSize = new Size(460, 450);
            Name = "PersonFirmenfreigabeDialog";
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Kontakt/Person Firmenfreigabe";
            panel1.ResumeLayout(false);
            gridPanel.ResumeLayout(false);
            gridPanel.PerformLayout();
            splitContainer.Panel1.ResumeLayout(false);
            splitContainer.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitContainer).EndInit();
            splitContainer.ResumeLayout(false);
            ((ISupportInitialize)firmenGrid).EndInit();
            ((ISupportInitialize)bindingSource).EndInit();
            toolStrip.ResumeLayout(false);
            toolStrip.PerformLayout();
            ((ISupportInitialize)viewModelBindingSource).EndInit();
            ResumeLayout(false);
        }
    }
}
