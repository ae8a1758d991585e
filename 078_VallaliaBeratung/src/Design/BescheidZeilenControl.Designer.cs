namespace Vallalia.Beratung.Design
{
    partial class BescheidZeilenControl
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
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
            this.okBn = new System.Windows.Forms.Button();
            this.auswahlAufhebenBn = new System.Windows.Forms.Button();
            this.rowList = new System.Windows.Forms.ListBox();
            this.bescheidRowBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.suchTxt = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.bescheidRowBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // okBn
            // 
            this.okBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.okBn.Location = new System.Drawing.Point(3, 149);
            this.okBn.Name = "okBn";
            this.okBn.Size = new System.Drawing.Size(75, 23);
            this.okBn.TabIndex = 5;
            this.okBn.Text = "OK";
            this.okBn.UseVisualStyleBackColor = true;
            this.okBn.Click += new System.EventHandler(this.okBn_Click);
            // 
            // auswahlAufhebenBn
            // 
            this.auswahlAufhebenBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.auswahlAufhebenBn.Location = new System.Drawing.Point(172, 149);
            this.auswahlAufhebenBn.Name = "auswahlAufhebenBn";
            this.auswahlAufhebenBn.Size = new System.Drawing.Size(113, 23);
            this.auswahlAufhebenBn.TabIndex = 4;
            this.auswahlAufhebenBn.Text = "Auswahl aufheben";
            this.auswahlAufhebenBn.UseVisualStyleBackColor = true;
            this.auswahlAufhebenBn.Click += new System.EventHandler(this.auswahlAufhebenBn_Click);
            // 
            // rowList
            // 
            this.rowList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rowList.DataSource = this.bescheidRowBindingSource;
            this.rowList.DisplayMember = "Bezeichnung";
            this.rowList.FormattingEnabled = true;
            this.rowList.IntegralHeight = false;
            this.rowList.Location = new System.Drawing.Point(3, 3);
            this.rowList.Name = "rowList";
            this.rowList.Size = new System.Drawing.Size(282, 114);
            this.rowList.TabIndex = 3;
            this.rowList.ValueMember = "Id";
            this.rowList.DoubleClick += new System.EventHandler(this.okBn_Click);
            // 
            // bescheidRowBindingSource
            // 
            this.bescheidRowBindingSource.DataSource = typeof(Vallalia.Stamm.Kanzlei.BescheidRow);
            // 
            // suchTxt
            // 
            this.suchTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.suchTxt.Location = new System.Drawing.Point(50, 123);
            this.suchTxt.Name = "suchTxt";
            this.suchTxt.Size = new System.Drawing.Size(235, 20);
            this.suchTxt.TabIndex = 6;
            this.suchTxt.TextChanged += new System.EventHandler(this.suchTxt_TextChanged);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 126);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "Suche:";
            // 
            // FeststellungsbescheidZeilenControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.suchTxt);
            this.Controls.Add(this.okBn);
            this.Controls.Add(this.auswahlAufhebenBn);
            this.Controls.Add(this.rowList);
            this.Name = "FeststellungsbescheidZeilenControl";
            this.Size = new System.Drawing.Size(288, 175);
            ((System.ComponentModel.ISupportInitialize)(this.bescheidRowBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button okBn;
        private System.Windows.Forms.Button auswahlAufhebenBn;
        private System.Windows.Forms.ListBox rowList;
        private System.Windows.Forms.BindingSource bescheidRowBindingSource;
        private System.Windows.Forms.TextBox suchTxt;
        private System.Windows.Forms.Label label1;
    }
}
