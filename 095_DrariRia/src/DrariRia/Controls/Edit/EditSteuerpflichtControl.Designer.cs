namespace DrariRia.Controls.Edit {
    partial class EditSteuerpflichtControl {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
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
            this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.steuernummerTxt = new System.Windows.Forms.TextBox();
            this.stNrLb = new System.Windows.Forms.Label();
            this.finanzamtBn = new System.Windows.Forms.Button();
            this.finanzamtTxt = new System.Windows.Forms.TextBox();
            this.finanzamtLb = new System.Windows.Forms.Label();
            this.gemeindeTxt = new System.Windows.Forms.TextBox();
            this.gemeindeBn = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.neuChk = new System.Windows.Forms.CheckBox();
            this.neuLb = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.unternehmenPanel = new System.Windows.Forms.Panel();
            this.grosskundeChk = new System.Windows.Forms.CheckBox();
            this.grossKdLabel = new System.Windows.Forms.Label();
            this.kassenzeichenTxt = new System.Windows.Forms.TextBox();
            this.gemeindeLb = new System.Windows.Forms.Label();
            this.kassenzeichenLb = new System.Windows.Forms.Label();
            this.faPanelpanel = new System.Windows.Forms.Panel();
            this.vdbFinanzamtPictureBox = new System.Windows.Forms.PictureBox();
            this.vdbStNrPictureBox = new System.Windows.Forms.PictureBox();
            this.finSbTelTxt = new System.Windows.Forms.TextBox();
            this.finSbTelLb = new System.Windows.Forms.Label();
            this.finSbNameTxt = new System.Windows.Forms.TextBox();
            this.finSbNameLb = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.unternehmenPanel.SuspendLayout();
            this.faPanelpanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vdbFinanzamtPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.vdbStNrPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.CurrentItemChanged += new System.EventHandler(this.bindingSource_CurrentItemChanged);
            // 
            // steuernummerTxt
            // 
            this.steuernummerTxt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.errorProvider.SetIconAlignment(this.steuernummerTxt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.steuernummerTxt.Location = new System.Drawing.Point(200, 31);
            this.steuernummerTxt.MaxLength = 13;
            this.steuernummerTxt.Name = "steuernummerTxt";
            this.steuernummerTxt.Size = new System.Drawing.Size(187, 20);
            this.steuernummerTxt.TabIndex = 4;
            this.steuernummerTxt.Validated += new System.EventHandler(this.steuernummerTxt_Validated);
            // 
            // stNrLb
            // 
            this.stNrLb.AutoSize = true;
            this.stNrLb.Location = new System.Drawing.Point(3, 34);
            this.stNrLb.Name = "stNrLb";
            this.stNrLb.Size = new System.Drawing.Size(75, 13);
            this.stNrLb.TabIndex = 3;
            this.stNrLb.Text = "Steuernummer";
            // 
            // finanzamtBn
            // 
            this.finanzamtBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.finanzamtBn.Location = new System.Drawing.Point(357, 3);
            this.finanzamtBn.Name = "finanzamtBn";
            this.finanzamtBn.Size = new System.Drawing.Size(30, 23);
            this.finanzamtBn.TabIndex = 2;
            this.finanzamtBn.Text = "...";
            this.finanzamtBn.UseVisualStyleBackColor = true;
            this.finanzamtBn.Click += new System.EventHandler(this.finanzamtBn_Click);
            // 
            // finanzamtTxt
            // 
            this.finanzamtTxt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.errorProvider.SetIconAlignment(this.finanzamtTxt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.finanzamtTxt.Location = new System.Drawing.Point(200, 5);
            this.finanzamtTxt.Name = "finanzamtTxt";
            this.finanzamtTxt.ReadOnly = true;
            this.finanzamtTxt.Size = new System.Drawing.Size(151, 20);
            this.finanzamtTxt.TabIndex = 1;
            this.finanzamtTxt.TabStop = false;
            // 
            // finanzamtLb
            // 
            this.finanzamtLb.AutoSize = true;
            this.finanzamtLb.Location = new System.Drawing.Point(3, 8);
            this.finanzamtLb.Name = "finanzamtLb";
            this.finanzamtLb.Size = new System.Drawing.Size(55, 13);
            this.finanzamtLb.TabIndex = 0;
            this.finanzamtLb.Text = "Finanzamt";
            // 
            // gemeindeTxt
            // 
            this.gemeindeTxt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.errorProvider.SetIconAlignment(this.gemeindeTxt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.gemeindeTxt.Location = new System.Drawing.Point(200, 2);
            this.gemeindeTxt.Name = "gemeindeTxt";
            this.gemeindeTxt.ReadOnly = true;
            this.gemeindeTxt.Size = new System.Drawing.Size(151, 20);
            this.gemeindeTxt.TabIndex = 1;
            this.gemeindeTxt.TabStop = false;
            // 
            // gemeindeBn
            // 
            this.gemeindeBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.gemeindeBn.Location = new System.Drawing.Point(357, 0);
            this.gemeindeBn.Name = "gemeindeBn";
            this.gemeindeBn.Size = new System.Drawing.Size(30, 23);
            this.gemeindeBn.TabIndex = 2;
            this.gemeindeBn.Text = "...";
            this.gemeindeBn.UseVisualStyleBackColor = true;
            this.gemeindeBn.Click += new System.EventHandler(this.gemeindeBn_Click);
            // 
            // panel1
            // 
            this.panel1.AutoSize = true;
            this.panel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Controls.Add(this.unternehmenPanel);
            this.panel1.Controls.Add(this.faPanelpanel);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 19);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(390, 248);
            this.panel1.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.neuChk);
            this.panel2.Controls.Add(this.neuLb);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 176);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(390, 20);
            this.panel2.TabIndex = 2;
            // 
            // neuChk
            // 
            this.neuChk.AutoSize = true;
            this.neuChk.Location = new System.Drawing.Point(200, 3);
            this.neuChk.Margin = new System.Windows.Forms.Padding(0);
            this.neuChk.Name = "neuChk";
            this.neuChk.Size = new System.Drawing.Size(15, 14);
            this.neuChk.TabIndex = 1;
            this.neuChk.UseVisualStyleBackColor = true;
            this.neuChk.CheckedChanged += new System.EventHandler(this.neuChk_CheckedChanged);
            // 
            // neuLb
            // 
            this.neuLb.AutoSize = true;
            this.neuLb.Location = new System.Drawing.Point(3, 3);
            this.neuLb.Name = "neuLb";
            this.neuLb.Size = new System.Drawing.Size(176, 13);
            this.neuLb.TabIndex = 0;
            this.neuLb.Text = "Neubeantragung der Steuernummer";
            // 
            // panel3
            // 
            this.panel3.AutoSize = true;
            this.panel3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 176);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(390, 0);
            this.panel3.TabIndex = 2;
            // 
            // unternehmenPanel
            // 
            this.unternehmenPanel.Controls.Add(this.grosskundeChk);
            this.unternehmenPanel.Controls.Add(this.grossKdLabel);
            this.unternehmenPanel.Controls.Add(this.gemeindeTxt);
            this.unternehmenPanel.Controls.Add(this.gemeindeBn);
            this.unternehmenPanel.Controls.Add(this.kassenzeichenTxt);
            this.unternehmenPanel.Controls.Add(this.gemeindeLb);
            this.unternehmenPanel.Controls.Add(this.kassenzeichenLb);
            this.unternehmenPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.unternehmenPanel.Location = new System.Drawing.Point(0, 108);
            this.unternehmenPanel.Name = "unternehmenPanel";
            this.unternehmenPanel.Size = new System.Drawing.Size(390, 68);
            this.unternehmenPanel.TabIndex = 1;
            // 
            // grosskundeChk
            // 
            this.grosskundeChk.AutoSize = true;
            this.grosskundeChk.Location = new System.Drawing.Point(200, 51);
            this.grosskundeChk.Margin = new System.Windows.Forms.Padding(0);
            this.grosskundeChk.Name = "grosskundeChk";
            this.grosskundeChk.Size = new System.Drawing.Size(15, 14);
            this.grosskundeChk.TabIndex = 6;
            this.grosskundeChk.UseVisualStyleBackColor = true;
            // 
            // grossKdLabel
            // 
            this.grossKdLabel.AutoSize = true;
            this.grossKdLabel.Location = new System.Drawing.Point(3, 51);
            this.grossKdLabel.Name = "grossKdLabel";
            this.grossKdLabel.Size = new System.Drawing.Size(60, 13);
            this.grossKdLabel.TabIndex = 5;
            this.grossKdLabel.Text = "Großkunde";
            // 
            // kassenzeichenTxt
            // 
            this.kassenzeichenTxt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.errorProvider.SetIconAlignment(this.kassenzeichenTxt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.kassenzeichenTxt.Location = new System.Drawing.Point(200, 28);
            this.kassenzeichenTxt.MaxLength = 50;
            this.kassenzeichenTxt.Name = "kassenzeichenTxt";
            this.kassenzeichenTxt.Size = new System.Drawing.Size(187, 20);
            this.kassenzeichenTxt.TabIndex = 4;
            // 
            // gemeindeLb
            // 
            this.gemeindeLb.AutoSize = true;
            this.gemeindeLb.Location = new System.Drawing.Point(3, 5);
            this.gemeindeLb.Name = "gemeindeLb";
            this.gemeindeLb.Size = new System.Drawing.Size(55, 13);
            this.gemeindeLb.TabIndex = 0;
            this.gemeindeLb.Text = "Gemeinde";
            // 
            // kassenzeichenLb
            // 
            this.kassenzeichenLb.AutoSize = true;
            this.kassenzeichenLb.Location = new System.Drawing.Point(3, 31);
            this.kassenzeichenLb.Name = "kassenzeichenLb";
            this.kassenzeichenLb.Size = new System.Drawing.Size(79, 13);
            this.kassenzeichenLb.TabIndex = 3;
            this.kassenzeichenLb.Text = "Kassenzeichen";
            // 
            // faPanelpanel
            // 
            this.faPanelpanel.Controls.Add(this.vdbFinanzamtPictureBox);
            this.faPanelpanel.Controls.Add(this.vdbStNrPictureBox);
            this.faPanelpanel.Controls.Add(this.finSbTelTxt);
            this.faPanelpanel.Controls.Add(this.finSbTelLb);
            this.faPanelpanel.Controls.Add(this.finSbNameTxt);
            this.faPanelpanel.Controls.Add(this.finSbNameLb);
            this.faPanelpanel.Controls.Add(this.finanzamtBn);
            this.faPanelpanel.Controls.Add(this.finanzamtLb);
            this.faPanelpanel.Controls.Add(this.steuernummerTxt);
            this.faPanelpanel.Controls.Add(this.stNrLb);
            this.faPanelpanel.Controls.Add(this.finanzamtTxt);
            this.faPanelpanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.faPanelpanel.Location = new System.Drawing.Point(0, 0);
            this.faPanelpanel.Name = "faPanelpanel";
            this.faPanelpanel.Size = new System.Drawing.Size(390, 108);
            this.faPanelpanel.TabIndex = 0;
            // 
            // vdbFinanzamtPictureBox
            // 
            this.vdbFinanzamtPictureBox.Image = global::Vallalia.Properties.Resources.vdb;
            this.vdbFinanzamtPictureBox.Location = new System.Drawing.Point(59, 8);
            this.vdbFinanzamtPictureBox.Name = "vdbFinanzamtPictureBox";
            this.vdbFinanzamtPictureBox.Size = new System.Drawing.Size(11, 11);
            this.vdbFinanzamtPictureBox.TabIndex = 3;
            this.vdbFinanzamtPictureBox.TabStop = false;
            this.toolTip.SetToolTip(this.vdbFinanzamtPictureBox, "Vollmachtsdatenbank relevant");
            // 
            // vdbStNrPictureBox
            // 
            this.vdbStNrPictureBox.Image = global::Vallalia.Properties.Resources.vdb;
            this.vdbStNrPictureBox.Location = new System.Drawing.Point(79, 34);
            this.vdbStNrPictureBox.Name = "vdbStNrPictureBox";
            this.vdbStNrPictureBox.Size = new System.Drawing.Size(11, 11);
            this.vdbStNrPictureBox.TabIndex = 11;
            this.vdbStNrPictureBox.TabStop = false;
            this.toolTip.SetToolTip(this.vdbStNrPictureBox, "Vollmachtsdatenbank relevant");
            // 
            // finSbTelTxt
            // 
            this.finSbTelTxt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.errorProvider.SetIconAlignment(this.finSbTelTxt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.finSbTelTxt.Location = new System.Drawing.Point(200, 83);
            this.finSbTelTxt.MaxLength = 20;
            this.finSbTelTxt.Name = "finSbTelTxt";
            this.finSbTelTxt.Size = new System.Drawing.Size(187, 20);
            this.finSbTelTxt.TabIndex = 8;
            // 
            // finSbTelLb
            // 
            this.finSbTelLb.AutoSize = true;
            this.finSbTelLb.Location = new System.Drawing.Point(3, 86);
            this.finSbTelLb.Name = "finSbTelLb";
            this.finSbTelLb.Size = new System.Drawing.Size(113, 13);
            this.finSbTelLb.TabIndex = 7;
            this.finSbTelLb.Text = "Finanzamt Sb. Telefon";
            // 
            // finSbNameTxt
            // 
            this.finSbNameTxt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.errorProvider.SetIconAlignment(this.finSbNameTxt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.finSbNameTxt.Location = new System.Drawing.Point(200, 57);
            this.finSbNameTxt.Name = "finSbNameTxt";
            this.finSbNameTxt.Size = new System.Drawing.Size(187, 20);
            this.finSbNameTxt.TabIndex = 6;
            // 
            // finSbNameLb
            // 
            this.finSbNameLb.AutoSize = true;
            this.finSbNameLb.Location = new System.Drawing.Point(3, 60);
            this.finSbNameLb.Name = "finSbNameLb";
            this.finSbNameLb.Size = new System.Drawing.Size(130, 13);
            this.finSbNameLb.TabIndex = 5;
            this.finSbNameLb.Text = "Finanzamt Sachbearbeiter";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // EditSteuerpflichtControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.MinimumSize = new System.Drawing.Size(300, 176);
            this.Name = "EditSteuerpflichtControl";
            this.Size = new System.Drawing.Size(390, 267);
            this.Text = "Steuerpflicht";
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.unternehmenPanel.ResumeLayout(false);
            this.unternehmenPanel.PerformLayout();
            this.faPanelpanel.ResumeLayout(false);
            this.faPanelpanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vdbFinanzamtPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.vdbStNrPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
         }
        #endregion
        private System.Windows.Forms.BindingSource bindingSource;
        private System.Windows.Forms.TextBox steuernummerTxt;
        private System.Windows.Forms.Label stNrLb;
        private System.Windows.Forms.Button finanzamtBn;
        private System.Windows.Forms.TextBox finanzamtTxt;
        private System.Windows.Forms.Label finanzamtLb;
        private System.Windows.Forms.TextBox gemeindeTxt;
        private System.Windows.Forms.Button gemeindeBn;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label gemeindeLb;
        private System.Windows.Forms.TextBox kassenzeichenTxt;
        private System.Windows.Forms.Label kassenzeichenLb;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.CheckBox grosskundeChk;
        private System.Windows.Forms.Label grossKdLabel;
        private System.Windows.Forms.Panel unternehmenPanel;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel faPanelpanel;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.CheckBox neuChk;
        private System.Windows.Forms.Label neuLb;
        private System.Windows.Forms.TextBox finSbTelTxt;
        private System.Windows.Forms.Label finSbTelLb;
        private System.Windows.Forms.TextBox finSbNameTxt;
        private System.Windows.Forms.Label finSbNameLb;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.PictureBox vdbFinanzamtPictureBox;
        private System.Windows.Forms.PictureBox vdbStNrPictureBox;
    }
}
