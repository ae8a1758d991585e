/*
 * Lists the Mandants that are neither deleted nor type-confirmed and lets the user tick them in an
 * unbound "Selected" column. The ticks live only in the _selected list, which the grid reads and
 * toggles through its unbound-value events. Every toggle raises PropertyChanged for HasSelection,
 * and the save button's Enabled property follows it through selfBindingSource. Saving hands a
 * snapshot of the selection to a BackgroundWorker. The worker marks each Mandant as confirmed and
 * saves it, reporting status text. On success the form closes; on error the exception is shown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using Vallalia.Common;
using Vallalia.Config;
using Vallalia;

namespace DrariRia.Design
{
    internal class MandantentypBestaetigungsForm : Form, INotifyPropertyChanged
    {
        private IContainer components;
        private Vallalia.Common.Controls.ProfessionalFlexGrid mandantenGrid;
        private Button cancelButton;
        private Button saveButton;
        private Panel panel1;
        private Label statusLabel;
        private ProgressBar progressBar;
        private BindingSource mandantBindingSource;
        private BackgroundWorker backgroundWorker;
        /// <summary>
        /// Drive path passed to every ManagerPool; never null after construction.
        /// </summary>
        private readonly string _laufwerk;
        /// <summary>
        /// Ticked Mandants, compared by the list's Contains and Remove.
        /// </summary>
        private readonly List<Mandant> _selected;
        private readonly int _colSelected;
        private BindingSource selfBindingSource;
        private Vallalia.Common.Controls.SelectionContextMenuStrip selectionContextMenuStrip;

        public MandantentypBestaetigungsForm(string laufwerk, List<Mandant> mandanten)
        {
            InitializeComponent();
            // A null mandanten is allowed and yields an empty grid.
            _laufwerk = laufwerk ?? throw new ArgumentNullException(nameof(laufwerk));

            Vallalia.ComponentModel.BindingListView<Mandant> list = new Vallalia.ComponentModel.BindingListView<Mandant>();
            if(mandanten != null)
            {
                foreach(Mandant m in mandanten)
                {
                    if(!m.Geloescht && !m.TypBestaetigt) list.Add(m);
                }
            }
            mandantBindingSource.DataSource = list;
            // Binds the form to itself so the save button's Enabled binding can read HasSelection.
            selfBindingSource.DataSource = this;

            _selected = new List<Mandant>();
            // Looked up once; the ColumnInfo resource must define a column named "Selected".
            _colSelected = mandantenGrid.Cols["Selected"].Index;
        }

        public bool HasSelection => _selected.Count > 0;

        private void mandantenGrid_GetUnboundValue(object sender, C1.Win.C1FlexGrid.UnboundValueEventArgs e)
        {
            if(e.Row < 0) return;
            if(e.Col == _colSelected)
            {
                // Rows whose DataSource is not a Mandant keep their value unset.
                Mandant m = mandantenGrid.Rows[e.Row].DataSource as Mandant;
                if(m != null)
                    e.Value = _selected.Contains(m);
            }
        }

        private void mandantenGrid_SetUnboundValue(object sender, C1.Win.C1FlexGrid.UnboundValueEventArgs e)
        {
            if(e.Row < 0) return;
            if(e.Col == _colSelected)
            {
                Mandant m = mandantenGrid.Rows[e.Row].DataSource as Mandant;
                if(m != null)
                {
                    // The value the grid sends in e.Value is ignored; each set flips membership. A
                    // ticked row is removed, and removing the last one makes HasSelection false,
                    // which disables save.
                    if(_selected.Contains(m))
                    {
                        _selected.Remove(m);
                        OnPropertyChanged(nameof(HasSelection));
                    }
                    else
                    {
                        _selected.Add(m);
                        OnPropertyChanged(nameof(HasSelection));
                    }
                }
            }
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            // The worker receives a copy of the list the grid edits.
            if(backgroundWorker.IsBusy) return;
            // A snapshot keeps ticks made during the run from changing the list that DoWork
            // enumerates.
            backgroundWorker.RunWorkerAsync(new List<Mandant>(_selected));
        }

        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // A percentage of 0 keeps the bar visible; the marquee style ignores the value.
            backgroundWorker.ReportProgress(0, "Mandantentypen werden bestätigt...");
            List<Mandant> liste = e.Argument as List<Mandant>;
            if(liste != null)
            {
                using(ManagerPool managers = new ManagerPool(_laufwerk))
                {
                    MandantManager mandantManager = managers.GetManager<MandantManager>();
                    foreach(Mandant m in liste)
                    {
                        backgroundWorker.ReportProgress(0, m.Bezeichnung + " wird bestätigt...");
                        // If SaveMandant throws, the Mandants before it stay saved and the rest
                        // stay unchanged. The exception arrives in RunWorkerCompleted as e.Error.
                        m.TypBestaetigt = true;
                        mandantManager.SaveMandant(m);
                    }
                }
            }
        }

        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // A negative percentage hides the bar, and null or empty text hides the label.
            progressBar.Visible = e.ProgressPercentage >= 0;
            statusLabel.Visible = !string.IsNullOrEmpty((string) e.UserState);
            statusLabel.Text = (string) e.UserState;
        }

        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Reuses the progress handler with -1 and null to hide both the bar and the label.
            backgroundWorker_ProgressChanged(this, new ProgressChangedEventArgs(-1, null));
            if(e.Error != null)
            {
                // On error the form stays open with its selection, so the user can retry.
                ExceptionHandler.Show(this, e.Error);
            }
            else
            {
                Close();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void MandantentypBestaetigungsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            try
            {
                string data = Path.Combine(Winmenue.LocalAssemblyDir, "vallalia.stammdaten.chm");
                // Returning without Handled lets default help processing continue when the file is
                // missing.
                if(!File.Exists(data)) return;
                
                Help.ShowHelp(this, data, HelpNavigator.TopicId, "1098");
                hlpevent.Handled = true;
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MandantentypBestaetigungsForm));
            mandantenGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            selectionContextMenuStrip = new Vallalia.Common.Controls.SelectionContextMenuStrip(components);
            mandantBindingSource = new BindingSource(components);
            cancelButton = new Button();
            saveButton = new Button();
            selfBindingSource = new BindingSource(components);
            panel1 = new Panel();
            statusLabel = new Label();
            progressBar = new ProgressBar();
            backgroundWorker = new BackgroundWorker();
            ((ISupportInitialize)mandantenGrid).BeginInit();
            ((ISupportInitialize)mandantBindingSource).BeginInit();
            ((ISupportInitialize)selfBindingSource).BeginInit();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // mandantenGrid
            // 
            mandantenGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            mandantenGrid.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Nodes;
            mandantenGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            mandantenGrid.AutoGenerateColumns = false;
            mandantenGrid.AutoResize = false;
            mandantenGrid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromCursor;
            mandantenGrid.ColumnInfo = resources.GetString("mandantenGrid.ColumnInfo");
            mandantenGrid.ContextMenuStrip = selectionContextMenuStrip;
            mandantenGrid.DataSource = mandantBindingSource;
            mandantenGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            mandantenGrid.ExtendLastCol = true;
            mandantenGrid.Location = new System.Drawing.Point(12, 12);
            mandantenGrid.Name = "mandantenGrid";
            mandantenGrid.ReselectWithRightMouse = true;
            mandantenGrid.Rows.Count = 1;
            mandantenGrid.Rows.DefaultSize = 17;
            mandantenGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            mandantenGrid.Size = new System.Drawing.Size(663, 381);
            mandantenGrid.StyleInfo = resources.GetString("mandantenGrid.StyleInfo");
            mandantenGrid.TabIndex = 2;
            mandantenGrid.Tree.Column = 0;
            mandantenGrid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.Symbols | C1.Win.C1FlexGrid.TreeStyleFlags.Lines | C1.Win.C1FlexGrid.TreeStyleFlags.ButtonBar | C1.Win.C1FlexGrid.TreeStyleFlags.Leaf;
            mandantenGrid.GetUnboundValue += mandantenGrid_GetUnboundValue;
            mandantenGrid.SetUnboundValue += mandantenGrid_SetUnboundValue;
            // 
            // selectionContextMenuStrip
            // 
            selectionContextMenuStrip.Name = "selectionContextMenuStrip";
            selectionContextMenuStrip.Size = new System.Drawing.Size(258, 98);
            // 
            // mandantBindingSource
            // 
            mandantBindingSource.DataSource = typeof(Mandant);
            // 
            // cancelButton
            // 
            cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Location = new System.Drawing.Point(600, 399);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new System.Drawing.Size(75, 23);
            cancelButton.TabIndex = 3;
            cancelButton.Text = "Abbrechen";
            cancelButton.UseVisualStyleBackColor = true;
            // 
            // saveButton
            // 
            saveButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            saveButton.DataBindings.Add(new Binding("Enabled", selfBindingSource, "HasSelection", true, DataSourceUpdateMode.OnPropertyChanged));
            saveButton.Location = new System.Drawing.Point(457, 399);
            saveButton.Name = "saveButton";
            saveButton.Size = new System.Drawing.Size(137, 23);
            saveButton.TabIndex = 3;
            saveButton.Text = "Mandantentyp bestätigen";
            saveButton.UseVisualStyleBackColor = true;
            saveButton.Click += saveButton_Click;
            // 
            // selfBindingSource
            // 
            selfBindingSource.DataSource = typeof(MandantentypBestaetigungsForm);
            // 
            // panel1
            // 
            panel1.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
            panel1.Controls.Add(statusLabel);
            panel1.Controls.Add(progressBar);
            panel1.Location = new System.Drawing.Point(13, 399);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(438, 23);
            panel1.TabIndex = 4;
            // 
            // statusLabel
            // 
            statusLabel.Dock = DockStyle.Fill;
            statusLabel.Location = new System.Drawing.Point(100, 0);
            statusLabel.Name = "statusLabel";
            statusLabel.Size = new System.Drawing.Size(338, 23);
            statusLabel.TabIndex = 1;
            statusLabel.Text = "...";
            statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            statusLabel.Visible = false;
            // 
            // progressBar
            // 
            progressBar.Dock = DockStyle.Left;
            progressBar.Location = new System.Drawing.Point(0, 0);
            progressBar.Name = "progressBar";
            progressBar.Size = new System.Drawing.Size(100, 23);
            progressBar.Style = ProgressBarStyle.Marquee;
            progressBar.TabIndex = 0;
            progressBar.Visible = false;
            // 
            // backgroundWorker
            // 
            backgroundWorker.WorkerReportsProgress = true;
            backgroundWorker.DoWork += backgroundWorker_DoWork;
            backgroundWorker.ProgressChanged += backgroundWorker_ProgressChanged;
            backgroundWorker.RunWorkerCompleted += backgroundWorker_RunWorkerCompleted;
            // 
            // MandantentypBestaetigungsForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(687, 434);
            Controls.Add(panel1);
            Controls.Add(saveButton);
            Controls.Add(cancelButton);
            Controls.Add(mandantenGrid);
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(520, 300);
            Name = "MandantentypBestaetigungsForm";
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Mandantentyp bestätigen";
            HelpRequested += MandantentypBestaetigungsForm_HelpRequested;
            ((ISupportInitialize)mandantenGrid).EndInit();
            ((ISupportInitialize)mandantBindingSource).EndInit();
            ((ISupportInitialize)selfBindingSource).EndInit();
            panel1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
