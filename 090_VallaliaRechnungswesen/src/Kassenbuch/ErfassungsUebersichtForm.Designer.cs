namespace Vallalia.Rechnungswesen.Kassenbuch
{
    partial class ErfassungsUebersichtForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.Panel kalenderPanel;
        private System.Windows.Forms.MonthCalendar monthCalendar1;
        private Vallalia.Common.Controls.ProfessionalFlexGrid grid;
        private System.Windows.Forms.TextBox kasseTextBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox saldoEndeTextBox;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox ausgabenTextBox;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox einnahmenTextBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox saldobeginnTextBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.PictureBox fibuPictureBox;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.PictureBox druckPictureBox;
        private System.Windows.Forms.TextBox datumTextBox;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem korrekturverlaufMenuItem;
        private System.Windows.Forms.Label label11;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ErfassungsUebersichtForm));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.kalenderPanel = new System.Windows.Forms.Panel();
            this.monthCalendar1 = new System.Windows.Forms.MonthCalendar();
            this.label10 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.datumTextBox = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.saldoEndeTextBox = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.ausgabenTextBox = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.einnahmenTextBox = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.saldobeginnTextBox = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.fibuPictureBox = new System.Windows.Forms.PictureBox();
            this.label7 = new System.Windows.Forms.Label();
            this.druckPictureBox = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.kasseTextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.grid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.korrekturverlaufMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.label11 = new System.Windows.Forms.Label();
            this.toolStrip1.SuspendLayout();
            this.kalenderPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fibuPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.druckPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton1});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(684, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = Vallalia.Rechnungswesen.Images.printer;
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton1.Text = "Druck Kassenbuch";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // kalenderPanel
            // 
            this.kalenderPanel.AutoScroll = true;
            this.kalenderPanel.BackColor = System.Drawing.SystemColors.Window;
            this.kalenderPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.kalenderPanel.Controls.Add(this.monthCalendar1);
            this.kalenderPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kalenderPanel.Location = new System.Drawing.Point(0, 0);
            this.kalenderPanel.Name = "kalenderPanel";
            this.kalenderPanel.Size = new System.Drawing.Size(203, 409);
            this.kalenderPanel.TabIndex = 0;
            this.kalenderPanel.SizeChanged += new System.EventHandler(this.kalenderPanel_SizeChanged);
            // 
            // monthCalendar1
            // 
            this.monthCalendar1.BackColor = System.Drawing.SystemColors.Control;
            this.monthCalendar1.CalendarDimensions = new System.Drawing.Size(1, 4);
            this.monthCalendar1.Location = new System.Drawing.Point(5, -1);
            this.monthCalendar1.MaxSelectionCount = 1;
            this.monthCalendar1.Name = "monthCalendar1";
            this.monthCalendar1.ShowToday = false;
            this.monthCalendar1.ShowTodayCircle = false;
            this.monthCalendar1.TabIndex = 0;
            this.monthCalendar1.DateChanged += new System.Windows.Forms.DateRangeEventHandler(this.monthCalendar1_DateSelected);
            this.monthCalendar1.DateSelected += new System.Windows.Forms.DateRangeEventHandler(this.monthCalendar1_DateSelected);
            // 
            // label10
            // 
            this.label10.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(432, 81);
            this.label10.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(13, 13);
            this.label10.TabIndex = 14;
            this.label10.Text = "€";
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(432, 55);
            this.label2.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(13, 13);
            this.label2.TabIndex = 10;
            this.label2.Text = "€";
            // 
            // label15
            // 
            this.label15.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(432, 29);
            this.label15.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(13, 13);
            this.label15.TabIndex = 6;
            this.label15.Text = "€";
            // 
            // datumTextBox
            // 
            this.datumTextBox.Location = new System.Drawing.Point(85, 26);
            this.datumTextBox.Name = "datumTextBox";
            this.datumTextBox.ReadOnly = true;
            this.datumTextBox.Size = new System.Drawing.Size(120, 20);
            this.datumTextBox.TabIndex = 3;
            this.datumTextBox.TabStop = false;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(-3, 29);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(38, 13);
            this.label9.TabIndex = 2;
            this.label9.Text = "Datum";
            // 
            // saldoEndeTextBox
            // 
            this.saldoEndeTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.saldoEndeTextBox.Location = new System.Drawing.Point(361, 104);
            this.saldoEndeTextBox.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.saldoEndeTextBox.Name = "saldoEndeTextBox";
            this.saldoEndeTextBox.ReadOnly = true;
            this.saldoEndeTextBox.Size = new System.Drawing.Size(71, 20);
            this.saldoEndeTextBox.TabIndex = 16;
            this.saldoEndeTextBox.TabStop = false;
            this.saldoEndeTextBox.Text = "0,00";
            this.saldoEndeTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label8
            // 
            this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(282, 107);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(62, 13);
            this.label8.TabIndex = 15;
            this.label8.Text = "Saldo Ende";
            // 
            // ausgabenTextBox
            // 
            this.ausgabenTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ausgabenTextBox.Location = new System.Drawing.Point(361, 78);
            this.ausgabenTextBox.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.ausgabenTextBox.Name = "ausgabenTextBox";
            this.ausgabenTextBox.ReadOnly = true;
            this.ausgabenTextBox.Size = new System.Drawing.Size(71, 20);
            this.ausgabenTextBox.TabIndex = 13;
            this.ausgabenTextBox.TabStop = false;
            this.ausgabenTextBox.Text = "0,00";
            this.ausgabenTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label6
            // 
            this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(282, 81);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(55, 13);
            this.label6.TabIndex = 12;
            this.label6.Text = "Ausgaben";
            // 
            // einnahmenTextBox
            // 
            this.einnahmenTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.einnahmenTextBox.Location = new System.Drawing.Point(361, 52);
            this.einnahmenTextBox.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.einnahmenTextBox.Name = "einnahmenTextBox";
            this.einnahmenTextBox.ReadOnly = true;
            this.einnahmenTextBox.Size = new System.Drawing.Size(71, 20);
            this.einnahmenTextBox.TabIndex = 9;
            this.einnahmenTextBox.TabStop = false;
            this.einnahmenTextBox.Text = "0,00";
            this.einnahmenTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(282, 55);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(60, 13);
            this.label5.TabIndex = 8;
            this.label5.Text = "Einnahmen";
            // 
            // saldobeginnTextBox
            // 
            this.saldobeginnTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.saldobeginnTextBox.Location = new System.Drawing.Point(361, 26);
            this.saldobeginnTextBox.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
            this.saldobeginnTextBox.Name = "saldobeginnTextBox";
            this.saldobeginnTextBox.ReadOnly = true;
            this.saldobeginnTextBox.Size = new System.Drawing.Size(71, 20);
            this.saldobeginnTextBox.TabIndex = 5;
            this.saldobeginnTextBox.TabStop = false;
            this.saldobeginnTextBox.Text = "0,00";
            this.saldobeginnTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(282, 29);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(73, 13);
            this.label4.TabIndex = 4;
            this.label4.Text = "Saldo Beginn ";
            // 
            // fibuPictureBox
            // 
            this.fibuPictureBox.Image = Vallalia.Rechnungswesen.Images.Checkmark;
            this.fibuPictureBox.Location = new System.Drawing.Point(85, 78);
            this.fibuPictureBox.Name = "fibuPictureBox";
            this.fibuPictureBox.Size = new System.Drawing.Size(16, 20);
            this.fibuPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.fibuPictureBox.TabIndex = 15;
            this.fibuPictureBox.TabStop = false;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(-3, 81);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(80, 13);
            this.label7.TabIndex = 11;
            this.label7.Text = "Fibuübernahme";
            // 
            // druckPictureBox
            // 
            this.druckPictureBox.Image = Vallalia.Rechnungswesen.Images.Checkmark;
            this.druckPictureBox.Location = new System.Drawing.Point(85, 52);
            this.druckPictureBox.Name = "druckPictureBox";
            this.druckPictureBox.Size = new System.Drawing.Size(16, 20);
            this.druckPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.druckPictureBox.TabIndex = 10;
            this.druckPictureBox.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(-3, 55);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(82, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "Druck endgültig";
            // 
            // kasseTextBox
            // 
            this.kasseTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kasseTextBox.Location = new System.Drawing.Point(85, 0);
            this.kasseTextBox.Name = "kasseTextBox";
            this.kasseTextBox.ReadOnly = true;
            this.kasseTextBox.Size = new System.Drawing.Size(363, 20);
            this.kasseTextBox.TabIndex = 1;
            this.kasseTextBox.TabStop = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(-3, 3);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(69, 13);
            this.label3.TabIndex = 0;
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
            this.grid.ContextMenuStrip = this.contextMenuStrip;
            this.grid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.grid.ExtendLastCol = true;
            this.grid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
            this.grid.Location = new System.Drawing.Point(0, 130);
            this.grid.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.grid.Name = "grid";
            this.grid.ReselectWithRightMouse = true;
            this.grid.Rows.Count = 1;
            this.grid.Rows.DefaultSize = 17;
            this.grid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.grid.ShowSort = false;
            this.grid.Size = new System.Drawing.Size(448, 279);
            this.grid.StyleInfo = resources.GetString("grid.StyleInfo");
            this.grid.TabIndex = 18;
            this.grid.Tree.Column = 1;
            this.grid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.Lines | C1.Win.C1FlexGrid.TreeStyleFlags.Symbols | C1.Win.C1FlexGrid.TreeStyleFlags.ButtonBar | C1.Win.C1FlexGrid.TreeStyleFlags.Leaf;
            this.grid.MouseHoverCell += new System.EventHandler(this.grid_MouseHoverCell);
            this.grid.RowColChange += new System.EventHandler(this.grid_RowColChange);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.korrekturverlaufMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(160, 26);
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // korrekturverlaufMenuItem
            // 
            this.korrekturverlaufMenuItem.Name = "korrekturverlaufMenuItem";
            this.korrekturverlaufMenuItem.Size = new System.Drawing.Size(159, 22);
            this.korrekturverlaufMenuItem.Text = "Korrekturverlauf";
            this.korrekturverlaufMenuItem.Click += new System.EventHandler(this.korrekturverlaufMenuItem_Click);
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(669, 17);
            this.toolStripStatusLabel1.Spring = true;
            this.toolStripStatusLabel1.Text = "Anzahl Erfassungen...";
            this.toolStripStatusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 440);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(684, 22);
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // splitContainer
            // 
            this.splitContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer.Location = new System.Drawing.Point(12, 28);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.kalenderPanel);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.label11);
            this.splitContainer.Panel2.Controls.Add(this.grid);
            this.splitContainer.Panel2.Controls.Add(this.label10);
            this.splitContainer.Panel2.Controls.Add(this.kasseTextBox);
            this.splitContainer.Panel2.Controls.Add(this.label2);
            this.splitContainer.Panel2.Controls.Add(this.label4);
            this.splitContainer.Panel2.Controls.Add(this.label15);
            this.splitContainer.Panel2.Controls.Add(this.saldobeginnTextBox);
            this.splitContainer.Panel2.Controls.Add(this.datumTextBox);
            this.splitContainer.Panel2.Controls.Add(this.label5);
            this.splitContainer.Panel2.Controls.Add(this.fibuPictureBox);
            this.splitContainer.Panel2.Controls.Add(this.label9);
            this.splitContainer.Panel2.Controls.Add(this.einnahmenTextBox);
            this.splitContainer.Panel2.Controls.Add(this.label7);
            this.splitContainer.Panel2.Controls.Add(this.saldoEndeTextBox);
            this.splitContainer.Panel2.Controls.Add(this.label6);
            this.splitContainer.Panel2.Controls.Add(this.label3);
            this.splitContainer.Panel2.Controls.Add(this.druckPictureBox);
            this.splitContainer.Panel2.Controls.Add(this.label8);
            this.splitContainer.Panel2.Controls.Add(this.ausgabenTextBox);
            this.splitContainer.Panel2.Controls.Add(this.label1);
            this.splitContainer.Size = new System.Drawing.Size(660, 409);
            this.splitContainer.SplitterDistance = 203;
            this.splitContainer.SplitterWidth = 5;
            this.splitContainer.TabIndex = 1;
            // 
            // label11
            // 
            this.label11.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(432, 107);
            this.label11.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(13, 13);
            this.label11.TabIndex = 17;
            this.label11.Text = "€";
            // 
            // ErfassungsUebersichtForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(684, 462);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.splitContainer);
            this.KeyPreview = true;
            this.Name = "ErfassungsUebersichtForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Erfassungsübersicht";
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.kalenderPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.fibuPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.druckPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
