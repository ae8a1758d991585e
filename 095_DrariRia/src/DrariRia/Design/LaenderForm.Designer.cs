namespace DrariRia.Design
{
    partial class LaenderForm
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LaenderForm));
			this.splitContainer = new System.Windows.Forms.SplitContainer();
			this.laenderGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.neuesLandAnlegenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.landBearbeitenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.ausgewähltesLandLöschenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStrip = new Vallalia.Common.Controls.ToolStripEx();
			this.addLandStripBn = new System.Windows.Forms.ToolStripButton();
			this.editLandStripBn = new System.Windows.Forms.ToolStripButton();
			this.editCancelLandStripBn = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.saveLandStripBn = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.removeLandStripBn = new System.Windows.Forms.ToolStripButton();
			this.buttonPanel = new System.Windows.Forms.Panel();
			this.saveButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.editLandControl = new DrariRia.Controls.Edit.EditLandControl();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.laenderGrid)).BeginInit();
			this.contextMenuStrip.SuspendLayout();
			this.toolStrip.SuspendLayout();
			this.buttonPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer
			// 
			this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer.Location = new System.Drawing.Point(0, 25);
			this.splitContainer.Name = "splitContainer";
			// 
			// splitContainer.Panel1
			// 
			this.splitContainer.Panel1.Controls.Add(this.laenderGrid);
			// 
			// splitContainer.Panel2
			// 
			this.splitContainer.Panel2.AutoScroll = true;
			this.splitContainer.Panel2.Controls.Add(this.editLandControl);
			this.splitContainer.Size = new System.Drawing.Size(984, 638);
			this.splitContainer.SplitterDistance = 326;
			this.splitContainer.TabIndex = 0;
			// 
			// laenderGrid
			// 
			this.laenderGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.laenderGrid.AllowEditing = false;
			this.laenderGrid.AutoGenerateColumns = false;
			this.laenderGrid.ColumnInfo = "2,0,0,0,0,85,Columns:0{Name:\"ISOCode2\";Caption:\"ISO\";}\t1{Name:\"Name\";Caption:\"" +
    "Name\";}\t";
			this.laenderGrid.ContextMenuStrip = this.contextMenuStrip;
			this.laenderGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.laenderGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			this.laenderGrid.ExtendLastCol = true;
			this.laenderGrid.Location = new System.Drawing.Point(0, 0);
			this.laenderGrid.Name = "laenderGrid";
			this.laenderGrid.ReselectWithRightMouse = true;
			this.laenderGrid.Rows.Count = 1;
			this.laenderGrid.Rows.DefaultSize = 17;
			this.laenderGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
			this.laenderGrid.Size = new System.Drawing.Size(326, 638);
			this.laenderGrid.StyleInfo = resources.GetString("laenderGrid.StyleInfo");
			this.laenderGrid.TabIndex = 0;
			this.laenderGrid.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.laenderGrid_AfterSelChange);
			this.laenderGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.laenderGrid_MouseDoubleClick);
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.neuesLandAnlegenToolStripMenuItem,
            this.landBearbeitenToolStripMenuItem,
            this.toolStripSeparator3,
            this.ausgewähltesLandLöschenToolStripMenuItem});
			this.contextMenuStrip.Name = "contextMenuStrip";
			this.contextMenuStrip.Size = new System.Drawing.Size(182, 76);
			// 
			// neuesLandAnlegenToolStripMenuItem
			// 
			this.neuesLandAnlegenToolStripMenuItem.Image = global::Vallalia.Properties.Resources.NewDocument;
			this.neuesLandAnlegenToolStripMenuItem.Name = "neuesLandAnlegenToolStripMenuItem";
			this.neuesLandAnlegenToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
			this.neuesLandAnlegenToolStripMenuItem.Text = "Neues Land anlegen";
			this.neuesLandAnlegenToolStripMenuItem.Click += new System.EventHandler(this.addLandStripBn_Click);
			// 
			// landBearbeitenToolStripMenuItem
			// 
			this.landBearbeitenToolStripMenuItem.Image = global::Vallalia.Properties.Resources.doc_edit;
			this.landBearbeitenToolStripMenuItem.Name = "landBearbeitenToolStripMenuItem";
			this.landBearbeitenToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
			this.landBearbeitenToolStripMenuItem.Text = "Land bearbeiten";
			this.landBearbeitenToolStripMenuItem.Click += new System.EventHandler(this.editLandStripBn_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(178, 6);
			// 
			// ausgewähltesLandLöschenToolStripMenuItem
			// 
			this.ausgewähltesLandLöschenToolStripMenuItem.Image = global::Vallalia.Properties.Resources.Delete;
			this.ausgewähltesLandLöschenToolStripMenuItem.Name = "ausgewähltesLandLöschenToolStripMenuItem";
			this.ausgewähltesLandLöschenToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
			this.ausgewähltesLandLöschenToolStripMenuItem.Text = "Land entfernen";
			this.ausgewähltesLandLöschenToolStripMenuItem.Click += new System.EventHandler(this.removeLandStripBn_Click);
			// 
			// toolStrip
			// 
			this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addLandStripBn,
            this.editLandStripBn,
            this.editCancelLandStripBn,
            this.toolStripSeparator1,
            this.saveLandStripBn,
            this.toolStripSeparator2,
            this.removeLandStripBn});
			this.toolStrip.Location = new System.Drawing.Point(0, 0);
			this.toolStrip.Name = "toolStrip";
			this.toolStrip.Size = new System.Drawing.Size(984, 25);
			this.toolStrip.TabIndex = 6;
			this.toolStrip.Text = "toolStrip1";
			// 
			// addLandStripBn
			// 
			this.addLandStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.addLandStripBn.Image = global::Vallalia.Properties.Resources.NewDocument;
			this.addLandStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.addLandStripBn.Name = "addLandStripBn";
			this.addLandStripBn.Size = new System.Drawing.Size(23, 22);
			this.addLandStripBn.Text = "Neues Land anlegen";
			this.addLandStripBn.Click += new System.EventHandler(this.addLandStripBn_Click);
			// 
			// editLandStripBn
			// 
			this.editLandStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.editLandStripBn.Image = global::Vallalia.Properties.Resources.doc_edit;
			this.editLandStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.editLandStripBn.Name = "editLandStripBn";
			this.editLandStripBn.Size = new System.Drawing.Size(23, 22);
			this.editLandStripBn.Text = "Land bearbeiten";
			this.editLandStripBn.Click += new System.EventHandler(this.editLandStripBn_Click);
			// 
			// editCancelLandStripBn
			// 
			this.editCancelLandStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.editCancelLandStripBn.Image = global::Vallalia.Properties.Resources.doc_editCancel;
			this.editCancelLandStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.editCancelLandStripBn.Name = "editCancelLandStripBn";
			this.editCancelLandStripBn.Size = new System.Drawing.Size(23, 22);
			this.editCancelLandStripBn.Text = "Die aktuelle Bearbeitung abbrechen";
			this.editCancelLandStripBn.Click += new System.EventHandler(this.editCancelLandStripBn_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// saveLandStripBn
			// 
			this.saveLandStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.saveLandStripBn.Image = global::Vallalia.Properties.Resources.doc_save;
			this.saveLandStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.saveLandStripBn.Name = "saveLandStripBn";
			this.saveLandStripBn.Size = new System.Drawing.Size(23, 22);
			this.saveLandStripBn.Text = "Änderungen speichern";
			this.saveLandStripBn.Click += new System.EventHandler(this.saveLandStripBn_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// removeLandStripBn
			// 
			this.removeLandStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.removeLandStripBn.Image = global::Vallalia.Properties.Resources.Delete;
			this.removeLandStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.removeLandStripBn.Name = "removeLandStripBn";
			this.removeLandStripBn.Size = new System.Drawing.Size(23, 22);
			this.removeLandStripBn.Text = "Ausgewähltes Land löschen";
			this.removeLandStripBn.Click += new System.EventHandler(this.removeLandStripBn_Click);
			// 
			// buttonPanel
			// 
			this.buttonPanel.Controls.Add(this.saveButton);
			this.buttonPanel.Controls.Add(this.cancelButton);
			this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.buttonPanel.Location = new System.Drawing.Point(0, 663);
			this.buttonPanel.Name = "buttonPanel";
			this.buttonPanel.Size = new System.Drawing.Size(984, 48);
			this.buttonPanel.TabIndex = 7;
			this.buttonPanel.Visible = false;
			// 
			// saveButton
			// 
			this.saveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.saveButton.Location = new System.Drawing.Point(816, 13);
			this.saveButton.Name = "saveButton";
			this.saveButton.Size = new System.Drawing.Size(75, 23);
			this.saveButton.TabIndex = 0;
			this.saveButton.Text = "Speichern";
			this.saveButton.UseVisualStyleBackColor = true;
			this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(897, 13);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 0;
			this.cancelButton.Text = "Abbrechen";
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// editLandControl
			// 
			this.editLandControl.AutoScroll = true;
			this.editLandControl.AutoScrollMinSize = new System.Drawing.Size(0, 600);
			this.editLandControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.editLandControl.Headline = false;
			this.editLandControl.Hotlinemode = false;
			this.editLandControl.KeyActionEnterLikeTab = true;
			this.editLandControl.Location = new System.Drawing.Point(0, 0);
			this.editLandControl.MinimumSize = new System.Drawing.Size(0, 647);
			this.editLandControl.Name = "editLandControl";
			this.editLandControl.Size = new System.Drawing.Size(654, 647);
			this.editLandControl.TabIndex = 0;
			this.editLandControl.Text = "editLandControl1";
			this.editLandControl.ReadOnlyChanged += new System.EventHandler(this.editLandControl_ReadOnlyChanged);
			// 
			// LaenderForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(984, 711);
			this.Controls.Add(this.splitContainer);
			this.Controls.Add(this.buttonPanel);
			this.Controls.Add(this.toolStrip);
			this.KeyPreview = true;
			this.MinimumSize = new System.Drawing.Size(900, 750);
			this.Name = "LaenderForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "Länder";
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
			this.splitContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.laenderGrid)).EndInit();
			this.contextMenuStrip.ResumeLayout(false);
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.buttonPanel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer;
        private Vallalia.Common.Controls.ProfessionalFlexGrid laenderGrid;
		private DrariRia.Controls.Edit.EditLandControl editLandControl;
        private Vallalia.Common.Controls.ToolStripEx toolStrip;
        private System.Windows.Forms.ToolStripButton addLandStripBn;
        private System.Windows.Forms.ToolStripButton editLandStripBn;
        private System.Windows.Forms.ToolStripButton editCancelLandStripBn;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton saveLandStripBn;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton removeLandStripBn;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem neuesLandAnlegenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem landBearbeitenToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem ausgewähltesLandLöschenToolStripMenuItem;
        private System.Windows.Forms.Panel buttonPanel;
        private System.Windows.Forms.Button saveButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
