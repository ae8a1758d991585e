using System;
using System.Windows.Forms;
using Vallalia.Common;
using Vallalia.Controls;

namespace Vallalia.Beratung
{
    partial class FormWerteartAuswahl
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

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.okBn = new System.Windows.Forms.Button();
            this.fibuRadio = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.steuerbilanzRadio = new System.Windows.Forms.RadioButton();
            this.handelsbilanzRadio = new System.Windows.Forms.RadioButton();
            this.descriptionLb = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // okBn
            // 
            this.okBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okBn.Location = new System.Drawing.Point(198, 141);
            this.okBn.Name = "okBn";
            this.okBn.Size = new System.Drawing.Size(75, 23);
            this.okBn.TabIndex = 1;
            this.okBn.Text = "OK";
            this.okBn.UseVisualStyleBackColor = true;
            this.okBn.Click += new System.EventHandler(this.okBn_Click);
            // 
            // fibuRadio
            // 
            this.fibuRadio.Dock = System.Windows.Forms.DockStyle.Top;
            this.fibuRadio.Location = new System.Drawing.Point(0, 35);
            this.fibuRadio.Name = "fibuRadio";
            this.fibuRadio.Size = new System.Drawing.Size(261, 25);
            this.fibuRadio.TabIndex = 0;
            this.fibuRadio.TabStop = true;
            this.fibuRadio.Text = "Fibu";
            this.fibuRadio.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.steuerbilanzRadio);
            this.panel1.Controls.Add(this.handelsbilanzRadio);
            this.panel1.Controls.Add(this.fibuRadio);
            this.panel1.Controls.Add(this.descriptionLb);
            this.panel1.Location = new System.Drawing.Point(12, 12);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(261, 123);
            this.panel1.TabIndex = 0;
            // 
            // steuerbilanzRadio
            // 
            this.steuerbilanzRadio.Dock = System.Windows.Forms.DockStyle.Top;
            this.steuerbilanzRadio.Location = new System.Drawing.Point(0, 85);
            this.steuerbilanzRadio.Name = "steuerbilanzRadio";
            this.steuerbilanzRadio.Size = new System.Drawing.Size(261, 25);
            this.steuerbilanzRadio.TabIndex = 2;
            this.steuerbilanzRadio.TabStop = true;
            this.steuerbilanzRadio.Text = "Steuerbilanz";
            this.steuerbilanzRadio.UseVisualStyleBackColor = true;
            // 
            // handelsbilanzRadio
            // 
            this.handelsbilanzRadio.Dock = System.Windows.Forms.DockStyle.Top;
            this.handelsbilanzRadio.Location = new System.Drawing.Point(0, 60);
            this.handelsbilanzRadio.Name = "handelsbilanzRadio";
            this.handelsbilanzRadio.Size = new System.Drawing.Size(261, 25);
            this.handelsbilanzRadio.TabIndex = 1;
            this.handelsbilanzRadio.TabStop = true;
            this.handelsbilanzRadio.Text = "Handelsbilanz";
            this.handelsbilanzRadio.UseVisualStyleBackColor = true;
            // 
            // descriptionLb
            // 
            this.descriptionLb.Dock = System.Windows.Forms.DockStyle.Top;
            this.descriptionLb.Location = new System.Drawing.Point(0, 0);
            this.descriptionLb.Name = "descriptionLb";
            this.descriptionLb.Size = new System.Drawing.Size(261, 35);
            this.descriptionLb.TabIndex = 2;
            this.descriptionLb.Text = "Beschreibung";
            // 
            // FormWerteartAuswahl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(285, 176);
            this.ControlBox = false;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.okBn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormWerteartAuswahl";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Wertart Auswahl";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Button okBn;
        private RadioButton fibuRadio;
        private Panel panel1;
        private RadioButton steuerbilanzRadio;
        private RadioButton handelsbilanzRadio;
        private Label descriptionLb;
    }
}
