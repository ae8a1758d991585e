namespace Vallalia.Rechnungswesen
{
    partial class BuchungdetailForm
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

        private void InitializeComponent()
        {
            this.erstelltAmTxt = new System.Windows.Forms.TextBox();
            this.erstelltVonTxt = new System.Windows.Forms.TextBox();
            this.erstelltAmLb = new System.Windows.Forms.Label();
            this.erstelltVonLb = new System.Windows.Forms.Label();
            this.geaendertVonLb = new System.Windows.Forms.Label();
            this.geaendertAmLb = new System.Windows.Forms.Label();
            this.geaendertVonTxt = new System.Windows.Forms.TextBox();
            this.geaendertAmTxt = new System.Windows.Forms.TextBox();
            this.erstelltDurchLb = new System.Windows.Forms.Label();
            this.erstelltDurchTxt = new System.Windows.Forms.TextBox();
            this.okBn = new System.Windows.Forms.Button();
            this.erstelltVonFirmaLb = new System.Windows.Forms.Label();
            this.erstelltVonFirmaTxt = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // erstelltAmTxt
            // 
            this.erstelltAmTxt.Location = new System.Drawing.Point(105, 38);
            this.erstelltAmTxt.Name = "erstelltAmTxt";
            this.erstelltAmTxt.ReadOnly = true;
            this.erstelltAmTxt.Size = new System.Drawing.Size(192, 20);
            this.erstelltAmTxt.TabIndex = 0;
            this.erstelltAmTxt.TabStop = false;
            // 
            // erstelltVonTxt
            // 
            this.erstelltVonTxt.Location = new System.Drawing.Point(105, 64);
            this.erstelltVonTxt.Name = "erstelltVonTxt";
            this.erstelltVonTxt.ReadOnly = true;
            this.erstelltVonTxt.Size = new System.Drawing.Size(192, 20);
            this.erstelltVonTxt.TabIndex = 1;
            this.erstelltVonTxt.TabStop = false;
            // 
            // erstelltAmLb
            // 
            this.erstelltAmLb.AutoSize = true;
            this.erstelltAmLb.Location = new System.Drawing.Point(12, 41);
            this.erstelltAmLb.Name = "erstelltAmLb";
            this.erstelltAmLb.Size = new System.Drawing.Size(55, 13);
            this.erstelltAmLb.TabIndex = 3;
            this.erstelltAmLb.Text = "Erstellt am";
            // 
            // erstelltVonLb
            // 
            this.erstelltVonLb.AutoSize = true;
            this.erstelltVonLb.Location = new System.Drawing.Point(12, 67);
            this.erstelltVonLb.Name = "erstelltVonLb";
            this.erstelltVonLb.Size = new System.Drawing.Size(59, 13);
            this.erstelltVonLb.TabIndex = 4;
            this.erstelltVonLb.Text = "Erstellt von";
            // 
            // geaendertVonLb
            // 
            this.geaendertVonLb.AutoSize = true;
            this.geaendertVonLb.Location = new System.Drawing.Point(12, 119);
            this.geaendertVonLb.Name = "geaendertVonLb";
            this.geaendertVonLb.Size = new System.Drawing.Size(72, 13);
            this.geaendertVonLb.TabIndex = 8;
            this.geaendertVonLb.Text = "Geändert von";
            // 
            // geaendertAmLb
            // 
            this.geaendertAmLb.AutoSize = true;
            this.geaendertAmLb.Location = new System.Drawing.Point(12, 93);
            this.geaendertAmLb.Name = "geaendertAmLb";
            this.geaendertAmLb.Size = new System.Drawing.Size(68, 13);
            this.geaendertAmLb.TabIndex = 7;
            this.geaendertAmLb.Text = "Geändert am";
            // 
            // geaendertVonTxt
            // 
            this.geaendertVonTxt.Location = new System.Drawing.Point(105, 116);
            this.geaendertVonTxt.Name = "geaendertVonTxt";
            this.geaendertVonTxt.ReadOnly = true;
            this.geaendertVonTxt.Size = new System.Drawing.Size(192, 20);
            this.geaendertVonTxt.TabIndex = 6;
            this.geaendertVonTxt.TabStop = false;
            // 
            // geaendertAmTxt
            // 
            this.geaendertAmTxt.Location = new System.Drawing.Point(105, 90);
            this.geaendertAmTxt.Name = "geaendertAmTxt";
            this.geaendertAmTxt.ReadOnly = true;
            this.geaendertAmTxt.Size = new System.Drawing.Size(192, 20);
            this.geaendertAmTxt.TabIndex = 5;
            this.geaendertAmTxt.TabStop = false;
            // 
            // erstelltDurchLb
            // 
            this.erstelltDurchLb.AutoSize = true;
            this.erstelltDurchLb.Location = new System.Drawing.Point(12, 145);
            this.erstelltDurchLb.Name = "erstelltDurchLb";
            this.erstelltDurchLb.Size = new System.Drawing.Size(68, 13);
            this.erstelltDurchLb.TabIndex = 10;
            this.erstelltDurchLb.Text = "Erstellt durch";
            // 
            // erstelltDurchTxt
            // 
            this.erstelltDurchTxt.Location = new System.Drawing.Point(105, 142);
            this.erstelltDurchTxt.Multiline = true;
            this.erstelltDurchTxt.Name = "erstelltDurchTxt";
            this.erstelltDurchTxt.ReadOnly = true;
            this.erstelltDurchTxt.Size = new System.Drawing.Size(192, 40);
            this.erstelltDurchTxt.TabIndex = 9;
            this.erstelltDurchTxt.TabStop = false;
            // 
            // okBn
            // 
            this.okBn.Location = new System.Drawing.Point(222, 188);
            this.okBn.Name = "okBn";
            this.okBn.Size = new System.Drawing.Size(75, 23);
            this.okBn.TabIndex = 11;
            this.okBn.Text = "OK";
            this.okBn.UseVisualStyleBackColor = true;
            this.okBn.Click += new System.EventHandler(this.okBn_Click);
            // 
            // erstelltVonFirmaLb
            // 
            this.erstelltVonFirmaLb.AutoSize = true;
            this.erstelltVonFirmaLb.Location = new System.Drawing.Point(12, 15);
            this.erstelltVonFirmaLb.Name = "erstelltVonFirmaLb";
            this.erstelltVonFirmaLb.Size = new System.Drawing.Size(87, 13);
            this.erstelltVonFirmaLb.TabIndex = 13;
            this.erstelltVonFirmaLb.Text = "Erstellt von Firma";
            // 
            // erstelltVonFirmaTxt
            // 
            this.erstelltVonFirmaTxt.Location = new System.Drawing.Point(105, 12);
            this.erstelltVonFirmaTxt.Name = "erstelltVonFirmaTxt";
            this.erstelltVonFirmaTxt.ReadOnly = true;
            this.erstelltVonFirmaTxt.Size = new System.Drawing.Size(192, 20);
            this.erstelltVonFirmaTxt.TabIndex = 12;
            this.erstelltVonFirmaTxt.TabStop = false;
            // 
            // BuchungdetailForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(314, 224);
            this.Controls.Add(this.erstelltVonFirmaLb);
            this.Controls.Add(this.erstelltVonFirmaTxt);
            this.Controls.Add(this.okBn);
            this.Controls.Add(this.erstelltDurchLb);
            this.Controls.Add(this.erstelltDurchTxt);
            this.Controls.Add(this.geaendertVonLb);
            this.Controls.Add(this.geaendertAmLb);
            this.Controls.Add(this.geaendertVonTxt);
            this.Controls.Add(this.geaendertAmTxt);
            this.Controls.Add(this.erstelltVonLb);
            this.Controls.Add(this.erstelltAmLb);
            this.Controls.Add(this.erstelltVonTxt);
            this.Controls.Add(this.erstelltAmTxt);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BuchungdetailForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Buchugnsdetails";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TextBox erstelltAmTxt;
        private System.Windows.Forms.TextBox erstelltVonTxt;
        private System.Windows.Forms.Label erstelltAmLb;
        private System.Windows.Forms.Label erstelltVonLb;
        private System.Windows.Forms.Label geaendertVonLb;
        private System.Windows.Forms.Label geaendertAmLb;
        private System.Windows.Forms.TextBox geaendertVonTxt;
        private System.Windows.Forms.TextBox geaendertAmTxt;
        private System.Windows.Forms.Label erstelltDurchLb;
        private System.Windows.Forms.TextBox erstelltDurchTxt;
        private System.Windows.Forms.Button okBn;
        private System.Windows.Forms.Label erstelltVonFirmaLb;
        private System.Windows.Forms.TextBox erstelltVonFirmaTxt;
    }
}
