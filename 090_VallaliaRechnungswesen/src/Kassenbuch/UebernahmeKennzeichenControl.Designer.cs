namespace Vallalia.Rechnungswesen.Kassenbuch
{
    partial class UebernahmeKennzeichenControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UebernahmeKennzeichenControl));
            this.zaehlprotokollInfoLabel = new System.Windows.Forms.Label();
            this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
            this.vonInfoLabel = new System.Windows.Forms.Label();
            this.grid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.bisInfoLabel = new System.Windows.Forms.Label();
            this.vonLabel = new System.Windows.Forms.Label();
            this.zaehlprotokollLabel = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // zaehlprotokollInfoLabel
            // 
            this.zaehlprotokollInfoLabel.AutoSize = true;
            this.zaehlprotokollInfoLabel.Dock = System.Windows.Forms.DockStyle.Left;
            this.zaehlprotokollInfoLabel.Location = new System.Drawing.Point(0, 0);
            this.zaehlprotokollInfoLabel.Name = "zaehlprotokollInfoLabel";
            this.zaehlprotokollInfoLabel.Size = new System.Drawing.Size(130, 13);
            this.zaehlprotokollInfoLabel.TabIndex = 0;
            this.zaehlprotokollInfoLabel.Text = "Letztes Zählprotokoll:";
            // 
            // dateTimePicker1
            // 
            this.dateTimePicker1.Dock = System.Windows.Forms.DockStyle.Left;
            this.dateTimePicker1.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTimePicker1.Location = new System.Drawing.Point(204, 0);
            this.dateTimePicker1.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.dateTimePicker1.Name = "dateTimePicker1";
            this.dateTimePicker1.Size = new System.Drawing.Size(95, 20);
            this.dateTimePicker1.TabIndex = 3;
            this.dateTimePicker1.ValueChanged += new System.EventHandler(this.dateTimePicker1_ValueChanged);
            // 
            // vonInfoLabel
            // 
            this.vonInfoLabel.AutoSize = true;
            this.vonInfoLabel.Dock = System.Windows.Forms.DockStyle.Left;
            this.vonInfoLabel.Location = new System.Drawing.Point(0, 0);
            this.vonInfoLabel.Name = "vonInfoLabel";
            this.vonInfoLabel.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.vonInfoLabel.Size = new System.Drawing.Size(102, 16);
            this.vonInfoLabel.TabIndex = 0;
            this.vonInfoLabel.Text = "Buchungen vom:";
            // 
            // grid
            // 
            this.grid.AllowEditing = false;
            this.grid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.grid.AutoGenerateColumns = false;
            this.grid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromTop;
            this.grid.ColumnInfo = resources.GetString("grid.ColumnInfo");
            this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.grid.ExtendLastCol = true;
            this.grid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
            this.grid.Location = new System.Drawing.Point(3, 0);
            this.grid.Name = "grid";
            this.grid.Rows.Count = 1;
            this.grid.Rows.DefaultSize = 17;
            this.grid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.grid.ShowSort = false;
            this.grid.Size = new System.Drawing.Size(638, 153);
            this.grid.StyleInfo = resources.GetString("grid.StyleInfo");
            this.grid.TabIndex = 0;
            this.grid.Tree.Column = 1;
            this.grid.Tree.Style = ((C1.Win.C1FlexGrid.TreeStyleFlags)((C1.Win.C1FlexGrid.TreeStyleFlags.Symbols | C1.Win.C1FlexGrid.TreeStyleFlags.Lines)
                        | C1.Win.C1FlexGrid.TreeStyleFlags.Complete));
            this.grid.MouseHoverCell += new System.EventHandler(this.grid_MouseHoverCell);
            this.grid.RowColChange += new System.EventHandler(this.grid_RowColChange);
            // 
            // errorProvider1
            // 
            this.errorProvider1.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider1.ContainerControl = this;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.dateTimePicker1);
            this.panel1.Controls.Add(this.bisInfoLabel);
            this.panel1.Controls.Add(this.vonLabel);
            this.panel1.Controls.Add(this.vonInfoLabel);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panel1.Location = new System.Drawing.Point(0, 22);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(641, 25);
            this.panel1.TabIndex = 1;
            // 
            // bisInfoLabel
            // 
            this.bisInfoLabel.AutoSize = true;
            this.bisInfoLabel.Dock = System.Windows.Forms.DockStyle.Left;
            this.bisInfoLabel.Location = new System.Drawing.Point(173, 0);
            this.bisInfoLabel.Name = "bisInfoLabel";
            this.bisInfoLabel.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.bisInfoLabel.Size = new System.Drawing.Size(31, 16);
            this.bisInfoLabel.TabIndex = 2;
            this.bisInfoLabel.Text = " bis:";
            // 
            // vonLabel
            // 
            this.vonLabel.AutoSize = true;
            this.vonLabel.Dock = System.Windows.Forms.DockStyle.Left;
            this.vonLabel.Location = new System.Drawing.Point(102, 0);
            this.vonLabel.Name = "vonLabel";
            this.vonLabel.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.vonLabel.Size = new System.Drawing.Size(71, 16);
            this.vonLabel.TabIndex = 1;
            this.vonLabel.Text = "01.01.2018";
            // 
            // zaehlprotokollLabel
            // 
            this.zaehlprotokollLabel.AutoSize = true;
            this.zaehlprotokollLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.zaehlprotokollLabel.Location = new System.Drawing.Point(130, 0);
            this.zaehlprotokollLabel.Name = "zaehlprotokollLabel";
            this.zaehlprotokollLabel.Size = new System.Drawing.Size(71, 13);
            this.zaehlprotokollLabel.TabIndex = 1;
            this.zaehlprotokollLabel.Text = "01.01.2018";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.zaehlprotokollLabel);
            this.panel2.Controls.Add(this.zaehlprotokollInfoLabel);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(641, 22);
            this.panel2.TabIndex = 0;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.grid);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(0, 47);
            this.panel3.Name = "panel3";
            this.panel3.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.panel3.Size = new System.Drawing.Size(641, 153);
            this.panel3.TabIndex = 2;
            // 
            // UebernahmeKennzeichenControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.MinimumSize = new System.Drawing.Size(500, 200);
            this.Name = "UebernahmeKennzeichenControl";
            this.Size = new System.Drawing.Size(641, 200);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label vonInfoLabel;
        private System.Windows.Forms.DateTimePicker dateTimePicker1;
        private Vallalia.Common.Controls.ProfessionalFlexGrid grid;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.Label zaehlprotokollInfoLabel;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label bisInfoLabel;
        private System.Windows.Forms.Label vonLabel;
        private System.Windows.Forms.Label zaehlprotokollLabel;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
    }
}
