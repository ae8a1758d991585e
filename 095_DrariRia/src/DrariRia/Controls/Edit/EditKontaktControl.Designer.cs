namespace DrariRia.Controls.Edit
{
    partial class EditKontaktControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ComboBox artCb;
        private System.Windows.Forms.Label artLb;
        private System.Windows.Forms.TextBox nummerTxt;
        private System.Windows.Forms.Label nummerLb;
        private System.Windows.Forms.Label bemerkungLb;
        private System.Windows.Forms.TextBox bemerkungTxt;
        private System.Windows.Forms.CheckBox privatChk;
        private System.Windows.Forms.CheckBox standardChk;
        private System.Windows.Forms.BindingSource bindingSource;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.Panel artPanel;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label standardLb;
        private System.Windows.Forms.Label privatLb;
        private System.Windows.Forms.Label rundschreibenLabel;
        private System.Windows.Forms.CheckBox rundschreibenCheckBox;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.artCb = new System.Windows.Forms.ComboBox();
            this.artLb = new System.Windows.Forms.Label();
            this.nummerTxt = new System.Windows.Forms.TextBox();
            this.nummerLb = new System.Windows.Forms.Label();
            this.bemerkungLb = new System.Windows.Forms.Label();
            this.bemerkungTxt = new System.Windows.Forms.TextBox();
            this.privatChk = new System.Windows.Forms.CheckBox();
            this.standardChk = new System.Windows.Forms.CheckBox();
            this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.standardLb = new System.Windows.Forms.Label();
            this.privatLb = new System.Windows.Forms.Label();
            this.artPanel = new System.Windows.Forms.Panel();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.rundschreibenLabel = new System.Windows.Forms.Label();
            this.rundschreibenCheckBox = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.artPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // artCb
            // 
            this.artCb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.artCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.artCb.FormattingEnabled = true;
            this.errorProvider.SetIconAlignment(this.artCb, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.artCb.Location = new System.Drawing.Point(200, 3);
            this.artCb.Name = "artCb";
            this.artCb.Size = new System.Drawing.Size(51, 21);
            this.artCb.TabIndex = 1;
            this.artCb.SelectionChangeCommitted += new System.EventHandler(this.artCb_SelectionChangeCommitted);
            // 
            // artLb
            // 
            this.artLb.AutoSize = true;
            this.artLb.Location = new System.Drawing.Point(3, 6);
            this.artLb.Name = "artLb";
            this.artLb.Size = new System.Drawing.Size(20, 13);
            this.artLb.TabIndex = 0;
            this.artLb.Text = "Art";
            // 
            // nummerTxt
            // 
            this.nummerTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.errorProvider.SetIconAlignment(this.nummerTxt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.nummerTxt.Location = new System.Drawing.Point(200, 3);
            this.nummerTxt.MaxLength = 255;
            this.nummerTxt.Name = "nummerTxt";
            this.nummerTxt.Size = new System.Drawing.Size(51, 20);
            this.nummerTxt.TabIndex = 1;
            // 
            // nummerLb
            // 
            this.nummerLb.AutoSize = true;
            this.nummerLb.Location = new System.Drawing.Point(3, 6);
            this.nummerLb.Name = "nummerLb";
            this.nummerLb.Size = new System.Drawing.Size(46, 13);
            this.nummerLb.TabIndex = 0;
            this.nummerLb.Text = "Nummer";
            // 
            // bemerkungLb
            // 
            this.bemerkungLb.AutoSize = true;
            this.bemerkungLb.Location = new System.Drawing.Point(3, 32);
            this.bemerkungLb.Name = "bemerkungLb";
            this.bemerkungLb.Size = new System.Drawing.Size(61, 13);
            this.bemerkungLb.TabIndex = 2;
            this.bemerkungLb.Text = "Bemerkung";
            // 
            // bemerkungTxt
            // 
            this.bemerkungTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.errorProvider.SetIconAlignment(this.bemerkungTxt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.bemerkungTxt.Location = new System.Drawing.Point(200, 29);
            this.bemerkungTxt.MaxLength = 255;
            this.bemerkungTxt.Multiline = true;
            this.bemerkungTxt.Name = "bemerkungTxt";
            this.bemerkungTxt.Size = new System.Drawing.Size(51, 40);
            this.bemerkungTxt.TabIndex = 3;
            // 
            // privatChk
            // 
            this.privatChk.AutoSize = true;
            this.privatChk.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.errorProvider.SetIconAlignment(this.privatChk, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.privatChk.Location = new System.Drawing.Point(200, 78);
            this.privatChk.Margin = new System.Windows.Forms.Padding(0);
            this.privatChk.Name = "privatChk";
            this.privatChk.Size = new System.Drawing.Size(15, 14);
            this.privatChk.TabIndex = 4;
            this.privatChk.UseVisualStyleBackColor = true;
            // 
            // standardChk
            // 
            this.standardChk.AutoSize = true;
            this.standardChk.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.errorProvider.SetIconAlignment(this.standardChk, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.standardChk.Location = new System.Drawing.Point(200, 104);
            this.standardChk.Margin = new System.Windows.Forms.Padding(0);
            this.standardChk.Name = "standardChk";
            this.standardChk.Size = new System.Drawing.Size(15, 14);
            this.standardChk.TabIndex = 5;
            this.standardChk.UseVisualStyleBackColor = true;
            // 
            // bindingSource
            // 
            this.bindingSource.CurrentItemChanged += new System.EventHandler(this.bindingSource_CurrentItemChanged);
            // 
            // panel1
            // 
            this.panel1.AutoSize = true;
            this.panel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.artPanel);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 19);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(254, 171);
            this.panel1.TabIndex = 13;
            // 
            // panel2
            // 
            this.panel2.AutoSize = true;
            this.panel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel2.Controls.Add(this.rundschreibenLabel);
            this.panel2.Controls.Add(this.rundschreibenCheckBox);
            this.panel2.Controls.Add(this.standardLb);
            this.panel2.Controls.Add(this.privatLb);
            this.panel2.Controls.Add(this.nummerTxt);
            this.panel2.Controls.Add(this.nummerLb);
            this.panel2.Controls.Add(this.standardChk);
            this.panel2.Controls.Add(this.bemerkungTxt);
            this.panel2.Controls.Add(this.privatChk);
            this.panel2.Controls.Add(this.bemerkungLb);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 27);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(254, 144);
            this.panel2.TabIndex = 1;
            // 
            // standardLb
            // 
            this.standardLb.AutoSize = true;
            this.standardLb.Location = new System.Drawing.Point(3, 104);
            this.standardLb.Name = "standardLb";
            this.standardLb.Size = new System.Drawing.Size(50, 13);
            this.standardLb.TabIndex = 7;
            this.standardLb.Text = "Standard";
            // 
            // privatLb
            // 
            this.privatLb.AutoSize = true;
            this.privatLb.Location = new System.Drawing.Point(3, 78);
            this.privatLb.Name = "privatLb";
            this.privatLb.Size = new System.Drawing.Size(34, 13);
            this.privatLb.TabIndex = 6;
            this.privatLb.Text = "Privat";
            // 
            // artPanel
            // 
            this.artPanel.AutoSize = true;
            this.artPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.artPanel.Controls.Add(this.artCb);
            this.artPanel.Controls.Add(this.artLb);
            this.artPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.artPanel.Location = new System.Drawing.Point(0, 0);
            this.artPanel.Name = "artPanel";
            this.artPanel.Size = new System.Drawing.Size(254, 27);
            this.artPanel.TabIndex = 0;
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // rundschreibenLabel
            // 
            this.rundschreibenLabel.AutoSize = true;
            this.rundschreibenLabel.Location = new System.Drawing.Point(3, 130);
            this.rundschreibenLabel.Name = "rundschreibenLabel";
            this.rundschreibenLabel.Size = new System.Drawing.Size(79, 13);
            this.rundschreibenLabel.TabIndex = 9;
            this.rundschreibenLabel.Text = "Rundschreiben";
            // 
            // rundschreibenCheckBox
            // 
            this.rundschreibenCheckBox.AutoSize = true;
            this.rundschreibenCheckBox.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.errorProvider.SetIconAlignment(this.rundschreibenCheckBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.rundschreibenCheckBox.Location = new System.Drawing.Point(200, 130);
            this.rundschreibenCheckBox.Margin = new System.Windows.Forms.Padding(0);
            this.rundschreibenCheckBox.Name = "rundschreibenCheckBox";
            this.rundschreibenCheckBox.Size = new System.Drawing.Size(15, 14);
            this.rundschreibenCheckBox.TabIndex = 8;
            this.rundschreibenCheckBox.UseVisualStyleBackColor = true;
            // 
            // EditKontaktControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.panel1);
            this.MinimumSize = new System.Drawing.Size(254, 0);
            this.Name = "EditKontaktControl";
            this.Size = new System.Drawing.Size(254, 190);
            this.Text = "Kommunikationsverbindung";
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.artPanel.ResumeLayout(false);
            this.artPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
