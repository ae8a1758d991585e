namespace Vallalia.Rechnungswesen.Anlag
{
    partial class AfaTeilabgangDialog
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
            this.buchwertSbBwValueTextBox = new System.Windows.Forms.TextBox();
            this.buchwertBwSbLabel = new System.Windows.Forms.Label();
            this.ahkSbValueTextBox = new System.Windows.Forms.TextBox();
            this.buchwertEditTextBox = new System.Windows.Forms.TextBox();
            this.buchwertLabel = new System.Windows.Forms.Label();
            this.abgangsMonatCheckBox = new System.Windows.Forms.CheckBox();
            this.ahkEditBetragTextBox = new System.Windows.Forms.TextBox();
            this.ahkEditBetragLabel = new System.Windows.Forms.Label();
            this.ahkEditProzTextBox = new System.Windows.Forms.TextBox();
            this.sbGroupBox = new System.Windows.Forms.GroupBox();
            this.ahkSbLabel = new System.Windows.Forms.Label();
            this.ahkHbLabel = new System.Windows.Forms.Label();
            this.ahkHbValueTextBox = new System.Windows.Forms.TextBox();
            this.ahkProzLabel = new System.Windows.Forms.Label();
            this.buchwertHbBegWJValueTextBox = new System.Windows.Forms.TextBox();
            this.hbGroupBox = new System.Windows.Forms.GroupBox();
            this.buchwertBwHbLabel = new System.Windows.Forms.Label();
            this.editGroupBox = new System.Windows.Forms.GroupBox();
            this.okButton = new System.Windows.Forms.Button();
            this.abbrechenButton = new System.Windows.Forms.Button();
            this.sbGroupBox.SuspendLayout();
            this.hbGroupBox.SuspendLayout();
            this.editGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // buchwertSbBwValueTextBox
            // 
            this.buchwertSbBwValueTextBox.Location = new System.Drawing.Point(64, 45);
            this.buchwertSbBwValueTextBox.Name = "buchwertSbBwValueTextBox";
            this.buchwertSbBwValueTextBox.ReadOnly = true;
            this.buchwertSbBwValueTextBox.Size = new System.Drawing.Size(101, 20);
            this.buchwertSbBwValueTextBox.TabIndex = 13;
            this.buchwertSbBwValueTextBox.TabStop = false;
            // 
            // buchwertBwSbLabel
            // 
            this.buchwertBwSbLabel.AutoSize = true;
            this.buchwertBwSbLabel.Location = new System.Drawing.Point(6, 48);
            this.buchwertBwSbLabel.Name = "buchwertBwSbLabel";
            this.buchwertBwSbLabel.Size = new System.Drawing.Size(52, 13);
            this.buchwertBwSbLabel.TabIndex = 12;
            this.buchwertBwSbLabel.Text = "Buchwert";
            // 
            // ahkSbValueTextBox
            // 
            this.ahkSbValueTextBox.Location = new System.Drawing.Point(64, 19);
            this.ahkSbValueTextBox.Name = "ahkSbValueTextBox";
            this.ahkSbValueTextBox.ReadOnly = true;
            this.ahkSbValueTextBox.Size = new System.Drawing.Size(101, 20);
            this.ahkSbValueTextBox.TabIndex = 4;
            this.ahkSbValueTextBox.TabStop = false;
            // 
            // buchwertEditTextBox
            // 
            this.buchwertEditTextBox.Location = new System.Drawing.Point(63, 72);
            this.buchwertEditTextBox.Name = "buchwertEditTextBox";
            this.buchwertEditTextBox.Size = new System.Drawing.Size(101, 20);
            this.buchwertEditTextBox.TabIndex = 2;
            this.buchwertEditTextBox.Leave += new System.EventHandler(this.buchwertEditTextBox_Leave);
            // 
            // buchwertLabel
            // 
            this.buchwertLabel.AutoSize = true;
            this.buchwertLabel.Location = new System.Drawing.Point(6, 75);
            this.buchwertLabel.Name = "buchwertLabel";
            this.buchwertLabel.Size = new System.Drawing.Size(45, 13);
            this.buchwertLabel.TabIndex = 19;
            this.buchwertLabel.Text = "BW in €";
            // 
            // abgangsMonatCheckBox
            // 
            this.abgangsMonatCheckBox.AutoSize = true;
            this.abgangsMonatCheckBox.Checked = true;
            this.abgangsMonatCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.abgangsMonatCheckBox.Location = new System.Drawing.Point(9, 114);
            this.abgangsMonatCheckBox.Name = "abgangsMonatCheckBox";
            this.abgangsMonatCheckBox.Size = new System.Drawing.Size(199, 17);
            this.abgangsMonatCheckBox.TabIndex = 3;
            this.abgangsMonatCheckBox.Text = "Monat des Abgangs berücksichtigen";
            this.abgangsMonatCheckBox.UseVisualStyleBackColor = true;
            // 
            // ahkEditBetragTextBox
            // 
            this.ahkEditBetragTextBox.Location = new System.Drawing.Point(63, 45);
            this.ahkEditBetragTextBox.Name = "ahkEditBetragTextBox";
            this.ahkEditBetragTextBox.Size = new System.Drawing.Size(101, 20);
            this.ahkEditBetragTextBox.TabIndex = 1;
            this.ahkEditBetragTextBox.Leave += new System.EventHandler(this.ahkEditBetragTextBox_Leave);
            // 
            // ahkEditBetragLabel
            // 
            this.ahkEditBetragLabel.AutoSize = true;
            this.ahkEditBetragLabel.Location = new System.Drawing.Point(6, 48);
            this.ahkEditBetragLabel.Name = "ahkEditBetragLabel";
            this.ahkEditBetragLabel.Size = new System.Drawing.Size(49, 13);
            this.ahkEditBetragLabel.TabIndex = 14;
            this.ahkEditBetragLabel.Text = "AHK in €";
            // 
            // ahkEditProzTextBox
            // 
            this.ahkEditProzTextBox.Location = new System.Drawing.Point(63, 19);
            this.ahkEditProzTextBox.Name = "ahkEditProzTextBox";
            this.ahkEditProzTextBox.Size = new System.Drawing.Size(101, 20);
            this.ahkEditProzTextBox.TabIndex = 0;
            this.ahkEditProzTextBox.Leave += new System.EventHandler(this.ahkEditProzTextBox_Leave);
            // 
            // sbGroupBox
            // 
            this.sbGroupBox.Controls.Add(this.buchwertSbBwValueTextBox);
            this.sbGroupBox.Controls.Add(this.buchwertBwSbLabel);
            this.sbGroupBox.Controls.Add(this.ahkSbLabel);
            this.sbGroupBox.Controls.Add(this.ahkSbValueTextBox);
            this.sbGroupBox.Location = new System.Drawing.Point(422, 5);
            this.sbGroupBox.Name = "sbGroupBox";
            this.sbGroupBox.Size = new System.Drawing.Size(175, 155);
            this.sbGroupBox.TabIndex = 10;
            this.sbGroupBox.TabStop = false;
            this.sbGroupBox.Text = "Steuerbilanz";
            // 
            // ahkSbLabel
            // 
            this.ahkSbLabel.AutoSize = true;
            this.ahkSbLabel.Location = new System.Drawing.Point(6, 22);
            this.ahkSbLabel.Name = "ahkSbLabel";
            this.ahkSbLabel.Size = new System.Drawing.Size(29, 13);
            this.ahkSbLabel.TabIndex = 5;
            this.ahkSbLabel.Text = "AHK";
            // 
            // ahkHbLabel
            // 
            this.ahkHbLabel.AutoSize = true;
            this.ahkHbLabel.Location = new System.Drawing.Point(6, 22);
            this.ahkHbLabel.Name = "ahkHbLabel";
            this.ahkHbLabel.Size = new System.Drawing.Size(29, 13);
            this.ahkHbLabel.TabIndex = 1;
            this.ahkHbLabel.Text = "AHK";
            // 
            // ahkHbValueTextBox
            // 
            this.ahkHbValueTextBox.Location = new System.Drawing.Point(64, 19);
            this.ahkHbValueTextBox.Name = "ahkHbValueTextBox";
            this.ahkHbValueTextBox.ReadOnly = true;
            this.ahkHbValueTextBox.Size = new System.Drawing.Size(101, 20);
            this.ahkHbValueTextBox.TabIndex = 0;
            this.ahkHbValueTextBox.TabStop = false;
            // 
            // ahkProzLabel
            // 
            this.ahkProzLabel.AutoSize = true;
            this.ahkProzLabel.Location = new System.Drawing.Point(6, 22);
            this.ahkProzLabel.Name = "ahkProzLabel";
            this.ahkProzLabel.Size = new System.Drawing.Size(51, 13);
            this.ahkProzLabel.TabIndex = 12;
            this.ahkProzLabel.Text = "AHK in %";
            // 
            // buchwertHbBegWJValueTextBox
            // 
            this.buchwertHbBegWJValueTextBox.Location = new System.Drawing.Point(64, 45);
            this.buchwertHbBegWJValueTextBox.Name = "buchwertHbBegWJValueTextBox";
            this.buchwertHbBegWJValueTextBox.ReadOnly = true;
            this.buchwertHbBegWJValueTextBox.Size = new System.Drawing.Size(101, 20);
            this.buchwertHbBegWJValueTextBox.TabIndex = 11;
            this.buchwertHbBegWJValueTextBox.TabStop = false;
            // 
            // hbGroupBox
            // 
            this.hbGroupBox.Controls.Add(this.buchwertHbBegWJValueTextBox);
            this.hbGroupBox.Controls.Add(this.buchwertBwHbLabel);
            this.hbGroupBox.Controls.Add(this.ahkHbLabel);
            this.hbGroupBox.Controls.Add(this.ahkHbValueTextBox);
            this.hbGroupBox.Location = new System.Drawing.Point(241, 5);
            this.hbGroupBox.Name = "hbGroupBox";
            this.hbGroupBox.Size = new System.Drawing.Size(175, 155);
            this.hbGroupBox.TabIndex = 9;
            this.hbGroupBox.TabStop = false;
            this.hbGroupBox.Text = "Handelsbilanz";
            // 
            // buchwertBwHbLabel
            // 
            this.buchwertBwHbLabel.AutoSize = true;
            this.buchwertBwHbLabel.Location = new System.Drawing.Point(6, 48);
            this.buchwertBwHbLabel.Name = "buchwertBwHbLabel";
            this.buchwertBwHbLabel.Size = new System.Drawing.Size(52, 13);
            this.buchwertBwHbLabel.TabIndex = 10;
            this.buchwertBwHbLabel.Text = "Buchwert";
            // 
            // editGroupBox
            // 
            this.editGroupBox.Controls.Add(this.buchwertEditTextBox);
            this.editGroupBox.Controls.Add(this.buchwertLabel);
            this.editGroupBox.Controls.Add(this.abgangsMonatCheckBox);
            this.editGroupBox.Controls.Add(this.ahkEditBetragTextBox);
            this.editGroupBox.Controls.Add(this.ahkEditBetragLabel);
            this.editGroupBox.Controls.Add(this.ahkEditProzTextBox);
            this.editGroupBox.Controls.Add(this.ahkProzLabel);
            this.editGroupBox.Location = new System.Drawing.Point(8, 5);
            this.editGroupBox.Name = "editGroupBox";
            this.editGroupBox.Size = new System.Drawing.Size(227, 155);
            this.editGroupBox.TabIndex = 6;
            this.editGroupBox.TabStop = false;
            this.editGroupBox.Text = "Teilabgangswerte";
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.Location = new System.Drawing.Point(441, 166);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 7;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // abbrechenButton
            // 
            this.abbrechenButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.abbrechenButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.abbrechenButton.Location = new System.Drawing.Point(522, 166);
            this.abbrechenButton.Name = "abbrechenButton";
            this.abbrechenButton.Size = new System.Drawing.Size(75, 23);
            this.abbrechenButton.TabIndex = 8;
            this.abbrechenButton.TabStop = false;
            this.abbrechenButton.Text = "Abbrechen";
            this.abbrechenButton.UseVisualStyleBackColor = true;
            // 
            // AfaTeilabgangDialog
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.abbrechenButton;
            this.ClientSize = new System.Drawing.Size(604, 195);
            this.Controls.Add(this.sbGroupBox);
            this.Controls.Add(this.hbGroupBox);
            this.Controls.Add(this.editGroupBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.abbrechenButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "AfaTeilabgangDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Teilabgang";
            this.sbGroupBox.ResumeLayout(false);
            this.sbGroupBox.PerformLayout();
            this.hbGroupBox.ResumeLayout(false);
            this.hbGroupBox.PerformLayout();
            this.editGroupBox.ResumeLayout(false);
            this.editGroupBox.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TextBox buchwertSbBwValueTextBox;
        private System.Windows.Forms.Label buchwertBwSbLabel;
        private System.Windows.Forms.TextBox ahkSbValueTextBox;
        private System.Windows.Forms.TextBox buchwertEditTextBox;
        private System.Windows.Forms.Label buchwertLabel;
        private System.Windows.Forms.CheckBox abgangsMonatCheckBox;
        private System.Windows.Forms.TextBox ahkEditBetragTextBox;
        private System.Windows.Forms.Label ahkEditBetragLabel;
        private System.Windows.Forms.TextBox ahkEditProzTextBox;
        private System.Windows.Forms.GroupBox sbGroupBox;
        private System.Windows.Forms.Label ahkSbLabel;
        private System.Windows.Forms.Label ahkHbLabel;
        private System.Windows.Forms.TextBox ahkHbValueTextBox;
        private System.Windows.Forms.Label ahkProzLabel;
        private System.Windows.Forms.TextBox buchwertHbBegWJValueTextBox;
        private System.Windows.Forms.GroupBox hbGroupBox;
        private System.Windows.Forms.Label buchwertBwHbLabel;
        private System.Windows.Forms.GroupBox editGroupBox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button abbrechenButton;
    }
}
