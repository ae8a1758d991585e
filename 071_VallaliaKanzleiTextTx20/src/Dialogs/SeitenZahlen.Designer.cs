namespace Vallalia.Kanzlei.Text.Tx20.Dialogs
{
    partial class SeitenZahlen
    {
        private System.ComponentModel.IContainer components = null;
        private InternalTextControl textControl;


        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cmbFormat;
        private System.Windows.Forms.GroupBox grpNummerierung;
        private System.Windows.Forms.RadioButton rbFortsetzen;
        private System.Windows.Forms.NumericUpDown nummeric;
        private System.Windows.Forms.RadioButton rbBeginnen;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.RadioButton rbAnzahl;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbFormat = new System.Windows.Forms.ComboBox();
            this.grpNummerierung = new System.Windows.Forms.GroupBox();
            this.nummeric = new System.Windows.Forms.NumericUpDown();
            this.rbBeginnen = new System.Windows.Forms.RadioButton();
            this.rbFortsetzen = new System.Windows.Forms.RadioButton();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.rbAnzahl = new System.Windows.Forms.RadioButton();
            this.grpNummerierung.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nummeric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            //
            // label1
            //
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(75, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Zahlenformat:";
            //
            // cmbFormat
            //
            this.cmbFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFormat.FormattingEnabled = true;
            this.errorProvider.SetIconAlignment(this.cmbFormat, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.cmbFormat.Location = new System.Drawing.Point(146, 12);
            this.cmbFormat.Name = "cmbFormat";
            this.cmbFormat.Size = new System.Drawing.Size(179, 21);
            this.cmbFormat.TabIndex = 1;
            //
            // grpNummerierung
            //
            this.grpNummerierung.Controls.Add(this.rbAnzahl);
            this.grpNummerierung.Controls.Add(this.nummeric);
            this.grpNummerierung.Controls.Add(this.rbBeginnen);
            this.grpNummerierung.Controls.Add(this.rbFortsetzen);
            this.grpNummerierung.Location = new System.Drawing.Point(15, 39);
            this.grpNummerierung.Name = "grpNummerierung";
            this.grpNummerierung.Size = new System.Drawing.Size(310, 111);
            this.grpNummerierung.TabIndex = 2;
            this.grpNummerierung.TabStop = false;
            this.grpNummerierung.Text = "Seitennummerierung";
            //
            // nummeric
            //
            this.nummeric.Location = new System.Drawing.Point(102, 42);
            this.nummeric.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.nummeric.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nummeric.Name = "nummeric";
            this.nummeric.Size = new System.Drawing.Size(57, 21);
            this.nummeric.TabIndex = 1;
            this.nummeric.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            //
            // rbBeginnen
            //
            this.rbBeginnen.AutoSize = true;
            this.rbBeginnen.Location = new System.Drawing.Point(6, 42);
            this.rbBeginnen.Name = "rbBeginnen";
            this.rbBeginnen.Size = new System.Drawing.Size(90, 17);
            this.rbBeginnen.TabIndex = 0;
            this.rbBeginnen.Text = "Beginnen bei:";
            this.rbBeginnen.UseVisualStyleBackColor = true;
            //
            // rbFortsetzen
            //
            this.rbFortsetzen.AutoSize = true;
            this.rbFortsetzen.Checked = true;
            this.rbFortsetzen.Location = new System.Drawing.Point(6, 19);
            this.rbFortsetzen.Name = "rbFortsetzen";
            this.rbFortsetzen.Size = new System.Drawing.Size(203, 17);
            this.rbFortsetzen.TabIndex = 0;
            this.rbFortsetzen.Text = "Fortsetzen vom vorherigen Anschnitt";
            this.rbFortsetzen.UseVisualStyleBackColor = true;
            //
            // btnCancel
            //
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(250, 156);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Abbrechen";
            this.btnCancel.UseVisualStyleBackColor = true;
            //
            // btnOk
            //
            this.btnOk.Location = new System.Drawing.Point(169, 156);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 4;
            this.btnOk.Text = "Ok";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            //
            // errorProvider
            //
            this.errorProvider.ContainerControl = this;
            //
            // rbAnzahl
            //
            this.rbAnzahl.AutoSize = true;
            this.rbAnzahl.Location = new System.Drawing.Point(6, 84);
            this.rbAnzahl.Name = "rbAnzahl";
            this.rbAnzahl.Size = new System.Drawing.Size(86, 17);
            this.rbAnzahl.TabIndex = 2;
            this.rbAnzahl.Text = "Seitenanzahl";
            this.rbAnzahl.UseVisualStyleBackColor = true;
            //
            // SeitenZahlen
            //
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(337, 192);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.grpNummerierung);
            this.Controls.Add(this.cmbFormat);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SeitenZahlen";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Seitenzahlen";
            this.grpNummerierung.ResumeLayout(false);
            this.grpNummerierung.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nummeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
