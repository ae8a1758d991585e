namespace Vallalia.Rechnungswesen.Maske
{
    partial class BuchungDatuemerForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            belegdatumBn = new System.Windows.Forms.Button();
            leistungsdatumBn = new System.Windows.Forms.Button();
            belegeingangBn = new System.Windows.Forms.Button();
            wertstellungsdatumBn = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // belegdatumBn
            // 
            belegdatumBn.BackColor = System.Drawing.SystemColors.Window;
            belegdatumBn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            belegdatumBn.ForeColor = System.Drawing.SystemColors.WindowText;
            belegdatumBn.Location = new System.Drawing.Point(12, 23);
            belegdatumBn.Name = "belegdatumBn";
            belegdatumBn.Size = new System.Drawing.Size(100, 23);
            belegdatumBn.TabIndex = 0;
            belegdatumBn.Text = "Belegdatum";
            belegdatumBn.UseVisualStyleBackColor = false;
            belegdatumBn.Click += belegdatumBn_Click;
            // 
            // leistungsdatumBn
            // 
            leistungsdatumBn.BackColor = System.Drawing.SystemColors.Window;
            leistungsdatumBn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            leistungsdatumBn.ForeColor = System.Drawing.SystemColors.WindowText;
            leistungsdatumBn.Location = new System.Drawing.Point(118, 23);
            leistungsdatumBn.Name = "leistungsdatumBn";
            leistungsdatumBn.Size = new System.Drawing.Size(100, 23);
            leistungsdatumBn.TabIndex = 1;
            leistungsdatumBn.Text = "Leistungsdatum";
            leistungsdatumBn.UseVisualStyleBackColor = false;
            leistungsdatumBn.Click += leistungsdatumBn_Click;
            // 
            // belegeingangBn
            // 
            belegeingangBn.BackColor = System.Drawing.SystemColors.Window;
            belegeingangBn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            belegeingangBn.ForeColor = System.Drawing.SystemColors.WindowText;
            belegeingangBn.Location = new System.Drawing.Point(224, 23);
            belegeingangBn.Name = "belegeingangBn";
            belegeingangBn.Size = new System.Drawing.Size(100, 23);
            belegeingangBn.TabIndex = 2;
            belegeingangBn.Text = "Belegeingang";
            belegeingangBn.UseVisualStyleBackColor = false;
            belegeingangBn.Click += belegeingangBn_Click;
            // 
            // wertstellungsdatumBn
            // 
            wertstellungsdatumBn.BackColor = System.Drawing.SystemColors.Window;
            wertstellungsdatumBn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            wertstellungsdatumBn.ForeColor = System.Drawing.SystemColors.WindowText;
            wertstellungsdatumBn.Location = new System.Drawing.Point(330, 23);
            wertstellungsdatumBn.Name = "wertstellungsdatumBn";
            wertstellungsdatumBn.Size = new System.Drawing.Size(100, 23);
            wertstellungsdatumBn.TabIndex = 3;
            wertstellungsdatumBn.Text = "Wertstellung";
            wertstellungsdatumBn.UseVisualStyleBackColor = false;
            wertstellungsdatumBn.Click += wertstellungsdatumBn_Click;
            // 
            // DatuemerForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(443, 68);
            Controls.Add(wertstellungsdatumBn);
            Controls.Add(belegeingangBn);
            Controls.Add(leistungsdatumBn);
            Controls.Add(belegdatumBn);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DatuemerForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Auswahl Belegdatum";
            ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button belegdatumBn;
        private System.Windows.Forms.Button leistungsdatumBn;
        private System.Windows.Forms.Button belegeingangBn;
        private System.Windows.Forms.Button wertstellungsdatumBn;
    }
}
