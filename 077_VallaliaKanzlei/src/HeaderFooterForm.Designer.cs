namespace Vallalia.Kanzlei
{
    partial class HeaderFooterForm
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

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HeaderFooterForm));
            this.grid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.headerFooterControl = new Vallalia.Kanzlei.HeaderFooterControl();
            this.abbrBn = new System.Windows.Forms.Button();
            this.ueberBn = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.keineBn = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.SuspendLayout();
            // 
            // grid
            // 
            this.grid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.grid.AllowEditing = false;
            this.grid.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Nodes;
            this.grid.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.grid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grid.AutoGenerateColumns = false;
            this.grid.AutoResize = false;
            this.grid.ColumnInfo = "2,0,0,0,0,85,Columns:0{Width:26;Name:\"ArchivKz\";}\t1{Name:\"Bezeichnung\";Captio" +
    "n:\"Bezeichnung\";}\t";
            this.grid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.grid.ExtendLastCol = true;
            this.grid.Location = new System.Drawing.Point(12, 12);
            this.grid.Name = "grid";
            this.grid.Rows.Count = 1;
            this.grid.Rows.DefaultSize = 17;
            this.grid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.grid.Size = new System.Drawing.Size(410, 229);
            this.grid.StyleInfo = resources.GetString("grid.StyleInfo");
            this.grid.TabIndex = 0;
            this.grid.Tree.Column = 1;
            this.grid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.CompleteLeaf;
            this.grid.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.grid_AfterSelChange);
            this.grid.AfterDataRefresh += new System.ComponentModel.ListChangedEventHandler(this.grid_AfterDataRefresh);
            this.grid.DoubleClick += new System.EventHandler(this.ueberBn_Click);
            // 
            // headerFooterControl
            // 
            this.headerFooterControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.headerFooterControl.Location = new System.Drawing.Point(12, 260);
            this.headerFooterControl.Name = "headerFooterControl";
            this.headerFooterControl.ReadOnly = true;
            this.headerFooterControl.Size = new System.Drawing.Size(410, 61);
            this.headerFooterControl.TabIndex = 1;
            this.headerFooterControl.ZoomFactor = 0.65F;
            // 
            // abbrBn
            // 
            this.abbrBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.abbrBn.Location = new System.Drawing.Point(347, 327);
            this.abbrBn.Name = "abbrBn";
            this.abbrBn.Size = new System.Drawing.Size(75, 23);
            this.abbrBn.TabIndex = 2;
            this.abbrBn.Text = "Abbrechen";
            this.abbrBn.UseVisualStyleBackColor = true;
            this.abbrBn.Click += new System.EventHandler(this.abbrBn_Click);
            // 
            // ueberBn
            // 
            this.ueberBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ueberBn.Location = new System.Drawing.Point(246, 327);
            this.ueberBn.Name = "ueberBn";
            this.ueberBn.Size = new System.Drawing.Size(95, 23);
            this.ueberBn.TabIndex = 3;
            this.ueberBn.Text = "Übernehmen";
            this.ueberBn.UseVisualStyleBackColor = true;
            this.ueberBn.Click += new System.EventHandler(this.ueberBn_Click);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 244);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(55, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Vorschau:";
            // 
            // keineBn
            // 
            this.keineBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.keineBn.Location = new System.Drawing.Point(141, 327);
            this.keineBn.Name = "keineBn";
            this.keineBn.Size = new System.Drawing.Size(75, 23);
            this.keineBn.TabIndex = 5;
            this.keineBn.Text = "Keine";
            this.keineBn.UseVisualStyleBackColor = true;
            this.keineBn.Click += new System.EventHandler(this.keineBn_Click);
            // 
            // HeaderFooterForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(434, 362);
            this.Controls.Add(this.keineBn);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.ueberBn);
            this.Controls.Add(this.abbrBn);
            this.Controls.Add(this.headerFooterControl);
            this.Controls.Add(this.grid);
            this.MinimumSize = new System.Drawing.Size(450, 400);
            this.Name = "HeaderFooterForm";
            this.ShowIcon = false;
            this.Text = "HeaderFooterForm";
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private Common.Controls.ProfessionalFlexGrid grid;
        private HeaderFooterControl headerFooterControl;
        private System.Windows.Forms.Button abbrBn;
        private System.Windows.Forms.Button ueberBn;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button keineBn;
    }
}
