namespace DrariRia.Controls.Edit
{
    partial class EditBetriebsstaetteControl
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

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.splitButton1 = new Vallalia.Common.Controls.SplitButton();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.createUnternehmenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectUnternehmenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editUnternehmenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.isMehrgemeindlichCheckBox = new System.Windows.Forms.CheckBox();
            this.betriebsstaetteBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.isHauptbetriebsstaetteCheckBox = new System.Windows.Forms.CheckBox();
            this.kassenzeichenTextBox = new System.Windows.Forms.TextBox();
            this.kassenzeichenLabel = new System.Windows.Forms.Label();
            this.unternehmenTextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.betriebsnummerTextBox = new System.Windows.Forms.TextBox();
            this.betriebsnummerLabel = new System.Windows.Forms.Label();
            this.gueltigBisTextBox = new System.Windows.Forms.TextBox();
            this.gueltigBisLabel = new System.Windows.Forms.Label();
            this.gueltigAbTextBox = new System.Windows.Forms.TextBox();
            this.gueltigAbLabel = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.label2 = new System.Windows.Forms.Label();
            this.gemeindeTextBox = new System.Windows.Forms.TextBox();
            this.editGemeindeButton = new System.Windows.Forms.Button();
            this.contextMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.betriebsstaetteBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // splitButton1
            // 
            this.splitButton1.AlwaysDropDown = true;
            this.splitButton1.ClickedImage = "Clicked";
            this.splitButton1.ContextMenuStrip = this.contextMenuStrip;
            this.splitButton1.DisabledImage = "Disabled";
            this.splitButton1.FocusedImage = "Focused";
            this.splitButton1.HoverImage = "Hover";
            this.splitButton1.ImageKey = "Normal";
            this.splitButton1.Location = new System.Drawing.Point(317, 102);
            this.splitButton1.Name = "splitButton1";
            this.splitButton1.NormalImage = "Normal";
            this.splitButton1.Size = new System.Drawing.Size(48, 23);
            this.splitButton1.TabIndex = 12;
            this.splitButton1.Text = "...";
            this.splitButton1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.splitButton1.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.splitButton1.UseVisualStyleBackColor = true;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.createUnternehmenToolStripMenuItem,
            this.selectUnternehmenToolStripMenuItem,
            this.editUnternehmenToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(307, 92);
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // createUnternehmenToolStripMenuItem
            // 
            this.createUnternehmenToolStripMenuItem.Name = "createUnternehmenToolStripMenuItem";
            this.createUnternehmenToolStripMenuItem.Size = new System.Drawing.Size(306, 22);
            this.createUnternehmenToolStripMenuItem.Text = "Neue Betriebsstätte erstellen und auswählen";
            this.createUnternehmenToolStripMenuItem.Click += new System.EventHandler(this.createUnternehmenToolStripMenuItem_Click);
            // 
            // selectUnternehmenToolStripMenuItem
            // 
            this.selectUnternehmenToolStripMenuItem.Name = "selectUnternehmenToolStripMenuItem";
            this.selectUnternehmenToolStripMenuItem.Size = new System.Drawing.Size(306, 22);
            this.selectUnternehmenToolStripMenuItem.Text = "Existierendes Unternehmen auswählen";
            this.selectUnternehmenToolStripMenuItem.Click += new System.EventHandler(this.selectUnternehmenToolStripMenuItem_Click);
            // 
            // editUnternehmenToolStripMenuItem
            // 
            this.editUnternehmenToolStripMenuItem.Name = "editUnternehmenToolStripMenuItem";
            this.editUnternehmenToolStripMenuItem.Size = new System.Drawing.Size(306, 22);
            this.editUnternehmenToolStripMenuItem.Text = "Unternehmen/Betriebsstätte bearbeiten";
            this.editUnternehmenToolStripMenuItem.Click += new System.EventHandler(this.editUnternehmenToolStripMenuItem_Click);
            // 
            // isMehrgemeindlichCheckBox
            // 
            this.isMehrgemeindlichCheckBox.AutoSize = true;
            this.isMehrgemeindlichCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.betriebsstaetteBindingSource, "Mehrgemeindlich", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.errorProvider.SetIconAlignment(this.isMehrgemeindlichCheckBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.isMehrgemeindlichCheckBox.Location = new System.Drawing.Point(107, 182);
            this.isMehrgemeindlichCheckBox.Name = "isMehrgemeindlichCheckBox";
            this.isMehrgemeindlichCheckBox.Size = new System.Drawing.Size(106, 17);
            this.isMehrgemeindlichCheckBox.TabIndex = 11;
            this.isMehrgemeindlichCheckBox.Text = "Mehrgemeindlich";
            this.isMehrgemeindlichCheckBox.UseVisualStyleBackColor = true;
            // 
            // betriebsstaetteBindingSource
            // 
            this.betriebsstaetteBindingSource.DataSource = typeof(DrariRia.Betriebsstaette);
            // 
            // isHauptbetriebsstaetteCheckBox
            // 
            this.isHauptbetriebsstaetteCheckBox.AutoSize = true;
            this.isHauptbetriebsstaetteCheckBox.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.betriebsstaetteBindingSource, "IsHauptbetriebsstaette", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.errorProvider.SetIconAlignment(this.isHauptbetriebsstaetteCheckBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.isHauptbetriebsstaetteCheckBox.Location = new System.Drawing.Point(107, 55);
            this.isHauptbetriebsstaetteCheckBox.Name = "isHauptbetriebsstaetteCheckBox";
            this.isHauptbetriebsstaetteCheckBox.Size = new System.Drawing.Size(118, 17);
            this.isHauptbetriebsstaetteCheckBox.TabIndex = 4;
            this.isHauptbetriebsstaetteCheckBox.Text = "Hauptbetriebsstätte";
            this.isHauptbetriebsstaetteCheckBox.UseVisualStyleBackColor = true;
            // 
            // kassenzeichenTextBox
            // 
            this.kassenzeichenTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.betriebsstaetteBindingSource, "Kassenzeichen", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.errorProvider.SetIconAlignment(this.kassenzeichenTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.kassenzeichenTextBox.Location = new System.Drawing.Point(107, 156);
            this.kassenzeichenTextBox.Name = "kassenzeichenTextBox";
            this.kassenzeichenTextBox.Size = new System.Drawing.Size(100, 20);
            this.kassenzeichenTextBox.TabIndex = 10;
            // 
            // kassenzeichenLabel
            // 
            this.kassenzeichenLabel.AutoSize = true;
            this.kassenzeichenLabel.Location = new System.Drawing.Point(2, 159);
            this.kassenzeichenLabel.Name = "kassenzeichenLabel";
            this.kassenzeichenLabel.Size = new System.Drawing.Size(79, 13);
            this.kassenzeichenLabel.TabIndex = 9;
            this.kassenzeichenLabel.Text = "Kassenzeichen";
            // 
            // unternehmenTextBox
            // 
            this.unternehmenTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.betriebsstaetteBindingSource, "Unternehmensbezeichnung", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.errorProvider.SetIconAlignment(this.unternehmenTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.unternehmenTextBox.Location = new System.Drawing.Point(107, 104);
            this.unternehmenTextBox.Name = "unternehmenTextBox";
            this.unternehmenTextBox.ReadOnly = true;
            this.unternehmenTextBox.Size = new System.Drawing.Size(204, 20);
            this.unternehmenTextBox.TabIndex = 8;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(2, 107);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(71, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "Unternehmen";
            // 
            // betriebsnummerTextBox
            // 
            this.betriebsnummerTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.betriebsstaetteBindingSource, "Betriebsnummer", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.errorProvider.SetIconAlignment(this.betriebsnummerTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.betriebsnummerTextBox.Location = new System.Drawing.Point(107, 78);
            this.betriebsnummerTextBox.Name = "betriebsnummerTextBox";
            this.betriebsnummerTextBox.Size = new System.Drawing.Size(100, 20);
            this.betriebsnummerTextBox.TabIndex = 6;
            // 
            // betriebsnummerLabel
            // 
            this.betriebsnummerLabel.AutoSize = true;
            this.betriebsnummerLabel.Location = new System.Drawing.Point(2, 81);
            this.betriebsnummerLabel.Name = "betriebsnummerLabel";
            this.betriebsnummerLabel.Size = new System.Drawing.Size(82, 13);
            this.betriebsnummerLabel.TabIndex = 5;
            this.betriebsnummerLabel.Text = "Betriebsnummer";
            // 
            // gueltigBisTextBox
            // 
            this.gueltigBisTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.betriebsstaetteBindingSource, "GueltigBisAsText", true));
            this.errorProvider.SetIconAlignment(this.gueltigBisTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.gueltigBisTextBox.Location = new System.Drawing.Point(107, 29);
            this.gueltigBisTextBox.Name = "gueltigBisTextBox";
            this.gueltigBisTextBox.Size = new System.Drawing.Size(100, 20);
            this.gueltigBisTextBox.TabIndex = 3;
            this.gueltigBisTextBox.Validated += new System.EventHandler(this.resetBetriebsstaetteBindingSource_Validated);
            // 
            // gueltigBisLabel
            // 
            this.gueltigBisLabel.AutoSize = true;
            this.gueltigBisLabel.Location = new System.Drawing.Point(2, 32);
            this.gueltigBisLabel.Name = "gueltigBisLabel";
            this.gueltigBisLabel.Size = new System.Drawing.Size(50, 13);
            this.gueltigBisLabel.TabIndex = 2;
            this.gueltigBisLabel.Text = "Gültig bis";
            // 
            // gueltigAbTextBox
            // 
            this.gueltigAbTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.betriebsstaetteBindingSource, "GueltigAbAsText", true));
            this.errorProvider.SetIconAlignment(this.gueltigAbTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.gueltigAbTextBox.Location = new System.Drawing.Point(107, 3);
            this.gueltigAbTextBox.Name = "gueltigAbTextBox";
            this.gueltigAbTextBox.Size = new System.Drawing.Size(100, 20);
            this.gueltigAbTextBox.TabIndex = 1;
            this.gueltigAbTextBox.Validated += new System.EventHandler(this.resetBetriebsstaetteBindingSource_Validated);
            // 
            // gueltigAbLabel
            // 
            this.gueltigAbLabel.AutoSize = true;
            this.gueltigAbLabel.Location = new System.Drawing.Point(2, 6);
            this.gueltigAbLabel.Name = "gueltigAbLabel";
            this.gueltigAbLabel.Size = new System.Drawing.Size(49, 13);
            this.gueltigAbLabel.TabIndex = 0;
            this.gueltigAbLabel.Text = "Gültig ab";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            this.errorProvider.DataSource = this.betriebsstaetteBindingSource;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(2, 133);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(55, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "Gemeinde";
            // 
            // gemeindeTextBox
            // 
            this.gemeindeTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.betriebsstaetteBindingSource, "Gemeinde", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.gemeindeTextBox.Location = new System.Drawing.Point(107, 130);
            this.gemeindeTextBox.Name = "gemeindeTextBox";
            this.gemeindeTextBox.ReadOnly = true;
            this.gemeindeTextBox.Size = new System.Drawing.Size(204, 20);
            this.gemeindeTextBox.TabIndex = 8;
            // 
            // editGemeindeButton
            // 
            this.editGemeindeButton.Location = new System.Drawing.Point(317, 128);
            this.editGemeindeButton.Name = "editGemeindeButton";
            this.editGemeindeButton.Size = new System.Drawing.Size(131, 23);
            this.editGemeindeButton.TabIndex = 14;
            this.editGemeindeButton.Text = "Hebesätze anzeigen";
            this.editGemeindeButton.UseVisualStyleBackColor = true;
            this.editGemeindeButton.Click += new System.EventHandler(this.editGemeindeButton_Click);
            // 
            // EditBetriebsstaetteControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.editGemeindeButton);
            this.Controls.Add(this.splitButton1);
            this.Controls.Add(this.isMehrgemeindlichCheckBox);
            this.Controls.Add(this.isHauptbetriebsstaetteCheckBox);
            this.Controls.Add(this.gueltigAbLabel);
            this.Controls.Add(this.kassenzeichenTextBox);
            this.Controls.Add(this.gueltigAbTextBox);
            this.Controls.Add(this.kassenzeichenLabel);
            this.Controls.Add(this.gueltigBisLabel);
            this.Controls.Add(this.gemeindeTextBox);
            this.Controls.Add(this.unternehmenTextBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.gueltigBisTextBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.betriebsnummerLabel);
            this.Controls.Add(this.betriebsnummerTextBox);
            this.Name = "EditBetriebsstaetteControl";
            this.Size = new System.Drawing.Size(562, 217);
            this.contextMenuStrip.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.betriebsstaetteBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox isMehrgemeindlichCheckBox;
        private System.Windows.Forms.CheckBox isHauptbetriebsstaetteCheckBox;
        private System.Windows.Forms.TextBox kassenzeichenTextBox;
        private System.Windows.Forms.Label kassenzeichenLabel;
        private System.Windows.Forms.TextBox betriebsnummerTextBox;
        private System.Windows.Forms.Label betriebsnummerLabel;
        private System.Windows.Forms.TextBox gueltigBisTextBox;
        private System.Windows.Forms.Label gueltigBisLabel;
        private System.Windows.Forms.TextBox gueltigAbTextBox;
        private System.Windows.Forms.Label gueltigAbLabel;
        private System.Windows.Forms.BindingSource betriebsstaetteBindingSource;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private Vallalia.Common.Controls.SplitButton splitButton1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem createUnternehmenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem selectUnternehmenToolStripMenuItem;
        private System.Windows.Forms.TextBox unternehmenTextBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ToolStripMenuItem editUnternehmenToolStripMenuItem;
        private System.Windows.Forms.Button editGemeindeButton;
        private System.Windows.Forms.TextBox gemeindeTextBox;
        private System.Windows.Forms.Label label2;
    }
}
