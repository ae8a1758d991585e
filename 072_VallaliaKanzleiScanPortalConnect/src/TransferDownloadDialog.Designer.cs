namespace Vallalia.Kanzlei.Scan.Portal.Connection
{
    partial class TransferDownloadDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private C1.Win.C1FlexGrid.C1FlexGrid _c1Flex;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnDownload;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnSelectAll;
        private System.Windows.Forms.Button btnSelectNone;
        private System.Windows.Forms.CheckBox _archiv;


        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TransferDownloadDialog));
            this._c1Flex = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.label1 = new System.Windows.Forms.Label();
            this.btnDownload = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.btnSelectAll = new System.Windows.Forms.Button();
            this.btnSelectNone = new System.Windows.Forms.Button();
            this._archiv = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this._c1Flex)).BeginInit();
            this.SuspendLayout();
            // 
            // _c1Flex
            // 
            this._c1Flex.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this._c1Flex.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.FixedOnly;
            resources.ApplyResources(this._c1Flex, "_c1Flex");
            this._c1Flex.Cursor = System.Windows.Forms.Cursors.Default;
            this._c1Flex.ExtendLastCol = true;
            this._c1Flex.Name = "_c1Flex";
            this._c1Flex.Rows.Count = 2;
            this._c1Flex.Rows.DefaultSize = 18;
            this._c1Flex.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
            this._c1Flex.StyleInfo = resources.GetString("_c1Flex.StyleInfo");
            this._c1Flex.Tree.Column = 0;
            this._c1Flex.Tree.Style = ((C1.Win.C1FlexGrid.TreeStyleFlags)(((C1.Win.C1FlexGrid.TreeStyleFlags.Symbols | C1.Win.C1FlexGrid.TreeStyleFlags.Lines) 
            | C1.Win.C1FlexGrid.TreeStyleFlags.Leaf)));
            this._c1Flex.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this._c1Flex_AfterEdit);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btnDownload
            // 
            resources.ApplyResources(this.btnDownload, "btnDownload");
            this.btnDownload.Name = "btnDownload";
            this.btnDownload.UseVisualStyleBackColor = true;
            this.btnDownload.Click += new System.EventHandler(this.btnDownload_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // btnSelectAll
            // 
            resources.ApplyResources(this.btnSelectAll, "btnSelectAll");
            this.btnSelectAll.Name = "btnSelectAll";
            this.btnSelectAll.UseVisualStyleBackColor = true;
            this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
            // 
            // btnSelectNone
            // 
            resources.ApplyResources(this.btnSelectNone, "btnSelectNone");
            this.btnSelectNone.Name = "btnSelectNone";
            this.btnSelectNone.UseVisualStyleBackColor = true;
            this.btnSelectNone.Click += new System.EventHandler(this.btnSelectNone_Click);
            // 
            // _archiv
            // 
            resources.ApplyResources(this._archiv, "_archiv");
            this._archiv.Name = "_archiv";
            this._archiv.UseVisualStyleBackColor = true;
            this._archiv.CheckedChanged += new System.EventHandler(this._archiv_CheckedChanged);
            // 
            // TransferDownloadDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._archiv);
            this.Controls.Add(this.btnSelectNone);
            this.Controls.Add(this.btnSelectAll);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnDownload);
            this.Controls.Add(this.label1);
            this.Controls.Add(this._c1Flex);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TransferDownloadDialog";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TransferDownloadDialog_FormClosing);
            this.Load += new System.EventHandler(this.TransferDownloadDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this._c1Flex)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
