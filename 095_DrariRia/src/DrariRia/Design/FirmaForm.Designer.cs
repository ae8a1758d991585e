using System;
using System.Windows.Forms;
using Vallalia.Common;
using DrariRia.Controls.Edit;

namespace DrariRia.Design {
    partial class FirmaForm {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent() {
            this.abbrBn = new System.Windows.Forms.Button();
            this.speichernBn = new System.Windows.Forms.Button();
            this.editFirmaControl = new DrariRia.Controls.Edit.EditFirmaControl();
            this.SuspendLayout();
            // 
            // abbrBn
            // 
            this.abbrBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.abbrBn.Location = new System.Drawing.Point(531, 562);
            this.abbrBn.Name = "abbrBn";
            this.abbrBn.Size = new System.Drawing.Size(75, 23);
            this.abbrBn.TabIndex = 1;
            this.abbrBn.Text = "Abbrechen";
            this.abbrBn.UseVisualStyleBackColor = true;
            this.abbrBn.Click += new System.EventHandler(this.abbrBn_Click);
            // 
            // speichernBn
            // 
            this.speichernBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.speichernBn.Location = new System.Drawing.Point(450, 562);
            this.speichernBn.Name = "speichernBn";
            this.speichernBn.Size = new System.Drawing.Size(75, 23);
            this.speichernBn.TabIndex = 2;
            this.speichernBn.Text = "Speichern";
            this.speichernBn.UseVisualStyleBackColor = true;
            this.speichernBn.Click += new System.EventHandler(this.speichernBn_Click);
            // 
            // editFirmaControl
            // 
            this.editFirmaControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.editFirmaControl.AutoScroll = true;
            this.editFirmaControl.Location = new System.Drawing.Point(12, 12);
            this.editFirmaControl.Name = "editFirmaControl";
            this.editFirmaControl.Size = new System.Drawing.Size(594, 544);
            this.editFirmaControl.TabIndex = 3;
            // 
            // FirmaForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(618, 597);
            this.Controls.Add(this.editFirmaControl);
            this.Controls.Add(this.speichernBn);
            this.Controls.Add(this.abbrBn);
            this.Name = "FirmaForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Firma bearbeiten";
            this.ResumeLayout(false);

        }

        #endregion

        private Button abbrBn;
        private Button speichernBn;
        private EditFirmaControl editFirmaControl;
    }
}
