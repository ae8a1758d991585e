namespace DrariRia.Design
{
    partial class GesellschafterSatzungForm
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GesellschafterSatzungForm));
			this.hgbPanel = new System.Windows.Forms.Panel();
			this.hgbCheckBox = new System.Windows.Forms.CheckBox();
			this.individuellPanel = new System.Windows.Forms.Panel();
			this.individuellCheckBox = new System.Windows.Forms.CheckBox();
			this.satzungPanel = new System.Windows.Forms.Panel();
			this.prozentLabel = new System.Windows.Forms.Label();
			this.satzungCheckBox = new System.Windows.Forms.CheckBox();
			this.ltSatzungProzentTxt = new System.Windows.Forms.TextBox();
			this.cancelButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.contentPanel = new System.Windows.Forms.Panel();
			this.gueltigAbPanel = new System.Windows.Forms.Panel();
			this.gueltigAbLabel = new System.Windows.Forms.Label();
			this.gueltigAbTxt = new System.Windows.Forms.TextBox();
			this.stichtagPanel = new System.Windows.Forms.Panel();
			this.satzungGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
			this.satzungBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.satzungToolStrip = new Vallalia.Common.Controls.ToolStripEx();
			this.satzungAddStripn = new System.Windows.Forms.ToolStripButton();
			this.satzungRemoveStripBn = new System.Windows.Forms.ToolStripButton();
			this.hgbPanel.SuspendLayout();
			this.individuellPanel.SuspendLayout();
			this.satzungPanel.SuspendLayout();
			this.contentPanel.SuspendLayout();
			this.gueltigAbPanel.SuspendLayout();
			this.stichtagPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.satzungGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.satzungBindingSource)).BeginInit();
			this.satzungToolStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// hgbPanel
			// 
			this.hgbPanel.Controls.Add(this.hgbCheckBox);
			this.hgbPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.hgbPanel.Location = new System.Drawing.Point(0, 30);
			this.hgbPanel.Name = "hgbPanel";
			this.hgbPanel.Size = new System.Drawing.Size(384, 30);
			this.hgbPanel.TabIndex = 6;
			// 
			// hgbCheckBox
			// 
			this.hgbCheckBox.AutoSize = true;
			this.hgbCheckBox.Location = new System.Drawing.Point(89, 7);
			this.hgbCheckBox.Name = "hgbCheckBox";
			this.hgbCheckBox.Size = new System.Drawing.Size(128, 17);
			this.hgbCheckBox.TabIndex = 0;
			this.hgbCheckBox.Text = "Gesetzlich nach HGB";
			this.hgbCheckBox.UseVisualStyleBackColor = true;
			// 
			// individuellPanel
			// 
			this.individuellPanel.Controls.Add(this.individuellCheckBox);
			this.individuellPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.individuellPanel.Location = new System.Drawing.Point(0, 90);
			this.individuellPanel.Name = "individuellPanel";
			this.individuellPanel.Size = new System.Drawing.Size(384, 30);
			this.individuellPanel.TabIndex = 10;
			// 
			// individuellCheckBox
			// 
			this.individuellCheckBox.AutoSize = true;
			this.individuellCheckBox.Location = new System.Drawing.Point(89, 7);
			this.individuellCheckBox.Name = "individuellCheckBox";
			this.individuellCheckBox.Size = new System.Drawing.Size(73, 17);
			this.individuellCheckBox.TabIndex = 0;
			this.individuellCheckBox.Text = "Individuell";
			this.individuellCheckBox.UseVisualStyleBackColor = true;
			// 
			// satzungPanel
			// 
			this.satzungPanel.Controls.Add(this.prozentLabel);
			this.satzungPanel.Controls.Add(this.satzungCheckBox);
			this.satzungPanel.Controls.Add(this.ltSatzungProzentTxt);
			this.satzungPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.satzungPanel.Location = new System.Drawing.Point(0, 60);
			this.satzungPanel.Name = "satzungPanel";
			this.satzungPanel.Size = new System.Drawing.Size(384, 30);
			this.satzungPanel.TabIndex = 8;
			// 
			// prozentLabel
			// 
			this.prozentLabel.AutoSize = true;
			this.prozentLabel.Location = new System.Drawing.Point(297, 8);
			this.prozentLabel.Name = "prozentLabel";
			this.prozentLabel.Size = new System.Drawing.Size(15, 13);
			this.prozentLabel.TabIndex = 2;
			this.prozentLabel.Text = "%";
			// 
			// satzungCheckBox
			// 
			this.satzungCheckBox.AutoSize = true;
			this.satzungCheckBox.Location = new System.Drawing.Point(89, 7);
			this.satzungCheckBox.Name = "satzungCheckBox";
			this.satzungCheckBox.Size = new System.Drawing.Size(76, 17);
			this.satzungCheckBox.TabIndex = 0;
			this.satzungCheckBox.Text = "lt. Satzung";
			this.satzungCheckBox.UseVisualStyleBackColor = true;
			// 
			// ltSatzungProzentTxt
			// 
			this.ltSatzungProzentTxt.Location = new System.Drawing.Point(214, 5);
			this.ltSatzungProzentTxt.Name = "ltSatzungProzentTxt";
			this.ltSatzungProzentTxt.Size = new System.Drawing.Size(77, 20);
			this.ltSatzungProzentTxt.TabIndex = 1;
			this.ltSatzungProzentTxt.KeyDown += new System.Windows.Forms.KeyEventHandler(this.enterLikeTab_KeyDown);
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(297, 227);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 14;
			this.cancelButton.Text = "Abbrechen";
			this.cancelButton.UseVisualStyleBackColor = true;
			// 
			// okButton
			// 
			this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.okButton.Location = new System.Drawing.Point(211, 227);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(80, 23);
			this.okButton.TabIndex = 12;
			this.okButton.Text = "Übernehmen";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// contentPanel
			// 
			this.contentPanel.AutoSize = true;
			this.contentPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.contentPanel.Controls.Add(this.individuellPanel);
			this.contentPanel.Controls.Add(this.satzungPanel);
			this.contentPanel.Controls.Add(this.hgbPanel);
			this.contentPanel.Controls.Add(this.gueltigAbPanel);
			this.contentPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.contentPanel.Location = new System.Drawing.Point(0, 107);
			this.contentPanel.Name = "contentPanel";
			this.contentPanel.Size = new System.Drawing.Size(384, 120);
			this.contentPanel.TabIndex = 4;
			// 
			// gueltigAbPanel
			// 
			this.gueltigAbPanel.Controls.Add(this.gueltigAbLabel);
			this.gueltigAbPanel.Controls.Add(this.gueltigAbTxt);
			this.gueltigAbPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.gueltigAbPanel.Location = new System.Drawing.Point(0, 0);
			this.gueltigAbPanel.Name = "gueltigAbPanel";
			this.gueltigAbPanel.Size = new System.Drawing.Size(384, 30);
			this.gueltigAbPanel.TabIndex = 4;
			// 
			// gueltigAbLabel
			// 
			this.gueltigAbLabel.AutoSize = true;
			this.gueltigAbLabel.Location = new System.Drawing.Point(7, 9);
			this.gueltigAbLabel.Name = "gueltigAbLabel";
			this.gueltigAbLabel.Size = new System.Drawing.Size(49, 13);
			this.gueltigAbLabel.TabIndex = 1;
			this.gueltigAbLabel.Text = "Gültig ab";
			// 
			// gueltigAbTxt
			// 
			this.gueltigAbTxt.Location = new System.Drawing.Point(89, 5);
			this.gueltigAbTxt.Name = "gueltigAbTxt";
			this.gueltigAbTxt.Size = new System.Drawing.Size(100, 20);
			this.gueltigAbTxt.TabIndex = 0;
			this.gueltigAbTxt.KeyDown += new System.Windows.Forms.KeyEventHandler(this.enterLikeTab_KeyDown);
			// 
			// stichtagPanel
			// 
			this.stichtagPanel.Controls.Add(this.satzungGrid);
			this.stichtagPanel.Controls.Add(this.satzungToolStrip);
			this.stichtagPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.stichtagPanel.Location = new System.Drawing.Point(0, 0);
			this.stichtagPanel.Name = "stichtagPanel";
			this.stichtagPanel.Size = new System.Drawing.Size(384, 107);
			this.stichtagPanel.TabIndex = 2;
			// 
			// satzungGrid
			// 
			this.satzungGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.satzungGrid.AllowEditing = false;
			this.satzungGrid.AutoGenerateColumns = false;
			this.satzungGrid.AutoResize = false;
			this.satzungGrid.ColumnInfo = resources.GetString("satzungGrid.ColumnInfo");
			this.satzungGrid.DataSource = this.satzungBindingSource;
			this.satzungGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.satzungGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
			this.satzungGrid.ExtendLastCol = true;
			this.satzungGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveLeftRight;
			this.satzungGrid.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveLeftRight;
			this.satzungGrid.Location = new System.Drawing.Point(0, 25);
			this.satzungGrid.Name = "satzungGrid";
			this.satzungGrid.Rows.Count = 1;
			this.satzungGrid.Rows.DefaultSize = 17;
			this.satzungGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Cell;
			this.satzungGrid.Size = new System.Drawing.Size(384, 82);
			this.satzungGrid.StyleInfo = resources.GetString("satzungGrid.StyleInfo");
			this.satzungGrid.TabIndex = 1;
			this.satzungGrid.RowColChange += new System.EventHandler(this.satzungGrid_RowColChange);
			this.satzungGrid.GetUnboundValue += new C1.Win.C1FlexGrid.UnboundValueEventHandler(this.satzungGrid_GetUnboundValue);
			// 
			// satzungToolStrip
			// 
			this.satzungToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.satzungToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.satzungAddStripn,
            this.satzungRemoveStripBn});
			this.satzungToolStrip.Location = new System.Drawing.Point(0, 0);
			this.satzungToolStrip.Name = "satzungToolStrip";
			this.satzungToolStrip.Size = new System.Drawing.Size(384, 25);
			this.satzungToolStrip.TabIndex = 0;
			this.satzungToolStrip.Text = "toolStrip1";
			// 
			// satzungAddStripn
			// 
			this.satzungAddStripn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.satzungAddStripn.Image = global::Vallalia.Properties.Resources.NewDocument;
			this.satzungAddStripn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.satzungAddStripn.Name = "satzungAddStripn";
			this.satzungAddStripn.Size = new System.Drawing.Size(23, 22);
			this.satzungAddStripn.Text = "Neue Satzung aufnehmen";
			this.satzungAddStripn.Click += new System.EventHandler(this.satzungAddStripn_Click);
			// 
			// satzungRemoveStripBn
			// 
			this.satzungRemoveStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.satzungRemoveStripBn.Image = global::Vallalia.Properties.Resources.Delete;
			this.satzungRemoveStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.satzungRemoveStripBn.Name = "satzungRemoveStripBn";
			this.satzungRemoveStripBn.Size = new System.Drawing.Size(23, 22);
			this.satzungRemoveStripBn.Text = "Satzung entfernen";
			this.satzungRemoveStripBn.Click += new System.EventHandler(this.satzungRemoveStripBn_Click);
			// 
			// GesellschafterSatzungForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(384, 262);
			this.Controls.Add(this.contentPanel);
			this.Controls.Add(this.stichtagPanel);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.MinimumSize = new System.Drawing.Size(400, 300);
			this.Name = "GesellschafterSatzungForm";
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Grundlage für die Ergebnisverteilung";
			this.hgbPanel.ResumeLayout(false);
			this.hgbPanel.PerformLayout();
			this.individuellPanel.ResumeLayout(false);
			this.individuellPanel.PerformLayout();
			this.satzungPanel.ResumeLayout(false);
			this.satzungPanel.PerformLayout();
			this.contentPanel.ResumeLayout(false);
			this.gueltigAbPanel.ResumeLayout(false);
			this.gueltigAbPanel.PerformLayout();
			this.stichtagPanel.ResumeLayout(false);
			this.stichtagPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.satzungGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.satzungBindingSource)).EndInit();
			this.satzungToolStrip.ResumeLayout(false);
			this.satzungToolStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

        private System.Windows.Forms.Panel hgbPanel;
        private System.Windows.Forms.CheckBox hgbCheckBox;
        private System.Windows.Forms.Panel individuellPanel;
        private System.Windows.Forms.CheckBox individuellCheckBox;
        private System.Windows.Forms.Panel satzungPanel;
        private System.Windows.Forms.Label prozentLabel;
        private System.Windows.Forms.TextBox ltSatzungProzentTxt;
        private System.Windows.Forms.CheckBox satzungCheckBox;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Panel contentPanel;
        private System.Windows.Forms.Panel stichtagPanel;
        private Vallalia.Common.Controls.ProfessionalFlexGrid satzungGrid;
        private Vallalia.Common.Controls.ToolStripEx satzungToolStrip;
        private System.Windows.Forms.ToolStripButton satzungAddStripn;
        private System.Windows.Forms.ToolStripButton satzungRemoveStripBn;
        private System.Windows.Forms.BindingSource satzungBindingSource;
        private System.Windows.Forms.Panel gueltigAbPanel;
        private System.Windows.Forms.Label gueltigAbLabel;
        private System.Windows.Forms.TextBox gueltigAbTxt;
    }
}
