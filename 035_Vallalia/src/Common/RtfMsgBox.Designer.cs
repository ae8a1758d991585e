namespace Vallalia.Common
{
    partial class RtfMsgBox
    {
        private System.ComponentModel.IContainer components;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RtfMsgBox));
            this.retryButton = new System.Windows.Forms.Button();
            this.ignoreButton = new System.Windows.Forms.Button();
            this.rtfTextBox = new System.Windows.Forms.RichTextBox();
            this.iconBox = new System.Windows.Forms.PictureBox();
            this.abortButton = new System.Windows.Forms.Button();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.okButton = new System.Windows.Forms.Button();
            this.yesButton = new System.Windows.Forms.Button();
            this.noButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.iconBox)).BeginInit();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // retryButton
            // 
            this.retryButton.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.retryButton.DialogResult = System.Windows.Forms.DialogResult.Retry;
            this.retryButton.Location = new System.Drawing.Point(84, 12);
            this.retryButton.Name = "retryButton";
            this.retryButton.Size = new System.Drawing.Size(75, 23);
            this.retryButton.TabIndex = 2;
            this.retryButton.Text = "&Wiederholen";
            this.retryButton.UseVisualStyleBackColor = true;
            this.retryButton.Visible = false;
            // 
            // ignoreButton
            // 
            this.ignoreButton.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.ignoreButton.DialogResult = System.Windows.Forms.DialogResult.Ignore;
            this.ignoreButton.Location = new System.Drawing.Point(165, 12);
            this.ignoreButton.Name = "ignoreButton";
            this.ignoreButton.Size = new System.Drawing.Size(75, 23);
            this.ignoreButton.TabIndex = 3;
            this.ignoreButton.Text = "&Ignorieren";
            this.ignoreButton.UseVisualStyleBackColor = true;
            this.ignoreButton.Visible = false;
            // 
            // rtfTextBox
            // 
            this.rtfTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rtfTextBox.BackColor = System.Drawing.SystemColors.Control;
            this.rtfTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtfTextBox.Location = new System.Drawing.Point(50, 12);
            this.rtfTextBox.MinimumSize = new System.Drawing.Size(198, 38);
            this.rtfTextBox.Name = "rtfTextBox";
            this.rtfTextBox.ReadOnly = true;
            this.rtfTextBox.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.rtfTextBox.Size = new System.Drawing.Size(504, 164);
            this.rtfTextBox.TabIndex = 5;
            this.rtfTextBox.TabStop = false;
            this.rtfTextBox.Text = "Hier komt die Meldung\nMit mehrere Zeilen";
            this.rtfTextBox.WordWrap = false;
            // 
            // iconBox
            // 
            this.iconBox.Image = ((System.Drawing.Image)(resources.GetObject("iconBox.Image")));
            this.iconBox.Location = new System.Drawing.Point(12, 12);
            this.iconBox.Name = "iconBox";
            this.iconBox.Size = new System.Drawing.Size(32, 32);
            this.iconBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.iconBox.TabIndex = 6;
            this.iconBox.TabStop = false;
            // 
            // abortButton
            // 
            this.abortButton.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.abortButton.DialogResult = System.Windows.Forms.DialogResult.Abort;
            this.abortButton.Location = new System.Drawing.Point(3, 12);
            this.abortButton.Name = "abortButton";
            this.abortButton.Size = new System.Drawing.Size(75, 23);
            this.abortButton.TabIndex = 7;
            this.abortButton.Text = "A&bbrechen";
            this.abortButton.UseVisualStyleBackColor = true;
            this.abortButton.Visible = false;
            // 
            // buttonPanel
            // 
            this.buttonPanel.BackColor = System.Drawing.SystemColors.ControlLight;
            this.buttonPanel.Controls.Add(this.okButton);
            this.buttonPanel.Controls.Add(this.yesButton);
            this.buttonPanel.Controls.Add(this.noButton);
            this.buttonPanel.Controls.Add(this.cancelButton);
            this.buttonPanel.Controls.Add(this.abortButton);
            this.buttonPanel.Controls.Add(this.retryButton);
            this.buttonPanel.Controls.Add(this.ignoreButton);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonPanel.Location = new System.Drawing.Point(0, 182);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new System.Drawing.Size(566, 47);
            this.buttonPanel.TabIndex = 8;
            this.buttonPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.ButtonPanel_Paint);
            // 
            // okButton
            // 
            this.okButton.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(246, 12);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 11;
            this.okButton.Text = "O&k";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Visible = false;
            // 
            // yesButton
            // 
            this.yesButton.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.yesButton.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.yesButton.Location = new System.Drawing.Point(327, 12);
            this.yesButton.Name = "yesButton";
            this.yesButton.Size = new System.Drawing.Size(75, 23);
            this.yesButton.TabIndex = 8;
            this.yesButton.Text = "&Ja";
            this.yesButton.UseVisualStyleBackColor = true;
            this.yesButton.Visible = false;
            // 
            // noButton
            // 
            this.noButton.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.noButton.DialogResult = System.Windows.Forms.DialogResult.No;
            this.noButton.Location = new System.Drawing.Point(408, 12);
            this.noButton.Name = "noButton";
            this.noButton.Size = new System.Drawing.Size(75, 23);
            this.noButton.TabIndex = 9;
            this.noButton.Text = "&Nein";
            this.noButton.UseVisualStyleBackColor = true;
            this.noButton.Visible = false;
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(489, 12);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 10;
            this.cancelButton.Text = "Abbrechen";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Visible = false;
            // 
            // RtfMsgBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(566, 229);
            this.Controls.Add(this.buttonPanel);
            this.Controls.Add(this.iconBox);
            this.Controls.Add(this.rtfTextBox);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(266, 126);
            this.Name = "RtfMsgBox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "RtfMsgBox";
            ((System.ComponentModel.ISupportInitialize)(this.iconBox)).EndInit();
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button retryButton;
        private System.Windows.Forms.Button ignoreButton;
        private System.Windows.Forms.RichTextBox rtfTextBox;
        private System.Windows.Forms.PictureBox iconBox;
        private System.Windows.Forms.Button abortButton;
        private System.Windows.Forms.Panel buttonPanel;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button yesButton;
        private System.Windows.Forms.Button noButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
