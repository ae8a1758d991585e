namespace Vallalia.Rechnungswesen.Kassenbuch
{
    partial class UmsatzUebersichtForm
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
            if (disposing)
            {
                management = null;
            }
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UmsatzUebersichtForm));
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.druckToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.bisDateTimePicker = new System.Windows.Forms.DateTimePicker();
			this.vonDateTimePicker = new System.Windows.Forms.DateTimePicker();
			this.ausgabenCheckBox = new System.Windows.Forms.CheckBox();
			this.einnahmenCheckBox = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.kasseTextBox = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.grid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
			this.statusStrip1.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
			this.SuspendLayout();
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
			this.statusStrip1.Location = new System.Drawing.Point(0, 378);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(545, 22);
			this.statusStrip1.TabIndex = 10;
			this.statusStrip1.Text = "statusStrip1";
			// 
			// toolStripStatusLabel1
			// 
			this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
			this.toolStripStatusLabel1.Size = new System.Drawing.Size(530, 17);
			this.toolStripStatusLabel1.Spring = true;
			this.toolStripStatusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// toolStrip1
			// 
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.druckToolStripButton});
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(545, 25);
			this.toolStrip1.TabIndex = 0;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// druckToolStripButton
			// 
			this.druckToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.druckToolStripButton.Image = global::Vallalia.Rechnungswesen.Images.printer;
			this.druckToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.druckToolStripButton.Name = "druckToolStripButton";
			this.druckToolStripButton.Size = new System.Drawing.Size(23, 22);
			this.druckToolStripButton.Text = "Druck Buchungsübersicht";
			this.druckToolStripButton.Click += new System.EventHandler(this.druckToolStripButton_Click);
			// 
			// bisDateTimePicker
			// 
			this.bisDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.bisDateTimePicker.Location = new System.Drawing.Point(86, 80);
			this.bisDateTimePicker.Name = "bisDateTimePicker";
			this.bisDateTimePicker.Size = new System.Drawing.Size(91, 20);
			this.bisDateTimePicker.TabIndex = 7;
			this.bisDateTimePicker.ValueChanged += new System.EventHandler(this.bisDateTimePicker_ValueChanged);
			// 
			// vonDateTimePicker
			// 
			this.vonDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.vonDateTimePicker.Location = new System.Drawing.Point(86, 54);
			this.vonDateTimePicker.Name = "vonDateTimePicker";
			this.vonDateTimePicker.Size = new System.Drawing.Size(91, 20);
			this.vonDateTimePicker.TabIndex = 4;
			this.vonDateTimePicker.ValueChanged += new System.EventHandler(this.vonDateTimePicker_ValueChanged);
			// 
			// ausgabenCheckBox
			// 
			this.ausgabenCheckBox.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.ausgabenCheckBox.Checked = true;
			this.ausgabenCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.ausgabenCheckBox.Location = new System.Drawing.Point(183, 82);
			this.ausgabenCheckBox.Name = "ausgabenCheckBox";
			this.ausgabenCheckBox.Size = new System.Drawing.Size(126, 17);
			this.ausgabenCheckBox.TabIndex = 8;
			this.ausgabenCheckBox.Text = "Anzeigen &Ausgaben";
			this.ausgabenCheckBox.UseVisualStyleBackColor = true;
			this.ausgabenCheckBox.CheckedChanged += new System.EventHandler(this.ausgabenCheckBox_CheckedChanged);
			// 
			// einnahmenCheckBox
			// 
			this.einnahmenCheckBox.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.einnahmenCheckBox.Checked = true;
			this.einnahmenCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.einnahmenCheckBox.Location = new System.Drawing.Point(183, 55);
			this.einnahmenCheckBox.Name = "einnahmenCheckBox";
			this.einnahmenCheckBox.Size = new System.Drawing.Size(126, 18);
			this.einnahmenCheckBox.TabIndex = 5;
			this.einnahmenCheckBox.Text = "Anzeigen &Einnahmen";
			this.einnahmenCheckBox.UseVisualStyleBackColor = true;
			this.einnahmenCheckBox.CheckStateChanged += new System.EventHandler(this.einnahmenCheckBox_CheckStateChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(9, 83);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(55, 13);
			this.label2.TabIndex = 6;
			this.label2.Text = "Bis Datum";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(9, 57);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(60, 13);
			this.label1.TabIndex = 3;
			this.label1.Text = "Von Datum";
			// 
			// kasseTextBox
			// 
			this.kasseTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.kasseTextBox.Location = new System.Drawing.Point(86, 28);
			this.kasseTextBox.Name = "kasseTextBox";
			this.kasseTextBox.ReadOnly = true;
			this.kasseTextBox.Size = new System.Drawing.Size(447, 20);
			this.kasseTextBox.TabIndex = 2;
			this.kasseTextBox.TabStop = false;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(9, 31);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(69, 13);
			this.label3.TabIndex = 1;
			this.label3.Text = "Kassenkonto";
			// 
			// grid
			// 
			this.grid.AllowEditing = false;
			this.grid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.grid.AutoGenerateColumns = false;
			this.grid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromTop;
			this.grid.ColumnInfo = resources.GetString("grid.ColumnInfo");
			this.grid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			this.grid.ExtendLastCol = true;
			this.grid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
			this.grid.Location = new System.Drawing.Point(12, 106);
			this.grid.Name = "grid";
			this.grid.Rows.Count = 1;
			this.grid.Rows.DefaultSize = 17;
			this.grid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
			this.grid.ShowSort = false;
			this.grid.Size = new System.Drawing.Size(521, 269);
			this.grid.StyleInfo = resources.GetString("grid.StyleInfo");
			this.grid.TabIndex = 9;
			this.grid.Tree.Column = 1;
			this.grid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.CompleteLeaf;
			this.grid.RowColChange += new System.EventHandler(this.grid_RowColChange);
			// 
			// UmsatzUebersichtForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(545, 400);
			this.Controls.Add(this.bisDateTimePicker);
			this.Controls.Add(this.grid);
			this.Controls.Add(this.vonDateTimePicker);
			this.Controls.Add(this.ausgabenCheckBox);
			this.Controls.Add(this.toolStrip1);
			this.Controls.Add(this.einnahmenCheckBox);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.kasseTextBox);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label3);
			this.KeyPreview = true;
			this.Name = "UmsatzUebersichtForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Buchungsübersicht";
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton druckToolStripButton;
        private System.Windows.Forms.TextBox kasseTextBox;
        private System.Windows.Forms.Label label3;
        private Vallalia.Common.Controls.ProfessionalFlexGrid grid;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox ausgabenCheckBox;
        private System.Windows.Forms.CheckBox einnahmenCheckBox;
        private System.Windows.Forms.DateTimePicker bisDateTimePicker;
        private System.Windows.Forms.DateTimePicker vonDateTimePicker;
    }
}
