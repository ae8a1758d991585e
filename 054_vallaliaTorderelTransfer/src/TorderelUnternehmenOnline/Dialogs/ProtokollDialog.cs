/*
 * Lists the Dxso records passed in on the left (protokollGrid, through dxsosBindingSource) and,
 * for the selected row, shows its protocol entries on the right (dxsoGrid, through
 * protocolEntriesBindingSource) with its last update time. The status text box is bound to Status
 * of the current item in dxsosBindingSource. The toolbar button asks the manager for the selected
 * record's current status and entries, writes them back onto that record and refreshes the right
 * grid. Progress shows or hides the marquee bar and text in the status strip around that request.
 */
using C1.Win.C1FlexGrid;
using vallalia.TorderelTransfer.TorderelUnternehmenOnline.Models;
using Vallalia.ComponentModel;
using Vallalia.Web;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Common = Vallalia.Common;

namespace vallalia.TorderelTransfer.TorderelUnternehmenOnline.Dialogs
{
    public sealed class ProtokollDialog : Form
    {
        private readonly TorderelBaseManager _manager;
        private readonly List<Dxso> _dxsos;

        private IContainer components;
        private SplitContainer splitContainer1;
        private C1FlexGrid protokollGrid;
        private C1FlexGrid dxsoGrid;
        private Panel panel1;
        private TextBox dxsoStatusTextBox;
        private Label torderelStatusLabel;
        private ToolStrip dxsoToolStrip;
        private ToolStripButton getCurrentTorderelStatusToolStripButton;
        private ToolStripLabel lastUpdateToolStripLabel;
        private ToolStripLabel toolStripLabel1;
        private ToolStripLabel calImgToolStripLabel;
        private Label protokolleHeaderLabel;
        private Label dokumentevorschauHeaderLabel;
        private Label label1;
        private BindingSource dxsosBindingSource;
        private BindingSource protocolEntriesBindingSource;
        private StatusStrip statusStrip1;
        private ToolStripProgressBar progressBar;
        private ToolStripStatusLabel statusLabel;

        public ProtokollDialog(TorderelBaseManager manager, List<Dxso> dxsos)
        {
            InitializeComponent();
            Font = SystemFonts.MessageBoxFont;
            Icon = Properties.Resource.Archiv;

            // Both arguments are required; null throws before the dialog is shown.
            _manager = manager ?? throw new ArgumentNullException(nameof(manager));
            _dxsos = dxsos ?? throw new ArgumentNullException(nameof(dxsos));
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            try
            {
                if (_dxsos != null)
                {
                    dxsosBindingSource.DataSource = new BindingListView<Dxso>(_dxsos);
                }
                else
                {
                    dxsosBindingSource.DataSource = typeof(BindingListView<Dxso>);
                }
            }
            catch (Exception ex)
            {
                Common.ExceptionHandler.Show(this, ex);
            }
        }

        private void getCurrentTorderelStatusToolStripButton_Click(object sender, EventArgs e)
        {
            if (protokollGrid.Row < 0)
            {
                return;
            }

            // Rows whose DataSource is not a Dxso are ignored, as is the case with no selected row
            // above.
            if (protokollGrid.Rows[protokollGrid.Row].DataSource is Dxso dxso)
            {
                try
                {
                    Progress("DXSO-Status wird ermittelt...");
                    // Both manager calls finish before any field of the record is assigned, so an
                    // exception from either leaves the record unchanged.
                    var status = _manager.GetStatus(this, dxso.ClientId, dxso.DxsoJobId);
                    Progress("DXSO-Protokolleintragungen werden ermittelt...");
                    var entries = _manager.GetProtocolEntries(this, dxso.ClientId, dxso.DxsoJobId);
                    dxso.Status = status;
                    dxso.ProtocolEntries = entries;
                    // A JSON copy of the entries is stored next to the list, and Changed is set so
                    // the caller can tell which records were refreshed.
                    dxso.ProtocolEntriesJson = JsonConvert.SerializeObject(entries);
                    dxso.LastUpdate = DateTime.Now;
                    dxso.Changed = true;
                    lastUpdateToolStripLabel.Text = dxso.LastUpdate.ToString("dd.MM.yyyy HH:mm");
                    // Rebinding the right grid to the new list shows the fetched entries at once,
                    // without waiting for another selection change.
                    protocolEntriesBindingSource.DataSource = dxso.ProtocolEntries;
                }
                catch (Exception ex)
                {
                    Common.ExceptionHandler.Show(this, ex);
                }
                finally
                {
                    // Runs on success and on failure, so the progress bar and text never stay
                    // visible after the request.
                    Progress(null);
                }
            }
        }

        private void protokollGrid_SelChange(object sender, EventArgs e)
        {
            if (protokollGrid.Row < 0)
            {
                return;
            }

            if (protokollGrid.Rows[protokollGrid.Row].DataSource is Dxso dxso)
            {
                protocolEntriesBindingSource.DataSource = dxso.ProtocolEntries;
                lastUpdateToolStripLabel.Text = dxso.LastUpdate.ToString("dd.MM.yyyy HH:mm");
            }
            else
            {
                // Binding to a type empties the grid while keeping its column layout.
                protocolEntriesBindingSource.DataSource = typeof(List<DxsoProtocolEntry>);
                lastUpdateToolStripLabel.Text = null;
            }
        }

        private void Progress(string status)
        {
            // A null or empty status hides both items; any other text shows them, e.g.
            // "DXSO-Status wird ermittelt..." during the first request.
            progressBar.Visible = !string.IsNullOrEmpty(status);
            statusLabel.Visible = !string.IsNullOrEmpty(status);
            statusLabel.Text = status;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                // components owns both binding sources, which are created with it as their
                // container.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the splitter with protokollGrid on the left and the toolbar, status panel and
        /// dxsoGrid on the right, then the status strip below, and wires SelChange and the button's
        /// Click handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            var resources = new ComponentResourceManager(typeof(ProtokollDialog));
            this.splitContainer1 = new SplitContainer();
            this.protokollGrid = new C1FlexGrid();
            this.dxsosBindingSource = new BindingSource(this.components);
            this.dxsoGrid = new C1FlexGrid();
            this.protocolEntriesBindingSource = new BindingSource(this.components);
            this.panel1 = new Panel();
            this.dxsoStatusTextBox = new TextBox();
            this.torderelStatusLabel = new Label();
            this.dxsoToolStrip = new ToolStrip();
            this.getCurrentTorderelStatusToolStripButton = new ToolStripButton();
            this.lastUpdateToolStripLabel = new ToolStripLabel();
            this.toolStripLabel1 = new ToolStripLabel();
            this.calImgToolStripLabel = new ToolStripLabel();
            this.protokolleHeaderLabel = new Label();
            this.dokumentevorschauHeaderLabel = new Label();
            this.label1 = new Label();
            this.statusStrip1 = new StatusStrip();
            this.progressBar = new ToolStripProgressBar();
            this.statusLabel = new ToolStripStatusLabel();
            ((ISupportInitialize)this.splitContainer1).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((ISupportInitialize)this.protokollGrid).BeginInit();
            ((ISupportInitialize)this.dxsosBindingSource).BeginInit();
            ((ISupportInitialize)this.dxsoGrid).BeginInit();
            ((ISupportInitialize)this.protocolEntriesBindingSource).BeginInit();
            this.panel1.SuspendLayout();
            this.dxsoToolStrip.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.BorderStyle = BorderStyle.FixedSingle;
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.FixedPanel = FixedPanel.Panel1;
            this.splitContainer1.Location = new Point(5, 5);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.protokollGrid);
            this.splitContainer1.Panel2.Controls.Add(this.dxsoGrid);
            this.splitContainer1.Panel2.Controls.Add(this.panel1);
            this.splitContainer1.Panel2.Controls.Add(this.dxsoToolStrip);
            this.splitContainer1.Size = new Size(731, 343);
            this.splitContainer1.SplitterDistance = 208;
            this.splitContainer1.TabIndex = 20;
            // 
            // protokollGrid
            // 
            this.protokollGrid.AutoGenerateColumns = false;
            this.protokollGrid.AutoSearch = AutoSearchEnum.FromCursor;
            this.protokollGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            this.protokollGrid.ColumnInfo = "1,0,0,0,0,85,Columns:0{Width:75;Name:\"ErstelltAm\";Caption:\"Erstellt am\";AllowEditing:False;Style:\"Format:\"G\";DataType:System.DateTime;TextAlign:LeftCenter;\";StyleFixed:\"TextAlign:LeftCenter;\";}\t";
            this.protokollGrid.Cursor = Cursors.Default;
            this.protokollGrid.DataSource = this.dxsosBindingSource;
            this.protokollGrid.Dock = DockStyle.Fill;
            this.protokollGrid.ExtendLastCol = true;
            this.protokollGrid.FocusRect = FocusRectEnum.None;
            this.protokollGrid.Location = new Point(0, 0);
            this.protokollGrid.Name = "protokollGrid";
            this.protokollGrid.Rows.Count = 1;
            this.protokollGrid.Rows.DefaultSize = 17;
            this.protokollGrid.Rows.MinSize = 21;
            this.protokollGrid.SelectionMode = SelectionModeEnum.Row;
            this.protokollGrid.Size = new Size(206, 341);
            this.protokollGrid.StyleInfo = resources.GetString("protokollGrid.StyleInfo");
            this.protokollGrid.TabIndex = 2;
            this.protokollGrid.SelChange += new EventHandler(this.protokollGrid_SelChange);
            // 
            // dxsosBindingSource
            // 
            this.dxsosBindingSource.DataSource = typeof(Dxso);
            // 
            // dxsoGrid
            // 
            this.dxsoGrid.AllowEditing = false;
            this.dxsoGrid.AutoGenerateColumns = false;
            this.dxsoGrid.AutoSearch = AutoSearchEnum.FromCursor;
            this.dxsoGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            this.dxsoGrid.ColumnInfo = resources.GetString("dxsoGrid.ColumnInfo");
            this.dxsoGrid.Cursor = Cursors.Default;
            this.dxsoGrid.DataSource = this.protocolEntriesBindingSource;
            this.dxsoGrid.Dock = DockStyle.Fill;
            this.dxsoGrid.ExtendLastCol = true;
            this.dxsoGrid.FocusRect = FocusRectEnum.None;
            this.dxsoGrid.Location = new Point(0, 53);
            this.dxsoGrid.Name = "dxsoGrid";
            this.dxsoGrid.Rows.Count = 1;
            this.dxsoGrid.Rows.DefaultSize = 17;
            this.dxsoGrid.Rows.MinSize = 21;
            this.dxsoGrid.SelectionMode = SelectionModeEnum.Row;
            this.dxsoGrid.Size = new Size(517, 288);
            this.dxsoGrid.StyleInfo = resources.GetString("dxsoGrid.StyleInfo");
            this.dxsoGrid.TabIndex = 14;
            // 
            // protocolEntriesBindingSource
            // 
            this.protocolEntriesBindingSource.DataSource = typeof(DxsoProtocolEntry);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.dxsoStatusTextBox);
            this.panel1.Controls.Add(this.torderelStatusLabel);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Location = new Point(0, 25);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(517, 28);
            this.panel1.TabIndex = 16;
            // 
            // dxsoStatusTextBox
            // 
            this.dxsoStatusTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.dxsoStatusTextBox.DataBindings.Add(new Binding("Text", this.dxsosBindingSource, "Status", true, DataSourceUpdateMode.OnPropertyChanged));
            this.dxsoStatusTextBox.Location = new Point(50, 4);
            this.dxsoStatusTextBox.Name = "dxsoStatusTextBox";
            this.dxsoStatusTextBox.ReadOnly = true;
            this.dxsoStatusTextBox.Size = new Size(464, 20);
            this.dxsoStatusTextBox.TabIndex = 1;
            // 
            // torderelStatusLabel
            // 
            this.torderelStatusLabel.AutoSize = true;
            this.torderelStatusLabel.Location = new Point(4, 7);
            this.torderelStatusLabel.Name = "torderelStatusLabel";
            this.torderelStatusLabel.Size = new Size(40, 13);
            this.torderelStatusLabel.TabIndex = 0;
            this.torderelStatusLabel.Text = "Status:";
            // 
            // dxsoToolStrip
            // 
            this.dxsoToolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.dxsoToolStrip.Items.AddRange(new ToolStripItem[] {
                this.getCurrentTorderelStatusToolStripButton,
                this.lastUpdateToolStripLabel,
                this.toolStripLabel1,
                this.calImgToolStripLabel});
            this.dxsoToolStrip.Location = new Point(0, 0);
            this.dxsoToolStrip.Name = "dxsoToolStrip";
            this.dxsoToolStrip.Size = new Size(517, 25);
            this.dxsoToolStrip.TabIndex = 15;
            this.dxsoToolStrip.Text = "toolStrip1";
            // 
            // getCurrentTorderelStatusToolStripButton
            // 
            this.getCurrentTorderelStatusToolStripButton.Image = Properties.Resource.Import16;
            this.getCurrentTorderelStatusToolStripButton.ImageTransparentColor = Color.Magenta;
            this.getCurrentTorderelStatusToolStripButton.Name = "getCurrentTorderelStatusToolStripButton";
            this.getCurrentTorderelStatusToolStripButton.Size = new Size(260, 22);
            this.getCurrentTorderelStatusToolStripButton.Text = "Abruf vom aktuellen TORDEREL Status/Protokoll";
            this.getCurrentTorderelStatusToolStripButton.Click += new EventHandler(this.getCurrentTorderelStatusToolStripButton_Click);
            // 
            // lastUpdateToolStripLabel
            // 
            this.lastUpdateToolStripLabel.Alignment = ToolStripItemAlignment.Right;
            this.lastUpdateToolStripLabel.Name = "lastUpdateToolStripLabel";
            this.lastUpdateToolStripLabel.Size = new Size(0, 22);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Alignment = ToolStripItemAlignment.Right;
            this.toolStripLabel1.Image = Properties.Resource.Calendar_scheduleHS;
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new Size(136, 22);
            this.toolStripLabel1.Text = "Letzte Aktualisierung:";
            // 
            // calImgToolStripLabel
            // 
            this.calImgToolStripLabel.Alignment = ToolStripItemAlignment.Right;
            this.calImgToolStripLabel.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.calImgToolStripLabel.Name = "calImgToolStripLabel";
            this.calImgToolStripLabel.Size = new Size(0, 22);
            this.calImgToolStripLabel.TextImageRelation = TextImageRelation.ImageAboveText;
            // 
            // protokolleHeaderLabel
            // 
            this.protokolleHeaderLabel.BackColor = Color.Transparent;
            this.protokolleHeaderLabel.Dock = DockStyle.Fill;
            this.protokolleHeaderLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.protokolleHeaderLabel.Location = new Point(5, 5);
            this.protokolleHeaderLabel.Name = "protokolleHeaderLabel";
            this.protokolleHeaderLabel.Size = new Size(731, 365);
            this.protokolleHeaderLabel.TabIndex = 17;
            this.protokolleHeaderLabel.Text = "Protokolle";
            this.protokolleHeaderLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // dokumentevorschauHeaderLabel
            // 
            this.dokumentevorschauHeaderLabel.BackColor = Color.Transparent;
            this.dokumentevorschauHeaderLabel.Dock = DockStyle.Fill;
            this.dokumentevorschauHeaderLabel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.dokumentevorschauHeaderLabel.Location = new Point(5, 5);
            this.dokumentevorschauHeaderLabel.Name = "dokumentevorschauHeaderLabel";
            this.dokumentevorschauHeaderLabel.Size = new Size(731, 365);
            this.dokumentevorschauHeaderLabel.TabIndex = 18;
            this.dokumentevorschauHeaderLabel.Text = "Dokumentenvorschau";
            this.dokumentevorschauHeaderLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.BackColor = Color.Transparent;
            this.label1.Dock = DockStyle.Fill;
            this.label1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label1.Location = new Point(5, 5);
            this.label1.Name = "label1";
            this.label1.Size = new Size(731, 365);
            this.label1.TabIndex = 19;
            this.label1.Text = "TORDEREL Unternehmen online Status/Protokoll";
            this.label1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new ToolStripItem[] {
                this.progressBar,
                this.statusLabel});
            this.statusStrip1.Location = new Point(5, 348);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new Size(731, 22);
            this.statusStrip1.TabIndex = 21;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // progressBar
            // 
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new Size(100, 16);
            this.progressBar.Style = ProgressBarStyle.Marquee;
            this.progressBar.Visible = false;
            // 
            // statusLabel
            // 
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new Size(16, 17);
            this.statusLabel.Text = "...";
            this.statusLabel.Visible = false;
            // 
            // ProtokollDialog
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(741, 375);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.protokolleHeaderLabel);
            this.Controls.Add(this.dokumentevorschauHeaderLabel);
            this.Controls.Add(this.label1);
            this.MinimumSize = new Size(660, 340);
            this.Name = "ProtokollDialog";
            this.Padding = new Padding(5);
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Übertragungsprotokoll";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((ISupportInitialize)this.splitContainer1).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((ISupportInitialize)this.protokollGrid).EndInit();
            ((ISupportInitialize)this.dxsosBindingSource).EndInit();
            ((ISupportInitialize)this.dxsoGrid).EndInit();
            ((ISupportInitialize)this.protocolEntriesBindingSource).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.dxsoToolStrip.ResumeLayout(false);
            this.dxsoToolStrip.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
