namespace DrariRia.Update.Abgleich
{
    partial class AbgleichGliederungPropertyDiffForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AbgleichGliederungPropertyDiffForm));
            this.kontenTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.kontenNewValueGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.kontenNewValueLb = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.kontenOldValueGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.kontenOldValueLb = new System.Windows.Forms.Label();
            this.textTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.textNewValueTxt = new System.Windows.Forms.TextBox();
            this.textNewValueLb = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.textOldValueTxt = new System.Windows.Forms.TextBox();
            this.textOldValueLb = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.kontenPanel = new System.Windows.Forms.Panel();
            this.kontenToolStripEx = new Vallalia.Common.Controls.ToolStripEx();
            this.kontenShowOnlyDiffsStripBn = new System.Windows.Forms.ToolStripButton();
            this.kontenTableLayoutPanel.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kontenNewValueGrid)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kontenOldValueGrid)).BeginInit();
            this.textTableLayoutPanel.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.kontenPanel.SuspendLayout();
            this.kontenToolStripEx.SuspendLayout();
            this.SuspendLayout();
            // 
            // kontenTableLayoutPanel
            // 
            this.kontenTableLayoutPanel.ColumnCount = 2;
            this.kontenTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.kontenTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.kontenTableLayoutPanel.Controls.Add(this.panel2, 1, 0);
            this.kontenTableLayoutPanel.Controls.Add(this.panel1, 0, 0);
            this.kontenTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kontenTableLayoutPanel.Location = new System.Drawing.Point(0, 25);
            this.kontenTableLayoutPanel.Name = "kontenTableLayoutPanel";
            this.kontenTableLayoutPanel.RowCount = 1;
            this.kontenTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.kontenTableLayoutPanel.Size = new System.Drawing.Size(391, 97);
            this.kontenTableLayoutPanel.TabIndex = 2;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.kontenNewValueGrid);
            this.panel2.Controls.Add(this.kontenNewValueLb);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(198, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(190, 91);
            this.panel2.TabIndex = 1;
            // 
            // kontenNewValueGrid
            // 
            this.kontenNewValueGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.kontenNewValueGrid.AllowEditing = false;
            this.kontenNewValueGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.kontenNewValueGrid.AutoGenerateColumns = false;
            this.kontenNewValueGrid.AutoResize = false;
            this.kontenNewValueGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;
            this.kontenNewValueGrid.ColumnInfo = resources.GetString("kontenNewValueGrid.ColumnInfo");
            this.kontenNewValueGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kontenNewValueGrid.ExtendLastCol = true;
            this.kontenNewValueGrid.Location = new System.Drawing.Point(0, 13);
            this.kontenNewValueGrid.Name = "kontenNewValueGrid";
            this.kontenNewValueGrid.Rows.Count = 1;
            this.kontenNewValueGrid.Rows.DefaultSize = 17;
            this.kontenNewValueGrid.Size = new System.Drawing.Size(190, 78);
            this.kontenNewValueGrid.StyleInfo = resources.GetString("kontenNewValueGrid.StyleInfo");
            this.kontenNewValueGrid.TabIndex = 3;
            this.kontenNewValueGrid.MouseHoverCell += new System.EventHandler(this.kontenNewValueGrid_MouseHoverCell);
            this.kontenNewValueGrid.GetUnboundValue += new C1.Win.C1FlexGrid.UnboundValueEventHandler(this.kontenNewValueGrid_GetUnboundValue);
            this.kontenNewValueGrid.SetUnboundValue += new C1.Win.C1FlexGrid.UnboundValueEventHandler(this.kontenNewValueGrid_SetUnboundValue);
            this.kontenNewValueGrid.DoubleClick += new System.EventHandler(this.kontenNewValueGrid_DoubleClick);
            // 
            // kontenNewValueLb
            // 
            this.kontenNewValueLb.AutoSize = true;
            this.kontenNewValueLb.Dock = System.Windows.Forms.DockStyle.Top;
            this.kontenNewValueLb.Location = new System.Drawing.Point(0, 0);
            this.kontenNewValueLb.Name = "kontenNewValueLb";
            this.kontenNewValueLb.Size = new System.Drawing.Size(120, 13);
            this.kontenNewValueLb.TabIndex = 2;
            this.kontenNewValueLb.Text = "neue/Archiv Einstellung";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.kontenOldValueGrid);
            this.panel1.Controls.Add(this.kontenOldValueLb);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(189, 91);
            this.panel1.TabIndex = 0;
            // 
            // kontenOldValueGrid
            // 
            this.kontenOldValueGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.kontenOldValueGrid.AllowEditing = false;
            this.kontenOldValueGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.kontenOldValueGrid.AutoGenerateColumns = false;
            this.kontenOldValueGrid.AutoResize = false;
            this.kontenOldValueGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;
            this.kontenOldValueGrid.ColumnInfo = resources.GetString("kontenOldValueGrid.ColumnInfo");
            this.kontenOldValueGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kontenOldValueGrid.ExtendLastCol = true;
            this.kontenOldValueGrid.Location = new System.Drawing.Point(0, 13);
            this.kontenOldValueGrid.Name = "kontenOldValueGrid";
            this.kontenOldValueGrid.Rows.Count = 1;
            this.kontenOldValueGrid.Rows.DefaultSize = 17;
            this.kontenOldValueGrid.Size = new System.Drawing.Size(189, 78);
            this.kontenOldValueGrid.StyleInfo = resources.GetString("kontenOldValueGrid.StyleInfo");
            this.kontenOldValueGrid.TabIndex = 4;
            this.kontenOldValueGrid.MouseHoverCell += new System.EventHandler(this.kontenOldValueGrid_MouseHoverCell);
            this.kontenOldValueGrid.GetUnboundValue += new C1.Win.C1FlexGrid.UnboundValueEventHandler(this.kontenOldValueGrid_GetUnboundValue);
            this.kontenOldValueGrid.SetUnboundValue += new C1.Win.C1FlexGrid.UnboundValueEventHandler(this.kontenOldValueGrid_SetUnboundValue);
            this.kontenOldValueGrid.DoubleClick += new System.EventHandler(this.kontenOldValueGrid_DoubleClick);
            // 
            // kontenOldValueLb
            // 
            this.kontenOldValueLb.AutoSize = true;
            this.kontenOldValueLb.Dock = System.Windows.Forms.DockStyle.Top;
            this.kontenOldValueLb.Location = new System.Drawing.Point(0, 0);
            this.kontenOldValueLb.Name = "kontenOldValueLb";
            this.kontenOldValueLb.Size = new System.Drawing.Size(78, 13);
            this.kontenOldValueLb.TabIndex = 3;
            this.kontenOldValueLb.Text = "alte Einstellung";
            // 
            // textTableLayoutPanel
            // 
            this.textTableLayoutPanel.ColumnCount = 2;
            this.textTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.textTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.textTableLayoutPanel.Controls.Add(this.panel3, 1, 0);
            this.textTableLayoutPanel.Controls.Add(this.panel4, 0, 0);
            this.textTableLayoutPanel.Location = new System.Drawing.Point(12, 12);
            this.textTableLayoutPanel.Name = "textTableLayoutPanel";
            this.textTableLayoutPanel.RowCount = 1;
            this.textTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.textTableLayoutPanel.Size = new System.Drawing.Size(339, 124);
            this.textTableLayoutPanel.TabIndex = 3;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.textNewValueTxt);
            this.panel3.Controls.Add(this.textNewValueLb);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(172, 3);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(164, 118);
            this.panel3.TabIndex = 1;
            // 
            // textNewValueTxt
            // 
            this.textNewValueTxt.BackColor = System.Drawing.SystemColors.Window;
            this.textNewValueTxt.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textNewValueTxt.Location = new System.Drawing.Point(0, 13);
            this.textNewValueTxt.Multiline = true;
            this.textNewValueTxt.Name = "textNewValueTxt";
            this.textNewValueTxt.ReadOnly = true;
            this.textNewValueTxt.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textNewValueTxt.Size = new System.Drawing.Size(164, 105);
            this.textNewValueTxt.TabIndex = 3;
            this.textNewValueTxt.WordWrap = false;
            // 
            // textNewValueLb
            // 
            this.textNewValueLb.AutoSize = true;
            this.textNewValueLb.Dock = System.Windows.Forms.DockStyle.Top;
            this.textNewValueLb.Location = new System.Drawing.Point(0, 0);
            this.textNewValueLb.Name = "textNewValueLb";
            this.textNewValueLb.Size = new System.Drawing.Size(120, 13);
            this.textNewValueLb.TabIndex = 2;
            this.textNewValueLb.Text = "neue/Archiv Einstellung";
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.textOldValueTxt);
            this.panel4.Controls.Add(this.textOldValueLb);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(3, 3);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(163, 118);
            this.panel4.TabIndex = 0;
            // 
            // textOldValueTxt
            // 
            this.textOldValueTxt.BackColor = System.Drawing.SystemColors.Window;
            this.textOldValueTxt.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textOldValueTxt.Location = new System.Drawing.Point(0, 13);
            this.textOldValueTxt.Multiline = true;
            this.textOldValueTxt.Name = "textOldValueTxt";
            this.textOldValueTxt.ReadOnly = true;
            this.textOldValueTxt.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textOldValueTxt.Size = new System.Drawing.Size(163, 105);
            this.textOldValueTxt.TabIndex = 4;
            this.textOldValueTxt.WordWrap = false;
            // 
            // textOldValueLb
            // 
            this.textOldValueLb.AutoSize = true;
            this.textOldValueLb.Dock = System.Windows.Forms.DockStyle.Top;
            this.textOldValueLb.Location = new System.Drawing.Point(0, 0);
            this.textOldValueLb.Name = "textOldValueLb";
            this.textOldValueLb.Size = new System.Drawing.Size(78, 13);
            this.textOldValueLb.TabIndex = 3;
            this.textOldValueLb.Text = "alte Einstellung";
            // 
            // kontenPanel
            // 
            this.kontenPanel.Controls.Add(this.kontenTableLayoutPanel);
            this.kontenPanel.Controls.Add(this.kontenToolStripEx);
            this.kontenPanel.Location = new System.Drawing.Point(12, 148);
            this.kontenPanel.Name = "kontenPanel";
            this.kontenPanel.Size = new System.Drawing.Size(391, 122);
            this.kontenPanel.TabIndex = 4;
            // 
            // kontenToolStripEx
            // 
            this.kontenToolStripEx.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.kontenToolStripEx.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.kontenShowOnlyDiffsStripBn});
            this.kontenToolStripEx.Location = new System.Drawing.Point(0, 0);
            this.kontenToolStripEx.Name = "kontenToolStripEx";
            this.kontenToolStripEx.Size = new System.Drawing.Size(391, 25);
            this.kontenToolStripEx.TabIndex = 3;
            this.kontenToolStripEx.Text = "toolStripEx1";
            // 
            // kontenShowOnlyDiffsStripBn
            // 
            this.kontenShowOnlyDiffsStripBn.CheckOnClick = true;
            this.kontenShowOnlyDiffsStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.kontenShowOnlyDiffsStripBn.Image = ((System.Drawing.Image)(resources.GetObject("kontenShowOnlyDiffsStripBn.Image")));
            this.kontenShowOnlyDiffsStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.kontenShowOnlyDiffsStripBn.Name = "kontenShowOnlyDiffsStripBn";
            this.kontenShowOnlyDiffsStripBn.Size = new System.Drawing.Size(150, 22);
            this.kontenShowOnlyDiffsStripBn.Text = "Nur Änderungen anzeigen";
            this.kontenShowOnlyDiffsStripBn.Click += new System.EventHandler(this.kontenShowOnlyDiffsStripBn_Click);
            // 
            // AbgleichGliederungPropertyDiffForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(464, 282);
            this.Controls.Add(this.kontenPanel);
            this.Controls.Add(this.textTableLayoutPanel);
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(480, 320);
            this.Name = "AbgleichPropertyDiffForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Detailanzeige";
            this.kontenTableLayoutPanel.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kontenNewValueGrid)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kontenOldValueGrid)).EndInit();
            this.textTableLayoutPanel.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.kontenPanel.ResumeLayout(false);
            this.kontenPanel.PerformLayout();
            this.kontenToolStripEx.ResumeLayout(false);
            this.kontenToolStripEx.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel kontenTableLayoutPanel;
        private System.Windows.Forms.Panel panel2;
        private C1.Win.C1FlexGrid.C1FlexGrid kontenNewValueGrid;
        private System.Windows.Forms.Label kontenNewValueLb;
        private System.Windows.Forms.Panel panel1;
        private C1.Win.C1FlexGrid.C1FlexGrid kontenOldValueGrid;
        private System.Windows.Forms.Label kontenOldValueLb;
        private System.Windows.Forms.TableLayoutPanel textTableLayoutPanel;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.TextBox textNewValueTxt;
        private System.Windows.Forms.Label textNewValueLb;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.TextBox textOldValueTxt;
        private System.Windows.Forms.Label textOldValueLb;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Panel kontenPanel;
        private Common.Controls.ToolStripEx kontenToolStripEx;
        private System.Windows.Forms.ToolStripButton kontenShowOnlyDiffsStripBn;
    }
}
