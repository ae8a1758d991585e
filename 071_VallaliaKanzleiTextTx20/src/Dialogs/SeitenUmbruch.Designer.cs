namespace Vallalia.Kanzlei.Text.Tx20.Dialogs
{
    partial class SeitenUmbruch
    {
        private System.ComponentModel.IContainer components = null;
        private InternalTextControl textControl;


        private System.Windows.Forms.GroupBox grpWechsel;
        private System.Windows.Forms.RadioButton rbTextflussumbruch;
        private System.Windows.Forms.RadioButton rbSeitenumbruch;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton rbFortlaufend;
        private System.Windows.Forms.RadioButton rbNextPage;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.grpWechsel = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.rbFortlaufend = new System.Windows.Forms.RadioButton();
            this.rbNextPage = new System.Windows.Forms.RadioButton();
            this.rbTextflussumbruch = new System.Windows.Forms.RadioButton();
            this.rbSeitenumbruch = new System.Windows.Forms.RadioButton();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.grpWechsel.SuspendLayout();
            this.SuspendLayout();
            //
            // grpWechsel
            //
            this.grpWechsel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.grpWechsel.Controls.Add(this.label1);
            this.grpWechsel.Controls.Add(this.rbFortlaufend);
            this.grpWechsel.Controls.Add(this.rbNextPage);
            this.grpWechsel.Controls.Add(this.rbTextflussumbruch);
            this.grpWechsel.Controls.Add(this.rbSeitenumbruch);
            this.grpWechsel.Location = new System.Drawing.Point(12, 12);
            this.grpWechsel.Name = "grpWechsel";
            this.grpWechsel.Size = new System.Drawing.Size(316, 140);
            this.grpWechsel.TabIndex = 0;
            this.grpWechsel.TabStop = false;
            this.grpWechsel.Text = "Wechsel";
            //
            // label1
            //
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(213)))));
            this.label1.Location = new System.Drawing.Point(7, 66);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(95, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Abschnittswechsel";
            //
            // rbFortlaufend
            //
            this.rbFortlaufend.AutoSize = true;
            this.rbFortlaufend.Location = new System.Drawing.Point(6, 111);
            this.rbFortlaufend.Name = "rbFortlaufend";
            this.rbFortlaufend.Size = new System.Drawing.Size(81, 17);
            this.rbFortlaufend.TabIndex = 0;
            this.rbFortlaufend.TabStop = true;
            this.rbFortlaufend.Text = "Fortlaufend";
            this.rbFortlaufend.UseVisualStyleBackColor = true;
            //
            // rbNextPage
            //
            this.rbNextPage.AutoSize = true;
            this.rbNextPage.Location = new System.Drawing.Point(6, 88);
            this.rbNextPage.Name = "rbNextPage";
            this.rbNextPage.Size = new System.Drawing.Size(91, 17);
            this.rbNextPage.TabIndex = 0;
            this.rbNextPage.TabStop = true;
            this.rbNextPage.Text = "Nächste Seite";
            this.rbNextPage.UseVisualStyleBackColor = true;
            //
            // rbTextflussumbruch
            //
            this.rbTextflussumbruch.AutoSize = true;
            this.rbTextflussumbruch.Location = new System.Drawing.Point(6, 43);
            this.rbTextflussumbruch.Name = "rbTextflussumbruch";
            this.rbTextflussumbruch.Size = new System.Drawing.Size(110, 17);
            this.rbTextflussumbruch.TabIndex = 0;
            this.rbTextflussumbruch.TabStop = true;
            this.rbTextflussumbruch.Text = "Textflussumbruch";
            this.rbTextflussumbruch.UseVisualStyleBackColor = true;
            //
            // rbSeitenumbruch
            //
            this.rbSeitenumbruch.AutoSize = true;
            this.rbSeitenumbruch.Checked = true;
            this.rbSeitenumbruch.Location = new System.Drawing.Point(6, 20);
            this.rbSeitenumbruch.Name = "rbSeitenumbruch";
            this.rbSeitenumbruch.Size = new System.Drawing.Size(96, 17);
            this.rbSeitenumbruch.TabIndex = 0;
            this.rbSeitenumbruch.TabStop = true;
            this.rbSeitenumbruch.Text = "Seitenumbruch";
            this.rbSeitenumbruch.UseVisualStyleBackColor = true;
            //
            // btnCancel
            //
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(253, 158);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Abbrechen";
            this.btnCancel.UseVisualStyleBackColor = true;
            //
            // btnOk
            //
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.Location = new System.Drawing.Point(172, 158);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "Ok";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            //
            // SeitenUmbruch
            //
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(340, 193);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.grpWechsel);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SeitenUmbruch";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Manueller Umbruch";
            this.grpWechsel.ResumeLayout(false);
            this.grpWechsel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
