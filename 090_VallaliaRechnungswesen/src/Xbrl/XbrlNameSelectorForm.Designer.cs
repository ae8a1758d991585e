namespace Vallalia.Rechnungswesen.Xbrl
{
    partial class XbrlNameSelectorForm
    {
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XbrlNameSelectorForm));
            this.abbrBn = new System.Windows.Forms.Button();
            this.ueberBn = new System.Windows.Forms.Button();
            this.keineBn = new System.Windows.Forms.Button();
            this.xbrlGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.filterStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.searchLb = new System.Windows.Forms.Label();
            this.searchTxt = new System.Windows.Forms.TextBox();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.infoPanel = new Vallalia.Common.Controls.VisualStylePanel();
            this.infoDetailBn = new System.Windows.Forms.Button();
            this.infoAggregationRulesLb = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.infoNotPermittedForLb = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.infoMussfeldLb = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.infoTitleLb = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.xbrlGrid)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            this.buttonPanel.SuspendLayout();
            this.infoPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // abbrBn
            // 
            this.abbrBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.abbrBn.Location = new System.Drawing.Point(497, 3);
            this.abbrBn.Name = "abbrBn";
            this.abbrBn.Size = new System.Drawing.Size(75, 23);
            this.abbrBn.TabIndex = 0;
            this.abbrBn.Text = "Abbrechen";
            this.abbrBn.UseVisualStyleBackColor = true;
            this.abbrBn.Click += new System.EventHandler(this.AbbrBn_Click);
            // 
            // ueberBn
            // 
            this.ueberBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ueberBn.Location = new System.Drawing.Point(406, 3);
            this.ueberBn.Name = "ueberBn";
            this.ueberBn.Size = new System.Drawing.Size(85, 23);
            this.ueberBn.TabIndex = 1;
            this.ueberBn.Text = "Übernehmen";
            this.ueberBn.UseVisualStyleBackColor = true;
            this.ueberBn.Click += new System.EventHandler(this.UeberBn_Click);
            // 
            // keineBn
            // 
            this.keineBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.keineBn.Location = new System.Drawing.Point(298, 3);
            this.keineBn.Name = "keineBn";
            this.keineBn.Size = new System.Drawing.Size(75, 23);
            this.keineBn.TabIndex = 2;
            this.keineBn.Text = "Keiner";
            this.keineBn.UseVisualStyleBackColor = true;
            this.keineBn.Click += new System.EventHandler(this.KeineBn_Click);
            // 
            // xbrlGrid
            // 
            this.xbrlGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.xbrlGrid.AllowEditing = false;
            this.xbrlGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.xbrlGrid.AutoGenerateColumns = false;
            this.xbrlGrid.AutoResize = false;
            this.xbrlGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
            this.xbrlGrid.ColumnInfo = resources.GetString("xbrlGrid.ColumnInfo");
            this.xbrlGrid.ContextMenuStrip = this.contextMenuStrip;
            this.xbrlGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xbrlGrid.Location = new System.Drawing.Point(0, 0);
            this.xbrlGrid.Name = "xbrlGrid";
            this.xbrlGrid.Rows.Count = 1;
            this.xbrlGrid.Rows.DefaultSize = 17;
            this.xbrlGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.xbrlGrid.Size = new System.Drawing.Size(584, 148);
            this.xbrlGrid.StyleInfo = resources.GetString("xbrlGrid.StyleInfo");
            this.xbrlGrid.TabIndex = 3;
            this.xbrlGrid.Tree.Column = 0;
            this.xbrlGrid.Tree.Style = ((C1.Win.C1FlexGrid.TreeStyleFlags)((((C1.Win.C1FlexGrid.TreeStyleFlags.Lines | C1.Win.C1FlexGrid.TreeStyleFlags.Symbols)
            | C1.Win.C1FlexGrid.TreeStyleFlags.ButtonBar)
            | C1.Win.C1FlexGrid.TreeStyleFlags.Leaf)));
            this.xbrlGrid.MouseHoverCell += new System.EventHandler(this.XbrlGrid_MouseHoverCell);
            this.xbrlGrid.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.XbrlGrid_AfterSelChange);
            this.xbrlGrid.SizeChanged += new System.EventHandler(this.XbrlGrid_SizeChanged);
            this.xbrlGrid.DoubleClick += new System.EventHandler(this.XbrlGrid_DoubleClick);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.filterStripMenu});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(172, 26);
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenuStrip_Opening);
            // 
            // filterStripMenu
            // 
            this.filterStripMenu.CheckOnClick = true;
            this.filterStripMenu.Name = "filterStripMenu";
            this.filterStripMenu.Size = new System.Drawing.Size(171, 22);
            this.filterStripMenu.Text = "Filtern nach Spalte";
            this.filterStripMenu.Click += new System.EventHandler(this.FilterStripMenu_Click);
            // 
            // searchLb
            // 
            this.searchLb.AutoSize = true;
            this.searchLb.Location = new System.Drawing.Point(12, 8);
            this.searchLb.Name = "searchLb";
            this.searchLb.Size = new System.Drawing.Size(44, 13);
            this.searchLb.TabIndex = 4;
            this.searchLb.Text = "Suchen";
            // 
            // searchTxt
            // 
            this.searchTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.searchTxt.Location = new System.Drawing.Point(62, 5);
            this.searchTxt.Name = "searchTxt";
            this.searchTxt.Size = new System.Drawing.Size(230, 20);
            this.searchTxt.TabIndex = 5;
            this.searchTxt.KeyUp += new System.Windows.Forms.KeyEventHandler(this.SearchTxt_KeyUp);
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.abbrBn);
            this.buttonPanel.Controls.Add(this.ueberBn);
            this.buttonPanel.Controls.Add(this.searchTxt);
            this.buttonPanel.Controls.Add(this.keineBn);
            this.buttonPanel.Controls.Add(this.searchLb);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonPanel.Location = new System.Drawing.Point(0, 224);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new System.Drawing.Size(584, 37);
            this.buttonPanel.TabIndex = 6;
            // 
            // infoPanel
            // 
            this.infoPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.infoPanel.Controls.Add(this.infoDetailBn);
            this.infoPanel.Controls.Add(this.infoAggregationRulesLb);
            this.infoPanel.Controls.Add(this.label2);
            this.infoPanel.Controls.Add(this.infoNotPermittedForLb);
            this.infoPanel.Controls.Add(this.label3);
            this.infoPanel.Controls.Add(this.infoMussfeldLb);
            this.infoPanel.Controls.Add(this.label1);
            this.infoPanel.Controls.Add(this.infoTitleLb);
            this.infoPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.infoPanel.Location = new System.Drawing.Point(0, 148);
            this.infoPanel.Name = "infoPanel";
            this.infoPanel.Size = new System.Drawing.Size(584, 76);
            this.infoPanel.TabIndex = 7;
            // 
            // infoDetailBn
            // 
            this.infoDetailBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.infoDetailBn.Location = new System.Drawing.Point(497, 6);
            this.infoDetailBn.Name = "infoDetailBn";
            this.infoDetailBn.Size = new System.Drawing.Size(75, 23);
            this.infoDetailBn.TabIndex = 7;
            this.infoDetailBn.Text = "Details";
            this.infoDetailBn.UseVisualStyleBackColor = true;
            this.infoDetailBn.Click += new System.EventHandler(this.InfoDetailBn_Click);
            // 
            // infoAggregationRulesLb
            // 
            this.infoAggregationRulesLb.AutoSize = true;
            this.infoAggregationRulesLb.Location = new System.Drawing.Point(101, 58);
            this.infoAggregationRulesLb.Name = "infoAggregationRulesLb";
            this.infoAggregationRulesLb.Size = new System.Drawing.Size(10, 13);
            this.infoAggregationRulesLb.TabIndex = 6;
            this.infoAggregationRulesLb.Text = "-";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 58);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(74, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Rechenregel :";
            // 
            // infoNotPermittedForLb
            // 
            this.infoNotPermittedForLb.AutoSize = true;
            this.infoNotPermittedForLb.Location = new System.Drawing.Point(101, 41);
            this.infoNotPermittedForLb.Name = "infoNotPermittedForLb";
            this.infoNotPermittedForLb.Size = new System.Drawing.Size(10, 13);
            this.infoNotPermittedForLb.TabIndex = 4;
            this.infoNotPermittedForLb.Text = "-";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 41);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(83, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "nicht erlaubt für:";
            // 
            // infoMussfeldLb
            // 
            this.infoMussfeldLb.AutoSize = true;
            this.infoMussfeldLb.Location = new System.Drawing.Point(101, 23);
            this.infoMussfeldLb.Name = "infoMussfeldLb";
            this.infoMussfeldLb.Size = new System.Drawing.Size(10, 13);
            this.infoMussfeldLb.TabIndex = 2;
            this.infoMussfeldLb.Text = "-";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(52, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Mussfeld:";
            // 
            // infoTitleLb
            // 
            this.infoTitleLb.AutoSize = true;
            this.infoTitleLb.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.infoTitleLb.Location = new System.Drawing.Point(12, 4);
            this.infoTitleLb.Name = "infoTitleLb";
            this.infoTitleLb.Size = new System.Drawing.Size(119, 13);
            this.infoTitleLb.TabIndex = 0;
            this.infoTitleLb.Text = "Titel / Bezeichnung";
            // 
            // XbrlNameSelectorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 261);
            this.Controls.Add(this.xbrlGrid);
            this.Controls.Add(this.infoPanel);
            this.Controls.Add(this.buttonPanel);
            this.MinimumSize = new System.Drawing.Size(600, 300);
            this.Name = "XbrlNameSelectorForm";
            this.ShowIcon = false;
            this.Text = "XBRL Auswahl";
            ((System.ComponentModel.ISupportInitialize)(this.xbrlGrid)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            this.buttonPanel.ResumeLayout(false);
            this.buttonPanel.PerformLayout();
            this.infoPanel.ResumeLayout(false);
            this.infoPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button abbrBn;
        private System.Windows.Forms.Button ueberBn;
        private System.Windows.Forms.Button keineBn;
        private C1.Win.C1FlexGrid.C1FlexGrid xbrlGrid;
        private System.Windows.Forms.Label searchLb;
        private System.Windows.Forms.TextBox searchTxt;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem filterStripMenu;
        private System.Windows.Forms.Panel buttonPanel;
        private Vallalia.Common.Controls.VisualStylePanel infoPanel;
        private System.Windows.Forms.Label infoTitleLb;
        private System.Windows.Forms.Label infoMussfeldLb;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label infoNotPermittedForLb;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label infoAggregationRulesLb;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button infoDetailBn;
        private System.Windows.Forms.ToolTip toolTip;
    }
}
