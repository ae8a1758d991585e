namespace Vallalia.Rechnungswesen.KKE
{
    partial class KKEFremdkapitalControl
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KKEFremdkapitalControl));
            this.sharedGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.spreadGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            ((System.ComponentModel.ISupportInitialize)(this.sharedGrid)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spreadGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // sharedGrid
            // 
            this.sharedGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.sharedGrid.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Free;
            this.sharedGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.sharedGrid.AutoGenerateColumns = false;
            this.sharedGrid.AutoResize = false;
            this.sharedGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            this.sharedGrid.ColumnInfo = resources.GetString("sharedGrid.ColumnInfo");
            this.sharedGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sharedGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.sharedGrid.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
            this.sharedGrid.Location = new System.Drawing.Point(0, 0);
            this.sharedGrid.Name = "sharedGrid";
            this.sharedGrid.ReselectWithRightMouse = true;
            this.sharedGrid.Rows.Count = 1;
            this.sharedGrid.Rows.DefaultSize = 17;
            this.sharedGrid.Rows.MinSize = 2;
            this.sharedGrid.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.sharedGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.sharedGrid.ShowButtons = C1.Win.C1FlexGrid.ShowButtonsEnum.WhenEditing;
            this.sharedGrid.Size = new System.Drawing.Size(1042, 334);
            this.sharedGrid.StyleInfo = resources.GetString("sharedGrid.StyleInfo");
            this.sharedGrid.TabIndex = 0;
            this.sharedGrid.Tree.Column = 0;
            this.sharedGrid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.CompleteLeaf;
            this.sharedGrid.AfterResizeColumn += new C1.Win.C1FlexGrid.RowColEventHandler(this.sharedGrid_AfterResizeColumn);
            this.sharedGrid.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.sharedGrid_AfterSelChange);
            this.sharedGrid.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.sharedGrid_BeforeEdit);
            this.sharedGrid.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.sharedGrid_AfterEdit);
            this.sharedGrid.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.sharedGrid_OwnerDrawCell);
            this.sharedGrid.DoubleClick += new System.EventHandler(this.sharedGrid_DoubleClick);
            this.sharedGrid.Enter += new System.EventHandler(this.sharedGrid_Enter);
            this.sharedGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.sharedGrid_MouseDown);
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.sharedGrid);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.spreadGrid);
            this.splitContainer.Size = new System.Drawing.Size(1042, 403);
            this.splitContainer.SplitterDistance = 334;
            this.splitContainer.SplitterWidth = 3;
            this.splitContainer.TabIndex = 1;
            // 
            // spreadGrid
            // 
            this.spreadGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.spreadGrid.AllowEditing = false;
            this.spreadGrid.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Nodes;
            this.spreadGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.spreadGrid.AutoGenerateColumns = false;
            this.spreadGrid.AutoResize = false;
            this.spreadGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            this.spreadGrid.ColumnInfo = "0,0,0,0,0,85,Columns:";
            this.spreadGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spreadGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.spreadGrid.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
            this.spreadGrid.Location = new System.Drawing.Point(0, 0);
            this.spreadGrid.Name = "spreadGrid";
            this.spreadGrid.ReselectWithRightMouse = true;
            this.spreadGrid.Rows.Count = 0;
            this.spreadGrid.Rows.DefaultSize = 17;
            this.spreadGrid.Rows.Fixed = 0;
            this.spreadGrid.Rows.MinSize = 2;
            this.spreadGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.spreadGrid.ShowButtons = C1.Win.C1FlexGrid.ShowButtonsEnum.WhenEditing;
            this.spreadGrid.Size = new System.Drawing.Size(1042, 66);
            this.spreadGrid.StyleInfo = resources.GetString("spreadGrid.StyleInfo");
            this.spreadGrid.TabIndex = 3;
            this.spreadGrid.Tree.Column = 0;
            this.spreadGrid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.CompleteLeaf;
            this.spreadGrid.AfterScroll += new C1.Win.C1FlexGrid.RangeEventHandler(this.spreadGrid_AfterScroll);
            this.spreadGrid.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.spreadGrid_AfterSelChange);
            this.spreadGrid.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.spreadGrid_OwnerDrawCell);
            this.spreadGrid.Enter += new System.EventHandler(this.spreadGrid_Enter);
            this.spreadGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.spreadGrid_MouseDown);
            // 
            // KKEFremdkapitalControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.Name = "KKEFremdkapitalControl";
            this.Size = new System.Drawing.Size(1042, 403);
            ((System.ComponentModel.ISupportInitialize)(this.sharedGrid)).EndInit();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spreadGrid)).EndInit();
            this.ResumeLayout(false);
        }

        private Vallalia.Common.Controls.ProfessionalFlexGrid sharedGrid;
        private System.Windows.Forms.SplitContainer splitContainer;
        private Vallalia.Common.Controls.ProfessionalFlexGrid spreadGrid;
    }
}
