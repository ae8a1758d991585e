namespace DrariRia.Design
{
    using System.Windows.Forms;

    partial class ListForm
    {
        private System.ComponentModel.IContainer components = null;

        private Button okButton;
        private Button cancelButton;
        private Panel panel;
        private Label descriptionLabel;
        private TabControl tabControl1;
        private Vallalia.ComponentModel.Design.BaseObjectGrid grid;
        private Button noneButton;
        private ToolStrip toolStrip;
        private ToolStripButton newToolStripButton;
        private ToolStripButton editToolStripButton;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton showDeletedToolStripButton;
        private ToolStripButton relationsToolStripButton;
        private Vallalia.Common.Controls.BoundGridColumnToolTip boundGridColumnToolTip;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ListForm));
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.panel = new System.Windows.Forms.Panel();
            this.grid = new Vallalia.ComponentModel.Design.BaseObjectGrid();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.noneButton = new System.Windows.Forms.Button();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.newToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.editToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.relationsToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.showDeletedToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.boundGridColumnToolTip = new Vallalia.Common.Controls.BoundGridColumnToolTip(this.components);
            this.panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(472, 393);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 4;
            this.okButton.Text = "O&k";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(553, 393);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 5;
            this.cancelButton.Text = "Abbrechen";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // panel
            // 
            this.panel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel.Controls.Add(this.grid);
            this.panel.Controls.Add(this.tabControl1);
            this.panel.Controls.Add(this.descriptionLabel);
            this.panel.Location = new System.Drawing.Point(15, 28);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(613, 359);
            this.panel.TabIndex = 0;
            //
            // grid
            // 
            this.grid.AllowEditing = false;
            this.grid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromTop;
            this.grid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
            this.grid.ColumnInfo = "0,0,0,0,0,85,Columns:";
            this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.grid.ExtendLastCol = true;
            this.grid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
            this.grid.Location = new System.Drawing.Point(0, 19);
            this.grid.Name = "grid";
            this.grid.Rows.Count = 1;
            this.grid.Rows.DefaultSize = 17;
            this.grid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.grid.ShowThemedHeaders = C1.Win.C1FlexGrid.ShowThemedHeadersEnum.Both;
            this.grid.Size = new System.Drawing.Size(613, 340);
            this.grid.StyleInfo = resources.GetString("grid.StyleInfo");
            this.grid.TabIndex = 0;
            this.grid.AfterDataRefresh += new System.ComponentModel.ListChangedEventHandler(this.grid_AfterDataRefresh);
            this.grid.DoubleClick += new System.EventHandler(this.grid_DoubleClick);
            // 
            // tabControl1
            // 
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 19);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(613, 340);
            this.tabControl1.TabIndex = 1;
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.AutoSize = true;
            this.descriptionLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.descriptionLabel.Location = new System.Drawing.Point(0, 0);
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.Padding = new System.Windows.Forms.Padding(0, 0, 0, 6);
            this.descriptionLabel.Size = new System.Drawing.Size(45, 19);
            this.descriptionLabel.TabIndex = 0;
            this.descriptionLabel.Text = "Hilfetext";
            this.descriptionLabel.Visible = false;
            // 
            // noneButton
            // 
            this.noneButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.noneButton.DialogResult = System.Windows.Forms.DialogResult.No;
            this.noneButton.Location = new System.Drawing.Point(391, 393);
            this.noneButton.Name = "noneButton";
            this.noneButton.Size = new System.Drawing.Size(75, 23);
            this.noneButton.TabIndex = 3;
            this.noneButton.Text = "&Kein";
            this.noneButton.UseVisualStyleBackColor = true;
            //
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripButton,
            this.editToolStripButton,
            this.relationsToolStripButton,
            this.toolStripSeparator1,
            this.showDeletedToolStripButton});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(640, 25);
            this.toolStrip.TabIndex = 6;
            // 
            // newToolStripButton
            // 
            this.newToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.newToolStripButton.Image = global::Vallalia.Properties.Resources.NewDocument;
            this.newToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.newToolStripButton.Name = "newToolStripButton";
            this.newToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.newToolStripButton.Text = "Neu";
            this.newToolStripButton.ToolTipText = "Neu (Strg - N)";
            this.newToolStripButton.Click += new System.EventHandler(this.newButton_Click);
            // 
            // editToolStripButton
            // 
            this.editToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.editToolStripButton.Image = global::Vallalia.Properties.Resources.PropertiesHS;
            this.editToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.editToolStripButton.Name = "editToolStripButton";
            this.editToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.editToolStripButton.Text = "Bearbeiten";
            this.editToolStripButton.ToolTipText = "Bearbeiten (Strg - E)";
            this.editToolStripButton.Click += new System.EventHandler(this.editButton_Click);
            // 
            // relationsToolStripButton
            // 
            this.relationsToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.relationsToolStripButton.Image = global::Vallalia.Properties.Resources.RelationshipsHS;
            this.relationsToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.relationsToolStripButton.Name = "relationsToolStripButton";
            this.relationsToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.relationsToolStripButton.Text = "Verwendung anzeigen";
            this.relationsToolStripButton.Click += new System.EventHandler(this.relationsToolStripButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // showDeletedToolStripButton
            // 
            this.showDeletedToolStripButton.CheckOnClick = true;
            this.showDeletedToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.showDeletedToolStripButton.Image = global::Vallalia.Properties.Resources.ShowDeleted;
            this.showDeletedToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.showDeletedToolStripButton.Name = "showDeletedToolStripButton";
            this.showDeletedToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.showDeletedToolStripButton.Text = "Gelöschte anzeigen";
            this.showDeletedToolStripButton.ToolTipText = "Gelöschte anzeigen (Strg - G)";
            this.showDeletedToolStripButton.Click += new System.EventHandler(this.showDeletedToolStripButton_Click);
            // 
            // ListForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(640, 428);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.noneButton);
            this.Controls.Add(this.panel);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.MinimumSize = new System.Drawing.Size(480, 360);
            this.Name = "ListForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Verfügbare Objekte";
            this.panel.ResumeLayout(false);
            this.panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
