namespace DrariRia.Design
{
    internal partial class ZisAuswertungenDesignerForm
    {
        private System.Windows.Forms.SplitContainer splitContainer1;
        private Vallalia.Common.Controls.ProfessionalFlexGrid auswertungenGrid;
        private System.Windows.Forms.Panel allgemeinPanel;
        private System.Windows.Forms.Label bezeichnungLabel;
        private System.Windows.Forms.TextBox bezeichnungTextBox;
        private System.Windows.Forms.Panel buttonPanel;
        private System.Windows.Forms.Button saveButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Panel colPanel;
        private System.Windows.Forms.ToolStrip colToolStrip;
        private System.Windows.Forms.ToolStripButton addColToolStripButton;
        private System.Windows.Forms.ToolStripButton removeColToolStripButton;
        private DrariRia.Controls.Edit.EditKundeninfoControl.KundenInfoGrid auswertungColsGrid;
        private System.Windows.Forms.BindingSource auswertungenBindingSource;
        private Vallalia.Common.Controls.ToolStripEx auswertungenToolStrip;
        private System.Windows.Forms.ToolStripButton newAuswertungStripBn;
        private System.Windows.Forms.ToolStripButton removeAuswertungStripBn;
        private System.Windows.Forms.BindingSource auswertungBindingSource;
        private System.Windows.Forms.ErrorProvider auswertungenErrorProvider;
        private System.Windows.Forms.ErrorProvider auswertungErrorProvider;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton colMoveUpToolStripButton;
        private System.Windows.Forms.ToolStripButton colMoveDownToolStripButton;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ZisAuswertungenDesignerForm));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.auswertungenGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.auswertungenBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.colPanel = new System.Windows.Forms.Panel();
            this.auswertungColsGrid = new DrariRia.Controls.Edit.EditKundeninfoControl.KundenInfoGrid();
            this.colToolStrip = new System.Windows.Forms.ToolStrip();
            this.addColToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.removeColToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.colMoveUpToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.colMoveDownToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.allgemeinPanel = new System.Windows.Forms.Panel();
            this.bezeichnungLabel = new System.Windows.Forms.Label();
            this.bezeichnungTextBox = new System.Windows.Forms.TextBox();
            this.auswertungBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.saveButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.auswertungenToolStrip = new Vallalia.Common.Controls.ToolStripEx();
            this.newAuswertungStripBn = new System.Windows.Forms.ToolStripButton();
            this.removeAuswertungStripBn = new System.Windows.Forms.ToolStripButton();
            this.auswertungenErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.auswertungErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.auswertungenGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.auswertungenBindingSource)).BeginInit();
            this.colPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.auswertungColsGrid)).BeginInit();
            this.colToolStrip.SuspendLayout();
            this.allgemeinPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.auswertungBindingSource)).BeginInit();
            this.buttonPanel.SuspendLayout();
            this.auswertungenToolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.auswertungenErrorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.auswertungErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 25);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.auswertungenGrid);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.colPanel);
            this.splitContainer1.Panel2.Controls.Add(this.allgemeinPanel);
            this.splitContainer1.Size = new System.Drawing.Size(729, 412);
            this.splitContainer1.SplitterDistance = 243;
            this.splitContainer1.TabIndex = 0;
            // 
            // auswertungenGrid
            // 
            this.auswertungenGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.auswertungenGrid.AllowEditing = false;
            this.auswertungenGrid.AutoGenerateColumns = false;
            this.auswertungenGrid.ColumnInfo = "1,0,0,0,0,85,Columns:0{Width:77;Name:\"Bezeichnung\";Caption:\"Bezeichnung\";Style:\"TextAlign:LeftCenter;\";StyleFixed:\"TextAlign:LeftCenter;\";}\t";
            this.auswertungenGrid.DataSource = this.auswertungenBindingSource;
            this.auswertungenGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.auswertungenGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.auswertungenGrid.ExtendLastCol = true;
            this.auswertungenGrid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.auswertungenGrid.Location = new System.Drawing.Point(0, 0);
            this.auswertungenGrid.Name = "auswertungenGrid";
            this.auswertungenGrid.Rows.Count = 1;
            this.auswertungenGrid.Rows.DefaultSize = 17;
            this.auswertungenGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.auswertungenGrid.ShowErrors = true;
            this.auswertungenGrid.Size = new System.Drawing.Size(243, 412);
            this.auswertungenGrid.StyleInfo = resources.GetString("auswertungenGrid.StyleInfo");
            this.auswertungenGrid.TabIndex = 2;
            this.auswertungenGrid.SelChange += new System.EventHandler(this.auswertungenGrid_SelChange);
            // 
            // colPanel
            // 
            this.colPanel.Controls.Add(this.auswertungColsGrid);
            this.colPanel.Controls.Add(this.colToolStrip);
            this.colPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.colPanel.Location = new System.Drawing.Point(0, 45);
            this.colPanel.Name = "colPanel";
            this.colPanel.Size = new System.Drawing.Size(482, 367);
            this.colPanel.TabIndex = 1;
            // 
            // auswertungColsGrid
            // 
            this.auswertungColsGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.auswertungColsGrid.AutoGenerateColumns = false;
            this.auswertungColsGrid.ColumnInfo = resources.GetString("auswertungColsGrid.ColumnInfo");
            this.auswertungColsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.auswertungColsGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.auswertungColsGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.auswertungColsGrid.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.auswertungColsGrid.Location = new System.Drawing.Point(0, 25);
            this.auswertungColsGrid.Name = "auswertungColsGrid";
            this.auswertungColsGrid.ReselectWithRightMouse = true;
            this.auswertungColsGrid.Rows.Count = 1;
            this.auswertungColsGrid.Rows.DefaultSize = 17;
            this.auswertungColsGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.auswertungColsGrid.ShowButtons = C1.Win.C1FlexGrid.ShowButtonsEnum.Always;
            this.auswertungColsGrid.ShowErrors = true;
            this.auswertungColsGrid.Size = new System.Drawing.Size(482, 342);
            this.auswertungColsGrid.StyleInfo = resources.GetString("auswertungColsGrid.StyleInfo");
            this.auswertungColsGrid.TabIndex = 5;
            this.auswertungColsGrid.Tree.Column = 1;
            this.auswertungColsGrid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.Complete;
            this.auswertungColsGrid.AfterResizeColumn += new C1.Win.C1FlexGrid.RowColEventHandler(this.auswertungColsGrid_AfterResizeColumn);
            this.auswertungColsGrid.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.auswertungColsGrid_BeforeEdit);
            this.auswertungColsGrid.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.auswertungColsGrid_AfterEdit);
            this.auswertungColsGrid.SizeChanged += new System.EventHandler(this.auswertungColsGrid_SizeChanged);
            this.auswertungColsGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.auswertungColsGrid_MouseDoubleClick);
            // 
            // colToolStrip
            // 
            this.colToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.colToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addColToolStripButton,
            this.removeColToolStripButton,
            this.toolStripSeparator1,
            this.colMoveUpToolStripButton,
            this.colMoveDownToolStripButton});
            this.colToolStrip.Location = new System.Drawing.Point(0, 0);
            this.colToolStrip.Name = "colToolStrip";
            this.colToolStrip.Size = new System.Drawing.Size(482, 25);
            this.colToolStrip.TabIndex = 0;
            this.colToolStrip.Text = "toolStrip1";
            // 
            // addColToolStripButton
            // 
            this.addColToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.addColToolStripButton.Image = Images.cp_add;
            this.addColToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addColToolStripButton.Name = "addColToolStripButton";
            this.addColToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.addColToolStripButton.Text = "Spalte hinzufügen";
            this.addColToolStripButton.Click += new System.EventHandler(this.addColToolStripButton_Click);
            // 
            // removeColToolStripButton
            // 
            this.removeColToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.removeColToolStripButton.Image = Images.cp_delete;
            this.removeColToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.removeColToolStripButton.Name = "removeColToolStripButton";
            this.removeColToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.removeColToolStripButton.Text = "Spalte entfernen";
            this.removeColToolStripButton.Click += new System.EventHandler(this.removeColToolStripButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // colMoveUpToolStripButton
            // 
            this.colMoveUpToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.colMoveUpToolStripButton.Image = Images.arrow_up;
            this.colMoveUpToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.colMoveUpToolStripButton.Name = "colMoveUpToolStripButton";
            this.colMoveUpToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.colMoveUpToolStripButton.Text = "Verschiebt die Spalte um eine Stelle nach oben";
            this.colMoveUpToolStripButton.Click += new System.EventHandler(this.colMoveUpToolStripButton_Click);
            // 
            // colMoveDownToolStripButton
            // 
            this.colMoveDownToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.colMoveDownToolStripButton.Image = Images.arrow_down;
            this.colMoveDownToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.colMoveDownToolStripButton.Name = "colMoveDownToolStripButton";
            this.colMoveDownToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.colMoveDownToolStripButton.Text = "Verschiebt die Spalte um eine Stelle nach unten";
            this.colMoveDownToolStripButton.Click += new System.EventHandler(this.colMoveDownToolStripButton_Click);
            // 
            // allgemeinPanel
            // 
            this.allgemeinPanel.Controls.Add(this.bezeichnungLabel);
            this.allgemeinPanel.Controls.Add(this.bezeichnungTextBox);
            this.allgemeinPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.allgemeinPanel.Location = new System.Drawing.Point(0, 0);
            this.allgemeinPanel.Name = "allgemeinPanel";
            this.allgemeinPanel.Size = new System.Drawing.Size(482, 45);
            this.allgemeinPanel.TabIndex = 0;
            // 
            // bezeichnungLabel
            // 
            this.bezeichnungLabel.AutoSize = true;
            this.bezeichnungLabel.Location = new System.Drawing.Point(3, 15);
            this.bezeichnungLabel.Name = "bezeichnungLabel";
            this.bezeichnungLabel.Size = new System.Drawing.Size(69, 13);
            this.bezeichnungLabel.TabIndex = 1;
            this.bezeichnungLabel.Text = "Bezeichnung";
            // 
            // bezeichnungTextBox
            // 
            this.bezeichnungTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.auswertungBindingSource, "Bezeichnung", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.auswertungErrorProvider.SetIconAlignment(this.bezeichnungTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.bezeichnungTextBox.Location = new System.Drawing.Point(92, 12);
            this.bezeichnungTextBox.MaxLength = 250;
            this.bezeichnungTextBox.Name = "bezeichnungTextBox";
            this.bezeichnungTextBox.Size = new System.Drawing.Size(210, 20);
            this.bezeichnungTextBox.TabIndex = 0;
            // 
            // auswertungBindingSource
            // 
            this.auswertungBindingSource.DataSource = typeof(KundeninfoAuswertung);
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.saveButton);
            this.buttonPanel.Controls.Add(this.cancelButton);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonPanel.Location = new System.Drawing.Point(0, 437);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new System.Drawing.Size(729, 47);
            this.buttonPanel.TabIndex = 2;
            // 
            // saveButton
            // 
            this.saveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.saveButton.AutoSize = true;
            this.saveButton.Location = new System.Drawing.Point(558, 12);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(78, 23);
            this.saveButton.TabIndex = 0;
            this.saveButton.Text = "Speichern";
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.AutoSize = true;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(642, 12);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 0;
            this.cancelButton.Text = "Abbrechen";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // auswertungenToolStrip
            // 
            this.auswertungenToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.auswertungenToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newAuswertungStripBn,
            this.removeAuswertungStripBn});
            this.auswertungenToolStrip.Location = new System.Drawing.Point(0, 0);
            this.auswertungenToolStrip.Name = "auswertungenToolStrip";
            this.auswertungenToolStrip.Size = new System.Drawing.Size(729, 25);
            this.auswertungenToolStrip.TabIndex = 3;
            this.auswertungenToolStrip.Text = "toolStripEx1";
            // 
            // newAuswertungStripBn
            // 
            this.newAuswertungStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.newAuswertungStripBn.Image = Images.doc_add;
            this.newAuswertungStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.newAuswertungStripBn.Name = "newAuswertungStripBn";
            this.newAuswertungStripBn.Size = new System.Drawing.Size(23, 22);
            this.newAuswertungStripBn.Text = "Neue Auswertung erstellen";
            this.newAuswertungStripBn.Click += new System.EventHandler(this.newAuswertungStripBn_Click);
            // 
            // removeAuswertungStripBn
            // 
            this.removeAuswertungStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.removeAuswertungStripBn.Image = Images.doc_delete;
            this.removeAuswertungStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.removeAuswertungStripBn.Name = "removeAuswertungStripBn";
            this.removeAuswertungStripBn.Size = new System.Drawing.Size(23, 22);
            this.removeAuswertungStripBn.Text = "Auswertung entfernen";
            this.removeAuswertungStripBn.Click += new System.EventHandler(this.removeAuswertungStripBn_Click);
            // 
            // auswertungenErrorProvider
            // 
            this.auswertungenErrorProvider.ContainerControl = this;
            this.auswertungenErrorProvider.DataSource = this.auswertungenBindingSource;
            // 
            // auswertungErrorProvider
            // 
            this.auswertungErrorProvider.ContainerControl = this;
            this.auswertungErrorProvider.DataSource = this.auswertungBindingSource;
            // 
            // ZisAuswertungenDesignerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(729, 484);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.auswertungenToolStrip);
            this.Controls.Add(this.buttonPanel);
            this.MinimumSize = new System.Drawing.Size(480, 275);
            this.Name = "ZisAuswertungenDesignerForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ZIS - Zentrales Informationssystem - Auswertungen Designer";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.auswertungenGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.auswertungenBindingSource)).EndInit();
            this.colPanel.ResumeLayout(false);
            this.colPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.auswertungColsGrid)).EndInit();
            this.colToolStrip.ResumeLayout(false);
            this.colToolStrip.PerformLayout();
            this.allgemeinPanel.ResumeLayout(false);
            this.allgemeinPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.auswertungBindingSource)).EndInit();
            this.buttonPanel.ResumeLayout(false);
            this.buttonPanel.PerformLayout();
            this.auswertungenToolStrip.ResumeLayout(false);
            this.auswertungenToolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.auswertungenErrorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.auswertungErrorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
