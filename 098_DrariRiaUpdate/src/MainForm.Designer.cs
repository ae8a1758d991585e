namespace DrariRia.Update
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem dateiToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem beendenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem infoToolStripMenuItem;
        private System.Windows.Forms.ToolStripProgressBar progBar;
        private System.Windows.Forms.ToolStripStatusLabel statusLabel;
        private Vallalia.Common.Controls.ProfessionalFlexGrid menuGrid;
        private Vallalia.Common.Controls.SelectionContextMenuStrip selectionContextMenuStrip;
        private System.Windows.Forms.Button aktualisierenBn;
        private System.Windows.Forms.Button beendenBn;
        private System.Windows.Forms.ToolStripMenuItem aktualisierenToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.Button allSelBn;
        private System.Windows.Forms.Button allNonSellBn;
        private System.ComponentModel.BackgroundWorker backGroundW1;
        private System.Windows.Forms.BindingSource bindingSource;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.progBar = new System.Windows.Forms.ToolStripProgressBar();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.dateiToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aktualisierenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.beendenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.infoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.selectionContextMenuStrip = new Vallalia.Common.Controls.SelectionContextMenuStrip(this.components);
            this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.aktualisierenBn = new System.Windows.Forms.Button();
            this.beendenBn = new System.Windows.Forms.Button();
            this.allSelBn = new System.Windows.Forms.Button();
            this.allNonSellBn = new System.Windows.Forms.Button();
            this.backGroundW1 = new System.ComponentModel.BackgroundWorker();
            this.statusStrip.SuspendLayout();
            this.menuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.menuGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel,
            this.progBar});
            this.statusStrip.Location = new System.Drawing.Point(0, 439);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(484, 22);
            this.statusStrip.TabIndex = 6;
            this.statusStrip.Text = "statusStrip1";
            // 
            // statusLabel
            // 
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(367, 17);
            this.statusLabel.Spring = true;
            this.statusLabel.Text = "     ";
            this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // progBar
            // 
            this.progBar.Name = "progBar";
            this.progBar.Size = new System.Drawing.Size(100, 16);
            this.progBar.Step = 2;
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dateiToolStripMenuItem,
            this.toolStripMenuItem1});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(484, 24);
            this.menuStrip.TabIndex = 0;
            this.menuStrip.Text = "menuStrip1";
            // 
            // dateiToolStripMenuItem
            // 
            this.dateiToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aktualisierenToolStripMenuItem,
            this.toolStripSeparator1,
            this.beendenToolStripMenuItem});
            this.dateiToolStripMenuItem.Name = "dateiToolStripMenuItem";
            this.dateiToolStripMenuItem.Size = new System.Drawing.Size(46, 20);
            this.dateiToolStripMenuItem.Text = "&Datei";
            // 
            // aktualisierenToolStripMenuItem
            // 
            this.aktualisierenToolStripMenuItem.Name = "aktualisierenToolStripMenuItem";
            this.aktualisierenToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
            this.aktualisierenToolStripMenuItem.Text = "&Aktualisieren";
            this.aktualisierenToolStripMenuItem.Click += new System.EventHandler(this.aktualisierenBn_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(139, 6);
            // 
            // beendenToolStripMenuItem
            // 
            this.beendenToolStripMenuItem.Name = "beendenToolStripMenuItem";
            this.beendenToolStripMenuItem.Size = new System.Drawing.Size(142, 22);
            this.beendenToolStripMenuItem.Text = "Be&enden";
            this.beendenToolStripMenuItem.Click += new System.EventHandler(this.beendenBn_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.infoToolStripMenuItem});
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(24, 20);
            this.toolStripMenuItem1.Text = "&?";
            // 
            // infoToolStripMenuItem
            // 
            this.infoToolStripMenuItem.Name = "infoToolStripMenuItem";
            this.infoToolStripMenuItem.Size = new System.Drawing.Size(95, 22);
            this.infoToolStripMenuItem.Text = "&Info";
            this.infoToolStripMenuItem.Click += new System.EventHandler(this.infoToolStripMenuItem_Click);
            // 
            // menuGrid
            // 
            this.menuGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.menuGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.menuGrid.AutoGenerateColumns = false;
            this.menuGrid.AutoResize = false;
            this.menuGrid.ColumnInfo = resources.GetString("menuGrid.ColumnInfo");
            this.menuGrid.ContextMenuStrip = this.selectionContextMenuStrip;
            this.menuGrid.DataSource = this.bindingSource;
            this.menuGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.menuGrid.ExtendLastCol = true;
            this.menuGrid.Location = new System.Drawing.Point(12, 30);
            this.menuGrid.Name = "menuGrid";
            this.menuGrid.Rows.Count = 0;
            this.menuGrid.Rows.DefaultSize = 17;
            this.menuGrid.Rows.Fixed = 0;
            this.menuGrid.Rows.MinSize = 20;
            this.menuGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            this.menuGrid.Size = new System.Drawing.Size(460, 377);
            this.menuGrid.StyleInfo = resources.GetString("menuGrid.StyleInfo");
            this.menuGrid.TabIndex = 1;
            // 
            // selectionContextMenuStrip
            // 
            this.selectionContextMenuStrip.Name = "selectionContextMenuStrip";
            this.selectionContextMenuStrip.Size = new System.Drawing.Size(258, 98);
            // 
            // bindingSource
            // 
            this.bindingSource.DataSource = typeof(UpdateMenu);
            // 
            // aktualisierenBn
            // 
            this.aktualisierenBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.aktualisierenBn.Location = new System.Drawing.Point(304, 413);
            this.aktualisierenBn.Name = "aktualisierenBn";
            this.aktualisierenBn.Size = new System.Drawing.Size(90, 23);
            this.aktualisierenBn.TabIndex = 4;
            this.aktualisierenBn.Text = "&Aktualisieren";
            this.aktualisierenBn.UseVisualStyleBackColor = true;
            this.aktualisierenBn.Click += new System.EventHandler(this.aktualisierenBn_Click);
            // 
            // beendenBn
            // 
            this.beendenBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.beendenBn.Location = new System.Drawing.Point(397, 413);
            this.beendenBn.Name = "beendenBn";
            this.beendenBn.Size = new System.Drawing.Size(75, 23);
            this.beendenBn.TabIndex = 5;
            this.beendenBn.Text = "Be&enden";
            this.beendenBn.UseVisualStyleBackColor = true;
            this.beendenBn.Click += new System.EventHandler(this.beendenBn_Click);
            // 
            // allSelBn
            // 
            this.allSelBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.allSelBn.Location = new System.Drawing.Point(12, 413);
            this.allSelBn.Name = "allSelBn";
            this.allSelBn.Size = new System.Drawing.Size(101, 23);
            this.allSelBn.TabIndex = 2;
            this.allSelBn.TabStop = false;
            this.allSelBn.Text = "alle aus&wählen";
            this.allSelBn.UseVisualStyleBackColor = true;
            this.allSelBn.Click += new System.EventHandler(this.allSelBn_Click);
            // 
            // allNonSellBn
            // 
            this.allNonSellBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.allNonSellBn.Location = new System.Drawing.Point(119, 413);
            this.allNonSellBn.Name = "allNonSellBn";
            this.allNonSellBn.Size = new System.Drawing.Size(101, 23);
            this.allNonSellBn.TabIndex = 3;
            this.allNonSellBn.TabStop = false;
            this.allNonSellBn.Text = "alle a&bwählen";
            this.allNonSellBn.UseVisualStyleBackColor = true;
            this.allNonSellBn.Click += new System.EventHandler(this.allNonSellBn_Click);
            // 
            // backGroundW1
            // 
            this.backGroundW1.WorkerReportsProgress = true;
            this.backGroundW1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backGroundW1_DoWork);
            this.backGroundW1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backGroundW1_ProgressChanged);
            this.backGroundW1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backGroundW1_RunWorkerCompleted);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 461);
            this.Controls.Add(this.allSelBn);
            this.Controls.Add(this.allNonSellBn);
            this.Controls.Add(this.beendenBn);
            this.Controls.Add(this.aktualisierenBn);
            this.Controls.Add(this.menuGrid);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.menuStrip);
            this.MainMenuStrip = this.menuStrip;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(500, 500);
            this.Name = "MainForm";
            this.Text = "Aktualisierung der zentralen Stammdaten";
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.menuGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
