namespace DrariRia
{
    partial class SachbearbeiterSelectionDialog
    {
        private System.ComponentModel.IContainer components;
        private Vallalia.ComponentModel.Design.BaseObjectGrid grid;
        private System.Windows.Forms.BindingSource sbBindingSource;
        private Vallalia.Common.Controls.BoundGridColumnToolTip boundGridColumnToolTip;
        private System.Windows.Forms.Button noneButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private Vallalia.Common.Controls.SearchPanel searchPanel;
        private System.Windows.Forms.CheckBox ausgeschiedeneCheckBox;
        private Vallalia.Common.Controls.SelectionContextMenuStrip selectionContextMenuStrip;


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Vom Windows Form-Designer generierter Code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SachbearbeiterSelectionDialog));
            this.grid = new Vallalia.ComponentModel.Design.BaseObjectGrid();
            this.sbBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.boundGridColumnToolTip = new Vallalia.Common.Controls.BoundGridColumnToolTip(this.components);
            this.ausgeschiedeneCheckBox = new System.Windows.Forms.CheckBox();
            this.noneButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.searchPanel = new Vallalia.Common.Controls.SearchPanel();
            this.selectionContextMenuStrip = new Vallalia.Common.Controls.SelectionContextMenuStrip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sbBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // grid
            // 
            this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grid.AutoGenerateColumns = false;
            this.grid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromCursor;
            this.grid.ColumnInfo = resources.GetString("grid.ColumnInfo");
            this.grid.DataSource = this.sbBindingSource;
            this.grid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.grid.ExtendLastCol = true;
            this.grid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.grid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
            this.grid.Location = new System.Drawing.Point(12, 12);
            this.grid.Name = "grid";
            this.grid.Rows.Count = 1;
            this.grid.Rows.DefaultSize = 17;
            this.grid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            this.grid.Size = new System.Drawing.Size(506, 289);
            this.grid.StyleInfo = resources.GetString("grid.StyleInfo");
            this.grid.TabIndex = 0;
            this.grid.AfterDataRefresh += new System.ComponentModel.ListChangedEventHandler(this.sbGrid_AfterDataRefresh);
            this.grid.GetUnboundValue += new C1.Win.C1FlexGrid.UnboundValueEventHandler(this.sbGrid_GetUnboundValue);
            this.grid.SetUnboundValue += new C1.Win.C1FlexGrid.UnboundValueEventHandler(this.sbGrid_SetUnboundValue);
            this.grid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.sbGrid_MouseDoubleClick);
            // 
            // sbBindingSource
            // 
            this.sbBindingSource.DataSource = typeof(Sachbearbeiter);
            // 
            // ausgeschiedeneCheckBox
            // 
            this.ausgeschiedeneCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ausgeschiedeneCheckBox.AutoSize = true;
            this.ausgeschiedeneCheckBox.Location = new System.Drawing.Point(171, 311);
            this.ausgeschiedeneCheckBox.Name = "ausgeschiedeneCheckBox";
            this.ausgeschiedeneCheckBox.Size = new System.Drawing.Size(104, 17);
            this.ausgeschiedeneCheckBox.TabIndex = 2;
            this.ausgeschiedeneCheckBox.Text = "ausgeschiedene";
            this.boundGridColumnToolTip.SetToolTip(this.ausgeschiedeneCheckBox, "Ausgeschiedene Sachbearbeiter anzeigen");
            this.ausgeschiedeneCheckBox.UseVisualStyleBackColor = true;
            this.ausgeschiedeneCheckBox.CheckedChanged += new System.EventHandler(this.ausgeschiedeneCheckBox_CheckedChanged);
            // 
            // noneButton
            // 
            this.noneButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.noneButton.DialogResult = System.Windows.Forms.DialogResult.No;
            this.noneButton.Location = new System.Drawing.Point(281, 307);
            this.noneButton.Name = "noneButton";
            this.noneButton.Size = new System.Drawing.Size(75, 23);
            this.noneButton.TabIndex = 3;
            this.noneButton.Text = "Kei&n";
            this.noneButton.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(362, 307);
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
            this.cancelButton.Location = new System.Drawing.Point(443, 307);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 5;
            this.cancelButton.Text = "Abbrechen";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // searchPanel
            // 
            this.searchPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.searchPanel.BackColor = System.Drawing.SystemColors.Window;
            this.searchPanel.CueBanner = "Nummer oder Bezeichnung";
            this.searchPanel.Location = new System.Drawing.Point(12, 309);
            this.searchPanel.Name = "searchPanel";
            this.searchPanel.Padding = new System.Windows.Forms.Padding(0, 1, 0, 1);
            this.searchPanel.SelectionStart = 0;
            this.searchPanel.Size = new System.Drawing.Size(153, 20);
            this.searchPanel.TabIndex = 1;
            this.searchPanel.DoSearch += new System.EventHandler(this.searchPanel_DoSearch);
            this.searchPanel.Enter += new System.EventHandler(this.searchPanel_Enter);
            this.searchPanel.Leave += new System.EventHandler(this.searchPanel_Leave);
            // 
            // selectionContextMenuStrip
            // 
            this.selectionContextMenuStrip.Name = "selectionContextMenuStrip";
            this.selectionContextMenuStrip.Size = new System.Drawing.Size(258, 98);
            // 
            // SachbearbeiterSelectionDialog
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(530, 342);
            this.Controls.Add(this.ausgeschiedeneCheckBox);
            this.Controls.Add(this.searchPanel);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.noneButton);
            this.Controls.Add(this.grid);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(546, 380);
            this.Name = "SachbearbeiterSelectionDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Sachbearbeiter auswählen";
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sbBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
