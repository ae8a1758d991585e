namespace Vallalia.Rechnungswesen
{
	partial class FilterBwaPositionenColumnsControl
	{
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private Vallalia.Common.Controls.ProfessionalFlexGrid grid;
		private System.Windows.Forms.Panel buttonPanel;
		private System.Windows.Forms.Button selectionDialogBn;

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

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterBwaPositionenColumnsControl));
			this.grid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
			this.buttonPanel = new System.Windows.Forms.Panel();
			this.selectionDialogBn = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
			this.buttonPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// grid
			// 
			this.grid.AllowEditing = false;
			this.grid.AutoGenerateColumns = false;
			this.grid.ColumnInfo = "0,0,0,0,0,85,Columns:";
			this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			this.grid.Location = new System.Drawing.Point(0, 0);
			this.grid.Name = "grid";
			this.grid.Rows.Count = 1;
			this.grid.Rows.DefaultSize = 17;
			this.grid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
			this.grid.Size = new System.Drawing.Size(250, 45);
			this.grid.StyleInfo = resources.GetString("grid.StyleInfo");
			this.grid.TabIndex = 1;
			this.grid.Tree.Column = 0;
			this.grid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.Complete | C1.Win.C1FlexGrid.TreeStyleFlags.ButtonBar | C1.Win.C1FlexGrid.TreeStyleFlags.Leaf;
			// 
			// buttonPanel
			// 
			this.buttonPanel.Controls.Add(this.selectionDialogBn);
			this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Right;
			this.buttonPanel.Location = new System.Drawing.Point(250, 0);
			this.buttonPanel.Margin = new System.Windows.Forms.Padding(0);
			this.buttonPanel.Name = "buttonPanel";
			this.buttonPanel.Size = new System.Drawing.Size(30, 45);
			this.buttonPanel.TabIndex = 3;
			// 
			// selectionDialogBn
			// 
			this.selectionDialogBn.Location = new System.Drawing.Point(0, 0);
			this.selectionDialogBn.Name = "selectionDialogBn";
			this.selectionDialogBn.Size = new System.Drawing.Size(30, 23);
			this.selectionDialogBn.TabIndex = 1;
			this.selectionDialogBn.Text = "...";
			this.selectionDialogBn.UseVisualStyleBackColor = true;
			this.selectionDialogBn.Click += new System.EventHandler(this.SelectionDialogBn_Click);
			// 
			// FilterBwaPositionenColumnsControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.grid);
			this.Controls.Add(this.buttonPanel);
			this.Name = "FilterBwaPositionenColumnsControl";
			this.Size = new System.Drawing.Size(280, 45);
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
			this.buttonPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
