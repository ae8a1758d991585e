namespace Vallalia.Rechnungswesen
{
    partial class ReportDokumentNameControl
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.dokNameTxt = new System.Windows.Forms.TextBox();
            this.dokNameBn = new System.Windows.Forms.Button();
            this.previewTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // dokNameTxt
            // 
            this.dokNameTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dokNameTxt.Location = new System.Drawing.Point(0, 2);
            this.dokNameTxt.Name = "dokNameTxt";
            this.dokNameTxt.ReadOnly = true;
            this.dokNameTxt.Size = new System.Drawing.Size(134, 20);
            this.dokNameTxt.TabIndex = 0;
            this.dokNameTxt.TabStop = false;
            // 
            // dokNameBn
            // 
            this.dokNameBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dokNameBn.Location = new System.Drawing.Point(140, 0);
            this.dokNameBn.Name = "dokNameBn";
            this.dokNameBn.Size = new System.Drawing.Size(28, 23);
            this.dokNameBn.TabIndex = 1;
            this.dokNameBn.Text = "...";
            this.dokNameBn.UseVisualStyleBackColor = true;
            this.dokNameBn.Click += new System.EventHandler(this.DokNameBn_Click);
            // 
            // previewTimer
            // 
            this.previewTimer.Tick += new System.EventHandler(this.PreviewTimer_Tick);
            // 
            // ReportDokumentNameControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dokNameBn);
            this.Controls.Add(this.dokNameTxt);
            this.Name = "ReportDokumentNameControl";
            this.Size = new System.Drawing.Size(168, 26);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox dokNameTxt;
        private System.Windows.Forms.Button dokNameBn;
        private System.Windows.Forms.Timer previewTimer;
    }
}
