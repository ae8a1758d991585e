using C1.Win.C1FlexGrid;
using Vallalia.Common.Controls;
using Vallalia.ComponentModel;

namespace Vallalia.Rechnungswesen
{
	partial class FilterBwaPositionenColumnsForm
	{
		private System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				bwa = null;
			}
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterBwaPositionenColumnsForm));
			DragDropManager.DragCtrl dragCtrl1 = new DragDropManager.DragCtrl();
			DragDropManager.DragCtrl dragCtrl2 = new DragDropManager.DragCtrl();
			DragDropManager.DropCtrl dropCtrl1 = new DragDropManager.DropCtrl();
			DragDropManager.DropCtrl dropCtrl2 = new DragDropManager.DropCtrl();
			this.bwaGrid = new ProfessionalFlexGrid();
			this.selectedGrid = new ProfessionalFlexGrid();
			this.bereichTxt = new TextBoxEx();
			this.buttonPanel = new System.Windows.Forms.Panel();
			this.ueberBn = new System.Windows.Forms.Button();
			this.abbrBn = new System.Windows.Forms.Button();
			this.bwaLb = new System.Windows.Forms.Label();
			this.selectedLb = new System.Windows.Forms.Label();
			this.dragDropManager = new DragDropManager(this.components);
			this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.moveDownSelBn = new System.Windows.Forms.Button();
			this.moveUpSelBn = new System.Windows.Forms.Button();
			this.removeFromSelBn = new System.Windows.Forms.Button();
			this.addToSelBn = new System.Windows.Forms.Button();
			this.selectedPanel = new System.Windows.Forms.Panel();
			this.bwaPanel = new System.Windows.Forms.Panel();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.bwaGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.selectedGrid)).BeginInit();
			this.buttonPanel.SuspendLayout();
			this.tableLayoutPanel.SuspendLayout();
			this.panel1.SuspendLayout();
			this.selectedPanel.SuspendLayout();
			this.bwaPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// bwaGrid
			// 
			this.bwaGrid.AllowEditing = false;
			this.bwaGrid.AutoGenerateColumns = false;
			this.bwaGrid.ColumnInfo = resources.GetString("bwaGrid.ColumnInfo");
			this.bwaGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.bwaGrid.DrawMode = DrawModeEnum.OwnerDraw;
			this.bwaGrid.ExtendLastCol = true;
			this.bwaGrid.Location = new System.Drawing.Point(0, 25);
			this.bwaGrid.Name = "bwaGrid";
			this.bwaGrid.Rows.Count = 1;
			this.bwaGrid.Rows.DefaultSize = 17;
			this.bwaGrid.SelectionMode = SelectionModeEnum.Row;
			this.bwaGrid.Size = new System.Drawing.Size(252, 271);
			this.bwaGrid.StyleInfo = resources.GetString("bwaGrid.StyleInfo");
			this.bwaGrid.TabIndex = 1;
			this.bwaGrid.Tree.Column = 0;
			this.bwaGrid.Tree.Style = TreeStyleFlags.CompleteLeaf;
			this.bwaGrid.DoubleClick += new System.EventHandler(this.BwaGrid_DoubleClick);
			// 
			// selectedGrid
			// 
			this.selectedGrid.AutoGenerateColumns = false;
			this.selectedGrid.ColumnInfo = resources.GetString("selectedGrid.ColumnInfo");
			this.selectedGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.selectedGrid.DrawMode = DrawModeEnum.OwnerDraw;
			this.selectedGrid.ExtendLastCol = true;
			this.selectedGrid.Location = new System.Drawing.Point(0, 25);
			this.selectedGrid.Name = "selectedGrid";
			this.selectedGrid.Rows.Count = 1;
			this.selectedGrid.Rows.DefaultSize = 17;
			this.selectedGrid.SelectionMode = SelectionModeEnum.Row;
			this.selectedGrid.Size = new System.Drawing.Size(383, 271);
			this.selectedGrid.StyleInfo = resources.GetString("selectedGrid.StyleInfo");
			this.selectedGrid.TabIndex = 2;
			this.selectedGrid.Tree.Column = 0;
			this.selectedGrid.Tree.Style = TreeStyleFlags.CompleteLeaf;
			// 
			// bereichTxt
			// 
			this.bereichTxt.CueBanner = "Positionen z.B.: 200;300=neue Überschrift;500;700";
			this.bereichTxt.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.bereichTxt.Location = new System.Drawing.Point(0, 302);
			this.bereichTxt.Name = "bereichTxt";
			this.bereichTxt.Size = new System.Drawing.Size(684, 20);
			this.bereichTxt.TabIndex = 6;
			this.bereichTxt.TextChanged += new System.EventHandler(this.BereichTxt_TextChanged);
			// 
			// buttonPanel
			// 
			this.buttonPanel.Controls.Add(this.ueberBn);
			this.buttonPanel.Controls.Add(this.abbrBn);
			this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.buttonPanel.Location = new System.Drawing.Point(0, 322);
			this.buttonPanel.Name = "buttonPanel";
			this.buttonPanel.Size = new System.Drawing.Size(684, 39);
			this.buttonPanel.TabIndex = 5;
			// 
			// ueberBn
			// 
			this.ueberBn.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.ueberBn.Location = new System.Drawing.Point(494, 3);
			this.ueberBn.Name = "ueberBn";
			this.ueberBn.Size = new System.Drawing.Size(97, 23);
			this.ueberBn.TabIndex = 0;
			this.ueberBn.Text = "Übernehmen";
			this.ueberBn.UseVisualStyleBackColor = true;
			this.ueberBn.Click += new System.EventHandler(this.UeberBn_Click);
			// 
			// abbrBn
			// 
			this.abbrBn.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.abbrBn.Location = new System.Drawing.Point(597, 3);
			this.abbrBn.Name = "abbrBn";
			this.abbrBn.Size = new System.Drawing.Size(75, 23);
			this.abbrBn.TabIndex = 1;
			this.abbrBn.Text = "Abbrechen";
			this.abbrBn.UseVisualStyleBackColor = true;
			this.abbrBn.Click += new System.EventHandler(this.AbbrBn_Click);
			// 
			// bwaLb
			// 
			this.bwaLb.Dock = System.Windows.Forms.DockStyle.Top;
			this.bwaLb.Location = new System.Drawing.Point(0, 0);
			this.bwaLb.Name = "bwaLb";
			this.bwaLb.Size = new System.Drawing.Size(252, 25);
			this.bwaLb.TabIndex = 2;
			this.bwaLb.Text = "BWA";
			this.bwaLb.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// selectedLb
			// 
			this.selectedLb.Dock = System.Windows.Forms.DockStyle.Top;
			this.selectedLb.Location = new System.Drawing.Point(0, 0);
			this.selectedLb.Name = "selectedLb";
			this.selectedLb.Size = new System.Drawing.Size(383, 25);
			this.selectedLb.TabIndex = 3;
			this.selectedLb.Text = "ausgewählte Positionen";
			this.selectedLb.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// dragDropManager
			// 
			dragCtrl1.Control = this.bwaGrid;
			dragCtrl2.Control = this.selectedGrid;
			this.dragDropManager.DragControls.Add(dragCtrl1);
			this.dragDropManager.DragControls.Add(dragCtrl2);
			dropCtrl1.Control = this.bwaGrid;
			dropCtrl2.Control = this.selectedGrid;
			this.dragDropManager.DropControls.Add(dropCtrl1);
			this.dragDropManager.DropControls.Add(dropCtrl2);
			this.dragDropManager.ParentControl = this;
			this.dragDropManager.StartDragDrop += new System.EventHandler<DragDropManager.StartDragDropEventArgs>(this.DragDropManager_StartDragDrop);
			this.dragDropManager.DropControlDragOver += new System.EventHandler<DragDropManager.DropControlDragEventArgs>(this.DragDropManager_DropControlDragOver);
			this.dragDropManager.DropControlDragDrop += new System.EventHandler<DragDropManager.DropControlDragEventArgs>(this.DragDropManager_DropControlDragDrop);
			// 
			// tableLayoutPanel
			// 
			this.tableLayoutPanel.ColumnCount = 3;
			this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
			this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 60F));
			this.tableLayoutPanel.Controls.Add(this.panel1, 1, 0);
			this.tableLayoutPanel.Controls.Add(this.selectedPanel, 2, 0);
			this.tableLayoutPanel.Controls.Add(this.bwaPanel, 0, 0);
			this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel.Name = "tableLayoutPanel";
			this.tableLayoutPanel.RowCount = 1;
			this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel.Size = new System.Drawing.Size(684, 302);
			this.tableLayoutPanel.TabIndex = 13;
			// 
			// panel1
			// 
			this.panel1.AutoSize = true;
			this.panel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.panel1.Controls.Add(this.moveDownSelBn);
			this.panel1.Controls.Add(this.moveUpSelBn);
			this.panel1.Controls.Add(this.removeFromSelBn);
			this.panel1.Controls.Add(this.addToSelBn);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel1.Location = new System.Drawing.Point(261, 3);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(31, 296);
			this.panel1.TabIndex = 0;
			// 
			// moveDownSelBn
			// 
			this.moveDownSelBn.Image = Vallalia.Rechnungswesen.Properties.Resources.arrow_down;
			this.moveDownSelBn.Location = new System.Drawing.Point(3, 134);
			this.moveDownSelBn.Name = "moveDownSelBn";
			this.moveDownSelBn.Size = new System.Drawing.Size(25, 23);
			this.moveDownSelBn.TabIndex = 3;
			this.toolTip.SetToolTip(this.moveDownSelBn, "Position in der Auswahl nach unten verschieben");
			this.moveDownSelBn.UseVisualStyleBackColor = true;
			this.moveDownSelBn.Click += new System.EventHandler(this.MoveDownSelBn_Click);
			// 
			// moveUpSelBn
			// 
			this.moveUpSelBn.Image = Vallalia.Rechnungswesen.Properties.Resources.arrow_up;
			this.moveUpSelBn.Location = new System.Drawing.Point(3, 105);
			this.moveUpSelBn.Name = "moveUpSelBn";
			this.moveUpSelBn.Size = new System.Drawing.Size(25, 23);
			this.moveUpSelBn.TabIndex = 2;
			this.toolTip.SetToolTip(this.moveUpSelBn, "Position in der Auswahl nach oben verschieben");
			this.moveUpSelBn.UseVisualStyleBackColor = true;
			this.moveUpSelBn.Click += new System.EventHandler(this.MoveUpSelBn_Click);
			// 
			// removeFromSelBn
			// 
			this.removeFromSelBn.Image = Vallalia.Rechnungswesen.Properties.Resources.arrow_left;
			this.removeFromSelBn.Location = new System.Drawing.Point(3, 54);
			this.removeFromSelBn.Name = "removeFromSelBn";
			this.removeFromSelBn.Size = new System.Drawing.Size(25, 23);
			this.removeFromSelBn.TabIndex = 1;
			this.toolTip.SetToolTip(this.removeFromSelBn, "Position aus der Auswahl entfernen");
			this.removeFromSelBn.UseVisualStyleBackColor = true;
			this.removeFromSelBn.Click += new System.EventHandler(this.RemoveFromSelBn_Click);
			// 
			// addToSelBn
			// 
			this.addToSelBn.Image = Vallalia.Rechnungswesen.Properties.Resources.arrow_right;
			this.addToSelBn.Location = new System.Drawing.Point(3, 25);
			this.addToSelBn.Name = "addToSelBn";
			this.addToSelBn.Size = new System.Drawing.Size(25, 23);
			this.addToSelBn.TabIndex = 0;
			this.toolTip.SetToolTip(this.addToSelBn, "Position der Auswahl hinzufügen");
			this.addToSelBn.UseVisualStyleBackColor = true;
			this.addToSelBn.Click += new System.EventHandler(this.AddToSelBn_Click);
			// 
			// selectedPanel
			// 
			this.selectedPanel.Controls.Add(this.selectedGrid);
			this.selectedPanel.Controls.Add(this.selectedLb);
			this.selectedPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.selectedPanel.Location = new System.Drawing.Point(298, 3);
			this.selectedPanel.Name = "selectedPanel";
			this.selectedPanel.Size = new System.Drawing.Size(383, 296);
			this.selectedPanel.TabIndex = 1;
			// 
			// bwaPanel
			// 
			this.bwaPanel.Controls.Add(this.bwaGrid);
			this.bwaPanel.Controls.Add(this.bwaLb);
			this.bwaPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.bwaPanel.Location = new System.Drawing.Point(3, 3);
			this.bwaPanel.Name = "bwaPanel";
			this.bwaPanel.Size = new System.Drawing.Size(252, 296);
			this.bwaPanel.TabIndex = 2;
			// 
			// FilterBwaPositionenColumnsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(684, 361);
			this.Controls.Add(this.tableLayoutPanel);
			this.Controls.Add(this.bereichTxt);
			this.Controls.Add(this.buttonPanel);
			this.MinimumSize = new System.Drawing.Size(700, 400);
			this.Name = "FilterBwaPositionenColumnsForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Positionsauswahl";
			((System.ComponentModel.ISupportInitialize)(this.bwaGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.selectedGrid)).EndInit();
			this.buttonPanel.ResumeLayout(false);
			this.tableLayoutPanel.ResumeLayout(false);
			this.tableLayoutPanel.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.selectedPanel.ResumeLayout(false);
			this.bwaPanel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private TextBoxEx bereichTxt;
		private System.Windows.Forms.Panel buttonPanel;
		private System.Windows.Forms.Button ueberBn;
		private System.Windows.Forms.Button abbrBn;
		private ProfessionalFlexGrid bwaGrid;
		private System.Windows.Forms.Label bwaLb;
		private ProfessionalFlexGrid selectedGrid;
		private System.Windows.Forms.Label selectedLb;
		private DragDropManager dragDropManager;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button addToSelBn;
		private System.Windows.Forms.Panel selectedPanel;
		private System.Windows.Forms.Panel bwaPanel;
		private System.Windows.Forms.Button removeFromSelBn;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.Button moveDownSelBn;
		private System.Windows.Forms.Button moveUpSelBn;
	}
}
