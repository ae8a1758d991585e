using Vallalia.FakturaLib.Properties;

namespace Vallalia.FakturaLib.Controls
{
	partial class KundenListControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KundenListControl));
            this.searchPanel = new Vallalia.Common.Controls.SearchPanel();
            this.kundenListToolStrip = new System.Windows.Forms.ToolStrip();
            this.refreshToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.createNewInteressentToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.editToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.removeToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.kundenGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.loadKundenBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.kundenListToolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kundenGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // searchPanel
            // 
            this.searchPanel.BackColor = System.Drawing.SystemColors.Window;
            this.searchPanel.CueBanner = "Suchen";
            this.searchPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.searchPanel.Location = new System.Drawing.Point(0, 343);
            this.searchPanel.MaximumSize = new System.Drawing.Size(0, 20);
            this.searchPanel.MinimumSize = new System.Drawing.Size(32, 20);
            this.searchPanel.Name = "searchPanel";
            this.searchPanel.SelectionStart = 0;
            this.searchPanel.Size = new System.Drawing.Size(669, 20);
            this.searchPanel.TabIndex = 1;
            this.searchPanel.DoSearch += new System.EventHandler(this.searchPanel_DoSearch);
            // 
            // kundenListToolStrip
            // 
            this.kundenListToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.kundenListToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.refreshToolStripButton,
            this.toolStripSeparator1,
            this.createNewInteressentToolStripButton,
            this.editToolStripButton,
            this.removeToolStripButton});
            this.kundenListToolStrip.Location = new System.Drawing.Point(0, 0);
            this.kundenListToolStrip.Name = "kundenListToolStrip";
            this.kundenListToolStrip.Size = new System.Drawing.Size(669, 25);
            this.kundenListToolStrip.TabIndex = 0;
            this.kundenListToolStrip.Text = "toolStrip1";
            // 
            // refreshToolStripButton
            // 
            this.refreshToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.refreshToolStripButton.Image = global::Vallalia.FakturaLib.Properties.Resources.refresh;
            this.refreshToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.refreshToolStripButton.Name = "refreshToolStripButton";
            this.refreshToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.refreshToolStripButton.Text = "Kundenliste aktualisieren";
            this.refreshToolStripButton.Click += new System.EventHandler(this.refreshToolStripButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // createNewInteressentToolStripButton
            // 
            this.createNewInteressentToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.createNewInteressentToolStripButton.Image = global::Vallalia.FakturaLib.Properties.Resources.NewDocumentHS;
            this.createNewInteressentToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.createNewInteressentToolStripButton.Name = "createNewInteressentToolStripButton";
            this.createNewInteressentToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.createNewInteressentToolStripButton.Text = "Kunde anlegen";
            this.createNewInteressentToolStripButton.Click += new System.EventHandler(this.newNpKundeToolStripMenuItem_Click);
            // 
            // editToolStripButton
            // 
            this.editToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.editToolStripButton.Image = global::Vallalia.FakturaLib.Properties.Resources.doc_edit;
            this.editToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.editToolStripButton.Name = "editToolStripButton";
            this.editToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.editToolStripButton.Text = "Kunde bearbeiten";
            this.editToolStripButton.Click += new System.EventHandler(this.editToolStripButton_Click);
            // 
            // removeToolStripButton
            // 
            this.removeToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.removeToolStripButton.Image = global::Vallalia.FakturaLib.Properties.Resources.delete;
            this.removeToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.removeToolStripButton.Name = "removeToolStripButton";
            this.removeToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.removeToolStripButton.Text = "Kunde entfernen";
            this.removeToolStripButton.Click += new System.EventHandler(this.removeToolStripButton_Click);
            // 
            // kundenGrid
            // 
            this.kundenGrid.AllowEditing = false;
            this.kundenGrid.AutoGenerateColumns = false;
            this.kundenGrid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromCursor;
            this.kundenGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
            this.kundenGrid.ColumnInfo = resources.GetString("kundenGrid.ColumnInfo");
            this.kundenGrid.Cursor = System.Windows.Forms.Cursors.Default;
            this.kundenGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kundenGrid.ExtendLastCol = true;
            this.kundenGrid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.kundenGrid.HighLight = C1.Win.C1FlexGrid.HighLightEnum.WithFocus;
            this.kundenGrid.Location = new System.Drawing.Point(0, 25);
            this.kundenGrid.Name = "kundenGrid";
            this.kundenGrid.Rows.Count = 1;
            this.kundenGrid.Rows.DefaultSize = 17;
            this.kundenGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.kundenGrid.Size = new System.Drawing.Size(669, 318);
            this.kundenGrid.StyleInfo = resources.GetString("kundenGrid.StyleInfo");
            this.kundenGrid.TabIndex = 2;
            this.kundenGrid.AfterSort += new C1.Win.C1FlexGrid.SortColEventHandler(this.kundenGrid_AfterSort);
            this.kundenGrid.MouseHoverCell += new System.EventHandler(this.kundenGrid_MouseHoverCell);
            this.kundenGrid.SelChange += new System.EventHandler(this.kundenGrid_SelChange);
            this.kundenGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.kundenGrid_KeyDown);
            this.kundenGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.kundenGrid_MouseDoubleClick);
            // 
            // loadKundenBackgroundWorker
            // 
            this.loadKundenBackgroundWorker.WorkerReportsProgress = true;
            this.loadKundenBackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.loadKundenBackgroundWorker_DoWork);
            this.loadKundenBackgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.loadKundenBackgroundWorker_ProgressChanged);
            this.loadKundenBackgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.loadKundenBackgroundWorker_RunWorkerCompleted);
            // 
            // toolTip
            // 
            this.toolTip.AutomaticDelay = 300;
            this.toolTip.IsBalloon = true;
            this.toolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Warning;
            this.toolTip.ToolTipTitle = "Keine Person hinterlegt";
            // 
            // KundenListControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.kundenGrid);
            this.Controls.Add(this.searchPanel);
            this.Controls.Add(this.kundenListToolStrip);
            this.Name = "KundenListControl";
            this.Size = new System.Drawing.Size(669, 363);
            this.kundenListToolStrip.ResumeLayout(false);
            this.kundenListToolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kundenGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		private Common.Controls.SearchPanel searchPanel;
		private System.Windows.Forms.ToolStrip kundenListToolStrip;
		private System.Windows.Forms.ToolStripButton refreshToolStripButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton editToolStripButton;
		private System.Windows.Forms.ToolStripButton removeToolStripButton;
		private C1.Win.C1FlexGrid.C1FlexGrid kundenGrid;
		private System.ComponentModel.BackgroundWorker loadKundenBackgroundWorker;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.ToolStripButton createNewInteressentToolStripButton;
		#endregion
	}
}
