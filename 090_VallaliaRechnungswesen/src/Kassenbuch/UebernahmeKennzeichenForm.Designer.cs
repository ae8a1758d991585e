namespace Vallalia.Rechnungswesen.Kassenbuch
{
    partial class UebernahmeKennzeichenForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton setzenToolStripButton;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox vonDatumTextBox;
        private System.Windows.Forms.DateTimePicker dateTimePicker1;
        private Vallalia.Common.Controls.ProfessionalFlexGrid grid;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.TextBox kasseTextBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox zaehlprotokollTextBox;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ToolStripButton druckToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UebernahmeKennzeichenForm));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.setzenToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.druckToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.label4 = new System.Windows.Forms.Label();
            this.zaehlprotokollTextBox = new System.Windows.Forms.TextBox();
            this.kasseTextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.vonDatumTextBox = new System.Windows.Forms.TextBox();
            this.grid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.toolStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.setzenToolStripButton,
            this.toolStripSeparator1,
            this.druckToolStripButton});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(634, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // setzenToolStripButton
            // 
            this.setzenToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.setzenToolStripButton.Image = Vallalia.Rechnungswesen.Images.PlayHS;
            this.setzenToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.setzenToolStripButton.Name = "setzenToolStripButton";
            this.setzenToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.setzenToolStripButton.Text = "Setzen Übernahmekennzeichen";
            this.setzenToolStripButton.Click += new System.EventHandler(this.setzenToolStripButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // druckToolStripButton
            // 
            this.druckToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.druckToolStripButton.Image = Vallalia.Rechnungswesen.Images.PrintHS;
            this.druckToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.druckToolStripButton.Name = "druckToolStripButton";
            this.druckToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.druckToolStripButton.Text = "Druck Kassenbuch";
            this.druckToolStripButton.Click += new System.EventHandler(this.druckToolStripButton_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 412);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(634, 22);
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(118, 17);
            this.toolStripStatusLabel1.Text = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 57);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(105, 13);
            this.label4.TabIndex = 3;
            this.label4.Text = "Letztes Zählprotokoll";
            // 
            // zaehlprotokollTextBox
            // 
            this.zaehlprotokollTextBox.Location = new System.Drawing.Point(123, 54);
            this.zaehlprotokollTextBox.Name = "zaehlprotokollTextBox";
            this.zaehlprotokollTextBox.ReadOnly = true;
            this.zaehlprotokollTextBox.Size = new System.Drawing.Size(212, 20);
            this.zaehlprotokollTextBox.TabIndex = 4;
            this.zaehlprotokollTextBox.TabStop = false;
            // 
            // kasseTextBox
            // 
            this.kasseTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kasseTextBox.Location = new System.Drawing.Point(123, 28);
            this.kasseTextBox.Name = "kasseTextBox";
            this.kasseTextBox.ReadOnly = true;
            this.kasseTextBox.Size = new System.Drawing.Size(499, 20);
            this.kasseTextBox.TabIndex = 2;
            this.kasseTextBox.TabStop = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 31);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(69, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "Kassenkonto";
            // 
            // dateTimePicker1
            // 
            this.dateTimePicker1.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTimePicker1.Location = new System.Drawing.Point(377, 80);
            this.dateTimePicker1.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.dateTimePicker1.Name = "dateTimePicker1";
            this.dateTimePicker1.Size = new System.Drawing.Size(91, 20);
            this.dateTimePicker1.TabIndex = 0;
            this.dateTimePicker1.ValueChanged += new System.EventHandler(this.dateTimePicker1_ValueChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(335, 83);
            this.label2.Margin = new System.Windows.Forms.Padding(0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(42, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "bis zum";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 83);
            this.label1.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(255, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Setzen Übernahmekennzeichen für Buchungen vom";
            // 
            // vonDatumTextBox
            // 
            this.vonDatumTextBox.Location = new System.Drawing.Point(267, 80);
            this.vonDatumTextBox.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.vonDatumTextBox.Name = "vonDatumTextBox";
            this.vonDatumTextBox.ReadOnly = true;
            this.vonDatumTextBox.Size = new System.Drawing.Size(68, 20);
            this.vonDatumTextBox.TabIndex = 6;
            this.vonDatumTextBox.TabStop = false;
            this.vonDatumTextBox.Text = "01.01.2016";
            this.vonDatumTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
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
            this.grid.Size = new System.Drawing.Size(610, 303);
            this.grid.StyleInfo = resources.GetString("grid.StyleInfo");
            this.grid.TabIndex = 1;
            this.grid.Tree.Column = 1;
            this.grid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.Complete;
            this.grid.MouseHoverCell += new System.EventHandler(this.grid_MouseHoverCell);
            this.grid.RowColChange += new System.EventHandler(this.grid_RowColChange);
            // 
            // errorProvider1
            // 
            this.errorProvider1.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider1.ContainerControl = this;
            // 
            // UebernahmeKennzeichenForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(634, 434);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.grid);
            this.Controls.Add(this.zaehlprotokollTextBox);
            this.Controls.Add(this.kasseTextBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.dateTimePicker1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.vonDatumTextBox);
            this.Controls.Add(this.label1);
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(506, 300);
            this.Name = "UebernahmeKennzeichenForm";
            this.SaveLocation = false;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Setzen Übernahmekennzeichen";
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
