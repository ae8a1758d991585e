using C1.Win.C1FlexGrid;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.Common.Controls;

namespace Vallalia.Rechnungswesen
{
    internal partial class BuchungDokumenteForm
    {
        private IContainer components;
        private SplitContainer splitContainer1;
        private ProfessionalFlexGrid dokGrid;
        private PreviewBox previewBox;
        private Timer previewTimer;
        private ContextMenuStrip dokContextMenuStrip;
        private ToolStripMenuItem dokSaveUnderStripMenu;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem dokDeleteStripMenu;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ClearDokumentenListe();
                management = null;
            }
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BuchungDokumenteForm));
            this.splitContainer1 = new SplitContainer();
            this.dokGrid = new ProfessionalFlexGrid();
            this.previewBox = new PreviewBox(this.components);
            this.fileIconCache = new Vallalia.Win32.FileIconCache(this.components);
            this.previewTimer = new Timer(this.components);
            this.dokContextMenuStrip = new ContextMenuStrip(this.components);
            this.dokSaveUnderStripMenu = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.dokDeleteStripMenu = new ToolStripMenuItem();
            ((ISupportInitialize)this.splitContainer1).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((ISupportInitialize)this.dokGrid).BeginInit();
            this.dokContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Location = new Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.dokGrid);
            this.splitContainer1.Panel2.Controls.Add(this.previewBox);
            this.splitContainer1.Size = new Size(758, 386);
            this.splitContainer1.SplitterDistance = 301;
            this.splitContainer1.TabIndex = 0;
            // 
            // dokGrid
            // 
            this.dokGrid.AllowDragging = AllowDraggingEnum.None;
            this.dokGrid.AllowEditing = false;
            this.dokGrid.AutoGenerateColumns = false;
            this.dokGrid.AutoResize = false;
            this.dokGrid.ColumnInfo = resources.GetString("dokGrid.ColumnInfo");
            this.dokGrid.ContextMenuStrip = this.dokContextMenuStrip;
            this.dokGrid.Dock = DockStyle.Fill;
            this.dokGrid.DrawMode = DrawModeEnum.OwnerDraw;
            this.dokGrid.ExtendLastCol = true;
            this.dokGrid.Location = new Point(0, 0);
            this.dokGrid.Name = "dokGrid";
            this.dokGrid.ReselectWithRightMouse = true;
            this.dokGrid.Rows.Count = 1;
            this.dokGrid.Rows.DefaultSize = 17;
            this.dokGrid.Rows.MinSize = 20;
            this.dokGrid.SelectionMode = SelectionModeEnum.Row;
            this.dokGrid.Size = new Size(301, 386);
            this.dokGrid.StyleInfo = resources.GetString("dokGrid.StyleInfo");
            this.dokGrid.TabIndex = 0;
            this.dokGrid.AfterSelChange += new RangeEventHandler(this.dokGrid_AfterSelChange);
            this.dokGrid.GetUnboundValue += new UnboundValueEventHandler(this.dokGrid_GetUnboundValue);
            this.dokGrid.SetUnboundValue += new UnboundValueEventHandler(this.dokGrid_SetUnboundValue);
            this.dokGrid.DoubleClick += new System.EventHandler(this.dokGrid_DoubleClick);
            // 
            // previewBox
            // 
            this.previewBox.Dock = DockStyle.Fill;
            this.previewBox.Font = new Font("Tahoma", 8.25F);
            this.previewBox.Location = new Point(0, 0);
            this.previewBox.Name = "previewBox";
            this.previewBox.Size = new Size(453, 386);
            this.previewBox.TabIndex = 0;
            this.previewBox.Text = "previewBox1";
            // 
            // previewTimer
            // 
            this.previewTimer.Interval = 400;
            this.previewTimer.Tick += new System.EventHandler(this.previewTimer_Tick);
            // 
            // dokContextMenuStrip
            // 
            this.dokContextMenuStrip.Items.AddRange(new ToolStripItem[] {
            this.dokSaveUnderStripMenu,
            this.toolStripSeparator1,
            this.dokDeleteStripMenu});
            this.dokContextMenuStrip.Name = "dokContextMenuStrip";
            this.dokContextMenuStrip.Size = new Size(185, 76);
            this.dokContextMenuStrip.Opening += new CancelEventHandler(this.dokContextMenuStrip_Opening);
            // 
            // dokSaveUnderStripMenu
            // 
            this.dokSaveUnderStripMenu.Image = Images.doc_save;
            this.dokSaveUnderStripMenu.Name = "dokSaveUnderStripMenu";
            this.dokSaveUnderStripMenu.Size = new Size(184, 22);
            this.dokSaveUnderStripMenu.Text = "Speichern unter...";
            this.dokSaveUnderStripMenu.Click += new System.EventHandler(this.dokSaveUnderStripMenu_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(181, 6);
            // 
            // dokDeleteStripMenu
            // 
            this.dokDeleteStripMenu.Image = Images.DeleteHS;
            this.dokDeleteStripMenu.Name = "dokDeleteStripMenu";
            this.dokDeleteStripMenu.Size = new Size(184, 22);
            this.dokDeleteStripMenu.Text = "Dokument entfernen";
            this.dokDeleteStripMenu.Click += new System.EventHandler(this.dokDeleteStripMenu_Click);
            // 
            // BuchungDokumenteForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(758, 386);
            this.Controls.Add(this.splitContainer1);
            this.KeyPreview = true;
            this.MinimumSize = new Size(650, 370);
            this.Name = "BuchungDokumenteForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Dokumente";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((ISupportInitialize)this.splitContainer1).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((ISupportInitialize)this.dokGrid).EndInit();
            this.dokContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
