namespace Vallalia.Kanzlei.Text.Dialogs
{
    partial class ReplaceDialog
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.weitersuchenBn = new System.Windows.Forms.Button();
            this.suchTextTxt = new System.Windows.Forms.TextBox();
            this.ersetzenBn = new System.Windows.Forms.Button();
            this.alleErsetzenBn = new System.Windows.Forms.Button();
            this.abbrechenBn = new System.Windows.Forms.Button();
            this.ersetzTextTxt = new System.Windows.Forms.TextBox();
            this.suchTextLb = new System.Windows.Forms.Label();
            this.ersetzTextLb = new System.Windows.Forms.Label();
            this.matchCaseChk = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // weitersuchenBn
            // 
            this.weitersuchenBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.weitersuchenBn.Location = new System.Drawing.Point(323, 12);
            this.weitersuchenBn.Name = "weitersuchenBn";
            this.weitersuchenBn.Size = new System.Drawing.Size(102, 23);
            this.weitersuchenBn.TabIndex = 5;
            this.weitersuchenBn.Text = "&Weitersuchen";
            this.weitersuchenBn.UseVisualStyleBackColor = true;
            this.weitersuchenBn.Click += new System.EventHandler(this.weitersuchenBn_Click);
            // 
            // suchTextTxt
            // 
            this.suchTextTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.suchTextTxt.Location = new System.Drawing.Point(92, 14);
            this.suchTextTxt.Name = "suchTextTxt";
            this.suchTextTxt.Size = new System.Drawing.Size(225, 20);
            this.suchTextTxt.TabIndex = 1;
            this.suchTextTxt.TextChanged += new System.EventHandler(this.suchTextTxt_TextChanged);
            // 
            // ersetzenBn
            // 
            this.ersetzenBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ersetzenBn.Location = new System.Drawing.Point(323, 41);
            this.ersetzenBn.Name = "ersetzenBn";
            this.ersetzenBn.Size = new System.Drawing.Size(102, 23);
            this.ersetzenBn.TabIndex = 6;
            this.ersetzenBn.Text = "&Ersetzen";
            this.ersetzenBn.UseVisualStyleBackColor = true;
            this.ersetzenBn.Click += new System.EventHandler(this.ersetzenBn_Click);
            // 
            // alleErsetzenBn
            // 
            this.alleErsetzenBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.alleErsetzenBn.Location = new System.Drawing.Point(323, 70);
            this.alleErsetzenBn.Name = "alleErsetzenBn";
            this.alleErsetzenBn.Size = new System.Drawing.Size(102, 23);
            this.alleErsetzenBn.TabIndex = 7;
            this.alleErsetzenBn.Text = "A&lle ersetzen";
            this.alleErsetzenBn.UseVisualStyleBackColor = true;
            this.alleErsetzenBn.Click += new System.EventHandler(this.alleErsetzenBn_Click);
            // 
            // abbrechenBn
            // 
            this.abbrechenBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.abbrechenBn.Location = new System.Drawing.Point(323, 99);
            this.abbrechenBn.Name = "abbrechenBn";
            this.abbrechenBn.Size = new System.Drawing.Size(102, 23);
            this.abbrechenBn.TabIndex = 8;
            this.abbrechenBn.Text = "Abbrechen";
            this.abbrechenBn.UseVisualStyleBackColor = true;
            this.abbrechenBn.Click += new System.EventHandler(this.abbrechenBn_Click);
            // 
            // ersetzTextTxt
            // 
            this.ersetzTextTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ersetzTextTxt.Location = new System.Drawing.Point(92, 43);
            this.ersetzTextTxt.Name = "ersetzTextTxt";
            this.ersetzTextTxt.Size = new System.Drawing.Size(225, 20);
            this.ersetzTextTxt.TabIndex = 3;
            // 
            // suchTextLb
            // 
            this.suchTextLb.AutoSize = true;
            this.suchTextLb.Location = new System.Drawing.Point(12, 17);
            this.suchTextLb.Name = "suchTextLb";
            this.suchTextLb.Size = new System.Drawing.Size(74, 13);
            this.suchTextLb.TabIndex = 0;
            this.suchTextLb.Text = "Suchen nach:";
            // 
            // ersetzTextLb
            // 
            this.ersetzTextLb.AutoSize = true;
            this.ersetzTextLb.Location = new System.Drawing.Point(12, 46);
            this.ersetzTextLb.Name = "ersetzTextLb";
            this.ersetzTextLb.Size = new System.Drawing.Size(67, 13);
            this.ersetzTextLb.TabIndex = 2;
            this.ersetzTextLb.Text = "Ersetzen mit:";
            // 
            // matchCaseChk
            // 
            this.matchCaseChk.AutoSize = true;
            this.matchCaseChk.Checked = true;
            this.matchCaseChk.CheckState = System.Windows.Forms.CheckState.Checked;
            this.matchCaseChk.Location = new System.Drawing.Point(92, 103);
            this.matchCaseChk.Name = "matchCaseChk";
            this.matchCaseChk.Size = new System.Drawing.Size(180, 17);
            this.matchCaseChk.TabIndex = 4;
            this.matchCaseChk.Text = "Groß-/Kleins&chreibung beachten";
            this.matchCaseChk.UseVisualStyleBackColor = true;
            // 
            // ReplaceDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(437, 145);
            this.Controls.Add(this.matchCaseChk);
            this.Controls.Add(this.ersetzTextLb);
            this.Controls.Add(this.suchTextLb);
            this.Controls.Add(this.ersetzTextTxt);
            this.Controls.Add(this.abbrechenBn);
            this.Controls.Add(this.alleErsetzenBn);
            this.Controls.Add(this.ersetzenBn);
            this.Controls.Add(this.suchTextTxt);
            this.Controls.Add(this.weitersuchenBn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ReplaceDialog";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Ersetzen";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button weitersuchenBn;
        private System.Windows.Forms.TextBox suchTextTxt;
        private System.Windows.Forms.Button ersetzenBn;
        private System.Windows.Forms.Button alleErsetzenBn;
        private System.Windows.Forms.Button abbrechenBn;
        private System.Windows.Forms.TextBox ersetzTextTxt;
        private System.Windows.Forms.Label suchTextLb;
        private System.Windows.Forms.Label ersetzTextLb;
        private System.Windows.Forms.CheckBox matchCaseChk;
    }
}
