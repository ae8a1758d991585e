namespace DrariRia.Import
{
    partial class GesellschafterKontenUebernahmeForm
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
            this.components = new System.ComponentModel.Container();
            this.entnahmenLb = new System.Windows.Forms.Label();
            this.entnahmenTxt = new System.Windows.Forms.TextBox();
            this.beteiligungLb = new System.Windows.Forms.Label();
            this.beteiligungTxt = new System.Windows.Forms.TextBox();
            this.variablesKapitalLb = new System.Windows.Forms.Label();
            this.variablesKapitalTxt = new System.Windows.Forms.TextBox();
            this.festkapitalLb = new System.Windows.Forms.Label();
            this.festkapitalTxt = new System.Windows.Forms.TextBox();
            this.einlagenLb = new System.Windows.Forms.Label();
            this.einlagenTxt = new System.Windows.Forms.TextBox();
            this.datenKontoSonderbetriebsausgabenLb = new System.Windows.Forms.Label();
            this.datenKontoSonderbetriebsausgabenTxt = new System.Windows.Forms.TextBox();
            this.datenKontoSonderbetriebseinnahmenLb = new System.Windows.Forms.Label();
            this.datenKontoSonderbetriebseinnahmenTxt = new System.Windows.Forms.TextBox();
            this.beteiligungCb = new System.Windows.Forms.CheckBox();
            this.festkapitalCb = new System.Windows.Forms.CheckBox();
            this.variablesKapitalCb = new System.Windows.Forms.CheckBox();
            this.entnahmenCb = new System.Windows.Forms.CheckBox();
            this.einlagenCb = new System.Windows.Forms.CheckBox();
            this.sbEinnahmenCb = new System.Windows.Forms.CheckBox();
            this.sbAusgabenCb = new System.Windows.Forms.CheckBox();
            this.okBn = new System.Windows.Forms.Button();
            this.cancelBn = new System.Windows.Forms.Button();
            this.vbGesellschafterBindingSource = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.vbGesellschafterBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // entnahmenLb
            // 
            this.entnahmenLb.AutoSize = true;
            this.entnahmenLb.Location = new System.Drawing.Point(12, 87);
            this.entnahmenLb.Name = "entnahmenLb";
            this.entnahmenLb.Size = new System.Drawing.Size(61, 13);
            this.entnahmenLb.TabIndex = 73;
            this.entnahmenLb.Text = "Entnahmen";
            // 
            // entnahmenTxt
            // 
            this.entnahmenTxt.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
            this.entnahmenTxt.Location = new System.Drawing.Point(242, 84);
            this.entnahmenTxt.Name = "entnahmenTxt";
            this.entnahmenTxt.ReadOnly = true;
            this.entnahmenTxt.Size = new System.Drawing.Size(224, 20);
            this.entnahmenTxt.TabIndex = 74;
            this.entnahmenTxt.TabStop = false;
            // 
            // beteiligungLb
            // 
            this.beteiligungLb.AutoSize = true;
            this.beteiligungLb.Location = new System.Drawing.Point(12, 9);
            this.beteiligungLb.Name = "beteiligungLb";
            this.beteiligungLb.Size = new System.Drawing.Size(59, 13);
            this.beteiligungLb.TabIndex = 71;
            this.beteiligungLb.Text = "Beteiligung";
            // 
            // beteiligungTxt
            // 
            this.beteiligungTxt.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
            this.beteiligungTxt.Location = new System.Drawing.Point(242, 6);
            this.beteiligungTxt.Name = "beteiligungTxt";
            this.beteiligungTxt.ReadOnly = true;
            this.beteiligungTxt.Size = new System.Drawing.Size(224, 20);
            this.beteiligungTxt.TabIndex = 72;
            this.beteiligungTxt.TabStop = false;
            // 
            // variablesKapitalLb
            // 
            this.variablesKapitalLb.AutoSize = true;
            this.variablesKapitalLb.Location = new System.Drawing.Point(12, 61);
            this.variablesKapitalLb.Name = "variablesKapitalLb";
            this.variablesKapitalLb.Size = new System.Drawing.Size(85, 13);
            this.variablesKapitalLb.TabIndex = 69;
            this.variablesKapitalLb.Text = "Variables Kapital";
            // 
            // variablesKapitalTxt
            // 
            this.variablesKapitalTxt.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
            this.variablesKapitalTxt.Location = new System.Drawing.Point(242, 58);
            this.variablesKapitalTxt.Name = "variablesKapitalTxt";
            this.variablesKapitalTxt.ReadOnly = true;
            this.variablesKapitalTxt.Size = new System.Drawing.Size(224, 20);
            this.variablesKapitalTxt.TabIndex = 70;
            this.variablesKapitalTxt.TabStop = false;
            // 
            // festkapitalLb
            // 
            this.festkapitalLb.AutoSize = true;
            this.festkapitalLb.Location = new System.Drawing.Point(12, 35);
            this.festkapitalLb.Name = "festkapitalLb";
            this.festkapitalLb.Size = new System.Drawing.Size(58, 13);
            this.festkapitalLb.TabIndex = 67;
            this.festkapitalLb.Text = "Festkapital";
            // 
            // festkapitalTxt
            // 
            this.festkapitalTxt.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
            this.festkapitalTxt.Location = new System.Drawing.Point(242, 32);
            this.festkapitalTxt.Name = "festkapitalTxt";
            this.festkapitalTxt.ReadOnly = true;
            this.festkapitalTxt.Size = new System.Drawing.Size(224, 20);
            this.festkapitalTxt.TabIndex = 68;
            this.festkapitalTxt.TabStop = false;
            // 
            // einlagenLb
            // 
            this.einlagenLb.AutoSize = true;
            this.einlagenLb.Location = new System.Drawing.Point(12, 113);
            this.einlagenLb.Name = "einlagenLb";
            this.einlagenLb.Size = new System.Drawing.Size(48, 13);
            this.einlagenLb.TabIndex = 65;
            this.einlagenLb.Text = "Einlagen";
            // 
            // einlagenTxt
            // 
            this.einlagenTxt.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
            this.einlagenTxt.Location = new System.Drawing.Point(242, 110);
            this.einlagenTxt.Name = "einlagenTxt";
            this.einlagenTxt.ReadOnly = true;
            this.einlagenTxt.Size = new System.Drawing.Size(224, 20);
            this.einlagenTxt.TabIndex = 66;
            this.einlagenTxt.TabStop = false;
            // 
            // datenKontoSonderbetriebsausgabenLb
            // 
            this.datenKontoSonderbetriebsausgabenLb.AutoSize = true;
            this.datenKontoSonderbetriebsausgabenLb.Location = new System.Drawing.Point(12, 165);
            this.datenKontoSonderbetriebsausgabenLb.Name = "datenKontoSonderbetriebsausgabenLb";
            this.datenKontoSonderbetriebsausgabenLb.Size = new System.Drawing.Size(125, 13);
            this.datenKontoSonderbetriebsausgabenLb.TabIndex = 61;
            this.datenKontoSonderbetriebsausgabenLb.Text = "Sonderbetriebsausgaben";
            // 
            // datenKontoSonderbetriebsausgabenTxt
            // 
            this.datenKontoSonderbetriebsausgabenTxt.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
            this.datenKontoSonderbetriebsausgabenTxt.Location = new System.Drawing.Point(242, 162);
            this.datenKontoSonderbetriebsausgabenTxt.Name = "datenKontoSonderbetriebsausgabenTxt";
            this.datenKontoSonderbetriebsausgabenTxt.ReadOnly = true;
            this.datenKontoSonderbetriebsausgabenTxt.Size = new System.Drawing.Size(224, 20);
            this.datenKontoSonderbetriebsausgabenTxt.TabIndex = 62;
            this.datenKontoSonderbetriebsausgabenTxt.TabStop = false;
            // 
            // datenKontoSonderbetriebseinnahmenLb
            // 
            this.datenKontoSonderbetriebseinnahmenLb.AutoSize = true;
            this.datenKontoSonderbetriebseinnahmenLb.Location = new System.Drawing.Point(12, 139);
            this.datenKontoSonderbetriebseinnahmenLb.Name = "datenKontoSonderbetriebseinnahmenLb";
            this.datenKontoSonderbetriebseinnahmenLb.Size = new System.Drawing.Size(130, 13);
            this.datenKontoSonderbetriebseinnahmenLb.TabIndex = 59;
            this.datenKontoSonderbetriebseinnahmenLb.Text = "Sonderbetriebseinnahmen";
            // 
            // datenKontoSonderbetriebseinnahmenTxt
            // 
            this.datenKontoSonderbetriebseinnahmenTxt.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
            this.datenKontoSonderbetriebseinnahmenTxt.Location = new System.Drawing.Point(242, 136);
            this.datenKontoSonderbetriebseinnahmenTxt.Name = "datenKontoSonderbetriebseinnahmenTxt";
            this.datenKontoSonderbetriebseinnahmenTxt.ReadOnly = true;
            this.datenKontoSonderbetriebseinnahmenTxt.Size = new System.Drawing.Size(224, 20);
            this.datenKontoSonderbetriebseinnahmenTxt.TabIndex = 60;
            this.datenKontoSonderbetriebseinnahmenTxt.TabStop = false;
            //
            // beteiligungCb
            // 
            this.beteiligungCb.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.beteiligungCb.AutoSize = true;
            this.beteiligungCb.Location = new System.Drawing.Point(472, 9);
            this.beteiligungCb.Name = "beteiligungCb";
            this.beteiligungCb.Size = new System.Drawing.Size(15, 14);
            this.beteiligungCb.TabIndex = 75;
            this.beteiligungCb.UseVisualStyleBackColor = true;
            // 
            // festkapitalCb
            // 
            this.festkapitalCb.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.festkapitalCb.AutoSize = true;
            this.festkapitalCb.Location = new System.Drawing.Point(472, 35);
            this.festkapitalCb.Name = "festkapitalCb";
            this.festkapitalCb.Size = new System.Drawing.Size(15, 14);
            this.festkapitalCb.TabIndex = 76;
            this.festkapitalCb.UseVisualStyleBackColor = true;
            // 
            // variablesKapitalCb
            // 
            this.variablesKapitalCb.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.variablesKapitalCb.AutoSize = true;
            this.variablesKapitalCb.Location = new System.Drawing.Point(472, 61);
            this.variablesKapitalCb.Name = "variablesKapitalCb";
            this.variablesKapitalCb.Size = new System.Drawing.Size(15, 14);
            this.variablesKapitalCb.TabIndex = 77;
            this.variablesKapitalCb.UseVisualStyleBackColor = true;
            // 
            // entnahmenCb
            // 
            this.entnahmenCb.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.entnahmenCb.AutoSize = true;
            this.entnahmenCb.Location = new System.Drawing.Point(472, 87);
            this.entnahmenCb.Name = "entnahmenCb";
            this.entnahmenCb.Size = new System.Drawing.Size(15, 14);
            this.entnahmenCb.TabIndex = 78;
            this.entnahmenCb.UseVisualStyleBackColor = true;
            // 
            // einlagenCb
            // 
            this.einlagenCb.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.einlagenCb.AutoSize = true;
            this.einlagenCb.Location = new System.Drawing.Point(472, 113);
            this.einlagenCb.Name = "einlagenCb";
            this.einlagenCb.Size = new System.Drawing.Size(15, 14);
            this.einlagenCb.TabIndex = 79;
            this.einlagenCb.UseVisualStyleBackColor = true;
            // 
            // sbEinnahmenCb
            // 
            this.sbEinnahmenCb.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.sbEinnahmenCb.AutoSize = true;
            this.sbEinnahmenCb.Location = new System.Drawing.Point(472, 139);
            this.sbEinnahmenCb.Name = "sbEinnahmenCb";
            this.sbEinnahmenCb.Size = new System.Drawing.Size(15, 14);
            this.sbEinnahmenCb.TabIndex = 82;
            this.sbEinnahmenCb.UseVisualStyleBackColor = true;
            // 
            // sbAusgabenCb
            // 
            this.sbAusgabenCb.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.sbAusgabenCb.AutoSize = true;
            this.sbAusgabenCb.Location = new System.Drawing.Point(472, 165);
            this.sbAusgabenCb.Name = "sbAusgabenCb";
            this.sbAusgabenCb.Size = new System.Drawing.Size(15, 14);
            this.sbAusgabenCb.TabIndex = 83;
            this.sbAusgabenCb.UseVisualStyleBackColor = true;
            // 
            // okBn
            // 
            this.okBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okBn.Location = new System.Drawing.Point(328, 196);
            this.okBn.Name = "okBn";
            this.okBn.Size = new System.Drawing.Size(78, 23);
            this.okBn.TabIndex = 85;
            this.okBn.Text = "Übernehmen";
            this.okBn.UseVisualStyleBackColor = true;
            this.okBn.Click += new System.EventHandler(this.okBn_Click);
            // 
            // cancelBn
            // 
            this.cancelBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelBn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBn.Location = new System.Drawing.Point(412, 196);
            this.cancelBn.Name = "cancelBn";
            this.cancelBn.Size = new System.Drawing.Size(75, 23);
            this.cancelBn.TabIndex = 86;
            this.cancelBn.Text = "Abbrechen";
            this.cancelBn.UseVisualStyleBackColor = true;
            //
            // GesellschafterKontenUebernahmeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(499, 231);
            this.Controls.Add(this.cancelBn);
            this.Controls.Add(this.okBn);
            this.Controls.Add(this.sbAusgabenCb);
            this.Controls.Add(this.sbEinnahmenCb);
            this.Controls.Add(this.einlagenCb);
            this.Controls.Add(this.entnahmenCb);
            this.Controls.Add(this.variablesKapitalCb);
            this.Controls.Add(this.festkapitalCb);
            this.Controls.Add(this.beteiligungCb);
            this.Controls.Add(this.entnahmenLb);
            this.Controls.Add(this.entnahmenTxt);
            this.Controls.Add(this.beteiligungLb);
            this.Controls.Add(this.beteiligungTxt);
            this.Controls.Add(this.variablesKapitalLb);
            this.Controls.Add(this.variablesKapitalTxt);
            this.Controls.Add(this.festkapitalLb);
            this.Controls.Add(this.festkapitalTxt);
            this.Controls.Add(this.einlagenLb);
            this.Controls.Add(this.einlagenTxt);
            this.Controls.Add(this.datenKontoSonderbetriebsausgabenLb);
            this.Controls.Add(this.datenKontoSonderbetriebsausgabenTxt);
            this.Controls.Add(this.datenKontoSonderbetriebseinnahmenLb);
            this.Controls.Add(this.datenKontoSonderbetriebseinnahmenTxt);
            this.MinimumSize = new System.Drawing.Size(515, 260);
            this.Name = "GesellschafterKontenUebernahme";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Gesellschafterkonten Übernahme";
            ((System.ComponentModel.ISupportInitialize)(this.vbGesellschafterBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        private System.Windows.Forms.Label datenKontoSonderbetriebsausgabenLb;
        private System.Windows.Forms.TextBox datenKontoSonderbetriebsausgabenTxt;
        private System.Windows.Forms.Label datenKontoSonderbetriebseinnahmenLb;
        private System.Windows.Forms.TextBox datenKontoSonderbetriebseinnahmenTxt;
        private System.Windows.Forms.BindingSource vbGesellschafterBindingSource;
        private System.Windows.Forms.Label einlagenLb;
        private System.Windows.Forms.TextBox einlagenTxt;
        private System.Windows.Forms.Label festkapitalLb;
        private System.Windows.Forms.TextBox festkapitalTxt;
        private System.Windows.Forms.Label beteiligungLb;
        private System.Windows.Forms.TextBox beteiligungTxt;
        private System.Windows.Forms.Label variablesKapitalLb;
        private System.Windows.Forms.TextBox variablesKapitalTxt;
        private System.Windows.Forms.Label entnahmenLb;
        private System.Windows.Forms.TextBox entnahmenTxt;
        private System.Windows.Forms.CheckBox beteiligungCb;
        private System.Windows.Forms.CheckBox festkapitalCb;
        private System.Windows.Forms.CheckBox variablesKapitalCb;
        private System.Windows.Forms.CheckBox entnahmenCb;
        private System.Windows.Forms.CheckBox einlagenCb;      
        private System.Windows.Forms.CheckBox sbEinnahmenCb;
        private System.Windows.Forms.CheckBox sbAusgabenCb;
        private System.Windows.Forms.Button okBn;
        private System.Windows.Forms.Button cancelBn;
    }
}
