namespace DrariRia.Design
{
    partial class PersonenkontenListForm
    {
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PersonenkontenListForm));
            this.debitorenGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.debitorenBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.debitorenPanel = new System.Windows.Forms.Panel();
            this.debitorenLabel = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.kreditorenPanel = new System.Windows.Forms.Panel();
            this.kreditorenGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.kreditorenBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.kreditorenLabel = new System.Windows.Forms.Label();
            this.toolStripEx = new Vallalia.Common.Controls.ToolStripEx();
            this.addPersonenkontoStripBn = new System.Windows.Forms.ToolStripSplitButton();
            this.newDebitorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newKreditorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.editStripBn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.removeStripBn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.syncVorprogSettingsStripBn = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.debitorenGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.debitorenBindingSource)).BeginInit();
            this.debitorenPanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.kreditorenPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kreditorenGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kreditorenBindingSource)).BeginInit();
            this.toolStripEx.SuspendLayout();
            this.SuspendLayout();
            // 
            // debitorenGrid
            // 
            this.debitorenGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.debitorenGrid.AllowEditing = false;
            this.debitorenGrid.AutoGenerateColumns = false;
            this.debitorenGrid.AutoResize = false;
            this.debitorenGrid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromCursor;
            this.debitorenGrid.ColumnInfo = resources.GetString("debitorenGrid.ColumnInfo");
            this.debitorenGrid.DataSource = this.debitorenBindingSource;
            this.debitorenGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.debitorenGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.debitorenGrid.ExtendLastCol = true;
            this.debitorenGrid.HighLight = C1.Win.C1FlexGrid.HighLightEnum.WithFocus;
            this.debitorenGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.debitorenGrid.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.debitorenGrid.Location = new System.Drawing.Point(0, 23);
            this.debitorenGrid.Name = "debitorenGrid";
            this.debitorenGrid.ReselectWithRightMouse = true;
            this.debitorenGrid.Rows.Count = 1;
            this.debitorenGrid.Rows.DefaultSize = 17;
            this.debitorenGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            this.debitorenGrid.ShowErrors = true;
            this.debitorenGrid.Size = new System.Drawing.Size(257, 316);
            this.debitorenGrid.StyleInfo = resources.GetString("debitorenGrid.StyleInfo");
            this.debitorenGrid.TabIndex = 2;
            this.debitorenGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.DebitorenGrid_MouseDoubleClick);
            // 
            // debitorenPanel
            // 
            this.debitorenPanel.Controls.Add(this.debitorenGrid);
            this.debitorenPanel.Controls.Add(this.debitorenLabel);
            this.debitorenPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.debitorenPanel.Location = new System.Drawing.Point(3, 3);
            this.debitorenPanel.Name = "debitorenPanel";
            this.debitorenPanel.Size = new System.Drawing.Size(257, 339);
            this.debitorenPanel.TabIndex = 3;
            // 
            // debitorenLabel
            // 
            this.debitorenLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.debitorenLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.debitorenLabel.Location = new System.Drawing.Point(0, 0);
            this.debitorenLabel.Name = "debitorenLabel";
            this.debitorenLabel.Size = new System.Drawing.Size(257, 23);
            this.debitorenLabel.TabIndex = 3;
            this.debitorenLabel.Text = "Debitoren";
            this.debitorenLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.kreditorenPanel, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.debitorenPanel, 0, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(12, 28);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(527, 345);
            this.tableLayoutPanel1.TabIndex = 4;
            // 
            // kreditorenPanel
            // 
            this.kreditorenPanel.Controls.Add(this.kreditorenGrid);
            this.kreditorenPanel.Controls.Add(this.kreditorenLabel);
            this.kreditorenPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kreditorenPanel.Location = new System.Drawing.Point(266, 3);
            this.kreditorenPanel.Name = "kreditorenPanel";
            this.kreditorenPanel.Size = new System.Drawing.Size(258, 339);
            this.kreditorenPanel.TabIndex = 4;
            // 
            // kreditorenGrid
            // 
            this.kreditorenGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.kreditorenGrid.AllowEditing = false;
            this.kreditorenGrid.AutoGenerateColumns = false;
            this.kreditorenGrid.AutoResize = false;
            this.kreditorenGrid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromCursor;
            this.kreditorenGrid.ColumnInfo = resources.GetString("kreditorenGrid.ColumnInfo");
            this.kreditorenGrid.DataSource = this.kreditorenBindingSource;
            this.kreditorenGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kreditorenGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.kreditorenGrid.ExtendLastCol = true;
            this.kreditorenGrid.HighLight = C1.Win.C1FlexGrid.HighLightEnum.WithFocus;
            this.kreditorenGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.kreditorenGrid.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.kreditorenGrid.Location = new System.Drawing.Point(0, 23);
            this.kreditorenGrid.Name = "kreditorenGrid";
            this.kreditorenGrid.ReselectWithRightMouse = true;
            this.kreditorenGrid.Rows.Count = 1;
            this.kreditorenGrid.Rows.DefaultSize = 17;
            this.kreditorenGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            this.kreditorenGrid.ShowErrors = true;
            this.kreditorenGrid.Size = new System.Drawing.Size(258, 316);
            this.kreditorenGrid.StyleInfo = resources.GetString("kreditorenGrid.StyleInfo");
            this.kreditorenGrid.TabIndex = 2;
            this.kreditorenGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.KreditorenGrid_MouseDoubleClick);
            // 
            // kreditorenLabel
            // 
            this.kreditorenLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.kreditorenLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.kreditorenLabel.Location = new System.Drawing.Point(0, 0);
            this.kreditorenLabel.Name = "kreditorenLabel";
            this.kreditorenLabel.Size = new System.Drawing.Size(258, 23);
            this.kreditorenLabel.TabIndex = 3;
            this.kreditorenLabel.Text = "Kreditoren";
            this.kreditorenLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripEx
            // 
            this.toolStripEx.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripEx.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addPersonenkontoStripBn,
            this.toolStripSeparator3,
            this.editStripBn,
            this.toolStripSeparator2,
            this.removeStripBn,
            this.toolStripSeparator1,
            this.syncVorprogSettingsStripBn});
            this.toolStripEx.Location = new System.Drawing.Point(0, 0);
            this.toolStripEx.Name = "toolStripEx";
            this.toolStripEx.Size = new System.Drawing.Size(551, 25);
            this.toolStripEx.TabIndex = 5;
            this.toolStripEx.Text = "toolStripEx1";
            // 
            // addPersonenkontoStripBn
            // 
            this.addPersonenkontoStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.addPersonenkontoStripBn.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newDebitorToolStripMenuItem,
            this.newKreditorToolStripMenuItem});
            this.addPersonenkontoStripBn.Image = global::Vallalia.Properties.Resources.NewDocument;
            this.addPersonenkontoStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addPersonenkontoStripBn.Name = "addPersonenkontoStripBn";
            this.addPersonenkontoStripBn.Size = new System.Drawing.Size(32, 22);
            this.addPersonenkontoStripBn.Text = "Neuanlage Personenkonto";
            this.addPersonenkontoStripBn.ButtonClick += new System.EventHandler(this.AddPersonenkontoStripBn_ButtonClick);
            // 
            // newDebitorToolStripMenuItem
            // 
            this.newDebitorToolStripMenuItem.Name = "newDebitorToolStripMenuItem";
            this.newDebitorToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.newDebitorToolStripMenuItem.Text = "Neuanlage Debitor";
            this.newDebitorToolStripMenuItem.Click += new System.EventHandler(this.NewDebitorToolStripMenuItem_Click);
            // 
            // newKreditorToolStripMenuItem
            // 
            this.newKreditorToolStripMenuItem.Name = "newKreditorToolStripMenuItem";
            this.newKreditorToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
            this.newKreditorToolStripMenuItem.Text = "Neuanlage Kreditor";
            this.newKreditorToolStripMenuItem.Click += new System.EventHandler(this.NewKreditorToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // editStripBn
            // 
            this.editStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.editStripBn.Image = global::Vallalia.Properties.Resources.doc_edit;
            this.editStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.editStripBn.Name = "editStripBn";
            this.editStripBn.Size = new System.Drawing.Size(23, 22);
            this.editStripBn.Text = "Ausgewähltes Personenkonto bearbeiten";
            this.editStripBn.Click += new System.EventHandler(this.EditStripBn_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // removeStripBn
            // 
            this.removeStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.removeStripBn.Image = global::Vallalia.Properties.Resources.Delete;
            this.removeStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.removeStripBn.Name = "removeStripBn";
            this.removeStripBn.Size = new System.Drawing.Size(23, 22);
            this.removeStripBn.Text = "Ausgewählte Personenkonten löschen";
            this.removeStripBn.Click += new System.EventHandler(this.RemoveStripBn_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // syncVorprogSettingsStripBn
            // 
            this.syncVorprogSettingsStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.syncVorprogSettingsStripBn.Image = global::Vallalia.Properties.Resources.sync;
            this.syncVorprogSettingsStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.syncVorprogSettingsStripBn.Name = "syncVorprogSettingsStripBn";
            this.syncVorprogSettingsStripBn.Size = new System.Drawing.Size(23, 22);
            this.syncVorprogSettingsStripBn.Text = "Übernahme Einstellungen aus Vorprogramm";
            this.syncVorprogSettingsStripBn.Click += new System.EventHandler(this.SyncVorprogSettingsStripBn_Click);
            // 
            // PersonenkontenListForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(551, 385);
            this.Controls.Add(this.toolStripEx);
            this.Controls.Add(this.tableLayoutPanel1);
            this.MinimumSize = new System.Drawing.Size(520, 245);
            this.Name = "PersonenkontenListForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Personenkonten";
            ((System.ComponentModel.ISupportInitialize)(this.debitorenGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.debitorenBindingSource)).EndInit();
            this.debitorenPanel.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.kreditorenPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kreditorenGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kreditorenBindingSource)).EndInit();
            this.toolStripEx.ResumeLayout(false);
            this.toolStripEx.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Vallalia.Common.Controls.ProfessionalFlexGrid debitorenGrid;
        private System.Windows.Forms.Panel debitorenPanel;
        private System.Windows.Forms.Label debitorenLabel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel kreditorenPanel;
        private Vallalia.Common.Controls.ProfessionalFlexGrid kreditorenGrid;
        private System.Windows.Forms.Label kreditorenLabel;
        private System.Windows.Forms.BindingSource debitorenBindingSource;
        private System.Windows.Forms.BindingSource kreditorenBindingSource;
        private Vallalia.Common.Controls.ToolStripEx toolStripEx;
        private System.Windows.Forms.ToolStripButton editStripBn;
        private System.Windows.Forms.ToolStripButton removeStripBn;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton syncVorprogSettingsStripBn;
        private System.Windows.Forms.ToolStripSplitButton addPersonenkontoStripBn;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem newDebitorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newKreditorToolStripMenuItem;
    }
}
