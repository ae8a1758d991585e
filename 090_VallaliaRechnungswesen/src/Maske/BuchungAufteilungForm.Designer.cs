using System;
using System.Windows.Forms;

using Vallalia;
using Vallalia.ComponentModel;
using Vallalia.Common;
using Vallalia.Rechnungswesen.KontoAuszugManager.Data;
using Vallalia.Rechnungswesen.Lib;

namespace Vallalia.Rechnungswesen.Maske
{
    internal partial class BuchungAufteilungForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label eingangBetragLb;
        private ExtendedTextBoxControl eingangBetragTxt;
        private System.Windows.Forms.Label eingangKontoNrLb;
        private ExtendedTextBoxControl eingangKontoNrTxt;
        private System.Windows.Forms.Label eingangRestbetragLb;
        private ExtendedTextBoxControl eingangRestbetragTxt;
        private System.Windows.Forms.Label eingangAufteilungLb;
        private ExtendedTextBoxControl eingangAufteilungTxt;
        private ExtendedTextBoxControl eingangKontoBezTxt;
        private Vallalia.Common.Controls.VisualStylePanel eingangPanel;
        private System.Windows.Forms.Label eingangTitleLb;
        private Vallalia.Common.Controls.VisualStylePanel aufteilungPanel;
        private System.Windows.Forms.Label aufteilungTitleLb;
        private System.Windows.Forms.Panel eingangKtoOposBetrStsPanel;
        private System.Windows.Forms.Panel aufteilungGegenkontoPanel;
        private ExtendedTextBoxControl aufteilungGegenkontoNrTxt;
        private System.Windows.Forms.Label aufteilungGegenkontoLb;
        private ExtendedTextBoxControl aufteilungGegenkontoBezTxt;
        private System.Windows.Forms.Button aufteilungGegenkontoBn;
        private System.Windows.Forms.Panel aufteilungBetragStSPanel;
        private ExtendedTextBoxControl aufteilungStSNrTxt;
        private System.Windows.Forms.Label aufteilungStSLb;
        private System.Windows.Forms.Button aufteilungStSBn;
        private ExtendedTextBoxControl aufteilungBetragTxt;
        private System.Windows.Forms.Label aufteilungBetragLb;
        private ExtendedTextBoxControl aufteilungStSBezTxt;
        private System.Windows.Forms.Panel aufteilungTextPanel;
        private System.Windows.Forms.Button aufteilungTextAddBn;
        private ExtendedTextBoxControl aufteilungTextTxt;
        private System.Windows.Forms.Label aufteilungTextLb;
        private System.Windows.Forms.Button aufteilungTextDelBn;
        private System.Windows.Forms.Panel aufteilungKostenstellePanel;
        private System.Windows.Forms.Button aufteilungKostenstelleBn;
        private ExtendedTextBoxControl aufteilungKostenstelleNrTxt;
        private System.Windows.Forms.Label aufteilungKostenstelleLb;
        private ExtendedTextBoxControl aufteilungKostenstelleBezTxt;
        private System.Windows.Forms.Panel aufteilungKostentraegerPanel;
        private System.Windows.Forms.Button aufteilungKostentraegerBn;
        private ExtendedTextBoxControl aufteilungKostentraegerNrTxt;
        private System.Windows.Forms.Label aufteilungKostentraegerLb;
        private ExtendedTextBoxControl aufteilungKostentraegerBezTxt;
        private System.Windows.Forms.Panel aufteilungBelNr1BelDatPanel;
        private ExtendedTextBoxControl aufteilungBelegNr1Txt;
        private System.Windows.Forms.Label aufteilungBelegNr1Lb;
        private System.Windows.Forms.Panel aufteilungMengePanel;
        private ExtendedTextBoxControl aufteilungMengeTxt;
        private System.Windows.Forms.Label aufteilungMengeLb;
        private System.Windows.Forms.Panel aufteilungBelNr2FaelDatPanel;
        private ExtendedDateTextBoxControl aufteilungFaelligkeitsdatumTxt;
        private System.Windows.Forms.Label aufteilungFaelligkeitsdatumLb;
        private ExtendedTextBoxControl aufteilungBelegNr2Txt;
        private System.Windows.Forms.Label aufteilungBelegNr2Lb;
        private Vallalia.Common.Controls.VisualStylePanel buttonPanel;
        private System.Windows.Forms.Button weiterBn;
        private System.Windows.Forms.Button abbrBn;
        private System.Windows.Forms.BindingSource bindingSource;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private BuchungenListExtendedControl buchungenListControl;
        private ExtendedDateTextBoxControl eingangBelegdatumTxt;
        private System.Windows.Forms.Label eingangBelegDatumLb;
        private System.Windows.Forms.ContextMenuStrip buchungenContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem buchungLoeschenStripMenu;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Button delAllBn;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.eingangBetragLb = new System.Windows.Forms.Label();
            this.eingangBetragTxt = new ExtendedTextBoxControl();
            this.eingangKontoNrLb = new System.Windows.Forms.Label();
            this.eingangKontoNrTxt = new ExtendedTextBoxControl();
            this.eingangKontoBezTxt = new ExtendedTextBoxControl();
            this.eingangAufteilungLb = new System.Windows.Forms.Label();
            this.eingangAufteilungTxt = new ExtendedTextBoxControl();
            this.eingangRestbetragLb = new System.Windows.Forms.Label();
            this.eingangRestbetragTxt = new ExtendedTextBoxControl();
            this.eingangPanel = new Vallalia.Common.Controls.VisualStylePanel();
            this.eingangBelegdatumTxt = new ExtendedDateTextBoxControl();
            this.eingangBelegDatumLb = new System.Windows.Forms.Label();
            this.eingangTitleLb = new System.Windows.Forms.Label();
            this.aufteilungPanel = new Vallalia.Common.Controls.VisualStylePanel();
            this.aufteilungBelNr2FaelDatPanel = new System.Windows.Forms.Panel();
            this.aufteilungFaelligkeitsdatumTxt = new ExtendedDateTextBoxControl();
            this.aufteilungFaelligkeitsdatumLb = new System.Windows.Forms.Label();
            this.aufteilungBelegNr2Txt = new ExtendedTextBoxControl();
            this.aufteilungBelegNr2Lb = new System.Windows.Forms.Label();
            this.aufteilungBelNr1BelDatPanel = new System.Windows.Forms.Panel();
            this.aufteilungBelegNr1Txt = new ExtendedTextBoxControl();
            this.aufteilungBelegNr1Lb = new System.Windows.Forms.Label();
            this.aufteilungMengePanel = new System.Windows.Forms.Panel();
            this.aufteilungMengeTxt = new ExtendedTextBoxControl();
            this.aufteilungMengeLb = new System.Windows.Forms.Label();
            this.aufteilungKostentraegerPanel = new System.Windows.Forms.Panel();
            this.aufteilungKostentraegerBn = new System.Windows.Forms.Button();
            this.aufteilungKostentraegerNrTxt = new ExtendedTextBoxControl();
            this.aufteilungKostentraegerLb = new System.Windows.Forms.Label();
            this.aufteilungKostentraegerBezTxt = new ExtendedTextBoxControl();
            this.aufteilungKostenstellePanel = new System.Windows.Forms.Panel();
            this.aufteilungKostenstelleBn = new System.Windows.Forms.Button();
            this.aufteilungKostenstelleNrTxt = new ExtendedTextBoxControl();
            this.aufteilungKostenstelleLb = new System.Windows.Forms.Label();
            this.aufteilungKostenstelleBezTxt = new ExtendedTextBoxControl();
            this.aufteilungTextPanel = new System.Windows.Forms.Panel();
            this.aufteilungTextDelBn = new System.Windows.Forms.Button();
            this.aufteilungTextAddBn = new System.Windows.Forms.Button();
            this.aufteilungTextTxt = new ExtendedTextBoxControl();
            this.aufteilungTextLb = new System.Windows.Forms.Label();
            this.eingangKtoOposBetrStsPanel = new System.Windows.Forms.Panel();
            this.aufteilungGegenkontoPanel = new System.Windows.Forms.Panel();
            this.aufteilungGegenkontoBn = new System.Windows.Forms.Button();
            this.aufteilungGegenkontoNrTxt = new ExtendedTextBoxControl();
            this.aufteilungGegenkontoLb = new System.Windows.Forms.Label();
            this.aufteilungGegenkontoBezTxt = new ExtendedTextBoxControl();
            this.aufteilungBetragStSPanel = new System.Windows.Forms.Panel();
            this.aufteilungStSNrTxt = new ExtendedTextBoxControl();
            this.aufteilungStSLb = new System.Windows.Forms.Label();
            this.aufteilungStSBn = new System.Windows.Forms.Button();
            this.aufteilungBetragTxt = new ExtendedTextBoxControl();
            this.aufteilungBetragLb = new System.Windows.Forms.Label();
            this.aufteilungStSBezTxt = new ExtendedTextBoxControl();
            this.aufteilungTitleLb = new System.Windows.Forms.Label();
            this.buttonPanel = new Vallalia.Common.Controls.VisualStylePanel();
            this.delAllBn = new System.Windows.Forms.Button();
            this.weiterBn = new System.Windows.Forms.Button();
            this.abbrBn = new System.Windows.Forms.Button();
            this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.buchungenListControl = new BuchungenListExtendedControl();
            this.buchungenContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.buchungLoeschenStripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.eingangPanel.SuspendLayout();
            this.aufteilungPanel.SuspendLayout();
            this.aufteilungBelNr2FaelDatPanel.SuspendLayout();
            this.aufteilungBelNr1BelDatPanel.SuspendLayout();
            this.aufteilungMengePanel.SuspendLayout();
            this.aufteilungKostentraegerPanel.SuspendLayout();
            this.aufteilungKostenstellePanel.SuspendLayout();
            this.aufteilungTextPanel.SuspendLayout();
            this.eingangKtoOposBetrStsPanel.SuspendLayout();
            this.aufteilungGegenkontoPanel.SuspendLayout();
            this.aufteilungBetragStSPanel.SuspendLayout();
            this.buttonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.buchungenContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // eingangBetragLb
            // 
            this.eingangBetragLb.AutoSize = true;
            this.eingangBetragLb.Location = new System.Drawing.Point(12, 51);
            this.eingangBetragLb.Name = "eingangBetragLb";
            this.eingangBetragLb.Size = new System.Drawing.Size(38, 13);
            this.eingangBetragLb.TabIndex = 3;
            this.eingangBetragLb.Text = "Betrag";
            // 
            // eingangBetragTxt
            // 
            this.eingangBetragTxt.InfoText = null;
            this.eingangBetragTxt.Location = new System.Drawing.Point(99, 48);
            this.eingangBetragTxt.Name = "eingangBetragTxt";
            this.eingangBetragTxt.ReadOnly = true;
            this.eingangBetragTxt.Size = new System.Drawing.Size(100, 20);
            this.eingangBetragTxt.TabIndex = 4;
            this.eingangBetragTxt.TabStop = false;
            this.eingangBetragTxt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // eingangKontoNrLb
            // 
            this.eingangKontoNrLb.AutoSize = true;
            this.eingangKontoNrLb.Location = new System.Drawing.Point(12, 25);
            this.eingangKontoNrLb.Name = "eingangKontoNrLb";
            this.eingangKontoNrLb.Size = new System.Drawing.Size(35, 13);
            this.eingangKontoNrLb.TabIndex = 0;
            this.eingangKontoNrLb.Text = "Konto";
            // 
            // eingangKontoNrTxt
            // 
            this.eingangKontoNrTxt.InfoText = null;
            this.eingangKontoNrTxt.Location = new System.Drawing.Point(99, 22);
            this.eingangKontoNrTxt.Name = "eingangKontoNrTxt";
            this.eingangKontoNrTxt.ReadOnly = true;
            this.eingangKontoNrTxt.Size = new System.Drawing.Size(100, 20);
            this.eingangKontoNrTxt.TabIndex = 1;
            this.eingangKontoNrTxt.TabStop = false;
            this.eingangKontoNrTxt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // eingangKontoBezTxt
            // 
            this.eingangKontoBezTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.eingangKontoBezTxt.InfoText = null;
            this.eingangKontoBezTxt.Location = new System.Drawing.Point(205, 22);
            this.eingangKontoBezTxt.Name = "eingangKontoBezTxt";
            this.eingangKontoBezTxt.ReadOnly = true;
            this.eingangKontoBezTxt.Size = new System.Drawing.Size(467, 20);
            this.eingangKontoBezTxt.TabIndex = 2;
            this.eingangKontoBezTxt.TabStop = false;
            // 
            // eingangAufteilungLb
            // 
            this.eingangAufteilungLb.AutoSize = true;
            this.eingangAufteilungLb.Location = new System.Drawing.Point(205, 51);
            this.eingangAufteilungLb.Name = "eingangAufteilungLb";
            this.eingangAufteilungLb.Size = new System.Drawing.Size(54, 13);
            this.eingangAufteilungLb.TabIndex = 5;
            this.eingangAufteilungLb.Text = "Aufteilung";
            // 
            // eingangAufteilungTxt
            // 
            this.eingangAufteilungTxt.InfoText = null;
            this.eingangAufteilungTxt.Location = new System.Drawing.Point(265, 48);
            this.eingangAufteilungTxt.Name = "eingangAufteilungTxt";
            this.eingangAufteilungTxt.ReadOnly = true;
            this.eingangAufteilungTxt.Size = new System.Drawing.Size(100, 20);
            this.eingangAufteilungTxt.TabIndex = 6;
            this.eingangAufteilungTxt.TabStop = false;
            this.eingangAufteilungTxt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // eingangRestbetragLb
            // 
            this.eingangRestbetragLb.AutoSize = true;
            this.eingangRestbetragLb.Location = new System.Drawing.Point(371, 51);
            this.eingangRestbetragLb.Name = "eingangRestbetragLb";
            this.eingangRestbetragLb.Size = new System.Drawing.Size(59, 13);
            this.eingangRestbetragLb.TabIndex = 7;
            this.eingangRestbetragLb.Text = "Restbetrag";
            // 
            // eingangRestbetragTxt
            // 
            this.eingangRestbetragTxt.InfoText = null;
            this.eingangRestbetragTxt.Location = new System.Drawing.Point(436, 48);
            this.eingangRestbetragTxt.Name = "eingangRestbetragTxt";
            this.eingangRestbetragTxt.ReadOnly = true;
            this.eingangRestbetragTxt.Size = new System.Drawing.Size(99, 20);
            this.eingangRestbetragTxt.TabIndex = 8;
            this.eingangRestbetragTxt.TabStop = false;
            this.eingangRestbetragTxt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // eingangPanel
            // 
            this.eingangPanel.AutoSize = true;
            this.eingangPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.eingangPanel.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)(((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top)));
            this.eingangPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.eingangPanel.Controls.Add(this.eingangBelegdatumTxt);
            this.eingangPanel.Controls.Add(this.eingangBelegDatumLb);
            this.eingangPanel.Controls.Add(this.eingangRestbetragLb);
            this.eingangPanel.Controls.Add(this.eingangTitleLb);
            this.eingangPanel.Controls.Add(this.eingangRestbetragTxt);
            this.eingangPanel.Controls.Add(this.eingangKontoNrTxt);
            this.eingangPanel.Controls.Add(this.eingangAufteilungLb);
            this.eingangPanel.Controls.Add(this.eingangKontoNrLb);
            this.eingangPanel.Controls.Add(this.eingangAufteilungTxt);
            this.eingangPanel.Controls.Add(this.eingangBetragTxt);
            this.eingangPanel.Controls.Add(this.eingangKontoBezTxt);
            this.eingangPanel.Controls.Add(this.eingangBetragLb);
            this.eingangPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.eingangPanel.Location = new System.Drawing.Point(0, 0);
            this.eingangPanel.Name = "eingangPanel";
            this.eingangPanel.Size = new System.Drawing.Size(684, 98);
            this.eingangPanel.TabIndex = 1;
            // 
            // eingangBelegdatumTxt
            // 
            this.eingangBelegdatumTxt.InfoText = null;
            this.eingangBelegdatumTxt.Location = new System.Drawing.Point(99, 74);
            this.eingangBelegdatumTxt.Name = "eingangBelegdatumTxt";
            this.eingangBelegdatumTxt.Size = new System.Drawing.Size(100, 20);
            this.eingangBelegdatumTxt.TabIndex = 10;
            this.eingangBelegdatumTxt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // eingangBelegDatumLb
            // 
            this.eingangBelegDatumLb.AutoSize = true;
            this.eingangBelegDatumLb.Location = new System.Drawing.Point(12, 77);
            this.eingangBelegDatumLb.Name = "eingangBelegDatumLb";
            this.eingangBelegDatumLb.Size = new System.Drawing.Size(63, 13);
            this.eingangBelegDatumLb.TabIndex = 9;
            this.eingangBelegDatumLb.Text = "Belegdatum";
            // 
            // eingangTitleLb
            // 
            this.eingangTitleLb.AutoSize = true;
            this.eingangTitleLb.Dock = System.Windows.Forms.DockStyle.Top;
            this.eingangTitleLb.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.eingangTitleLb.Location = new System.Drawing.Point(1, 1);
            this.eingangTitleLb.Name = "eingangTitleLb";
            this.eingangTitleLb.Size = new System.Drawing.Size(108, 13);
            this.eingangTitleLb.TabIndex = 9;
            this.eingangTitleLb.Text = "Eingangsbuchung";
            // 
            // aufteilungPanel
            // 
            this.aufteilungPanel.AutoSize = true;
            this.aufteilungPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.aufteilungPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.aufteilungPanel.Controls.Add(this.aufteilungBelNr2FaelDatPanel);
            this.aufteilungPanel.Controls.Add(this.aufteilungBelNr1BelDatPanel);
            this.aufteilungPanel.Controls.Add(this.aufteilungMengePanel);
            this.aufteilungPanel.Controls.Add(this.aufteilungKostentraegerPanel);
            this.aufteilungPanel.Controls.Add(this.aufteilungKostenstellePanel);
            this.aufteilungPanel.Controls.Add(this.aufteilungTextPanel);
            this.aufteilungPanel.Controls.Add(this.eingangKtoOposBetrStsPanel);
            this.aufteilungPanel.Controls.Add(this.aufteilungTitleLb);
            this.aufteilungPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.aufteilungPanel.Location = new System.Drawing.Point(0, 98);
            this.aufteilungPanel.Name = "aufteilungPanel";
            this.aufteilungPanel.Size = new System.Drawing.Size(684, 257);
            this.aufteilungPanel.TabIndex = 2;
            // 
            // aufteilungBelNr2FaelDatPanel
            // 
            this.aufteilungBelNr2FaelDatPanel.AutoSize = true;
            this.aufteilungBelNr2FaelDatPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.aufteilungBelNr2FaelDatPanel.Controls.Add(this.aufteilungFaelligkeitsdatumTxt);
            this.aufteilungBelNr2FaelDatPanel.Controls.Add(this.aufteilungFaelligkeitsdatumLb);
            this.aufteilungBelNr2FaelDatPanel.Controls.Add(this.aufteilungBelegNr2Txt);
            this.aufteilungBelNr2FaelDatPanel.Controls.Add(this.aufteilungBelegNr2Lb);
            this.aufteilungBelNr2FaelDatPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.aufteilungBelNr2FaelDatPanel.Location = new System.Drawing.Point(1, 230);
            this.aufteilungBelNr2FaelDatPanel.Name = "aufteilungBelNr2FaelDatPanel";
            this.aufteilungBelNr2FaelDatPanel.Size = new System.Drawing.Size(682, 26);
            this.aufteilungBelNr2FaelDatPanel.TabIndex = 18;
            // 
            // aufteilungFaelligkeitsdatumTxt
            // 
            this.aufteilungFaelligkeitsdatumTxt.InfoText = null;
            this.aufteilungFaelligkeitsdatumTxt.Location = new System.Drawing.Point(278, 3);
            this.aufteilungFaelligkeitsdatumTxt.Name = "aufteilungFaelligkeitsdatumTxt";
            this.aufteilungFaelligkeitsdatumTxt.Size = new System.Drawing.Size(100, 20);
            this.aufteilungFaelligkeitsdatumTxt.TabIndex = 3;
            this.aufteilungFaelligkeitsdatumTxt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // aufteilungFaelligkeitsdatumLb
            // 
            this.aufteilungFaelligkeitsdatumLb.AutoSize = true;
            this.aufteilungFaelligkeitsdatumLb.Location = new System.Drawing.Point(204, 6);
            this.aufteilungFaelligkeitsdatumLb.Name = "aufteilungFaelligkeitsdatumLb";
            this.aufteilungFaelligkeitsdatumLb.Size = new System.Drawing.Size(48, 13);
            this.aufteilungFaelligkeitsdatumLb.TabIndex = 2;
            this.aufteilungFaelligkeitsdatumLb.Text = "Fällig am";
            // 
            // aufteilungBelegNr2Txt
            // 
            this.aufteilungBelegNr2Txt.InfoText = null;
            this.aufteilungBelegNr2Txt.Location = new System.Drawing.Point(98, 3);
            this.aufteilungBelegNr2Txt.Name = "aufteilungBelegNr2Txt";
            this.aufteilungBelegNr2Txt.Size = new System.Drawing.Size(100, 20);
            this.aufteilungBelegNr2Txt.TabIndex = 1;
            // 
            // aufteilungBelegNr2Lb
            // 
            this.aufteilungBelegNr2Lb.AutoSize = true;
            this.aufteilungBelegNr2Lb.Location = new System.Drawing.Point(11, 6);
            this.aufteilungBelegNr2Lb.Name = "aufteilungBelegNr2Lb";
            this.aufteilungBelegNr2Lb.Size = new System.Drawing.Size(57, 13);
            this.aufteilungBelegNr2Lb.TabIndex = 0;
            this.aufteilungBelegNr2Lb.Text = "Beleg Nr 2";
            // 
            // aufteilungBelNr1BelDatPanel
            // 
            this.aufteilungBelNr1BelDatPanel.AutoSize = true;
            this.aufteilungBelNr1BelDatPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.aufteilungBelNr1BelDatPanel.Controls.Add(this.aufteilungBelegNr1Txt);
            this.aufteilungBelNr1BelDatPanel.Controls.Add(this.aufteilungBelegNr1Lb);
            this.aufteilungBelNr1BelDatPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.aufteilungBelNr1BelDatPanel.Location = new System.Drawing.Point(1, 204);
            this.aufteilungBelNr1BelDatPanel.Name = "aufteilungBelNr1BelDatPanel";
            this.aufteilungBelNr1BelDatPanel.Size = new System.Drawing.Size(682, 26);
            this.aufteilungBelNr1BelDatPanel.TabIndex = 17;
            // 
            // aufteilungBelegNr1Txt
            // 
            this.aufteilungBelegNr1Txt.InfoText = null;
            this.aufteilungBelegNr1Txt.Location = new System.Drawing.Point(98, 3);
            this.aufteilungBelegNr1Txt.Name = "aufteilungBelegNr1Txt";
            this.aufteilungBelegNr1Txt.Size = new System.Drawing.Size(100, 20);
            this.aufteilungBelegNr1Txt.TabIndex = 1;
            // 
            // aufteilungBelegNr1Lb
            // 
            this.aufteilungBelegNr1Lb.AutoSize = true;
            this.aufteilungBelegNr1Lb.Location = new System.Drawing.Point(11, 6);
            this.aufteilungBelegNr1Lb.Name = "aufteilungBelegNr1Lb";
            this.aufteilungBelegNr1Lb.Size = new System.Drawing.Size(57, 13);
            this.aufteilungBelegNr1Lb.TabIndex = 0;
            this.aufteilungBelegNr1Lb.Text = "Beleg Nr 1";
            // 
            // aufteilungMengePanel
            // 
            this.aufteilungMengePanel.AutoSize = true;
            this.aufteilungMengePanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.aufteilungMengePanel.Controls.Add(this.aufteilungMengeTxt);
            this.aufteilungMengePanel.Controls.Add(this.aufteilungMengeLb);
            this.aufteilungMengePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.aufteilungMengePanel.Location = new System.Drawing.Point(1, 178);
            this.aufteilungMengePanel.Name = "aufteilungMengePanel";
            this.aufteilungMengePanel.Size = new System.Drawing.Size(682, 26);
            this.aufteilungMengePanel.TabIndex = 16;
            // 
            // aufteilungMengeTxt
            // 
            this.aufteilungMengeTxt.InfoText = null;
            this.aufteilungMengeTxt.Location = new System.Drawing.Point(98, 3);
            this.aufteilungMengeTxt.Name = "aufteilungMengeTxt";
            this.aufteilungMengeTxt.Size = new System.Drawing.Size(100, 20);
            this.aufteilungMengeTxt.TabIndex = 1;
            this.aufteilungMengeTxt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // aufteilungMengeLb
            // 
            this.aufteilungMengeLb.AutoSize = true;
            this.aufteilungMengeLb.Location = new System.Drawing.Point(11, 6);
            this.aufteilungMengeLb.Name = "aufteilungMengeLb";
            this.aufteilungMengeLb.Size = new System.Drawing.Size(40, 13);
            this.aufteilungMengeLb.TabIndex = 0;
            this.aufteilungMengeLb.Text = "Menge";
            // 
            // aufteilungKostentraegerPanel
            // 
            this.aufteilungKostentraegerPanel.AutoSize = true;
            this.aufteilungKostentraegerPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.aufteilungKostentraegerPanel.Controls.Add(this.aufteilungKostentraegerBn);
            this.aufteilungKostentraegerPanel.Controls.Add(this.aufteilungKostentraegerNrTxt);
            this.aufteilungKostentraegerPanel.Controls.Add(this.aufteilungKostentraegerLb);
            this.aufteilungKostentraegerPanel.Controls.Add(this.aufteilungKostentraegerBezTxt);
            this.aufteilungKostentraegerPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.aufteilungKostentraegerPanel.Location = new System.Drawing.Point(1, 151);
            this.aufteilungKostentraegerPanel.Name = "aufteilungKostentraegerPanel";
            this.aufteilungKostentraegerPanel.Size = new System.Drawing.Size(682, 27);
            this.aufteilungKostentraegerPanel.TabIndex = 15;
            // 
            // aufteilungKostentraegerBn
            // 
            this.aufteilungKostentraegerBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.aufteilungKostentraegerBn.Location = new System.Drawing.Point(641, 1);
            this.aufteilungKostentraegerBn.Name = "aufteilungKostentraegerBn";
            this.aufteilungKostentraegerBn.Size = new System.Drawing.Size(30, 23);
            this.aufteilungKostentraegerBn.TabIndex = 8;
            this.aufteilungKostentraegerBn.TabStop = false;
            this.aufteilungKostentraegerBn.Text = "...";
            this.aufteilungKostentraegerBn.UseVisualStyleBackColor = true;
            this.aufteilungKostentraegerBn.Click += new System.EventHandler(this.AufteilungKostentraegerBn_Click);
            // 
            // aufteilungKostentraegerNrTxt
            // 
            this.aufteilungKostentraegerNrTxt.InfoText = null;
            this.aufteilungKostentraegerNrTxt.Location = new System.Drawing.Point(98, 3);
            this.aufteilungKostentraegerNrTxt.Name = "aufteilungKostentraegerNrTxt";
            this.aufteilungKostentraegerNrTxt.Size = new System.Drawing.Size(100, 20);
            this.aufteilungKostentraegerNrTxt.TabIndex = 1;
            this.aufteilungKostentraegerNrTxt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // aufteilungKostentraegerLb
            // 
            this.aufteilungKostentraegerLb.AutoSize = true;
            this.aufteilungKostentraegerLb.Location = new System.Drawing.Point(11, 6);
            this.aufteilungKostentraegerLb.Name = "aufteilungKostentraegerLb";
            this.aufteilungKostentraegerLb.Size = new System.Drawing.Size(67, 13);
            this.aufteilungKostentraegerLb.TabIndex = 0;
            this.aufteilungKostentraegerLb.Text = "Kostenträger";
            // 
            // aufteilungKostentraegerBezTxt
            // 
            this.aufteilungKostentraegerBezTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.aufteilungKostentraegerBezTxt.InfoText = null;
            this.aufteilungKostentraegerBezTxt.Location = new System.Drawing.Point(204, 3);
            this.aufteilungKostentraegerBezTxt.Name = "aufteilungKostentraegerBezTxt";
            this.aufteilungKostentraegerBezTxt.ReadOnly = true;
            this.aufteilungKostentraegerBezTxt.Size = new System.Drawing.Size(431, 20);
            this.aufteilungKostentraegerBezTxt.TabIndex = 2;
            this.aufteilungKostentraegerBezTxt.TabStop = false;
            // 
            // aufteilungKostenstellePanel
            // 
            this.aufteilungKostenstellePanel.AutoSize = true;
            this.aufteilungKostenstellePanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.aufteilungKostenstellePanel.Controls.Add(this.aufteilungKostenstelleBn);
            this.aufteilungKostenstellePanel.Controls.Add(this.aufteilungKostenstelleNrTxt);
            this.aufteilungKostenstellePanel.Controls.Add(this.aufteilungKostenstelleLb);
            this.aufteilungKostenstellePanel.Controls.Add(this.aufteilungKostenstelleBezTxt);
            this.aufteilungKostenstellePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.aufteilungKostenstellePanel.Location = new System.Drawing.Point(1, 124);
            this.aufteilungKostenstellePanel.Name = "aufteilungKostenstellePanel";
            this.aufteilungKostenstellePanel.Size = new System.Drawing.Size(682, 27);
            this.aufteilungKostenstellePanel.TabIndex = 14;
            // 
            // aufteilungKostenstelleBn
            // 
            this.aufteilungKostenstelleBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.aufteilungKostenstelleBn.Location = new System.Drawing.Point(641, 1);
            this.aufteilungKostenstelleBn.Name = "aufteilungKostenstelleBn";
            this.aufteilungKostenstelleBn.Size = new System.Drawing.Size(30, 23);
            this.aufteilungKostenstelleBn.TabIndex = 8;
            this.aufteilungKostenstelleBn.TabStop = false;
            this.aufteilungKostenstelleBn.Text = "...";
            this.aufteilungKostenstelleBn.UseVisualStyleBackColor = true;
            this.aufteilungKostenstelleBn.Click += new System.EventHandler(this.AufteilungKostenstelleBn_Click);
            // 
            // aufteilungKostenstelleNrTxt
            // 
            this.aufteilungKostenstelleNrTxt.InfoText = null;
            this.aufteilungKostenstelleNrTxt.Location = new System.Drawing.Point(98, 3);
            this.aufteilungKostenstelleNrTxt.Name = "aufteilungKostenstelleNrTxt";
            this.aufteilungKostenstelleNrTxt.Size = new System.Drawing.Size(100, 20);
            this.aufteilungKostenstelleNrTxt.TabIndex = 1;
            this.aufteilungKostenstelleNrTxt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // aufteilungKostenstelleLb
            // 
            this.aufteilungKostenstelleLb.AutoSize = true;
            this.aufteilungKostenstelleLb.Location = new System.Drawing.Point(11, 6);
            this.aufteilungKostenstelleLb.Name = "aufteilungKostenstelleLb";
            this.aufteilungKostenstelleLb.Size = new System.Drawing.Size(64, 13);
            this.aufteilungKostenstelleLb.TabIndex = 0;
            this.aufteilungKostenstelleLb.Text = "Kostenstelle";
            // 
            // aufteilungKostenstelleBezTxt
            // 
            this.aufteilungKostenstelleBezTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.aufteilungKostenstelleBezTxt.InfoText = null;
            this.aufteilungKostenstelleBezTxt.Location = new System.Drawing.Point(204, 3);
            this.aufteilungKostenstelleBezTxt.Name = "aufteilungKostenstelleBezTxt";
            this.aufteilungKostenstelleBezTxt.ReadOnly = true;
            this.aufteilungKostenstelleBezTxt.Size = new System.Drawing.Size(431, 20);
            this.aufteilungKostenstelleBezTxt.TabIndex = 2;
            this.aufteilungKostenstelleBezTxt.TabStop = false;
            // 
            // aufteilungTextPanel
            // 
            this.aufteilungTextPanel.AutoSize = true;
            this.aufteilungTextPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.aufteilungTextPanel.Controls.Add(this.aufteilungTextDelBn);
            this.aufteilungTextPanel.Controls.Add(this.aufteilungTextAddBn);
            this.aufteilungTextPanel.Controls.Add(this.aufteilungTextTxt);
            this.aufteilungTextPanel.Controls.Add(this.aufteilungTextLb);
            this.aufteilungTextPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.aufteilungTextPanel.Location = new System.Drawing.Point(1, 68);
            this.aufteilungTextPanel.Name = "aufteilungTextPanel";
            this.aufteilungTextPanel.Size = new System.Drawing.Size(682, 56);
            this.aufteilungTextPanel.TabIndex = 13;
            // 
            // aufteilungTextDelBn
            // 
            this.aufteilungTextDelBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.aufteilungTextDelBn.Location = new System.Drawing.Point(641, 25);
            this.aufteilungTextDelBn.Name = "aufteilungTextDelBn";
            this.aufteilungTextDelBn.Size = new System.Drawing.Size(30, 23);
            this.aufteilungTextDelBn.TabIndex = 9;
            this.aufteilungTextDelBn.TabStop = false;
            this.aufteilungTextDelBn.Text = "X";
            this.aufteilungTextDelBn.UseVisualStyleBackColor = true;
            this.aufteilungTextDelBn.Click += new System.EventHandler(this.AufteilungTextDelBn_Click);
            // 
            // aufteilungTextAddBn
            // 
            this.aufteilungTextAddBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.aufteilungTextAddBn.Location = new System.Drawing.Point(641, 1);
            this.aufteilungTextAddBn.Name = "aufteilungTextAddBn";
            this.aufteilungTextAddBn.Size = new System.Drawing.Size(30, 23);
            this.aufteilungTextAddBn.TabIndex = 8;
            this.aufteilungTextAddBn.TabStop = false;
            this.aufteilungTextAddBn.Text = "...";
            this.aufteilungTextAddBn.UseVisualStyleBackColor = true;
            this.aufteilungTextAddBn.Click += new System.EventHandler(this.AufteilungTextAddBn_Click);
            // 
            // aufteilungTextTxt
            // 
            this.aufteilungTextTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.aufteilungTextTxt.InfoText = null;
            this.aufteilungTextTxt.Location = new System.Drawing.Point(97, 3);
            this.aufteilungTextTxt.Multiline = true;
            this.aufteilungTextTxt.Name = "aufteilungTextTxt";
            this.aufteilungTextTxt.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.aufteilungTextTxt.Size = new System.Drawing.Size(538, 50);
            this.aufteilungTextTxt.TabIndex = 1;
            // 
            // aufteilungTextLb
            // 
            this.aufteilungTextLb.AutoSize = true;
            this.aufteilungTextLb.Location = new System.Drawing.Point(11, 6);
            this.aufteilungTextLb.Name = "aufteilungTextLb";
            this.aufteilungTextLb.Size = new System.Drawing.Size(28, 13);
            this.aufteilungTextLb.TabIndex = 0;
            this.aufteilungTextLb.Text = "Text";
            // 
            // eingangKtoOposBetrStsPanel
            // 
            this.eingangKtoOposBetrStsPanel.AutoSize = true;
            this.eingangKtoOposBetrStsPanel.Controls.Add(this.aufteilungGegenkontoPanel);
            this.eingangKtoOposBetrStsPanel.Controls.Add(this.aufteilungBetragStSPanel);
            this.eingangKtoOposBetrStsPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.eingangKtoOposBetrStsPanel.Location = new System.Drawing.Point(1, 14);
            this.eingangKtoOposBetrStsPanel.Name = "eingangKtoOposBetrStsPanel";
            this.eingangKtoOposBetrStsPanel.Size = new System.Drawing.Size(682, 54);
            this.eingangKtoOposBetrStsPanel.TabIndex = 10;
            // 
            // aufteilungGegenkontoPanel
            // 
            this.aufteilungGegenkontoPanel.AutoSize = true;
            this.aufteilungGegenkontoPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.aufteilungGegenkontoPanel.Controls.Add(this.aufteilungGegenkontoBn);
            this.aufteilungGegenkontoPanel.Controls.Add(this.aufteilungGegenkontoNrTxt);
            this.aufteilungGegenkontoPanel.Controls.Add(this.aufteilungGegenkontoLb);
            this.aufteilungGegenkontoPanel.Controls.Add(this.aufteilungGegenkontoBezTxt);
            this.aufteilungGegenkontoPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.aufteilungGegenkontoPanel.Location = new System.Drawing.Point(0, 27);
            this.aufteilungGegenkontoPanel.Name = "aufteilungGegenkontoPanel";
            this.aufteilungGegenkontoPanel.Size = new System.Drawing.Size(682, 27);
            this.aufteilungGegenkontoPanel.TabIndex = 1;
            // 
            // aufteilungGegenkontoBn
            // 
            this.aufteilungGegenkontoBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.aufteilungGegenkontoBn.Location = new System.Drawing.Point(641, 1);
            this.aufteilungGegenkontoBn.Name = "aufteilungGegenkontoBn";
            this.aufteilungGegenkontoBn.Size = new System.Drawing.Size(30, 23);
            this.aufteilungGegenkontoBn.TabIndex = 3;
            this.aufteilungGegenkontoBn.TabStop = false;
            this.aufteilungGegenkontoBn.Text = "...";
            this.aufteilungGegenkontoBn.UseVisualStyleBackColor = true;
            this.aufteilungGegenkontoBn.Click += new System.EventHandler(this.AufteilungGegenkontoBn_Click);
            // 
            // aufteilungGegenkontoNrTxt
            // 
            this.aufteilungGegenkontoNrTxt.InfoText = null;
            this.aufteilungGegenkontoNrTxt.Location = new System.Drawing.Point(98, 3);
            this.aufteilungGegenkontoNrTxt.Name = "aufteilungGegenkontoNrTxt";
            this.aufteilungGegenkontoNrTxt.Size = new System.Drawing.Size(100, 20);
            this.aufteilungGegenkontoNrTxt.TabIndex = 1;
            this.aufteilungGegenkontoNrTxt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // aufteilungGegenkontoLb
            // 
            this.aufteilungGegenkontoLb.AutoSize = true;
            this.aufteilungGegenkontoLb.Location = new System.Drawing.Point(11, 6);
            this.aufteilungGegenkontoLb.Name = "aufteilungGegenkontoLb";
            this.aufteilungGegenkontoLb.Size = new System.Drawing.Size(66, 13);
            this.aufteilungGegenkontoLb.TabIndex = 0;
            this.aufteilungGegenkontoLb.Text = "Gegenkonto";
            // 
            // aufteilungGegenkontoBezTxt
            // 
            this.aufteilungGegenkontoBezTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.aufteilungGegenkontoBezTxt.InfoText = null;
            this.aufteilungGegenkontoBezTxt.Location = new System.Drawing.Point(204, 3);
            this.aufteilungGegenkontoBezTxt.Name = "aufteilungGegenkontoBezTxt";
            this.aufteilungGegenkontoBezTxt.ReadOnly = true;
            this.aufteilungGegenkontoBezTxt.Size = new System.Drawing.Size(431, 20);
            this.aufteilungGegenkontoBezTxt.TabIndex = 2;
            this.aufteilungGegenkontoBezTxt.TabStop = false;
            // 
            // aufteilungBetragStSPanel
            // 
            this.aufteilungBetragStSPanel.AutoSize = true;
            this.aufteilungBetragStSPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.aufteilungBetragStSPanel.Controls.Add(this.aufteilungStSNrTxt);
            this.aufteilungBetragStSPanel.Controls.Add(this.aufteilungStSLb);
            this.aufteilungBetragStSPanel.Controls.Add(this.aufteilungStSBn);
            this.aufteilungBetragStSPanel.Controls.Add(this.aufteilungBetragTxt);
            this.aufteilungBetragStSPanel.Controls.Add(this.aufteilungBetragLb);
            this.aufteilungBetragStSPanel.Controls.Add(this.aufteilungStSBezTxt);
            this.aufteilungBetragStSPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.aufteilungBetragStSPanel.Location = new System.Drawing.Point(0, 0);
            this.aufteilungBetragStSPanel.Name = "aufteilungBetragStSPanel";
            this.aufteilungBetragStSPanel.Size = new System.Drawing.Size(682, 27);
            this.aufteilungBetragStSPanel.TabIndex = 0;
            // 
            // aufteilungStSNrTxt
            // 
            this.aufteilungStSNrTxt.InfoText = null;
            this.aufteilungStSNrTxt.Location = new System.Drawing.Point(234, 3);
            this.aufteilungStSNrTxt.Name = "aufteilungStSNrTxt";
            this.aufteilungStSNrTxt.Size = new System.Drawing.Size(38, 20);
            this.aufteilungStSNrTxt.TabIndex = 3;
            this.aufteilungStSNrTxt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // aufteilungStSLb
            // 
            this.aufteilungStSLb.AutoSize = true;
            this.aufteilungStSLb.Location = new System.Drawing.Point(204, 6);
            this.aufteilungStSLb.Name = "aufteilungStSLb";
            this.aufteilungStSLb.Size = new System.Drawing.Size(24, 13);
            this.aufteilungStSLb.TabIndex = 2;
            this.aufteilungStSLb.Text = "StS";
            // 
            // aufteilungStSBn
            // 
            this.aufteilungStSBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.aufteilungStSBn.Location = new System.Drawing.Point(641, 1);
            this.aufteilungStSBn.Name = "aufteilungStSBn";
            this.aufteilungStSBn.Size = new System.Drawing.Size(30, 23);
            this.aufteilungStSBn.TabIndex = 8;
            this.aufteilungStSBn.TabStop = false;
            this.aufteilungStSBn.Text = "...";
            this.aufteilungStSBn.UseVisualStyleBackColor = true;
            this.aufteilungStSBn.Click += new System.EventHandler(this.AufteilungStSBn_Click);
            // 
            // aufteilungBetragTxt
            // 
            this.aufteilungBetragTxt.InfoText = null;
            this.aufteilungBetragTxt.Location = new System.Drawing.Point(98, 3);
            this.aufteilungBetragTxt.Name = "aufteilungBetragTxt";
            this.aufteilungBetragTxt.Size = new System.Drawing.Size(100, 20);
            this.aufteilungBetragTxt.TabIndex = 1;
            this.aufteilungBetragTxt.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // aufteilungBetragLb
            // 
            this.aufteilungBetragLb.AutoSize = true;
            this.aufteilungBetragLb.Location = new System.Drawing.Point(11, 6);
            this.aufteilungBetragLb.Name = "aufteilungBetragLb";
            this.aufteilungBetragLb.Size = new System.Drawing.Size(38, 13);
            this.aufteilungBetragLb.TabIndex = 0;
            this.aufteilungBetragLb.Text = "Betrag";
            // 
            // aufteilungStSBezTxt
            // 
            this.aufteilungStSBezTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.aufteilungStSBezTxt.InfoText = null;
            this.aufteilungStSBezTxt.Location = new System.Drawing.Point(278, 3);
            this.aufteilungStSBezTxt.Name = "aufteilungStSBezTxt";
            this.aufteilungStSBezTxt.ReadOnly = true;
            this.aufteilungStSBezTxt.Size = new System.Drawing.Size(357, 20);
            this.aufteilungStSBezTxt.TabIndex = 4;
            this.aufteilungStSBezTxt.TabStop = false;
            // 
            // aufteilungTitleLb
            // 
            this.aufteilungTitleLb.AutoSize = true;
            this.aufteilungTitleLb.Dock = System.Windows.Forms.DockStyle.Top;
            this.aufteilungTitleLb.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.aufteilungTitleLb.Location = new System.Drawing.Point(1, 1);
            this.aufteilungTitleLb.Name = "aufteilungTitleLb";
            this.aufteilungTitleLb.Size = new System.Drawing.Size(64, 13);
            this.aufteilungTitleLb.TabIndex = 9;
            this.aufteilungTitleLb.Text = "Aufteilung";
            // 
            // buttonPanel
            // 
            this.buttonPanel.AutoSize = true;
            this.buttonPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.buttonPanel.Controls.Add(this.delAllBn);
            this.buttonPanel.Controls.Add(this.weiterBn);
            this.buttonPanel.Controls.Add(this.abbrBn);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonPanel.Location = new System.Drawing.Point(0, 498);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new System.Drawing.Size(684, 32);
            this.buttonPanel.TabIndex = 3;
            // 
            // delAllBn
            // 
            this.delAllBn.Location = new System.Drawing.Point(12, 4);
            this.delAllBn.Name = "delAllBn";
            this.delAllBn.Size = new System.Drawing.Size(146, 23);
            this.delAllBn.TabIndex = 2;
            this.delAllBn.Text = "Alle Buchungen &Löschen";
            this.toolTip.SetToolTip(this.delAllBn, "Entfernt alle Teilbuchungen aus der Hauptbuchung");
            this.delAllBn.UseVisualStyleBackColor = true;
            this.delAllBn.Click += new System.EventHandler(this.DelAllBn_Click);
            // 
            // weiterBn
            // 
            this.weiterBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.weiterBn.Location = new System.Drawing.Point(516, 4);
            this.weiterBn.Name = "weiterBn";
            this.weiterBn.Size = new System.Drawing.Size(75, 23);
            this.weiterBn.TabIndex = 1;
            this.weiterBn.Text = "&Weiter";
            this.weiterBn.UseVisualStyleBackColor = true;
            this.weiterBn.Click += new System.EventHandler(this.WeiterBn_Click);
            // 
            // abbrBn
            // 
            this.abbrBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.abbrBn.Location = new System.Drawing.Point(597, 4);
            this.abbrBn.Name = "abbrBn";
            this.abbrBn.Size = new System.Drawing.Size(75, 23);
            this.abbrBn.TabIndex = 0;
            this.abbrBn.Text = "&Abbrechen";
            this.abbrBn.UseVisualStyleBackColor = true;
            this.abbrBn.Click += new System.EventHandler(this.AbbrBn_Click);
            // 
            // bindingSource
            // 
            this.bindingSource.DataSource = typeof(DisplayableHauptbuchung);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // buchungenListControl
            // 
            this.buchungenListControl.ContextMenuStrip = this.buchungenContextMenuStrip;
            this.buchungenListControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buchungenListControl.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.buchungenListControl.Location = new System.Drawing.Point(0, 355);
            this.buchungenListControl.Name = "buchungenListControl";
            this.buchungenListControl.Size = new System.Drawing.Size(684, 143);
            this.buchungenListControl.TabIndex = 4;
            this.buchungenListControl.DoubleClick += new System.EventHandler(this.buchungenListControl_DoubleClick);
            // 
            // buchungenContextMenuStrip
            // 
            this.buchungenContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buchungLoeschenStripMenu});
            this.buchungenContextMenuStrip.Name = "buchungenContextMenuStrip";
            this.buchungenContextMenuStrip.Size = new System.Drawing.Size(167, 26);
            this.buchungenContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.buchungenContextMenuStrip_Opening);
            // 
            // buchungLoeschenStripMenu
            // 
            this.buchungLoeschenStripMenu.Image = Images.DeleteHS;
            this.buchungLoeschenStripMenu.Name = "buchungLoeschenStripMenu";
            this.buchungLoeschenStripMenu.Size = new System.Drawing.Size(166, 22);
            this.buchungLoeschenStripMenu.Text = "Buchung löschen";
            this.buchungLoeschenStripMenu.Click += new System.EventHandler(this.buchungLoeschenStripMenu_Click);
            // 
            // BuchungAufteilungForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(684, 530);
            this.Controls.Add(this.buchungenListControl);
            this.Controls.Add(this.buttonPanel);
            this.Controls.Add(this.aufteilungPanel);
            this.Controls.Add(this.eingangPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(700, 550);
            this.Name = "BuchungAufteilungForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Buchungsaufteilung";
            this.eingangPanel.ResumeLayout(false);
            this.eingangPanel.PerformLayout();
            this.aufteilungPanel.ResumeLayout(false);
            this.aufteilungPanel.PerformLayout();
            this.aufteilungBelNr2FaelDatPanel.ResumeLayout(false);
            this.aufteilungBelNr2FaelDatPanel.PerformLayout();
            this.aufteilungBelNr1BelDatPanel.ResumeLayout(false);
            this.aufteilungBelNr1BelDatPanel.PerformLayout();
            this.aufteilungMengePanel.ResumeLayout(false);
            this.aufteilungMengePanel.PerformLayout();
            this.aufteilungKostentraegerPanel.ResumeLayout(false);
            this.aufteilungKostentraegerPanel.PerformLayout();
            this.aufteilungKostenstellePanel.ResumeLayout(false);
            this.aufteilungKostenstellePanel.PerformLayout();
            this.aufteilungTextPanel.ResumeLayout(false);
            this.aufteilungTextPanel.PerformLayout();
            this.eingangKtoOposBetrStsPanel.ResumeLayout(false);
            this.eingangKtoOposBetrStsPanel.PerformLayout();
            this.aufteilungGegenkontoPanel.ResumeLayout(false);
            this.aufteilungGegenkontoPanel.PerformLayout();
            this.aufteilungBetragStSPanel.ResumeLayout(false);
            this.aufteilungBetragStSPanel.PerformLayout();
            this.buttonPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.buchungenContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
