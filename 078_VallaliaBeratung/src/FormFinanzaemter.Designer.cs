namespace Vallalia.Beratung
{
    partial class FormFinanzaemter
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ComboBox artCb;
        private System.Windows.Forms.ListBox listBox;
        private System.Windows.Forms.Button abbrBn;
        private System.Windows.Forms.Button okBn;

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
            this.artCb = new System.Windows.Forms.ComboBox();
            this.listBox = new System.Windows.Forms.ListBox();
            this.abbrBn = new System.Windows.Forms.Button();
            this.okBn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // artCb
            // 
            this.artCb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.artCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.artCb.FormattingEnabled = true;
            this.artCb.Location = new System.Drawing.Point(12, 12);
            this.artCb.Name = "artCb";
            this.artCb.Size = new System.Drawing.Size(423, 21);
            this.artCb.TabIndex = 0;
            this.artCb.SelectedValueChanged += new System.EventHandler(this.artCb_SelectedValueChanged);
            // 
            // listBox
            // 
            this.listBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listBox.FormattingEnabled = true;
            this.listBox.IntegralHeight = false;
            this.listBox.Location = new System.Drawing.Point(12, 39);
            this.listBox.Name = "listBox";
            this.listBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBox.Size = new System.Drawing.Size(423, 174);
            this.listBox.TabIndex = 1;
            // 
            // abbrBn
            // 
            this.abbrBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.abbrBn.Location = new System.Drawing.Point(360, 219);
            this.abbrBn.Name = "abbrBn";
            this.abbrBn.Size = new System.Drawing.Size(75, 23);
            this.abbrBn.TabIndex = 2;
            this.abbrBn.Text = "Abbrechen";
            this.abbrBn.UseVisualStyleBackColor = true;
            this.abbrBn.Click += new System.EventHandler(this.abbrBn_Click);
            // 
            // okBn
            // 
            this.okBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okBn.Location = new System.Drawing.Point(279, 219);
            this.okBn.Name = "okBn";
            this.okBn.Size = new System.Drawing.Size(75, 23);
            this.okBn.TabIndex = 3;
            this.okBn.Text = "OK";
            this.okBn.UseVisualStyleBackColor = true;
            this.okBn.Click += new System.EventHandler(this.okBn_Click);
            // 
            // FormFinanzaemter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(447, 254);
            this.Controls.Add(this.okBn);
            this.Controls.Add(this.abbrBn);
            this.Controls.Add(this.listBox);
            this.Controls.Add(this.artCb);
            this.Name = "FormFinanzaemter";
            this.ShowIcon = false;
            this.Text = "Finanzämter auswählen";
            this.ResumeLayout(false);
        }
    }
}
