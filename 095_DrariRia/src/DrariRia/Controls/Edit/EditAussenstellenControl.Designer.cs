namespace DrariRia.Controls.Edit
{
    partial class EditAussenstellenControl
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditAussenstellenControl));
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.aussenGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.neueAussenstelleAufnehmenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.aussenstelleEntfernenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip = new Vallalia.Common.Controls.ToolStripEx();
            this.addStripBn = new System.Windows.Forms.ToolStripButton();
            this.removeStripBn = new System.Windows.Forms.ToolStripButton();
            this.editAussenstelleControl = new EditBaseControl();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.allgPage = new System.Windows.Forms.TabPage();
            this.editAnschriftControl = new EditAnschriftControl();
            this.editAussenstelleBaseControl = new EditBaseControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.bezeichnungTxt = new System.Windows.Forms.TextBox();
            this.bezeichnungLb = new System.Windows.Forms.Label();
            this.kontaktPage = new System.Windows.Forms.TabPage();
            this.editKontakteControl = new EditKontakteControl();
            this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.aussenGrid)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.editAussenstelleControl.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.allgPage.SuspendLayout();
            this.editAussenstelleBaseControl.SuspendLayout();
            this.panel1.SuspendLayout();
            this.kontaktPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer.Location = new System.Drawing.Point(0, 19);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.aussenGrid);
            this.splitContainer.Panel1.Controls.Add(this.toolStrip);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.editAussenstelleControl);
            this.splitContainer.Size = new System.Drawing.Size(501, 562);
            this.splitContainer.SplitterDistance = 138;
            this.splitContainer.TabIndex = 1;
            // 
            // aussenGrid
            // 
            this.aussenGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.aussenGrid.AllowEditing = false;
            this.aussenGrid.AutoGenerateColumns = false;
            this.aussenGrid.AutoResize = false;
            this.aussenGrid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromCursor;
            this.aussenGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
            this.aussenGrid.ColumnInfo = resources.GetString("aussenGrid.ColumnInfo");
            this.aussenGrid.ContextMenuStrip = this.contextMenuStrip;
            this.aussenGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.aussenGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.aussenGrid.ExtendLastCol = true;
            this.aussenGrid.Location = new System.Drawing.Point(0, 25);
            this.aussenGrid.Name = "aussenGrid";
            this.aussenGrid.ReselectWithRightMouse = true;
            this.aussenGrid.Rows.Count = 1;
            this.aussenGrid.Rows.DefaultSize = 17;
            this.aussenGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.aussenGrid.ShowErrors = true;
            this.aussenGrid.Size = new System.Drawing.Size(501, 113);
            this.aussenGrid.StyleInfo = resources.GetString("aussenGrid.StyleInfo");
            this.aussenGrid.TabIndex = 1;
            this.aussenGrid.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.aussenGrid_AfterSelChange);
            this.aussenGrid.GetCellErrorInfo += new C1.Win.C1FlexGrid.GetErrorInfoEventHandler(this.aussenGrid_GetCellErrorInfo);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.neueAussenstelleAufnehmenToolStripMenuItem,
            this.toolStripSeparator1,
            this.aussenstelleEntfernenToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(231, 54);
            // 
            // neueAussenstelleAufnehmenToolStripMenuItem
            // 
            this.neueAussenstelleAufnehmenToolStripMenuItem.Image = Vallalia.Properties.Resources.NewDocument;
            this.neueAussenstelleAufnehmenToolStripMenuItem.Name = "neueAussenstelleAufnehmenToolStripMenuItem";
            this.neueAussenstelleAufnehmenToolStripMenuItem.Size = new System.Drawing.Size(230, 22);
            this.neueAussenstelleAufnehmenToolStripMenuItem.Text = "Neue Aussenstelle aufnehmen";
            this.neueAussenstelleAufnehmenToolStripMenuItem.Click += new System.EventHandler(this.addStripBn_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(227, 6);
            // 
            // aussenstelleEntfernenToolStripMenuItem
            // 
            this.aussenstelleEntfernenToolStripMenuItem.Image = Vallalia.Properties.Resources.Delete;
            this.aussenstelleEntfernenToolStripMenuItem.Name = "aussenstelleEntfernenToolStripMenuItem";
            this.aussenstelleEntfernenToolStripMenuItem.Size = new System.Drawing.Size(230, 22);
            this.aussenstelleEntfernenToolStripMenuItem.Text = "Aussenstelle entfernen";
            this.aussenstelleEntfernenToolStripMenuItem.Click += new System.EventHandler(this.removeStripBn_Click);
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addStripBn,
            this.removeStripBn});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(501, 25);
            this.toolStrip.TabIndex = 0;
            this.toolStrip.Text = "toolStrip1";
            // 
            // addStripBn
            // 
            this.addStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.addStripBn.Image = Vallalia.Properties.Resources.NewDocument;
            this.addStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addStripBn.Name = "addStripBn";
            this.addStripBn.Size = new System.Drawing.Size(23, 22);
            this.addStripBn.Text = "Eine neue Aussenstelle aufnehmen";
            this.addStripBn.Click += new System.EventHandler(this.addStripBn_Click);
            // 
            // removeStripBn
            // 
            this.removeStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.removeStripBn.Image = Vallalia.Properties.Resources.Delete;
            this.removeStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.removeStripBn.Name = "removeStripBn";
            this.removeStripBn.Size = new System.Drawing.Size(23, 22);
            this.removeStripBn.Text = "Aussenstelle entfernen";
            this.removeStripBn.Click += new System.EventHandler(this.removeStripBn_Click);
            // 
            // editAussenstelleControl
            // 
            this.editAussenstelleControl.Controls.Add(this.tabControl);
            this.editAussenstelleControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.editAussenstelleControl.Headline = false;
            this.editAussenstelleControl.Location = new System.Drawing.Point(0, 0);
            this.editAussenstelleControl.Name = "editAussenstelleControl";
            this.editAussenstelleControl.Size = new System.Drawing.Size(501, 420);
            this.editAussenstelleControl.TabIndex = 1;
            this.editAussenstelleControl.Text = "editBaseControl1";
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.allgPage);
            this.tabControl.Controls.Add(this.kontaktPage);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(501, 420);
            this.tabControl.TabIndex = 0;
            // 
            // allgPage
            // 
            this.allgPage.AutoScroll = true;
            this.allgPage.Controls.Add(this.editAnschriftControl);
            this.allgPage.Controls.Add(this.editAussenstelleBaseControl);
            this.allgPage.Location = new System.Drawing.Point(4, 22);
            this.allgPage.Name = "allgPage";
            this.allgPage.Padding = new System.Windows.Forms.Padding(3);
            this.allgPage.Size = new System.Drawing.Size(493, 394);
            this.allgPage.TabIndex = 0;
            this.allgPage.Text = "Allgemein";
            this.allgPage.UseVisualStyleBackColor = true;
            // 
            // editAnschriftControl
            // 
            this.editAnschriftControl.AutoSize = true;
            this.editAnschriftControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.editAnschriftControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.editAnschriftControl.Location = new System.Drawing.Point(3, 56);
            this.editAnschriftControl.MinimumSize = new System.Drawing.Size(254, 0);
            this.editAnschriftControl.Name = "editAnschriftControl";
            this.editAnschriftControl.Size = new System.Drawing.Size(487, 186);
            this.editAnschriftControl.TabIndex = 1;
            this.editAnschriftControl.Text = "Anschrift";
            this.editAnschriftControl.VisibleLand = false;
            this.editAnschriftControl.AnschriftCreated += new System.EventHandler(this.editAnschriftControl_AnschriftCreated);
            this.editAnschriftControl.AnschriftChanged += new System.EventHandler(this.editAnschriftControl_AnschriftChanged);
            this.editAnschriftControl.ChangedChanged += new System.EventHandler(this.editAnschriftControl_ChangedChanged);
            // 
            // editAussenstelleBaseControl
            // 
            this.editAussenstelleBaseControl.Controls.Add(this.panel1);
            this.editAussenstelleBaseControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.editAussenstelleBaseControl.Location = new System.Drawing.Point(3, 3);
            this.editAussenstelleBaseControl.Name = "editAussenstelleBaseControl";
            this.editAussenstelleBaseControl.Size = new System.Drawing.Size(487, 53);
            this.editAussenstelleBaseControl.TabIndex = 0;
            this.editAussenstelleBaseControl.Text = "Außenstelle bearbeiten";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.bezeichnungTxt);
            this.panel1.Controls.Add(this.bezeichnungLb);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 19);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(487, 32);
            this.panel1.TabIndex = 0;
            // 
            // bezeichnungTxt
            // 
            this.bezeichnungTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.bezeichnungTxt.Location = new System.Drawing.Point(200, 3);
            this.bezeichnungTxt.MaxLength = 100;
            this.bezeichnungTxt.Name = "bezeichnungTxt";
            this.bezeichnungTxt.Size = new System.Drawing.Size(284, 20);
            this.bezeichnungTxt.TabIndex = 1;
            // 
            // bezeichnungLb
            // 
            this.bezeichnungLb.AutoSize = true;
            this.bezeichnungLb.Location = new System.Drawing.Point(3, 6);
            this.bezeichnungLb.Name = "bezeichnungLb";
            this.bezeichnungLb.Size = new System.Drawing.Size(69, 13);
            this.bezeichnungLb.TabIndex = 0;
            this.bezeichnungLb.Text = "Bezeichnung";
            // 
            // kontaktPage
            // 
            this.kontaktPage.Controls.Add(this.editKontakteControl);
            this.kontaktPage.Location = new System.Drawing.Point(4, 22);
            this.kontaktPage.Name = "kontaktPage";
            this.kontaktPage.Padding = new System.Windows.Forms.Padding(3);
            this.kontaktPage.Size = new System.Drawing.Size(493, 394);
            this.kontaktPage.TabIndex = 1;
            this.kontaktPage.Text = "Kommunikationsverbindungen";
            this.kontaktPage.UseVisualStyleBackColor = true;
            // 
            // editKontakteControl
            // 
            this.editKontakteControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.editKontakteControl.KontaktArt = default(Vallalia.Kontaktarten);
            this.editKontakteControl.Location = new System.Drawing.Point(3, 3);
            this.editKontakteControl.Name = "editKontakteControl";
            this.editKontakteControl.SelectedKontaktId = ((long)(0));
            this.editKontakteControl.Size = new System.Drawing.Size(487, 388);
            this.editKontakteControl.TabIndex = 0;
            this.editKontakteControl.Text = "editKontakteControl1";
            this.editKontakteControl.ChangedChanged += new System.EventHandler(this.editKontakteControl_ChangedChanged);
            // 
            // bindingSource
            // 
            this.bindingSource.CurrentItemChanged += new System.EventHandler(this.bindingSource_CurrentItemChanged);
            // 
            // EditAussenstellenControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.Name = "EditAussenstellenControl";
            this.Size = new System.Drawing.Size(501, 581);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel1.PerformLayout();
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.aussenGrid)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.editAussenstelleControl.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.allgPage.ResumeLayout(false);
            this.allgPage.PerformLayout();
            this.editAussenstelleBaseControl.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.kontaktPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer;
        private Vallalia.Common.Controls.ProfessionalFlexGrid aussenGrid;
        private Vallalia.Common.Controls.ToolStripEx toolStrip;
        private System.Windows.Forms.ToolStripButton addStripBn;
        private System.Windows.Forms.ToolStripButton removeStripBn;
        private EditBaseControl editAussenstelleBaseControl;
        private EditAnschriftControl editAnschriftControl;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox bezeichnungTxt;
        private System.Windows.Forms.Label bezeichnungLb;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage allgPage;
        private System.Windows.Forms.TabPage kontaktPage;
        private EditKontakteControl editKontakteControl;
        private System.Windows.Forms.BindingSource bindingSource;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem neueAussenstelleAufnehmenToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem aussenstelleEntfernenToolStripMenuItem;
        private EditBaseControl editAussenstelleControl;
    }
}
