using System;

namespace DrariRia.Controls
{
partial class KundenInfoGruppenPersonControl
{
		private System.ComponentModel.IContainer components;

	private Vallalia.Common.Controls.ProfessionalFlexGrid zisSelectionGrid;

	private System.Windows.Forms.ToolStrip zisToolStrip;

	private System.Windows.Forms.ToolStripButton addGroupToolStripButton;

	private System.Windows.Forms.ToolStripButton removeGroupToolStripButton;

	private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;

	private System.Windows.Forms.ToolStripButton groupUpToolStripButton;

	private System.Windows.Forms.ToolStripButton groupDownToolStripButton;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DrariRia.Controls.KundenInfoGruppenPersonControl));
			zisSelectionGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
			zisToolStrip = new System.Windows.Forms.ToolStrip();
			addGroupToolStripButton = new System.Windows.Forms.ToolStripButton();
			removeGroupToolStripButton = new System.Windows.Forms.ToolStripButton();
			toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			groupUpToolStripButton = new System.Windows.Forms.ToolStripButton();
			groupDownToolStripButton = new System.Windows.Forms.ToolStripButton();
			((System.ComponentModel.ISupportInitialize)zisSelectionGrid).BeginInit();
			zisToolStrip.SuspendLayout();
			SuspendLayout();
			zisSelectionGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			zisSelectionGrid.AutoGenerateColumns = false;
			zisSelectionGrid.AutoResize = false;
			zisSelectionGrid.ColumnInfo = "1,0,0,0,0,85,Columns:0{Width:120;Name:\"Bezeichnung\";Caption:\"Bezeichnung\";AllowEditing:False;Style:\"DataType:System.String;TextAlign:LeftCenter;\";}\t";
			zisSelectionGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			zisSelectionGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			zisSelectionGrid.ExtendLastCol = true;
			zisSelectionGrid.Location = new System.Drawing.Point(0, 25);
			zisSelectionGrid.Name = "zisSelectionGrid";
			zisSelectionGrid.Rows.Count = 1;
			zisSelectionGrid.Rows.DefaultSize = 17;
			zisSelectionGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
			zisSelectionGrid.Size = new System.Drawing.Size(857, 288);
			zisSelectionGrid.StyleInfo = resources.GetString("zisSelectionGrid.StyleInfo");
			zisSelectionGrid.TabIndex = 4;
			zisSelectionGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(zisSelectionGrid_MouseDoubleClick);
			zisToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			zisToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[5] { addGroupToolStripButton, removeGroupToolStripButton, toolStripSeparator1, groupUpToolStripButton, groupDownToolStripButton });
			zisToolStrip.Location = new System.Drawing.Point(0, 0);
			zisToolStrip.Name = "zisToolStrip";
			zisToolStrip.Size = new System.Drawing.Size(857, 25);
			zisToolStrip.TabIndex = 5;
			zisToolStrip.Text = "toolStrip1";
			addGroupToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			addGroupToolStripButton.Image = global::Vallalia.Properties.Resources.textfield_add;
			addGroupToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			addGroupToolStripButton.Name = "addGroupToolStripButton";
			addGroupToolStripButton.Size = new System.Drawing.Size(23, 22);
			addGroupToolStripButton.Text = "Hauptgruppe/n hinzufügen";
			addGroupToolStripButton.Click += new System.EventHandler(addGroupToolStripButton_Click);
			removeGroupToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			removeGroupToolStripButton.Image = global::Vallalia.Properties.Resources.textfield_delete;
			removeGroupToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			removeGroupToolStripButton.Name = "removeGroupToolStripButton";
			removeGroupToolStripButton.Size = new System.Drawing.Size(23, 22);
			removeGroupToolStripButton.Text = "Hauptgruppe entfernen";
			removeGroupToolStripButton.Click += new System.EventHandler(removeGroupToolStripButton_Click);
			toolStripSeparator1.Name = "toolStripSeparator1";
			toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			groupUpToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			groupUpToolStripButton.Image = global::Vallalia.Properties.Resources.arrow_up;
			groupUpToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			groupUpToolStripButton.Name = "groupUpToolStripButton";
			groupUpToolStripButton.Size = new System.Drawing.Size(23, 22);
			groupUpToolStripButton.Text = "Hauptgruppe nach oben verschieben";
			groupUpToolStripButton.Click += new System.EventHandler(groupUpToolStripButton_Click);
			groupDownToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			groupDownToolStripButton.Image = global::Vallalia.Properties.Resources.arrow_down;
			groupDownToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			groupDownToolStripButton.Name = "groupDownToolStripButton";
			groupDownToolStripButton.Size = new System.Drawing.Size(23, 22);
			groupDownToolStripButton.Text = "Hauptgruppe nach unten verschieben";
			groupDownToolStripButton.Click += new System.EventHandler(groupDownToolStripButton_Click);
			AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			Controls.Add(zisSelectionGrid);
			Controls.Add(zisToolStrip);
			Name = "KundenInfoGruppenPersonControl";
			Size = new System.Drawing.Size(857, 313);
			((System.ComponentModel.ISupportInitialize)zisSelectionGrid).EndInit();
			zisToolStrip.ResumeLayout(performLayout: false);
			zisToolStrip.PerformLayout();
			ResumeLayout(performLayout: false);
			PerformLayout();
		}
}
}
