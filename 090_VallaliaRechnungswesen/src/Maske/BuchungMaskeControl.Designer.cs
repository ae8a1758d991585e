namespace Vallalia.Rechnungswesen.Maske
{
	partial class BuchungMaskeControl
	{
		private System.ComponentModel.IContainer components;

		#region Vom Komponenten-Designer generierter Code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.betragPanel = new System.Windows.Forms.Panel();
			this.betragLb = new System.Windows.Forms.Label();
			this.betragTxt = new ExtendedTextBoxControl();
			this.steuerschluesselPanel = new System.Windows.Forms.Panel();
			this.steuerschluesselLb = new System.Windows.Forms.Label();
			this.steuerschluesselTxt = new ExtendedTextBoxControl();
			this.gKontoPanel = new System.Windows.Forms.Panel();
			this.gKontoLb = new System.Windows.Forms.Label();
			this.gKontoTxt = new ExtendedTextBoxControl();
			this.belegnummerPanel = new System.Windows.Forms.Panel();
			this.belegnummerLb = new System.Windows.Forms.Label();
			this.belegnummerTxt = new ExtendedTextBoxControl();
			this.belegdatumPanel = new System.Windows.Forms.Panel();
			this.belegdatumLb = new System.Windows.Forms.Label();
			this.belegdatumTxt = new ExtendedDateTextBoxControl();
			this.kontoPanel = new System.Windows.Forms.Panel();
			this.kontoLb = new System.Windows.Forms.Label();
			this.kontoTxt = new ExtendedTextBoxControl();
			this.solmerexPanel = new System.Windows.Forms.Panel();
			this.solmerexLb = new System.Windows.Forms.Label();
			this.solmerexTxt = new ExtendedTextBoxControl();
			this.ktrPanel = new System.Windows.Forms.Panel();
			this.ktrLb = new System.Windows.Forms.Label();
			this.ktrTxt = new ExtendedTextBoxControl();
			this.mengePanel = new System.Windows.Forms.Panel();
			this.mengeLb = new System.Windows.Forms.Label();
			this.mengeTxt = new ExtendedTextBoxControl();
			this.zusatztextPanel = new System.Windows.Forms.Panel();
			this.zusatztextTxt = new ExtendedTextBoxControl();
			this.zusatztextLb = new System.Windows.Forms.Label();
			this.ueberleitungsartPanel = new System.Windows.Forms.Panel();
			this.ueberleitungsartLb = new System.Windows.Forms.Label();
			this.ueberleitungsartCb = new System.Windows.Forms.ComboBox();
			this.sbExportPanel = new System.Windows.Forms.Panel();
			this.sbExportLb = new System.Windows.Forms.Label();
			this.sbExportChk = new System.Windows.Forms.CheckBox();
			this.leftPanel = new System.Windows.Forms.Panel();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.fremdwaehrungPanel = new System.Windows.Forms.Panel();
			this.fremdwaehrungLb = new System.Windows.Forms.Label();
			this.fremdwaehrungTxt = new ExtendedTextBoxControl();
			this.faelligdatumPanel = new System.Windows.Forms.Panel();
			this.faelligdatumLb = new System.Windows.Forms.Label();
			this.faelligdatumTxt = new ExtendedDateTextBoxControl();
			this.skontokontoPanel = new System.Windows.Forms.Panel();
			this.skontokontoLb = new System.Windows.Forms.Label();
			this.skontokontoTxt = new ExtendedTextBoxControl();
			this.belegnummer2Panel = new System.Windows.Forms.Panel();
			this.belegnummer2Lb = new System.Windows.Forms.Label();
			this.belegnummer2Txt = new ExtendedTextBoxControl();
			this.skontoStsPanel = new System.Windows.Forms.Panel();
			this.skontoStsLb = new System.Windows.Forms.Label();
			this.skontoStsTxt = new ExtendedTextBoxControl();
			this.skontobetragPanel = new System.Windows.Forms.Panel();
			this.skontobetragLb = new System.Windows.Forms.Label();
			this.skontobetragTxt = new ExtendedTextBoxControl();
			this.steuerkontoPanel = new System.Windows.Forms.Panel();
			this.steuerkontoLb = new System.Windows.Forms.Label();
			this.steuerkontoTxt = new ExtendedTextBoxControl();
			this.steuerprozentPanel = new System.Windows.Forms.Panel();
			this.steuerprozentLb = new System.Windows.Forms.Label();
			this.steuerprozentTxt = new ExtendedTextBoxControl();
			this.steuerbetragPanel = new System.Windows.Forms.Panel();
			this.steuerbetragLb = new System.Windows.Forms.Label();
			this.steuerbetragTxt = new ExtendedTextBoxControl();
			this.rechnungseingangPanel = new System.Windows.Forms.Panel();
			this.rechnungseingangLb = new System.Windows.Forms.Label();
			this.rechnungseingangTxt = new ExtendedDateTextBoxControl();
			this.leistungsdatumPanel = new System.Windows.Forms.Panel();
			this.leistungsdatumLb = new System.Windows.Forms.Label();
			this.leistungsdatumTxt = new ExtendedDateTextBoxControl();
			this.bottomTablePanel = new System.Windows.Forms.TableLayoutPanel();
			this.rightPanel = new System.Windows.Forms.Panel();
			this.containerPanel = new System.Windows.Forms.Panel();
			this.rightMaskeZusatzPanel = new System.Windows.Forms.Panel();
			this.korrekturTitleLb = new System.Windows.Forms.Label();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.betragPanel.SuspendLayout();
			this.steuerschluesselPanel.SuspendLayout();
			this.gKontoPanel.SuspendLayout();
			this.belegnummerPanel.SuspendLayout();
			this.belegdatumPanel.SuspendLayout();
			this.kontoPanel.SuspendLayout();
			this.solmerexPanel.SuspendLayout();
			this.ktrPanel.SuspendLayout();
			this.mengePanel.SuspendLayout();
			this.zusatztextPanel.SuspendLayout();
			this.ueberleitungsartPanel.SuspendLayout();
			this.sbExportPanel.SuspendLayout();
			this.leftPanel.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.fremdwaehrungPanel.SuspendLayout();
			this.faelligdatumPanel.SuspendLayout();
			this.skontokontoPanel.SuspendLayout();
			this.belegnummer2Panel.SuspendLayout();
			this.skontoStsPanel.SuspendLayout();
			this.skontobetragPanel.SuspendLayout();
			this.steuerkontoPanel.SuspendLayout();
			this.steuerprozentPanel.SuspendLayout();
			this.steuerbetragPanel.SuspendLayout();
			this.rechnungseingangPanel.SuspendLayout();
			this.leistungsdatumPanel.SuspendLayout();
			this.bottomTablePanel.SuspendLayout();
			this.rightPanel.SuspendLayout();
			this.rightMaskeZusatzPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// betragPanel
			// 
			this.betragPanel.Controls.Add(this.betragLb);
			this.betragPanel.Controls.Add(this.betragTxt);
			this.betragPanel.Location = new System.Drawing.Point(0, 0);
			this.betragPanel.Margin = new System.Windows.Forms.Padding(0);
			this.betragPanel.Name = "betragPanel";
			this.betragPanel.Padding = new System.Windows.Forms.Padding(2);
			this.betragPanel.Size = new System.Drawing.Size(110, 38);
			this.betragPanel.TabIndex = 0;
			// 
			// betragLb
			// 
			this.betragLb.AutoSize = true;
			this.betragLb.Dock = System.Windows.Forms.DockStyle.Right;
			this.betragLb.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.betragLb.Location = new System.Drawing.Point(34, 2);
			this.betragLb.Margin = new System.Windows.Forms.Padding(0);
			this.betragLb.Name = "betragLb";
			this.betragLb.Size = new System.Drawing.Size(74, 13);
			this.betragLb.TabIndex = 0;
			this.betragLb.Text = "Betrag EUR";
			this.betragLb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// betragTxt
			// 
			this.betragTxt.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.betragTxt.InfoText = null;
			this.betragTxt.Location = new System.Drawing.Point(2, 16);
			this.betragTxt.Name = "betragTxt";
			this.betragTxt.Size = new System.Drawing.Size(106, 20);
			this.betragTxt.TabIndex = 0;
			this.betragTxt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// steuerschluesselPanel
			// 
			this.steuerschluesselPanel.Controls.Add(this.steuerschluesselLb);
			this.steuerschluesselPanel.Controls.Add(this.steuerschluesselTxt);
			this.steuerschluesselPanel.Location = new System.Drawing.Point(110, 0);
			this.steuerschluesselPanel.Margin = new System.Windows.Forms.Padding(0);
			this.steuerschluesselPanel.Name = "steuerschluesselPanel";
			this.steuerschluesselPanel.Padding = new System.Windows.Forms.Padding(2);
			this.steuerschluesselPanel.Size = new System.Drawing.Size(40, 38);
			this.steuerschluesselPanel.TabIndex = 1;
			// 
			// steuerschluesselLb
			// 
			this.steuerschluesselLb.AutoSize = true;
			this.steuerschluesselLb.Dock = System.Windows.Forms.DockStyle.Right;
			this.steuerschluesselLb.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.steuerschluesselLb.Location = new System.Drawing.Point(11, 2);
			this.steuerschluesselLb.Margin = new System.Windows.Forms.Padding(0);
			this.steuerschluesselLb.Name = "steuerschluesselLb";
			this.steuerschluesselLb.Size = new System.Drawing.Size(27, 13);
			this.steuerschluesselLb.TabIndex = 0;
			this.steuerschluesselLb.Text = "StS";
			this.steuerschluesselLb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// steuerschluesselTxt
			// 
			this.steuerschluesselTxt.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.steuerschluesselTxt.InfoText = null;
			this.steuerschluesselTxt.Location = new System.Drawing.Point(2, 16);
			this.steuerschluesselTxt.Name = "steuerschluesselTxt";
			this.steuerschluesselTxt.Size = new System.Drawing.Size(36, 20);
			this.steuerschluesselTxt.TabIndex = 1;
			this.steuerschluesselTxt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// gKontoPanel
			// 
			this.gKontoPanel.Controls.Add(this.gKontoLb);
			this.gKontoPanel.Controls.Add(this.gKontoTxt);
			this.gKontoPanel.Location = new System.Drawing.Point(150, 0);
			this.gKontoPanel.Margin = new System.Windows.Forms.Padding(0);
			this.gKontoPanel.Name = "gKontoPanel";
			this.gKontoPanel.Padding = new System.Windows.Forms.Padding(2);
			this.gKontoPanel.Size = new System.Drawing.Size(100, 38);
			this.gKontoPanel.TabIndex = 2;
			// 
			// gKontoLb
			// 
			this.gKontoLb.AutoSize = true;
			this.gKontoLb.Dock = System.Windows.Forms.DockStyle.Right;
			this.gKontoLb.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gKontoLb.Location = new System.Drawing.Point(45, 2);
			this.gKontoLb.Margin = new System.Windows.Forms.Padding(0);
			this.gKontoLb.Name = "gKontoLb";
			this.gKontoLb.Size = new System.Drawing.Size(53, 13);
			this.gKontoLb.TabIndex = 0;
			this.gKontoLb.Text = "G-Konto";
			this.gKontoLb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// gKontoTxt
			// 
			this.gKontoTxt.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.gKontoTxt.InfoText = null;
			this.gKontoTxt.Location = new System.Drawing.Point(2, 16);
			this.gKontoTxt.Name = "gKontoTxt";
			this.gKontoTxt.Size = new System.Drawing.Size(96, 20);
			this.gKontoTxt.TabIndex = 1;
			this.gKontoTxt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// belegnummerPanel
			// 
			this.belegnummerPanel.Controls.Add(this.belegnummerLb);
			this.belegnummerPanel.Controls.Add(this.belegnummerTxt);
			this.belegnummerPanel.Location = new System.Drawing.Point(250, 0);
			this.belegnummerPanel.Margin = new System.Windows.Forms.Padding(0);
			this.belegnummerPanel.Name = "belegnummerPanel";
			this.belegnummerPanel.Padding = new System.Windows.Forms.Padding(2);
			this.belegnummerPanel.Size = new System.Drawing.Size(100, 38);
			this.belegnummerPanel.TabIndex = 3;
			// 
			// belegnummerLb
			// 
			this.belegnummerLb.AutoSize = true;
			this.belegnummerLb.Dock = System.Windows.Forms.DockStyle.Right;
			this.belegnummerLb.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.belegnummerLb.Location = new System.Drawing.Point(31, 2);
			this.belegnummerLb.Margin = new System.Windows.Forms.Padding(0);
			this.belegnummerLb.Name = "belegnummerLb";
			this.belegnummerLb.Size = new System.Drawing.Size(67, 13);
			this.belegnummerLb.TabIndex = 0;
			this.belegnummerLb.Text = "Beleg Nr 1";
			this.belegnummerLb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// belegnummerTxt
			// 
			this.belegnummerTxt.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.belegnummerTxt.InfoText = null;
			this.belegnummerTxt.Location = new System.Drawing.Point(2, 16);
			this.belegnummerTxt.MaxLength = 20;
			this.belegnummerTxt.Name = "belegnummerTxt";
			this.belegnummerTxt.Size = new System.Drawing.Size(96, 20);
			this.belegnummerTxt.TabIndex = 1;
			this.belegnummerTxt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// belegdatumPanel
			// 
			this.belegdatumPanel.Controls.Add(this.belegdatumLb);
			this.belegdatumPanel.Controls.Add(this.belegdatumTxt);
			this.belegdatumPanel.Location = new System.Drawing.Point(350, 0);
			this.belegdatumPanel.Margin = new System.Windows.Forms.Padding(0);
			this.belegdatumPanel.Name = "belegdatumPanel";
			this.belegdatumPanel.Padding = new System.Windows.Forms.Padding(2);
			this.belegdatumPanel.Size = new System.Drawing.Size(100, 38);
			this.belegdatumPanel.TabIndex = 4;
			// 
			// belegdatumLb
			// 
			this.belegdatumLb.AutoSize = true;
			this.belegdatumLb.Dock = System.Windows.Forms.DockStyle.Right;
			this.belegdatumLb.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.belegdatumLb.Location = new System.Drawing.Point(25, 2);
			this.belegdatumLb.Margin = new System.Windows.Forms.Padding(0);
			this.belegdatumLb.Name = "belegdatumLb";
			this.belegdatumLb.Size = new System.Drawing.Size(73, 13);
			this.belegdatumLb.TabIndex = 0;
			this.belegdatumLb.Text = "Belegdatum";
			this.belegdatumLb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// belegdatumTxt
			// 
			this.belegdatumTxt.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.belegdatumTxt.InfoText = null;
			this.belegdatumTxt.Location = new System.Drawing.Point(2, 16);
			this.belegdatumTxt.Name = "belegdatumTxt";
			this.belegdatumTxt.Size = new System.Drawing.Size(96, 20);
			this.belegdatumTxt.TabIndex = 1;
			this.belegdatumTxt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// kontoPanel
			// 
			this.kontoPanel.Controls.Add(this.kontoLb);
			this.kontoPanel.Controls.Add(this.kontoTxt);
			this.kontoPanel.Location = new System.Drawing.Point(450, 0);
			this.kontoPanel.Margin = new System.Windows.Forms.Padding(0);
			this.kontoPanel.Name = "kontoPanel";
			this.kontoPanel.Padding = new System.Windows.Forms.Padding(2);
			this.kontoPanel.Size = new System.Drawing.Size(100, 38);
			this.kontoPanel.TabIndex = 5;
			// 
			// kontoLb
			// 
			this.kontoLb.AutoSize = true;
			this.kontoLb.Dock = System.Windows.Forms.DockStyle.Right;
			this.kontoLb.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.kontoLb.Location = new System.Drawing.Point(58, 2);
			this.kontoLb.Margin = new System.Windows.Forms.Padding(0);
			this.kontoLb.Name = "kontoLb";
			this.kontoLb.Size = new System.Drawing.Size(40, 13);
			this.kontoLb.TabIndex = 0;
			this.kontoLb.Text = "Konto";
			this.kontoLb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// kontoTxt
			// 
			this.kontoTxt.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.kontoTxt.InfoText = null;
			this.kontoTxt.Location = new System.Drawing.Point(2, 16);
			this.kontoTxt.Name = "kontoTxt";
			this.kontoTxt.Size = new System.Drawing.Size(96, 20);
			this.kontoTxt.TabIndex = 1;
			this.kontoTxt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// solmerexPanel
			// 
			this.solmerexPanel.Controls.Add(this.solmerexLb);
			this.solmerexPanel.Controls.Add(this.solmerexTxt);
			this.solmerexPanel.Location = new System.Drawing.Point(450, 38);
			this.solmerexPanel.Margin = new System.Windows.Forms.Padding(0);
			this.solmerexPanel.Name = "solmerexPanel";
			this.solmerexPanel.Padding = new System.Windows.Forms.Padding(2);
			this.solmerexPanel.Size = new System.Drawing.Size(100, 38);
			this.solmerexPanel.TabIndex = 10;
			// 
			// solmerexLb
			// 
			this.solmerexLb.AutoSize = true;
			this.solmerexLb.Dock = System.Windows.Forms.DockStyle.Right;
			this.solmerexLb.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.solmerexLb.Location = new System.Drawing.Point(73, 2);
			this.solmerexLb.Margin = new System.Windows.Forms.Padding(0);
			this.solmerexLb.Name = "solmerexLb";
			this.solmerexLb.Size = new System.Drawing.Size(25, 13);
			this.solmerexLb.TabIndex = 0;
			this.solmerexLb.Text = "Solmerex";
			this.solmerexLb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.toolTip.SetToolTip(this.solmerexLb, "Kostenstelle");
			// 
			// solmerexTxt
			// 
			this.solmerexTxt.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.solmerexTxt.InfoText = null;
			this.solmerexTxt.Location = new System.Drawing.Point(2, 16);
			this.solmerexTxt.Name = "solmerexTxt";
			this.solmerexTxt.Size = new System.Drawing.Size(96, 20);
			this.solmerexTxt.TabIndex = 1;
			this.solmerexTxt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.toolTip.SetToolTip(this.solmerexTxt, "Kostenstelle");
			// 
			// ktrPanel
			// 
			this.ktrPanel.Controls.Add(this.ktrLb);
			this.ktrPanel.Controls.Add(this.ktrTxt);
			this.ktrPanel.Location = new System.Drawing.Point(450, 76);
			this.ktrPanel.Margin = new System.Windows.Forms.Padding(0);
			this.ktrPanel.Name = "ktrPanel";
			this.ktrPanel.Padding = new System.Windows.Forms.Padding(2);
			this.ktrPanel.Size = new System.Drawing.Size(100, 38);
			this.ktrPanel.TabIndex = 15;
			// 
			// ktrLb
			// 
			this.ktrLb.AutoSize = true;
			this.ktrLb.Dock = System.Windows.Forms.DockStyle.Right;
			this.ktrLb.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ktrLb.Location = new System.Drawing.Point(75, 2);
			this.ktrLb.Margin = new System.Windows.Forms.Padding(0);
			this.ktrLb.Name = "ktrLb";
			this.ktrLb.Size = new System.Drawing.Size(23, 13);
			this.ktrLb.TabIndex = 0;
			this.ktrLb.Text = "Ktr";
			this.ktrLb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.toolTip.SetToolTip(this.ktrLb, "Kostenträger");
			// 
			// ktrTxt
			// 
			this.ktrTxt.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.ktrTxt.InfoText = null;
			this.ktrTxt.Location = new System.Drawing.Point(2, 16);
			this.ktrTxt.Name = "ktrTxt";
			this.ktrTxt.Size = new System.Drawing.Size(96, 20);
			this.ktrTxt.TabIndex = 1;
			this.ktrTxt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.toolTip.SetToolTip(this.ktrTxt, "Kostenträger");
			// 
			// mengePanel
			// 
			this.mengePanel.Controls.Add(this.mengeLb);
			this.mengePanel.Controls.Add(this.mengeTxt);
			this.mengePanel.Location = new System.Drawing.Point(350, 76);
			this.mengePanel.Margin = new System.Windows.Forms.Padding(0);
			this.mengePanel.Name = "mengePanel";
			this.mengePanel.Padding = new System.Windows.Forms.Padding(2);
			this.mengePanel.Size = new System.Drawing.Size(100, 38);
			this.mengePanel.TabIndex = 14;
			// 
			// mengeLb
			// 
			this.mengeLb.AutoSize = true;
			this.mengeLb.Dock = System.Windows.Forms.DockStyle.Right;
			this.mengeLb.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.mengeLb.Location = new System.Drawing.Point(53, 2);
			this.mengeLb.Margin = new System.Windows.Forms.Padding(0);
			this.mengeLb.Name = "mengeLb";
			this.mengeLb.Size = new System.Drawing.Size(45, 13);
			this.mengeLb.TabIndex = 0;
			this.mengeLb.Text = "Menge";
			this.mengeLb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// mengeTxt
			// 
			this.mengeTxt.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.mengeTxt.InfoText = null;
			this.mengeTxt.Location = new System.Drawing.Point(2, 16);
			this.mengeTxt.Name = "mengeTxt";
			this.mengeTxt.Size = new System.Drawing.Size(96, 20);
			this.mengeTxt.TabIndex = 1;
			this.mengeTxt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// zusatztextPanel
			// 
			this.zusatztextPanel.Controls.Add(this.zusatztextTxt);
			this.zusatztextPanel.Controls.Add(this.zusatztextLb);
			this.zusatztextPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.zusatztextPanel.Location = new System.Drawing.Point(0, 0);
			this.zusatztextPanel.Margin = new System.Windows.Forms.Padding(0);
			this.zusatztextPanel.Name = "zusatztextPanel";
			this.zusatztextPanel.Padding = new System.Windows.Forms.Padding(2);
			this.zusatztextPanel.Size = new System.Drawing.Size(486, 76);
			this.zusatztextPanel.TabIndex = 0;
			// 
			// zusatztextTxt
			// 
			this.zusatztextTxt.Dock = System.Windows.Forms.DockStyle.Fill;
			this.zusatztextTxt.InfoText = null;
			this.zusatztextTxt.Location = new System.Drawing.Point(2, 15);
			this.zusatztextTxt.MaxLength = 255;
			this.zusatztextTxt.Multiline = true;
			this.zusatztextTxt.Name = "zusatztextTxt";
			this.zusatztextTxt.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.zusatztextTxt.Size = new System.Drawing.Size(482, 59);
			this.zusatztextTxt.TabIndex = 1;
			// 
			// zusatztextLb
			// 
			this.zusatztextLb.AutoSize = true;
			this.zusatztextLb.Dock = System.Windows.Forms.DockStyle.Top;
			this.zusatztextLb.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.zusatztextLb.Location = new System.Drawing.Point(2, 2);
			this.zusatztextLb.Name = "zusatztextLb";
			this.zusatztextLb.Size = new System.Drawing.Size(84, 13);
			this.zusatztextLb.TabIndex = 0;
			this.zusatztextLb.Text = "Buchungstext";
			// 
			// ueberleitungsartPanel
			// 
			this.ueberleitungsartPanel.Controls.Add(this.ueberleitungsartLb);
			this.ueberleitungsartPanel.Controls.Add(this.ueberleitungsartCb);
			this.ueberleitungsartPanel.Location = new System.Drawing.Point(0, 0);
			this.ueberleitungsartPanel.Margin = new System.Windows.Forms.Padding(0);
			this.ueberleitungsartPanel.Name = "ueberleitungsartPanel";
			this.ueberleitungsartPanel.Padding = new System.Windows.Forms.Padding(2);
			this.ueberleitungsartPanel.Size = new System.Drawing.Size(128, 38);
			this.ueberleitungsartPanel.TabIndex = 0;
			this.ueberleitungsartPanel.Visible = false;
			// 
			// ueberleitungsartLb
			// 
			this.ueberleitungsartLb.AutoSize = true;
			this.ueberleitungsartLb.Dock = System.Windows.Forms.DockStyle.Right;
			this.ueberleitungsartLb.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ueberleitungsartLb.Location = new System.Drawing.Point(33, 2);
			this.ueberleitungsartLb.Margin = new System.Windows.Forms.Padding(0);
			this.ueberleitungsartLb.Name = "ueberleitungsartLb";
			this.ueberleitungsartLb.Size = new System.Drawing.Size(93, 13);
			this.ueberleitungsartLb.TabIndex = 0;
			this.ueberleitungsartLb.Text = "Überleitungsart";
			this.ueberleitungsartLb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ueberleitungsartCb
			// 
			this.ueberleitungsartCb.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.ueberleitungsartCb.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.ueberleitungsartCb.DropDownHeight = 160;
			this.ueberleitungsartCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ueberleitungsartCb.DropDownWidth = 200;
			this.ueberleitungsartCb.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ueberleitungsartCb.FormattingEnabled = true;
			this.ueberleitungsartCb.IntegralHeight = false;
			this.ueberleitungsartCb.Location = new System.Drawing.Point(2, 15);
			this.ueberleitungsartCb.Name = "ueberleitungsartCb";
			this.ueberleitungsartCb.Size = new System.Drawing.Size(124, 21);
			this.ueberleitungsartCb.TabIndex = 1;
			this.ueberleitungsartCb.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.ueberleitungsartCb_DrawItem);
			// 
			// sbExportPanel
			// 
			this.sbExportPanel.Controls.Add(this.sbExportLb);
			this.sbExportPanel.Controls.Add(this.sbExportChk);
			this.sbExportPanel.Location = new System.Drawing.Point(128, 0);
			this.sbExportPanel.Margin = new System.Windows.Forms.Padding(0);
			this.sbExportPanel.Name = "sbExportPanel";
			this.sbExportPanel.Padding = new System.Windows.Forms.Padding(2);
			this.sbExportPanel.Size = new System.Drawing.Size(154, 38);
			this.sbExportPanel.TabIndex = 1;
			this.sbExportPanel.Visible = false;
			// 
			// sbExportLb
			// 
			this.sbExportLb.AutoSize = true;
			this.sbExportLb.Dock = System.Windows.Forms.DockStyle.Left;
			this.sbExportLb.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.sbExportLb.Location = new System.Drawing.Point(2, 2);
			this.sbExportLb.Margin = new System.Windows.Forms.Padding(0);
			this.sbExportLb.Name = "sbExportLb";
			this.sbExportLb.Size = new System.Drawing.Size(43, 13);
			this.sbExportLb.TabIndex = 0;
			this.sbExportLb.Text = "         ";
			this.sbExportLb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// sbExportChk
			// 
			this.sbExportChk.AutoSize = true;
			this.sbExportChk.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.sbExportChk.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.sbExportChk.Location = new System.Drawing.Point(2, 19);
			this.sbExportChk.Name = "sbExportChk";
			this.sbExportChk.Size = new System.Drawing.Size(150, 17);
			this.sbExportChk.TabIndex = 1;
			this.sbExportChk.Text = "An Steuerbilanz";
			this.sbExportChk.UseVisualStyleBackColor = true;
			// 
			// leftPanel
			// 
			this.leftPanel.AutoScroll = true;
			this.leftPanel.AutoSize = true;
			this.leftPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.leftPanel.Controls.Add(this.tableLayoutPanel1);
			this.leftPanel.Dock = System.Windows.Forms.DockStyle.Left;
			this.leftPanel.Location = new System.Drawing.Point(0, 13);
			this.leftPanel.Margin = new System.Windows.Forms.Padding(0);
			this.leftPanel.Name = "leftPanel";
			this.leftPanel.Size = new System.Drawing.Size(550, 157);
			this.leftPanel.TabIndex = 0;
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.AutoSize = true;
			this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel1.ColumnCount = 6;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel1.Controls.Add(this.ktrPanel, 5, 2);
			this.tableLayoutPanel1.Controls.Add(this.mengePanel, 4, 2);
			this.tableLayoutPanel1.Controls.Add(this.solmerexPanel, 5, 1);
			this.tableLayoutPanel1.Controls.Add(this.fremdwaehrungPanel, 3, 2);
			this.tableLayoutPanel1.Controls.Add(this.faelligdatumPanel, 4, 1);
			this.tableLayoutPanel1.Controls.Add(this.kontoPanel, 5, 0);
			this.tableLayoutPanel1.Controls.Add(this.skontokontoPanel, 2, 2);
			this.tableLayoutPanel1.Controls.Add(this.belegnummer2Panel, 3, 1);
			this.tableLayoutPanel1.Controls.Add(this.skontoStsPanel, 1, 2);
			this.tableLayoutPanel1.Controls.Add(this.betragPanel, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.skontobetragPanel, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.steuerkontoPanel, 2, 1);
			this.tableLayoutPanel1.Controls.Add(this.belegdatumPanel, 4, 0);
			this.tableLayoutPanel1.Controls.Add(this.steuerprozentPanel, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.steuerschluesselPanel, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.steuerbetragPanel, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.belegnummerPanel, 3, 0);
			this.tableLayoutPanel1.Controls.Add(this.gKontoPanel, 2, 0);
			this.tableLayoutPanel1.Controls.Add(this.rechnungseingangPanel, 5, 3);
			this.tableLayoutPanel1.Controls.Add(this.leistungsdatumPanel, 4, 3);
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 4;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.Size = new System.Drawing.Size(550, 152);
			this.tableLayoutPanel1.TabIndex = 3;
			// 
			// fremdwaehrungPanel
			// 
			this.fremdwaehrungPanel.Controls.Add(this.fremdwaehrungLb);
			this.fremdwaehrungPanel.Controls.Add(this.fremdwaehrungTxt);
			this.fremdwaehrungPanel.Location = new System.Drawing.Point(250, 76);
			this.fremdwaehrungPanel.Margin = new System.Windows.Forms.Padding(0);
			this.fremdwaehrungPanel.Name = "fremdwaehrungPanel";
			this.fremdwaehrungPanel.Padding = new System.Windows.Forms.Padding(2);
			this.fremdwaehrungPanel.Size = new System.Drawing.Size(100, 38);
			this.fremdwaehrungPanel.TabIndex = 13;
			// 
			// fremdwaehrungLb
			// 
			this.fremdwaehrungLb.AutoSize = true;
			this.fremdwaehrungLb.Dock = System.Windows.Forms.DockStyle.Right;
			this.fremdwaehrungLb.Location = new System.Drawing.Point(12, 2);
			this.fremdwaehrungLb.Margin = new System.Windows.Forms.Padding(0);
			this.fremdwaehrungLb.Name = "fremdwaehrungLb";
			this.fremdwaehrungLb.Size = new System.Drawing.Size(86, 13);
			this.fremdwaehrungLb.TabIndex = 2;
			this.fremdwaehrungLb.Text = "Kurs Fremdwähr.";
			this.fremdwaehrungLb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// fremdwaehrungTxt
			// 
			this.fremdwaehrungTxt.BackColor = System.Drawing.SystemColors.Info;
			this.fremdwaehrungTxt.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.fremdwaehrungTxt.InfoText = null;
			this.fremdwaehrungTxt.Location = new System.Drawing.Point(2, 16);
			this.fremdwaehrungTxt.Name = "fremdwaehrungTxt";
			this.fremdwaehrungTxt.ReadOnly = true;
			this.fremdwaehrungTxt.Size = new System.Drawing.Size(96, 20);
			this.fremdwaehrungTxt.TabIndex = 3;
			this.fremdwaehrungTxt.TabStop = false;
			this.fremdwaehrungTxt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// faelligdatumPanel
			// 
			this.faelligdatumPanel.Controls.Add(this.faelligdatumLb);
			this.faelligdatumPanel.Controls.Add(this.faelligdatumTxt);
			this.faelligdatumPanel.Location = new System.Drawing.Point(350, 38);
			this.faelligdatumPanel.Margin = new System.Windows.Forms.Padding(0);
			this.faelligdatumPanel.Name = "faelligdatumPanel";
			this.faelligdatumPanel.Padding = new System.Windows.Forms.Padding(2);
			this.faelligdatumPanel.Size = new System.Drawing.Size(100, 38);
			this.faelligdatumPanel.TabIndex = 9;
			// 
			// faelligdatumLb
			// 
			this.faelligdatumLb.AutoSize = true;
			this.faelligdatumLb.Dock = System.Windows.Forms.DockStyle.Right;
			this.faelligdatumLb.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.faelligdatumLb.Location = new System.Drawing.Point(41, 2);
			this.faelligdatumLb.Margin = new System.Windows.Forms.Padding(0);
			this.faelligdatumLb.Name = "faelligdatumLb";
			this.faelligdatumLb.Size = new System.Drawing.Size(57, 13);
			this.faelligdatumLb.TabIndex = 0;
			this.faelligdatumLb.Text = "Fällig am";
			this.faelligdatumLb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// faelligdatumTxt
			// 
			this.faelligdatumTxt.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.faelligdatumTxt.InfoText = null;
			this.faelligdatumTxt.Location = new System.Drawing.Point(2, 16);
			this.faelligdatumTxt.Name = "faelligdatumTxt";
			this.faelligdatumTxt.Size = new System.Drawing.Size(96, 20);
			this.faelligdatumTxt.TabIndex = 1;
			this.faelligdatumTxt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// skontokontoPanel
			// 
			this.skontokontoPanel.Controls.Add(this.skontokontoLb);
			this.skontokontoPanel.Controls.Add(this.skontokontoTxt);
			this.skontokontoPanel.Location = new System.Drawing.Point(150, 76);
			this.skontokontoPanel.Margin = new System.Windows.Forms.Padding(0);
			this.skontokontoPanel.Name = "skontokontoPanel";
			this.skontokontoPanel.Padding = new System.Windows.Forms.Padding(2);
			this.skontokontoPanel.Size = new System.Drawing.Size(100, 38);
			this.skontokontoPanel.TabIndex = 2;
			// 
			// skontokontoLb
			// 
			this.skontokontoLb.AutoSize = true;
			this.skontokontoLb.Dock = System.Windows.Forms.DockStyle.Right;
			this.skontokontoLb.Location = new System.Drawing.Point(30, 2);
			this.skontokontoLb.Margin = new System.Windows.Forms.Padding(0);
			this.skontokontoLb.Name = "skontokontoLb";
			this.skontokontoLb.Size = new System.Drawing.Size(68, 13);
			this.skontokontoLb.TabIndex = 0;
			this.skontokontoLb.Text = "Skontokonto";
			this.skontokontoLb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// skontokontoTxt
			// 
			this.skontokontoTxt.BackColor = System.Drawing.SystemColors.Info;
			this.skontokontoTxt.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.skontokontoTxt.InfoText = null;
			this.skontokontoTxt.Location = new System.Drawing.Point(2, 16);
			this.skontokontoTxt.Name = "skontokontoTxt";
			this.skontokontoTxt.ReadOnly = true;
			this.skontokontoTxt.Size = new System.Drawing.Size(96, 20);
			this.skontokontoTxt.TabIndex = 1;
			this.skontokontoTxt.TabStop = false;
			this.skontokontoTxt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// belegnummer2Panel
			// 
			this.belegnummer2Panel.Controls.Add(this.belegnummer2Lb);
			this.belegnummer2Panel.Controls.Add(this.belegnummer2Txt);
			this.belegnummer2Panel.Location = new System.Drawing.Point(250, 38);
			this.belegnummer2Panel.Margin = new System.Windows.Forms.Padding(0);
			this.belegnummer2Panel.Name = "belegnummer2Panel";
			this.belegnummer2Panel.Padding = new System.Windows.Forms.Padding(2);
			this.belegnummer2Panel.Size = new System.Drawing.Size(100, 38);
			this.belegnummer2Panel.TabIndex = 8;
			// 
			// belegnummer2Lb
			// 
			this.belegnummer2Lb.AutoSize = true;
			this.belegnummer2Lb.Dock = System.Windows.Forms.DockStyle.Right;
			this.belegnummer2Lb.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.belegnummer2Lb.Location = new System.Drawing.Point(31, 2);
			this.belegnummer2Lb.Margin = new System.Windows.Forms.Padding(0);
			this.belegnummer2Lb.Name = "belegnummer2Lb";
			this.belegnummer2Lb.Size = new System.Drawing.Size(67, 13);
			this.belegnummer2Lb.TabIndex = 0;
			this.belegnummer2Lb.Text = "Beleg Nr 2";
			this.belegnummer2Lb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// belegnummer2Txt
			// 
			this.belegnummer2Txt.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.belegnummer2Txt.InfoText = null;
			this.belegnummer2Txt.Location = new System.Drawing.Point(2, 16);
			this.belegnummer2Txt.MaxLength = 20;
			this.belegnummer2Txt.Name = "belegnummer2Txt";
			this.belegnummer2Txt.Size = new System.Drawing.Size(96, 20);
			this.belegnummer2Txt.TabIndex = 1;
			this.belegnummer2Txt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// skontoStsPanel
			// 
			this.skontoStsPanel.Controls.Add(this.skontoStsLb);
			this.skontoStsPanel.Controls.Add(this.skontoStsTxt);
			this.skontoStsPanel.Location = new System.Drawing.Point(110, 76);
			this.skontoStsPanel.Margin = new System.Windows.Forms.Padding(0);
			this.skontoStsPanel.Name = "skontoStsPanel";
			this.skontoStsPanel.Padding = new System.Windows.Forms.Padding(2);
			this.skontoStsPanel.Size = new System.Drawing.Size(40, 38);
			this.skontoStsPanel.TabIndex = 12;
			// 
			// skontoStsLb
			// 
			this.skontoStsLb.AutoSize = true;
			this.skontoStsLb.Dock = System.Windows.Forms.DockStyle.Right;
			this.skontoStsLb.Location = new System.Drawing.Point(14, 2);
			this.skontoStsLb.Margin = new System.Windows.Forms.Padding(0);
			this.skontoStsLb.Name = "skontoStsLb";
			this.skontoStsLb.Size = new System.Drawing.Size(24, 13);
			this.skontoStsLb.TabIndex = 0;
			this.skontoStsLb.Text = "StS";
			this.skontoStsLb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// skontoStsTxt
			// 
			this.skontoStsTxt.BackColor = System.Drawing.SystemColors.Info;
			this.skontoStsTxt.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.skontoStsTxt.InfoText = null;
			this.skontoStsTxt.Location = new System.Drawing.Point(2, 16);
			this.skontoStsTxt.Name = "skontoStsTxt";
			this.skontoStsTxt.ReadOnly = true;
			this.skontoStsTxt.Size = new System.Drawing.Size(36, 20);
			this.skontoStsTxt.TabIndex = 1;
			this.skontoStsTxt.TabStop = false;
			this.skontoStsTxt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// skontobetragPanel
			// 
			this.skontobetragPanel.Controls.Add(this.skontobetragLb);
			this.skontobetragPanel.Controls.Add(this.skontobetragTxt);
			this.skontobetragPanel.Location = new System.Drawing.Point(0, 76);
			this.skontobetragPanel.Margin = new System.Windows.Forms.Padding(0);
			this.skontobetragPanel.Name = "skontobetragPanel";
			this.skontobetragPanel.Padding = new System.Windows.Forms.Padding(2);
			this.skontobetragPanel.Size = new System.Drawing.Size(110, 38);
			this.skontobetragPanel.TabIndex = 11;
			// 
			// skontobetragLb
			// 
			this.skontobetragLb.AutoSize = true;
			this.skontobetragLb.Dock = System.Windows.Forms.DockStyle.Right;
			this.skontobetragLb.Location = new System.Drawing.Point(37, 2);
			this.skontobetragLb.Margin = new System.Windows.Forms.Padding(0);
			this.skontobetragLb.Name = "skontobetragLb";
			this.skontobetragLb.Size = new System.Drawing.Size(71, 13);
			this.skontobetragLb.TabIndex = 0;
			this.skontobetragLb.Text = "Skontobetrag";
			this.skontobetragLb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// skontobetragTxt
			// 
			this.skontobetragTxt.BackColor = System.Drawing.SystemColors.Info;
			this.skontobetragTxt.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.skontobetragTxt.InfoText = null;
			this.skontobetragTxt.Location = new System.Drawing.Point(2, 16);
			this.skontobetragTxt.Name = "skontobetragTxt";
			this.skontobetragTxt.ReadOnly = true;
			this.skontobetragTxt.Size = new System.Drawing.Size(106, 20);
			this.skontobetragTxt.TabIndex = 1;
			this.skontobetragTxt.TabStop = false;
			this.skontobetragTxt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// steuerkontoPanel
			// 
			this.steuerkontoPanel.Controls.Add(this.steuerkontoLb);
			this.steuerkontoPanel.Controls.Add(this.steuerkontoTxt);
			this.steuerkontoPanel.Location = new System.Drawing.Point(150, 38);
			this.steuerkontoPanel.Margin = new System.Windows.Forms.Padding(0);
			this.steuerkontoPanel.Name = "steuerkontoPanel";
			this.steuerkontoPanel.Padding = new System.Windows.Forms.Padding(2);
			this.steuerkontoPanel.Size = new System.Drawing.Size(100, 38);
			this.steuerkontoPanel.TabIndex = 2;
			// 
			// steuerkontoLb
			// 
			this.steuerkontoLb.AutoSize = true;
			this.steuerkontoLb.Dock = System.Windows.Forms.DockStyle.Right;
			this.steuerkontoLb.Location = new System.Drawing.Point(33, 2);
			this.steuerkontoLb.Margin = new System.Windows.Forms.Padding(0);
			this.steuerkontoLb.Name = "steuerkontoLb";
			this.steuerkontoLb.Size = new System.Drawing.Size(65, 13);
			this.steuerkontoLb.TabIndex = 0;
			this.steuerkontoLb.Text = "Steuerkonto";
			this.steuerkontoLb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// steuerkontoTxt
			// 
			this.steuerkontoTxt.BackColor = System.Drawing.SystemColors.Info;
			this.steuerkontoTxt.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.steuerkontoTxt.InfoText = null;
			this.steuerkontoTxt.Location = new System.Drawing.Point(2, 16);
			this.steuerkontoTxt.Name = "steuerkontoTxt";
			this.steuerkontoTxt.ReadOnly = true;
			this.steuerkontoTxt.Size = new System.Drawing.Size(96, 20);
			this.steuerkontoTxt.TabIndex = 1;
			this.steuerkontoTxt.TabStop = false;
			this.steuerkontoTxt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// steuerprozentPanel
			// 
			this.steuerprozentPanel.Controls.Add(this.steuerprozentLb);
			this.steuerprozentPanel.Controls.Add(this.steuerprozentTxt);
			this.steuerprozentPanel.Location = new System.Drawing.Point(110, 38);
			this.steuerprozentPanel.Margin = new System.Windows.Forms.Padding(0);
			this.steuerprozentPanel.Name = "steuerprozentPanel";
			this.steuerprozentPanel.Padding = new System.Windows.Forms.Padding(2);
			this.steuerprozentPanel.Size = new System.Drawing.Size(40, 38);
			this.steuerprozentPanel.TabIndex = 7;
			// 
			// steuerprozentLb
			// 
			this.steuerprozentLb.AutoSize = true;
			this.steuerprozentLb.Dock = System.Windows.Forms.DockStyle.Right;
			this.steuerprozentLb.Location = new System.Drawing.Point(23, 2);
			this.steuerprozentLb.Margin = new System.Windows.Forms.Padding(0);
			this.steuerprozentLb.Name = "steuerprozentLb";
			this.steuerprozentLb.Size = new System.Drawing.Size(15, 13);
			this.steuerprozentLb.TabIndex = 0;
			this.steuerprozentLb.Text = "%";
			this.steuerprozentLb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// steuerprozentTxt
			// 
			this.steuerprozentTxt.BackColor = System.Drawing.SystemColors.Info;
			this.steuerprozentTxt.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.steuerprozentTxt.InfoText = null;
			this.steuerprozentTxt.Location = new System.Drawing.Point(2, 16);
			this.steuerprozentTxt.Name = "steuerprozentTxt";
			this.steuerprozentTxt.ReadOnly = true;
			this.steuerprozentTxt.Size = new System.Drawing.Size(36, 20);
			this.steuerprozentTxt.TabIndex = 1;
			this.steuerprozentTxt.TabStop = false;
			this.steuerprozentTxt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// steuerbetragPanel
			// 
			this.steuerbetragPanel.Controls.Add(this.steuerbetragLb);
			this.steuerbetragPanel.Controls.Add(this.steuerbetragTxt);
			this.steuerbetragPanel.Location = new System.Drawing.Point(0, 38);
			this.steuerbetragPanel.Margin = new System.Windows.Forms.Padding(0);
			this.steuerbetragPanel.Name = "steuerbetragPanel";
			this.steuerbetragPanel.Padding = new System.Windows.Forms.Padding(2);
			this.steuerbetragPanel.Size = new System.Drawing.Size(110, 38);
			this.steuerbetragPanel.TabIndex = 6;
			// 
			// steuerbetragLb
			// 
			this.steuerbetragLb.AutoSize = true;
			this.steuerbetragLb.Dock = System.Windows.Forms.DockStyle.Right;
			this.steuerbetragLb.Location = new System.Drawing.Point(40, 2);
			this.steuerbetragLb.Margin = new System.Windows.Forms.Padding(0);
			this.steuerbetragLb.Name = "steuerbetragLb";
			this.steuerbetragLb.Size = new System.Drawing.Size(68, 13);
			this.steuerbetragLb.TabIndex = 0;
			this.steuerbetragLb.Text = "Steuerbetrag";
			this.steuerbetragLb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// steuerbetragTxt
			// 
			this.steuerbetragTxt.BackColor = System.Drawing.SystemColors.Info;
			this.steuerbetragTxt.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.steuerbetragTxt.InfoText = null;
			this.steuerbetragTxt.Location = new System.Drawing.Point(2, 16);
			this.steuerbetragTxt.Name = "steuerbetragTxt";
			this.steuerbetragTxt.ReadOnly = true;
			this.steuerbetragTxt.Size = new System.Drawing.Size(106, 20);
			this.steuerbetragTxt.TabIndex = 1;
			this.steuerbetragTxt.TabStop = false;
			this.steuerbetragTxt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// rechnungseingangPanel
			// 
			this.rechnungseingangPanel.Controls.Add(this.rechnungseingangLb);
			this.rechnungseingangPanel.Controls.Add(this.rechnungseingangTxt);
			this.rechnungseingangPanel.Location = new System.Drawing.Point(450, 114);
			this.rechnungseingangPanel.Margin = new System.Windows.Forms.Padding(0);
			this.rechnungseingangPanel.Name = "rechnungseingangPanel";
			this.rechnungseingangPanel.Padding = new System.Windows.Forms.Padding(2);
			this.rechnungseingangPanel.Size = new System.Drawing.Size(100, 38);
			this.rechnungseingangPanel.TabIndex = 17;
			// 
			// rechnungseingangLb
			// 
			this.rechnungseingangLb.AutoSize = true;
			this.rechnungseingangLb.Dock = System.Windows.Forms.DockStyle.Right;
			this.rechnungseingangLb.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.rechnungseingangLb.Location = new System.Drawing.Point(32, 2);
			this.rechnungseingangLb.Margin = new System.Windows.Forms.Padding(0);
			this.rechnungseingangLb.Name = "rechnungseingangLb";
			this.rechnungseingangLb.Size = new System.Drawing.Size(66, 13);
			this.rechnungseingangLb.TabIndex = 0;
			this.rechnungseingangLb.Text = "R-Eingang";
			this.rechnungseingangLb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.toolTip.SetToolTip(this.rechnungseingangLb, "Rechnungseingang");
			// 
			// rechnungseingangTxt
			// 
			this.rechnungseingangTxt.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.rechnungseingangTxt.InfoText = null;
			this.rechnungseingangTxt.Location = new System.Drawing.Point(2, 16);
			this.rechnungseingangTxt.MaxLength = 20;
			this.rechnungseingangTxt.Name = "rechnungseingangTxt";
			this.rechnungseingangTxt.Size = new System.Drawing.Size(96, 20);
			this.rechnungseingangTxt.TabIndex = 1;
			this.rechnungseingangTxt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.toolTip.SetToolTip(this.rechnungseingangTxt, "Rechnungseingang");
			// 
			// leistungsdatumPanel
			// 
			this.leistungsdatumPanel.Controls.Add(this.leistungsdatumLb);
			this.leistungsdatumPanel.Controls.Add(this.leistungsdatumTxt);
			this.leistungsdatumPanel.Location = new System.Drawing.Point(350, 114);
			this.leistungsdatumPanel.Margin = new System.Windows.Forms.Padding(0);
			this.leistungsdatumPanel.Name = "leistungsdatumPanel";
			this.leistungsdatumPanel.Padding = new System.Windows.Forms.Padding(2);
			this.leistungsdatumPanel.Size = new System.Drawing.Size(100, 38);
			this.leistungsdatumPanel.TabIndex = 16;
			// 
			// leistungsdatumLb
			// 
			this.leistungsdatumLb.AutoSize = true;
			this.leistungsdatumLb.Dock = System.Windows.Forms.DockStyle.Right;
			this.leistungsdatumLb.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.leistungsdatumLb.Location = new System.Drawing.Point(44, 2);
			this.leistungsdatumLb.Margin = new System.Windows.Forms.Padding(0);
			this.leistungsdatumLb.Name = "leistungsdatumLb";
			this.leistungsdatumLb.Size = new System.Drawing.Size(54, 13);
			this.leistungsdatumLb.TabIndex = 0;
			this.leistungsdatumLb.Text = "L-Datum";
			this.leistungsdatumLb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.toolTip.SetToolTip(this.leistungsdatumLb, "Leistungsdatum");
			// 
			// leistungsdatumTxt
			// 
			this.leistungsdatumTxt.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.leistungsdatumTxt.InfoText = null;
			this.leistungsdatumTxt.Location = new System.Drawing.Point(2, 16);
			this.leistungsdatumTxt.MaxLength = 20;
			this.leistungsdatumTxt.Name = "leistungsdatumTxt";
			this.leistungsdatumTxt.Size = new System.Drawing.Size(96, 20);
			this.leistungsdatumTxt.TabIndex = 1;
			this.leistungsdatumTxt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.toolTip.SetToolTip(this.leistungsdatumTxt, "Leistungsdatum");
			// 
			// bottomTablePanel
			// 
			this.bottomTablePanel.AutoSize = true;
			this.bottomTablePanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.bottomTablePanel.ColumnCount = 2;
			this.bottomTablePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.bottomTablePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.bottomTablePanel.Controls.Add(this.sbExportPanel, 1, 0);
			this.bottomTablePanel.Controls.Add(this.ueberleitungsartPanel, 0, 0);
			this.bottomTablePanel.Location = new System.Drawing.Point(0, 0);
			this.bottomTablePanel.Margin = new System.Windows.Forms.Padding(0);
			this.bottomTablePanel.Name = "bottomTablePanel";
			this.bottomTablePanel.RowCount = 1;
			this.bottomTablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.bottomTablePanel.Size = new System.Drawing.Size(282, 38);
			this.bottomTablePanel.TabIndex = 3;
			// 
			// rightPanel
			// 
			this.rightPanel.Controls.Add(this.containerPanel);
			this.rightPanel.Controls.Add(this.rightMaskeZusatzPanel);
			this.rightPanel.Controls.Add(this.zusatztextPanel);
			this.rightPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rightPanel.Location = new System.Drawing.Point(550, 13);
			this.rightPanel.Margin = new System.Windows.Forms.Padding(0);
			this.rightPanel.Name = "rightPanel";
			this.rightPanel.Size = new System.Drawing.Size(486, 157);
			this.rightPanel.TabIndex = 1;
			// 
			// containerPanel
			// 
			this.containerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.containerPanel.Location = new System.Drawing.Point(282, 76);
			this.containerPanel.Margin = new System.Windows.Forms.Padding(0);
			this.containerPanel.Name = "containerPanel";
			this.containerPanel.Size = new System.Drawing.Size(204, 81);
			this.containerPanel.TabIndex = 1;
			// 
			// rightMaskeZusatzPanel
			// 
			this.rightMaskeZusatzPanel.AutoSize = true;
			this.rightMaskeZusatzPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.rightMaskeZusatzPanel.Controls.Add(this.bottomTablePanel);
			this.rightMaskeZusatzPanel.Dock = System.Windows.Forms.DockStyle.Left;
			this.rightMaskeZusatzPanel.Location = new System.Drawing.Point(0, 76);
			this.rightMaskeZusatzPanel.Name = "rightMaskeZusatzPanel";
			this.rightMaskeZusatzPanel.Size = new System.Drawing.Size(282, 81);
			this.rightMaskeZusatzPanel.TabIndex = 1;
			// 
			// korrekturTitleLb
			// 
			this.korrekturTitleLb.AutoSize = true;
			this.korrekturTitleLb.Dock = System.Windows.Forms.DockStyle.Top;
			this.korrekturTitleLb.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.korrekturTitleLb.Location = new System.Drawing.Point(0, 0);
			this.korrekturTitleLb.Name = "korrekturTitleLb";
			this.korrekturTitleLb.Size = new System.Drawing.Size(59, 13);
			this.korrekturTitleLb.TabIndex = 3;
			this.korrekturTitleLb.Text = "Korrektur";
			// 
			// BuchungMaskeControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.Controls.Add(this.rightPanel);
			this.Controls.Add(this.leftPanel);
			this.Controls.Add(this.korrekturTitleLb);
			this.Name = "BuchungMaskeControl";
			this.Size = new System.Drawing.Size(1036, 170);
			this.betragPanel.ResumeLayout(false);
			this.betragPanel.PerformLayout();
			this.steuerschluesselPanel.ResumeLayout(false);
			this.steuerschluesselPanel.PerformLayout();
			this.gKontoPanel.ResumeLayout(false);
			this.gKontoPanel.PerformLayout();
			this.belegnummerPanel.ResumeLayout(false);
			this.belegnummerPanel.PerformLayout();
			this.belegdatumPanel.ResumeLayout(false);
			this.belegdatumPanel.PerformLayout();
			this.kontoPanel.ResumeLayout(false);
			this.kontoPanel.PerformLayout();
			this.solmerexPanel.ResumeLayout(false);
			this.solmerexPanel.PerformLayout();
			this.ktrPanel.ResumeLayout(false);
			this.ktrPanel.PerformLayout();
			this.mengePanel.ResumeLayout(false);
			this.mengePanel.PerformLayout();
			this.zusatztextPanel.ResumeLayout(false);
			this.zusatztextPanel.PerformLayout();
			this.ueberleitungsartPanel.ResumeLayout(false);
			this.ueberleitungsartPanel.PerformLayout();
			this.sbExportPanel.ResumeLayout(false);
			this.sbExportPanel.PerformLayout();
			this.leftPanel.ResumeLayout(false);
			this.leftPanel.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.fremdwaehrungPanel.ResumeLayout(false);
			this.fremdwaehrungPanel.PerformLayout();
			this.faelligdatumPanel.ResumeLayout(false);
			this.faelligdatumPanel.PerformLayout();
			this.skontokontoPanel.ResumeLayout(false);
			this.skontokontoPanel.PerformLayout();
			this.belegnummer2Panel.ResumeLayout(false);
			this.belegnummer2Panel.PerformLayout();
			this.skontoStsPanel.ResumeLayout(false);
			this.skontoStsPanel.PerformLayout();
			this.skontobetragPanel.ResumeLayout(false);
			this.skontobetragPanel.PerformLayout();
			this.steuerkontoPanel.ResumeLayout(false);
			this.steuerkontoPanel.PerformLayout();
			this.steuerprozentPanel.ResumeLayout(false);
			this.steuerprozentPanel.PerformLayout();
			this.steuerbetragPanel.ResumeLayout(false);
			this.steuerbetragPanel.PerformLayout();
			this.rechnungseingangPanel.ResumeLayout(false);
			this.rechnungseingangPanel.PerformLayout();
			this.leistungsdatumPanel.ResumeLayout(false);
			this.leistungsdatumPanel.PerformLayout();
			this.bottomTablePanel.ResumeLayout(false);
			this.rightPanel.ResumeLayout(false);
			this.rightPanel.PerformLayout();
			this.rightMaskeZusatzPanel.ResumeLayout(false);
			this.rightMaskeZusatzPanel.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Panel betragPanel;
		private ExtendedTextBoxControl betragTxt;
		private System.Windows.Forms.Label betragLb;
		private System.Windows.Forms.Panel steuerschluesselPanel;
		private ExtendedTextBoxControl steuerschluesselTxt;
		private System.Windows.Forms.Label steuerschluesselLb;
		private System.Windows.Forms.Panel gKontoPanel;
		private ExtendedTextBoxControl gKontoTxt;
		private System.Windows.Forms.Label gKontoLb;
		private System.Windows.Forms.Panel belegnummerPanel;
		private ExtendedTextBoxControl belegnummerTxt;
		private System.Windows.Forms.Label belegnummerLb;
		private System.Windows.Forms.Panel belegdatumPanel;
		private ExtendedDateTextBoxControl belegdatumTxt;
		private System.Windows.Forms.Label belegdatumLb;
		private System.Windows.Forms.Panel kontoPanel;
		private ExtendedTextBoxControl kontoTxt;
		private System.Windows.Forms.Label kontoLb;
		private System.Windows.Forms.Panel solmerexPanel;
		private ExtendedTextBoxControl solmerexTxt;
		private System.Windows.Forms.Label solmerexLb;
		private System.Windows.Forms.Panel ktrPanel;
		private ExtendedTextBoxControl ktrTxt;
		private System.Windows.Forms.Label ktrLb;
		private System.Windows.Forms.Panel mengePanel;
		private ExtendedTextBoxControl mengeTxt;
		private System.Windows.Forms.Label mengeLb;
		private System.Windows.Forms.Panel zusatztextPanel;
		private ExtendedTextBoxControl zusatztextTxt;
		private System.Windows.Forms.Label zusatztextLb;
		private System.Windows.Forms.Panel sbExportPanel;
		private System.Windows.Forms.Label sbExportLb;
		private System.Windows.Forms.Panel ueberleitungsartPanel;
		private System.Windows.Forms.ComboBox ueberleitungsartCb;
		private System.Windows.Forms.Label ueberleitungsartLb;
		private System.Windows.Forms.Panel rightPanel;
		private System.Windows.Forms.Panel leftPanel;
		private System.Windows.Forms.CheckBox sbExportChk;
		private System.Windows.Forms.Panel faelligdatumPanel;
		private System.Windows.Forms.Panel belegnummer2Panel;
		private System.Windows.Forms.Panel steuerkontoPanel;
		private System.Windows.Forms.Panel steuerprozentPanel;
		private System.Windows.Forms.Panel steuerbetragPanel;
		private System.Windows.Forms.Panel fremdwaehrungPanel;
		private System.Windows.Forms.Panel skontokontoPanel;
		private System.Windows.Forms.Panel skontoStsPanel;
		private System.Windows.Forms.Panel skontobetragPanel;
		private System.Windows.Forms.TableLayoutPanel bottomTablePanel;
		private System.Windows.Forms.Panel containerPanel;
		private ExtendedTextBoxControl steuerprozentTxt;
		private System.Windows.Forms.Label steuerprozentLb;
		private ExtendedTextBoxControl steuerbetragTxt;
		private System.Windows.Forms.Label steuerbetragLb;
		private ExtendedTextBoxControl steuerkontoTxt;
		private System.Windows.Forms.Label steuerkontoLb;
		private ExtendedDateTextBoxControl faelligdatumTxt;
		private System.Windows.Forms.Label faelligdatumLb;
		private ExtendedTextBoxControl skontobetragTxt;
		private System.Windows.Forms.Label skontobetragLb;
		private ExtendedTextBoxControl skontoStsTxt;
		private System.Windows.Forms.Label skontoStsLb;
		private ExtendedTextBoxControl skontokontoTxt;
		private System.Windows.Forms.Label skontokontoLb;
		private ExtendedTextBoxControl belegnummer2Txt;
		private System.Windows.Forms.Label belegnummer2Lb;
		private System.Windows.Forms.Label fremdwaehrungLb;
		private ExtendedTextBoxControl fremdwaehrungTxt;
		private System.Windows.Forms.Label korrekturTitleLb;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Panel rightMaskeZusatzPanel;
		private System.Windows.Forms.Panel leistungsdatumPanel;
		private System.Windows.Forms.Label leistungsdatumLb;
		private ExtendedDateTextBoxControl leistungsdatumTxt;
		private System.Windows.Forms.Panel rechnungseingangPanel;
		private System.Windows.Forms.Label rechnungseingangLb;
		private ExtendedDateTextBoxControl rechnungseingangTxt;
		private System.Windows.Forms.ToolTip toolTip;
	}
}
