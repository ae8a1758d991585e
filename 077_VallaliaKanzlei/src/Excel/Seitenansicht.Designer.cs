namespace Vallalia.Kanzlei.Excel
{
    partial class Seitenansicht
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
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.vScrollbarAnzeigen = new System.Windows.Forms.CheckBox();
            this.hScrollbarAnzeigen = new System.Windows.Forms.CheckBox();
            this.blattregisterAnzeigen = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.definierterZoom = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.radioButtonCustom = new System.Windows.Forms.RadioButton();
            this.radioButton50 = new System.Windows.Forms.RadioButton();
            this.radioButton75 = new System.Windows.Forms.RadioButton();
            this.radioButton100 = new System.Windows.Forms.RadioButton();
            this.radioButton200 = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.gitternetzlinieFarbe = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.gitternetzlinienEinblenden = new System.Windows.Forms.CheckBox();
            this.ueberschriftenEinblenden = new System.Windows.Forms.CheckBox();
            this.gliederungssymboleEinblenden = new System.Windows.Forms.CheckBox();
            this.nullWerteEinblenden = new System.Windows.Forms.CheckBox();
            this.formelnEinblenden = new System.Windows.Forms.CheckBox();
            this.buttonAbbrechen = new System.Windows.Forms.Button();
            this.tabControlSeitenansicht = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.comboBoxOrientierung = new System.Windows.Forms.ComboBox();
            this.comboBoxPapierformat = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.druckbereich = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.label11 = new System.Windows.Forms.Label();
            this.numericUpDownFußzeile = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.numericUpDownKopfzeile = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownRandUnten = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownRandRechts = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownRandLinks = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownRandOben = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.textBoxKopfzeileRechts = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.textBoxKopfzeileMitte = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.textBoxKopfzeileLinks = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.textBoxFußzeileRechts = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.textBoxFußzeileMitte = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.textBoxFußzeileLinks = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.definierterZoom)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.tabControlSeitenansicht.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownFußzeile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownKopfzeile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRandUnten)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRandRechts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRandLinks)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRandOben)).BeginInit();
            this.tabPage3.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.vScrollbarAnzeigen);
            this.groupBox3.Controls.Add(this.hScrollbarAnzeigen);
            this.groupBox3.Controls.Add(this.blattregisterAnzeigen);
            this.groupBox3.Location = new System.Drawing.Point(6, 6);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(384, 43);
            this.groupBox3.TabIndex = 0;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Fenster Optionen";
            // 
            // vScrollbarAnzeigen
            // 
            this.vScrollbarAnzeigen.AutoSize = true;
            this.vScrollbarAnzeigen.Location = new System.Drawing.Point(235, 19);
            this.vScrollbarAnzeigen.Name = "vScrollbarAnzeigen";
            this.vScrollbarAnzeigen.Size = new System.Drawing.Size(131, 17);
            this.vScrollbarAnzeigen.TabIndex = 2;
            this.vScrollbarAnzeigen.Text = "Vertikaler Scrollbalken";
            this.vScrollbarAnzeigen.UseVisualStyleBackColor = true;
            // 
            // hScrollbarAnzeigen
            // 
            this.hScrollbarAnzeigen.AutoSize = true;
            this.hScrollbarAnzeigen.Location = new System.Drawing.Point(93, 19);
            this.hScrollbarAnzeigen.Name = "hScrollbarAnzeigen";
            this.hScrollbarAnzeigen.Size = new System.Drawing.Size(143, 17);
            this.hScrollbarAnzeigen.TabIndex = 1;
            this.hScrollbarAnzeigen.Text = "Horizontaler Scrollbalken";
            this.hScrollbarAnzeigen.UseVisualStyleBackColor = true;
            // 
            // blattregisterAnzeigen
            // 
            this.blattregisterAnzeigen.AutoSize = true;
            this.blattregisterAnzeigen.Location = new System.Drawing.Point(6, 19);
            this.blattregisterAnzeigen.Name = "blattregisterAnzeigen";
            this.blattregisterAnzeigen.Size = new System.Drawing.Size(81, 17);
            this.blattregisterAnzeigen.TabIndex = 0;
            this.blattregisterAnzeigen.Text = "Blattregister";
            this.blattregisterAnzeigen.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.definierterZoom);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.radioButtonCustom);
            this.groupBox2.Controls.Add(this.radioButton50);
            this.groupBox2.Controls.Add(this.radioButton75);
            this.groupBox2.Controls.Add(this.radioButton100);
            this.groupBox2.Controls.Add(this.radioButton200);
            this.groupBox2.Location = new System.Drawing.Point(200, 55);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(190, 164);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Zoommodus";
            // 
            // definierterZoom
            // 
            this.definierterZoom.Location = new System.Drawing.Point(126, 110);
            this.definierterZoom.Maximum = new decimal(new int[] {
            400,
            0,
            0,
            0});
            this.definierterZoom.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.definierterZoom.Name = "definierterZoom";
            this.definierterZoom.Size = new System.Drawing.Size(40, 20);
            this.definierterZoom.TabIndex = 5;
            this.definierterZoom.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(165, 113);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(15, 13);
            this.label2.TabIndex = 6;
            this.label2.Text = "%";
            // 
            // radioButtonCustom
            // 
            this.radioButtonCustom.AutoSize = true;
            this.radioButtonCustom.Location = new System.Drawing.Point(6, 111);
            this.radioButtonCustom.Name = "radioButtonCustom";
            this.radioButtonCustom.Size = new System.Drawing.Size(107, 17);
            this.radioButtonCustom.TabIndex = 4;
            this.radioButtonCustom.TabStop = true;
            this.radioButtonCustom.Text = "Benutzerdefiniert:";
            this.radioButtonCustom.UseVisualStyleBackColor = true;
            // 
            // radioButton50
            // 
            this.radioButton50.AutoSize = true;
            this.radioButton50.Location = new System.Drawing.Point(6, 88);
            this.radioButton50.Name = "radioButton50";
            this.radioButton50.Size = new System.Drawing.Size(45, 17);
            this.radioButton50.TabIndex = 3;
            this.radioButton50.TabStop = true;
            this.radioButton50.Text = "50%";
            this.radioButton50.UseVisualStyleBackColor = true;
            // 
            // radioButton75
            // 
            this.radioButton75.AutoSize = true;
            this.radioButton75.Location = new System.Drawing.Point(6, 65);
            this.radioButton75.Name = "radioButton75";
            this.radioButton75.Size = new System.Drawing.Size(45, 17);
            this.radioButton75.TabIndex = 2;
            this.radioButton75.TabStop = true;
            this.radioButton75.Text = "75%";
            this.radioButton75.UseVisualStyleBackColor = true;
            // 
            // radioButton100
            // 
            this.radioButton100.AutoSize = true;
            this.radioButton100.Location = new System.Drawing.Point(6, 42);
            this.radioButton100.Name = "radioButton100";
            this.radioButton100.Size = new System.Drawing.Size(51, 17);
            this.radioButton100.TabIndex = 1;
            this.radioButton100.TabStop = true;
            this.radioButton100.Text = "100%";
            this.radioButton100.UseVisualStyleBackColor = true;
            // 
            // radioButton200
            // 
            this.radioButton200.AutoSize = true;
            this.radioButton200.Location = new System.Drawing.Point(6, 19);
            this.radioButton200.Name = "radioButton200";
            this.radioButton200.Size = new System.Drawing.Size(51, 17);
            this.radioButton200.TabIndex = 0;
            this.radioButton200.TabStop = true;
            this.radioButton200.Text = "200%";
            this.radioButton200.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.gitternetzlinieFarbe);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.gitternetzlinienEinblenden);
            this.groupBox1.Controls.Add(this.ueberschriftenEinblenden);
            this.groupBox1.Controls.Add(this.gliederungssymboleEinblenden);
            this.groupBox1.Controls.Add(this.nullWerteEinblenden);
            this.groupBox1.Controls.Add(this.formelnEinblenden);
            this.groupBox1.Location = new System.Drawing.Point(6, 55);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(188, 164);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Einblenden/Ausblenden";
            // 
            // gitternetzlinieFarbe
            // 
            this.gitternetzlinieFarbe.Location = new System.Drawing.Point(137, 134);
            this.gitternetzlinieFarbe.Name = "gitternetzlinieFarbe";
            this.gitternetzlinieFarbe.Size = new System.Drawing.Size(45, 23);
            this.gitternetzlinieFarbe.TabIndex = 6;
            this.gitternetzlinieFarbe.UseVisualStyleBackColor = true;
            this.gitternetzlinieFarbe.Click += new System.EventHandler(this.gitternetzlinieFarbe_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 139);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(109, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Farbe Gitternetzlinien:";
            // 
            // gitternetzlinienEinblenden
            // 
            this.gitternetzlinienEinblenden.AutoSize = true;
            this.gitternetzlinienEinblenden.Location = new System.Drawing.Point(6, 111);
            this.gitternetzlinienEinblenden.Name = "gitternetzlinienEinblenden";
            this.gitternetzlinienEinblenden.Size = new System.Drawing.Size(95, 17);
            this.gitternetzlinienEinblenden.TabIndex = 4;
            this.gitternetzlinienEinblenden.Text = "Gitternetzlinien";
            this.gitternetzlinienEinblenden.UseVisualStyleBackColor = true;
            // 
            // ueberschriftenEinblenden
            // 
            this.ueberschriftenEinblenden.AutoSize = true;
            this.ueberschriftenEinblenden.Location = new System.Drawing.Point(6, 88);
            this.ueberschriftenEinblenden.Name = "ueberschriftenEinblenden";
            this.ueberschriftenEinblenden.Size = new System.Drawing.Size(176, 17);
            this.ueberschriftenEinblenden.TabIndex = 3;
            this.ueberschriftenEinblenden.Text = "Zeilen-und Spaltenüberschriften";
            this.ueberschriftenEinblenden.UseVisualStyleBackColor = true;
            // 
            // gliederungssymboleEinblenden
            // 
            this.gliederungssymboleEinblenden.AutoSize = true;
            this.gliederungssymboleEinblenden.Location = new System.Drawing.Point(6, 65);
            this.gliederungssymboleEinblenden.Name = "gliederungssymboleEinblenden";
            this.gliederungssymboleEinblenden.Size = new System.Drawing.Size(120, 17);
            this.gliederungssymboleEinblenden.TabIndex = 2;
            this.gliederungssymboleEinblenden.Text = "Gliederungssymbole";
            this.gliederungssymboleEinblenden.UseVisualStyleBackColor = true;
            // 
            // nullWerteEinblenden
            // 
            this.nullWerteEinblenden.AutoSize = true;
            this.nullWerteEinblenden.Location = new System.Drawing.Point(6, 42);
            this.nullWerteEinblenden.Name = "nullWerteEinblenden";
            this.nullWerteEinblenden.Size = new System.Drawing.Size(76, 17);
            this.nullWerteEinblenden.TabIndex = 1;
            this.nullWerteEinblenden.Text = "Null-Werte";
            this.nullWerteEinblenden.UseVisualStyleBackColor = true;
            // 
            // formelnEinblenden
            // 
            this.formelnEinblenden.AutoSize = true;
            this.formelnEinblenden.Location = new System.Drawing.Point(6, 19);
            this.formelnEinblenden.Name = "formelnEinblenden";
            this.formelnEinblenden.Size = new System.Drawing.Size(63, 17);
            this.formelnEinblenden.TabIndex = 0;
            this.formelnEinblenden.Text = "Formeln";
            this.formelnEinblenden.UseVisualStyleBackColor = true;
            // 
            // buttonAbbrechen
            // 
            this.buttonAbbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonAbbrechen.Location = new System.Drawing.Point(340, 317);
            this.buttonAbbrechen.Name = "buttonAbbrechen";
            this.buttonAbbrechen.Size = new System.Drawing.Size(75, 23);
            this.buttonAbbrechen.TabIndex = 2;
            this.buttonAbbrechen.Text = "Abbrechen";
            this.buttonAbbrechen.UseVisualStyleBackColor = true;
            // 
            // tabControlSeitenansicht
            // 
            this.tabControlSeitenansicht.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControlSeitenansicht.Controls.Add(this.tabPage1);
            this.tabControlSeitenansicht.Controls.Add(this.tabPage2);
            this.tabControlSeitenansicht.Controls.Add(this.tabPage3);
            this.tabControlSeitenansicht.Controls.Add(this.tabPage4);
            this.tabControlSeitenansicht.Location = new System.Drawing.Point(9, 9);
            this.tabControlSeitenansicht.Margin = new System.Windows.Forms.Padding(0);
            this.tabControlSeitenansicht.Name = "tabControlSeitenansicht";
            this.tabControlSeitenansicht.SelectedIndex = 0;
            this.tabControlSeitenansicht.Size = new System.Drawing.Size(406, 305);
            this.tabControlSeitenansicht.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.groupBox3);
            this.tabPage1.Controls.Add(this.groupBox2);
            this.tabPage1.Controls.Add(this.groupBox1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(398, 279);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Seitenansicht";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.groupBox6);
            this.tabPage2.Controls.Add(this.groupBox4);
            this.tabPage2.Controls.Add(this.groupBox5);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(398, 279);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Seitenlayout";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.comboBoxOrientierung);
            this.groupBox6.Controls.Add(this.comboBoxPapierformat);
            this.groupBox6.Controls.Add(this.label9);
            this.groupBox6.Controls.Add(this.label18);
            this.groupBox6.Location = new System.Drawing.Point(6, 111);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(384, 77);
            this.groupBox6.TabIndex = 2;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Größe";
            // 
            // comboBoxOrientierung
            // 
            this.comboBoxOrientierung.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxOrientierung.FormattingEnabled = true;
            this.comboBoxOrientierung.Items.AddRange(new object[] {
            "Querformat",
            "Hochformat"});
            this.comboBoxOrientierung.Location = new System.Drawing.Point(102, 46);
            this.comboBoxOrientierung.Name = "comboBoxOrientierung";
            this.comboBoxOrientierung.Size = new System.Drawing.Size(99, 21);
            this.comboBoxOrientierung.TabIndex = 3;
            // 
            // comboBoxPapierformat
            // 
            this.comboBoxPapierformat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPapierformat.FormattingEnabled = true;
            this.comboBoxPapierformat.Location = new System.Drawing.Point(102, 19);
            this.comboBoxPapierformat.Name = "comboBoxPapierformat";
            this.comboBoxPapierformat.Size = new System.Drawing.Size(99, 21);
            this.comboBoxPapierformat.TabIndex = 1;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(3, 49);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(67, 13);
            this.label9.TabIndex = 2;
            this.label9.Text = "Orientierung:";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(3, 22);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(69, 13);
            this.label18.TabIndex = 0;
            this.label18.Text = "Papierformat:";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.label4);
            this.groupBox4.Controls.Add(this.druckbereich);
            this.groupBox4.Controls.Add(this.label3);
            this.groupBox4.Location = new System.Drawing.Point(6, 194);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(384, 67);
            this.groupBox4.TabIndex = 0;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Druckbereich";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(188, 41);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(91, 13);
            this.label4.TabIndex = 2;
            this.label4.Text = "(Beispiel: A1:D10)";
            // 
            // druckbereich
            // 
            this.druckbereich.Location = new System.Drawing.Point(6, 38);
            this.druckbereich.Name = "druckbereich";
            this.druckbereich.Size = new System.Drawing.Size(169, 20);
            this.druckbereich.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 22);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(120, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Druckbereich festlegen:";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.label11);
            this.groupBox5.Controls.Add(this.numericUpDownFußzeile);
            this.groupBox5.Controls.Add(this.label10);
            this.groupBox5.Controls.Add(this.numericUpDownKopfzeile);
            this.groupBox5.Controls.Add(this.numericUpDownRandUnten);
            this.groupBox5.Controls.Add(this.numericUpDownRandRechts);
            this.groupBox5.Controls.Add(this.numericUpDownRandLinks);
            this.groupBox5.Controls.Add(this.numericUpDownRandOben);
            this.groupBox5.Controls.Add(this.label8);
            this.groupBox5.Controls.Add(this.label7);
            this.groupBox5.Controls.Add(this.label6);
            this.groupBox5.Controls.Add(this.label5);
            this.groupBox5.Location = new System.Drawing.Point(6, 6);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(384, 99);
            this.groupBox5.TabIndex = 1;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Seitenränder (cm)";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(211, 73);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(49, 13);
            this.label11.TabIndex = 10;
            this.label11.Text = "Fußzeile:";
            // 
            // numericUpDownFußzeile
            // 
            this.numericUpDownFußzeile.DecimalPlaces = 1;
            this.numericUpDownFußzeile.Location = new System.Drawing.Point(323, 71);
            this.numericUpDownFußzeile.Name = "numericUpDownFußzeile";
            this.numericUpDownFußzeile.Size = new System.Drawing.Size(55, 20);
            this.numericUpDownFußzeile.TabIndex = 11;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(211, 21);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(53, 13);
            this.label10.TabIndex = 2;
            this.label10.Text = "Kopfzeile:";
            // 
            // numericUpDownKopfzeile
            // 
            this.numericUpDownKopfzeile.DecimalPlaces = 1;
            this.numericUpDownKopfzeile.Location = new System.Drawing.Point(323, 19);
            this.numericUpDownKopfzeile.Name = "numericUpDownKopfzeile";
            this.numericUpDownKopfzeile.Size = new System.Drawing.Size(55, 20);
            this.numericUpDownKopfzeile.TabIndex = 3;
            // 
            // numericUpDownRandUnten
            // 
            this.numericUpDownRandUnten.DecimalPlaces = 1;
            this.numericUpDownRandUnten.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.numericUpDownRandUnten.Location = new System.Drawing.Point(102, 71);
            this.numericUpDownRandUnten.Name = "numericUpDownRandUnten";
            this.numericUpDownRandUnten.Size = new System.Drawing.Size(55, 20);
            this.numericUpDownRandUnten.TabIndex = 9;
            // 
            // numericUpDownRandRechts
            // 
            this.numericUpDownRandRechts.DecimalPlaces = 1;
            this.numericUpDownRandRechts.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.numericUpDownRandRechts.Location = new System.Drawing.Point(323, 45);
            this.numericUpDownRandRechts.Name = "numericUpDownRandRechts";
            this.numericUpDownRandRechts.Size = new System.Drawing.Size(55, 20);
            this.numericUpDownRandRechts.TabIndex = 7;
            // 
            // numericUpDownRandLinks
            // 
            this.numericUpDownRandLinks.DecimalPlaces = 1;
            this.numericUpDownRandLinks.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.numericUpDownRandLinks.Location = new System.Drawing.Point(102, 45);
            this.numericUpDownRandLinks.Name = "numericUpDownRandLinks";
            this.numericUpDownRandLinks.Size = new System.Drawing.Size(55, 20);
            this.numericUpDownRandLinks.TabIndex = 5;
            // 
            // numericUpDownRandOben
            // 
            this.numericUpDownRandOben.DecimalPlaces = 1;
            this.numericUpDownRandOben.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.numericUpDownRandOben.Location = new System.Drawing.Point(102, 19);
            this.numericUpDownRandOben.Name = "numericUpDownRandOben";
            this.numericUpDownRandOben.Size = new System.Drawing.Size(55, 20);
            this.numericUpDownRandOben.TabIndex = 1;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(3, 73);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(39, 13);
            this.label8.TabIndex = 8;
            this.label8.Text = "Unten:";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(211, 47);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(44, 13);
            this.label7.TabIndex = 6;
            this.label7.Text = "Rechts:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(3, 47);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(35, 13);
            this.label6.TabIndex = 4;
            this.label6.Text = "Links:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(3, 21);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(36, 13);
            this.label5.TabIndex = 0;
            this.label5.Text = "Oben:";
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.textBoxKopfzeileRechts);
            this.tabPage3.Controls.Add(this.label14);
            this.tabPage3.Controls.Add(this.textBoxKopfzeileMitte);
            this.tabPage3.Controls.Add(this.label13);
            this.tabPage3.Controls.Add(this.textBoxKopfzeileLinks);
            this.tabPage3.Controls.Add(this.label12);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(398, 279);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Kopfzeile";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // textBoxKopfzeileRechts
            // 
            this.textBoxKopfzeileRechts.Location = new System.Drawing.Point(6, 197);
            this.textBoxKopfzeileRechts.Multiline = true;
            this.textBoxKopfzeileRechts.Name = "textBoxKopfzeileRechts";
            this.textBoxKopfzeileRechts.Size = new System.Drawing.Size(384, 70);
            this.textBoxKopfzeileRechts.TabIndex = 5;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(6, 181);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(85, 13);
            this.label14.TabIndex = 4;
            this.label14.Text = "Kopfzeile rechts:";
            // 
            // textBoxKopfzeileMitte
            // 
            this.textBoxKopfzeileMitte.Location = new System.Drawing.Point(6, 108);
            this.textBoxKopfzeileMitte.Multiline = true;
            this.textBoxKopfzeileMitte.Name = "textBoxKopfzeileMitte";
            this.textBoxKopfzeileMitte.Size = new System.Drawing.Size(384, 70);
            this.textBoxKopfzeileMitte.TabIndex = 3;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(6, 92);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(80, 13);
            this.label13.TabIndex = 2;
            this.label13.Text = "Kopfzeile mittig:";
            // 
            // textBoxKopfzeileLinks
            // 
            this.textBoxKopfzeileLinks.Location = new System.Drawing.Point(6, 19);
            this.textBoxKopfzeileLinks.Multiline = true;
            this.textBoxKopfzeileLinks.Name = "textBoxKopfzeileLinks";
            this.textBoxKopfzeileLinks.Size = new System.Drawing.Size(384, 70);
            this.textBoxKopfzeileLinks.TabIndex = 1;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(6, 3);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(77, 13);
            this.label12.TabIndex = 0;
            this.label12.Text = "Kopfzeile links:";
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.textBoxFußzeileRechts);
            this.tabPage4.Controls.Add(this.label15);
            this.tabPage4.Controls.Add(this.textBoxFußzeileMitte);
            this.tabPage4.Controls.Add(this.label16);
            this.tabPage4.Controls.Add(this.textBoxFußzeileLinks);
            this.tabPage4.Controls.Add(this.label17);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4.Size = new System.Drawing.Size(398, 279);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "Fußzeile";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // textBoxFußzeileRechts
            // 
            this.textBoxFußzeileRechts.Location = new System.Drawing.Point(6, 197);
            this.textBoxFußzeileRechts.Multiline = true;
            this.textBoxFußzeileRechts.Name = "textBoxFußzeileRechts";
            this.textBoxFußzeileRechts.Size = new System.Drawing.Size(384, 70);
            this.textBoxFußzeileRechts.TabIndex = 5;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(6, 181);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(81, 13);
            this.label15.TabIndex = 4;
            this.label15.Text = "Fußzeile rechts:";
            // 
            // textBoxFußzeileMitte
            // 
            this.textBoxFußzeileMitte.Location = new System.Drawing.Point(6, 108);
            this.textBoxFußzeileMitte.Multiline = true;
            this.textBoxFußzeileMitte.Name = "textBoxFußzeileMitte";
            this.textBoxFußzeileMitte.Size = new System.Drawing.Size(384, 70);
            this.textBoxFußzeileMitte.TabIndex = 3;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(6, 92);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(76, 13);
            this.label16.TabIndex = 2;
            this.label16.Text = "Fußzeile mittig:";
            // 
            // textBoxFußzeileLinks
            // 
            this.textBoxFußzeileLinks.Location = new System.Drawing.Point(6, 19);
            this.textBoxFußzeileLinks.Multiline = true;
            this.textBoxFußzeileLinks.Name = "textBoxFußzeileLinks";
            this.textBoxFußzeileLinks.Size = new System.Drawing.Size(384, 70);
            this.textBoxFußzeileLinks.TabIndex = 1;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(6, 3);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(73, 13);
            this.label17.TabIndex = 0;
            this.label17.Text = "Fußzeile links:";
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(258, 317);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // Seitenansicht
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonAbbrechen;
            this.ClientSize = new System.Drawing.Size(424, 352);
            this.Controls.Add(this.buttonAbbrechen);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.tabControlSeitenansicht);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "Seitenansicht";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Seite einrichten";
            this.Load += new System.EventHandler(this.TabellenblattAnpassen_Load);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.definierterZoom)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabControlSeitenansicht.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownFußzeile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownKopfzeile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRandUnten)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRandRechts)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRandLinks)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRandOben)).EndInit();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion


        private System.Windows.Forms.Button buttonAbbrechen;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox gitternetzlinienEinblenden;
        private System.Windows.Forms.CheckBox ueberschriftenEinblenden;
        private System.Windows.Forms.CheckBox gliederungssymboleEinblenden;
        private System.Windows.Forms.CheckBox nullWerteEinblenden;
        private System.Windows.Forms.CheckBox formelnEinblenden;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton radioButtonCustom;
        private System.Windows.Forms.RadioButton radioButton50;
        private System.Windows.Forms.RadioButton radioButton75;
        private System.Windows.Forms.RadioButton radioButton100;
        private System.Windows.Forms.RadioButton radioButton200;
        private System.Windows.Forms.Button gitternetzlinieFarbe;
        private System.Windows.Forms.NumericUpDown definierterZoom;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.CheckBox vScrollbarAnzeigen;
        private System.Windows.Forms.CheckBox hScrollbarAnzeigen;
        private System.Windows.Forms.CheckBox blattregisterAnzeigen;
        private System.Windows.Forms.TabControl tabControlSeitenansicht;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.ComboBox comboBoxOrientierung;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox druckbereich;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.NumericUpDown numericUpDownRandUnten;
        private System.Windows.Forms.NumericUpDown numericUpDownRandRechts;
        private System.Windows.Forms.NumericUpDown numericUpDownRandLinks;
        private System.Windows.Forms.NumericUpDown numericUpDownRandOben;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.NumericUpDown numericUpDownFußzeile;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.NumericUpDown numericUpDownKopfzeile;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.TextBox textBoxKopfzeileRechts;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox textBoxKopfzeileMitte;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox textBoxKopfzeileLinks;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.TextBox textBoxFußzeileRechts;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox textBoxFußzeileMitte;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox textBoxFußzeileLinks;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.ComboBox comboBoxPapierformat;
        private System.Windows.Forms.Label label18;
    }
}
