namespace Vallalia.FakturaLib.Controls
{
    partial class ArtikelListControl
    {
        private System.ComponentModel.IContainer components;
        private C1.Win.C1FlexGrid.C1FlexGrid artikelGrid;
        private System.Windows.Forms.ToolStrip artikelListToolStrip;
        private System.Windows.Forms.ToolStripButton newToolStripButton;
        private System.Windows.Forms.ToolStripButton editToolStripButton;
        private System.Windows.Forms.ToolStripButton removeToolStripButton;
        private Vallalia.Common.Controls.SearchPanel searchPanel;
        private System.Windows.Forms.ToolStripButton refreshToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.ComponentModel.BackgroundWorker loadArtikelBackgroundWorker;
        private System.Windows.Forms.ToolStripButton copyToolStripButton;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton1;
        private System.Windows.Forms.ToolStripMenuItem newMaingroupToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newSubgroupToolStripMenuItem;
        private Vallalia.ComponentModel.DragDropManager dragDropManager;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton makeHauptartikelgruppeToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArtikelListControl));
            Vallalia.ComponentModel.DragDropManager.DragCtrl dragCtrl1 = new Vallalia.ComponentModel.DragDropManager.DragCtrl();
            Vallalia.ComponentModel.DragDropManager.DropCtrl dropCtrl1 = new Vallalia.ComponentModel.DragDropManager.DropCtrl();
            this.artikelGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.artikelListToolStrip = new System.Windows.Forms.ToolStrip();
            this.refreshToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripDropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
            this.newMaingroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newSubgroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.makeHauptartikelgruppeToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.newToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.editToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.copyToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.removeToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.loadArtikelBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.searchPanel = new Vallalia.Common.Controls.SearchPanel();
            this.dragDropManager = new Vallalia.ComponentModel.DragDropManager(this.components);
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            ((System.ComponentModel.ISupportInitialize)(this.artikelGrid)).BeginInit();
            this.artikelListToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // artikelGrid
            // 
            this.artikelGrid.AllowEditing = false;
            this.artikelGrid.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.RestrictCols;
            this.artikelGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.artikelGrid.AutoGenerateColumns = false;
            this.artikelGrid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromCursor;
            this.artikelGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
            this.artikelGrid.ColumnInfo = resources.GetString("artikelGrid.ColumnInfo");
            this.artikelGrid.Cursor = System.Windows.Forms.Cursors.Default;
            this.artikelGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.artikelGrid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.artikelGrid.HighLight = C1.Win.C1FlexGrid.HighLightEnum.WithFocus;
            this.artikelGrid.Location = new System.Drawing.Point(0, 25);
            this.artikelGrid.Name = "artikelGrid";
            this.artikelGrid.Rows.Count = 1;
            this.artikelGrid.Rows.DefaultSize = 17;
            this.artikelGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.artikelGrid.Size = new System.Drawing.Size(611, 242);
            this.artikelGrid.StyleInfo = resources.GetString("artikelGrid.StyleInfo");
            this.artikelGrid.TabIndex = 2;
            this.artikelGrid.Tree.Column = 0;
            this.artikelGrid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.CompleteLeaf;
            this.artikelGrid.SelChange += new System.EventHandler(this.artikelGrid_SelChange);
            this.artikelGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.artikelGrid_KeyDown);
            this.artikelGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.artikelGrid_MouseDoubleClick);
            // 
            // artikelListToolStrip
            // 
            this.artikelListToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.artikelListToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.refreshToolStripButton,
            this.toolStripSeparator1,
            this.toolStripDropDownButton1,
            this.makeHauptartikelgruppeToolStripButton,
            this.toolStripSeparator2,
            this.newToolStripButton,
            this.copyToolStripButton,
            this.toolStripSeparator3,
            this.editToolStripButton,
            this.removeToolStripButton});
            this.artikelListToolStrip.Location = new System.Drawing.Point(0, 0);
            this.artikelListToolStrip.Name = "artikelListToolStrip";
            this.artikelListToolStrip.Size = new System.Drawing.Size(611, 25);
            this.artikelListToolStrip.TabIndex = 0;
            this.artikelListToolStrip.Text = "toolStrip1";
            // 
            // refreshToolStripButton
            // 
            this.refreshToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.refreshToolStripButton.Image = Vallalia.FakturaLib.Properties.Resources.refresh;
            this.refreshToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.refreshToolStripButton.Name = "refreshToolStripButton";
            this.refreshToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.refreshToolStripButton.Text = "Artikelliste aktualisieren";
            this.refreshToolStripButton.Click += new System.EventHandler(this.refreshToolStripButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripDropDownButton1
            // 
            this.toolStripDropDownButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDropDownButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newMaingroupToolStripMenuItem,
            this.newSubgroupToolStripMenuItem});
            this.toolStripDropDownButton1.Image = Vallalia.FakturaLib.Properties.Resources.NewFolderHS;
            this.toolStripDropDownButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
            this.toolStripDropDownButton1.Size = new System.Drawing.Size(29, 22);
            this.toolStripDropDownButton1.Text = "Artikelgruppe anlegen";
            this.toolStripDropDownButton1.DropDownOpening += new System.EventHandler(this.toolStripDropDownButton1_DropDownOpening);
            // 
            // newMaingroupToolStripMenuItem
            // 
            this.newMaingroupToolStripMenuItem.Name = "newMaingroupToolStripMenuItem";
            this.newMaingroupToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.newMaingroupToolStripMenuItem.Text = "Hauptgruppe anlegen";
            this.newMaingroupToolStripMenuItem.Click += new System.EventHandler(this.newMaingroupToolStripMenuItem_Click);
            // 
            // newSubgroupToolStripMenuItem
            // 
            this.newSubgroupToolStripMenuItem.Name = "newSubgroupToolStripMenuItem";
            this.newSubgroupToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.newSubgroupToolStripMenuItem.Text = "Untergruppe anlegen";
            this.newSubgroupToolStripMenuItem.Click += new System.EventHandler(this.newSubgroupToolStripMenuItem_Click);
            // 
            // makeHauptartikelgruppeToolStripButton
            // 
            this.makeHauptartikelgruppeToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.makeHauptartikelgruppeToolStripButton.Image = Vallalia.FakturaLib.Properties.Resources.GoToParentFolderHS;
            this.makeHauptartikelgruppeToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.makeHauptartikelgruppeToolStripButton.Name = "makeHauptartikelgruppeToolStripButton";
            this.makeHauptartikelgruppeToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.makeHauptartikelgruppeToolStripButton.Text = "Artikelgruppe zur Hauptartikelgruppe setzen";
            this.makeHauptartikelgruppeToolStripButton.Click += new System.EventHandler(this.makeHauptartikelgruppeToolStripButton_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // newToolStripButton
            // 
            this.newToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.newToolStripButton.Image = Vallalia.FakturaLib.Properties.Resources.NewDocumentHS;
            this.newToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.newToolStripButton.Name = "newToolStripButton";
            this.newToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.newToolStripButton.Text = "Neuen Artikel anlegen";
            this.newToolStripButton.Click += new System.EventHandler(this.newToolStripButton_Click);
            // 
            // editToolStripButton
            // 
            this.editToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.editToolStripButton.Image = Vallalia.FakturaLib.Properties.Resources.doc_edit;
            this.editToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.editToolStripButton.Name = "editToolStripButton";
            this.editToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.editToolStripButton.Text = "Artikel/Artikelgruppe bearbeiten";
            this.editToolStripButton.Click += new System.EventHandler(this.editToolStripButton_Click);
            // 
            // copyToolStripButton
            // 
            this.copyToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.copyToolStripButton.Image = Vallalia.FakturaLib.Properties.Resources.CopyHS;
            this.copyToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.copyToolStripButton.Name = "copyToolStripButton";
            this.copyToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.copyToolStripButton.Text = "Artikel kopieren";
            this.copyToolStripButton.Click += new System.EventHandler(this.copyToolStripButton_Click);
            // 
            // removeToolStripButton
            // 
            this.removeToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.removeToolStripButton.Image = Vallalia.FakturaLib.Properties.Resources.delete;
            this.removeToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.removeToolStripButton.Name = "removeToolStripButton";
            this.removeToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.removeToolStripButton.Text = "Artikel/Artikelgruppe entfernen";
            this.removeToolStripButton.Click += new System.EventHandler(this.removeToolStripButton_Click);
            // 
            // loadArtikelBackgroundWorker
            // 
            this.loadArtikelBackgroundWorker.WorkerReportsProgress = true;
            this.loadArtikelBackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.loadArtikelBackgroundWorker_DoWork);
            this.loadArtikelBackgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.loadArtikelBackgroundWorker_ProgressChanged);
            this.loadArtikelBackgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.loadArtikelBackgroundWorker_RunWorkerCompleted);
            // 
            // searchPanel
            // 
            this.searchPanel.BackColor = System.Drawing.SystemColors.Window;
            this.searchPanel.CueBanner = "Suchen";
            this.searchPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.searchPanel.Location = new System.Drawing.Point(0, 267);
            this.searchPanel.Name = "searchPanel";
            this.searchPanel.SelectionStart = 0;
            this.searchPanel.Size = new System.Drawing.Size(611, 20);
            this.searchPanel.TabIndex = 1;
            this.searchPanel.DoSearch += new System.EventHandler(this.searchPanel_DoSearch);
            // 
            // dragDropManager
            // 
            dragCtrl1.Control = this.artikelGrid;
            this.dragDropManager.DragControls.Add(dragCtrl1);
            dropCtrl1.Control = this.artikelGrid;
            this.dragDropManager.DropControls.Add(dropCtrl1);
            this.dragDropManager.ParentControl = this;
            this.dragDropManager.StartDragDrop += new System.EventHandler<Vallalia.ComponentModel.DragDropManager.StartDragDropEventArgs>(this.dragDropManager_StartDragDrop);
            this.dragDropManager.DropControlDragOver += new System.EventHandler<Vallalia.ComponentModel.DragDropManager.DropControlDragEventArgs>(this.dragDropManager_DropControlDragOver);
            this.dragDropManager.DropControlDragDrop += new System.EventHandler<Vallalia.ComponentModel.DragDropManager.DropControlDragEventArgs>(this.dragDropManager_DropControlDragDrop);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // ArtikelListControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.artikelGrid);
            this.Controls.Add(this.searchPanel);
            this.Controls.Add(this.artikelListToolStrip);
            this.Name = "ArtikelListControl";
            this.Size = new System.Drawing.Size(611, 287);
            ((System.ComponentModel.ISupportInitialize)(this.artikelGrid)).EndInit();
            this.artikelListToolStrip.ResumeLayout(false);
            this.artikelListToolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
