namespace DrariRia.Controls.Edit
{
    partial class EditKontakteControl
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditKontakteControl));
            this.kontakteListControl = new EditBaseControl();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.kontakteGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.neueKommunikationsverbindungAufnehmenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.kommunikationsverbindungEntfernenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.kontaktControl = new EditKontaktControl();
            this.toolStrip = new Vallalia.Common.Controls.ToolStripEx();
            this.addStripBn = new System.Windows.Forms.ToolStripButton();
            this.removeStripBn = new System.Windows.Forms.ToolStripButton();
            this.kontakteGridColumnToolTip = new Vallalia.Common.Controls.BoundGridColumnToolTip(this.components);
            this.kontakteListControl.SuspendLayout();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kontakteGrid)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // kontakteListControl
            // 
            this.kontakteListControl.Controls.Add(this.splitContainer);
            this.kontakteListControl.Controls.Add(this.toolStrip);
            this.kontakteListControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kontakteListControl.Location = new System.Drawing.Point(0, 19);
            this.kontakteListControl.Name = "kontakteListControl";
            this.kontakteListControl.Size = new System.Drawing.Size(388, 399);
            this.kontakteListControl.TabIndex = 2;
            this.kontakteListControl.Text = "Kommunikationsverbindungen";
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer.Location = new System.Drawing.Point(0, 44);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.kontakteGrid);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.AutoScroll = true;
            this.splitContainer.Panel2.Controls.Add(this.kontaktControl);
            this.splitContainer.Size = new System.Drawing.Size(388, 355);
            this.splitContainer.SplitterDistance = 157;
            this.splitContainer.TabIndex = 3;
            // 
            // kontakteGrid
            // 
            this.kontakteGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.kontakteGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.kontakteGrid.AutoGenerateColumns = false;
            this.kontakteGrid.AutoResize = false;
            this.kontakteGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
            this.kontakteGrid.ColumnInfo = resources.GetString("kontakteGrid.ColumnInfo");
            this.kontakteGrid.ContextMenuStrip = this.contextMenuStrip;
            this.kontakteGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kontakteGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.kontakteGrid.ExtendLastCol = true;
            this.kontakteGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.kontakteGrid.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.kontakteGrid.Location = new System.Drawing.Point(0, 0);
            this.kontakteGrid.Name = "kontakteGrid";
            this.kontakteGrid.ReselectWithRightMouse = true;
            this.kontakteGrid.Rows.Count = 1;
            this.kontakteGrid.Rows.DefaultSize = 17;
            this.kontakteGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.kontakteGrid.ShowButtons = C1.Win.C1FlexGrid.ShowButtonsEnum.Always;
            this.kontakteGrid.ShowErrors = true;
            this.kontakteGrid.Size = new System.Drawing.Size(388, 157);
            this.kontakteGrid.StyleInfo = resources.GetString("kontakteGrid.StyleInfo");
            this.kontakteGrid.TabIndex = 0;
            this.kontakteGrid.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.kontakteGrid_AfterSelChange);
            this.kontakteGrid.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.kontakteGrid_AfterEdit);
            this.kontakteGrid.GetRowErrorInfo += new C1.Win.C1FlexGrid.GetErrorInfoEventHandler(this.kontakteGrid_GetRowErrorInfo);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.neueKommunikationsverbindungAufnehmenToolStripMenuItem,
            this.toolStripSeparator1,
            this.kommunikationsverbindungEntfernenToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(301, 54);
            // 
            // neueKommunikationsverbindungAufnehmenToolStripMenuItem
            // 
            this.neueKommunikationsverbindungAufnehmenToolStripMenuItem.Image = Vallalia.Properties.Resources.NewDocument;
            this.neueKommunikationsverbindungAufnehmenToolStripMenuItem.Name = "neueKommunikationsverbindungAufnehmenToolStripMenuItem";
            this.neueKommunikationsverbindungAufnehmenToolStripMenuItem.Size = new System.Drawing.Size(300, 22);
            this.neueKommunikationsverbindungAufnehmenToolStripMenuItem.Text = "Neue Kommunikationsverbindung aufnehmen";
            this.neueKommunikationsverbindungAufnehmenToolStripMenuItem.Click += new System.EventHandler(this.addStripBn_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(297, 6);
            // 
            // kommunikationsverbindungEntfernenToolStripMenuItem
            // 
            this.kommunikationsverbindungEntfernenToolStripMenuItem.Image = Vallalia.Properties.Resources.Delete;
            this.kommunikationsverbindungEntfernenToolStripMenuItem.Name = "kommunikationsverbindungEntfernenToolStripMenuItem";
            this.kommunikationsverbindungEntfernenToolStripMenuItem.Size = new System.Drawing.Size(300, 22);
            this.kommunikationsverbindungEntfernenToolStripMenuItem.Text = "Kommunikationsverbindung entfernen";
            this.kommunikationsverbindungEntfernenToolStripMenuItem.Click += new System.EventHandler(this.removeStripBn_Click);
            // 
            // kontaktControl
            // 
            this.kontaktControl.AutoSize = true;
            this.kontaktControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.kontaktControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.kontaktControl.Location = new System.Drawing.Point(0, 0);
            this.kontaktControl.MinimumSize = new System.Drawing.Size(254, 0);
            this.kontaktControl.Name = "kontaktControl";
            this.kontaktControl.Size = new System.Drawing.Size(388, 160);
            this.kontaktControl.TabIndex = 3;
            this.kontaktControl.Text = "Kommunikationsverbindung bearbeiten";
            this.kontaktControl.VisibleArt = true;
            this.kontaktControl.KontaktStandardChanged += new System.EventHandler(this.kontaktControl_KontaktStandardChanged);
            this.kontaktControl.ChangedChanged += new System.EventHandler(this.kontaktControl_ChangedChanged);
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addStripBn,
            this.removeStripBn});
            this.toolStrip.Location = new System.Drawing.Point(0, 19);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(388, 25);
            this.toolStrip.TabIndex = 2;
            this.toolStrip.Text = "toolStrip1";
            // 
            // addStripBn
            // 
            this.addStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.addStripBn.Image = Vallalia.Properties.Resources.NewDocument;
            this.addStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addStripBn.Name = "addStripBn";
            this.addStripBn.Size = new System.Drawing.Size(23, 22);
            this.addStripBn.Text = "Eine neue Kommunikationsverbindung aufnehmen";
            this.addStripBn.Click += new System.EventHandler(this.addStripBn_Click);
            // 
            // removeStripBn
            // 
            this.removeStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.removeStripBn.Image = Vallalia.Properties.Resources.Delete;
            this.removeStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.removeStripBn.Name = "removeStripBn";
            this.removeStripBn.Size = new System.Drawing.Size(23, 22);
            this.removeStripBn.Text = "Kommunikationsverbindung entfernen";
            this.removeStripBn.Click += new System.EventHandler(this.removeStripBn_Click);
            // 
            // EditKontakteControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.kontakteListControl);
            this.Name = "EditKontakteControl";
            this.Size = new System.Drawing.Size(388, 418);
            this.kontakteListControl.ResumeLayout(false);
            this.kontakteListControl.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.Panel2.PerformLayout();
            this.splitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kontakteGrid)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private EditBaseControl kontakteListControl;
        private EditKontaktControl kontaktControl;
        private Vallalia.Common.Controls.ProfessionalFlexGrid kontakteGrid;
        private Vallalia.Common.Controls.ToolStripEx toolStrip;
        private System.Windows.Forms.ToolStripButton addStripBn;
        private System.Windows.Forms.ToolStripButton removeStripBn;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem neueKommunikationsverbindungAufnehmenToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem kommunikationsverbindungEntfernenToolStripMenuItem;
        private System.Windows.Forms.SplitContainer splitContainer;
        private Vallalia.Common.Controls.BoundGridColumnToolTip kontakteGridColumnToolTip;
    }
}
