namespace DrariRia.Controls.Edit
{
	partial class EditKundeninfoControl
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditKundeninfoControl));
			Vallalia.ComponentModel.DragDropManager.DragCtrl dragCtrl1 = new Vallalia.ComponentModel.DragDropManager.DragCtrl();
			Vallalia.ComponentModel.DragDropManager.DropCtrl dropCtrl1 = new Vallalia.ComponentModel.DragDropManager.DropCtrl();
			this.groupGrid = new DrariRia.Controls.Edit.EditKundeninfoControl.KundenInfoGrid();
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.addGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.removeGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.addValuefieldToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.removeValuefieldToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this.customSelectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.addFormelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.deleteLinkToKundeninfoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.kundenInfoToolStrip = new System.Windows.Forms.ToolStrip();
			this.addGroupToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.removeGroupToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.addValueToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.removeValueToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.upToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.downToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.customSelectionToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.formelToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.deleteLinkToKundeninfoToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.dragDropManager = new Vallalia.ComponentModel.DragDropManager(this.components);
			this.firmenfreigabePanel = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.firmafreigabeRadioButton = new System.Windows.Forms.RadioButton();
			this.firmenfreigabeRadioButton = new System.Windows.Forms.RadioButton();
			this.firmenfreigabeBindingSource = new System.Windows.Forms.BindingSource(this.components);
			((System.ComponentModel.ISupportInitialize)(this.groupGrid)).BeginInit();
			this.contextMenuStrip.SuspendLayout();
			this.kundenInfoToolStrip.SuspendLayout();
			this.firmenfreigabePanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.firmenfreigabeBindingSource)).BeginInit();
			this.SuspendLayout();
			// 
			// groupGrid
			// 
			this.groupGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.groupGrid.AutoGenerateColumns = false;
			this.groupGrid.ColumnInfo = resources.GetString("groupGrid.ColumnInfo");
			this.groupGrid.ContextMenuStrip = this.contextMenuStrip;
			this.groupGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			this.groupGrid.ExtendLastCol = true;
			this.groupGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this.groupGrid.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
			this.groupGrid.Location = new System.Drawing.Point(0, 51);
			this.groupGrid.Name = "groupGrid";
			this.groupGrid.ReselectWithRightMouse = true;
			this.groupGrid.Rows.Count = 1;
			this.groupGrid.Rows.DefaultSize = 17;
			this.groupGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
			this.groupGrid.ShowButtons = C1.Win.C1FlexGrid.ShowButtonsEnum.Always;
			this.groupGrid.ShowErrors = true;
			this.groupGrid.Size = new System.Drawing.Size(927, 182);
			this.groupGrid.StyleInfo = resources.GetString("groupGrid.StyleInfo");
			this.groupGrid.TabIndex = 4;
			this.groupGrid.Tree.Column = 1;
			this.groupGrid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.CompleteLeaf;
			this.groupGrid.BeforeSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.groupGrid_BeforeSelChange);
			this.groupGrid.SelChange += new System.EventHandler(this.groupGrid_SelChange);
			this.groupGrid.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.groupGrid_BeforeEdit);
			this.groupGrid.StartEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.groupGrid_StartEdit);
			this.groupGrid.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.groupGrid_AfterEdit);
			this.groupGrid.CellButtonClick += new C1.Win.C1FlexGrid.RowColEventHandler(this.groupGrid_CellButtonClick);
			this.groupGrid.AfterCollapse += new C1.Win.C1FlexGrid.RowColEventHandler(this.groupGrid_AfterCollapse);
			this.groupGrid.GetCellErrorInfo += new C1.Win.C1FlexGrid.GetErrorInfoEventHandler(this.groupGrid_GetCellErrorInfo);
			this.groupGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.groupGrid_MouseDoubleClick);
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.addGroupToolStripMenuItem,
			this.removeGroupToolStripMenuItem,
			this.toolStripSeparator3,
			this.addValuefieldToolStripMenuItem,
			this.removeValuefieldToolStripMenuItem,
			this.toolStripSeparator5,
			this.copyToolStripMenuItem,
			this.pasteToolStripMenuItem,
			this.toolStripSeparator6,
			this.customSelectionToolStripMenuItem,
			this.addFormelToolStripMenuItem,
			this.deleteLinkToKundeninfoToolStripMenuItem});
			this.contextMenuStrip.Name = "contextMenuStrip";
			this.contextMenuStrip.Size = new System.Drawing.Size(366, 220);
			this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
			// 
			// addGroupToolStripMenuItem
			// 
			this.addGroupToolStripMenuItem.Image = Vallalia.Properties.Resources.textfield_add;
			this.addGroupToolStripMenuItem.Name = "addGroupToolStripMenuItem";
			this.addGroupToolStripMenuItem.Size = new System.Drawing.Size(365, 22);
			this.addGroupToolStripMenuItem.Text = "Gruppe hinzufügen";
			this.addGroupToolStripMenuItem.Click += new System.EventHandler(this.addGroupToolStripMenuItem_Click);
			// 
			// removeGroupToolStripMenuItem
			// 
			this.removeGroupToolStripMenuItem.Image = Vallalia.Properties.Resources.textfield_delete;
			this.removeGroupToolStripMenuItem.Name = "removeGroupToolStripMenuItem";
			this.removeGroupToolStripMenuItem.Size = new System.Drawing.Size(365, 22);
			this.removeGroupToolStripMenuItem.Text = "Gruppe entfernen";
			this.removeGroupToolStripMenuItem.Click += new System.EventHandler(this.removeGroupToolStripMenuItem_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(362, 6);
			// 
			// addValuefieldToolStripMenuItem
			// 
			this.addValuefieldToolStripMenuItem.Image = Vallalia.Properties.Resources.AddWertefeld;
			this.addValuefieldToolStripMenuItem.Name = "addValuefieldToolStripMenuItem";
			this.addValuefieldToolStripMenuItem.Size = new System.Drawing.Size(365, 22);
			this.addValuefieldToolStripMenuItem.Text = "Wertefeld hinzufügen";
			this.addValuefieldToolStripMenuItem.Click += new System.EventHandler(this.addValuefieldToolStripMenuItem_Click);
			// 
			// removeValuefieldToolStripMenuItem
			// 
			this.removeValuefieldToolStripMenuItem.Image = Vallalia.Properties.Resources.RemoveWertefeld;
			this.removeValuefieldToolStripMenuItem.Name = "removeValuefieldToolStripMenuItem";
			this.removeValuefieldToolStripMenuItem.Size = new System.Drawing.Size(365, 22);
			this.removeValuefieldToolStripMenuItem.Text = "Wertefeld entfernen";
			this.removeValuefieldToolStripMenuItem.Click += new System.EventHandler(this.removeValuefieldToolStripMenuItem_Click);
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new System.Drawing.Size(362, 6);
			// 
			// copyToolStripMenuItem
			// 
			this.copyToolStripMenuItem.Image = Vallalia.Properties.Resources.copy;
			this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
			this.copyToolStripMenuItem.Size = new System.Drawing.Size(365, 22);
			this.copyToolStripMenuItem.Text = "Kopieren";
			this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
			// 
			// pasteToolStripMenuItem
			// 
			this.pasteToolStripMenuItem.Image = Vallalia.Properties.Resources.paste;
			this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
			this.pasteToolStripMenuItem.Size = new System.Drawing.Size(365, 22);
			this.pasteToolStripMenuItem.Text = "Einfügen";
			this.pasteToolStripMenuItem.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
			// 
			// toolStripSeparator6
			// 
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			this.toolStripSeparator6.Size = new System.Drawing.Size(362, 6);
			// 
			// customSelectionToolStripMenuItem
			// 
			this.customSelectionToolStripMenuItem.Image = Vallalia.Properties.Resources.customAuswahl;
			this.customSelectionToolStripMenuItem.Name = "customSelectionToolStripMenuItem";
			this.customSelectionToolStripMenuItem.Size = new System.Drawing.Size(365, 22);
			this.customSelectionToolStripMenuItem.Text = "Eigene Auswahl definieren";
			this.customSelectionToolStripMenuItem.Click += new System.EventHandler(this.customSelectionToolStripMenuItem_Click);
			// 
			// addFormelToolStripMenuItem
			// 
			this.addFormelToolStripMenuItem.Image = Vallalia.Properties.Resources.CalculatorHS;
			this.addFormelToolStripMenuItem.Name = "addFormelToolStripMenuItem";
			this.addFormelToolStripMenuItem.Size = new System.Drawing.Size(365, 22);
			this.addFormelToolStripMenuItem.Text = "Formel hinzufügen";
			this.addFormelToolStripMenuItem.Click += new System.EventHandler(this.addFormelToolStripMenuItem_Click);
			// 
			// deleteLinkToKundeninfoToolStripMenuItem
			// 
			this.deleteLinkToKundeninfoToolStripMenuItem.Image = Vallalia.Properties.Resources.linkRot;
			this.deleteLinkToKundeninfoToolStripMenuItem.Name = "deleteLinkToKundeninfoToolStripMenuItem";
			this.deleteLinkToKundeninfoToolStripMenuItem.Size = new System.Drawing.Size(365, 22);
			this.deleteLinkToKundeninfoToolStripMenuItem.Text = "Verknüpfung zur Kundeninfo (Vorprogramm) entfernen";
			this.deleteLinkToKundeninfoToolStripMenuItem.Click += new System.EventHandler(this.deleteLinkToKundeninfoToolStripButton_Click);
			// 
			// kundenInfoToolStrip
			// 
			this.kundenInfoToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.kundenInfoToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.addGroupToolStripButton,
			this.removeGroupToolStripButton,
			this.toolStripSeparator1,
			this.addValueToolStripButton,
			this.removeValueToolStripButton,
			this.toolStripSeparator2,
			this.upToolStripButton,
			this.downToolStripButton,
			this.toolStripSeparator4,
			this.customSelectionToolStripButton,
			this.formelToolStripButton,
			this.deleteLinkToKundeninfoToolStripButton});
			this.kundenInfoToolStrip.Location = new System.Drawing.Point(0, 0);
			this.kundenInfoToolStrip.Name = "kundenInfoToolStrip";
			this.kundenInfoToolStrip.Size = new System.Drawing.Size(927, 25);
			this.kundenInfoToolStrip.TabIndex = 0;
			this.kundenInfoToolStrip.Text = "toolStrip1";
			// 
			// addGroupToolStripButton
			// 
			this.addGroupToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.addGroupToolStripButton.Image = Vallalia.Properties.Resources.textfield_add;
			this.addGroupToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.addGroupToolStripButton.Name = "addGroupToolStripButton";
			this.addGroupToolStripButton.Size = new System.Drawing.Size(23, 22);
			this.addGroupToolStripButton.Text = "Gruppe hinzufügen";
			this.addGroupToolStripButton.Click += new System.EventHandler(this.addGroupToolStripButton_Click);
			// 
			// removeGroupToolStripButton
			// 
			this.removeGroupToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.removeGroupToolStripButton.Image = Vallalia.Properties.Resources.textfield_delete;
			this.removeGroupToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.removeGroupToolStripButton.Name = "removeGroupToolStripButton";
			this.removeGroupToolStripButton.Size = new System.Drawing.Size(23, 22);
			this.removeGroupToolStripButton.Text = "Gruppe entfernen";
			this.removeGroupToolStripButton.Click += new System.EventHandler(this.removeGroupToolStripButton_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// addValueToolStripButton
			// 
			this.addValueToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.addValueToolStripButton.Image = Vallalia.Properties.Resources.AddWertefeld;
			this.addValueToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.addValueToolStripButton.Name = "addValueToolStripButton";
			this.addValueToolStripButton.Size = new System.Drawing.Size(23, 22);
			this.addValueToolStripButton.Text = "Wertefeld hinzufügen";
			this.addValueToolStripButton.Click += new System.EventHandler(this.addValueToolStripButton_Click);
			// 
			// removeValueToolStripButton
			// 
			this.removeValueToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.removeValueToolStripButton.Image = Vallalia.Properties.Resources.RemoveWertefeld;
			this.removeValueToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.removeValueToolStripButton.Name = "removeValueToolStripButton";
			this.removeValueToolStripButton.Size = new System.Drawing.Size(23, 22);
			this.removeValueToolStripButton.Text = "Wertefeld entfernen";
			this.removeValueToolStripButton.Click += new System.EventHandler(this.removeValueToolStripButton_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// upToolStripButton
			// 
			this.upToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.upToolStripButton.Image = Vallalia.Properties.Resources.arrow_up;
			this.upToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.upToolStripButton.Name = "upToolStripButton";
			this.upToolStripButton.Size = new System.Drawing.Size(23, 22);
			this.upToolStripButton.Text = "Verschiebt die Gruppe/Wert um eine Stelle nach oben";
			this.upToolStripButton.Click += new System.EventHandler(this.upToolStripButton_Click);
			// 
			// downToolStripButton
			// 
			this.downToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.downToolStripButton.Image = Vallalia.Properties.Resources.arrow_down;
			this.downToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.downToolStripButton.Name = "downToolStripButton";
			this.downToolStripButton.Size = new System.Drawing.Size(23, 22);
			this.downToolStripButton.Text = "Verschiebt die Gruppe/Wert um eine Stelle nach unten";
			this.downToolStripButton.Click += new System.EventHandler(this.downToolStripButton_Click);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
			// 
			// customSelectionToolStripButton
			// 
			this.customSelectionToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.customSelectionToolStripButton.Image = Vallalia.Properties.Resources.customAuswahl;
			this.customSelectionToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.customSelectionToolStripButton.Name = "customSelectionToolStripButton";
			this.customSelectionToolStripButton.Size = new System.Drawing.Size(23, 22);
			this.customSelectionToolStripButton.Text = "Eigene Auswahl definieren";
			this.customSelectionToolStripButton.Click += new System.EventHandler(this.customSelectionToolStripButton_Click);
			// 
			// formelToolStripButton
			// 
			this.formelToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.formelToolStripButton.Image = Vallalia.Properties.Resources.CalculatorHS;
			this.formelToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.formelToolStripButton.Name = "formelToolStripButton";
			this.formelToolStripButton.Size = new System.Drawing.Size(23, 22);
			this.formelToolStripButton.Text = "Formel hinzufügen";
			this.formelToolStripButton.Click += new System.EventHandler(this.formelToolStripButton_Click);
			// 
			// deleteLinkToKundeninfoToolStripButton
			// 
			this.deleteLinkToKundeninfoToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.deleteLinkToKundeninfoToolStripButton.Image = Vallalia.Properties.Resources.linkRot;
			this.deleteLinkToKundeninfoToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.deleteLinkToKundeninfoToolStripButton.Name = "deleteLinkToKundeninfoToolStripButton";
			this.deleteLinkToKundeninfoToolStripButton.Size = new System.Drawing.Size(23, 22);
			this.deleteLinkToKundeninfoToolStripButton.Text = "Verknüpfung zur Kundeninfo (Vorprogramm) entfernen";
			this.deleteLinkToKundeninfoToolStripButton.Click += new System.EventHandler(this.deleteLinkToKundeninfoToolStripButton_Click);
			// 
			// dragDropManager
			// 
			dragCtrl1.Control = this.groupGrid;
			this.dragDropManager.DragControls.Add(dragCtrl1);
			dropCtrl1.Control = this.groupGrid;
			this.dragDropManager.DropControls.Add(dropCtrl1);
			this.dragDropManager.ParentControl = this;
			this.dragDropManager.StartDragDrop += new System.EventHandler<Vallalia.ComponentModel.DragDropManager.StartDragDropEventArgs>(this.dragDropManager_StartDragDrop);
			this.dragDropManager.DropControlDragOver += new System.EventHandler<Vallalia.ComponentModel.DragDropManager.DropControlDragEventArgs>(this.dragDropManager_DropControlDragOver);
			this.dragDropManager.DropControlDragDrop += new System.EventHandler<Vallalia.ComponentModel.DragDropManager.DropControlDragEventArgs>(this.dragDropManager_DropControlDragDrop);
			// 
			// firmenfreigabePanel
			// 
			this.firmenfreigabePanel.Controls.Add(this.label1);
			this.firmenfreigabePanel.Controls.Add(this.firmafreigabeRadioButton);
			this.firmenfreigabePanel.Controls.Add(this.firmenfreigabeRadioButton);
			this.firmenfreigabePanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.firmenfreigabePanel.Location = new System.Drawing.Point(0, 25);
			this.firmenfreigabePanel.Name = "firmenfreigabePanel";
			this.firmenfreigabePanel.Size = new System.Drawing.Size(927, 26);
			this.firmenfreigabePanel.TabIndex = 5;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(2, 5);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(79, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Firmenfreigabe:";
			// 
			// firmafreigabeRadioButton
			// 
			this.firmafreigabeRadioButton.AutoSize = true;
			this.firmafreigabeRadioButton.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.firmenfreigabeBindingSource, "IsFirmaOnly", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.firmafreigabeRadioButton.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.firmenfreigabeBindingSource, "FirmaOnlyText", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.firmafreigabeRadioButton.Location = new System.Drawing.Point(229, 3);
			this.firmafreigabeRadioButton.Name = "firmafreigabeRadioButton";
			this.firmafreigabeRadioButton.Size = new System.Drawing.Size(144, 17);
			this.firmafreigabeRadioButton.TabIndex = 0;
			this.firmafreigabeRadioButton.TabStop = true;
			this.firmafreigabeRadioButton.Text = "Freigabe nur für Firma {0}";
			this.firmafreigabeRadioButton.UseVisualStyleBackColor = true;
			// 
			// firmenfreigabeRadioButton
			// 
			this.firmenfreigabeRadioButton.AutoSize = true;
			this.firmenfreigabeRadioButton.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.firmenfreigabeBindingSource, "IsForAllFirmen", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
			this.firmenfreigabeRadioButton.Location = new System.Drawing.Point(89, 3);
			this.firmenfreigabeRadioButton.Name = "firmenfreigabeRadioButton";
			this.firmenfreigabeRadioButton.Size = new System.Drawing.Size(134, 17);
			this.firmenfreigabeRadioButton.TabIndex = 0;
			this.firmenfreigabeRadioButton.TabStop = true;
			this.firmenfreigabeRadioButton.Text = "Freigabe für alle Firmen";
			this.firmenfreigabeRadioButton.UseVisualStyleBackColor = true;
			// 
			// firmenfreigabeBindingSource
			// 
			this.firmenfreigabeBindingSource.DataSource = typeof(DrariRia.Controls.Edit.EditKundeninfoControl.KundenInfoGruppeFirmenfreigabe);
			// 
			// EditKundeninfoControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupGrid);
			this.Controls.Add(this.firmenfreigabePanel);
			this.Controls.Add(this.kundenInfoToolStrip);
			this.Name = "EditKundeninfoControl";
			this.Size = new System.Drawing.Size(927, 233);
			((System.ComponentModel.ISupportInitialize)(this.groupGrid)).EndInit();
			this.contextMenuStrip.ResumeLayout(false);
			this.kundenInfoToolStrip.ResumeLayout(false);
			this.kundenInfoToolStrip.PerformLayout();
			this.firmenfreigabePanel.ResumeLayout(false);
			this.firmenfreigabePanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.firmenfreigabeBindingSource)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.ToolStrip kundenInfoToolStrip;
		private System.Windows.Forms.ToolStripButton addGroupToolStripButton;
		private System.Windows.Forms.ToolStripButton removeGroupToolStripButton;
		private KundenInfoGrid groupGrid;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem addGroupToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem removeGroupToolStripMenuItem;
		private Vallalia.ComponentModel.DragDropManager dragDropManager;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton addValueToolStripButton;
		private System.Windows.Forms.ToolStripButton removeValueToolStripButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton upToolStripButton;
		private System.Windows.Forms.ToolStripButton downToolStripButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripMenuItem addValuefieldToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem removeValuefieldToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripButton customSelectionToolStripButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
		private System.Windows.Forms.ToolStripMenuItem customSelectionToolStripMenuItem;
		private System.Windows.Forms.ToolStripButton formelToolStripButton;
		private System.Windows.Forms.ToolStripMenuItem addFormelToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem pasteToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
		private System.Windows.Forms.ToolStripButton deleteLinkToKundeninfoToolStripButton;
		private System.Windows.Forms.ToolStripMenuItem deleteLinkToKundeninfoToolStripMenuItem;
		private System.Windows.Forms.Panel firmenfreigabePanel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.RadioButton firmafreigabeRadioButton;
		private System.Windows.Forms.RadioButton firmenfreigabeRadioButton;
		private System.Windows.Forms.BindingSource firmenfreigabeBindingSource;
	}
}
