namespace Vallalia.Rechnungswesen.Kassenbuch
{
	partial class KorrekturuebersichtDialog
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

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KorrekturuebersichtDialog));
			this.buchungGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
			this.gridColumnToolTip = new Vallalia.Common.Controls.BoundGridColumnToolTip(this.components);
			this.berichtGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
			((System.ComponentModel.ISupportInitialize)(this.buchungGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.berichtGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// buchungGrid
			// 
			this.buchungGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.buchungGrid.AllowEditing = false;
			this.buchungGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.buchungGrid.AutoGenerateColumns = false;
			this.buchungGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
			this.buchungGrid.ColumnInfo = resources.GetString("buchungGrid.ColumnInfo");
			this.buchungGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.buchungGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			this.buchungGrid.ExtendLastCol = true;
			this.buchungGrid.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
			this.buchungGrid.Location = new System.Drawing.Point(0, 0);
			this.buchungGrid.Name = "buchungGrid";
			this.buchungGrid.Rows.Count = 1;
			this.buchungGrid.Rows.DefaultSize = 17;
			this.buchungGrid.Size = new System.Drawing.Size(634, 162);
			this.buchungGrid.StyleInfo = resources.GetString("buchungGrid.StyleInfo");
			this.buchungGrid.TabIndex = 0;
			// 
			// berichtGrid
			// 
			this.berichtGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.berichtGrid.AllowEditing = false;
			this.berichtGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.berichtGrid.AutoGenerateColumns = false;
			this.berichtGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
			this.berichtGrid.ColumnInfo = resources.GetString("berichtGrid.ColumnInfo");
			this.berichtGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.berichtGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			this.berichtGrid.ExtendLastCol = true;
			this.berichtGrid.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
			this.berichtGrid.Location = new System.Drawing.Point(0, 0);
			this.berichtGrid.Name = "berichtGrid";
			this.berichtGrid.Rows.Count = 1;
			this.berichtGrid.Rows.DefaultSize = 17;
			this.berichtGrid.Size = new System.Drawing.Size(634, 162);
			this.berichtGrid.StyleInfo = resources.GetString("berichtGrid.StyleInfo");
			this.berichtGrid.TabIndex = 1;
			// 
			// KorrekturuebersichtDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(634, 162);
			this.Controls.Add(this.buchungGrid);
			this.Controls.Add(this.berichtGrid);
			this.MinimumSize = new System.Drawing.Size(600, 200);
			this.Name = "KorrekturuebersichtDialog";
			this.SaveLocation = false;
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Korrekturübersicht";
			((System.ComponentModel.ISupportInitialize)(this.buchungGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.berichtGrid)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		private Vallalia.Common.Controls.ProfessionalFlexGrid buchungGrid;
		private Vallalia.Common.Controls.BoundGridColumnToolTip gridColumnToolTip;
		private Vallalia.Common.Controls.ProfessionalFlexGrid berichtGrid;
	}
}
