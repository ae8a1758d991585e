namespace DrariRia.Design
{
	partial class FirmaListForm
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

		#region Vom Windows Form-Designer generierter Code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.auswButtonPanel = new System.Windows.Forms.Panel();
			this.abbrBn = new System.Windows.Forms.Button();
			this.uebernehmenBn = new System.Windows.Forms.Button();
			this.Keine = new System.Windows.Forms.Button();
			this.toolStrip = new Vallalia.Common.Controls.ToolStripEx();
			this.addFirmaStripBn = new System.Windows.Forms.ToolStripButton();
			this.editFirmaStripBn = new System.Windows.Forms.ToolStripButton();
			this.editCancelFirmaStripBn = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.saveFirmaStripBn = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.removeFirmaStripBn = new System.Windows.Forms.ToolStripButton();
			this.showDeletedToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.splitContainer = new System.Windows.Forms.SplitContainer();
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.neuenFirmaAnlegenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.firmaBearbeitenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.firmaEntfernenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.firmenControl = new DrariRia.Controls.FirmenControl();
			this.editFirmaControl = new DrariRia.Controls.Edit.EditFirmaControl();
			this.auswButtonPanel.SuspendLayout();
			this.toolStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			this.contextMenuStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// auswButtonPanel
			// 
			this.auswButtonPanel.Controls.Add(this.abbrBn);
			this.auswButtonPanel.Controls.Add(this.uebernehmenBn);
			this.auswButtonPanel.Controls.Add(this.Keine);
			this.auswButtonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.auswButtonPanel.Location = new System.Drawing.Point(0, 371);
			this.auswButtonPanel.Name = "auswButtonPanel";
			this.auswButtonPanel.Size = new System.Drawing.Size(840, 40);
			this.auswButtonPanel.TabIndex = 8;
			// 
			// abbrBn
			// 
			this.abbrBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.abbrBn.Location = new System.Drawing.Point(753, 5);
			this.abbrBn.Name = "abbrBn";
			this.abbrBn.Size = new System.Drawing.Size(75, 23);
			this.abbrBn.TabIndex = 1;
			this.abbrBn.Text = "Abbrechen";
			this.abbrBn.UseVisualStyleBackColor = true;
			this.abbrBn.Click += new System.EventHandler(this.abbrBn_Click);
			// 
			// uebernehmenBn
			// 
			this.uebernehmenBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.uebernehmenBn.Location = new System.Drawing.Point(639, 5);
			this.uebernehmenBn.Name = "uebernehmenBn";
			this.uebernehmenBn.Size = new System.Drawing.Size(91, 23);
			this.uebernehmenBn.TabIndex = 0;
			this.uebernehmenBn.Text = "Übernehmen";
			this.uebernehmenBn.UseVisualStyleBackColor = true;
			this.uebernehmenBn.Click += new System.EventHandler(this.uebernehmenBn_Click);
			// 
			// Keine
			// 
			this.Keine.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.Keine.Location = new System.Drawing.Point(558, 5);
			this.Keine.Name = "Keine";
			this.Keine.Size = new System.Drawing.Size(75, 23);
			this.Keine.TabIndex = 2;
			this.Keine.Text = "Keine";
			this.Keine.UseVisualStyleBackColor = true;
			this.Keine.Click += new System.EventHandler(this.Keine_Click);
			// 
			// toolStrip
			// 
			this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addFirmaStripBn,
            this.editFirmaStripBn,
            this.editCancelFirmaStripBn,
            this.toolStripSeparator1,
            this.saveFirmaStripBn,
            this.toolStripSeparator2,
            this.removeFirmaStripBn,
            this.showDeletedToolStripButton});
			this.toolStrip.Location = new System.Drawing.Point(0, 0);
			this.toolStrip.Name = "toolStrip";
			this.toolStrip.Size = new System.Drawing.Size(840, 25);
			this.toolStrip.TabIndex = 9;
			this.toolStrip.Text = "toolStrip1";
			// 
			// addFirmaStripBn
			// 
			this.addFirmaStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.addFirmaStripBn.Image = global::Vallalia.Properties.Resources.NewDocument;
			this.addFirmaStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.addFirmaStripBn.Name = "addFirmaStripBn";
			this.addFirmaStripBn.Size = new System.Drawing.Size(23, 22);
			this.addFirmaStripBn.Text = "Neue Firma anlegen";
			this.addFirmaStripBn.Click += new System.EventHandler(this.addFirmaStripBn_Click);
			// 
			// editFirmaStripBn
			// 
			this.editFirmaStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.editFirmaStripBn.Image = global::Vallalia.Properties.Resources.doc_edit;
			this.editFirmaStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.editFirmaStripBn.Name = "editFirmaStripBn";
			this.editFirmaStripBn.Size = new System.Drawing.Size(23, 22);
			this.editFirmaStripBn.Text = "Firma bearbeiten";
			this.editFirmaStripBn.Click += new System.EventHandler(this.editFirmaStripBn_Click);
			// 
			// editCancelFirmaStripBn
			// 
			this.editCancelFirmaStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.editCancelFirmaStripBn.Image = global::Vallalia.Properties.Resources.doc_editCancel;
			this.editCancelFirmaStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.editCancelFirmaStripBn.Name = "editCancelFirmaStripBn";
			this.editCancelFirmaStripBn.Size = new System.Drawing.Size(23, 22);
			this.editCancelFirmaStripBn.Text = "Die aktuelle Bearbeitung abbrechen";
			this.editCancelFirmaStripBn.Click += new System.EventHandler(this.editCancelFirmaStripBn_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// saveFirmaStripBn
			// 
			this.saveFirmaStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.saveFirmaStripBn.Image = global::Vallalia.Properties.Resources.doc_save;
			this.saveFirmaStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.saveFirmaStripBn.Name = "saveFirmaStripBn";
			this.saveFirmaStripBn.Size = new System.Drawing.Size(23, 22);
			this.saveFirmaStripBn.Text = "Änderungen speichern";
			this.saveFirmaStripBn.Click += new System.EventHandler(this.saveFirmaStripBn_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// removeFirmaStripBn
			// 
			this.removeFirmaStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.removeFirmaStripBn.Image = global::Vallalia.Properties.Resources.Delete;
			this.removeFirmaStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.removeFirmaStripBn.Name = "removeFirmaStripBn";
			this.removeFirmaStripBn.Size = new System.Drawing.Size(23, 22);
			this.removeFirmaStripBn.Text = "Ausgewählte Firma löschen";
			this.removeFirmaStripBn.Click += new System.EventHandler(this.removeFirmaStripBn_Click);
			// 
			// showDeletedToolStripButton
			// 
			this.showDeletedToolStripButton.CheckOnClick = true;
			this.showDeletedToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.showDeletedToolStripButton.Image = global::Vallalia.Properties.Resources.ShowDeleted;
			this.showDeletedToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.showDeletedToolStripButton.Name = "showDeletedToolStripButton";
			this.showDeletedToolStripButton.Size = new System.Drawing.Size(23, 22);
			this.showDeletedToolStripButton.Text = "Gelöschte Firmen anzeigen";
			this.showDeletedToolStripButton.CheckedChanged += new System.EventHandler(this.showDeletedToolStripButton_CheckedChanged);
			// 
			// splitContainer
			// 
			this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer.Location = new System.Drawing.Point(0, 25);
			this.splitContainer.Name = "splitContainer";
			// 
			// splitContainer.Panel1
			// 
			this.splitContainer.Panel1.Controls.Add(this.firmenControl);
			// 
			// splitContainer.Panel2
			// 
			this.splitContainer.Panel2.Controls.Add(this.editFirmaControl);
			this.splitContainer.Size = new System.Drawing.Size(840, 346);
			this.splitContainer.SplitterDistance = 378;
			this.splitContainer.TabIndex = 10;
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.neuenFirmaAnlegenToolStripMenuItem,
            this.firmaBearbeitenToolStripMenuItem,
            this.toolStripSeparator3,
            this.firmaEntfernenToolStripMenuItem});
			this.contextMenuStrip.Name = "contextMenuStrip";
			this.contextMenuStrip.Size = new System.Drawing.Size(181, 76);
			// 
			// neuenFirmaAnlegenToolStripMenuItem
			// 
			this.neuenFirmaAnlegenToolStripMenuItem.Image = global::Vallalia.Properties.Resources.NewDocument;
			this.neuenFirmaAnlegenToolStripMenuItem.Name = "neuenFirmaAnlegenToolStripMenuItem";
			this.neuenFirmaAnlegenToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
			this.neuenFirmaAnlegenToolStripMenuItem.Text = "Neue Firma anlegen";
			this.neuenFirmaAnlegenToolStripMenuItem.Click += new System.EventHandler(this.addFirmaStripBn_Click);
			// 
			// firmaBearbeitenToolStripMenuItem
			// 
			this.firmaBearbeitenToolStripMenuItem.Image = global::Vallalia.Properties.Resources.doc_edit;
			this.firmaBearbeitenToolStripMenuItem.Name = "firmaBearbeitenToolStripMenuItem";
			this.firmaBearbeitenToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
			this.firmaBearbeitenToolStripMenuItem.Text = "Firma bearbeiten";
			this.firmaBearbeitenToolStripMenuItem.Click += new System.EventHandler(this.editFirmaStripBn_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(177, 6);
			// 
			// firmaEntfernenToolStripMenuItem
			// 
			this.firmaEntfernenToolStripMenuItem.Image = global::Vallalia.Properties.Resources.Delete;
			this.firmaEntfernenToolStripMenuItem.Name = "firmaEntfernenToolStripMenuItem";
			this.firmaEntfernenToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
			this.firmaEntfernenToolStripMenuItem.Text = "Firma entfernen";
			this.firmaEntfernenToolStripMenuItem.Click += new System.EventHandler(this.removeFirmaStripBn_Click);
			// 
			// firmenControl
			// 
			this.firmenControl.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
			this.firmenControl.ContextMenuStrip = this.contextMenuStrip;
			this.firmenControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.firmenControl.Location = new System.Drawing.Point(0, 0);
			this.firmenControl.Name = "firmenControl";
			this.firmenControl.Size = new System.Drawing.Size(378, 346);
			this.firmenControl.TabIndex = 0;
			this.firmenControl.SelectionChanged += new System.EventHandler(this.firmenControl_SelectionChanged);
			this.firmenControl.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.firmenControl_MouseDoubleClick);
			// 
			// editFirmaControl
			// 
			this.editFirmaControl.AutoScroll = true;
			this.editFirmaControl.AutoSize = true;
			this.editFirmaControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.editFirmaControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.editFirmaControl.KeyActionEnterLikeTab = true;
			this.editFirmaControl.Location = new System.Drawing.Point(0, 0);
			this.editFirmaControl.MinimumSize = new System.Drawing.Size(254, 0);
			this.editFirmaControl.Name = "editFirmaControl";
			this.editFirmaControl.Size = new System.Drawing.Size(458, 346);
			this.editFirmaControl.TabIndex = 0;
			// 
			// FirmaListForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(840, 411);
			this.Controls.Add(this.splitContainer);
			this.Controls.Add(this.toolStrip);
			this.Controls.Add(this.auswButtonPanel);
			this.Name = "FirmaListForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "Firmen";
			this.auswButtonPanel.ResumeLayout(false);
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel2.ResumeLayout(false);
			this.splitContainer.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
			this.splitContainer.ResumeLayout(false);
			this.contextMenuStrip.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Panel auswButtonPanel;
		private System.Windows.Forms.Button abbrBn;
		private System.Windows.Forms.Button uebernehmenBn;
		private System.Windows.Forms.Button Keine;
		private Vallalia.Common.Controls.ToolStripEx toolStrip;
		private System.Windows.Forms.ToolStripButton addFirmaStripBn;
		private System.Windows.Forms.ToolStripButton editFirmaStripBn;
		private System.Windows.Forms.ToolStripButton editCancelFirmaStripBn;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton saveFirmaStripBn;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton removeFirmaStripBn;
		private System.Windows.Forms.SplitContainer splitContainer;
		private DrariRia.Controls.FirmenControl firmenControl;
		private DrariRia.Controls.Edit.EditFirmaControl editFirmaControl;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem neuenFirmaAnlegenToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem firmaBearbeitenToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripMenuItem firmaEntfernenToolStripMenuItem;
		private System.Windows.Forms.ToolStripButton showDeletedToolStripButton;
	}
}
