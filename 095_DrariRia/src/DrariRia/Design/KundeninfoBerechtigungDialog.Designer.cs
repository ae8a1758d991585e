namespace DrariRia.Design {
	using VallaliaBasis.Lib.DbMarshal;
	using VallaliaBasis.Lib.Preferences;
	using VallaliaCommon;
	using DrariRia.Lib.DataObjects.Fibu;
	using DrariRia.Lib.DataObjects.Kanzleiinterne;
	using DrariRia.Models;
	
	
	internal sealed partial class KundeninfoBerechtigungDialog {
		
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Verwendete Ressourcen bereinigen.
		/// </summary>
		/// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (this.components != null)) {
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Komponenten-Designer generierter Code

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KundeninfoBerechtigungDialog));
			this.userSearchPanel = new Vallalia.Common.Controls.SearchPanel();
			this.userGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
			this.permissionBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.visualStylePanel = new Vallalia.Common.Controls.VisualStylePanel();
			this.label1 = new System.Windows.Forms.Label();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.zisGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
			this.protectedCheckBox = new System.Windows.Forms.CheckBox();
			this.buttonPanel = new System.Windows.Forms.Panel();
			this.statusPanel = new System.Windows.Forms.Panel();
			this.statusLabel = new System.Windows.Forms.Label();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.cancelButton = new System.Windows.Forms.Button();
			this.saveButton = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.userGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.permissionBindingSource)).BeginInit();
			this.visualStylePanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.zisGrid)).BeginInit();
			this.buttonPanel.SuspendLayout();
			this.statusPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// userSearchPanel
			// 
			this.userSearchPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.userSearchPanel.BackColor = System.Drawing.SystemColors.Window;
			this.userSearchPanel.CueBanner = "Nummer oder Name";
			this.userSearchPanel.Location = new System.Drawing.Point(622, 3);
			this.userSearchPanel.Name = "userSearchPanel";
			this.userSearchPanel.SelectionStart = 0;
			this.userSearchPanel.Size = new System.Drawing.Size(146, 20);
			this.userSearchPanel.TabIndex = 5;
			this.userSearchPanel.DoSearch += new System.EventHandler(this.userSearchPanel_DoSearch);
			// 
			// userGrid
			// 
			this.userGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.userGrid.AllowEditing = false;
			this.userGrid.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.FixedOnly;
			this.userGrid.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
			this.userGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
			this.userGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.userGrid.AutoClipboard = true;
			this.userGrid.AutoGenerateColumns = false;
			this.userGrid.AutoResize = false;
			this.userGrid.ColumnInfo = resources.GetString("userGrid.ColumnInfo");
			this.userGrid.DataSource = this.permissionBindingSource;
			this.userGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			this.userGrid.ExtendLastCol = true;
			this.userGrid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
			this.userGrid.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
			this.userGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
			this.userGrid.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveDown;
			this.userGrid.Location = new System.Drawing.Point(12, 26);
			this.userGrid.Name = "userGrid";
			this.userGrid.Rows.Count = 1;
			this.userGrid.Rows.DefaultSize = 17;
			this.userGrid.Rows.MinSize = 18;
			this.userGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
			this.userGrid.Size = new System.Drawing.Size(756, 186);
			this.userGrid.StyleInfo = resources.GetString("userGrid.StyleInfo");
			this.userGrid.TabIndex = 6;
			this.userGrid.AfterDataRefresh += new System.ComponentModel.ListChangedEventHandler(this.userGrid_AfterDataRefresh);
			this.userGrid.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.userGrid_KeyPress);
			// 
			// permissionBindingSource
			// 
			this.permissionBindingSource.DataSource = typeof(KundeninfoBerechtigungDialog.ZisGroupUser);
			// 
			// visualStylePanel
			// 
			this.visualStylePanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.visualStylePanel.BackColor = System.Drawing.SystemColors.Info;
			this.visualStylePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.visualStylePanel.Controls.Add(this.label1);
			this.visualStylePanel.ForeColor = System.Drawing.SystemColors.InfoText;
			this.visualStylePanel.Location = new System.Drawing.Point(12, 218);
			this.visualStylePanel.Name = "visualStylePanel";
			this.visualStylePanel.Size = new System.Drawing.Size(756, 32);
			this.visualStylePanel.TabIndex = 7;
			// 
			// label1
			// 
			this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label1.Location = new System.Drawing.Point(1, 1);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(754, 30);
			this.label1.TabIndex = 0;
			this.label1.Text = "Nur Administratoren können die Berechtigungen zu einer ZIS-Gruppe ändern. Sie habe" +
    "n dadurch auch immer Zugriff auf die ZIS-Gruppe";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.zisGrid);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.protectedCheckBox);
			this.splitContainer1.Panel2.Controls.Add(this.visualStylePanel);
			this.splitContainer1.Panel2.Controls.Add(this.userGrid);
			this.splitContainer1.Panel2.Controls.Add(this.userSearchPanel);
			this.splitContainer1.Size = new System.Drawing.Size(780, 430);
			this.splitContainer1.SplitterDistance = 173;
			this.splitContainer1.TabIndex = 8;
			// 
			// zisGrid
			// 
			this.zisGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.zisGrid.AutoGenerateColumns = false;
			this.zisGrid.ColumnInfo = "1,0,0,0,0,85,Columns:0{Width:320;AllowSorting:False;Name:\"Zis\";Caption:\"ZIS\";Allow" +
    "Dragging:False;AllowEditing:False;Style:\"TextAlign:LeftCenter;\";StyleFixed:\"Tex" +
    "tAlign:LeftCenter;\";}\t";
			this.zisGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			this.zisGrid.ExtendLastCol = true;
			this.zisGrid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
			this.zisGrid.Location = new System.Drawing.Point(12, 12);
			this.zisGrid.Name = "zisGrid";
			this.zisGrid.Rows.Count = 1;
			this.zisGrid.Rows.DefaultSize = 17;
			this.zisGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
			this.zisGrid.ShowErrors = true;
			this.zisGrid.Size = new System.Drawing.Size(755, 158);
			this.zisGrid.StyleInfo = resources.GetString("zisGrid.StyleInfo");
			this.zisGrid.TabIndex = 7;
			this.zisGrid.TabStop = false;
			this.zisGrid.Tree.Column = 0;
			this.zisGrid.Tree.Style = ((C1.Win.C1FlexGrid.TreeStyleFlags)((C1.Win.C1FlexGrid.TreeStyleFlags.Lines | (C1.Win.C1FlexGrid.TreeStyleFlags.Symbols | C1.Win.C1FlexGrid.TreeStyleFlags.ButtonBar))));
			this.zisGrid.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.zisGrid_AfterSelChange);
			// 
			// protectedCheckBox
			// 
			this.protectedCheckBox.AutoSize = true;
			this.protectedCheckBox.Enabled = false;
			this.protectedCheckBox.Location = new System.Drawing.Point(12, 6);
			this.protectedCheckBox.Name = "protectedCheckBox";
			this.protectedCheckBox.Size = new System.Drawing.Size(329, 17);
			this.protectedCheckBox.TabIndex = 8;
			this.protectedCheckBox.Text = "Zugriff auf die ZIS-Hauptgruppe einschränken und gestatten für:";
			this.protectedCheckBox.CheckedChanged += new System.EventHandler(this.protectedCheckBox_CheckedChanged);
			// 
			// buttonPanel
			// 
			this.buttonPanel.Controls.Add(this.statusPanel);
			this.buttonPanel.Controls.Add(this.cancelButton);
			this.buttonPanel.Controls.Add(this.saveButton);
			this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.buttonPanel.Location = new System.Drawing.Point(0, 430);
			this.buttonPanel.Name = "buttonPanel";
			this.buttonPanel.Size = new System.Drawing.Size(780, 41);
			this.buttonPanel.TabIndex = 9;
			// 
			// statusPanel
			// 
			this.statusPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.statusPanel.Controls.Add(this.statusLabel);
			this.statusPanel.Controls.Add(this.progressBar);
			this.statusPanel.Location = new System.Drawing.Point(12, 6);
			this.statusPanel.Name = "statusPanel";
			this.statusPanel.Size = new System.Drawing.Size(594, 23);
			this.statusPanel.TabIndex = 2;
			this.statusPanel.Visible = false;
			// 
			// statusLabel
			// 
			this.statusLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.statusLabel.Location = new System.Drawing.Point(100, 0);
			this.statusLabel.Name = "statusLabel";
			this.statusLabel.Size = new System.Drawing.Size(494, 23);
			this.statusLabel.TabIndex = 2;
			this.statusLabel.Text = "Status-Text...";
			this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// progressBar
			// 
			this.progressBar.Dock = System.Windows.Forms.DockStyle.Left;
			this.progressBar.Location = new System.Drawing.Point(0, 0);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(100, 23);
			this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
			this.progressBar.TabIndex = 1;
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(693, 6);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 0;
			this.cancelButton.Text = "Abbrechen";
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// saveButton
			// 
			this.saveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.saveButton.Location = new System.Drawing.Point(612, 6);
			this.saveButton.Name = "saveButton";
			this.saveButton.Size = new System.Drawing.Size(75, 23);
			this.saveButton.TabIndex = 0;
			this.saveButton.Text = "Speichern";
			this.saveButton.UseVisualStyleBackColor = true;
			this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
			// 
			// KundeninfoBerechtigungDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(780, 471);
			this.Controls.Add(this.splitContainer1);
			this.Controls.Add(this.buttonPanel);
			this.MinimumSize = new System.Drawing.Size(690, 430);
			this.Name = "KundeninfoBerechtigungDialog";
			this.Text = "Berechtigungen für ZIS-Gruppe";
			((System.ComponentModel.ISupportInitialize)(this.userGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.permissionBindingSource)).EndInit();
			this.visualStylePanel.ResumeLayout(false);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.zisGrid)).EndInit();
			this.buttonPanel.ResumeLayout(false);
			this.statusPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		
		#endregion

		private Vallalia.Common.Controls.SearchPanel userSearchPanel;
		private Vallalia.Common.Controls.ProfessionalFlexGrid userGrid;
		private Vallalia.Common.Controls.VisualStylePanel visualStylePanel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.Panel buttonPanel;
		private System.Windows.Forms.Panel statusPanel;
		private System.Windows.Forms.Label statusLabel;
		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button saveButton;
		private System.Windows.Forms.BindingSource permissionBindingSource;
		private Vallalia.Common.Controls.ProfessionalFlexGrid zisGrid;
		private System.Windows.Forms.CheckBox protectedCheckBox;
	}
}
