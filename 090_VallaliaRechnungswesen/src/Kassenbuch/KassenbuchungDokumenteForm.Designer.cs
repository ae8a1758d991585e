namespace Vallalia.Rechnungswesen.Kassenbuch
{
	partial class KassenbuchungDokumenteForm
	{
		private System.ComponentModel.IContainer components = null;

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KassenbuchungDokumenteForm));
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.dokumenteGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.saveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.removeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.divider1 = new Vallalia.Common.Controls.Divider();
			this.previewBox = new Vallalia.Common.Controls.PreviewBox(this.components);
			this.divider2 = new Vallalia.Common.Controls.Divider();
			this.fileIconCache = new Vallalia.Win32.FileIconCache(this.components);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dokumenteGrid)).BeginInit();
			this.contextMenuStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.dokumenteGrid);
			this.splitContainer1.Panel1.Controls.Add(this.divider1);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.previewBox);
			this.splitContainer1.Panel2.Controls.Add(this.divider2);
			this.splitContainer1.Size = new System.Drawing.Size(634, 362);
			this.splitContainer1.SplitterDistance = 247;
			this.splitContainer1.SplitterWidth = 3;
			this.splitContainer1.TabIndex = 0;
			// 
			// dokumenteGrid
			// 
			this.dokumenteGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.dokumenteGrid.AllowEditing = false;
			this.dokumenteGrid.AutoGenerateColumns = false;
			this.dokumenteGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
			this.dokumenteGrid.ColumnInfo = resources.GetString("dokumenteGrid.ColumnInfo");
			this.dokumenteGrid.ContextMenuStrip = this.contextMenuStrip;
			this.dokumenteGrid.DataSource = this.bindingSource;
			this.dokumenteGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dokumenteGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			this.dokumenteGrid.ExtendLastCol = true;
			this.dokumenteGrid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
			this.dokumenteGrid.Location = new System.Drawing.Point(0, 0);
			this.dokumenteGrid.Name = "dokumenteGrid";
			this.dokumenteGrid.Rows.Count = 1;
			this.dokumenteGrid.Rows.DefaultSize = 17;
			this.dokumenteGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
			this.dokumenteGrid.Size = new System.Drawing.Size(246, 362);
			this.dokumenteGrid.StyleInfo = resources.GetString("dokumenteGrid.StyleInfo");
			this.dokumenteGrid.TabIndex = 2;
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.saveMenuItem,
			this.toolStripSeparator1,
			this.removeMenuItem});
			this.contextMenuStrip.Name = "contextMenuStrip";
			this.contextMenuStrip.Size = new System.Drawing.Size(175, 54);
			this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
			// 
			// saveMenuItem
			// 
			this.saveMenuItem.Image = Vallalia.Rechnungswesen.Images.doc_save;
			this.saveMenuItem.Name = "saveMenuItem";
			this.saveMenuItem.Size = new System.Drawing.Size(174, 22);
			this.saveMenuItem.Text = "Speichern unter...";
			this.saveMenuItem.Click += new System.EventHandler(this.saveMenuItem_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(171, 6);
			// 
			// removeMenuItem
			// 
			this.removeMenuItem.Image = Vallalia.Rechnungswesen.Images.doc_delete;
			this.removeMenuItem.Name = "removeMenuItem";
			this.removeMenuItem.Size = new System.Drawing.Size(174, 22);
			this.removeMenuItem.Text = "Dokument löschen";
			this.removeMenuItem.Click += new System.EventHandler(this.removeMenuItem_Click);
			// 
			// bindingSource
			// 
			this.bindingSource.DataSource = typeof(Vallalia.Kanzlei.Dokument);
			this.bindingSource.CurrentChanged += new System.EventHandler(this.bindingSource_CurrentChanged);
			// 
			// divider1
			// 
			this.divider1.Dock = System.Windows.Forms.DockStyle.Right;
			this.divider1.Location = new System.Drawing.Point(246, 0);
			this.divider1.Name = "divider1";
			this.divider1.Orientation = Vallalia.Common.Controls.DividerOrientation.Vertical;
			this.divider1.Size = new System.Drawing.Size(1, 362);
			this.divider1.TabIndex = 0;
			// 
			// previewBox
			// 
			this.previewBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.previewBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.previewBox.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.previewBox.Location = new System.Drawing.Point(1, 0);
			this.previewBox.Name = "previewBox";
			this.previewBox.Size = new System.Drawing.Size(383, 362);
			this.previewBox.TabIndex = 0;
			this.previewBox.Text = "Vorschau";
			// 
			// divider2
			// 
			this.divider2.Dock = System.Windows.Forms.DockStyle.Left;
			this.divider2.Location = new System.Drawing.Point(0, 0);
			this.divider2.Name = "divider2";
			this.divider2.Orientation = Vallalia.Common.Controls.DividerOrientation.Vertical;
			this.divider2.Size = new System.Drawing.Size(1, 362);
			this.divider2.TabIndex = 0;
			// 
			// KassenbuchungDokumenteForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(634, 362);
			this.Controls.Add(this.splitContainer1);
			this.Name = "KassenbuchungDokumenteForm";
			this.Text = "Dokumente";
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel1.PerformLayout();
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dokumenteGrid)).EndInit();
			this.contextMenuStrip.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.SplitContainer splitContainer1;
		private Vallalia.Common.Controls.PreviewBox previewBox;
		private System.Windows.Forms.BindingSource bindingSource;
		private Vallalia.Win32.FileIconCache fileIconCache;
		private Vallalia.Common.Controls.Divider divider1;
		private Vallalia.Common.Controls.Divider divider2;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem saveMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem removeMenuItem;
		private Vallalia.Common.Controls.ProfessionalFlexGrid dokumenteGrid;
	}
}
