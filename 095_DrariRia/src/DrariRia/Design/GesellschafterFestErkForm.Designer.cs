using System.Windows.Forms;

namespace DrariRia.Design
{
    partial class GesellschafterFestErkForm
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
            this.vorlageFSTAnschreibenLb = new System.Windows.Forms.Label();
            this.anteilHalbeinkuenfteLb = new System.Windows.Forms.Label();
            this.anteilProzUnterbetKapGLb = new System.Windows.Forms.Label();
            this.beteiligungIstNachLb = new System.Windows.Forms.Label();
            this.zeichennummerLb = new System.Windows.Forms.Label();
            this.einlageLtHandelsregisterLb = new System.Windows.Forms.Label();
            this.anteilProzUntererbetKapGTxt = new System.Windows.Forms.TextBox();
            this.zeichnernummerTxt = new System.Windows.Forms.TextBox();
            this.einlagenLtHandelsregisterTxt = new System.Windows.Forms.TextBox();
            this.okBn = new System.Windows.Forms.Button();
            this.cancelBn = new System.Windows.Forms.Button();
            this.vorlageFSTAnschreibenCb = new System.Windows.Forms.ComboBox();
            this.anteilHalbeinkuenfteCb = new System.Windows.Forms.ComboBox();
            this.beteiligungIstNachCb = new System.Windows.Forms.ComboBox();
            this.gesellschafterBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.fstUebernahmeBn = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.fstBeteiligterAufgeloestCheckBox = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.fstAnteilBeteiligterCb = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.gesellschafterBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // vorlageFSTAnschreibenLb
            // 
            this.vorlageFSTAnschreibenLb.AutoSize = true;
            this.vorlageFSTAnschreibenLb.Location = new System.Drawing.Point(12, 15);
            this.vorlageFSTAnschreibenLb.Name = "vorlageFSTAnschreibenLb";
            this.vorlageFSTAnschreibenLb.Size = new System.Drawing.Size(128, 13);
            this.vorlageFSTAnschreibenLb.TabIndex = 0;
            this.vorlageFSTAnschreibenLb.Text = "Vorlage FST-Anschreiben";
            // 
            // anteilHalbeinkuenfteLb
            // 
            this.anteilHalbeinkuenfteLb.AutoSize = true;
            this.anteilHalbeinkuenfteLb.Location = new System.Drawing.Point(12, 42);
            this.anteilHalbeinkuenfteLb.Name = "anteilHalbeinkuenfteLb";
            this.anteilHalbeinkuenfteLb.Size = new System.Drawing.Size(92, 13);
            this.anteilHalbeinkuenfteLb.TabIndex = 1;
            this.anteilHalbeinkuenfteLb.Text = "Art des Beteiligten";
            // 
            // anteilProzUnterbetKapGLb
            // 
            this.anteilProzUnterbetKapGLb.AutoSize = true;
            this.anteilProzUnterbetKapGLb.Location = new System.Drawing.Point(12, 69);
            this.anteilProzUnterbetKapGLb.Name = "anteilProzUnterbetKapGLb";
            this.anteilProzUnterbetKapGLb.Size = new System.Drawing.Size(122, 13);
            this.anteilProzUnterbetKapGLb.TabIndex = 2;
            this.anteilProzUnterbetKapGLb.Text = "Anteil (%) unterbet.KapG";
            // 
            // beteiligungIstNachLb
            // 
            this.beteiligungIstNachLb.AutoSize = true;
            this.beteiligungIstNachLb.Location = new System.Drawing.Point(12, 95);
            this.beteiligungIstNachLb.Name = "beteiligungIstNachLb";
            this.beteiligungIstNachLb.Size = new System.Drawing.Size(99, 13);
            this.beteiligungIstNachLb.TabIndex = 3;
            this.beteiligungIstNachLb.Text = "Beteiligung ist nach";
            // 
            // zeichennummerLb
            // 
            this.zeichennummerLb.AutoSize = true;
            this.zeichennummerLb.Location = new System.Drawing.Point(13, 121);
            this.zeichennummerLb.Name = "zeichennummerLb";
            this.zeichennummerLb.Size = new System.Drawing.Size(86, 13);
            this.zeichennummerLb.TabIndex = 4;
            this.zeichennummerLb.Text = "Zeichnernummer";
            // 
            // einlageLtHandelsregisterLb
            // 
            this.einlageLtHandelsregisterLb.AutoSize = true;
            this.einlageLtHandelsregisterLb.Location = new System.Drawing.Point(12, 147);
            this.einlageLtHandelsregisterLb.Name = "einlageLtHandelsregisterLb";
            this.einlageLtHandelsregisterLb.Size = new System.Drawing.Size(129, 13);
            this.einlageLtHandelsregisterLb.TabIndex = 5;
            this.einlageLtHandelsregisterLb.Text = "Einlage lt. Handelsregister";
            // 
            // anteilProzUntererbetKapGTxt
            // 
            this.anteilProzUntererbetKapGTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.anteilProzUntererbetKapGTxt.Location = new System.Drawing.Point(251, 66);
            this.anteilProzUntererbetKapGTxt.MaxLength = 3;
            this.anteilProzUntererbetKapGTxt.Name = "anteilProzUntererbetKapGTxt";
            this.anteilProzUntererbetKapGTxt.Size = new System.Drawing.Size(40, 20);
            this.anteilProzUntererbetKapGTxt.TabIndex = 6;
            // 
            // zeichnernummerTxt
            // 
            this.zeichnernummerTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.zeichnernummerTxt.Location = new System.Drawing.Point(251, 118);
            this.zeichnernummerTxt.Name = "zeichnernummerTxt";
            this.zeichnernummerTxt.Size = new System.Drawing.Size(184, 20);
            this.zeichnernummerTxt.TabIndex = 12;
            // 
            // einlagenLtHandelsregisterTxt
            // 
            this.einlagenLtHandelsregisterTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.einlagenLtHandelsregisterTxt.Location = new System.Drawing.Point(251, 144);
            this.einlagenLtHandelsregisterTxt.MaxLength = 9;
            this.einlagenLtHandelsregisterTxt.Name = "einlagenLtHandelsregisterTxt";
            this.einlagenLtHandelsregisterTxt.Size = new System.Drawing.Size(184, 20);
            this.einlagenLtHandelsregisterTxt.TabIndex = 14;
            // 
            // okBn
            // 
            this.okBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okBn.Location = new System.Drawing.Point(274, 247);
            this.okBn.Name = "okBn";
            this.okBn.Size = new System.Drawing.Size(80, 23);
            this.okBn.TabIndex = 30;
            this.okBn.Text = "Übernehmen";
            this.okBn.UseVisualStyleBackColor = true;
            this.okBn.Click += new System.EventHandler(this.okBn_Click);
            // 
            // cancelBn
            // 
            this.cancelBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelBn.Location = new System.Drawing.Point(360, 247);
            this.cancelBn.Name = "cancelBn";
            this.cancelBn.Size = new System.Drawing.Size(75, 23);
            this.cancelBn.TabIndex = 32;
            this.cancelBn.Text = "Abbrechen";
            this.cancelBn.UseVisualStyleBackColor = true;
            this.cancelBn.Click += new System.EventHandler(this.cancelBn_Click);
            // 
            // vorlageFSTAnschreibenCb
            // 
            this.vorlageFSTAnschreibenCb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vorlageFSTAnschreibenCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.vorlageFSTAnschreibenCb.FormattingEnabled = true;
            this.vorlageFSTAnschreibenCb.Location = new System.Drawing.Point(251, 12);
            this.vorlageFSTAnschreibenCb.Name = "vorlageFSTAnschreibenCb";
            this.vorlageFSTAnschreibenCb.Size = new System.Drawing.Size(184, 21);
            this.vorlageFSTAnschreibenCb.TabIndex = 2;
            // 
            // anteilHalbeinkuenfteCb
            // 
            this.anteilHalbeinkuenfteCb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.anteilHalbeinkuenfteCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.anteilHalbeinkuenfteCb.FormattingEnabled = true;
            this.anteilHalbeinkuenfteCb.Location = new System.Drawing.Point(251, 39);
            this.anteilHalbeinkuenfteCb.Name = "anteilHalbeinkuenfteCb";
            this.anteilHalbeinkuenfteCb.Size = new System.Drawing.Size(184, 21);
            this.anteilHalbeinkuenfteCb.TabIndex = 4;
            // 
            // beteiligungIstNachCb
            // 
            this.beteiligungIstNachCb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.beteiligungIstNachCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.beteiligungIstNachCb.FormattingEnabled = true;
            this.beteiligungIstNachCb.ItemHeight = 13;
            this.beteiligungIstNachCb.Location = new System.Drawing.Point(251, 92);
            this.beteiligungIstNachCb.Name = "beteiligungIstNachCb";
            this.beteiligungIstNachCb.Size = new System.Drawing.Size(184, 21);
            this.beteiligungIstNachCb.TabIndex = 8;
            // 
            // fstUebernahmeBn
            // 
            this.fstUebernahmeBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.fstUebernahmeBn.Enabled = false;
            this.fstUebernahmeBn.Location = new System.Drawing.Point(15, 247);
            this.fstUebernahmeBn.Name = "fstUebernahmeBn";
            this.fstUebernahmeBn.Size = new System.Drawing.Size(96, 23);
            this.fstUebernahmeBn.TabIndex = 36;
            this.fstUebernahmeBn.Text = "FST-Übernahme";
            this.fstUebernahmeBn.UseVisualStyleBackColor = true;
            this.fstUebernahmeBn.Click += new System.EventHandler(this.fstUebernahmeBn_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 194);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(226, 39);
            this.label1.TabIndex = 25;
            this.label1.Text = "Beteiligte natürliche Person ist verstorben / \r\nbeteiligte Kapital- oder Personenge" +
    "sellschaft \r\nist gelöscht / aufgelöst / umgewandelt worden";
            // 
            // fstBeteiligterAufgeloestCheckBox
            // 
            this.fstBeteiligterAufgeloestCheckBox.AutoSize = true;
            this.fstBeteiligterAufgeloestCheckBox.Location = new System.Drawing.Point(251, 206);
            this.fstBeteiligterAufgeloestCheckBox.Name = "fstBeteiligterAufgeloestCheckBox";
            this.fstBeteiligterAufgeloestCheckBox.Size = new System.Drawing.Size(15, 14);
            this.fstBeteiligterAufgeloestCheckBox.TabIndex = 18;
            this.fstBeteiligterAufgeloestCheckBox.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 173);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(231, 13);
            this.label2.TabIndex = 27;
            this.label2.Text = "Beteiligter hat seinen Anteil an andere Beteiligte\r\n";
            // 
            // fstAnteilBeteiligterCb
            // 
            this.fstAnteilBeteiligterCb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fstAnteilBeteiligterCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.fstAnteilBeteiligterCb.FormattingEnabled = true;
            this.fstAnteilBeteiligterCb.ItemHeight = 13;
            this.fstAnteilBeteiligterCb.Location = new System.Drawing.Point(251, 170);
            this.fstAnteilBeteiligterCb.Name = "fstAnteilBeteiligterCb";
            this.fstAnteilBeteiligterCb.Size = new System.Drawing.Size(184, 21);
            this.fstAnteilBeteiligterCb.TabIndex = 28;
            // 
            // GesellschafterFestErkForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(447, 282);
            this.Controls.Add(this.fstAnteilBeteiligterCb);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.fstBeteiligterAufgeloestCheckBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.fstUebernahmeBn);
            this.Controls.Add(this.beteiligungIstNachCb);
            this.Controls.Add(this.anteilHalbeinkuenfteCb);
            this.Controls.Add(this.vorlageFSTAnschreibenCb);
            this.Controls.Add(this.cancelBn);
            this.Controls.Add(this.okBn);
            this.Controls.Add(this.einlagenLtHandelsregisterTxt);
            this.Controls.Add(this.zeichnernummerTxt);
            this.Controls.Add(this.anteilProzUntererbetKapGTxt);
            this.Controls.Add(this.einlageLtHandelsregisterLb);
            this.Controls.Add(this.zeichennummerLb);
            this.Controls.Add(this.beteiligungIstNachLb);
            this.Controls.Add(this.anteilProzUnterbetKapGLb);
            this.Controls.Add(this.anteilHalbeinkuenfteLb);
            this.Controls.Add(this.vorlageFSTAnschreibenLb);
            this.MinimumSize = new System.Drawing.Size(460, 320);
            this.Name = "GesellschafterFestErkForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Feststellungserklärung - {0}";
            ((System.ComponentModel.ISupportInitialize)(this.gesellschafterBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Label vorlageFSTAnschreibenLb;
        private Label anteilHalbeinkuenfteLb;
        private Label anteilProzUnterbetKapGLb;
        private Label beteiligungIstNachLb;
        private Label zeichennummerLb;
        private Label einlageLtHandelsregisterLb;
        private TextBox anteilProzUntererbetKapGTxt;
        private TextBox zeichnernummerTxt;
        private TextBox einlagenLtHandelsregisterTxt;
        private Button okBn;
        private Button cancelBn;
        private ComboBox vorlageFSTAnschreibenCb;
        private ComboBox anteilHalbeinkuenfteCb;
        private ComboBox beteiligungIstNachCb;
        private BindingSource gesellschafterBindingSource;
        private Button fstUebernahmeBn;
        private Label label1;
        private CheckBox fstBeteiligterAufgeloestCheckBox;
        private Label label2;
        private ComboBox fstAnteilBeteiligterCb;
    }
}
