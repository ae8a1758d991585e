/*
 * Designer half of the account-assignment dialog: InitializeComponent builds two stacked group
 * boxes, one for equity accounts and one for debt accounts, where each row has a label, a
 * read-only text box and a "..." button whose Click goes to a selector handler in the other
 * partial. It also creates the binding source inside the components container and the OK and
 * Cancel buttons. Layout is suspended and the binding source held in BeginInit until every control
 * is configured. The constructor runs InitializeComponent before CreateBindings, because
 * CreateBindings binds these text boxes to kontenBindingSource and so needs them to exist.
 */
namespace DrariRia.Design
{
    partial class MandantKontenzuordnungenForm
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
            // Managed members are touched only when disposing is true, that is, when Dispose() was
            // called and not the finalizer.
            if (disposing && (components != null))
            {
                // Disposing the container also disposes kontenBindingSource, because it was
                // constructed with this.components.
                components.Dispose();
            }
            // The base Form call runs in both cases and disposes the controls added to its
            // Controls collection.
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.eigenkapitalkontenGroupBox = new System.Windows.Forms.GroupBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.festkapitalTxt = new System.Windows.Forms.TextBox();
            this.festkapitalLb = new System.Windows.Forms.Label();
            this.kommanditkapitalTxt = new System.Windows.Forms.TextBox();
            this.festkapitalBn = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.einlagenStillerGesellschafterAktivTxt = new System.Windows.Forms.TextBox();
            this.kommanditkapitalButton = new System.Windows.Forms.Button();
            this.label14 = new System.Windows.Forms.Label();
            this.nachrangigesKapitalAktivTxt = new System.Windows.Forms.TextBox();
            this.dotationskapitalTxt = new System.Windows.Forms.TextBox();
            this.einlagenStillerGesellschafterTxt = new System.Windows.Forms.TextBox();
            this.einlagenStillerGesellschafterAktivButton = new System.Windows.Forms.Button();
            this.label13 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.ausstehendeEinlagenNichtEingefordertTxt = new System.Windows.Forms.TextBox();
            this.waehrungsumrechnungsdifferenzTxt = new System.Windows.Forms.TextBox();
            this.dotationskapitalButton = new System.Windows.Forms.Button();
            this.nachrangigesKapitalTxt = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.ausstehendeEinlagenNichtEingefordertButton = new System.Windows.Forms.Button();
            this.einlagenStillerGesellschafterButton = new System.Windows.Forms.Button();
            this.anteileAnDenRuecklagenTxt = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.genussrechtskapitalTxt = new System.Windows.Forms.TextBox();
            this.nachrangigesKapitalAktivButton = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.nichtEingeforderteAustehendeEinlagenTxt = new System.Windows.Forms.TextBox();
            this.gewinnVerlustvortragTxt = new System.Windows.Forms.TextBox();
            this.waehrungsumrechnungsdifferenzButton = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.steuerlicherAusgleichspostenTxt = new System.Windows.Forms.TextBox();
            this.anteileAnDenRuecklagenButton = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.gewinnErgebnisRuecklagenTxt = new System.Windows.Forms.TextBox();
            this.nichtEingeforderteAustehendeEinlagenButton = new System.Windows.Forms.Button();
            this.nachrangigesKapitalButton = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this.gesellschafterAlsEigenkapitalTxt = new System.Windows.Forms.TextBox();
            this.gewinnErgebnisRuecklageButton = new System.Windows.Forms.Button();
            this.genussrechtskapitalButton = new System.Windows.Forms.Button();
            this.jahresfehlbetragLabel = new System.Windows.Forms.Label();
            this.gewinnVerlustvortragButton = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.steuerlicherAusgleichspostenButton = new System.Windows.Forms.Button();
            this.jahresfehlbetragBn = new System.Windows.Forms.Button();
            this.verlustvortragskontoTxt = new System.Windows.Forms.TextBox();
            this.gesellschafterAlsEigenkapitalButton = new System.Windows.Forms.Button();
            this.jahresfehlbetragTxt = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.verlustvortragskontoButton = new System.Windows.Forms.Button();
            this.jahresueberschussLabel = new System.Windows.Forms.Label();
            this.variablesKapitalTxt = new System.Windows.Forms.TextBox();
            this.variablesKapitalLb = new System.Windows.Forms.Label();
            this.jahresueberschussBn = new System.Windows.Forms.Button();
            this.variablesKapitalBn = new System.Windows.Forms.Button();
            this.entnahmenTxt = new System.Windows.Forms.TextBox();
            this.jahresueberschussTxt = new System.Windows.Forms.TextBox();
            this.entnahmenBn = new System.Windows.Forms.Button();
            this.entnahmenLb = new System.Windows.Forms.Label();
            this.einlagenLb = new System.Windows.Forms.Label();
            this.einlagenBn = new System.Windows.Forms.Button();
            this.einlagenTxt = new System.Windows.Forms.TextBox();
            this.fremdkapitalkontenGroupBox = new System.Windows.Forms.GroupBox();
            this.andereTxt = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.ausstehendeEinlagenEingeforderTxt = new System.Windows.Forms.TextBox();
            this.label20 = new System.Windows.Forms.Label();
            this.verrechnungskontoEinzahlungsverpflichtungenTxt = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.andereButton = new System.Windows.Forms.Button();
            this.forderungenFkTxt = new System.Windows.Forms.TextBox();
            this.ausstehendeEinlagenEingeforderButton = new System.Windows.Forms.Button();
            this.label18 = new System.Windows.Forms.Label();
            this.verrechnungskontoEinzahlungsverpflichtungenButton = new System.Windows.Forms.Button();
            this.darlehenMitFkCharakterTxt = new System.Windows.Forms.TextBox();
            this.forderungenFkButton = new System.Windows.Forms.Button();
            this.label17 = new System.Windows.Forms.Label();
            this.darlehenMitFkCharakterButton = new System.Windows.Forms.Button();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.distancePanel1 = new System.Windows.Forms.Panel();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.divider1 = new Vallalia.Common.Controls.Divider();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.kontenBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.eigenkapitalkontenGroupBox.SuspendLayout();
            this.panel3.SuspendLayout();
            this.fremdkapitalkontenGroupBox.SuspendLayout();
            this.contentPanel.SuspendLayout();
            this.buttonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kontenBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // eigenkapitalkontenGroupBox
            // 
            this.eigenkapitalkontenGroupBox.AutoSize = true;
            this.eigenkapitalkontenGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.eigenkapitalkontenGroupBox.Controls.Add(this.panel3);
            this.eigenkapitalkontenGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.eigenkapitalkontenGroupBox.Location = new System.Drawing.Point(0, 0);
            this.eigenkapitalkontenGroupBox.Name = "eigenkapitalkontenGroupBox";
            this.eigenkapitalkontenGroupBox.Padding = new System.Windows.Forms.Padding(10);
            this.eigenkapitalkontenGroupBox.Size = new System.Drawing.Size(647, 612);
            this.eigenkapitalkontenGroupBox.TabIndex = 77;
            this.eigenkapitalkontenGroupBox.TabStop = false;
            this.eigenkapitalkontenGroupBox.Text = "Eigenkapitalkonten";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.festkapitalTxt);
            this.panel3.Controls.Add(this.festkapitalLb);
            this.panel3.Controls.Add(this.kommanditkapitalTxt);
            this.panel3.Controls.Add(this.festkapitalBn);
            this.panel3.Controls.Add(this.label1);
            this.panel3.Controls.Add(this.einlagenStillerGesellschafterAktivTxt);
            this.panel3.Controls.Add(this.kommanditkapitalButton);
            this.panel3.Controls.Add(this.label14);
            this.panel3.Controls.Add(this.nachrangigesKapitalAktivTxt);
            this.panel3.Controls.Add(this.dotationskapitalTxt);
            this.panel3.Controls.Add(this.einlagenStillerGesellschafterTxt);
            this.panel3.Controls.Add(this.einlagenStillerGesellschafterAktivButton);
            this.panel3.Controls.Add(this.label13);
            this.panel3.Controls.Add(this.label16);
            this.panel3.Controls.Add(this.label8);
            this.panel3.Controls.Add(this.ausstehendeEinlagenNichtEingefordertTxt);
            this.panel3.Controls.Add(this.waehrungsumrechnungsdifferenzTxt);
            this.panel3.Controls.Add(this.dotationskapitalButton);
            this.panel3.Controls.Add(this.nachrangigesKapitalTxt);
            this.panel3.Controls.Add(this.label15);
            this.panel3.Controls.Add(this.label12);
            this.panel3.Controls.Add(this.ausstehendeEinlagenNichtEingefordertButton);
            this.panel3.Controls.Add(this.einlagenStillerGesellschafterButton);
            this.panel3.Controls.Add(this.anteileAnDenRuecklagenTxt);
            this.panel3.Controls.Add(this.label7);
            this.panel3.Controls.Add(this.label11);
            this.panel3.Controls.Add(this.genussrechtskapitalTxt);
            this.panel3.Controls.Add(this.nachrangigesKapitalAktivButton);
            this.panel3.Controls.Add(this.label6);
            this.panel3.Controls.Add(this.nichtEingeforderteAustehendeEinlagenTxt);
            this.panel3.Controls.Add(this.gewinnVerlustvortragTxt);
            this.panel3.Controls.Add(this.waehrungsumrechnungsdifferenzButton);
            this.panel3.Controls.Add(this.label5);
            this.panel3.Controls.Add(this.label10);
            this.panel3.Controls.Add(this.steuerlicherAusgleichspostenTxt);
            this.panel3.Controls.Add(this.anteileAnDenRuecklagenButton);
            this.panel3.Controls.Add(this.label4);
            this.panel3.Controls.Add(this.gewinnErgebnisRuecklagenTxt);
            this.panel3.Controls.Add(this.nichtEingeforderteAustehendeEinlagenButton);
            this.panel3.Controls.Add(this.nachrangigesKapitalButton);
            this.panel3.Controls.Add(this.label9);
            this.panel3.Controls.Add(this.gesellschafterAlsEigenkapitalTxt);
            this.panel3.Controls.Add(this.gewinnErgebnisRuecklageButton);
            this.panel3.Controls.Add(this.genussrechtskapitalButton);
            this.panel3.Controls.Add(this.jahresfehlbetragLabel);
            this.panel3.Controls.Add(this.gewinnVerlustvortragButton);
            this.panel3.Controls.Add(this.label3);
            this.panel3.Controls.Add(this.steuerlicherAusgleichspostenButton);
            this.panel3.Controls.Add(this.jahresfehlbetragBn);
            this.panel3.Controls.Add(this.verlustvortragskontoTxt);
            this.panel3.Controls.Add(this.gesellschafterAlsEigenkapitalButton);
            this.panel3.Controls.Add(this.jahresfehlbetragTxt);
            this.panel3.Controls.Add(this.label2);
            this.panel3.Controls.Add(this.verlustvortragskontoButton);
            this.panel3.Controls.Add(this.jahresueberschussLabel);
            this.panel3.Controls.Add(this.variablesKapitalTxt);
            this.panel3.Controls.Add(this.variablesKapitalLb);
            this.panel3.Controls.Add(this.jahresueberschussBn);
            this.panel3.Controls.Add(this.variablesKapitalBn);
            this.panel3.Controls.Add(this.entnahmenTxt);
            this.panel3.Controls.Add(this.jahresueberschussTxt);
            this.panel3.Controls.Add(this.entnahmenBn);
            this.panel3.Controls.Add(this.entnahmenLb);
            this.panel3.Controls.Add(this.einlagenLb);
            this.panel3.Controls.Add(this.einlagenBn);
            this.panel3.Controls.Add(this.einlagenTxt);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(10, 23);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(627, 579);
            this.panel3.TabIndex = 2;
            // 
            // festkapitalTxt
            // 
            this.festkapitalTxt.Location = new System.Drawing.Point(303, 3);
            this.festkapitalTxt.Name = "festkapitalTxt";
            this.festkapitalTxt.ReadOnly = true;
            this.festkapitalTxt.Size = new System.Drawing.Size(282, 20);
            this.festkapitalTxt.TabIndex = 45;
            this.festkapitalTxt.TabStop = false;
            // 
            // festkapitalLb
            // 
            this.festkapitalLb.AutoSize = true;
            this.festkapitalLb.Location = new System.Drawing.Point(10, 6);
            this.festkapitalLb.Name = "festkapitalLb";
            this.festkapitalLb.Size = new System.Drawing.Size(58, 13);
            this.festkapitalLb.TabIndex = 44;
            this.festkapitalLb.Text = "Festkapital";
            // 
            // kommanditkapitalTxt
            // 
            this.kommanditkapitalTxt.BackColor = System.Drawing.SystemColors.Control;
            this.kommanditkapitalTxt.Location = new System.Drawing.Point(303, 29);
            this.kommanditkapitalTxt.Name = "kommanditkapitalTxt";
            this.kommanditkapitalTxt.ReadOnly = true;
            this.kommanditkapitalTxt.Size = new System.Drawing.Size(282, 20);
            this.kommanditkapitalTxt.TabIndex = 45;
            this.kommanditkapitalTxt.TabStop = false;
            // 
            // festkapitalBn
            // 
            this.festkapitalBn.Location = new System.Drawing.Point(591, 1);
            this.festkapitalBn.Name = "festkapitalBn";
            this.festkapitalBn.Size = new System.Drawing.Size(30, 23);
            this.festkapitalBn.TabIndex = 0;
            this.festkapitalBn.Text = "...";
            this.festkapitalBn.UseVisualStyleBackColor = true;
            this.festkapitalBn.Click += new System.EventHandler(this.festkapitalBn_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 32);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(90, 13);
            this.label1.TabIndex = 44;
            this.label1.Text = "Kommanditkapital";
            // 
            // einlagenStillerGesellschafterAktivTxt
            // 
            this.einlagenStillerGesellschafterAktivTxt.BackColor = System.Drawing.SystemColors.Control;
            this.einlagenStillerGesellschafterAktivTxt.Location = new System.Drawing.Point(303, 498);
            this.einlagenStillerGesellschafterAktivTxt.Name = "einlagenStillerGesellschafterAktivTxt";
            this.einlagenStillerGesellschafterAktivTxt.ReadOnly = true;
            this.einlagenStillerGesellschafterAktivTxt.Size = new System.Drawing.Size(282, 20);
            this.einlagenStillerGesellschafterAktivTxt.TabIndex = 45;
            this.einlagenStillerGesellschafterAktivTxt.TabStop = false;
            // 
            // kommanditkapitalButton
            // 
            this.kommanditkapitalButton.Location = new System.Drawing.Point(591, 27);
            this.kommanditkapitalButton.Name = "kommanditkapitalButton";
            this.kommanditkapitalButton.Size = new System.Drawing.Size(30, 23);
            this.kommanditkapitalButton.TabIndex = 0;
            this.kommanditkapitalButton.Text = "...";
            this.kommanditkapitalButton.UseVisualStyleBackColor = true;
            this.kommanditkapitalButton.Click += new System.EventHandler(this.kommanditkapitalButton_Click);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(10, 501);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(281, 13);
            this.label14.TabIndex = 44;
            this.label14.Text = "Einlagen stiller Gesellschafter mit EK-Charakter [Aktivseite]";
            // 
            // nachrangigesKapitalAktivTxt
            // 
            this.nachrangigesKapitalAktivTxt.BackColor = System.Drawing.SystemColors.Control;
            this.nachrangigesKapitalAktivTxt.Location = new System.Drawing.Point(303, 472);
            this.nachrangigesKapitalAktivTxt.Name = "nachrangigesKapitalAktivTxt";
            this.nachrangigesKapitalAktivTxt.ReadOnly = true;
            this.nachrangigesKapitalAktivTxt.Size = new System.Drawing.Size(282, 20);
            this.nachrangigesKapitalAktivTxt.TabIndex = 51;
            this.nachrangigesKapitalAktivTxt.TabStop = false;
            // 
            // dotationskapitalTxt
            // 
            this.dotationskapitalTxt.BackColor = System.Drawing.SystemColors.Control;
            this.dotationskapitalTxt.Location = new System.Drawing.Point(303, 550);
            this.dotationskapitalTxt.Name = "dotationskapitalTxt";
            this.dotationskapitalTxt.ReadOnly = true;
            this.dotationskapitalTxt.Size = new System.Drawing.Size(282, 20);
            this.dotationskapitalTxt.TabIndex = 45;
            this.dotationskapitalTxt.TabStop = false;
            // 
            // einlagenStillerGesellschafterTxt
            // 
            this.einlagenStillerGesellschafterTxt.BackColor = System.Drawing.SystemColors.Control;
            this.einlagenStillerGesellschafterTxt.Location = new System.Drawing.Point(303, 342);
            this.einlagenStillerGesellschafterTxt.Name = "einlagenStillerGesellschafterTxt";
            this.einlagenStillerGesellschafterTxt.ReadOnly = true;
            this.einlagenStillerGesellschafterTxt.Size = new System.Drawing.Size(282, 20);
            this.einlagenStillerGesellschafterTxt.TabIndex = 45;
            this.einlagenStillerGesellschafterTxt.TabStop = false;
            // 
            // einlagenStillerGesellschafterAktivButton
            // 
            this.einlagenStillerGesellschafterAktivButton.Location = new System.Drawing.Point(591, 496);
            this.einlagenStillerGesellschafterAktivButton.Name = "einlagenStillerGesellschafterAktivButton";
            this.einlagenStillerGesellschafterAktivButton.Size = new System.Drawing.Size(30, 23);
            this.einlagenStillerGesellschafterAktivButton.TabIndex = 0;
            this.einlagenStillerGesellschafterAktivButton.Text = "...";
            this.einlagenStillerGesellschafterAktivButton.UseVisualStyleBackColor = true;
            this.einlagenStillerGesellschafterAktivButton.Click += new System.EventHandler(this.einlagenStillerGesellschafterAktivButton_Click);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(10, 475);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(163, 13);
            this.label13.TabIndex = 50;
            this.label13.Text = "Nachrangiges Kapital [Aktivseite]";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(10, 553);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(83, 13);
            this.label16.TabIndex = 44;
            this.label16.Text = "Dotationskapital";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(10, 345);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(226, 13);
            this.label8.TabIndex = 44;
            this.label8.Text = "Einlagen stiller Gesellschafter mit EK-Charakter";
            // 
            // ausstehendeEinlagenNichtEingefordertTxt
            // 
            this.ausstehendeEinlagenNichtEingefordertTxt.BackColor = System.Drawing.SystemColors.Control;
            this.ausstehendeEinlagenNichtEingefordertTxt.Location = new System.Drawing.Point(303, 524);
            this.ausstehendeEinlagenNichtEingefordertTxt.Name = "ausstehendeEinlagenNichtEingefordertTxt";
            this.ausstehendeEinlagenNichtEingefordertTxt.ReadOnly = true;
            this.ausstehendeEinlagenNichtEingefordertTxt.Size = new System.Drawing.Size(282, 20);
            this.ausstehendeEinlagenNichtEingefordertTxt.TabIndex = 45;
            this.ausstehendeEinlagenNichtEingefordertTxt.TabStop = false;
            // 
            // waehrungsumrechnungsdifferenzTxt
            // 
            this.waehrungsumrechnungsdifferenzTxt.BackColor = System.Drawing.SystemColors.Control;
            this.waehrungsumrechnungsdifferenzTxt.Location = new System.Drawing.Point(303, 446);
            this.waehrungsumrechnungsdifferenzTxt.Name = "waehrungsumrechnungsdifferenzTxt";
            this.waehrungsumrechnungsdifferenzTxt.ReadOnly = true;
            this.waehrungsumrechnungsdifferenzTxt.Size = new System.Drawing.Size(282, 20);
            this.waehrungsumrechnungsdifferenzTxt.TabIndex = 51;
            this.waehrungsumrechnungsdifferenzTxt.TabStop = false;
            // 
            // dotationskapitalButton
            // 
            this.dotationskapitalButton.Location = new System.Drawing.Point(591, 548);
            this.dotationskapitalButton.Name = "dotationskapitalButton";
            this.dotationskapitalButton.Size = new System.Drawing.Size(30, 23);
            this.dotationskapitalButton.TabIndex = 1;
            this.dotationskapitalButton.Text = "...";
            this.dotationskapitalButton.UseVisualStyleBackColor = true;
            this.dotationskapitalButton.Click += new System.EventHandler(this.dotationskapitalButton_Click);
            // 
            // nachrangigesKapitalTxt
            // 
            this.nachrangigesKapitalTxt.BackColor = System.Drawing.SystemColors.Control;
            this.nachrangigesKapitalTxt.Location = new System.Drawing.Point(303, 316);
            this.nachrangigesKapitalTxt.Name = "nachrangigesKapitalTxt";
            this.nachrangigesKapitalTxt.ReadOnly = true;
            this.nachrangigesKapitalTxt.Size = new System.Drawing.Size(282, 20);
            this.nachrangigesKapitalTxt.TabIndex = 51;
            this.nachrangigesKapitalTxt.TabStop = false;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(10, 527);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(197, 13);
            this.label15.TabIndex = 44;
            this.label15.Text = "ausstehende Einlagen nicht eingefordert";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(10, 449);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(172, 13);
            this.label12.TabIndex = 50;
            this.label12.Text = "Währungsumrechnungsdifferenzen";
            // 
            // ausstehendeEinlagenNichtEingefordertButton
            // 
            this.ausstehendeEinlagenNichtEingefordertButton.Location = new System.Drawing.Point(591, 522);
            this.ausstehendeEinlagenNichtEingefordertButton.Name = "ausstehendeEinlagenNichtEingefordertButton";
            this.ausstehendeEinlagenNichtEingefordertButton.Size = new System.Drawing.Size(30, 23);
            this.ausstehendeEinlagenNichtEingefordertButton.TabIndex = 0;
            this.ausstehendeEinlagenNichtEingefordertButton.Text = "...";
            this.ausstehendeEinlagenNichtEingefordertButton.UseVisualStyleBackColor = true;
            this.ausstehendeEinlagenNichtEingefordertButton.Click += new System.EventHandler(this.ausstehendeEinlagenNichtEingefordertButton_Click);
            // 
            // einlagenStillerGesellschafterButton
            // 
            this.einlagenStillerGesellschafterButton.Location = new System.Drawing.Point(591, 340);
            this.einlagenStillerGesellschafterButton.Name = "einlagenStillerGesellschafterButton";
            this.einlagenStillerGesellschafterButton.Size = new System.Drawing.Size(30, 23);
            this.einlagenStillerGesellschafterButton.TabIndex = 0;
            this.einlagenStillerGesellschafterButton.Text = "...";
            this.einlagenStillerGesellschafterButton.UseVisualStyleBackColor = true;
            this.einlagenStillerGesellschafterButton.Click += new System.EventHandler(this.einlagenStillerGesellschafterButton_Click);
            // 
            // anteileAnDenRuecklagenTxt
            // 
            this.anteileAnDenRuecklagenTxt.BackColor = System.Drawing.SystemColors.Control;
            this.anteileAnDenRuecklagenTxt.Location = new System.Drawing.Point(303, 420);
            this.anteileAnDenRuecklagenTxt.Name = "anteileAnDenRuecklagenTxt";
            this.anteileAnDenRuecklagenTxt.ReadOnly = true;
            this.anteileAnDenRuecklagenTxt.Size = new System.Drawing.Size(282, 20);
            this.anteileAnDenRuecklagenTxt.TabIndex = 51;
            this.anteileAnDenRuecklagenTxt.TabStop = false;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(10, 319);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(180, 13);
            this.label7.TabIndex = 50;
            this.label7.Text = "Nachrangiges Kapital (EK-Charakter)";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(10, 423);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(130, 13);
            this.label11.TabIndex = 50;
            this.label11.Text = "Anteile an den Rücklagen";
            // 
            // genussrechtskapitalTxt
            // 
            this.genussrechtskapitalTxt.BackColor = System.Drawing.SystemColors.Control;
            this.genussrechtskapitalTxt.Location = new System.Drawing.Point(303, 290);
            this.genussrechtskapitalTxt.Name = "genussrechtskapitalTxt";
            this.genussrechtskapitalTxt.ReadOnly = true;
            this.genussrechtskapitalTxt.Size = new System.Drawing.Size(282, 20);
            this.genussrechtskapitalTxt.TabIndex = 51;
            this.genussrechtskapitalTxt.TabStop = false;
            // 
            // nachrangigesKapitalAktivButton
            // 
            this.nachrangigesKapitalAktivButton.Location = new System.Drawing.Point(591, 470);
            this.nachrangigesKapitalAktivButton.Name = "nachrangigesKapitalAktivButton";
            this.nachrangigesKapitalAktivButton.Size = new System.Drawing.Size(30, 23);
            this.nachrangigesKapitalAktivButton.TabIndex = 4;
            this.nachrangigesKapitalAktivButton.Text = "...";
            this.nachrangigesKapitalAktivButton.UseVisualStyleBackColor = true;
            this.nachrangigesKapitalAktivButton.Click += new System.EventHandler(this.nachrangigesKapitalAktivButton_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(10, 293);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(185, 13);
            this.label6.TabIndex = 50;
            this.label6.Text = "Genussrechtskapital mit EK-Charakter";
            // 
            // nichtEingeforderteAustehendeEinlagenTxt
            // 
            this.nichtEingeforderteAustehendeEinlagenTxt.BackColor = System.Drawing.SystemColors.Control;
            this.nichtEingeforderteAustehendeEinlagenTxt.Location = new System.Drawing.Point(303, 394);
            this.nichtEingeforderteAustehendeEinlagenTxt.Name = "nichtEingeforderteAustehendeEinlagenTxt";
            this.nichtEingeforderteAustehendeEinlagenTxt.ReadOnly = true;
            this.nichtEingeforderteAustehendeEinlagenTxt.Size = new System.Drawing.Size(282, 20);
            this.nichtEingeforderteAustehendeEinlagenTxt.TabIndex = 51;
            this.nichtEingeforderteAustehendeEinlagenTxt.TabStop = false;
            // 
            // gewinnVerlustvortragTxt
            // 
            this.gewinnVerlustvortragTxt.BackColor = System.Drawing.SystemColors.Control;
            this.gewinnVerlustvortragTxt.Location = new System.Drawing.Point(303, 264);
            this.gewinnVerlustvortragTxt.Name = "gewinnVerlustvortragTxt";
            this.gewinnVerlustvortragTxt.ReadOnly = true;
            this.gewinnVerlustvortragTxt.Size = new System.Drawing.Size(282, 20);
            this.gewinnVerlustvortragTxt.TabIndex = 51;
            this.gewinnVerlustvortragTxt.TabStop = false;
            // 
            // waehrungsumrechnungsdifferenzButton
            // 
            this.waehrungsumrechnungsdifferenzButton.Location = new System.Drawing.Point(591, 444);
            this.waehrungsumrechnungsdifferenzButton.Name = "waehrungsumrechnungsdifferenzButton";
            this.waehrungsumrechnungsdifferenzButton.Size = new System.Drawing.Size(30, 23);
            this.waehrungsumrechnungsdifferenzButton.TabIndex = 3;
            this.waehrungsumrechnungsdifferenzButton.Text = "...";
            this.waehrungsumrechnungsdifferenzButton.UseVisualStyleBackColor = true;
            this.waehrungsumrechnungsdifferenzButton.Click += new System.EventHandler(this.waehrungsumrechnungsdifferenzButton_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(10, 267);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(287, 13);
            this.label5.TabIndex = 50;
            this.label5.Text = "Gewinn-/Verlustvortrag i. S. des § 264c Abs. 2 HGB bei PG";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(10, 397);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(203, 13);
            this.label10.TabIndex = 50;
            this.label10.Text = "nicht eingeforderte ausstehende Einlagen";
            // 
            // steuerlicherAusgleichspostenTxt
            // 
            this.steuerlicherAusgleichspostenTxt.BackColor = System.Drawing.SystemColors.Control;
            this.steuerlicherAusgleichspostenTxt.Location = new System.Drawing.Point(303, 185);
            this.steuerlicherAusgleichspostenTxt.Name = "steuerlicherAusgleichspostenTxt";
            this.steuerlicherAusgleichspostenTxt.ReadOnly = true;
            this.steuerlicherAusgleichspostenTxt.Size = new System.Drawing.Size(282, 20);
            this.steuerlicherAusgleichspostenTxt.TabIndex = 51;
            this.steuerlicherAusgleichspostenTxt.TabStop = false;
            // 
            // anteileAnDenRuecklagenButton
            // 
            this.anteileAnDenRuecklagenButton.Location = new System.Drawing.Point(591, 418);
            this.anteileAnDenRuecklagenButton.Name = "anteileAnDenRuecklagenButton";
            this.anteileAnDenRuecklagenButton.Size = new System.Drawing.Size(30, 23);
            this.anteileAnDenRuecklagenButton.TabIndex = 2;
            this.anteileAnDenRuecklagenButton.Text = "...";
            this.anteileAnDenRuecklagenButton.UseVisualStyleBackColor = true;
            this.anteileAnDenRuecklagenButton.Click += new System.EventHandler(this.anteileAnDenRuecklagenButton_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(10, 188);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(147, 13);
            this.label4.TabIndex = 50;
            this.label4.Text = "steuerlicher Ausgleichsposten";
            // 
            // gewinnErgebnisRuecklagenTxt
            // 
            this.gewinnErgebnisRuecklagenTxt.BackColor = System.Drawing.SystemColors.Control;
            this.gewinnErgebnisRuecklagenTxt.Location = new System.Drawing.Point(303, 368);
            this.gewinnErgebnisRuecklagenTxt.Name = "gewinnErgebnisRuecklagenTxt";
            this.gewinnErgebnisRuecklagenTxt.ReadOnly = true;
            this.gewinnErgebnisRuecklagenTxt.Size = new System.Drawing.Size(282, 20);
            this.gewinnErgebnisRuecklagenTxt.TabIndex = 51;
            this.gewinnErgebnisRuecklagenTxt.TabStop = false;
            // 
            // nichtEingeforderteAustehendeEinlagenButton
            // 
            this.nichtEingeforderteAustehendeEinlagenButton.Location = new System.Drawing.Point(591, 392);
            this.nichtEingeforderteAustehendeEinlagenButton.Name = "nichtEingeforderteAustehendeEinlagenButton";
            this.nichtEingeforderteAustehendeEinlagenButton.Size = new System.Drawing.Size(30, 23);
            this.nichtEingeforderteAustehendeEinlagenButton.TabIndex = 1;
            this.nichtEingeforderteAustehendeEinlagenButton.Text = "...";
            this.nichtEingeforderteAustehendeEinlagenButton.UseVisualStyleBackColor = true;
            this.nichtEingeforderteAustehendeEinlagenButton.Click += new System.EventHandler(this.nichtEingeforderteAustehendeEinlagenButton_Click);
            // 
            // nachrangigesKapitalButton
            // 
            this.nachrangigesKapitalButton.Location = new System.Drawing.Point(591, 314);
            this.nachrangigesKapitalButton.Name = "nachrangigesKapitalButton";
            this.nachrangigesKapitalButton.Size = new System.Drawing.Size(30, 23);
            this.nachrangigesKapitalButton.TabIndex = 10;
            this.nachrangigesKapitalButton.Text = "...";
            this.nachrangigesKapitalButton.UseVisualStyleBackColor = true;
            this.nachrangigesKapitalButton.Click += new System.EventHandler(this.nachrangigesKapitalButton_Click);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(10, 371);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(183, 13);
            this.label9.TabIndex = 50;
            this.label9.Text = "Gewinnrücklagen/Ergebnisrücklagen";
            // 
            // gesellschafterAlsEigenkapitalTxt
            // 
            this.gesellschafterAlsEigenkapitalTxt.BackColor = System.Drawing.SystemColors.Control;
            this.gesellschafterAlsEigenkapitalTxt.Location = new System.Drawing.Point(303, 159);
            this.gesellschafterAlsEigenkapitalTxt.Name = "gesellschafterAlsEigenkapitalTxt";
            this.gesellschafterAlsEigenkapitalTxt.ReadOnly = true;
            this.gesellschafterAlsEigenkapitalTxt.Size = new System.Drawing.Size(282, 20);
            this.gesellschafterAlsEigenkapitalTxt.TabIndex = 51;
            this.gesellschafterAlsEigenkapitalTxt.TabStop = false;
            // 
            // gewinnErgebnisRuecklageButton
            // 
            this.gewinnErgebnisRuecklageButton.Location = new System.Drawing.Point(591, 366);
            this.gewinnErgebnisRuecklageButton.Name = "gewinnErgebnisRuecklageButton";
            this.gewinnErgebnisRuecklageButton.Size = new System.Drawing.Size(30, 23);
            this.gewinnErgebnisRuecklageButton.TabIndex = 0;
            this.gewinnErgebnisRuecklageButton.Text = "...";
            this.gewinnErgebnisRuecklageButton.UseVisualStyleBackColor = true;
            this.gewinnErgebnisRuecklageButton.Click += new System.EventHandler(this.gewinnErgebnisRuecklageButton_Click);
            // 
            // genussrechtskapitalButton
            // 
            this.genussrechtskapitalButton.Location = new System.Drawing.Point(591, 288);
            this.genussrechtskapitalButton.Name = "genussrechtskapitalButton";
            this.genussrechtskapitalButton.Size = new System.Drawing.Size(30, 23);
            this.genussrechtskapitalButton.TabIndex = 9;
            this.genussrechtskapitalButton.Text = "...";
            this.genussrechtskapitalButton.UseVisualStyleBackColor = true;
            this.genussrechtskapitalButton.Click += new System.EventHandler(this.genussrechtskapitalButton_Click);
            // 
            // jahresfehlbetragLabel
            // 
            this.jahresfehlbetragLabel.AutoSize = true;
            this.jahresfehlbetragLabel.Location = new System.Drawing.Point(10, 241);
            this.jahresfehlbetragLabel.Name = "jahresfehlbetragLabel";
            this.jahresfehlbetragLabel.Size = new System.Drawing.Size(85, 13);
            this.jahresfehlbetragLabel.TabIndex = 75;
            this.jahresfehlbetragLabel.Text = "Jahresfehlbetrag";
            // 
            // gewinnVerlustvortragButton
            // 
            this.gewinnVerlustvortragButton.Location = new System.Drawing.Point(591, 262);
            this.gewinnVerlustvortragButton.Name = "gewinnVerlustvortragButton";
            this.gewinnVerlustvortragButton.Size = new System.Drawing.Size(30, 23);
            this.gewinnVerlustvortragButton.TabIndex = 8;
            this.gewinnVerlustvortragButton.Text = "...";
            this.gewinnVerlustvortragButton.UseVisualStyleBackColor = true;
            this.gewinnVerlustvortragButton.Click += new System.EventHandler(this.gewinnVerlustvortragButton_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 162);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(192, 13);
            this.label3.TabIndex = 50;
            this.label3.Text = "Gesellschafterdarlehen als Eigenkapital";
            // 
            // steuerlicherAusgleichspostenButton
            // 
            this.steuerlicherAusgleichspostenButton.Location = new System.Drawing.Point(591, 183);
            this.steuerlicherAusgleichspostenButton.Name = "steuerlicherAusgleichspostenButton";
            this.steuerlicherAusgleichspostenButton.Size = new System.Drawing.Size(30, 23);
            this.steuerlicherAusgleichspostenButton.TabIndex = 5;
            this.steuerlicherAusgleichspostenButton.Text = "...";
            this.steuerlicherAusgleichspostenButton.UseVisualStyleBackColor = true;
            this.steuerlicherAusgleichspostenButton.Click += new System.EventHandler(this.steuerlicherAusgleichspostenButton_Click);
            // 
            // jahresfehlbetragBn
            // 
            this.jahresfehlbetragBn.Location = new System.Drawing.Point(591, 236);
            this.jahresfehlbetragBn.Name = "jahresfehlbetragBn";
            this.jahresfehlbetragBn.Size = new System.Drawing.Size(30, 23);
            this.jahresfehlbetragBn.TabIndex = 7;
            this.jahresfehlbetragBn.Text = "...";
            this.jahresfehlbetragBn.UseVisualStyleBackColor = true;
            this.jahresfehlbetragBn.Click += new System.EventHandler(this.jahresfehlbetragBn_Click);
            // 
            // verlustvortragskontoTxt
            // 
            this.verlustvortragskontoTxt.BackColor = System.Drawing.SystemColors.Control;
            this.verlustvortragskontoTxt.Location = new System.Drawing.Point(303, 81);
            this.verlustvortragskontoTxt.Name = "verlustvortragskontoTxt";
            this.verlustvortragskontoTxt.ReadOnly = true;
            this.verlustvortragskontoTxt.Size = new System.Drawing.Size(282, 20);
            this.verlustvortragskontoTxt.TabIndex = 51;
            this.verlustvortragskontoTxt.TabStop = false;
            // 
            // gesellschafterAlsEigenkapitalButton
            // 
            this.gesellschafterAlsEigenkapitalButton.Location = new System.Drawing.Point(591, 157);
            this.gesellschafterAlsEigenkapitalButton.Name = "gesellschafterAlsEigenkapitalButton";
            this.gesellschafterAlsEigenkapitalButton.Size = new System.Drawing.Size(30, 23);
            this.gesellschafterAlsEigenkapitalButton.TabIndex = 4;
            this.gesellschafterAlsEigenkapitalButton.Text = "...";
            this.gesellschafterAlsEigenkapitalButton.UseVisualStyleBackColor = true;
            this.gesellschafterAlsEigenkapitalButton.Click += new System.EventHandler(this.gesellschafterAlsEigenkapitalButton_Click);
            // 
            // jahresfehlbetragTxt
            // 
            this.jahresfehlbetragTxt.Location = new System.Drawing.Point(303, 238);
            this.jahresfehlbetragTxt.Name = "jahresfehlbetragTxt";
            this.jahresfehlbetragTxt.ReadOnly = true;
            this.jahresfehlbetragTxt.Size = new System.Drawing.Size(282, 20);
            this.jahresfehlbetragTxt.TabIndex = 73;
            this.jahresfehlbetragTxt.TabStop = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 84);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(104, 13);
            this.label2.TabIndex = 50;
            this.label2.Text = "Verlustvortragskonto";
            // 
            // verlustvortragskontoButton
            // 
            this.verlustvortragskontoButton.Location = new System.Drawing.Point(591, 79);
            this.verlustvortragskontoButton.Name = "verlustvortragskontoButton";
            this.verlustvortragskontoButton.Size = new System.Drawing.Size(30, 23);
            this.verlustvortragskontoButton.TabIndex = 1;
            this.verlustvortragskontoButton.Text = "...";
            this.verlustvortragskontoButton.UseVisualStyleBackColor = true;
            this.verlustvortragskontoButton.Click += new System.EventHandler(this.verlustvortragskontoButton_Click);
            // 
            // jahresueberschussLabel
            // 
            this.jahresueberschussLabel.AutoSize = true;
            this.jahresueberschussLabel.Location = new System.Drawing.Point(10, 215);
            this.jahresueberschussLabel.Name = "jahresueberschussLabel";
            this.jahresueberschussLabel.Size = new System.Drawing.Size(92, 13);
            this.jahresueberschussLabel.TabIndex = 72;
            this.jahresueberschussLabel.Text = "Jahresüberschuss";
            // 
            // variablesKapitalTxt
            // 
            this.variablesKapitalTxt.Location = new System.Drawing.Point(303, 55);
            this.variablesKapitalTxt.Name = "variablesKapitalTxt";
            this.variablesKapitalTxt.ReadOnly = true;
            this.variablesKapitalTxt.Size = new System.Drawing.Size(282, 20);
            this.variablesKapitalTxt.TabIndex = 48;
            this.variablesKapitalTxt.TabStop = false;
            // 
            // variablesKapitalLb
            // 
            this.variablesKapitalLb.AutoSize = true;
            this.variablesKapitalLb.Location = new System.Drawing.Point(10, 58);
            this.variablesKapitalLb.Name = "variablesKapitalLb";
            this.variablesKapitalLb.Size = new System.Drawing.Size(85, 13);
            this.variablesKapitalLb.TabIndex = 47;
            this.variablesKapitalLb.Text = "Variables Kapital";
            // 
            // jahresueberschussBn
            // 
            this.jahresueberschussBn.Location = new System.Drawing.Point(591, 210);
            this.jahresueberschussBn.Name = "jahresueberschussBn";
            this.jahresueberschussBn.Size = new System.Drawing.Size(30, 23);
            this.jahresueberschussBn.TabIndex = 6;
            this.jahresueberschussBn.Text = "...";
            this.jahresueberschussBn.UseVisualStyleBackColor = true;
            this.jahresueberschussBn.Click += new System.EventHandler(this.jahresueberschussBn_Click);
            // 
            // variablesKapitalBn
            // 
            this.variablesKapitalBn.Location = new System.Drawing.Point(591, 53);
            this.variablesKapitalBn.Name = "variablesKapitalBn";
            this.variablesKapitalBn.Size = new System.Drawing.Size(30, 23);
            this.variablesKapitalBn.TabIndex = 0;
            this.variablesKapitalBn.Text = "...";
            this.variablesKapitalBn.UseVisualStyleBackColor = true;
            this.variablesKapitalBn.Click += new System.EventHandler(this.variablesKapitalBn_Click);
            // 
            // entnahmenTxt
            // 
            this.entnahmenTxt.Location = new System.Drawing.Point(303, 107);
            this.entnahmenTxt.Name = "entnahmenTxt";
            this.entnahmenTxt.ReadOnly = true;
            this.entnahmenTxt.Size = new System.Drawing.Size(282, 20);
            this.entnahmenTxt.TabIndex = 54;
            this.entnahmenTxt.TabStop = false;
            // 
            // jahresueberschussTxt
            // 
            this.jahresueberschussTxt.Location = new System.Drawing.Point(303, 212);
            this.jahresueberschussTxt.Name = "jahresueberschussTxt";
            this.jahresueberschussTxt.ReadOnly = true;
            this.jahresueberschussTxt.Size = new System.Drawing.Size(282, 20);
            this.jahresueberschussTxt.TabIndex = 70;
            this.jahresueberschussTxt.TabStop = false;
            // 
            // entnahmenBn
            // 
            this.entnahmenBn.Location = new System.Drawing.Point(591, 105);
            this.entnahmenBn.Name = "entnahmenBn";
            this.entnahmenBn.Size = new System.Drawing.Size(30, 23);
            this.entnahmenBn.TabIndex = 2;
            this.entnahmenBn.Text = "...";
            this.entnahmenBn.UseVisualStyleBackColor = true;
            this.entnahmenBn.Click += new System.EventHandler(this.entnahmenBn_Click);
            // 
            // entnahmenLb
            // 
            this.entnahmenLb.AutoSize = true;
            this.entnahmenLb.Location = new System.Drawing.Point(10, 110);
            this.entnahmenLb.Name = "entnahmenLb";
            this.entnahmenLb.Size = new System.Drawing.Size(61, 13);
            this.entnahmenLb.TabIndex = 53;
            this.entnahmenLb.Text = "Entnahmen";
            // 
            // einlagenLb
            // 
            this.einlagenLb.AutoSize = true;
            this.einlagenLb.Location = new System.Drawing.Point(10, 136);
            this.einlagenLb.Name = "einlagenLb";
            this.einlagenLb.Size = new System.Drawing.Size(48, 13);
            this.einlagenLb.TabIndex = 41;
            this.einlagenLb.Text = "Einlagen";
            // 
            // einlagenBn
            // 
            this.einlagenBn.Location = new System.Drawing.Point(591, 131);
            this.einlagenBn.Name = "einlagenBn";
            this.einlagenBn.Size = new System.Drawing.Size(30, 23);
            this.einlagenBn.TabIndex = 3;
            this.einlagenBn.Text = "...";
            this.einlagenBn.UseVisualStyleBackColor = true;
            this.einlagenBn.Click += new System.EventHandler(this.einlagenBn_Click);
            // 
            // einlagenTxt
            // 
            this.einlagenTxt.Location = new System.Drawing.Point(303, 133);
            this.einlagenTxt.Name = "einlagenTxt";
            this.einlagenTxt.ReadOnly = true;
            this.einlagenTxt.Size = new System.Drawing.Size(282, 20);
            this.einlagenTxt.TabIndex = 42;
            this.einlagenTxt.TabStop = false;
            // 
            // fremdkapitalkontenGroupBox
            // 
            this.fremdkapitalkontenGroupBox.AutoSize = true;
            this.fremdkapitalkontenGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.fremdkapitalkontenGroupBox.Controls.Add(this.andereTxt);
            this.fremdkapitalkontenGroupBox.Controls.Add(this.label21);
            this.fremdkapitalkontenGroupBox.Controls.Add(this.ausstehendeEinlagenEingeforderTxt);
            this.fremdkapitalkontenGroupBox.Controls.Add(this.label20);
            this.fremdkapitalkontenGroupBox.Controls.Add(this.verrechnungskontoEinzahlungsverpflichtungenTxt);
            this.fremdkapitalkontenGroupBox.Controls.Add(this.label19);
            this.fremdkapitalkontenGroupBox.Controls.Add(this.andereButton);
            this.fremdkapitalkontenGroupBox.Controls.Add(this.forderungenFkTxt);
            this.fremdkapitalkontenGroupBox.Controls.Add(this.ausstehendeEinlagenEingeforderButton);
            this.fremdkapitalkontenGroupBox.Controls.Add(this.label18);
            this.fremdkapitalkontenGroupBox.Controls.Add(this.verrechnungskontoEinzahlungsverpflichtungenButton);
            this.fremdkapitalkontenGroupBox.Controls.Add(this.darlehenMitFkCharakterTxt);
            this.fremdkapitalkontenGroupBox.Controls.Add(this.forderungenFkButton);
            this.fremdkapitalkontenGroupBox.Controls.Add(this.label17);
            this.fremdkapitalkontenGroupBox.Controls.Add(this.darlehenMitFkCharakterButton);
            this.fremdkapitalkontenGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.fremdkapitalkontenGroupBox.Location = new System.Drawing.Point(0, 622);
            this.fremdkapitalkontenGroupBox.Name = "fremdkapitalkontenGroupBox";
            this.fremdkapitalkontenGroupBox.Size = new System.Drawing.Size(647, 163);
            this.fremdkapitalkontenGroupBox.TabIndex = 78;
            this.fremdkapitalkontenGroupBox.TabStop = false;
            this.fremdkapitalkontenGroupBox.Text = "Fremdkapitalkonten";
            // 
            // andereTxt
            // 
            this.andereTxt.BackColor = System.Drawing.SystemColors.Control;
            this.andereTxt.Location = new System.Drawing.Point(313, 123);
            this.andereTxt.Name = "andereTxt";
            this.andereTxt.ReadOnly = true;
            this.andereTxt.Size = new System.Drawing.Size(282, 20);
            this.andereTxt.TabIndex = 45;
            this.andereTxt.TabStop = false;
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(20, 126);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(40, 13);
            this.label21.TabIndex = 44;
            this.label21.Text = "andere";
            // 
            // ausstehendeEinlagenEingeforderTxt
            // 
            this.ausstehendeEinlagenEingeforderTxt.BackColor = System.Drawing.SystemColors.Control;
            this.ausstehendeEinlagenEingeforderTxt.Location = new System.Drawing.Point(313, 97);
            this.ausstehendeEinlagenEingeforderTxt.Name = "ausstehendeEinlagenEingeforderTxt";
            this.ausstehendeEinlagenEingeforderTxt.ReadOnly = true;
            this.ausstehendeEinlagenEingeforderTxt.Size = new System.Drawing.Size(282, 20);
            this.ausstehendeEinlagenEingeforderTxt.TabIndex = 45;
            this.ausstehendeEinlagenEingeforderTxt.TabStop = false;
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(20, 100);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(171, 13);
            this.label20.TabIndex = 44;
            this.label20.Text = "ausstehende Einlagen eingefordert";
            // 
            // verrechnungskontoEinzahlungsverpflichtungenTxt
            // 
            this.verrechnungskontoEinzahlungsverpflichtungenTxt.BackColor = System.Drawing.SystemColors.Control;
            this.verrechnungskontoEinzahlungsverpflichtungenTxt.Location = new System.Drawing.Point(313, 71);
            this.verrechnungskontoEinzahlungsverpflichtungenTxt.Name = "verrechnungskontoEinzahlungsverpflichtungenTxt";
            this.verrechnungskontoEinzahlungsverpflichtungenTxt.ReadOnly = true;
            this.verrechnungskontoEinzahlungsverpflichtungenTxt.Size = new System.Drawing.Size(282, 20);
            this.verrechnungskontoEinzahlungsverpflichtungenTxt.TabIndex = 45;
            this.verrechnungskontoEinzahlungsverpflichtungenTxt.TabStop = false;
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(20, 74);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(233, 13);
            this.label19.TabIndex = 44;
            this.label19.Text = "Verrechnungskonto Einzahlungsverpflichtungen";
            // 
            // andereButton
            // 
            this.andereButton.Location = new System.Drawing.Point(601, 121);
            this.andereButton.Name = "andereButton";
            this.andereButton.Size = new System.Drawing.Size(30, 23);
            this.andereButton.TabIndex = 4;
            this.andereButton.Text = "...";
            this.andereButton.UseVisualStyleBackColor = true;
            this.andereButton.Click += new System.EventHandler(this.andereButton_Click);
            // 
            // forderungenFkTxt
            // 
            this.forderungenFkTxt.BackColor = System.Drawing.SystemColors.Control;
            this.forderungenFkTxt.Location = new System.Drawing.Point(313, 45);
            this.forderungenFkTxt.Name = "forderungenFkTxt";
            this.forderungenFkTxt.ReadOnly = true;
            this.forderungenFkTxt.Size = new System.Drawing.Size(282, 20);
            this.forderungenFkTxt.TabIndex = 45;
            this.forderungenFkTxt.TabStop = false;
            // 
            // ausstehendeEinlagenEingeforderButton
            // 
            this.ausstehendeEinlagenEingeforderButton.Location = new System.Drawing.Point(601, 95);
            this.ausstehendeEinlagenEingeforderButton.Name = "ausstehendeEinlagenEingeforderButton";
            this.ausstehendeEinlagenEingeforderButton.Size = new System.Drawing.Size(30, 23);
            this.ausstehendeEinlagenEingeforderButton.TabIndex = 3;
            this.ausstehendeEinlagenEingeforderButton.Text = "...";
            this.ausstehendeEinlagenEingeforderButton.UseVisualStyleBackColor = true;
            this.ausstehendeEinlagenEingeforderButton.Click += new System.EventHandler(this.ausstehendeEinlagenEingeforderButton_Click);
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(20, 48);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(67, 13);
            this.label18.TabIndex = 44;
            this.label18.Text = "Forderungen";
            // 
            // verrechnungskontoEinzahlungsverpflichtungenButton
            // 
            this.verrechnungskontoEinzahlungsverpflichtungenButton.Location = new System.Drawing.Point(601, 69);
            this.verrechnungskontoEinzahlungsverpflichtungenButton.Name = "verrechnungskontoEinzahlungsverpflichtungenButton";
            this.verrechnungskontoEinzahlungsverpflichtungenButton.Size = new System.Drawing.Size(30, 23);
            this.verrechnungskontoEinzahlungsverpflichtungenButton.TabIndex = 2;
            this.verrechnungskontoEinzahlungsverpflichtungenButton.Text = "...";
            this.verrechnungskontoEinzahlungsverpflichtungenButton.UseVisualStyleBackColor = true;
            this.verrechnungskontoEinzahlungsverpflichtungenButton.Click += new System.EventHandler(this.verrechnungskontoEinzahlungsverpflichtungenButton_Click);
            // 
            // darlehenMitFkCharakterTxt
            // 
            this.darlehenMitFkCharakterTxt.BackColor = System.Drawing.SystemColors.Control;
            this.darlehenMitFkCharakterTxt.Location = new System.Drawing.Point(313, 19);
            this.darlehenMitFkCharakterTxt.Name = "darlehenMitFkCharakterTxt";
            this.darlehenMitFkCharakterTxt.ReadOnly = true;
            this.darlehenMitFkCharakterTxt.Size = new System.Drawing.Size(282, 20);
            this.darlehenMitFkCharakterTxt.TabIndex = 45;
            this.darlehenMitFkCharakterTxt.TabStop = false;
            // 
            // forderungenFkButton
            // 
            this.forderungenFkButton.Location = new System.Drawing.Point(601, 43);
            this.forderungenFkButton.Name = "forderungenFkButton";
            this.forderungenFkButton.Size = new System.Drawing.Size(30, 23);
            this.forderungenFkButton.TabIndex = 1;
            this.forderungenFkButton.Text = "...";
            this.forderungenFkButton.UseVisualStyleBackColor = true;
            this.forderungenFkButton.Click += new System.EventHandler(this.forderungenFkButton_Click);
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(20, 22);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(131, 13);
            this.label17.TabIndex = 44;
            this.label17.Text = "Darlehen mit FK-Charakter";
            // 
            // darlehenMitFkCharakterButton
            // 
            this.darlehenMitFkCharakterButton.Location = new System.Drawing.Point(601, 17);
            this.darlehenMitFkCharakterButton.Name = "darlehenMitFkCharakterButton";
            this.darlehenMitFkCharakterButton.Size = new System.Drawing.Size(30, 23);
            this.darlehenMitFkCharakterButton.TabIndex = 0;
            this.darlehenMitFkCharakterButton.Text = "...";
            this.darlehenMitFkCharakterButton.UseVisualStyleBackColor = true;
            this.darlehenMitFkCharakterButton.Click += new System.EventHandler(this.darlehenMitFkCharakterButton_Click);
            // 
            // contentPanel
            // 
            this.contentPanel.AutoScroll = true;
            this.contentPanel.Controls.Add(this.fremdkapitalkontenGroupBox);
            this.contentPanel.Controls.Add(this.distancePanel1);
            this.contentPanel.Controls.Add(this.eigenkapitalkontenGroupBox);
            this.contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.contentPanel.Location = new System.Drawing.Point(10, 10);
            this.contentPanel.Name = "contentPanel";
            this.contentPanel.Size = new System.Drawing.Size(664, 583);
            this.contentPanel.TabIndex = 79;
            // 
            // distancePanel1
            // 
            this.distancePanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.distancePanel1.Location = new System.Drawing.Point(0, 612);
            this.distancePanel1.Name = "distancePanel1";
            this.distancePanel1.Size = new System.Drawing.Size(647, 10);
            this.distancePanel1.TabIndex = 80;
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.divider1);
            this.buttonPanel.Controls.Add(this.okButton);
            this.buttonPanel.Controls.Add(this.cancelButton);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonPanel.Location = new System.Drawing.Point(10, 593);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.buttonPanel.Size = new System.Drawing.Size(664, 45);
            this.buttonPanel.TabIndex = 79;
            // 
            // divider1
            // 
            this.divider1.Dock = System.Windows.Forms.DockStyle.Top;
            this.divider1.Location = new System.Drawing.Point(0, 5);
            this.divider1.Name = "divider1";
            this.divider1.Size = new System.Drawing.Size(664, 1);
            this.divider1.TabIndex = 0;
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.Location = new System.Drawing.Point(491, 10);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(88, 23);
            this.okButton.TabIndex = 46;
            this.okButton.Text = "Übernehmen";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(589, 10);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 46;
            this.cancelButton.Text = "Abbrechen";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // MandantKontenzuordnungenForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(684, 648);
            this.Controls.Add(this.contentPanel);
            this.Controls.Add(this.buttonPanel);
            this.MinimumSize = new System.Drawing.Size(700, 480);
            this.Name = "MandantKontenzuordnungenForm";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Kontenzuordnung für die Kapitalkontenentwicklung";
            this.eigenkapitalkontenGroupBox.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.fremdkapitalkontenGroupBox.ResumeLayout(false);
            this.fremdkapitalkontenGroupBox.PerformLayout();
            this.contentPanel.ResumeLayout(false);
            this.contentPanel.PerformLayout();
            this.buttonPanel.ResumeLayout(false);
            this.buttonPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kontenBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox eigenkapitalkontenGroupBox;
        private System.Windows.Forms.TextBox dotationskapitalTxt;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox ausstehendeEinlagenNichtEingefordertTxt;
        private System.Windows.Forms.Button dotationskapitalButton;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Button ausstehendeEinlagenNichtEingefordertButton;
        private System.Windows.Forms.TextBox einlagenStillerGesellschafterAktivTxt;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Button einlagenStillerGesellschafterAktivButton;
        private System.Windows.Forms.TextBox nachrangigesKapitalAktivTxt;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox waehrungsumrechnungsdifferenzTxt;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox anteileAnDenRuecklagenTxt;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Button nachrangigesKapitalAktivButton;
        private System.Windows.Forms.TextBox nichtEingeforderteAustehendeEinlagenTxt;
        private System.Windows.Forms.Button waehrungsumrechnungsdifferenzButton;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Button anteileAnDenRuecklagenButton;
        private System.Windows.Forms.TextBox gewinnErgebnisRuecklagenTxt;
        private System.Windows.Forms.Button nichtEingeforderteAustehendeEinlagenButton;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Button gewinnErgebnisRuecklageButton;
        private System.Windows.Forms.TextBox einlagenStillerGesellschafterTxt;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button einlagenStillerGesellschafterButton;
        /// <summary>
        /// Inner panel holding every equity row, docked at the top of eigenkapitalkontenGroupBox so
        /// the group box's GrowAndShrink sizing follows its 579-pixel height.
        /// </summary>
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.TextBox nachrangigesKapitalTxt;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox genussrechtskapitalTxt;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox gewinnVerlustvortragTxt;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox steuerlicherAusgleichspostenTxt;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button nachrangigesKapitalButton;
        private System.Windows.Forms.TextBox gesellschafterAlsEigenkapitalTxt;
        private System.Windows.Forms.Button genussrechtskapitalButton;
        private System.Windows.Forms.Label jahresfehlbetragLabel;
        private System.Windows.Forms.Button gewinnVerlustvortragButton;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button steuerlicherAusgleichspostenButton;
        /// <summary>
        /// Its handler passes a filter with Kontenfunktionen.Ertrag, which also makes the selector
        /// show its "show all accounts" button.
        /// </summary>
        private System.Windows.Forms.Button jahresfehlbetragBn;
        private System.Windows.Forms.TextBox verlustvortragskontoTxt;
        private System.Windows.Forms.Button gesellschafterAlsEigenkapitalButton;
        private System.Windows.Forms.TextBox jahresfehlbetragTxt;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button verlustvortragskontoButton;
        private System.Windows.Forms.Label jahresueberschussLabel;
        private System.Windows.Forms.TextBox variablesKapitalTxt;
        private System.Windows.Forms.Label variablesKapitalLb;
        private System.Windows.Forms.Button jahresueberschussBn;
        private System.Windows.Forms.Button variablesKapitalBn;
        private System.Windows.Forms.TextBox entnahmenTxt;
        private System.Windows.Forms.TextBox jahresueberschussTxt;
        private System.Windows.Forms.Button entnahmenBn;
        private System.Windows.Forms.Label entnahmenLb;
        private System.Windows.Forms.Label einlagenLb;
        private System.Windows.Forms.Button einlagenBn;
        private System.Windows.Forms.TextBox einlagenTxt;
        private System.Windows.Forms.TextBox kommanditkapitalTxt;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button kommanditkapitalButton;
        private System.Windows.Forms.TextBox festkapitalTxt;
        private System.Windows.Forms.Label festkapitalLb;
        /// <summary>
        /// Its handler opens the selector only once OnShown has created _kd; before that a click
        /// does nothing.
        /// </summary>
        private System.Windows.Forms.Button festkapitalBn;
        /// <summary>
        /// Debt rows sit directly in this group box without an inner panel, so their X positions
        /// (313/601) differ from the equity rows (303/591).
        /// </summary>
        private System.Windows.Forms.GroupBox fremdkapitalkontenGroupBox;
        private System.Windows.Forms.TextBox andereTxt;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.TextBox ausstehendeEinlagenEingeforderTxt;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.TextBox verrechnungskontoEinzahlungsverpflichtungenTxt;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Button andereButton;
        private System.Windows.Forms.TextBox forderungenFkTxt;
        private System.Windows.Forms.Button ausstehendeEinlagenEingeforderButton;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Button verrechnungskontoEinzahlungsverpflichtungenButton;
        private System.Windows.Forms.TextBox darlehenMitFkCharakterTxt;
        private System.Windows.Forms.Button forderungenFkButton;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Button darlehenMitFkCharakterButton;
        /// <summary>
        /// AutoScroll lets the stacked content (612 + 10 + 163 = 785 pixels) scroll inside the
        /// 583-pixel area. With DockStyle.Top, the control added last is docked first, so the
        /// reverse Add order puts equity on top, then the spacer, then debt.
        /// </summary>
        private System.Windows.Forms.Panel contentPanel;
		private System.Windows.Forms.Panel buttonPanel;
        /// <summary>
        /// No DialogResult is set here; okButton_Click first copies the edited assignments into the
        /// fiscal year, then sets OK and closes.
        /// </summary>
        private System.Windows.Forms.Button okButton;
        /// <summary>
        /// DialogResult.Cancel closes the dialog without a handler. Edits live in the copy held by
        /// the display object, so the fiscal year's assignments stay unchanged.
        /// </summary>
        private System.Windows.Forms.Button cancelButton;
        /// <summary>
        /// DataSource starts as the KontenzuordnungDisplay type so the bindings can be created
        /// early, and is replaced by the instance in OnShown. The read-only text boxes are
        /// refreshed via ResetCurrentItem after each selector dialog.
        /// </summary>
        private System.Windows.Forms.BindingSource kontenBindingSource;
        /// <summary>
        /// One-pixel line at the top of the button panel, below its 5-pixel top padding.
        /// </summary>
        private Vallalia.Common.Controls.Divider divider1;
        /// <summary>
        /// Ten-pixel spacer between the two group boxes.
        /// </summary>
        private System.Windows.Forms.Panel distancePanel1;

    }
}
