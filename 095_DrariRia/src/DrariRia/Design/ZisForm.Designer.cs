namespace DrariRia.Design
{
    partial class ZisForm
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ZisForm));
            this.mainGroupsToolStrip = new global::Vallalia.Common.Controls.ToolStripEx();
            this.newMainGroupStripBn = new System.Windows.Forms.ToolStripButton();
            this.mainGroupEditStripBn = new System.Windows.Forms.ToolStripButton();
            this.mainGroupCancelStripBn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mainGroupSaveStripBn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.mainGroupRemoveStripBn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.berechtigungenToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.zisSyncToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.exportimportToolStripDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.syncZisToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.mainGroupsGrid = new global::Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.mainGroupsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.editKundeninfoControl = new global::DrariRia.Controls.Edit.EditKundeninfoControl();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.mainGroupsToolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mainGroupsGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mainGroupsBindingSource)).BeginInit();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainGroupsToolStrip
            // 
            this.mainGroupsToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.mainGroupsToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newMainGroupStripBn,
            this.mainGroupEditStripBn,
            this.mainGroupCancelStripBn,
            this.toolStripSeparator1,
            this.mainGroupSaveStripBn,
            this.toolStripSeparator2,
            this.mainGroupRemoveStripBn,
            this.toolStripSeparator3,
            this.berechtigungenToolStripButton,
            this.zisSyncToolStripButton,
            this.exportimportToolStripDropDownButton,
            this.syncZisToolStripButton});
            this.mainGroupsToolStrip.Location = new System.Drawing.Point(0, 0);
            this.mainGroupsToolStrip.Name = "mainGroupsToolStrip";
            this.mainGroupsToolStrip.Size = new System.Drawing.Size(783, 25);
            this.mainGroupsToolStrip.TabIndex = 1;
            this.mainGroupsToolStrip.Text = "toolStripEx1";
            // 
            // newMainGroupStripBn
            // 
            this.newMainGroupStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.newMainGroupStripBn.Image = global::Vallalia.Properties.Resources.NewDocument;
            this.newMainGroupStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.newMainGroupStripBn.Name = "newMainGroupStripBn";
            this.newMainGroupStripBn.Size = new System.Drawing.Size(23, 22);
            this.newMainGroupStripBn.Text = "Neue Hauptgruppe erstellen";
            this.newMainGroupStripBn.Click += new System.EventHandler(this.newMainGroupStripBn_Click);
            // 
            // mainGroupEditStripBn
            // 
            this.mainGroupEditStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mainGroupEditStripBn.Image = global::Vallalia.Properties.Resources.doc_edit;
            this.mainGroupEditStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mainGroupEditStripBn.Name = "mainGroupEditStripBn";
            this.mainGroupEditStripBn.Size = new System.Drawing.Size(23, 22);
            this.mainGroupEditStripBn.Text = "Hauptgruppe bearbeiten";
            this.mainGroupEditStripBn.Click += new System.EventHandler(this.mainGroupEditStripBn_Click);
            // 
            // mainGroupCancelStripBn
            // 
            this.mainGroupCancelStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mainGroupCancelStripBn.Image = global::Vallalia.Properties.Resources.doc_editCancel;
            this.mainGroupCancelStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mainGroupCancelStripBn.Name = "mainGroupCancelStripBn";
            this.mainGroupCancelStripBn.Size = new System.Drawing.Size(23, 22);
            this.mainGroupCancelStripBn.Text = "Aktuelle bearbeiten abbrechen";
            this.mainGroupCancelStripBn.Click += new System.EventHandler(this.mainGroupCancelStripBn_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // mainGroupSaveStripBn
            // 
            this.mainGroupSaveStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mainGroupSaveStripBn.Image = global::Vallalia.Properties.Resources.doc_save;
            this.mainGroupSaveStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mainGroupSaveStripBn.Name = "mainGroupSaveStripBn";
            this.mainGroupSaveStripBn.Size = new System.Drawing.Size(23, 22);
            this.mainGroupSaveStripBn.Text = "Hauptgruppe speichern";
            this.mainGroupSaveStripBn.Click += new System.EventHandler(this.mainGroupSaveStripBn_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // mainGroupRemoveStripBn
            // 
            this.mainGroupRemoveStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.mainGroupRemoveStripBn.Image = global::Vallalia.Properties.Resources.Delete;
            this.mainGroupRemoveStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.mainGroupRemoveStripBn.Name = "mainGroupRemoveStripBn";
            this.mainGroupRemoveStripBn.Size = new System.Drawing.Size(23, 22);
            this.mainGroupRemoveStripBn.Text = "Hauptgruppe entfernen";
            this.mainGroupRemoveStripBn.Click += new System.EventHandler(this.mainGroupRemoveStripBn_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            this.toolStripSeparator3.Visible = false;
            // 
            // berechtigungenToolStripButton
            // 
            this.berechtigungenToolStripButton.Image = global::Vallalia.Properties.Resources.GoldLock;
            this.berechtigungenToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.berechtigungenToolStripButton.Name = "berechtigungenToolStripButton";
            this.berechtigungenToolStripButton.Size = new System.Drawing.Size(111, 22);
            this.berechtigungenToolStripButton.Text = "Berechtigungen";
            this.berechtigungenToolStripButton.Click += new System.EventHandler(this.berechtigungenToolStripButton_Click);
            // 
            // zisSyncToolStripButton
            // 
            this.zisSyncToolStripButton.Image = global::Vallalia.Properties.Resources.sync;
            this.zisSyncToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.zisSyncToolStripButton.Name = "zisSyncToolStripButton";
            this.zisSyncToolStripButton.Size = new System.Drawing.Size(112, 22);
            this.zisSyncToolStripButton.Text = "Synchronisation";
            this.zisSyncToolStripButton.Click += new System.EventHandler(this.zisSyncToolStripButton_Click);
            // 
            // exportimportToolStripDropDownButton
            // 
            this.exportimportToolStripDropDownButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exportToolStripMenuItem,
            this.importToolStripMenuItem});
            this.exportimportToolStripDropDownButton.Image = global::Vallalia.Properties.Resources.importexport;
            this.exportimportToolStripDropDownButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.exportimportToolStripDropDownButton.Name = "exportimportToolStripDropDownButton";
            this.exportimportToolStripDropDownButton.Size = new System.Drawing.Size(111, 22);
            this.exportimportToolStripDropDownButton.Text = "Export/Import";
            // 
            // exportToolStripMenuItem
            // 
            this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
            this.exportToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.exportToolStripMenuItem.Text = "Export";
            this.exportToolStripMenuItem.Click += new System.EventHandler(this.exportToolStripMenuItem_Click);
            // 
            // importToolStripMenuItem
            // 
            this.importToolStripMenuItem.Name = "importToolStripMenuItem";
            this.importToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.importToolStripMenuItem.Text = "Import";
            this.importToolStripMenuItem.Click += new System.EventHandler(this.importToolStripMenuItem_Click);
            // 
            // syncZisToolStripButton
            // 
            this.syncZisToolStripButton.Image = global::Vallalia.Properties.Resources.sync;
            this.syncZisToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.syncZisToolStripButton.Name = "syncZisToolStripButton";
            this.syncZisToolStripButton.Size = new System.Drawing.Size(123, 22);
            this.syncZisToolStripButton.Text = "Synchronisiere ZIS";
            this.syncZisToolStripButton.Visible = false;
            this.syncZisToolStripButton.Click += new System.EventHandler(this.syncZisToolStripButton_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 25);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.mainGroupsGrid);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.editKundeninfoControl);
            this.splitContainer1.Size = new System.Drawing.Size(783, 363);
            this.splitContainer1.SplitterDistance = 203;
            this.splitContainer1.TabIndex = 2;
            // 
            // mainGroupsGrid
            // 
            this.mainGroupsGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.mainGroupsGrid.AllowEditing = false;
            this.mainGroupsGrid.AutoGenerateColumns = false;
            this.mainGroupsGrid.ColumnInfo = resources.GetString("mainGroupsGrid.ColumnInfo");
            this.mainGroupsGrid.DataSource = this.mainGroupsBindingSource;
            this.mainGroupsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainGroupsGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.mainGroupsGrid.ExtendLastCol = true;
            this.mainGroupsGrid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.mainGroupsGrid.Location = new System.Drawing.Point(0, 0);
            this.mainGroupsGrid.Name = "mainGroupsGrid";
            this.mainGroupsGrid.Rows.Count = 1;
            this.mainGroupsGrid.Rows.DefaultSize = 17;
            this.mainGroupsGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.mainGroupsGrid.Size = new System.Drawing.Size(203, 363);
            this.mainGroupsGrid.StyleInfo = resources.GetString("mainGroupsGrid.StyleInfo");
            this.mainGroupsGrid.TabIndex = 1;
            this.mainGroupsGrid.BeforeSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.mainGroupsGrid_BeforeSelChange);
            this.mainGroupsGrid.SelChange += new System.EventHandler(this.mainGroupsGrid_SelChange);
            this.mainGroupsGrid.GetUnboundValue += new C1.Win.C1FlexGrid.UnboundValueEventHandler(this.mainGroupsGrid_GetUnboundValue);
            this.mainGroupsGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.mainGroupsGrid_MouseDoubleClick);
            // 
            // editKundeninfoControl
            // 
            this.editKundeninfoControl.AllowDrop = true;
            this.editKundeninfoControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.editKundeninfoControl.Location = new System.Drawing.Point(0, 0);
            this.editKundeninfoControl.Name = "editKundeninfoControl";
            this.editKundeninfoControl.ReadOnly = true;
            this.editKundeninfoControl.Size = new System.Drawing.Size(576, 363);
            this.editKundeninfoControl.TabIndex = 0;
            this.editKundeninfoControl.KundeninfoWertMouseDoubleClick += new System.EventHandler(this.editKundeninfoControl_KundeninfoWertMouseDoubleClick);
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.okButton);
            this.buttonPanel.Controls.Add(this.cancelButton);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonPanel.Location = new System.Drawing.Point(0, 388);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new System.Drawing.Size(783, 47);
            this.buttonPanel.TabIndex = 1;
            this.buttonPanel.Visible = false;
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.AutoSize = true;
            this.okButton.Location = new System.Drawing.Point(612, 12);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(78, 23);
            this.okButton.TabIndex = 0;
            this.okButton.Text = "Übernehmen";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.AutoSize = true;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(696, 12);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 0;
            this.cancelButton.Text = "Abbrechen";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // ZisForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(783, 435);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.buttonPanel);
            this.Controls.Add(this.mainGroupsToolStrip);
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(550, 410);
            this.Name = "ZisForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ZIS - Zentrales Informationssystem - Designer";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ZisForm_KeyDown);
            this.mainGroupsToolStrip.ResumeLayout(false);
            this.mainGroupsToolStrip.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mainGroupsGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mainGroupsBindingSource)).EndInit();
            this.buttonPanel.ResumeLayout(false);
            this.buttonPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private global::Vallalia.Common.Controls.ToolStripEx mainGroupsToolStrip;
        private System.Windows.Forms.ToolStripButton newMainGroupStripBn;
        private System.Windows.Forms.ToolStripButton mainGroupEditStripBn;
        private System.Windows.Forms.ToolStripButton mainGroupCancelStripBn;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton mainGroupSaveStripBn;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton mainGroupRemoveStripBn;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private global::Vallalia.Common.Controls.ProfessionalFlexGrid mainGroupsGrid;
        private global::DrariRia.Controls.Edit.EditKundeninfoControl editKundeninfoControl;
        private System.Windows.Forms.BindingSource mainGroupsBindingSource;
        private System.Windows.Forms.Panel buttonPanel;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton zisSyncToolStripButton;
        private System.Windows.Forms.ToolStripButton berechtigungenToolStripButton;
        private System.Windows.Forms.ToolStripDropDownButton exportimportToolStripDropDownButton;
        private System.Windows.Forms.ToolStripMenuItem exportToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem importToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton syncZisToolStripButton;
    }
}
