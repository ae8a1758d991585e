namespace DrariRia.Controls.Edit
{
    partial class EditFachbereichControl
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.bezeichnungTxt = new System.Windows.Forms.TextBox();
            this.archivChk = new System.Windows.Forms.CheckBox();
            this.nummerTxt = new System.Windows.Forms.TextBox();
            this.vorgangsBereichTxt = new System.Windows.Forms.TextBox();
            this.steuerBescheideCheckBox = new System.Windows.Forms.CheckBox();
            this.bezeichnungLb = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.korrBausteinVorlagenBn = new System.Windows.Forms.Button();
            this.korrBausteinVorlagenLb = new System.Windows.Forms.Label();
            this.leistungstypenBn = new System.Windows.Forms.Button();
            this.vorlagenBMBn = new System.Windows.Forms.Button();
            this.vorlagenBMLb = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.vorgangsBereichLb = new System.Windows.Forms.Label();
            this.vorgangsBereichBn = new System.Windows.Forms.Button();
            this.LeistungstypenLb = new System.Windows.Forms.Label();
            this.nummerLb = new System.Windows.Forms.Label();
            this.archivLb = new System.Windows.Forms.Label();
            this.berBausteinVorlagenBn = new System.Windows.Forms.Button();
            this.berBausteinVorlagenLb = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.CurrentItemChanged += new System.EventHandler(this.bindingSource_CurrentItemChanged);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // bezeichnungTxt
            // 
            this.bezeichnungTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.errorProvider.SetIconAlignment(this.bezeichnungTxt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.bezeichnungTxt.Location = new System.Drawing.Point(200, 29);
            this.bezeichnungTxt.MaxLength = 255;
            this.bezeichnungTxt.Name = "bezeichnungTxt";
            this.bezeichnungTxt.Size = new System.Drawing.Size(245, 20);
            this.bezeichnungTxt.TabIndex = 3;
            // 
            // archivChk
            // 
            this.archivChk.AutoSize = true;
            this.archivChk.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.errorProvider.SetIconAlignment(this.archivChk, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.archivChk.Location = new System.Drawing.Point(200, 58);
            this.archivChk.Margin = new System.Windows.Forms.Padding(0);
            this.archivChk.Name = "archivChk";
            this.archivChk.Size = new System.Drawing.Size(15, 14);
            this.archivChk.TabIndex = 5;
            this.archivChk.UseVisualStyleBackColor = true;
            // 
            // nummerTxt
            // 
            this.nummerTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.errorProvider.SetIconAlignment(this.nummerTxt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.nummerTxt.Location = new System.Drawing.Point(200, 3);
            this.nummerTxt.MaxLength = 255;
            this.nummerTxt.Name = "nummerTxt";
            this.nummerTxt.Size = new System.Drawing.Size(245, 20);
            this.nummerTxt.TabIndex = 1;
            // 
            // vorgangsBereichTxt
            // 
            this.vorgangsBereichTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.errorProvider.SetIconAlignment(this.vorgangsBereichTxt, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.vorgangsBereichTxt.Location = new System.Drawing.Point(200, 107);
            this.vorgangsBereichTxt.MaxLength = 255;
            this.vorgangsBereichTxt.Name = "vorgangsBereichTxt";
            this.vorgangsBereichTxt.ReadOnly = true;
            this.vorgangsBereichTxt.Size = new System.Drawing.Size(209, 20);
            this.vorgangsBereichTxt.TabIndex = 9;
            this.vorgangsBereichTxt.TabStop = false;
            // 
            // steuerBescheideCheckBox
            // 
            this.steuerBescheideCheckBox.AutoSize = true;
            this.steuerBescheideCheckBox.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.errorProvider.SetIconAlignment(this.steuerBescheideCheckBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            this.steuerBescheideCheckBox.Location = new System.Drawing.Point(200, 84);
            this.steuerBescheideCheckBox.Margin = new System.Windows.Forms.Padding(0);
            this.steuerBescheideCheckBox.Name = "steuerBescheideCheckBox";
            this.steuerBescheideCheckBox.Size = new System.Drawing.Size(15, 14);
            this.steuerBescheideCheckBox.TabIndex = 7;
            this.steuerBescheideCheckBox.UseVisualStyleBackColor = true;
            // 
            // bezeichnungLb
            // 
            this.bezeichnungLb.AutoSize = true;
            this.bezeichnungLb.Location = new System.Drawing.Point(3, 32);
            this.bezeichnungLb.Name = "bezeichnungLb";
            this.bezeichnungLb.Size = new System.Drawing.Size(69, 13);
            this.bezeichnungLb.TabIndex = 2;
            this.bezeichnungLb.Text = "Bezeichnung";
            // 
            // panel1
            // 
            this.panel1.AutoSize = true;
            this.panel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel1.Controls.Add(this.berBausteinVorlagenBn);
            this.panel1.Controls.Add(this.berBausteinVorlagenLb);
            this.panel1.Controls.Add(this.korrBausteinVorlagenBn);
            this.panel1.Controls.Add(this.korrBausteinVorlagenLb);
            this.panel1.Controls.Add(this.leistungstypenBn);
            this.panel1.Controls.Add(this.vorlagenBMBn);
            this.panel1.Controls.Add(this.vorlagenBMLb);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.steuerBescheideCheckBox);
            this.panel1.Controls.Add(this.vorgangsBereichLb);
            this.panel1.Controls.Add(this.vorgangsBereichTxt);
            this.panel1.Controls.Add(this.vorgangsBereichBn);
            this.panel1.Controls.Add(this.LeistungstypenLb);
            this.panel1.Controls.Add(this.nummerLb);
            this.panel1.Controls.Add(this.nummerTxt);
            this.panel1.Controls.Add(this.archivLb);
            this.panel1.Controls.Add(this.archivChk);
            this.panel1.Controls.Add(this.bezeichnungLb);
            this.panel1.Controls.Add(this.bezeichnungTxt);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 19);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(448, 251);
            this.panel1.TabIndex = 0;
            // 
            // korrBausteinVorlagenBn
            // 
            this.korrBausteinVorlagenBn.Location = new System.Drawing.Point(200, 191);
            this.korrBausteinVorlagenBn.Name = "korrBausteinVorlagenBn";
            this.korrBausteinVorlagenBn.Size = new System.Drawing.Size(30, 23);
            this.korrBausteinVorlagenBn.TabIndex = 18;
            this.korrBausteinVorlagenBn.Text = "...";
            this.korrBausteinVorlagenBn.UseVisualStyleBackColor = true;
            this.korrBausteinVorlagenBn.Click += new System.EventHandler(this.korrBausteinVorlagenBn_Click);
            // 
            // korrBausteinVorlagenLb
            // 
            this.korrBausteinVorlagenLb.AutoSize = true;
            this.korrBausteinVorlagenLb.Location = new System.Drawing.Point(3, 196);
            this.korrBausteinVorlagenLb.Name = "korrBausteinVorlagenLb";
            this.korrBausteinVorlagenLb.Size = new System.Drawing.Size(163, 13);
            this.korrBausteinVorlagenLb.TabIndex = 17;
            this.korrBausteinVorlagenLb.Text = "Korrespondenzbaustein Vorlagen";
            // 
            // leistungstypenBn
            // 
            this.leistungstypenBn.Location = new System.Drawing.Point(200, 133);
            this.leistungstypenBn.Name = "leistungstypenBn";
            this.leistungstypenBn.Size = new System.Drawing.Size(30, 23);
            this.leistungstypenBn.TabIndex = 12;
            this.leistungstypenBn.Text = "...";
            this.leistungstypenBn.UseVisualStyleBackColor = true;
            this.leistungstypenBn.Click += new System.EventHandler(this.leistungstypenBn_Click);
            // 
            // vorlagenBMBn
            // 
            this.vorlagenBMBn.Location = new System.Drawing.Point(200, 162);
            this.vorlagenBMBn.Name = "vorlagenBMBn";
            this.vorlagenBMBn.Size = new System.Drawing.Size(30, 23);
            this.vorlagenBMBn.TabIndex = 14;
            this.vorlagenBMBn.Text = "...";
            this.vorlagenBMBn.UseVisualStyleBackColor = true;
            this.vorlagenBMBn.Click += new System.EventHandler(this.vorlagenBMBn_Click);
            // 
            // vorlagenBMLb
            // 
            this.vorlagenBMLb.AutoSize = true;
            this.vorlagenBMLb.Location = new System.Drawing.Point(3, 167);
            this.vorlagenBMLb.Name = "vorlagenBMLb";
            this.vorlagenBMLb.Size = new System.Drawing.Size(142, 13);
            this.vorlagenBMLb.TabIndex = 13;
            this.vorlagenBMLb.Text = "BeratungsManager Vorlagen";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 84);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(87, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "Steuerbescheide";
            // 
            // vorgangsBereichLb
            // 
            this.vorgangsBereichLb.AutoSize = true;
            this.vorgangsBereichLb.Location = new System.Drawing.Point(3, 110);
            this.vorgangsBereichLb.Name = "vorgangsBereichLb";
            this.vorgangsBereichLb.Size = new System.Drawing.Size(87, 13);
            this.vorgangsBereichLb.TabIndex = 8;
            this.vorgangsBereichLb.Text = "Vorgangsbereich";
            // 
            // vorgangsBereichBn
            // 
            this.vorgangsBereichBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vorgangsBereichBn.AutoSize = true;
            this.vorgangsBereichBn.Location = new System.Drawing.Point(415, 105);
            this.vorgangsBereichBn.Name = "vorgangsBereichBn";
            this.vorgangsBereichBn.Size = new System.Drawing.Size(30, 23);
            this.vorgangsBereichBn.TabIndex = 10;
            this.vorgangsBereichBn.Text = " ...";
            this.vorgangsBereichBn.UseVisualStyleBackColor = true;
            this.vorgangsBereichBn.Click += new System.EventHandler(this.vorgangsBereichBn_Click);
            // 
            // LeistungstypenLb
            // 
            this.LeistungstypenLb.AutoSize = true;
            this.LeistungstypenLb.Location = new System.Drawing.Point(3, 138);
            this.LeistungstypenLb.Name = "LeistungstypenLb";
            this.LeistungstypenLb.Size = new System.Drawing.Size(78, 13);
            this.LeistungstypenLb.TabIndex = 11;
            this.LeistungstypenLb.Text = "Leistungstypen";
            // 
            // nummerLb
            // 
            this.nummerLb.AutoSize = true;
            this.nummerLb.Location = new System.Drawing.Point(3, 6);
            this.nummerLb.Name = "nummerLb";
            this.nummerLb.Size = new System.Drawing.Size(46, 13);
            this.nummerLb.TabIndex = 0;
            this.nummerLb.Text = "Nummer";
            // 
            // archivLb
            // 
            this.archivLb.AutoSize = true;
            this.archivLb.Location = new System.Drawing.Point(3, 58);
            this.archivLb.Name = "archivLb";
            this.archivLb.Size = new System.Drawing.Size(37, 13);
            this.archivLb.TabIndex = 4;
            this.archivLb.Text = "Archiv";
            // 
            // berBausteinVorlagenBn
            // 
            this.berBausteinVorlagenBn.Location = new System.Drawing.Point(200, 220);
            this.berBausteinVorlagenBn.Name = "berBausteinVorlagenBn";
            this.berBausteinVorlagenBn.Size = new System.Drawing.Size(30, 23);
            this.berBausteinVorlagenBn.TabIndex = 20;
            this.berBausteinVorlagenBn.Text = "...";
            this.berBausteinVorlagenBn.UseVisualStyleBackColor = true;
            this.berBausteinVorlagenBn.Click += new System.EventHandler(this.berBausteinVorlagenBn_Click);
            // 
            // berBausteinVorlagenLb
            // 
            this.berBausteinVorlagenLb.AutoSize = true;
            this.berBausteinVorlagenLb.Location = new System.Drawing.Point(3, 225);
            this.berBausteinVorlagenLb.Name = "berBausteinVorlagenLb";
            this.berBausteinVorlagenLb.Size = new System.Drawing.Size(130, 13);
            this.berBausteinVorlagenLb.TabIndex = 19;
            this.berBausteinVorlagenLb.Text = "Berichtsbaustein Vorlagen";
            // 
            // EditFachbereichControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "EditFachbereichControl";
            this.Size = new System.Drawing.Size(448, 270);
            this.Text = "Fachbereich";
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.BindingSource bindingSource;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.Label bezeichnungLb;
        private System.Windows.Forms.TextBox bezeichnungTxt;
        private System.Windows.Forms.CheckBox archivChk;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label archivLb;
        private System.Windows.Forms.Label nummerLb;
        private System.Windows.Forms.TextBox nummerTxt;
        private System.Windows.Forms.Label LeistungstypenLb;
        private System.Windows.Forms.Button vorgangsBereichBn;
        private System.Windows.Forms.Label vorgangsBereichLb;
        private System.Windows.Forms.TextBox vorgangsBereichTxt;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox steuerBescheideCheckBox;
        private System.Windows.Forms.Label vorlagenBMLb;
        private System.Windows.Forms.Button vorlagenBMBn;
        private System.Windows.Forms.Button leistungstypenBn;
        private System.Windows.Forms.Button korrBausteinVorlagenBn;
        private System.Windows.Forms.Label korrBausteinVorlagenLb;
        private System.Windows.Forms.Button berBausteinVorlagenBn;
        private System.Windows.Forms.Label berBausteinVorlagenLb;
    }
}
