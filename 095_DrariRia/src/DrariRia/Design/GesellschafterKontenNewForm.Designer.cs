using System;
using System.Windows.Forms;

namespace DrariRia.Design
{
    partial class GesellschafterKontenNewForm
    {
        #region Initialize

        private System.ComponentModel.IContainer components;

        private Label datenKontoGesellschafterDarlehenLb;
        private Button datenKontoGesellschafterDarlehenBn;
        private TextBox datenKontoGesellschafterDarlehenTxt;
        private Label datenKontoSonderbetriebsausgabenLb;
        private Button datenKontoSonderbetriebsausgabenBn;
        private TextBox datenKontoSonderbetriebsausgabenTxt;
        private Label datenKontoSonderbetriebseinnahmenLb;
        private Button datenKontoSonderbetriebseinnahmenBn;
        private TextBox datenKontoSonderbetriebseinnahmenTxt;
        private Label datenKontoVerrechnungVerbindlichkeitenLb;
        private Button datenKontoVerrechnungVerbindlichkeitenBn;
        private TextBox datenKontoVerrechnungVerbindlichkeitenTxt;
        private Label datenKontoVerrechnungForderungenLb;
        private Button datenKontoVerrechnungForderungenBn;
        private TextBox datenKontoVerrechnungForderungenTxt;

        private Button okBn;
        private Button cancelBn;

        private string _adresscode = string.Empty;

        private Label festkapitalLb;
        private Button festkapitalBn;
        private TextBox festkapitalTxt;
        private Label variablesKapitalLb;
        private Button variablesKapitalBn;
        private TextBox variablesKapitalTxt;
        private Label beteiligungLb;
        private Button beteiligungBn;
        private TextBox beteiligungTxt;
        private TextBox einlagenTxt;
        private Button einlagenBn;
        private Label einlagenLb;
        private Label entnahmenLb;
        private Button entnahmenBn;
        private TextBox entnahmenTxt;
        private BindingSource kontenBindingSource;
        private Button ktoabgleichBn;
        private Label restanteilLabel;
        private Button restanteilBn;
        private TextBox restanteilTxt;
        private Label sonstigeVerguetungenLabel;
        private Button sonstigeVerguetungenBn;
        private TextBox sonstigeVerguetungenTxt;
        private Label gebrauchsueberlassungLabel;
        private Button gebrauchsueberlassungBn;
        private TextBox gebrauchsueberlassungTxt;
        private Label darlehensverzinsungLabel;
        private Button darlehensverzinsungBn;
        private TextBox darlehensverzinsungTxt;
        private Label taetigkeitsverguetungLabel;
        private Button taetigkeitsverguetungBn;
        private TextBox taetigkeitsverguetungTxt;
        private Label jahresueberschussLabel;
        private Button jahresueberschussBn;
        private TextBox jahresueberschussTxt;
        private Label jahresfehlbetragLabel;
        private Button jahresfehlbetragBn;
        private TextBox jahresfehlbetragTxt;
        private GroupBox eigenkapitalkontenGroupBox;
        private Panel panel7;
        private TextBox dotationskapitalTxt;
        private Label label16;
        private TextBox ausstehendeEinlagenNichtEingefordertTxt;
        private Button dotationskapitalButton;
        private Label label15;
        private Button ausstehendeEinlagenNichtEingefordertButton;
        private Panel panel6;
        private TextBox einlagenStillerGesellschafterAktivTxt;
        private Label label14;
        private Button einlagenStillerGesellschafterAktivButton;
        private Panel panel5;
        private TextBox nachrangigesKapitalAktivTxt;
        private Label label13;
        private TextBox waehrungsumrechnungsdifferenzTxt;
        private Label label12;
        private TextBox anteileAnDenRuecklagenTxt;
        private Label label11;
        private Button nachrangigesKapitalAktivButton;
        private TextBox nichtEingeforderteAustehendeEinlagenTxt;
        private Button waehrungsumrechnungsdifferenzButton;
        private Label label10;
        private Button anteileAnDenRuecklagenButton;
        private TextBox gewinnErgebnisRuecklagenTxt;
        private Button nichtEingeforderteAustehendeEinlagenButton;
        private Label label9;
        private Button gewinnErgebnisRuecklageButton;
        private Panel panel4;
        private TextBox einlagenStillerGesellschafterTxt;
        private Label label8;
        private Button einlagenStillerGesellschafterButton;
        private Panel panel3;
        private TextBox nachrangigesKapitalTxt;
        private Label label7;
        private TextBox genussrechtskapitalTxt;
        private Label label6;
        private TextBox gewinnVerlustvortragTxt;
        private Label label5;
        private TextBox steuerlicherAusgleichspostenTxt;
        private Label label4;
        private Button nachrangigesKapitalButton;
        private TextBox gesellschafterAlsEigenkapitalTxt;
        private Button genussrechtskapitalButton;
        private Button gewinnVerlustvortragButton;
        private Label label3;
        private Button steuerlicherAusgleichspostenButton;
        private TextBox verlustvortragskontoTxt;
        private Button gesellschafterAlsEigenkapitalButton;
        private Label label2;
        private Button verlustvortragskontoButton;
        private Panel panel2;
        private TextBox kommanditkapitalTxt;
        private Label label1;
        private Button kommanditkapitalButton;
        private Panel panel1;
        private GroupBox fremdkapitalkontenGroupBox;
        private TabControl tabControl;
        private TabPage kapitalkontenTabPage;
        private TabPage gewinnverteilungTabPage;
        private TabPage sonstigeKontenTabPage;
        private TextBox andereTxt;
        private Label label21;
        private TextBox ausstehendeEinlagenEingeforderTxt;
        private Label label20;
        private TextBox verrechnungskontoEinzahlungsverpflichtungenTxt;
        private Label label19;
        private Button andereButton;
        private TextBox forderungenFkTxt;
        private Button ausstehendeEinlagenEingeforderButton;
        private Label label18;
        private Button verrechnungskontoEinzahlungsverpflichtungenButton;
        private TextBox darlehenMitFkCharakterTxt;
        private Button forderungenFkButton;
        private Label label17;
        private Button darlehenMitFkCharakterButton;
        private Panel panel8;
        private Panel panel9;
        private Panel distancePanel1;
        private TextBox bilanzgewinnVerlustTxt;
        private Label label22;
        private Button bilanzgewinnVerlustButton;
        private TextBox tantiemeTxt;
        private Button tantiemeBn;
        private Label tantiemeLabel;
        private TextBox anteilAmRestlJahresBilanzErgTxt;
        private Button anteilAmRestlJahresBilanzErgBn;
        private Label anteilAmRestlJahresBilanzErgLb;
        private TextBox anteileAnRuecklVeraendTxt;
        private Button anteileAnRuecklVeraendBn;
        private Label anteileAnRuecklVeraendLb;

        #endregion // Initialize

        #region method InitializeComponent

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            datenKontoGesellschafterDarlehenLb = new Label();
            datenKontoGesellschafterDarlehenBn = new Button();
            datenKontoGesellschafterDarlehenTxt = new TextBox();
            datenKontoSonderbetriebsausgabenLb = new Label();
            datenKontoSonderbetriebsausgabenBn = new Button();
            datenKontoSonderbetriebsausgabenTxt = new TextBox();
            datenKontoSonderbetriebseinnahmenLb = new Label();
            datenKontoSonderbetriebseinnahmenBn = new Button();
            datenKontoSonderbetriebseinnahmenTxt = new TextBox();
            datenKontoVerrechnungVerbindlichkeitenLb = new Label();
            datenKontoVerrechnungVerbindlichkeitenBn = new Button();
            datenKontoVerrechnungVerbindlichkeitenTxt = new TextBox();
            datenKontoVerrechnungForderungenLb = new Label();
            datenKontoVerrechnungForderungenBn = new Button();
            datenKontoVerrechnungForderungenTxt = new TextBox();
            okBn = new Button();
            cancelBn = new Button();
            festkapitalLb = new Label();
            festkapitalBn = new Button();
            festkapitalTxt = new TextBox();
            variablesKapitalLb = new Label();
            variablesKapitalBn = new Button();
            variablesKapitalTxt = new TextBox();
            beteiligungLb = new Label();
            beteiligungBn = new Button();
            beteiligungTxt = new TextBox();
            einlagenTxt = new TextBox();
            einlagenBn = new Button();
            einlagenLb = new Label();
            entnahmenLb = new Label();
            entnahmenBn = new Button();
            entnahmenTxt = new TextBox();
            kontenBindingSource = new BindingSource(components);
            ktoabgleichBn = new Button();
            restanteilLabel = new Label();
            restanteilBn = new Button();
            restanteilTxt = new TextBox();
            sonstigeVerguetungenLabel = new Label();
            sonstigeVerguetungenBn = new Button();
            sonstigeVerguetungenTxt = new TextBox();
            gebrauchsueberlassungLabel = new Label();
            gebrauchsueberlassungBn = new Button();
            gebrauchsueberlassungTxt = new TextBox();
            darlehensverzinsungLabel = new Label();
            darlehensverzinsungBn = new Button();
            darlehensverzinsungTxt = new TextBox();
            taetigkeitsverguetungLabel = new Label();
            taetigkeitsverguetungBn = new Button();
            taetigkeitsverguetungTxt = new TextBox();
            jahresueberschussLabel = new Label();
            jahresueberschussBn = new Button();
            jahresueberschussTxt = new TextBox();
            jahresfehlbetragLabel = new Label();
            jahresfehlbetragBn = new Button();
            jahresfehlbetragTxt = new TextBox();
            eigenkapitalkontenGroupBox = new GroupBox();
            panel7 = new Panel();
            dotationskapitalTxt = new TextBox();
            label16 = new Label();
            ausstehendeEinlagenNichtEingefordertTxt = new TextBox();
            dotationskapitalButton = new Button();
            label15 = new Label();
            ausstehendeEinlagenNichtEingefordertButton = new Button();
            panel6 = new Panel();
            einlagenStillerGesellschafterAktivTxt = new TextBox();
            label14 = new Label();
            einlagenStillerGesellschafterAktivButton = new Button();
            panel5 = new Panel();
            nachrangigesKapitalAktivTxt = new TextBox();
            label13 = new Label();
            waehrungsumrechnungsdifferenzTxt = new TextBox();
            label12 = new Label();
            anteileAnDenRuecklagenTxt = new TextBox();
            label11 = new Label();
            nachrangigesKapitalAktivButton = new Button();
            nichtEingeforderteAustehendeEinlagenTxt = new TextBox();
            waehrungsumrechnungsdifferenzButton = new Button();
            label10 = new Label();
            anteileAnDenRuecklagenButton = new Button();
            gewinnErgebnisRuecklagenTxt = new TextBox();
            nichtEingeforderteAustehendeEinlagenButton = new Button();
            label9 = new Label();
            gewinnErgebnisRuecklageButton = new Button();
            panel4 = new Panel();
            einlagenStillerGesellschafterTxt = new TextBox();
            label8 = new Label();
            einlagenStillerGesellschafterButton = new Button();
            panel3 = new Panel();
            einlagenInfoPictureBox = new PictureBox();
            entnahmenInfoPictureBox = new PictureBox();
            bilanzgewinnVerlustTxt = new TextBox();
            label22 = new Label();
            bilanzgewinnVerlustButton = new Button();
            nachrangigesKapitalTxt = new TextBox();
            label7 = new Label();
            genussrechtskapitalTxt = new TextBox();
            label6 = new Label();
            gewinnVerlustvortragTxt = new TextBox();
            label5 = new Label();
            steuerlicherAusgleichspostenTxt = new TextBox();
            label4 = new Label();
            nachrangigesKapitalButton = new Button();
            gesellschafterAlsEigenkapitalTxt = new TextBox();
            genussrechtskapitalButton = new Button();
            gewinnVerlustvortragButton = new Button();
            label3 = new Label();
            steuerlicherAusgleichspostenButton = new Button();
            verlustvortragskontoTxt = new TextBox();
            gesellschafterAlsEigenkapitalButton = new Button();
            label2 = new Label();
            verlustvortragskontoButton = new Button();
            panel2 = new Panel();
            kommanditkapitalTxt = new TextBox();
            label1 = new Label();
            kommanditkapitalButton = new Button();
            panel1 = new Panel();
            fremdkapitalkontenGroupBox = new GroupBox();
            andereTxt = new TextBox();
            label21 = new Label();
            ausstehendeEinlagenEingeforderTxt = new TextBox();
            label20 = new Label();
            verrechnungskontoEinzahlungsverpflichtungenTxt = new TextBox();
            label19 = new Label();
            andereButton = new Button();
            forderungenFkTxt = new TextBox();
            ausstehendeEinlagenEingeforderButton = new Button();
            label18 = new Label();
            verrechnungskontoEinzahlungsverpflichtungenButton = new Button();
            darlehenMitFkCharakterTxt = new TextBox();
            forderungenFkButton = new Button();
            label17 = new Label();
            darlehenMitFkCharakterButton = new Button();
            tabControl = new TabControl();
            kapitalkontenTabPage = new TabPage();
            panel9 = new Panel();
            distancePanel1 = new Panel();
            gewinnverteilungTabPage = new TabPage();
            anteilAmRestlJahresBilanzErgTxt = new TextBox();
            anteilAmRestlJahresBilanzErgBn = new Button();
            anteilAmRestlJahresBilanzErgLb = new Label();
            anteileAnRuecklVeraendTxt = new TextBox();
            anteileAnRuecklVeraendBn = new Button();
            anteileAnRuecklVeraendLb = new Label();
            tantiemeTxt = new TextBox();
            tantiemeBn = new Button();
            tantiemeLabel = new Label();
            sonstigeKontenTabPage = new TabPage();
            panel8 = new Panel();
            toolTip = new ToolTip(components);
            ((System.ComponentModel.ISupportInitialize)kontenBindingSource).BeginInit();
            eigenkapitalkontenGroupBox.SuspendLayout();
            panel7.SuspendLayout();
            panel6.SuspendLayout();
            panel5.SuspendLayout();
            panel4.SuspendLayout();
            panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)einlagenInfoPictureBox).BeginInit();
            ((System.ComponentModel.ISupportInitialize)entnahmenInfoPictureBox).BeginInit();
            panel2.SuspendLayout();
            panel1.SuspendLayout();
            fremdkapitalkontenGroupBox.SuspendLayout();
            tabControl.SuspendLayout();
            kapitalkontenTabPage.SuspendLayout();
            gewinnverteilungTabPage.SuspendLayout();
            sonstigeKontenTabPage.SuspendLayout();
            panel8.SuspendLayout();
            this.SuspendLayout();
            // 
            // datenKontoGesellschafterDarlehenLb
            // 
            datenKontoGesellschafterDarlehenLb.AutoSize = true;
            datenKontoGesellschafterDarlehenLb.Location = new System.Drawing.Point(13, 16);
            datenKontoGesellschafterDarlehenLb.Name = "datenKontoGesellschafterDarlehenLb";
            datenKontoGesellschafterDarlehenLb.Size = new System.Drawing.Size(120, 13);
            datenKontoGesellschafterDarlehenLb.TabIndex = 36;
            datenKontoGesellschafterDarlehenLb.Text = "Gesellschafter Darlehen";
            // 
            // datenKontoGesellschafterDarlehenBn
            // 
            datenKontoGesellschafterDarlehenBn.Anchor = ((System.Windows.Forms.AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            datenKontoGesellschafterDarlehenBn.Location = new System.Drawing.Point(459, 11);
            datenKontoGesellschafterDarlehenBn.Name = "datenKontoGesellschafterDarlehenBn";
            datenKontoGesellschafterDarlehenBn.Size = new System.Drawing.Size(30, 23);
            datenKontoGesellschafterDarlehenBn.TabIndex = 0;
            datenKontoGesellschafterDarlehenBn.Text = "...";
            datenKontoGesellschafterDarlehenBn.UseVisualStyleBackColor = true;
            datenKontoGesellschafterDarlehenBn.Click += new EventHandler(datenKontoGesellschafterDarlehenBn_Click);
            // 
            // datenKontoGesellschafterDarlehenTxt
            // 
            datenKontoGesellschafterDarlehenTxt.Anchor = (((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            datenKontoGesellschafterDarlehenTxt.Location = new System.Drawing.Point(210, 13);
            datenKontoGesellschafterDarlehenTxt.Name = "datenKontoGesellschafterDarlehenTxt";
            datenKontoGesellschafterDarlehenTxt.ReadOnly = true;
            datenKontoGesellschafterDarlehenTxt.Size = new System.Drawing.Size(243, 20);
            datenKontoGesellschafterDarlehenTxt.TabIndex = 37;
            datenKontoGesellschafterDarlehenTxt.TabStop = false;
            // 
            // datenKontoSonderbetriebsausgabenLb
            // 
            datenKontoSonderbetriebsausgabenLb.AutoSize = true;
            datenKontoSonderbetriebsausgabenLb.Location = new System.Drawing.Point(13, 172);
            datenKontoSonderbetriebsausgabenLb.Name = "datenKontoSonderbetriebsausgabenLb";
            datenKontoSonderbetriebsausgabenLb.Size = new System.Drawing.Size(125, 13);
            datenKontoSonderbetriebsausgabenLb.TabIndex = 33;
            datenKontoSonderbetriebsausgabenLb.Text = "Sonderbetriebsausgaben";
            // 
            // datenKontoSonderbetriebsausgabenBn
            // 
            datenKontoSonderbetriebsausgabenBn.Anchor = ((System.Windows.Forms.AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            datenKontoSonderbetriebsausgabenBn.Location = new System.Drawing.Point(459, 167);
            datenKontoSonderbetriebsausgabenBn.Name = "datenKontoSonderbetriebsausgabenBn";
            datenKontoSonderbetriebsausgabenBn.Size = new System.Drawing.Size(30, 23);
            datenKontoSonderbetriebsausgabenBn.TabIndex = 6;
            datenKontoSonderbetriebsausgabenBn.Text = "...";
            datenKontoSonderbetriebsausgabenBn.UseVisualStyleBackColor = true;
            datenKontoSonderbetriebsausgabenBn.Click += new EventHandler(datenKontoSonderbetriebsausgabenBn_Click);
            // 
            // datenKontoSonderbetriebsausgabenTxt
            // 
            datenKontoSonderbetriebsausgabenTxt.Anchor = (((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            datenKontoSonderbetriebsausgabenTxt.Location = new System.Drawing.Point(210, 169);
            datenKontoSonderbetriebsausgabenTxt.Name = "datenKontoSonderbetriebsausgabenTxt";
            datenKontoSonderbetriebsausgabenTxt.ReadOnly = true;
            datenKontoSonderbetriebsausgabenTxt.Size = new System.Drawing.Size(243, 20);
            datenKontoSonderbetriebsausgabenTxt.TabIndex = 34;
            datenKontoSonderbetriebsausgabenTxt.TabStop = false;
            // 
            // datenKontoSonderbetriebseinnahmenLb
            // 
            datenKontoSonderbetriebseinnahmenLb.AutoSize = true;
            datenKontoSonderbetriebseinnahmenLb.Location = new System.Drawing.Point(13, 198);
            datenKontoSonderbetriebseinnahmenLb.Name = "datenKontoSonderbetriebseinnahmenLb";
            datenKontoSonderbetriebseinnahmenLb.Size = new System.Drawing.Size(130, 13);
            datenKontoSonderbetriebseinnahmenLb.TabIndex = 30;
            datenKontoSonderbetriebseinnahmenLb.Text = "Sonderbetriebseinnahmen";
            // 
            // datenKontoSonderbetriebseinnahmenBn
            // 
            datenKontoSonderbetriebseinnahmenBn.Anchor = ((System.Windows.Forms.AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            datenKontoSonderbetriebseinnahmenBn.Location = new System.Drawing.Point(459, 193);
            datenKontoSonderbetriebseinnahmenBn.Name = "datenKontoSonderbetriebseinnahmenBn";
            datenKontoSonderbetriebseinnahmenBn.Size = new System.Drawing.Size(30, 23);
            datenKontoSonderbetriebseinnahmenBn.TabIndex = 7;
            datenKontoSonderbetriebseinnahmenBn.Text = "...";
            datenKontoSonderbetriebseinnahmenBn.UseVisualStyleBackColor = true;
            datenKontoSonderbetriebseinnahmenBn.Click += new EventHandler(datenKontoSonderbetriebseinnahmenBn_Click);
            // 
            // datenKontoSonderbetriebseinnahmenTxt
            // 
            datenKontoSonderbetriebseinnahmenTxt.Anchor = (((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            datenKontoSonderbetriebseinnahmenTxt.Location = new System.Drawing.Point(210, 195);
            datenKontoSonderbetriebseinnahmenTxt.Name = "datenKontoSonderbetriebseinnahmenTxt";
            datenKontoSonderbetriebseinnahmenTxt.ReadOnly = true;
            datenKontoSonderbetriebseinnahmenTxt.Size = new System.Drawing.Size(243, 20);
            datenKontoSonderbetriebseinnahmenTxt.TabIndex = 31;
            datenKontoSonderbetriebseinnahmenTxt.TabStop = false;
            // 
            // datenKontoVerrechnungVerbindlichkeitenLb
            // 
            datenKontoVerrechnungVerbindlichkeitenLb.AutoSize = true;
            datenKontoVerrechnungVerbindlichkeitenLb.Location = new System.Drawing.Point(13, 42);
            datenKontoVerrechnungVerbindlichkeitenLb.Name = "datenKontoVerrechnungVerbindlichkeitenLb";
            datenKontoVerrechnungVerbindlichkeitenLb.Size = new System.Drawing.Size(184, 13);
            datenKontoVerrechnungVerbindlichkeitenLb.TabIndex = 27;
            datenKontoVerrechnungVerbindlichkeitenLb.Text = "Verrechnungskonto Verbindlichkeiten";
            // 
            // datenKontoVerrechnungVerbindlichkeitenBn
            // 
            datenKontoVerrechnungVerbindlichkeitenBn.Anchor = ((System.Windows.Forms.AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            datenKontoVerrechnungVerbindlichkeitenBn.Location = new System.Drawing.Point(459, 37);
            datenKontoVerrechnungVerbindlichkeitenBn.Name = "datenKontoVerrechnungVerbindlichkeitenBn";
            datenKontoVerrechnungVerbindlichkeitenBn.Size = new System.Drawing.Size(30, 23);
            datenKontoVerrechnungVerbindlichkeitenBn.TabIndex = 1;
            datenKontoVerrechnungVerbindlichkeitenBn.Text = "...";
            datenKontoVerrechnungVerbindlichkeitenBn.UseVisualStyleBackColor = true;
            datenKontoVerrechnungVerbindlichkeitenBn.Click += new EventHandler(datenKontoVerrechnungVerbindlichkeitenBn_Click);
            // 
            // datenKontoVerrechnungVerbindlichkeitenTxt
            // 
            datenKontoVerrechnungVerbindlichkeitenTxt.Anchor = (((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            datenKontoVerrechnungVerbindlichkeitenTxt.Location = new System.Drawing.Point(210, 39);
            datenKontoVerrechnungVerbindlichkeitenTxt.Name = "datenKontoVerrechnungVerbindlichkeitenTxt";
            datenKontoVerrechnungVerbindlichkeitenTxt.ReadOnly = true;
            datenKontoVerrechnungVerbindlichkeitenTxt.Size = new System.Drawing.Size(243, 20);
            datenKontoVerrechnungVerbindlichkeitenTxt.TabIndex = 28;
            datenKontoVerrechnungVerbindlichkeitenTxt.TabStop = false;
            // 
            // datenKontoVerrechnungForderungenLb
            // 
            datenKontoVerrechnungForderungenLb.AutoSize = true;
            datenKontoVerrechnungForderungenLb.Location = new System.Drawing.Point(13, 16);
            datenKontoVerrechnungForderungenLb.Name = "datenKontoVerrechnungForderungenLb";
            datenKontoVerrechnungForderungenLb.Size = new System.Drawing.Size(163, 13);
            datenKontoVerrechnungForderungenLb.TabIndex = 24;
            datenKontoVerrechnungForderungenLb.Text = "Verrechnungskonto Forderungen";
            // 
            // datenKontoVerrechnungForderungenBn
            // 
            datenKontoVerrechnungForderungenBn.Anchor = ((System.Windows.Forms.AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            datenKontoVerrechnungForderungenBn.Location = new System.Drawing.Point(459, 11);
            datenKontoVerrechnungForderungenBn.Name = "datenKontoVerrechnungForderungenBn";
            datenKontoVerrechnungForderungenBn.Size = new System.Drawing.Size(30, 23);
            datenKontoVerrechnungForderungenBn.TabIndex = 0;
            datenKontoVerrechnungForderungenBn.Text = "...";
            datenKontoVerrechnungForderungenBn.UseVisualStyleBackColor = true;
            datenKontoVerrechnungForderungenBn.Click += new EventHandler(datenKontoVerrechnungForderungenBn_Click);
            // 
            // datenKontoVerrechnungForderungenTxt
            // 
            datenKontoVerrechnungForderungenTxt.Anchor = (((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            datenKontoVerrechnungForderungenTxt.Location = new System.Drawing.Point(210, 13);
            datenKontoVerrechnungForderungenTxt.Name = "datenKontoVerrechnungForderungenTxt";
            datenKontoVerrechnungForderungenTxt.ReadOnly = true;
            datenKontoVerrechnungForderungenTxt.Size = new System.Drawing.Size(243, 20);
            datenKontoVerrechnungForderungenTxt.TabIndex = 25;
            datenKontoVerrechnungForderungenTxt.TabStop = false;
            // 
            // okBn
            // 
            okBn.Anchor = (((AnchorStyles.Bottom | AnchorStyles.Right)));
            okBn.Location = new System.Drawing.Point(530, 3);
            okBn.Name = "okBn";
            okBn.Size = new System.Drawing.Size(81, 23);
            okBn.TabIndex = 40;
            okBn.Text = "Übernehmen";
            okBn.UseVisualStyleBackColor = true;
            okBn.Click += new EventHandler(okBn_Click);
            // 
            // cancelBn
            // 
            cancelBn.Anchor = (((AnchorStyles.Bottom | AnchorStyles.Right)));
            cancelBn.Location = new System.Drawing.Point(617, 3);
            cancelBn.Name = "cancelBn";
            cancelBn.Size = new System.Drawing.Size(75, 23);
            cancelBn.TabIndex = 42;
            cancelBn.Text = "Abbrechen";
            cancelBn.UseVisualStyleBackColor = true;
            cancelBn.Click += new EventHandler(cancelBn_Click);
            // 
            // festkapitalLb
            // 
            festkapitalLb.AutoSize = true;
            festkapitalLb.Location = new System.Drawing.Point(10, 6);
            festkapitalLb.Name = "festkapitalLb";
            festkapitalLb.Size = new System.Drawing.Size(58, 13);
            festkapitalLb.TabIndex = 44;
            festkapitalLb.Text = "Festkapital";
            // 
            // festkapitalBn
            // 
            festkapitalBn.Location = new System.Drawing.Point(591, 1);
            festkapitalBn.Name = "festkapitalBn";
            festkapitalBn.Size = new System.Drawing.Size(30, 23);
            festkapitalBn.TabIndex = 0;
            festkapitalBn.Text = "...";
            festkapitalBn.UseVisualStyleBackColor = true;
            festkapitalBn.Click += new EventHandler(festkapitalBn_Click);
            // 
            // festkapitalTxt
            // 
            festkapitalTxt.Location = new System.Drawing.Point(303, 3);
            festkapitalTxt.Name = "festkapitalTxt";
            festkapitalTxt.ReadOnly = true;
            festkapitalTxt.Size = new System.Drawing.Size(282, 20);
            festkapitalTxt.TabIndex = 45;
            festkapitalTxt.TabStop = false;
            // 
            // variablesKapitalLb
            // 
            variablesKapitalLb.AutoSize = true;
            variablesKapitalLb.Location = new System.Drawing.Point(10, 9);
            variablesKapitalLb.Name = "variablesKapitalLb";
            variablesKapitalLb.Size = new System.Drawing.Size(85, 13);
            variablesKapitalLb.TabIndex = 47;
            variablesKapitalLb.Text = "Variables Kapital";
            // 
            // variablesKapitalBn
            // 
            variablesKapitalBn.Location = new System.Drawing.Point(591, 4);
            variablesKapitalBn.Name = "variablesKapitalBn";
            variablesKapitalBn.Size = new System.Drawing.Size(30, 23);
            variablesKapitalBn.TabIndex = 0;
            variablesKapitalBn.Text = "...";
            variablesKapitalBn.UseVisualStyleBackColor = true;
            variablesKapitalBn.Click += new EventHandler(variablesKapitalBn_Click);
            // 
            // variablesKapitalTxt
            // 
            variablesKapitalTxt.Location = new System.Drawing.Point(303, 6);
            variablesKapitalTxt.Name = "variablesKapitalTxt";
            variablesKapitalTxt.ReadOnly = true;
            variablesKapitalTxt.Size = new System.Drawing.Size(282, 20);
            variablesKapitalTxt.TabIndex = 48;
            variablesKapitalTxt.TabStop = false;
            // 
            // beteiligungLb
            // 
            beteiligungLb.AutoSize = true;
            beteiligungLb.Location = new System.Drawing.Point(13, 68);
            beteiligungLb.Name = "beteiligungLb";
            beteiligungLb.Size = new System.Drawing.Size(59, 13);
            beteiligungLb.TabIndex = 50;
            beteiligungLb.Text = "Beteiligung";
            // 
            // beteiligungBn
            // 
            beteiligungBn.Anchor = ((System.Windows.Forms.AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            beteiligungBn.Location = new System.Drawing.Point(459, 63);
            beteiligungBn.Name = "beteiligungBn";
            beteiligungBn.Size = new System.Drawing.Size(30, 23);
            beteiligungBn.TabIndex = 2;
            beteiligungBn.Text = "...";
            beteiligungBn.UseVisualStyleBackColor = true;
            beteiligungBn.Click += new EventHandler(beteiligungBn_Click);
            // 
            // beteiligungTxt
            // 
            beteiligungTxt.Anchor = (((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            beteiligungTxt.Location = new System.Drawing.Point(210, 65);
            beteiligungTxt.Name = "beteiligungTxt";
            beteiligungTxt.ReadOnly = true;
            beteiligungTxt.Size = new System.Drawing.Size(243, 20);
            beteiligungTxt.TabIndex = 51;
            beteiligungTxt.TabStop = false;
            // 
            // einlagenTxt
            // 
            einlagenTxt.Location = new System.Drawing.Point(303, 84);
            einlagenTxt.Name = "einlagenTxt";
            einlagenTxt.ReadOnly = true;
            einlagenTxt.Size = new System.Drawing.Size(282, 20);
            einlagenTxt.TabIndex = 42;
            einlagenTxt.TabStop = false;
            // 
            // einlagenBn
            // 
            einlagenBn.Location = new System.Drawing.Point(591, 82);
            einlagenBn.Name = "einlagenBn";
            einlagenBn.Size = new System.Drawing.Size(30, 23);
            einlagenBn.TabIndex = 3;
            einlagenBn.Text = "...";
            einlagenBn.UseVisualStyleBackColor = true;
            einlagenBn.Click += new EventHandler(einlagenBn_Click);
            // 
            // einlagenLb
            // 
            einlagenLb.AutoSize = true;
            einlagenLb.Location = new System.Drawing.Point(10, 87);
            einlagenLb.Name = "einlagenLb";
            einlagenLb.Size = new System.Drawing.Size(122, 13);
            einlagenLb.TabIndex = 41;
            einlagenLb.Text = "Einlagen (nicht für KKE!)";
            // 
            // entnahmenLb
            // 
            entnahmenLb.AutoSize = true;
            entnahmenLb.Location = new System.Drawing.Point(10, 61);
            entnahmenLb.Name = "entnahmenLb";
            entnahmenLb.Size = new System.Drawing.Size(135, 13);
            entnahmenLb.TabIndex = 53;
            entnahmenLb.Text = "Entnahmen (nicht für KKE!)";
            // 
            // entnahmenBn
            // 
            entnahmenBn.Location = new System.Drawing.Point(591, 56);
            entnahmenBn.Name = "entnahmenBn";
            entnahmenBn.Size = new System.Drawing.Size(30, 23);
            entnahmenBn.TabIndex = 2;
            entnahmenBn.Text = "...";
            entnahmenBn.UseVisualStyleBackColor = true;
            entnahmenBn.Click += new EventHandler(entnahmenBn_Click);
            // 
            // entnahmenTxt
            // 
            entnahmenTxt.Location = new System.Drawing.Point(303, 58);
            entnahmenTxt.Name = "entnahmenTxt";
            entnahmenTxt.ReadOnly = true;
            entnahmenTxt.Size = new System.Drawing.Size(282, 20);
            entnahmenTxt.TabIndex = 54;
            entnahmenTxt.TabStop = false;
            // 
            // ktoabgleichBn
            // 
            ktoabgleichBn.Anchor = (((AnchorStyles.Bottom | AnchorStyles.Left)));
            ktoabgleichBn.Enabled = false;
            ktoabgleichBn.Location = new System.Drawing.Point(0, 3);
            ktoabgleichBn.Name = "ktoabgleichBn";
            ktoabgleichBn.Size = new System.Drawing.Size(120, 23);
            ktoabgleichBn.TabIndex = 55;
            ktoabgleichBn.Text = "Kontenübernahme";
            ktoabgleichBn.UseVisualStyleBackColor = true;
            ktoabgleichBn.Click += new EventHandler(ktoabgleichBn_Click);
            // 
            // restanteilLabel
            // 
            restanteilLabel.AutoSize = true;
            restanteilLabel.Location = new System.Drawing.Point(13, 146);
            restanteilLabel.Name = "restanteilLabel";
            restanteilLabel.Size = new System.Drawing.Size(54, 13);
            restanteilLabel.TabIndex = 69;
            restanteilLabel.Text = "Restanteil";
            // 
            // restanteilBn
            // 
            restanteilBn.Anchor = ((System.Windows.Forms.AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            restanteilBn.Location = new System.Drawing.Point(459, 141);
            restanteilBn.Name = "restanteilBn";
            restanteilBn.Size = new System.Drawing.Size(30, 23);
            restanteilBn.TabIndex = 5;
            restanteilBn.Text = "...";
            restanteilBn.UseVisualStyleBackColor = true;
            restanteilBn.Click += new EventHandler(restanteilBn_Click);
            // 
            // restanteilTxt
            // 
            restanteilTxt.Anchor = (((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            restanteilTxt.Location = new System.Drawing.Point(210, 143);
            restanteilTxt.Name = "restanteilTxt";
            restanteilTxt.ReadOnly = true;
            restanteilTxt.Size = new System.Drawing.Size(243, 20);
            restanteilTxt.TabIndex = 48;
            restanteilTxt.TabStop = false;
            // 
            // sonstigeVerguetungenLabel
            // 
            sonstigeVerguetungenLabel.AutoSize = true;
            sonstigeVerguetungenLabel.Location = new System.Drawing.Point(13, 120);
            sonstigeVerguetungenLabel.Name = "sonstigeVerguetungenLabel";
            sonstigeVerguetungenLabel.Size = new System.Drawing.Size(112, 13);
            sonstigeVerguetungenLabel.TabIndex = 67;
            sonstigeVerguetungenLabel.Text = "Sonstige Vergütungen";
            // 
            // sonstigeVerguetungenBn
            // 
            sonstigeVerguetungenBn.Anchor = ((System.Windows.Forms.AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            sonstigeVerguetungenBn.Location = new System.Drawing.Point(459, 115);
            sonstigeVerguetungenBn.Name = "sonstigeVerguetungenBn";
            sonstigeVerguetungenBn.Size = new System.Drawing.Size(30, 23);
            sonstigeVerguetungenBn.TabIndex = 4;
            sonstigeVerguetungenBn.Text = "...";
            sonstigeVerguetungenBn.UseVisualStyleBackColor = true;
            sonstigeVerguetungenBn.Click += new EventHandler(sonstigeVerguetungenBn_Click);
            // 
            // sonstigeVerguetungenTxt
            // 
            sonstigeVerguetungenTxt.Anchor = (((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            sonstigeVerguetungenTxt.Location = new System.Drawing.Point(210, 117);
            sonstigeVerguetungenTxt.Name = "sonstigeVerguetungenTxt";
            sonstigeVerguetungenTxt.ReadOnly = true;
            sonstigeVerguetungenTxt.Size = new System.Drawing.Size(243, 20);
            sonstigeVerguetungenTxt.TabIndex = 46;
            sonstigeVerguetungenTxt.TabStop = false;
            // 
            // gebrauchsueberlassungLabel
            // 
            gebrauchsueberlassungLabel.AutoSize = true;
            gebrauchsueberlassungLabel.Location = new System.Drawing.Point(13, 94);
            gebrauchsueberlassungLabel.Name = "gebrauchsueberlassungLabel";
            gebrauchsueberlassungLabel.Size = new System.Drawing.Size(119, 13);
            gebrauchsueberlassungLabel.TabIndex = 65;
            gebrauchsueberlassungLabel.Text = "Gebrauchsüberlassung ";
            // 
            // gebrauchsueberlassungBn
            // 
            gebrauchsueberlassungBn.Anchor = ((System.Windows.Forms.AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            gebrauchsueberlassungBn.Location = new System.Drawing.Point(459, 89);
            gebrauchsueberlassungBn.Name = "gebrauchsueberlassungBn";
            gebrauchsueberlassungBn.Size = new System.Drawing.Size(30, 23);
            gebrauchsueberlassungBn.TabIndex = 3;
            gebrauchsueberlassungBn.Text = "...";
            gebrauchsueberlassungBn.UseVisualStyleBackColor = true;
            gebrauchsueberlassungBn.Click += new EventHandler(gebrauchsueberlassungBn_Click);
            // 
            // gebrauchsueberlassungTxt
            // 
            gebrauchsueberlassungTxt.Anchor = (((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            gebrauchsueberlassungTxt.Location = new System.Drawing.Point(210, 91);
            gebrauchsueberlassungTxt.Name = "gebrauchsueberlassungTxt";
            gebrauchsueberlassungTxt.ReadOnly = true;
            gebrauchsueberlassungTxt.Size = new System.Drawing.Size(243, 20);
            gebrauchsueberlassungTxt.TabIndex = 44;
            gebrauchsueberlassungTxt.TabStop = false;
            // 
            // darlehensverzinsungLabel
            // 
            darlehensverzinsungLabel.AutoSize = true;
            darlehensverzinsungLabel.Location = new System.Drawing.Point(13, 68);
            darlehensverzinsungLabel.Name = "darlehensverzinsungLabel";
            darlehensverzinsungLabel.Size = new System.Drawing.Size(109, 13);
            darlehensverzinsungLabel.TabIndex = 63;
            darlehensverzinsungLabel.Text = "Darlehensverzinsung ";
            // 
            // darlehensverzinsungBn
            // 
            darlehensverzinsungBn.Anchor = ((System.Windows.Forms.AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            darlehensverzinsungBn.Location = new System.Drawing.Point(459, 63);
            darlehensverzinsungBn.Name = "darlehensverzinsungBn";
            darlehensverzinsungBn.Size = new System.Drawing.Size(30, 23);
            darlehensverzinsungBn.TabIndex = 2;
            darlehensverzinsungBn.Text = "...";
            darlehensverzinsungBn.UseVisualStyleBackColor = true;
            darlehensverzinsungBn.Click += new EventHandler(darlehensverzinsungBn_Click);
            // 
            // darlehensverzinsungTxt
            // 
            darlehensverzinsungTxt.Anchor = (((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            darlehensverzinsungTxt.Location = new System.Drawing.Point(210, 65);
            darlehensverzinsungTxt.Name = "darlehensverzinsungTxt";
            darlehensverzinsungTxt.ReadOnly = true;
            darlehensverzinsungTxt.Size = new System.Drawing.Size(243, 20);
            darlehensverzinsungTxt.TabIndex = 42;
            darlehensverzinsungTxt.TabStop = false;
            // 
            // taetigkeitsverguetungLabel
            // 
            taetigkeitsverguetungLabel.AutoSize = true;
            taetigkeitsverguetungLabel.Location = new System.Drawing.Point(13, 42);
            taetigkeitsverguetungLabel.Name = "taetigkeitsverguetungLabel";
            taetigkeitsverguetungLabel.Size = new System.Drawing.Size(101, 13);
            taetigkeitsverguetungLabel.TabIndex = 61;
            taetigkeitsverguetungLabel.Text = "Tätigkeitsvergütung";
            // 
            // taetigkeitsverguetungBn
            // 
            taetigkeitsverguetungBn.Anchor = ((System.Windows.Forms.AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            taetigkeitsverguetungBn.Location = new System.Drawing.Point(459, 37);
            taetigkeitsverguetungBn.Name = "taetigkeitsverguetungBn";
            taetigkeitsverguetungBn.Size = new System.Drawing.Size(30, 23);
            taetigkeitsverguetungBn.TabIndex = 1;
            taetigkeitsverguetungBn.Text = "...";
            taetigkeitsverguetungBn.UseVisualStyleBackColor = true;
            taetigkeitsverguetungBn.Click += new EventHandler(taetigkeitsverguetungBn_Click);
            // 
            // taetigkeitsverguetungTxt
            // 
            taetigkeitsverguetungTxt.Anchor = (((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            taetigkeitsverguetungTxt.Location = new System.Drawing.Point(210, 39);
            taetigkeitsverguetungTxt.Name = "taetigkeitsverguetungTxt";
            taetigkeitsverguetungTxt.ReadOnly = true;
            taetigkeitsverguetungTxt.Size = new System.Drawing.Size(243, 20);
            taetigkeitsverguetungTxt.TabIndex = 40;
            taetigkeitsverguetungTxt.TabStop = false;
            // 
            // jahresueberschussLabel
            // 
            jahresueberschussLabel.AutoSize = true;
            jahresueberschussLabel.Location = new System.Drawing.Point(10, 166);
            jahresueberschussLabel.Name = "jahresueberschussLabel";
            jahresueberschussLabel.Size = new System.Drawing.Size(92, 13);
            jahresueberschussLabel.TabIndex = 72;
            jahresueberschussLabel.Text = "Jahresüberschuss";
            // 
            // jahresueberschussBn
            // 
            jahresueberschussBn.Location = new System.Drawing.Point(591, 161);
            jahresueberschussBn.Name = "jahresueberschussBn";
            jahresueberschussBn.Size = new System.Drawing.Size(30, 23);
            jahresueberschussBn.TabIndex = 6;
            jahresueberschussBn.Text = "...";
            jahresueberschussBn.UseVisualStyleBackColor = true;
            jahresueberschussBn.Click += new EventHandler(gewinnBn_Click);
            // 
            // jahresueberschussTxt
            // 
            jahresueberschussTxt.Location = new System.Drawing.Point(303, 163);
            jahresueberschussTxt.Name = "jahresueberschussTxt";
            jahresueberschussTxt.ReadOnly = true;
            jahresueberschussTxt.Size = new System.Drawing.Size(282, 20);
            jahresueberschussTxt.TabIndex = 70;
            jahresueberschussTxt.TabStop = false;
            // 
            // jahresfehlbetragLabel
            // 
            jahresfehlbetragLabel.AutoSize = true;
            jahresfehlbetragLabel.Location = new System.Drawing.Point(10, 192);
            jahresfehlbetragLabel.Name = "jahresfehlbetragLabel";
            jahresfehlbetragLabel.Size = new System.Drawing.Size(85, 13);
            jahresfehlbetragLabel.TabIndex = 75;
            jahresfehlbetragLabel.Text = "Jahresfehlbetrag";
            // 
            // jahresfehlbetragBn
            // 
            jahresfehlbetragBn.Location = new System.Drawing.Point(591, 187);
            jahresfehlbetragBn.Name = "jahresfehlbetragBn";
            jahresfehlbetragBn.Size = new System.Drawing.Size(30, 23);
            jahresfehlbetragBn.TabIndex = 7;
            jahresfehlbetragBn.Text = "...";
            jahresfehlbetragBn.UseVisualStyleBackColor = true;
            jahresfehlbetragBn.Click += new EventHandler(jahresfehlbetragBn_Click);
            // 
            // jahresfehlbetragTxt
            // 
            jahresfehlbetragTxt.Location = new System.Drawing.Point(303, 189);
            jahresfehlbetragTxt.Name = "jahresfehlbetragTxt";
            jahresfehlbetragTxt.ReadOnly = true;
            jahresfehlbetragTxt.Size = new System.Drawing.Size(282, 20);
            jahresfehlbetragTxt.TabIndex = 73;
            jahresfehlbetragTxt.TabStop = false;
            // 
            // eigenkapitalkontenGroupBox
            // 
            eigenkapitalkontenGroupBox.AutoSize = true;
            eigenkapitalkontenGroupBox.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            eigenkapitalkontenGroupBox.Controls.Add(panel7);
            eigenkapitalkontenGroupBox.Controls.Add(panel6);
            eigenkapitalkontenGroupBox.Controls.Add(panel5);
            eigenkapitalkontenGroupBox.Controls.Add(panel4);
            eigenkapitalkontenGroupBox.Controls.Add(panel3);
            eigenkapitalkontenGroupBox.Controls.Add(panel2);
            eigenkapitalkontenGroupBox.Controls.Add(panel1);
            eigenkapitalkontenGroupBox.Dock = DockStyle.Top;
            eigenkapitalkontenGroupBox.Location = new System.Drawing.Point(10, 10);
            eigenkapitalkontenGroupBox.Name = "eigenkapitalkontenGroupBox";
            eigenkapitalkontenGroupBox.Padding = new Padding(10);
            eigenkapitalkontenGroupBox.Size = new System.Drawing.Size(647, 637);
            eigenkapitalkontenGroupBox.TabIndex = 76;
            eigenkapitalkontenGroupBox.TabStop = false;
            eigenkapitalkontenGroupBox.Text = "Eigenkapitalkonten";
            // 
            // panel7
            // 
            panel7.Controls.Add(dotationskapitalTxt);
            panel7.Controls.Add(label16);
            panel7.Controls.Add(ausstehendeEinlagenNichtEingefordertTxt);
            panel7.Controls.Add(dotationskapitalButton);
            panel7.Controls.Add(label15);
            panel7.Controls.Add(ausstehendeEinlagenNichtEingefordertButton);
            panel7.Dock = DockStyle.Top;
            panel7.Location = new System.Drawing.Point(10, 574);
            panel7.Name = "panel7";
            panel7.Size = new System.Drawing.Size(627, 53);
            panel7.TabIndex = 6;
            // 
            // dotationskapitalTxt
            // 
            dotationskapitalTxt.BackColor = System.Drawing.SystemColors.Control;
            dotationskapitalTxt.Location = new System.Drawing.Point(303, 29);
            dotationskapitalTxt.Name = "dotationskapitalTxt";
            dotationskapitalTxt.ReadOnly = true;
            dotationskapitalTxt.Size = new System.Drawing.Size(282, 20);
            dotationskapitalTxt.TabIndex = 45;
            dotationskapitalTxt.TabStop = false;
            // 
            // label16
            // 
            label16.AutoSize = true;
            label16.Location = new System.Drawing.Point(10, 32);
            label16.Name = "label16";
            label16.Size = new System.Drawing.Size(83, 13);
            label16.TabIndex = 44;
            label16.Text = "Dotationskapital";
            // 
            // ausstehendeEinlagenNichtEingefordertTxt
            // 
            ausstehendeEinlagenNichtEingefordertTxt.BackColor = System.Drawing.SystemColors.Control;
            ausstehendeEinlagenNichtEingefordertTxt.Location = new System.Drawing.Point(303, 3);
            ausstehendeEinlagenNichtEingefordertTxt.Name = "ausstehendeEinlagenNichtEingefordertTxt";
            ausstehendeEinlagenNichtEingefordertTxt.ReadOnly = true;
            ausstehendeEinlagenNichtEingefordertTxt.Size = new System.Drawing.Size(282, 20);
            ausstehendeEinlagenNichtEingefordertTxt.TabIndex = 45;
            ausstehendeEinlagenNichtEingefordertTxt.TabStop = false;
            // 
            // dotationskapitalButton
            // 
            dotationskapitalButton.Location = new System.Drawing.Point(591, 27);
            dotationskapitalButton.Name = "dotationskapitalButton";
            dotationskapitalButton.Size = new System.Drawing.Size(30, 23);
            dotationskapitalButton.TabIndex = 1;
            dotationskapitalButton.Text = "...";
            dotationskapitalButton.UseVisualStyleBackColor = true;
            dotationskapitalButton.Click += new EventHandler(dotationskapitalButton_Click);
            // 
            // label15
            // 
            label15.AutoSize = true;
            label15.Location = new System.Drawing.Point(10, 6);
            label15.Name = "label15";
            label15.Size = new System.Drawing.Size(197, 13);
            label15.TabIndex = 44;
            label15.Text = "ausstehende Einlagen nicht eingefordert";
            // 
            // ausstehendeEinlagenNichtEingefordertButton
            // 
            ausstehendeEinlagenNichtEingefordertButton.Location = new System.Drawing.Point(591, 1);
            ausstehendeEinlagenNichtEingefordertButton.Name = "ausstehendeEinlagenNichtEingefordertButton";
            ausstehendeEinlagenNichtEingefordertButton.Size = new System.Drawing.Size(30, 23);
            ausstehendeEinlagenNichtEingefordertButton.TabIndex = 0;
            ausstehendeEinlagenNichtEingefordertButton.Text = "...";
            ausstehendeEinlagenNichtEingefordertButton.UseVisualStyleBackColor = true;
            ausstehendeEinlagenNichtEingefordertButton.Click += new EventHandler(ausstehendeEinlagenNichtEingefordertButton_Click);
            // 
            // panel6
            // 
            panel6.Controls.Add(einlagenStillerGesellschafterAktivTxt);
            panel6.Controls.Add(label14);
            panel6.Controls.Add(einlagenStillerGesellschafterAktivButton);
            panel6.Dock = DockStyle.Top;
            panel6.Location = new System.Drawing.Point(10, 548);
            panel6.Name = "panel6";
            panel6.Size = new System.Drawing.Size(627, 26);
            panel6.TabIndex = 5;
            // 
            // einlagenStillerGesellschafterAktivTxt
            // 
            einlagenStillerGesellschafterAktivTxt.BackColor = System.Drawing.SystemColors.Control;
            einlagenStillerGesellschafterAktivTxt.Location = new System.Drawing.Point(303, 3);
            einlagenStillerGesellschafterAktivTxt.Name = "einlagenStillerGesellschafterAktivTxt";
            einlagenStillerGesellschafterAktivTxt.ReadOnly = true;
            einlagenStillerGesellschafterAktivTxt.Size = new System.Drawing.Size(282, 20);
            einlagenStillerGesellschafterAktivTxt.TabIndex = 45;
            einlagenStillerGesellschafterAktivTxt.TabStop = false;
            // 
            // label14
            // 
            label14.AutoSize = true;
            label14.Location = new System.Drawing.Point(10, 6);
            label14.Name = "label14";
            label14.Size = new System.Drawing.Size(281, 13);
            label14.TabIndex = 44;
            label14.Text = "Einlagen stiller Gesellschafter mit EK-Charakter [Aktivseite]";
            // 
            // einlagenStillerGesellschafterAktivButton
            // 
            einlagenStillerGesellschafterAktivButton.Location = new System.Drawing.Point(591, 1);
            einlagenStillerGesellschafterAktivButton.Name = "einlagenStillerGesellschafterAktivButton";
            einlagenStillerGesellschafterAktivButton.Size = new System.Drawing.Size(30, 23);
            einlagenStillerGesellschafterAktivButton.TabIndex = 0;
            einlagenStillerGesellschafterAktivButton.Text = "...";
            einlagenStillerGesellschafterAktivButton.UseVisualStyleBackColor = true;
            einlagenStillerGesellschafterAktivButton.Click += new EventHandler(einlagenStillerGesellschafterAktivButton_Click);
            // 
            // panel5
            // 
            panel5.Controls.Add(nachrangigesKapitalAktivTxt);
            panel5.Controls.Add(label13);
            panel5.Controls.Add(waehrungsumrechnungsdifferenzTxt);
            panel5.Controls.Add(label12);
            panel5.Controls.Add(anteileAnDenRuecklagenTxt);
            panel5.Controls.Add(label11);
            panel5.Controls.Add(nachrangigesKapitalAktivButton);
            panel5.Controls.Add(nichtEingeforderteAustehendeEinlagenTxt);
            panel5.Controls.Add(waehrungsumrechnungsdifferenzButton);
            panel5.Controls.Add(label10);
            panel5.Controls.Add(anteileAnDenRuecklagenButton);
            panel5.Controls.Add(gewinnErgebnisRuecklagenTxt);
            panel5.Controls.Add(nichtEingeforderteAustehendeEinlagenButton);
            panel5.Controls.Add(label9);
            panel5.Controls.Add(gewinnErgebnisRuecklageButton);
            panel5.Dock = DockStyle.Top;
            panel5.Location = new System.Drawing.Point(10, 418);
            panel5.Name = "panel5";
            panel5.Size = new System.Drawing.Size(627, 130);
            panel5.TabIndex = 4;
            // 
            // nachrangigesKapitalAktivTxt
            // 
            nachrangigesKapitalAktivTxt.BackColor = System.Drawing.SystemColors.Control;
            nachrangigesKapitalAktivTxt.Location = new System.Drawing.Point(303, 107);
            nachrangigesKapitalAktivTxt.Name = "nachrangigesKapitalAktivTxt";
            nachrangigesKapitalAktivTxt.ReadOnly = true;
            nachrangigesKapitalAktivTxt.Size = new System.Drawing.Size(282, 20);
            nachrangigesKapitalAktivTxt.TabIndex = 51;
            nachrangigesKapitalAktivTxt.TabStop = false;
            // 
            // label13
            // 
            label13.AutoSize = true;
            label13.Location = new System.Drawing.Point(10, 110);
            label13.Name = "label13";
            label13.Size = new System.Drawing.Size(163, 13);
            label13.TabIndex = 50;
            label13.Text = "Nachrangiges Kapital [Aktivseite]";
            // 
            // waehrungsumrechnungsdifferenzTxt
            // 
            waehrungsumrechnungsdifferenzTxt.BackColor = System.Drawing.SystemColors.Control;
            waehrungsumrechnungsdifferenzTxt.Location = new System.Drawing.Point(303, 81);
            waehrungsumrechnungsdifferenzTxt.Name = "waehrungsumrechnungsdifferenzTxt";
            waehrungsumrechnungsdifferenzTxt.ReadOnly = true;
            waehrungsumrechnungsdifferenzTxt.Size = new System.Drawing.Size(282, 20);
            waehrungsumrechnungsdifferenzTxt.TabIndex = 51;
            waehrungsumrechnungsdifferenzTxt.TabStop = false;
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.Location = new System.Drawing.Point(10, 84);
            label12.Name = "label12";
            label12.Size = new System.Drawing.Size(172, 13);
            label12.TabIndex = 50;
            label12.Text = "Währungsumrechnungsdifferenzen";
            // 
            // anteileAnDenRuecklagenTxt
            // 
            anteileAnDenRuecklagenTxt.BackColor = System.Drawing.SystemColors.Control;
            anteileAnDenRuecklagenTxt.Location = new System.Drawing.Point(303, 55);
            anteileAnDenRuecklagenTxt.Name = "anteileAnDenRuecklagenTxt";
            anteileAnDenRuecklagenTxt.ReadOnly = true;
            anteileAnDenRuecklagenTxt.Size = new System.Drawing.Size(282, 20);
            anteileAnDenRuecklagenTxt.TabIndex = 51;
            anteileAnDenRuecklagenTxt.TabStop = false;
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.Location = new System.Drawing.Point(10, 58);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(130, 13);
            label11.TabIndex = 50;
            label11.Text = "Anteile an den Rücklagen";
            // 
            // nachrangigesKapitalAktivButton
            // 
            nachrangigesKapitalAktivButton.Location = new System.Drawing.Point(591, 105);
            nachrangigesKapitalAktivButton.Name = "nachrangigesKapitalAktivButton";
            nachrangigesKapitalAktivButton.Size = new System.Drawing.Size(30, 23);
            nachrangigesKapitalAktivButton.TabIndex = 4;
            nachrangigesKapitalAktivButton.Text = "...";
            nachrangigesKapitalAktivButton.UseVisualStyleBackColor = true;
            nachrangigesKapitalAktivButton.Click += new EventHandler(nachrangigesKapitalAktivButton_Click);
            // 
            // nichtEingeforderteAustehendeEinlagenTxt
            // 
            nichtEingeforderteAustehendeEinlagenTxt.BackColor = System.Drawing.SystemColors.Control;
            nichtEingeforderteAustehendeEinlagenTxt.Location = new System.Drawing.Point(303, 29);
            nichtEingeforderteAustehendeEinlagenTxt.Name = "nichtEingeforderteAustehendeEinlagenTxt";
            nichtEingeforderteAustehendeEinlagenTxt.ReadOnly = true;
            nichtEingeforderteAustehendeEinlagenTxt.Size = new System.Drawing.Size(282, 20);
            nichtEingeforderteAustehendeEinlagenTxt.TabIndex = 51;
            nichtEingeforderteAustehendeEinlagenTxt.TabStop = false;
            // 
            // waehrungsumrechnungsdifferenzButton
            // 
            waehrungsumrechnungsdifferenzButton.Location = new System.Drawing.Point(591, 79);
            waehrungsumrechnungsdifferenzButton.Name = "waehrungsumrechnungsdifferenzButton";
            waehrungsumrechnungsdifferenzButton.Size = new System.Drawing.Size(30, 23);
            waehrungsumrechnungsdifferenzButton.TabIndex = 3;
            waehrungsumrechnungsdifferenzButton.Text = "...";
            waehrungsumrechnungsdifferenzButton.UseVisualStyleBackColor = true;
            waehrungsumrechnungsdifferenzButton.Click += new EventHandler(waehrungsumrechnungsdifferenzButton_Click);
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Location = new System.Drawing.Point(10, 32);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(203, 13);
            label10.TabIndex = 50;
            label10.Text = "nicht eingeforderte ausstehende Einlagen";
            // 
            // anteileAnDenRuecklagenButton
            // 
            anteileAnDenRuecklagenButton.Location = new System.Drawing.Point(591, 53);
            anteileAnDenRuecklagenButton.Name = "anteileAnDenRuecklagenButton";
            anteileAnDenRuecklagenButton.Size = new System.Drawing.Size(30, 23);
            anteileAnDenRuecklagenButton.TabIndex = 2;
            anteileAnDenRuecklagenButton.Text = "...";
            anteileAnDenRuecklagenButton.UseVisualStyleBackColor = true;
            anteileAnDenRuecklagenButton.Click += new EventHandler(anteileAnDenRuecklagenButton_Click);
            // 
            // gewinnErgebnisRuecklagenTxt
            // 
            gewinnErgebnisRuecklagenTxt.BackColor = System.Drawing.SystemColors.Control;
            gewinnErgebnisRuecklagenTxt.Location = new System.Drawing.Point(303, 3);
            gewinnErgebnisRuecklagenTxt.Name = "gewinnErgebnisRuecklagenTxt";
            gewinnErgebnisRuecklagenTxt.ReadOnly = true;
            gewinnErgebnisRuecklagenTxt.Size = new System.Drawing.Size(282, 20);
            gewinnErgebnisRuecklagenTxt.TabIndex = 51;
            gewinnErgebnisRuecklagenTxt.TabStop = false;
            // 
            // nichtEingeforderteAustehendeEinlagenButton
            // 
            nichtEingeforderteAustehendeEinlagenButton.Location = new System.Drawing.Point(591, 27);
            nichtEingeforderteAustehendeEinlagenButton.Name = "nichtEingeforderteAustehendeEinlagenButton";
            nichtEingeforderteAustehendeEinlagenButton.Size = new System.Drawing.Size(30, 23);
            nichtEingeforderteAustehendeEinlagenButton.TabIndex = 1;
            nichtEingeforderteAustehendeEinlagenButton.Text = "...";
            nichtEingeforderteAustehendeEinlagenButton.UseVisualStyleBackColor = true;
            nichtEingeforderteAustehendeEinlagenButton.Click += new EventHandler(nichtEingeforderteAustehendeEinlagenButton_Click);
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Location = new System.Drawing.Point(10, 6);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(183, 13);
            label9.TabIndex = 50;
            label9.Text = "Gewinnrücklagen/Ergebnisrücklagen";
            // 
            // gewinnErgebnisRuecklageButton
            // 
            gewinnErgebnisRuecklageButton.Location = new System.Drawing.Point(591, 1);
            gewinnErgebnisRuecklageButton.Name = "gewinnErgebnisRuecklageButton";
            gewinnErgebnisRuecklageButton.Size = new System.Drawing.Size(30, 23);
            gewinnErgebnisRuecklageButton.TabIndex = 0;
            gewinnErgebnisRuecklageButton.Text = "...";
            gewinnErgebnisRuecklageButton.UseVisualStyleBackColor = true;
            gewinnErgebnisRuecklageButton.Click += new EventHandler(gewinnErgebnisRuecklageButton_Click);
            // 
            // panel4
            // 
            panel4.Controls.Add(einlagenStillerGesellschafterTxt);
            panel4.Controls.Add(label8);
            panel4.Controls.Add(einlagenStillerGesellschafterButton);
            panel4.Dock = DockStyle.Top;
            panel4.Location = new System.Drawing.Point(10, 392);
            panel4.Name = "panel4";
            panel4.Size = new System.Drawing.Size(627, 26);
            panel4.TabIndex = 3;
            // 
            // einlagenStillerGesellschafterTxt
            // 
            einlagenStillerGesellschafterTxt.BackColor = System.Drawing.SystemColors.Control;
            einlagenStillerGesellschafterTxt.Location = new System.Drawing.Point(303, 3);
            einlagenStillerGesellschafterTxt.Name = "einlagenStillerGesellschafterTxt";
            einlagenStillerGesellschafterTxt.ReadOnly = true;
            einlagenStillerGesellschafterTxt.Size = new System.Drawing.Size(282, 20);
            einlagenStillerGesellschafterTxt.TabIndex = 45;
            einlagenStillerGesellschafterTxt.TabStop = false;
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Location = new System.Drawing.Point(10, 6);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(226, 13);
            label8.TabIndex = 44;
            label8.Text = "Einlagen stiller Gesellschafter mit EK-Charakter";
            // 
            // einlagenStillerGesellschafterButton
            // 
            einlagenStillerGesellschafterButton.Location = new System.Drawing.Point(591, 1);
            einlagenStillerGesellschafterButton.Name = "einlagenStillerGesellschafterButton";
            einlagenStillerGesellschafterButton.Size = new System.Drawing.Size(30, 23);
            einlagenStillerGesellschafterButton.TabIndex = 0;
            einlagenStillerGesellschafterButton.Text = "...";
            einlagenStillerGesellschafterButton.UseVisualStyleBackColor = true;
            einlagenStillerGesellschafterButton.Click += new EventHandler(einlagenStillerGesellschafterButton_Click);
            // 
            // panel3
            // 
            panel3.Controls.Add(entnahmenTxt);
            panel3.Controls.Add(einlagenTxt);
            panel3.Controls.Add(einlagenInfoPictureBox);
            panel3.Controls.Add(entnahmenInfoPictureBox);
            panel3.Controls.Add(bilanzgewinnVerlustTxt);
            panel3.Controls.Add(label22);
            panel3.Controls.Add(bilanzgewinnVerlustButton);
            panel3.Controls.Add(nachrangigesKapitalTxt);
            panel3.Controls.Add(label7);
            panel3.Controls.Add(genussrechtskapitalTxt);
            panel3.Controls.Add(label6);
            panel3.Controls.Add(gewinnVerlustvortragTxt);
            panel3.Controls.Add(label5);
            panel3.Controls.Add(steuerlicherAusgleichspostenTxt);
            panel3.Controls.Add(label4);
            panel3.Controls.Add(nachrangigesKapitalButton);
            panel3.Controls.Add(gesellschafterAlsEigenkapitalTxt);
            panel3.Controls.Add(genussrechtskapitalButton);
            panel3.Controls.Add(jahresfehlbetragLabel);
            panel3.Controls.Add(gewinnVerlustvortragButton);
            panel3.Controls.Add(label3);
            panel3.Controls.Add(steuerlicherAusgleichspostenButton);
            panel3.Controls.Add(jahresfehlbetragBn);
            panel3.Controls.Add(verlustvortragskontoTxt);
            panel3.Controls.Add(gesellschafterAlsEigenkapitalButton);
            panel3.Controls.Add(jahresfehlbetragTxt);
            panel3.Controls.Add(label2);
            panel3.Controls.Add(verlustvortragskontoButton);
            panel3.Controls.Add(jahresueberschussLabel);
            panel3.Controls.Add(variablesKapitalTxt);
            panel3.Controls.Add(variablesKapitalLb);
            panel3.Controls.Add(jahresueberschussBn);
            panel3.Controls.Add(variablesKapitalBn);
            panel3.Controls.Add(jahresueberschussTxt);
            panel3.Controls.Add(entnahmenBn);
            panel3.Controls.Add(entnahmenLb);
            panel3.Controls.Add(einlagenLb);
            panel3.Controls.Add(einlagenBn);
            panel3.Dock = DockStyle.Top;
            panel3.Location = new System.Drawing.Point(10, 75);
            panel3.Name = "panel3";
            panel3.Size = new System.Drawing.Size(627, 317);
            panel3.TabIndex = 2;
            // 
            // einlagenInfoPictureBox
            // 
            einlagenInfoPictureBox.Location = new System.Drawing.Point(283, 82);
            einlagenInfoPictureBox.Name = "einlagenInfoPictureBox";
            einlagenInfoPictureBox.Size = new System.Drawing.Size(20, 20);
            einlagenInfoPictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
            einlagenInfoPictureBox.TabIndex = 79;
            einlagenInfoPictureBox.TabStop = false;
            toolTip.SetToolTip(einlagenInfoPictureBox, "Diese Zurordnung kann in die Kapitalkontenentwicklung nicht übernommen werden. \r\nVerteilen Sie diese Konten bitte auf die anderen Positionen.");
            // 
            // entnahmenInfoPictureBox
            // 
            entnahmenInfoPictureBox.Location = new System.Drawing.Point(283, 58);
            entnahmenInfoPictureBox.Name = "entnahmenInfoPictureBox";
            entnahmenInfoPictureBox.Size = new System.Drawing.Size(20, 20);
            entnahmenInfoPictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
            entnahmenInfoPictureBox.TabIndex = 79;
            entnahmenInfoPictureBox.TabStop = false;
            toolTip.SetToolTip(entnahmenInfoPictureBox, "Diese Zurordnung kann in die Kapitalkontenentwicklung nicht übernommen werden. \r\nVerteilen Sie diese Konten bitte auf die anderen Positionen.");
            // 
            // bilanzgewinnVerlustTxt
            // 
            bilanzgewinnVerlustTxt.BackColor = System.Drawing.SystemColors.Control;
            bilanzgewinnVerlustTxt.Location = new System.Drawing.Point(303, 241);
            bilanzgewinnVerlustTxt.Name = "bilanzgewinnVerlustTxt";
            bilanzgewinnVerlustTxt.ReadOnly = true;
            bilanzgewinnVerlustTxt.Size = new System.Drawing.Size(282, 20);
            bilanzgewinnVerlustTxt.TabIndex = 78;
            bilanzgewinnVerlustTxt.TabStop = false;
            // 
            // label22
            // 
            label22.AutoSize = true;
            label22.Location = new System.Drawing.Point(10, 244);
            label22.Name = "label22";
            label22.Size = new System.Drawing.Size(275, 13);
            label22.TabIndex = 77;
            label22.Text = "Bilanzgewinn / Bilanzverlust i. S. des § 264c Abs. 2 HGB";
            // 
            // bilanzgewinnVerlustButton
            // 
            bilanzgewinnVerlustButton.Location = new System.Drawing.Point(591, 239);
            bilanzgewinnVerlustButton.Name = "bilanzgewinnVerlustButton";
            bilanzgewinnVerlustButton.Size = new System.Drawing.Size(30, 23);
            bilanzgewinnVerlustButton.TabIndex = 9;
            bilanzgewinnVerlustButton.Text = "...";
            bilanzgewinnVerlustButton.UseVisualStyleBackColor = true;
            bilanzgewinnVerlustButton.Click += new EventHandler(bilanzgewinnVerlustButton_Click);
            // 
            // nachrangigesKapitalTxt
            // 
            nachrangigesKapitalTxt.BackColor = System.Drawing.SystemColors.Control;
            nachrangigesKapitalTxt.Location = new System.Drawing.Point(303, 293);
            nachrangigesKapitalTxt.Name = "nachrangigesKapitalTxt";
            nachrangigesKapitalTxt.ReadOnly = true;
            nachrangigesKapitalTxt.Size = new System.Drawing.Size(282, 20);
            nachrangigesKapitalTxt.TabIndex = 51;
            nachrangigesKapitalTxt.TabStop = false;
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new System.Drawing.Point(10, 296);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(180, 13);
            label7.TabIndex = 50;
            label7.Text = "Nachrangiges Kapital (EK-Charakter)";
            // 
            // genussrechtskapitalTxt
            // 
            genussrechtskapitalTxt.BackColor = System.Drawing.SystemColors.Control;
            genussrechtskapitalTxt.Location = new System.Drawing.Point(303, 267);
            genussrechtskapitalTxt.Name = "genussrechtskapitalTxt";
            genussrechtskapitalTxt.ReadOnly = true;
            genussrechtskapitalTxt.Size = new System.Drawing.Size(282, 20);
            genussrechtskapitalTxt.TabIndex = 51;
            genussrechtskapitalTxt.TabStop = false;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(10, 270);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(185, 13);
            label6.TabIndex = 50;
            label6.Text = "Genussrechtskapital mit EK-Charakter";
            // 
            // gewinnVerlustvortragTxt
            // 
            gewinnVerlustvortragTxt.BackColor = System.Drawing.SystemColors.Control;
            gewinnVerlustvortragTxt.Location = new System.Drawing.Point(303, 215);
            gewinnVerlustvortragTxt.Name = "gewinnVerlustvortragTxt";
            gewinnVerlustvortragTxt.ReadOnly = true;
            gewinnVerlustvortragTxt.Size = new System.Drawing.Size(282, 20);
            gewinnVerlustvortragTxt.TabIndex = 51;
            gewinnVerlustvortragTxt.TabStop = false;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(10, 218);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(287, 13);
            label5.TabIndex = 50;
            label5.Text = "Gewinn-/Verlustvortrag i. S. des § 264c Abs. 2 HGB bei PG";
            // 
            // steuerlicherAusgleichspostenTxt
            // 
            steuerlicherAusgleichspostenTxt.BackColor = System.Drawing.SystemColors.Control;
            steuerlicherAusgleichspostenTxt.Location = new System.Drawing.Point(303, 136);
            steuerlicherAusgleichspostenTxt.Name = "steuerlicherAusgleichspostenTxt";
            steuerlicherAusgleichspostenTxt.ReadOnly = true;
            steuerlicherAusgleichspostenTxt.Size = new System.Drawing.Size(282, 20);
            steuerlicherAusgleichspostenTxt.TabIndex = 51;
            steuerlicherAusgleichspostenTxt.TabStop = false;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(10, 139);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(147, 13);
            label4.TabIndex = 50;
            label4.Text = "steuerlicher Ausgleichsposten";
            // 
            // nachrangigesKapitalButton
            // 
            nachrangigesKapitalButton.Location = new System.Drawing.Point(591, 291);
            nachrangigesKapitalButton.Name = "nachrangigesKapitalButton";
            nachrangigesKapitalButton.Size = new System.Drawing.Size(30, 23);
            nachrangigesKapitalButton.TabIndex = 11;
            nachrangigesKapitalButton.Text = "...";
            nachrangigesKapitalButton.UseVisualStyleBackColor = true;
            nachrangigesKapitalButton.Click += new EventHandler(nachrangigesKapitalButton_Click);
            // 
            // gesellschafterAlsEigenkapitalTxt
            // 
            gesellschafterAlsEigenkapitalTxt.BackColor = System.Drawing.SystemColors.Control;
            gesellschafterAlsEigenkapitalTxt.Location = new System.Drawing.Point(303, 110);
            gesellschafterAlsEigenkapitalTxt.Name = "gesellschafterAlsEigenkapitalTxt";
            gesellschafterAlsEigenkapitalTxt.ReadOnly = true;
            gesellschafterAlsEigenkapitalTxt.Size = new System.Drawing.Size(282, 20);
            gesellschafterAlsEigenkapitalTxt.TabIndex = 51;
            gesellschafterAlsEigenkapitalTxt.TabStop = false;
            // 
            // genussrechtskapitalButton
            // 
            genussrechtskapitalButton.Location = new System.Drawing.Point(591, 265);
            genussrechtskapitalButton.Name = "genussrechtskapitalButton";
            genussrechtskapitalButton.Size = new System.Drawing.Size(30, 23);
            genussrechtskapitalButton.TabIndex = 10;
            genussrechtskapitalButton.Text = "...";
            genussrechtskapitalButton.UseVisualStyleBackColor = true;
            genussrechtskapitalButton.Click += new EventHandler(genussrechtskapitalButton_Click);
            // 
            // gewinnVerlustvortragButton
            // 
            gewinnVerlustvortragButton.Location = new System.Drawing.Point(591, 213);
            gewinnVerlustvortragButton.Name = "gewinnVerlustvortragButton";
            gewinnVerlustvortragButton.Size = new System.Drawing.Size(30, 23);
            gewinnVerlustvortragButton.TabIndex = 8;
            gewinnVerlustvortragButton.Text = "...";
            gewinnVerlustvortragButton.UseVisualStyleBackColor = true;
            gewinnVerlustvortragButton.Click += new EventHandler(gewinnVerlustvortragButton_Click);
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(10, 113);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(192, 13);
            label3.TabIndex = 50;
            label3.Text = "Gesellschafterdarlehen als Eigenkapital";
            // 
            // steuerlicherAusgleichspostenButton
            // 
            steuerlicherAusgleichspostenButton.Location = new System.Drawing.Point(591, 134);
            steuerlicherAusgleichspostenButton.Name = "steuerlicherAusgleichspostenButton";
            steuerlicherAusgleichspostenButton.Size = new System.Drawing.Size(30, 23);
            steuerlicherAusgleichspostenButton.TabIndex = 5;
            steuerlicherAusgleichspostenButton.Text = "...";
            steuerlicherAusgleichspostenButton.UseVisualStyleBackColor = true;
            steuerlicherAusgleichspostenButton.Click += new EventHandler(steuerlicherAusgleichspostenButton_Click);
            // 
            // verlustvortragskontoTxt
            // 
            verlustvortragskontoTxt.BackColor = System.Drawing.SystemColors.Control;
            verlustvortragskontoTxt.Location = new System.Drawing.Point(303, 32);
            verlustvortragskontoTxt.Name = "verlustvortragskontoTxt";
            verlustvortragskontoTxt.ReadOnly = true;
            verlustvortragskontoTxt.Size = new System.Drawing.Size(282, 20);
            verlustvortragskontoTxt.TabIndex = 51;
            verlustvortragskontoTxt.TabStop = false;
            // 
            // gesellschafterAlsEigenkapitalButton
            // 
            gesellschafterAlsEigenkapitalButton.Location = new System.Drawing.Point(591, 108);
            gesellschafterAlsEigenkapitalButton.Name = "gesellschafterAlsEigenkapitalButton";
            gesellschafterAlsEigenkapitalButton.Size = new System.Drawing.Size(30, 23);
            gesellschafterAlsEigenkapitalButton.TabIndex = 4;
            gesellschafterAlsEigenkapitalButton.Text = "...";
            gesellschafterAlsEigenkapitalButton.UseVisualStyleBackColor = true;
            gesellschafterAlsEigenkapitalButton.Click += new EventHandler(gesellschafterAlsEigenkapitalButton_Click);
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(10, 35);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(104, 13);
            label2.TabIndex = 50;
            label2.Text = "Verlustvortragskonto";
            // 
            // verlustvortragskontoButton
            // 
            verlustvortragskontoButton.Location = new System.Drawing.Point(591, 30);
            verlustvortragskontoButton.Name = "verlustvortragskontoButton";
            verlustvortragskontoButton.Size = new System.Drawing.Size(30, 23);
            verlustvortragskontoButton.TabIndex = 1;
            verlustvortragskontoButton.Text = "...";
            verlustvortragskontoButton.UseVisualStyleBackColor = true;
            verlustvortragskontoButton.Click += new EventHandler(verlustvortragskontoButton_Click);
            // 
            // panel2
            // 
            panel2.Controls.Add(kommanditkapitalTxt);
            panel2.Controls.Add(label1);
            panel2.Controls.Add(kommanditkapitalButton);
            panel2.Dock = DockStyle.Top;
            panel2.Location = new System.Drawing.Point(10, 49);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(627, 26);
            panel2.TabIndex = 1;
            // 
            // kommanditkapitalTxt
            // 
            kommanditkapitalTxt.BackColor = System.Drawing.SystemColors.Control;
            kommanditkapitalTxt.Location = new System.Drawing.Point(303, 3);
            kommanditkapitalTxt.Name = "kommanditkapitalTxt";
            kommanditkapitalTxt.ReadOnly = true;
            kommanditkapitalTxt.Size = new System.Drawing.Size(282, 20);
            kommanditkapitalTxt.TabIndex = 45;
            kommanditkapitalTxt.TabStop = false;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(10, 6);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(90, 13);
            label1.TabIndex = 44;
            label1.Text = "Kommanditkapital";
            // 
            // kommanditkapitalButton
            // 
            kommanditkapitalButton.Location = new System.Drawing.Point(591, 1);
            kommanditkapitalButton.Name = "kommanditkapitalButton";
            kommanditkapitalButton.Size = new System.Drawing.Size(30, 23);
            kommanditkapitalButton.TabIndex = 0;
            kommanditkapitalButton.Text = "...";
            kommanditkapitalButton.UseVisualStyleBackColor = true;
            kommanditkapitalButton.Click += new EventHandler(kommanditkapitalButton_Click);
            // 
            // panel1
            // 
            panel1.Controls.Add(festkapitalTxt);
            panel1.Controls.Add(festkapitalLb);
            panel1.Controls.Add(festkapitalBn);
            panel1.Dock = DockStyle.Top;
            panel1.Location = new System.Drawing.Point(10, 23);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(627, 26);
            panel1.TabIndex = 0;
            // 
            // fremdkapitalkontenGroupBox
            // 
            fremdkapitalkontenGroupBox.AutoSize = true;
            fremdkapitalkontenGroupBox.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            fremdkapitalkontenGroupBox.Controls.Add(andereTxt);
            fremdkapitalkontenGroupBox.Controls.Add(label21);
            fremdkapitalkontenGroupBox.Controls.Add(ausstehendeEinlagenEingeforderTxt);
            fremdkapitalkontenGroupBox.Controls.Add(label20);
            fremdkapitalkontenGroupBox.Controls.Add(verrechnungskontoEinzahlungsverpflichtungenTxt);
            fremdkapitalkontenGroupBox.Controls.Add(label19);
            fremdkapitalkontenGroupBox.Controls.Add(andereButton);
            fremdkapitalkontenGroupBox.Controls.Add(forderungenFkTxt);
            fremdkapitalkontenGroupBox.Controls.Add(ausstehendeEinlagenEingeforderButton);
            fremdkapitalkontenGroupBox.Controls.Add(label18);
            fremdkapitalkontenGroupBox.Controls.Add(verrechnungskontoEinzahlungsverpflichtungenButton);
            fremdkapitalkontenGroupBox.Controls.Add(darlehenMitFkCharakterTxt);
            fremdkapitalkontenGroupBox.Controls.Add(forderungenFkButton);
            fremdkapitalkontenGroupBox.Controls.Add(label17);
            fremdkapitalkontenGroupBox.Controls.Add(darlehenMitFkCharakterButton);
            fremdkapitalkontenGroupBox.Dock = DockStyle.Top;
            fremdkapitalkontenGroupBox.Location = new System.Drawing.Point(10, 657);
            fremdkapitalkontenGroupBox.Name = "fremdkapitalkontenGroupBox";
            fremdkapitalkontenGroupBox.Size = new System.Drawing.Size(647, 163);
            fremdkapitalkontenGroupBox.TabIndex = 7;
            fremdkapitalkontenGroupBox.TabStop = false;
            fremdkapitalkontenGroupBox.Text = "Fremdkapitalkonten";
            // 
            // andereTxt
            // 
            andereTxt.BackColor = System.Drawing.SystemColors.Control;
            andereTxt.Location = new System.Drawing.Point(313, 123);
            andereTxt.Name = "andereTxt";
            andereTxt.ReadOnly = true;
            andereTxt.Size = new System.Drawing.Size(282, 20);
            andereTxt.TabIndex = 45;
            andereTxt.TabStop = false;
            // 
            // label21
            // 
            label21.AutoSize = true;
            label21.Location = new System.Drawing.Point(20, 126);
            label21.Name = "label21";
            label21.Size = new System.Drawing.Size(40, 13);
            label21.TabIndex = 44;
            label21.Text = "andere";
            // 
            // ausstehendeEinlagenEingeforderTxt
            // 
            ausstehendeEinlagenEingeforderTxt.BackColor = System.Drawing.SystemColors.Control;
            ausstehendeEinlagenEingeforderTxt.Location = new System.Drawing.Point(313, 97);
            ausstehendeEinlagenEingeforderTxt.Name = "ausstehendeEinlagenEingeforderTxt";
            ausstehendeEinlagenEingeforderTxt.ReadOnly = true;
            ausstehendeEinlagenEingeforderTxt.Size = new System.Drawing.Size(282, 20);
            ausstehendeEinlagenEingeforderTxt.TabIndex = 45;
            ausstehendeEinlagenEingeforderTxt.TabStop = false;
            // 
            // label20
            // 
            label20.AutoSize = true;
            label20.Location = new System.Drawing.Point(20, 100);
            label20.Name = "label20";
            label20.Size = new System.Drawing.Size(171, 13);
            label20.TabIndex = 44;
            label20.Text = "ausstehende Einlagen eingefordert";
            // 
            // verrechnungskontoEinzahlungsverpflichtungenTxt
            // 
            verrechnungskontoEinzahlungsverpflichtungenTxt.BackColor = System.Drawing.SystemColors.Control;
            verrechnungskontoEinzahlungsverpflichtungenTxt.Location = new System.Drawing.Point(313, 71);
            verrechnungskontoEinzahlungsverpflichtungenTxt.Name = "verrechnungskontoEinzahlungsverpflichtungenTxt";
            verrechnungskontoEinzahlungsverpflichtungenTxt.ReadOnly = true;
            verrechnungskontoEinzahlungsverpflichtungenTxt.Size = new System.Drawing.Size(282, 20);
            verrechnungskontoEinzahlungsverpflichtungenTxt.TabIndex = 45;
            verrechnungskontoEinzahlungsverpflichtungenTxt.TabStop = false;
            // 
            // label19
            // 
            label19.AutoSize = true;
            label19.Location = new System.Drawing.Point(20, 74);
            label19.Name = "label19";
            label19.Size = new System.Drawing.Size(233, 13);
            label19.TabIndex = 44;
            label19.Text = "Verrechnungskonto Einzahlungsverpflichtungen";
            // 
            // andereButton
            // 
            andereButton.Location = new System.Drawing.Point(601, 121);
            andereButton.Name = "andereButton";
            andereButton.Size = new System.Drawing.Size(30, 23);
            andereButton.TabIndex = 4;
            andereButton.Text = "...";
            andereButton.UseVisualStyleBackColor = true;
            andereButton.Click += new EventHandler(andereButton_Click);
            // 
            // forderungenFkTxt
            // 
            forderungenFkTxt.BackColor = System.Drawing.SystemColors.Control;
            forderungenFkTxt.Location = new System.Drawing.Point(313, 45);
            forderungenFkTxt.Name = "forderungenFkTxt";
            forderungenFkTxt.ReadOnly = true;
            forderungenFkTxt.Size = new System.Drawing.Size(282, 20);
            forderungenFkTxt.TabIndex = 45;
            forderungenFkTxt.TabStop = false;
            // 
            // ausstehendeEinlagenEingeforderButton
            // 
            ausstehendeEinlagenEingeforderButton.Location = new System.Drawing.Point(601, 95);
            ausstehendeEinlagenEingeforderButton.Name = "ausstehendeEinlagenEingeforderButton";
            ausstehendeEinlagenEingeforderButton.Size = new System.Drawing.Size(30, 23);
            ausstehendeEinlagenEingeforderButton.TabIndex = 3;
            ausstehendeEinlagenEingeforderButton.Text = "...";
            ausstehendeEinlagenEingeforderButton.UseVisualStyleBackColor = true;
            ausstehendeEinlagenEingeforderButton.Click += new EventHandler(ausstehendeEinlagenEingefordertButton_Click);
            // 
            // label18
            // 
            label18.AutoSize = true;
            label18.Location = new System.Drawing.Point(20, 48);
            label18.Name = "label18";
            label18.Size = new System.Drawing.Size(67, 13);
            label18.TabIndex = 44;
            label18.Text = "Forderungen";
            // 
            // verrechnungskontoEinzahlungsverpflichtungenButton
            // 
            verrechnungskontoEinzahlungsverpflichtungenButton.Location = new System.Drawing.Point(601, 69);
            verrechnungskontoEinzahlungsverpflichtungenButton.Name = "verrechnungskontoEinzahlungsverpflichtungenButton";
            verrechnungskontoEinzahlungsverpflichtungenButton.Size = new System.Drawing.Size(30, 23);
            verrechnungskontoEinzahlungsverpflichtungenButton.TabIndex = 2;
            verrechnungskontoEinzahlungsverpflichtungenButton.Text = "...";
            verrechnungskontoEinzahlungsverpflichtungenButton.UseVisualStyleBackColor = true;
            verrechnungskontoEinzahlungsverpflichtungenButton.Click += new EventHandler(verrechnungskontoEinzahlungsverpflichtungenButton_Click);
            // 
            // darlehenMitFkCharakterTxt
            // 
            darlehenMitFkCharakterTxt.BackColor = System.Drawing.SystemColors.Control;
            darlehenMitFkCharakterTxt.Location = new System.Drawing.Point(313, 19);
            darlehenMitFkCharakterTxt.Name = "darlehenMitFkCharakterTxt";
            darlehenMitFkCharakterTxt.ReadOnly = true;
            darlehenMitFkCharakterTxt.Size = new System.Drawing.Size(282, 20);
            darlehenMitFkCharakterTxt.TabIndex = 45;
            darlehenMitFkCharakterTxt.TabStop = false;
            // 
            // forderungenFkButton
            // 
            forderungenFkButton.Location = new System.Drawing.Point(601, 43);
            forderungenFkButton.Name = "forderungenFkButton";
            forderungenFkButton.Size = new System.Drawing.Size(30, 23);
            forderungenFkButton.TabIndex = 1;
            forderungenFkButton.Text = "...";
            forderungenFkButton.UseVisualStyleBackColor = true;
            forderungenFkButton.Click += new EventHandler(forderungenFkButton_Click);
            // 
            // label17
            // 
            label17.AutoSize = true;
            label17.Location = new System.Drawing.Point(20, 22);
            label17.Name = "label17";
            label17.Size = new System.Drawing.Size(131, 13);
            label17.TabIndex = 44;
            label17.Text = "Darlehen mit FK-Charakter";
            // 
            // darlehenMitFkCharakterButton
            // 
            darlehenMitFkCharakterButton.Location = new System.Drawing.Point(601, 17);
            darlehenMitFkCharakterButton.Name = "darlehenMitFkCharakterButton";
            darlehenMitFkCharakterButton.Size = new System.Drawing.Size(30, 23);
            darlehenMitFkCharakterButton.TabIndex = 0;
            darlehenMitFkCharakterButton.Text = "...";
            darlehenMitFkCharakterButton.UseVisualStyleBackColor = true;
            darlehenMitFkCharakterButton.Click += new EventHandler(darlehenMitFkCharakterButton_Click);
            // 
            // tabControl
            // 
            tabControl.Controls.Add(kapitalkontenTabPage);
            tabControl.Controls.Add(gewinnverteilungTabPage);
            tabControl.Controls.Add(sonstigeKontenTabPage);
            tabControl.Dock = DockStyle.Fill;
            tabControl.Location = new System.Drawing.Point(10, 10);
            tabControl.Name = "tabControl";
            tabControl.SelectedIndex = 0;
            tabControl.Size = new System.Drawing.Size(692, 556);
            tabControl.TabIndex = 0;
            // 
            // kapitalkontenTabPage
            // 
            kapitalkontenTabPage.AutoScroll = true;
            kapitalkontenTabPage.Controls.Add(panel9);
            kapitalkontenTabPage.Controls.Add(fremdkapitalkontenGroupBox);
            kapitalkontenTabPage.Controls.Add(distancePanel1);
            kapitalkontenTabPage.Controls.Add(eigenkapitalkontenGroupBox);
            kapitalkontenTabPage.Location = new System.Drawing.Point(4, 22);
            kapitalkontenTabPage.Name = "kapitalkontenTabPage";
            kapitalkontenTabPage.Padding = new Padding(10);
            kapitalkontenTabPage.Size = new System.Drawing.Size(684, 530);
            kapitalkontenTabPage.TabIndex = 0;
            kapitalkontenTabPage.Text = "Kapitalkonten";
            kapitalkontenTabPage.UseVisualStyleBackColor = true;
            // 
            // panel9
            // 
            panel9.Dock = DockStyle.Top;
            panel9.Location = new System.Drawing.Point(10, 820);
            panel9.Name = "panel9";
            panel9.Size = new System.Drawing.Size(647, 10);
            panel9.TabIndex = 79;
            // 
            // distancePanel1
            // 
            distancePanel1.Dock = DockStyle.Top;
            distancePanel1.Location = new System.Drawing.Point(10, 647);
            distancePanel1.Name = "distancePanel1";
            distancePanel1.Size = new System.Drawing.Size(647, 10);
            distancePanel1.TabIndex = 78;
            // 
            // gewinnverteilungTabPage
            // 
            gewinnverteilungTabPage.Controls.Add(anteilAmRestlJahresBilanzErgTxt);
            gewinnverteilungTabPage.Controls.Add(anteilAmRestlJahresBilanzErgBn);
            gewinnverteilungTabPage.Controls.Add(anteilAmRestlJahresBilanzErgLb);
            gewinnverteilungTabPage.Controls.Add(anteileAnRuecklVeraendTxt);
            gewinnverteilungTabPage.Controls.Add(anteileAnRuecklVeraendBn);
            gewinnverteilungTabPage.Controls.Add(anteileAnRuecklVeraendLb);
            gewinnverteilungTabPage.Controls.Add(tantiemeTxt);
            gewinnverteilungTabPage.Controls.Add(tantiemeBn);
            gewinnverteilungTabPage.Controls.Add(tantiemeLabel);
            gewinnverteilungTabPage.Controls.Add(datenKontoGesellschafterDarlehenTxt);
            gewinnverteilungTabPage.Controls.Add(datenKontoGesellschafterDarlehenBn);
            gewinnverteilungTabPage.Controls.Add(datenKontoGesellschafterDarlehenLb);
            gewinnverteilungTabPage.Controls.Add(taetigkeitsverguetungTxt);
            gewinnverteilungTabPage.Controls.Add(taetigkeitsverguetungLabel);
            gewinnverteilungTabPage.Controls.Add(taetigkeitsverguetungBn);
            gewinnverteilungTabPage.Controls.Add(darlehensverzinsungTxt);
            gewinnverteilungTabPage.Controls.Add(darlehensverzinsungLabel);
            gewinnverteilungTabPage.Controls.Add(darlehensverzinsungBn);
            gewinnverteilungTabPage.Controls.Add(gebrauchsueberlassungTxt);
            gewinnverteilungTabPage.Controls.Add(gebrauchsueberlassungLabel);
            gewinnverteilungTabPage.Controls.Add(gebrauchsueberlassungBn);
            gewinnverteilungTabPage.Controls.Add(sonstigeVerguetungenTxt);
            gewinnverteilungTabPage.Controls.Add(datenKontoSonderbetriebseinnahmenTxt);
            gewinnverteilungTabPage.Controls.Add(datenKontoSonderbetriebseinnahmenBn);
            gewinnverteilungTabPage.Controls.Add(restanteilLabel);
            gewinnverteilungTabPage.Controls.Add(datenKontoSonderbetriebseinnahmenLb);
            gewinnverteilungTabPage.Controls.Add(sonstigeVerguetungenBn);
            gewinnverteilungTabPage.Controls.Add(datenKontoSonderbetriebsausgabenLb);
            gewinnverteilungTabPage.Controls.Add(sonstigeVerguetungenLabel);
            gewinnverteilungTabPage.Controls.Add(restanteilBn);
            gewinnverteilungTabPage.Controls.Add(datenKontoSonderbetriebsausgabenBn);
            gewinnverteilungTabPage.Controls.Add(restanteilTxt);
            gewinnverteilungTabPage.Controls.Add(datenKontoSonderbetriebsausgabenTxt);
            gewinnverteilungTabPage.Location = new System.Drawing.Point(4, 22);
            gewinnverteilungTabPage.Name = "gewinnverteilungTabPage";
            gewinnverteilungTabPage.Padding = new Padding(10);
            gewinnverteilungTabPage.Size = new System.Drawing.Size(684, 530);
            gewinnverteilungTabPage.TabIndex = 1;
            gewinnverteilungTabPage.Text = "Gewinnverteilung";
            gewinnverteilungTabPage.UseVisualStyleBackColor = true;
            // 
            // anteilAmRestlJahresBilanzErgTxt
            // 
            anteilAmRestlJahresBilanzErgTxt.Anchor = (((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            anteilAmRestlJahresBilanzErgTxt.Location = new System.Drawing.Point(210, 274);
            anteilAmRestlJahresBilanzErgTxt.Name = "anteilAmRestlJahresBilanzErgTxt";
            anteilAmRestlJahresBilanzErgTxt.ReadOnly = true;
            anteilAmRestlJahresBilanzErgTxt.Size = new System.Drawing.Size(243, 20);
            anteilAmRestlJahresBilanzErgTxt.TabIndex = 78;
            anteilAmRestlJahresBilanzErgTxt.TabStop = false;
            // 
            // anteilAmRestlJahresBilanzErgBn
            // 
            anteilAmRestlJahresBilanzErgBn.Anchor = ((System.Windows.Forms.AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            anteilAmRestlJahresBilanzErgBn.Location = new System.Drawing.Point(459, 272);
            anteilAmRestlJahresBilanzErgBn.Name = "anteilAmRestlJahresBilanzErgBn";
            anteilAmRestlJahresBilanzErgBn.Size = new System.Drawing.Size(30, 23);
            anteilAmRestlJahresBilanzErgBn.TabIndex = 10;
            anteilAmRestlJahresBilanzErgBn.Text = "...";
            anteilAmRestlJahresBilanzErgBn.UseVisualStyleBackColor = true;
            anteilAmRestlJahresBilanzErgBn.Click += new EventHandler(anteilAmRestlJahresBilanzErgBn_Click);
            // 
            // anteilAmRestlJahresBilanzErgLb
            // 
            anteilAmRestlJahresBilanzErgLb.AutoSize = true;
            anteilAmRestlJahresBilanzErgLb.Location = new System.Drawing.Point(13, 277);
            anteilAmRestlJahresBilanzErgLb.Name = "anteilAmRestlJahresBilanzErgLb";
            anteilAmRestlJahresBilanzErgLb.Size = new System.Drawing.Size(186, 13);
            anteilAmRestlJahresBilanzErgLb.TabIndex = 77;
            anteilAmRestlJahresBilanzErgLb.Text = "Anteil am restl. Jahres- bzw. Bilanzerg.";
            // 
            // anteileAnRuecklVeraendTxt
            // 
            anteileAnRuecklVeraendTxt.Anchor = (((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            anteileAnRuecklVeraendTxt.Location = new System.Drawing.Point(210, 248);
            anteileAnRuecklVeraendTxt.Name = "anteileAnRuecklVeraendTxt";
            anteileAnRuecklVeraendTxt.ReadOnly = true;
            anteileAnRuecklVeraendTxt.Size = new System.Drawing.Size(243, 20);
            anteileAnRuecklVeraendTxt.TabIndex = 75;
            anteileAnRuecklVeraendTxt.TabStop = false;
            // 
            // anteileAnRuecklVeraendBn
            // 
            anteileAnRuecklVeraendBn.Anchor = ((System.Windows.Forms.AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            anteileAnRuecklVeraendBn.Location = new System.Drawing.Point(459, 246);
            anteileAnRuecklVeraendBn.Name = "anteileAnRuecklVeraendBn";
            anteileAnRuecklVeraendBn.Size = new System.Drawing.Size(30, 23);
            anteileAnRuecklVeraendBn.TabIndex = 9;
            anteileAnRuecklVeraendBn.Text = "...";
            anteileAnRuecklVeraendBn.UseVisualStyleBackColor = true;
            anteileAnRuecklVeraendBn.Click += new EventHandler(anteileAnRuecklVeraendBn_Click);
            // 
            // anteileAnRuecklVeraendLb
            // 
            anteileAnRuecklVeraendLb.AutoSize = true;
            anteileAnRuecklVeraendLb.Location = new System.Drawing.Point(13, 251);
            anteileAnRuecklVeraendLb.Name = "anteileAnRuecklVeraendLb";
            anteileAnRuecklVeraendLb.Size = new System.Drawing.Size(187, 13);
            anteileAnRuecklVeraendLb.TabIndex = 74;
            anteileAnRuecklVeraendLb.Text = "Anteile an der Rücklagenveränderung";
            // 
            // tantiemeTxt
            // 
            tantiemeTxt.Anchor = (((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            tantiemeTxt.Location = new System.Drawing.Point(210, 221);
            tantiemeTxt.Name = "tantiemeTxt";
            tantiemeTxt.ReadOnly = true;
            tantiemeTxt.Size = new System.Drawing.Size(243, 20);
            tantiemeTxt.TabIndex = 72;
            tantiemeTxt.TabStop = false;
            // 
            // tantiemeBn
            // 
            tantiemeBn.Anchor = ((System.Windows.Forms.AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            tantiemeBn.Location = new System.Drawing.Point(459, 219);
            tantiemeBn.Name = "tantiemeBn";
            tantiemeBn.Size = new System.Drawing.Size(30, 23);
            tantiemeBn.TabIndex = 8;
            tantiemeBn.Text = "...";
            tantiemeBn.UseVisualStyleBackColor = true;
            tantiemeBn.Click += new EventHandler(tantiemeBn_Click);
            // 
            // tantiemeLabel
            // 
            tantiemeLabel.AutoSize = true;
            tantiemeLabel.Location = new System.Drawing.Point(13, 224);
            tantiemeLabel.Name = "tantiemeLabel";
            tantiemeLabel.Size = new System.Drawing.Size(51, 13);
            tantiemeLabel.TabIndex = 71;
            tantiemeLabel.Text = "Tantieme";
            // 
            // sonstigeKontenTabPage
            // 
            sonstigeKontenTabPage.Controls.Add(beteiligungTxt);
            sonstigeKontenTabPage.Controls.Add(beteiligungLb);
            sonstigeKontenTabPage.Controls.Add(datenKontoVerrechnungForderungenTxt);
            sonstigeKontenTabPage.Controls.Add(datenKontoVerrechnungVerbindlichkeitenLb);
            sonstigeKontenTabPage.Controls.Add(beteiligungBn);
            sonstigeKontenTabPage.Controls.Add(datenKontoVerrechnungVerbindlichkeitenBn);
            sonstigeKontenTabPage.Controls.Add(datenKontoVerrechnungVerbindlichkeitenTxt);
            sonstigeKontenTabPage.Controls.Add(datenKontoVerrechnungForderungenLb);
            sonstigeKontenTabPage.Controls.Add(datenKontoVerrechnungForderungenBn);
            sonstigeKontenTabPage.Location = new System.Drawing.Point(4, 22);
            sonstigeKontenTabPage.Name = "sonstigeKontenTabPage";
            sonstigeKontenTabPage.Padding = new Padding(10);
            sonstigeKontenTabPage.Size = new System.Drawing.Size(684, 530);
            sonstigeKontenTabPage.TabIndex = 2;
            sonstigeKontenTabPage.Text = "sonstige Konten";
            sonstigeKontenTabPage.UseVisualStyleBackColor = true;
            // 
            // panel8
            // 
            panel8.Controls.Add(ktoabgleichBn);
            panel8.Controls.Add(okBn);
            panel8.Controls.Add(cancelBn);
            panel8.Dock = DockStyle.Bottom;
            panel8.Location = new System.Drawing.Point(10, 566);
            panel8.Name = "panel8";
            panel8.Size = new System.Drawing.Size(692, 30);
            panel8.TabIndex = 79;
            // 
            // GesellschafterKontenNewForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(712, 606);
            this.Controls.Add(tabControl);
            this.Controls.Add(panel8);
            this.MinimumSize = new System.Drawing.Size(728, 525);
            this.Name = "GesellschafterKontenNewForm";
            this.Padding = new Padding(10);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Kontenzuordnung - {0}";
            ((System.ComponentModel.ISupportInitialize)kontenBindingSource).EndInit();
            eigenkapitalkontenGroupBox.ResumeLayout(false);
            panel7.ResumeLayout(false);
            panel7.PerformLayout();
            panel6.ResumeLayout(false);
            panel6.PerformLayout();
            panel5.ResumeLayout(false);
            panel5.PerformLayout();
            panel4.ResumeLayout(false);
            panel4.PerformLayout();
            panel3.ResumeLayout(false);
            panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)einlagenInfoPictureBox).EndInit();
            ((System.ComponentModel.ISupportInitialize)entnahmenInfoPictureBox).EndInit();
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            fremdkapitalkontenGroupBox.ResumeLayout(false);
            fremdkapitalkontenGroupBox.PerformLayout();
            tabControl.ResumeLayout(false);
            kapitalkontenTabPage.ResumeLayout(false);
            kapitalkontenTabPage.PerformLayout();
            gewinnverteilungTabPage.ResumeLayout(false);
            gewinnverteilungTabPage.PerformLayout();
            sonstigeKontenTabPage.ResumeLayout(false);
            sonstigeKontenTabPage.PerformLayout();
            panel8.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion // Method InitializeComponent

        private ToolTip toolTip;
        private PictureBox einlagenInfoPictureBox;
        private PictureBox entnahmenInfoPictureBox;
    }
}
