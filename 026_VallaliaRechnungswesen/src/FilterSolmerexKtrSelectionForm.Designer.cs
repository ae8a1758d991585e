using Vallalia.Common.Controls;
using System;


namespace Vallalia.Rechnungswesen
{
    partial class FilterSolmerexKtrSelectionForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                solmerexKtrs = null;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Designer generierter Code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterSolmerexKtrSelectionForm));
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.ueberBn = new System.Windows.Forms.Button();
            this.abbrBn = new System.Windows.Forms.Button();
            this.grid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.selectionContextMenuStrip = new Vallalia.Common.Controls.SelectionContextMenuStrip(this.components);
            this.searchVisualStylePanel = new Vallalia.Common.Controls.VisualStylePanel();
            this.searchPanel = new Vallalia.Common.Controls.SearchPanel();
            this.bereichTxt = new Vallalia.Common.Controls.TextBoxEx();
            this.buttonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.searchVisualStylePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.ueberBn);
            this.buttonPanel.Controls.Add(this.abbrBn);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonPanel.Location = new System.Drawing.Point(3, 219);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new System.Drawing.Size(378, 39);
            this.buttonPanel.TabIndex = 1;
            // 
            // ueberBn
            // 
            this.ueberBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ueberBn.Location = new System.Drawing.Point(188, 3);
            this.ueberBn.Name = "ueberBn";
            this.ueberBn.Size = new System.Drawing.Size(97, 23);
            this.ueberBn.TabIndex = 0;
            this.ueberBn.Text = "Übernehmen";
            this.ueberBn.UseVisualStyleBackColor = true;
            this.ueberBn.Click += new System.EventHandler(this.UeberBn_Click);
            // 
            // abbrBn
            // 
            this.abbrBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.abbrBn.Location = new System.Drawing.Point(291, 3);
            this.abbrBn.Name = "abbrBn";
            this.abbrBn.Size = new System.Drawing.Size(75, 23);
            this.abbrBn.TabIndex = 1;
            this.abbrBn.Text = "Abbrechen";
            this.abbrBn.UseVisualStyleBackColor = true;
            this.abbrBn.Click += new System.EventHandler(this.AbbrBn_Click);
            // 
            // grid
            // 
            this.grid.AutoGenerateColumns = false;
            this.grid.ColumnInfo = resources.GetString("grid.ColumnInfo");
            this.grid.ContextMenuStrip = this.selectionContextMenuStrip;
            this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.grid.ExtendLastCol = true;
            this.grid.Location = new System.Drawing.Point(3, 25);
            this.grid.Name = "grid";
            this.grid.Rows.Count = 1;
            this.grid.Rows.DefaultSize = 17;
            this.grid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            this.grid.Size = new System.Drawing.Size(378, 174);
            this.grid.StyleInfo = resources.GetString("grid.StyleInfo");
            this.grid.TabIndex = 0;
            this.grid.Tree.Column = 0;
            this.grid.Tree.Style = ((C1.Win.C1FlexGrid.TreeStyleFlags)((((C1.Win.C1FlexGrid.TreeStyleFlags.Lines | C1.Win.C1FlexGrid.TreeStyleFlags.Symbols)
            | C1.Win.C1FlexGrid.TreeStyleFlags.ButtonBar)
            | C1.Win.C1FlexGrid.TreeStyleFlags.CheckBox)));
            this.grid.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.Grid_AfterEdit);
            this.grid.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.Grid_CellChanged);
            // 
            // selectionContextMenuStrip
            // 
            this.selectionContextMenuStrip.Name = "selectionContextMenuStrip";
            this.selectionContextMenuStrip.Size = new System.Drawing.Size(258, 98);
            // 
            // searchVisualStylePanel
            // 
            this.searchVisualStylePanel.BackColor = System.Drawing.SystemColors.Window;
            this.searchVisualStylePanel.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)(((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top)));
            this.searchVisualStylePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.searchVisualStylePanel.Controls.Add(this.searchPanel);
            this.searchVisualStylePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.searchVisualStylePanel.Location = new System.Drawing.Point(3, 3);
            this.searchVisualStylePanel.Name = "searchVisualStylePanel";
            this.searchVisualStylePanel.Size = new System.Drawing.Size(378, 22);
            this.searchVisualStylePanel.TabIndex = 3;
            // 
            // searchPanel
            // 
            this.searchPanel.BackColor = System.Drawing.SystemColors.Window;
            this.searchPanel.BorderColor = System.Drawing.SystemColors.Window;
            this.searchPanel.CueBanner = "Suchen";
            this.searchPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.searchPanel.Location = new System.Drawing.Point(1, 1);
            this.searchPanel.Name = "searchPanel";
            this.searchPanel.SelectionStart = 0;
            this.searchPanel.Size = new System.Drawing.Size(376, 20);
            this.searchPanel.TabIndex = 0;
            this.searchPanel.DoSearch += new System.EventHandler(this.SearchPanel_DoSearch);
            // 
            // bereichTxt
            // 
            this.bereichTxt.CueBanner = "Bereich z.B.: 10;100-200;500";
            this.bereichTxt.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bereichTxt.Location = new System.Drawing.Point(3, 199);
            this.bereichTxt.Name = "bereichTxt";
            this.bereichTxt.Size = new System.Drawing.Size(378, 20);
            this.bereichTxt.TabIndex = 0;
            this.bereichTxt.TextChanged += new System.EventHandler(this.BereichTxt_TextChanged);
            // 
            // FilterSolmerexKtrSelectionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 261);
            this.Controls.Add(this.grid);
            this.Controls.Add(this.bereichTxt);
            this.Controls.Add(this.buttonPanel);
            this.Controls.Add(this.searchVisualStylePanel);
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(400, 300);
            this.Name = "FilterSolmerexKtrSelectionForm";
            this.Padding = new System.Windows.Forms.Padding(3);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Auswahl";
            this.buttonPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.searchVisualStylePanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel buttonPanel;
        private System.Windows.Forms.Button ueberBn;
        private System.Windows.Forms.Button abbrBn;
        private Vallalia.Common.Controls.ProfessionalFlexGrid grid;
        private Vallalia.Common.Controls.SelectionContextMenuStrip selectionContextMenuStrip;
        private Vallalia.Common.Controls.VisualStylePanel searchVisualStylePanel;
        private Vallalia.Common.Controls.SearchPanel searchPanel;
        private Vallalia.Common.Controls.TextBoxEx bereichTxt;
    }
}
