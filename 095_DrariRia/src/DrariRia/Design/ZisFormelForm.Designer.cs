namespace DrariRia.Design
{
    partial class ZisFormelForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ZisFormelForm));
            this.label1 = new System.Windows.Forms.Label();
            this.formelSplitContainer = new System.Windows.Forms.SplitContainer();
            this.formelEingabeSplitContainer = new System.Windows.Forms.SplitContainer();
            this.formelRichTextBox = new System.Windows.Forms.RichTextBox();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.additionStripBtn = new System.Windows.Forms.ToolStripButton();
            this.subtraktionStripBtn = new System.Windows.Forms.ToolStripButton();
            this.multiplikationStripBtn = new System.Windows.Forms.ToolStripButton();
            this.divisionStripBtn = new System.Windows.Forms.ToolStripButton();
            this.potenzierenStripBtn = new System.Windows.Forms.ToolStripButton();
            this.klammerAufStripBtn = new System.Windows.Forms.ToolStripButton();
            this.klammerZuStripBtn = new System.Windows.Forms.ToolStripButton();
            this.plainTextBox = new System.Windows.Forms.TextBox();
            this.editKundeninfoControl = new DrariRia.Controls.Edit.EditKundeninfoControl();
            this.mainGroupComboBox = new System.Windows.Forms.ComboBox();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.formelSplitContainer.Panel1.SuspendLayout();
            this.formelSplitContainer.Panel2.SuspendLayout();
            this.formelSplitContainer.SuspendLayout();
            this.formelEingabeSplitContainer.Panel1.SuspendLayout();
            this.formelEingabeSplitContainer.Panel2.SuspendLayout();
            this.formelEingabeSplitContainer.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoEllipsis = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(614, 16);
            this.label1.TabIndex = 1;
            this.label1.Text = "Mit einem doppelklick können Sie numerische Wertefelder in die Formel übernehmen.\r" +
    "\n";
            // 
            // formelSplitContainer
            // 
            this.formelSplitContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.formelSplitContainer.Location = new System.Drawing.Point(12, 28);
            this.formelSplitContainer.Name = "formelSplitContainer";
            // 
            // formelSplitContainer.Panel1
            // 
            this.formelSplitContainer.Panel1.Controls.Add(this.formelEingabeSplitContainer);
            // 
            // formelSplitContainer.Panel2
            // 
            this.formelSplitContainer.Panel2.Controls.Add(this.editKundeninfoControl);
            this.formelSplitContainer.Panel2.Controls.Add(this.mainGroupComboBox);
            this.formelSplitContainer.Size = new System.Drawing.Size(614, 355);
            this.formelSplitContainer.SplitterDistance = 259;
            this.formelSplitContainer.SplitterWidth = 3;
            this.formelSplitContainer.TabIndex = 2;
            // 
            // formelEingabeSplitContainer
            // 
            this.formelEingabeSplitContainer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.formelEingabeSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.formelEingabeSplitContainer.Location = new System.Drawing.Point(0, 0);
            this.formelEingabeSplitContainer.Name = "formelEingabeSplitContainer";
            this.formelEingabeSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // formelEingabeSplitContainer.Panel1
            // 
            this.formelEingabeSplitContainer.Panel1.Controls.Add(this.formelRichTextBox);
            this.formelEingabeSplitContainer.Panel1.Controls.Add(this.toolStrip);
            // 
            // formelEingabeSplitContainer.Panel2
            // 
            this.formelEingabeSplitContainer.Panel2.Controls.Add(this.plainTextBox);
            this.formelEingabeSplitContainer.Size = new System.Drawing.Size(259, 355);
            this.formelEingabeSplitContainer.SplitterDistance = 218;
            this.formelEingabeSplitContainer.SplitterWidth = 3;
            this.formelEingabeSplitContainer.TabIndex = 1;
            // 
            // formelRichTextBox
            // 
            this.formelRichTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.formelRichTextBox.DetectUrls = false;
            this.formelRichTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.formelRichTextBox.Location = new System.Drawing.Point(0, 25);
            this.formelRichTextBox.Name = "formelRichTextBox";
            this.formelRichTextBox.Size = new System.Drawing.Size(257, 191);
            this.formelRichTextBox.TabIndex = 1;
            this.formelRichTextBox.Text = "";
            this.formelRichTextBox.SelectionChanged += new System.EventHandler(this.formelRichTextBox_SelectionChanged);
            this.formelRichTextBox.TextChanged += new System.EventHandler(this.formelRichTextBox_TextChanged);
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.additionStripBtn,
            this.subtraktionStripBtn,
            this.multiplikationStripBtn,
            this.divisionStripBtn,
            this.potenzierenStripBtn,
            this.klammerAufStripBtn,
            this.klammerZuStripBtn});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(257, 25);
            this.toolStrip.TabIndex = 0;
            // 
            // additionStripBtn
            // 
            this.additionStripBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.additionStripBtn.Image = ((System.Drawing.Image)(resources.GetObject("additionStripBtn.Image")));
            this.additionStripBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.additionStripBtn.Name = "additionStripBtn";
            this.additionStripBtn.Size = new System.Drawing.Size(23, 22);
            this.additionStripBtn.Text = "+";
            this.additionStripBtn.ToolTipText = "Addition";
            this.additionStripBtn.Click += new System.EventHandler(this.operationStripBtn_Click);
            // 
            // subtraktionStripBtn
            // 
            this.subtraktionStripBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.subtraktionStripBtn.Image = ((System.Drawing.Image)(resources.GetObject("subtraktionStripBtn.Image")));
            this.subtraktionStripBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.subtraktionStripBtn.Name = "subtraktionStripBtn";
            this.subtraktionStripBtn.Size = new System.Drawing.Size(23, 22);
            this.subtraktionStripBtn.Text = "-";
            this.subtraktionStripBtn.ToolTipText = "Subtraktion";
            this.subtraktionStripBtn.Click += new System.EventHandler(this.operationStripBtn_Click);
            // 
            // multiplikationStripBtn
            // 
            this.multiplikationStripBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.multiplikationStripBtn.Image = ((System.Drawing.Image)(resources.GetObject("multiplikationStripBtn.Image")));
            this.multiplikationStripBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.multiplikationStripBtn.Name = "multiplikationStripBtn";
            this.multiplikationStripBtn.Size = new System.Drawing.Size(23, 22);
            this.multiplikationStripBtn.Text = "*";
            this.multiplikationStripBtn.ToolTipText = "Multiplikation";
            this.multiplikationStripBtn.Click += new System.EventHandler(this.operationStripBtn_Click);
            // 
            // divisionStripBtn
            // 
            this.divisionStripBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.divisionStripBtn.Image = ((System.Drawing.Image)(resources.GetObject("divisionStripBtn.Image")));
            this.divisionStripBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.divisionStripBtn.Name = "divisionStripBtn";
            this.divisionStripBtn.Size = new System.Drawing.Size(23, 22);
            this.divisionStripBtn.Text = "/";
            this.divisionStripBtn.ToolTipText = "Division";
            this.divisionStripBtn.Click += new System.EventHandler(this.operationStripBtn_Click);
            // 
            // potenzierenStripBtn
            // 
            this.potenzierenStripBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.potenzierenStripBtn.Image = ((System.Drawing.Image)(resources.GetObject("potenzierenStripBtn.Image")));
            this.potenzierenStripBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.potenzierenStripBtn.Name = "potenzierenStripBtn";
            this.potenzierenStripBtn.Size = new System.Drawing.Size(23, 22);
            this.potenzierenStripBtn.Text = "^";
            this.potenzierenStripBtn.ToolTipText = "Potenzieren";
            this.potenzierenStripBtn.Click += new System.EventHandler(this.operationStripBtn_Click);
            // 
            // klammerAufStripBtn
            // 
            this.klammerAufStripBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.klammerAufStripBtn.Image = ((System.Drawing.Image)(resources.GetObject("klammerAufStripBtn.Image")));
            this.klammerAufStripBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.klammerAufStripBtn.Name = "klammerAufStripBtn";
            this.klammerAufStripBtn.Size = new System.Drawing.Size(23, 22);
            this.klammerAufStripBtn.Text = "(";
            this.klammerAufStripBtn.ToolTipText = "Klammer auf";
            this.klammerAufStripBtn.Click += new System.EventHandler(this.operationStripBtn_Click);
            // 
            // klammerZuStripBtn
            // 
            this.klammerZuStripBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.klammerZuStripBtn.Image = ((System.Drawing.Image)(resources.GetObject("klammerZuStripBtn.Image")));
            this.klammerZuStripBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.klammerZuStripBtn.Name = "klammerZuStripBtn";
            this.klammerZuStripBtn.Size = new System.Drawing.Size(23, 22);
            this.klammerZuStripBtn.Text = ")";
            this.klammerZuStripBtn.ToolTipText = "Klammer zu";
            this.klammerZuStripBtn.Click += new System.EventHandler(this.operationStripBtn_Click);
            // 
            // plainTextBox
            // 
            this.plainTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.plainTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plainTextBox.Location = new System.Drawing.Point(0, 0);
            this.plainTextBox.Multiline = true;
            this.plainTextBox.Name = "plainTextBox";
            this.plainTextBox.ReadOnly = true;
            this.plainTextBox.Size = new System.Drawing.Size(257, 132);
            this.plainTextBox.TabIndex = 0;
            // 
            // editKundeninfoControl
            // 
            this.editKundeninfoControl.AllowDrop = true;
            this.editKundeninfoControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.editKundeninfoControl.Location = new System.Drawing.Point(0, 21);
            this.editKundeninfoControl.Name = "editKundeninfoControl";
            this.editKundeninfoControl.ReadOnly = false;
            this.editKundeninfoControl.Size = new System.Drawing.Size(352, 334);
            this.editKundeninfoControl.TabIndex = 5;
            this.editKundeninfoControl.KundeninfoWertMouseDoubleClick += new System.EventHandler(this.editKundeninfoControl_KundeninfoWertMouseDoubleClick);
            this.editKundeninfoControl.KundeninfoGruppeMouseDoubleClick += new System.EventHandler(this.editKundeninfoControl_KundeninfoGruppeMouseDoubleClick);
            // 
            // mainGroupComboBox
            // 
            this.mainGroupComboBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.mainGroupComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mainGroupComboBox.FormattingEnabled = true;
            this.mainGroupComboBox.Location = new System.Drawing.Point(0, 0);
            this.mainGroupComboBox.Name = "mainGroupComboBox";
            this.mainGroupComboBox.Size = new System.Drawing.Size(352, 21);
            this.mainGroupComboBox.TabIndex = 6;
            this.mainGroupComboBox.SelectionChangeCommitted += new System.EventHandler(this.mainGroupComboBox_SelectionChangeCommitted);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(548, 389);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Abbrechen";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(464, 389);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(78, 23);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "Übernehmen";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // ZisFormelForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(638, 424);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.formelSplitContainer);
            this.Controls.Add(this.label1);
            this.MinimumSize = new System.Drawing.Size(500, 260);
            this.Name = "ZisFormelForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ZIS Formel Generator";
            this.formelSplitContainer.Panel1.ResumeLayout(false);
            this.formelSplitContainer.Panel2.ResumeLayout(false);
            this.formelSplitContainer.ResumeLayout(false);
            this.formelEingabeSplitContainer.Panel1.ResumeLayout(false);
            this.formelEingabeSplitContainer.Panel1.PerformLayout();
            this.formelEingabeSplitContainer.Panel2.ResumeLayout(false);
            this.formelEingabeSplitContainer.Panel2.PerformLayout();
            this.formelEingabeSplitContainer.ResumeLayout(false);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.SplitContainer formelSplitContainer;
        private System.Windows.Forms.SplitContainer formelEingabeSplitContainer;
        private System.Windows.Forms.RichTextBox formelRichTextBox;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton additionStripBtn;
        private System.Windows.Forms.ToolStripButton subtraktionStripBtn;
        private System.Windows.Forms.ToolStripButton multiplikationStripBtn;
        private System.Windows.Forms.ToolStripButton divisionStripBtn;
        private System.Windows.Forms.ToolStripButton potenzierenStripBtn;
        private System.Windows.Forms.ToolStripButton klammerAufStripBtn;
        private System.Windows.Forms.ToolStripButton klammerZuStripBtn;
        private System.Windows.Forms.TextBox plainTextBox;
        private Controls.Edit.EditKundeninfoControl editKundeninfoControl;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.ComboBox mainGroupComboBox;
    }
}
