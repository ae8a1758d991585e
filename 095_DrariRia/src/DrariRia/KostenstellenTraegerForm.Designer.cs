using Vallalia.Common.Controls;
using Vallalia.Properties;
using DrariRia.Controls.Edit;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DrariRia
{
    internal partial class KostenstellenTraegerForm
    {
        private IContainer components = null;
        private SplitContainer splitContainer;
        private ProfessionalFlexGrid solmerexKtrGrid;
        private EditBaseControl solmerexKtrEditControl;
        private Button kostenstellengruppeBn;
        private TextBox kostenstellengruppeTxt;
        private Label kostenstellengruppeLb;
        private Label endeSolmerexLb;
        private TextBox endeSolmerexTxt;
        private Label beginnSolmerexLb;
        private TextBox beginnSolmerexTxt;
        private Label bezeichnungFremdLb;
        private TextBox bezeichnungFremdTxt;
        private Label bezeichnungLb;
        private TextBox bezeichnungTxt;
        private Label nummerLb;
        private TextBox nummerTxt;
        private Label jahresuebergreifendLb;
        private Label buchungssperreLb;
        private CheckBox jahresuebergreifendChk;
        private CheckBox buchungssperreChk;
        private BindingSource bindingSource;
        private ErrorProvider errorProvider;
        private ToolStripEx toolStrip;
        private ToolStripButton newStripBn;
        private ToolStripButton editStripBn;
        private ToolStripButton editCancelStripBn;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton saveStripBn;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton deleteStripBn;

        /// <summary>
        /// Gibt die verwendeten Ressourcen frei
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                RemoveBindings();
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(KostenstellenTraegerForm));
            this.splitContainer = new SplitContainer();
            this.solmerexKtrGrid = new ProfessionalFlexGrid();
            this.solmerexKtrEditControl = new EditBaseControl();
            this.jahresuebergreifendLb = new Label();
            this.buchungssperreLb = new Label();
            this.jahresuebergreifendChk = new CheckBox();
            this.buchungssperreChk = new CheckBox();
            this.kostenstellengruppeBn = new Button();
            this.kostenstellengruppeTxt = new TextBox();
            this.kostenstellengruppeLb = new Label();
            this.endeSolmerexLb = new Label();
            this.endeSolmerexTxt = new TextBox();
            this.beginnSolmerexLb = new Label();
            this.beginnSolmerexTxt = new TextBox();
            this.bezeichnungFremdLb = new Label();
            this.bezeichnungFremdTxt = new TextBox();
            this.bezeichnungLb = new Label();
            this.bezeichnungTxt = new TextBox();
            this.nummerLb = new Label();
            this.nummerTxt = new TextBox();
            this.bindingSource = new BindingSource(this.components);
            this.errorProvider = new ErrorProvider(this.components);
            this.toolStrip = new ToolStripEx();
            this.newStripBn = new ToolStripButton();
            this.editStripBn = new ToolStripButton();
            this.editCancelStripBn = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.saveStripBn = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.deleteStripBn = new ToolStripButton();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            ((ISupportInitialize)this.solmerexKtrGrid).BeginInit();
            this.solmerexKtrEditControl.SuspendLayout();
            ((ISupportInitialize)this.bindingSource).BeginInit();
            ((ISupportInitialize)this.errorProvider).BeginInit();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = DockStyle.Fill;
            this.splitContainer.FixedPanel = FixedPanel.Panel1;
            this.splitContainer.Location = new Point(0, 25);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Panel1.Controls.Add(this.solmerexKtrGrid);
            this.splitContainer.Panel2.Controls.Add(this.solmerexKtrEditControl);
            this.splitContainer.Size = new Size(584, 277);
            this.splitContainer.SplitterDistance = 248;
            this.splitContainer.TabIndex = 0;
            // 
            // solmerexKtrGrid
            // 
            this.solmerexKtrGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.solmerexKtrGrid.AllowEditing = false;
            this.solmerexKtrGrid.AutoGenerateColumns = false;
            this.solmerexKtrGrid.AutoResize = false;
            this.solmerexKtrGrid.ColumnInfo = "2,0,0,0,0,85,Columns:0{Name:\"Nummer\";Caption:\"Nummer\";}\t1{Name:\"Bezeichnung\";Caption:\"Bezeichnung\";}\t";
            this.solmerexKtrGrid.Dock = DockStyle.Fill;
            this.solmerexKtrGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.solmerexKtrGrid.ExtendLastCol = true;
            this.solmerexKtrGrid.Location = new Point(0, 0);
            this.solmerexKtrGrid.Name = "solmerexKtrGrid";
            this.solmerexKtrGrid.Rows.Count = 1;
            this.solmerexKtrGrid.Rows.DefaultSize = 17;
            this.solmerexKtrGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.solmerexKtrGrid.Size = new Size(248, 277);
            this.solmerexKtrGrid.StyleInfo = resources.GetString("solmerexKtrGrid.StyleInfo");
            this.solmerexKtrGrid.TabIndex = 0;
            this.solmerexKtrGrid.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.solmerexKtrGrid_AfterSelChange);
            this.solmerexKtrGrid.MouseDoubleClick += new MouseEventHandler(this.solmerexKtrGrid_MouseDoubleClick);
            // 
            // solmerexKtrEditControl
            // 
            this.solmerexKtrEditControl.Controls.Add(this.jahresuebergreifendLb);
            this.solmerexKtrEditControl.Controls.Add(this.buchungssperreLb);
            this.solmerexKtrEditControl.Controls.Add(this.jahresuebergreifendChk);
            this.solmerexKtrEditControl.Controls.Add(this.buchungssperreChk);
            this.solmerexKtrEditControl.Controls.Add(this.kostenstellengruppeBn);
            this.solmerexKtrEditControl.Controls.Add(this.kostenstellengruppeTxt);
            this.solmerexKtrEditControl.Controls.Add(this.kostenstellengruppeLb);
            this.solmerexKtrEditControl.Controls.Add(this.endeSolmerexLb);
            this.solmerexKtrEditControl.Controls.Add(this.endeSolmerexTxt);
            this.solmerexKtrEditControl.Controls.Add(this.beginnSolmerexLb);
            this.solmerexKtrEditControl.Controls.Add(this.beginnSolmerexTxt);
            this.solmerexKtrEditControl.Controls.Add(this.bezeichnungFremdLb);
            this.solmerexKtrEditControl.Controls.Add(this.bezeichnungFremdTxt);
            this.solmerexKtrEditControl.Controls.Add(this.bezeichnungLb);
            this.solmerexKtrEditControl.Controls.Add(this.bezeichnungTxt);
            this.solmerexKtrEditControl.Controls.Add(this.nummerLb);
            this.solmerexKtrEditControl.Controls.Add(this.nummerTxt);
            this.solmerexKtrEditControl.Dock = DockStyle.Fill;
            this.solmerexKtrEditControl.Headline = false;
            this.solmerexKtrEditControl.Location = new Point(0, 0);
            this.solmerexKtrEditControl.Name = "solmerexKtrEditControl";
            this.solmerexKtrEditControl.Size = new Size(332, 277);
            this.solmerexKtrEditControl.TabIndex = 0;
            this.solmerexKtrEditControl.Text = "editBaseControl1";
            this.solmerexKtrEditControl.ReadOnlyChanged += new System.EventHandler(this.solmerexKtrEditControl_ReadOnlyChanged);
            // 
            // jahresuebergreifendLb
            // 
            this.jahresuebergreifendLb.AutoSize = true;
            this.jahresuebergreifendLb.Location = new Point(3, 198);
            this.jahresuebergreifendLb.Name = "jahresuebergreifendLb";
            this.jahresuebergreifendLb.Size = new Size(97, 13);
            this.jahresuebergreifendLb.TabIndex = 15;
            this.jahresuebergreifendLb.Text = "Jahresübergreifend";
            // 
            // buchungssperreLb
            // 
            this.buchungssperreLb.AutoSize = true;
            this.buchungssperreLb.Location = new Point(3, 172);
            this.buchungssperreLb.Name = "buchungssperreLb";
            this.buchungssperreLb.Size = new Size(84, 13);
            this.buchungssperreLb.TabIndex = 13;
            this.buchungssperreLb.Text = "Buchungssperre";
            // 
            // jahresuebergreifendChk
            // 
            this.jahresuebergreifendChk.AutoSize = true;
            this.jahresuebergreifendChk.Location = new Point(106, 198);
            this.jahresuebergreifendChk.Name = "jahresuebergreifendChk";
            this.jahresuebergreifendChk.Size = new Size(15, 14);
            this.jahresuebergreifendChk.TabIndex = 16;
            this.jahresuebergreifendChk.UseVisualStyleBackColor = true;
            // 
            // buchungssperreChk
            // 
            this.buchungssperreChk.AutoSize = true;
            this.buchungssperreChk.Location = new Point(106, 171);
            this.buchungssperreChk.Name = "buchungssperreChk";
            this.buchungssperreChk.Size = new Size(15, 14);
            this.buchungssperreChk.TabIndex = 14;
            this.buchungssperreChk.UseVisualStyleBackColor = true;
            // 
            // kostenstellengruppeBn
            // 
            this.kostenstellengruppeBn.Location = new Point(245, 140);
            this.kostenstellengruppeBn.Name = "kostenstellengruppeBn";
            this.kostenstellengruppeBn.Size = new Size(30, 23);
            this.kostenstellengruppeBn.TabIndex = 12;
            this.kostenstellengruppeBn.Text = "...";
            this.kostenstellengruppeBn.UseVisualStyleBackColor = true;
            this.kostenstellengruppeBn.Click += new System.EventHandler(this.kostenstellengruppeBn_Click);
            // 
            // kostenstellengruppeTxt
            // 
            this.kostenstellengruppeTxt.Location = new Point(106, 142);
            this.kostenstellengruppeTxt.MaxLength = 50;
            this.kostenstellengruppeTxt.Name = "kostenstellengruppeTxt";
            this.kostenstellengruppeTxt.ReadOnly = true;
            this.kostenstellengruppeTxt.Size = new Size(133, 20);
            this.kostenstellengruppeTxt.TabIndex = 11;
            this.kostenstellengruppeTxt.TabStop = false;
            // 
            // kostenstellengruppeLb
            // 
            this.kostenstellengruppeLb.AutoSize = true;
            this.kostenstellengruppeLb.Location = new Point(3, 145);
            this.kostenstellengruppeLb.Name = "kostenstellengruppeLb";
            this.kostenstellengruppeLb.Size = new Size(42, 13);
            this.kostenstellengruppeLb.TabIndex = 10;
            this.kostenstellengruppeLb.Text = "Gruppe";
            // 
            // endeSolmerexLb
            // 
            this.endeSolmerexLb.AutoSize = true;
            this.endeSolmerexLb.Location = new Point(3, 119);
            this.endeSolmerexLb.Name = "endeSolmerexLb";
            this.endeSolmerexLb.Size = new Size(32, 13);
            this.endeSolmerexLb.TabIndex = 8;
            this.endeSolmerexLb.Text = "Ende";
            // 
            // endeSolmerexTxt
            // 
            this.endeSolmerexTxt.Location = new Point(106, 116);
            this.endeSolmerexTxt.MaxLength = 50;
            this.endeSolmerexTxt.Name = "endeSolmerexTxt";
            this.endeSolmerexTxt.Size = new Size(169, 20);
            this.endeSolmerexTxt.TabIndex = 9;
            // 
            // beginnSolmerexLb
            // 
            this.beginnSolmerexLb.AutoSize = true;
            this.beginnSolmerexLb.Location = new Point(3, 93);
            this.beginnSolmerexLb.Name = "beginnSolmerexLb";
            this.beginnSolmerexLb.Size = new Size(40, 13);
            this.beginnSolmerexLb.TabIndex = 6;
            this.beginnSolmerexLb.Text = "Beginn";
            // 
            // beginnSolmerexTxt
            // 
            this.beginnSolmerexTxt.Location = new Point(106, 90);
            this.beginnSolmerexTxt.MaxLength = 50;
            this.beginnSolmerexTxt.Name = "beginnSolmerexTxt";
            this.beginnSolmerexTxt.Size = new Size(169, 20);
            this.beginnSolmerexTxt.TabIndex = 7;
            // 
            // bezeichnungFremdLb
            // 
            this.bezeichnungFremdLb.AutoSize = true;
            this.bezeichnungFremdLb.Location = new Point(3, 67);
            this.bezeichnungFremdLb.Name = "bezeichnungFremdLb";
            this.bezeichnungFremdLb.Size = new Size(97, 13);
            this.bezeichnungFremdLb.TabIndex = 4;
            this.bezeichnungFremdLb.Text = "Fremdbezeichnung";
            // 
            // bezeichnungFremdTxt
            // 
            this.bezeichnungFremdTxt.Location = new Point(106, 64);
            this.bezeichnungFremdTxt.MaxLength = 50;
            this.bezeichnungFremdTxt.Name = "bezeichnungFremdTxt";
            this.bezeichnungFremdTxt.Size = new Size(169, 20);
            this.bezeichnungFremdTxt.TabIndex = 5;
            // 
            // bezeichnungLb
            // 
            this.bezeichnungLb.AutoSize = true;
            this.bezeichnungLb.Location = new Point(3, 41);
            this.bezeichnungLb.Name = "bezeichnungLb";
            this.bezeichnungLb.Size = new Size(69, 13);
            this.bezeichnungLb.TabIndex = 2;
            this.bezeichnungLb.Text = "Bezeichnung";
            // 
            // bezeichnungTxt
            // 
            this.bezeichnungTxt.Location = new Point(106, 38);
            this.bezeichnungTxt.MaxLength = 50;
            this.bezeichnungTxt.Name = "bezeichnungTxt";
            this.bezeichnungTxt.Size = new Size(169, 20);
            this.bezeichnungTxt.TabIndex = 3;
            // 
            // nummerLb
            // 
            this.nummerLb.AutoSize = true;
            this.nummerLb.Location = new Point(3, 15);
            this.nummerLb.Name = "nummerLb";
            this.nummerLb.Size = new Size(46, 13);
            this.nummerLb.TabIndex = 0;
            this.nummerLb.Text = "Nummer";
            // 
            // nummerTxt
            // 
            this.nummerTxt.Location = new Point(106, 12);
            this.nummerTxt.Name = "nummerTxt";
            this.nummerTxt.Size = new Size(169, 20);
            this.nummerTxt.TabIndex = 1;
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new ToolStripItem[] {
                this.newStripBn,
                this.editStripBn,
                this.editCancelStripBn,
                this.toolStripSeparator1,
                this.saveStripBn,
                this.toolStripSeparator2,
                this.deleteStripBn});
            this.toolStrip.Location = new Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new Size(584, 25);
            this.toolStrip.TabIndex = 1;
            this.toolStrip.Text = "toolStrip1";
            // 
            // newStripBn
            // 
            this.newStripBn.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.newStripBn.Image = Resources.NewDocument;
            this.newStripBn.ImageTransparentColor = Color.Magenta;
            this.newStripBn.Name = "newStripBn";
            this.newStripBn.Size = new Size(23, 22);
            this.newStripBn.Text = "Neu anlegen";
            this.newStripBn.Click += new System.EventHandler(this.newStripBn_Click);
            // 
            // editStripBn
            // 
            this.editStripBn.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.editStripBn.Image = Resources.doc_edit;
            this.editStripBn.ImageTransparentColor = Color.Magenta;
            this.editStripBn.Name = "editStripBn";
            this.editStripBn.Size = new Size(23, 22);
            this.editStripBn.Text = "Bearbeiten";
            this.editStripBn.Click += new System.EventHandler(this.editStripBn_Click);
            // 
            // editCancelStripBn
            // 
            this.editCancelStripBn.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.editCancelStripBn.Image = Resources.doc_editCancel;
            this.editCancelStripBn.ImageTransparentColor = Color.Magenta;
            this.editCancelStripBn.Name = "editCancelStripBn";
            this.editCancelStripBn.Size = new Size(23, 22);
            this.editCancelStripBn.Text = "Bearbeitung abbrechen";
            this.editCancelStripBn.Click += new System.EventHandler(this.editCancelStripBn_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(6, 25);
            // 
            // saveStripBn
            // 
            this.saveStripBn.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.saveStripBn.Image = Resources.doc_save;
            this.saveStripBn.ImageTransparentColor = Color.Magenta;
            this.saveStripBn.Name = "saveStripBn";
            this.saveStripBn.Size = new Size(23, 22);
            this.saveStripBn.Text = "Speichern";
            this.saveStripBn.Click += new System.EventHandler(this.saveStripBn_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(6, 25);
            // 
            // deleteStripBn
            // 
            this.deleteStripBn.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.deleteStripBn.Image = Resources.Delete;
            this.deleteStripBn.ImageTransparentColor = Color.Magenta;
            this.deleteStripBn.Name = "deleteStripBn";
            this.deleteStripBn.Size = new Size(23, 22);
            this.deleteStripBn.Text = "Löschen";
            this.deleteStripBn.Click += new System.EventHandler(this.deleteStripBn_Click);
            // 
            // KostenstellenTraegerForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(584, 302);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.toolStrip);
            this.MinimumSize = new Size(600, 340);
            this.Name = "KostenstellenTraegerForm";
            this.ShowIcon = false;
            this.Text = "KostenstellenTraegerForm";
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            ((ISupportInitialize)this.solmerexKtrGrid).EndInit();
            this.solmerexKtrEditControl.ResumeLayout(false);
            this.solmerexKtrEditControl.PerformLayout();
            ((ISupportInitialize)this.bindingSource).EndInit();
            ((ISupportInitialize)this.errorProvider).EndInit();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
