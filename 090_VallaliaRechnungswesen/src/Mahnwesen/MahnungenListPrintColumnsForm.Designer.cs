namespace Vallalia.Rechnungswesen.Mahnwesen
{
	partial class MahnungenListPrintColumnsForm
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MahnungenListPrintColumnsForm));
			this.grid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
			this.selectionContextMenuStrip = new Vallalia.Common.Controls.SelectionContextMenuStrip(this.components);
			this.buttonPanel = new System.Windows.Forms.Panel();
			this.weiterBn = new System.Windows.Forms.Button();
			this.abbrBn = new System.Windows.Forms.Button();
			this.infoLb = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
			this.buttonPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// grid
			// 
			this.grid.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
			this.grid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.grid.AutoGenerateColumns = false;
			this.grid.AutoResize = false;
			this.grid.ColumnInfo = "2,0,0,0,0,85,Columns:0{Width:30;Name:\"Selected\";Style:\"DataType:System.Boolean;TextAl" +
    "ign:LeftCenter;ImageAlign:CenterCenter;\";}	1{Name:\"Bezeichnung\";Caption:\"Spalte\";Al" +
    "lowEditing:False;}	";
			this.grid.ContextMenuStrip = this.selectionContextMenuStrip;
			this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			this.grid.ExtendLastCol = true;
			this.grid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
			this.grid.Location = new System.Drawing.Point(5, 35);
			this.grid.Name = "grid";
			this.grid.Rows.Count = 1;
			this.grid.Rows.DefaultSize = 17;
			this.grid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
			this.grid.Size = new System.Drawing.Size(377, 262);
			this.grid.StyleInfo = resources.GetString("grid.StyleInfo");
			this.grid.TabIndex = 0;
			// 
			// selectionContextMenuStrip
			// 
			this.selectionContextMenuStrip.Name = "selectionContextMenuStrip";
			this.selectionContextMenuStrip.Size = new System.Drawing.Size(258, 98);
			// 
			// buttonPanel
			// 
			this.buttonPanel.Controls.Add(this.weiterBn);
			this.buttonPanel.Controls.Add(this.abbrBn);
			this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.buttonPanel.Location = new System.Drawing.Point(5, 297);
			this.buttonPanel.Name = "buttonPanel";
			this.buttonPanel.Size = new System.Drawing.Size(377, 36);
			this.buttonPanel.TabIndex = 1;
			// 
			// weiterBn
			// 
			this.weiterBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.weiterBn.Location = new System.Drawing.Point(218, 6);
			this.weiterBn.Name = "weiterBn";
			this.weiterBn.Size = new System.Drawing.Size(75, 23);
			this.weiterBn.TabIndex = 1;
			this.weiterBn.Text = "Weiter";
			this.weiterBn.UseVisualStyleBackColor = true;
			this.weiterBn.Click += new System.EventHandler(this.weiterBn_Click);
			// 
			// abbrBn
			// 
			this.abbrBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.abbrBn.Location = new System.Drawing.Point(299, 6);
			this.abbrBn.Name = "abbrBn";
			this.abbrBn.Size = new System.Drawing.Size(75, 23);
			this.abbrBn.TabIndex = 0;
			this.abbrBn.Text = "Abbrechen";
			this.abbrBn.UseVisualStyleBackColor = true;
			this.abbrBn.Click += new System.EventHandler(this.abbrBn_Click);
			// 
			// infoLb
			// 
			this.infoLb.Dock = System.Windows.Forms.DockStyle.Top;
			this.infoLb.Location = new System.Drawing.Point(5, 5);
			this.infoLb.Name = "infoLb";
			this.infoLb.Size = new System.Drawing.Size(377, 30);
			this.infoLb.TabIndex = 0;
			this.infoLb.Text = "Bitte wählen Sie die zu druckenden Spalten für die Mahnliste aus.";
			this.infoLb.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// MahnungenListPrintColumnsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(387, 338);
			this.Controls.Add(this.grid);
			this.Controls.Add(this.infoLb);
			this.Controls.Add(this.buttonPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MahnungenListPrintColumnsForm";
			this.Padding = new System.Windows.Forms.Padding(5);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Spaltenauswahl Mahnliste";
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
			this.buttonPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		private Vallalia.Common.Controls.ProfessionalFlexGrid grid;
		private System.Windows.Forms.Panel buttonPanel;
		private System.Windows.Forms.Label infoLb;
		private System.Windows.Forms.Button weiterBn;
		private System.Windows.Forms.Button abbrBn;
		private Vallalia.Common.Controls.SelectionContextMenuStrip selectionContextMenuStrip;
	}
}
