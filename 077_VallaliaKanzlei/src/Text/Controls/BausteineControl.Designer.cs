namespace Vallalia.Kanzlei.Text.Controls
{
    partial class BausteineControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.trwBausteine = new System.Windows.Forms.TreeView();
            this.propertyGrid = new System.Windows.Forms.PropertyGrid();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.trwBausteine);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.propertyGrid);
            this.splitContainer.Size = new System.Drawing.Size(218, 301);
            this.splitContainer.SplitterDistance = 181;
            this.splitContainer.TabIndex = 15;
            // 
            // trwBausteine
            // 
            this.trwBausteine.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trwBausteine.FullRowSelect = true;
            this.trwBausteine.Location = new System.Drawing.Point(0, 0);
            this.trwBausteine.Name = "trwBausteine";
            this.trwBausteine.ShowNodeToolTips = true;
            this.trwBausteine.Size = new System.Drawing.Size(218, 181);
            this.trwBausteine.TabIndex = 12;
            this.trwBausteine.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.trwBausteine_MouseDoubleClick);
            this.trwBausteine.MouseDown += new System.Windows.Forms.MouseEventHandler(this.trwBausteine_MouseDown);
            this.trwBausteine.MouseMove += new System.Windows.Forms.MouseEventHandler(this.trwBausteine_MouseMove);
            this.trwBausteine.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trwBausteine_MouseUp);
            // 
            // propertyGrid
            // 
            this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid.Location = new System.Drawing.Point(0, 0);
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.Size = new System.Drawing.Size(218, 116);
            this.propertyGrid.TabIndex = 12;
            this.propertyGrid.ToolbarVisible = false;
            this.propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
            // 
            // BausteineControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.MinimumSize = new System.Drawing.Size(100, 200);
            this.Name = "BausteineControl";
            this.Size = new System.Drawing.Size(218, 301);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.TreeView trwBausteine;
        private System.Windows.Forms.PropertyGrid propertyGrid;
    }
}
