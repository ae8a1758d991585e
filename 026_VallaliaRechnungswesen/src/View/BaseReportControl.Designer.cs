using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.View
{
    partial class BaseReportControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.extendedPanel = new System.Windows.Forms.Panel();
            this.zusatzPanel = new Vallalia.Common.Controls.VisualStylePanel();
            this.zusatzRasterPanel = new System.Windows.Forms.Panel();
            this.zusatzRasterChk = new System.Windows.Forms.CheckBox();
            this.zusatzAllowInTEuroPanel = new System.Windows.Forms.Panel();
            this.zusatzAllowInTEuroChk = new System.Windows.Forms.CheckBox();
            this.zusatzKontenfremdbezeichnungPanel = new System.Windows.Forms.Panel();
            this.zusatzKontenfremdbezeichnungChk = new System.Windows.Forms.CheckBox();
            this.zusatzLanguageCultureNamePanel = new System.Windows.Forms.Panel();
            this.zusatzLanguageCultureNameCb = new System.Windows.Forms.ComboBox();
            this.zusatzLanguageCultureNameLb = new System.Windows.Forms.Label();
            this.allgemeinPanel = new System.Windows.Forms.Panel();
            this.printGroup = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.reportDokumentNameControl = new Vallalia.Rechnungswesen.ReportDokumentNameControl();
            this.label1 = new System.Windows.Forms.Label();
            this.headerFooterSameFontSizeChk = new System.Windows.Forms.CheckBox();
            this.headerFooterSameFontNameChk = new System.Windows.Forms.CheckBox();
            this.startSeitennummerierungTxt = new System.Windows.Forms.TextBox();
            this.startSeitennummerierungLb = new System.Windows.Forms.Label();
            this.watermarkPanel = new System.Windows.Forms.Panel();
            this.watermarkComboBox = new System.Windows.Forms.ComboBox();
            this.watermarkLb = new System.Windows.Forms.Label();
            this.headerFooterPanel = new System.Windows.Forms.Panel();
            this.headerIdCb = new System.Windows.Forms.ComboBox();
            this.footerIdCb = new System.Windows.Forms.ComboBox();
            this.headerIdLb = new System.Windows.Forms.Label();
            this.footerIdLb = new System.Windows.Forms.Label();
            this.marginsPanel = new System.Windows.Forms.Panel();
            this.marginLeftTxt = new System.Windows.Forms.TextBox();
            this.marginsLb = new System.Windows.Forms.Label();
            this.marginLeftLb = new System.Windows.Forms.Label();
            this.marginRightTxt = new System.Windows.Forms.TextBox();
            this.marginRightLb = new System.Windows.Forms.Label();
            this.marginTopTxt = new System.Windows.Forms.TextBox();
            this.marginTopLb = new System.Windows.Forms.Label();
            this.marginBottomTxt = new System.Windows.Forms.TextBox();
            this.marginBottomLb = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.fontPanel = new System.Windows.Forms.Panel();
            this.fontNameCb = new System.Windows.Forms.ComboBox();
            this.fontNameLb = new System.Windows.Forms.Label();
            this.fontSizeLb = new System.Windows.Forms.Label();
            this.fontSizeTxt = new System.Windows.Forms.TextBox();
            this.printerPanel = new System.Windows.Forms.Panel();
            this.printerCb = new System.Windows.Forms.ComboBox();
            this.printCopiesTxt = new System.Windows.Forms.TextBox();
            this.printerLb = new System.Windows.Forms.Label();
            this.printCopiesLb = new System.Windows.Forms.Label();
            this.printDuplexLb = new System.Windows.Forms.Label();
            this.printDuplexCb = new System.Windows.Forms.ComboBox();
            this.landscapeCb = new System.Windows.Forms.ComboBox();
            this.paperKindCb = new System.Windows.Forms.ComboBox();
            this.landscapeLb = new System.Windows.Forms.Label();
            this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.dokumentNamePanel = new System.Windows.Forms.Panel();
            this.extendedPanel.SuspendLayout();
            this.zusatzPanel.SuspendLayout();
            this.zusatzRasterPanel.SuspendLayout();
            this.zusatzAllowInTEuroPanel.SuspendLayout();
            this.zusatzKontenfremdbezeichnungPanel.SuspendLayout();
            this.zusatzLanguageCultureNamePanel.SuspendLayout();
            this.allgemeinPanel.SuspendLayout();
            this.printGroup.SuspendLayout();
            this.panel1.SuspendLayout();
            this.watermarkPanel.SuspendLayout();
            this.headerFooterPanel.SuspendLayout();
            this.marginsPanel.SuspendLayout();
            this.fontPanel.SuspendLayout();
            this.printerPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.dokumentNamePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // extendedPanel
            // 
            this.extendedPanel.Controls.Add(this.zusatzPanel);
            this.extendedPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.extendedPanel.Location = new System.Drawing.Point(0, 0);
            this.extendedPanel.Name = "extendedPanel";
            this.extendedPanel.Size = new System.Drawing.Size(410, 220);
            this.extendedPanel.TabIndex = 1;
            // 
            // zusatzPanel
            // 
            this.zusatzPanel.AutoSize = true;
            this.zusatzPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.zusatzPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.zusatzPanel.Controls.Add(this.zusatzRasterPanel);
            this.zusatzPanel.Controls.Add(this.zusatzAllowInTEuroPanel);
            this.zusatzPanel.Controls.Add(this.zusatzKontenfremdbezeichnungPanel);
            this.zusatzPanel.Controls.Add(this.zusatzLanguageCultureNamePanel);
            this.zusatzPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.zusatzPanel.Location = new System.Drawing.Point(0, 122);
            this.zusatzPanel.Name = "zusatzPanel";
            this.zusatzPanel.Size = new System.Drawing.Size(410, 98);
            this.zusatzPanel.TabIndex = 2;
            // 
            // zusatzRasterPanel
            // 
            this.zusatzRasterPanel.AutoSize = true;
            this.zusatzRasterPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.zusatzRasterPanel.Controls.Add(this.zusatzRasterChk);
            this.zusatzRasterPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.zusatzRasterPanel.Location = new System.Drawing.Point(1, 74);
            this.zusatzRasterPanel.Name = "zusatzRasterPanel";
            this.zusatzRasterPanel.Size = new System.Drawing.Size(408, 23);
            this.zusatzRasterPanel.TabIndex = 3;
            // 
            // zusatzRasterChk
            // 
            this.zusatzRasterChk.AutoSize = true;
            this.zusatzRasterChk.Location = new System.Drawing.Point(8, 3);
            this.zusatzRasterChk.Name = "zusatzRasterChk";
            this.zusatzRasterChk.Size = new System.Drawing.Size(57, 17);
            this.zusatzRasterChk.TabIndex = 0;
            this.zusatzRasterChk.Text = "Raster";
            this.zusatzRasterChk.UseVisualStyleBackColor = true;
            // 
            // zusatzAllowInTEuroPanel
            // 
            this.zusatzAllowInTEuroPanel.AutoSize = true;
            this.zusatzAllowInTEuroPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.zusatzAllowInTEuroPanel.Controls.Add(this.zusatzAllowInTEuroChk);
            this.zusatzAllowInTEuroPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.zusatzAllowInTEuroPanel.Location = new System.Drawing.Point(1, 51);
            this.zusatzAllowInTEuroPanel.Name = "zusatzAllowInTEuroPanel";
            this.zusatzAllowInTEuroPanel.Size = new System.Drawing.Size(408, 23);
            this.zusatzAllowInTEuroPanel.TabIndex = 2;
            // 
            // zusatzAllowInTEuroChk
            // 
            this.zusatzAllowInTEuroChk.AutoSize = true;
            this.zusatzAllowInTEuroChk.Location = new System.Drawing.Point(8, 3);
            this.zusatzAllowInTEuroChk.Name = "zusatzAllowInTEuroChk";
            this.zusatzAllowInTEuroChk.Size = new System.Drawing.Size(75, 17);
            this.zusatzAllowInTEuroChk.TabIndex = 0;
            this.zusatzAllowInTEuroChk.Text = "in TEURO";
            this.zusatzAllowInTEuroChk.UseVisualStyleBackColor = true;
            // 
            // zusatzKontenfremdbezeichnungPanel
            // 
            this.zusatzKontenfremdbezeichnungPanel.AutoSize = true;
            this.zusatzKontenfremdbezeichnungPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.zusatzKontenfremdbezeichnungPanel.Controls.Add(this.zusatzKontenfremdbezeichnungChk);
            this.zusatzKontenfremdbezeichnungPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.zusatzKontenfremdbezeichnungPanel.Location = new System.Drawing.Point(1, 28);
            this.zusatzKontenfremdbezeichnungPanel.Name = "zusatzKontenfremdbezeichnungPanel";
            this.zusatzKontenfremdbezeichnungPanel.Size = new System.Drawing.Size(408, 23);
            this.zusatzKontenfremdbezeichnungPanel.TabIndex = 1;
            // 
            // zusatzKontenfremdbezeichnungChk
            // 
            this.zusatzKontenfremdbezeichnungChk.AutoSize = true;
            this.zusatzKontenfremdbezeichnungChk.Location = new System.Drawing.Point(8, 3);
            this.zusatzKontenfremdbezeichnungChk.Name = "zusatzKontenfremdbezeichnungChk";
            this.zusatzKontenfremdbezeichnungChk.Size = new System.Drawing.Size(209, 17);
            this.zusatzKontenfremdbezeichnungChk.TabIndex = 0;
            this.zusatzKontenfremdbezeichnungChk.Text = "Konten Fremdbezeichnung verwenden";
            this.zusatzKontenfremdbezeichnungChk.UseVisualStyleBackColor = true;
            // 
            // zusatzLanguageCultureNamePanel
            // 
            this.zusatzLanguageCultureNamePanel.AutoSize = true;
            this.zusatzLanguageCultureNamePanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.zusatzLanguageCultureNamePanel.Controls.Add(this.zusatzLanguageCultureNameCb);
            this.zusatzLanguageCultureNamePanel.Controls.Add(this.zusatzLanguageCultureNameLb);
            this.zusatzLanguageCultureNamePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.zusatzLanguageCultureNamePanel.Location = new System.Drawing.Point(1, 1);
            this.zusatzLanguageCultureNamePanel.Name = "zusatzLanguageCultureNamePanel";
            this.zusatzLanguageCultureNamePanel.Size = new System.Drawing.Size(408, 27);
            this.zusatzLanguageCultureNamePanel.TabIndex = 0;
            // 
            // zusatzLanguageCultureNameCb
            // 
            this.zusatzLanguageCultureNameCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.zusatzLanguageCultureNameCb.FormattingEnabled = true;
            this.zusatzLanguageCultureNameCb.Location = new System.Drawing.Point(117, 3);
            this.zusatzLanguageCultureNameCb.Name = "zusatzLanguageCultureNameCb";
            this.zusatzLanguageCultureNameCb.Size = new System.Drawing.Size(272, 21);
            this.zusatzLanguageCultureNameCb.TabIndex = 1;
            // 
            // zusatzLanguageCultureNameLb
            // 
            this.zusatzLanguageCultureNameLb.AutoSize = true;
            this.zusatzLanguageCultureNameLb.Location = new System.Drawing.Point(5, 6);
            this.zusatzLanguageCultureNameLb.Name = "zusatzLanguageCultureNameLb";
            this.zusatzLanguageCultureNameLb.Size = new System.Drawing.Size(106, 13);
            this.zusatzLanguageCultureNameLb.TabIndex = 0;
            this.zusatzLanguageCultureNameLb.Text = "Sprache Auswertung";
            // 
            // allgemeinPanel
            // 
            this.allgemeinPanel.AutoScroll = true;
            this.allgemeinPanel.AutoSize = true;
            this.allgemeinPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.allgemeinPanel.Controls.Add(this.printGroup);
            this.allgemeinPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.allgemeinPanel.Location = new System.Drawing.Point(0, 220);
            this.allgemeinPanel.Name = "allgemeinPanel";
            this.allgemeinPanel.Size = new System.Drawing.Size(410, 289);
            this.allgemeinPanel.TabIndex = 0;
            // 
            // printGroup
            // 
            this.printGroup.AutoSize = true;
            this.printGroup.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.printGroup.Controls.Add(this.dokumentNamePanel);
            this.printGroup.Controls.Add(this.panel1);
            this.printGroup.Controls.Add(this.watermarkPanel);
            this.printGroup.Controls.Add(this.headerFooterPanel);
            this.printGroup.Controls.Add(this.marginsPanel);
            this.printGroup.Controls.Add(this.fontPanel);
            this.printGroup.Controls.Add(this.printerPanel);
            this.printGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.printGroup.Location = new System.Drawing.Point(0, 0);
            this.printGroup.Name = "printGroup";
            this.printGroup.Size = new System.Drawing.Size(410, 289);
            this.printGroup.TabIndex = 0;
            this.printGroup.TabStop = false;
            this.printGroup.Text = "Druckeinstellungen";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.headerFooterSameFontSizeChk);
            this.panel1.Controls.Add(this.headerFooterSameFontNameChk);
            this.panel1.Controls.Add(this.startSeitennummerierungTxt);
            this.panel1.Controls.Add(this.startSeitennummerierungLb);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(3, 204);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(404, 54);
            this.panel1.TabIndex = 5;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(1, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(82, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Dokumentname";
            // 
            // reportDokumentNameControl
            // 
            this.reportDokumentNameControl.Location = new System.Drawing.Point(89, 3);
            this.reportDokumentNameControl.Name = "reportDokumentNameControl";
            this.reportDokumentNameControl.Size = new System.Drawing.Size(296, 24);
            this.reportDokumentNameControl.TabIndex = 6;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(82, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Kopf-/Fußzeilen";
            // 
            // headerFooterSameFontSizeChk
            // 
            this.headerFooterSameFontSizeChk.AutoSize = true;
            this.headerFooterSameFontSizeChk.Location = new System.Drawing.Point(202, 6);
            this.headerFooterSameFontSizeChk.Name = "headerFooterSameFontSizeChk";
            this.headerFooterSameFontSizeChk.Size = new System.Drawing.Size(120, 17);
            this.headerFooterSameFontSizeChk.TabIndex = 2;
            this.headerFooterSameFontSizeChk.Text = "gleiche Schriftgröße";
            this.headerFooterSameFontSizeChk.UseVisualStyleBackColor = true;
            // 
            // headerFooterSameFontNameChk
            // 
            this.headerFooterSameFontNameChk.AutoSize = true;
            this.headerFooterSameFontNameChk.Location = new System.Drawing.Point(91, 6);
            this.headerFooterSameFontNameChk.Name = "headerFooterSameFontNameChk";
            this.headerFooterSameFontNameChk.Size = new System.Drawing.Size(105, 17);
            this.headerFooterSameFontNameChk.TabIndex = 1;
            this.headerFooterSameFontNameChk.Text = "gleiche Schriftart";
            this.headerFooterSameFontNameChk.UseVisualStyleBackColor = true;
            // 
            // startSeitennummerierungTxt
            // 
            this.startSeitennummerierungTxt.Location = new System.Drawing.Point(259, 29);
            this.startSeitennummerierungTxt.Name = "startSeitennummerierungTxt";
            this.startSeitennummerierungTxt.Size = new System.Drawing.Size(45, 20);
            this.startSeitennummerierungTxt.TabIndex = 4;
            // 
            // startSeitennummerierungLb
            // 
            this.startSeitennummerierungLb.AutoSize = true;
            this.startSeitennummerierungLb.Location = new System.Drawing.Point(88, 32);
            this.startSeitennummerierungLb.Name = "startSeitennummerierungLb";
            this.startSeitennummerierungLb.Size = new System.Drawing.Size(165, 13);
            this.startSeitennummerierungLb.TabIndex = 3;
            this.startSeitennummerierungLb.Text = "Nummerierung beginnen mit Seite";
            // 
            // watermarkPanel
            // 
            this.watermarkPanel.Controls.Add(this.watermarkComboBox);
            this.watermarkPanel.Controls.Add(this.watermarkLb);
            this.watermarkPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.watermarkPanel.Location = new System.Drawing.Point(3, 177);
            this.watermarkPanel.Name = "watermarkPanel";
            this.watermarkPanel.Size = new System.Drawing.Size(404, 27);
            this.watermarkPanel.TabIndex = 3;
            // 
            // watermarkComboBox
            // 
            this.watermarkComboBox.FormattingEnabled = true;
            this.watermarkComboBox.Items.AddRange(new object[] {
            "ENTWURF",
            "KOPIE",
            "nur für die Akten",
            "vorläufige Bilanz",
            "vorläufige Gewinnermittlung"});
            this.watermarkComboBox.Location = new System.Drawing.Point(89, 3);
            this.watermarkComboBox.Name = "watermarkComboBox";
            this.watermarkComboBox.Size = new System.Drawing.Size(298, 21);
            this.watermarkComboBox.TabIndex = 3;
            // 
            // watermarkLb
            // 
            this.watermarkLb.AutoSize = true;
            this.watermarkLb.Location = new System.Drawing.Point(3, 6);
            this.watermarkLb.Name = "watermarkLb";
            this.watermarkLb.Size = new System.Drawing.Size(80, 13);
            this.watermarkLb.TabIndex = 2;
            this.watermarkLb.Text = "Wasserzeichen";
            // 
            // headerFooterPanel
            // 
            this.headerFooterPanel.Controls.Add(this.headerIdCb);
            this.headerFooterPanel.Controls.Add(this.footerIdCb);
            this.headerFooterPanel.Controls.Add(this.headerIdLb);
            this.headerFooterPanel.Controls.Add(this.footerIdLb);
            this.headerFooterPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.headerFooterPanel.Location = new System.Drawing.Point(3, 123);
            this.headerFooterPanel.Name = "headerFooterPanel";
            this.headerFooterPanel.Size = new System.Drawing.Size(404, 54);
            this.headerFooterPanel.TabIndex = 3;
            // 
            // headerIdCb
            // 
            this.headerIdCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.headerIdCb.FormattingEnabled = true;
            this.headerIdCb.Location = new System.Drawing.Point(89, 3);
            this.headerIdCb.Name = "headerIdCb";
            this.headerIdCb.Size = new System.Drawing.Size(298, 21);
            this.headerIdCb.TabIndex = 1;
            // 
            // footerIdCb
            // 
            this.footerIdCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.footerIdCb.FormattingEnabled = true;
            this.footerIdCb.Location = new System.Drawing.Point(89, 30);
            this.footerIdCb.Name = "footerIdCb";
            this.footerIdCb.Size = new System.Drawing.Size(298, 21);
            this.footerIdCb.TabIndex = 3;
            // 
            // headerIdLb
            // 
            this.headerIdLb.AutoSize = true;
            this.headerIdLb.Location = new System.Drawing.Point(3, 6);
            this.headerIdLb.Name = "headerIdLb";
            this.headerIdLb.Size = new System.Drawing.Size(50, 13);
            this.headerIdLb.TabIndex = 0;
            this.headerIdLb.Text = "Kopfzeile";
            // 
            // footerIdLb
            // 
            this.footerIdLb.AutoSize = true;
            this.footerIdLb.Location = new System.Drawing.Point(3, 33);
            this.footerIdLb.Name = "footerIdLb";
            this.footerIdLb.Size = new System.Drawing.Size(46, 13);
            this.footerIdLb.TabIndex = 2;
            this.footerIdLb.Text = "Fußzeile";
            // 
            // marginsPanel
            // 
            this.marginsPanel.Controls.Add(this.marginLeftTxt);
            this.marginsPanel.Controls.Add(this.marginsLb);
            this.marginsPanel.Controls.Add(this.marginLeftLb);
            this.marginsPanel.Controls.Add(this.marginRightTxt);
            this.marginsPanel.Controls.Add(this.marginRightLb);
            this.marginsPanel.Controls.Add(this.marginTopTxt);
            this.marginsPanel.Controls.Add(this.marginTopLb);
            this.marginsPanel.Controls.Add(this.marginBottomTxt);
            this.marginsPanel.Controls.Add(this.marginBottomLb);
            this.marginsPanel.Controls.Add(this.label5);
            this.marginsPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.marginsPanel.Location = new System.Drawing.Point(3, 97);
            this.marginsPanel.Name = "marginsPanel";
            this.marginsPanel.Size = new System.Drawing.Size(404, 26);
            this.marginsPanel.TabIndex = 2;
            // 
            // marginLeftTxt
            // 
            this.marginLeftTxt.Location = new System.Drawing.Point(121, 3);
            this.marginLeftTxt.Name = "marginLeftTxt";
            this.marginLeftTxt.Size = new System.Drawing.Size(25, 20);
            this.marginLeftTxt.TabIndex = 2;
            // 
            // marginsLb
            // 
            this.marginsLb.AutoSize = true;
            this.marginsLb.Location = new System.Drawing.Point(3, 6);
            this.marginsLb.Name = "marginsLb";
            this.marginsLb.Size = new System.Drawing.Size(67, 13);
            this.marginsLb.TabIndex = 0;
            this.marginsLb.Text = "Seitenränder";
            // 
            // marginLeftLb
            // 
            this.marginLeftLb.AutoSize = true;
            this.marginLeftLb.Location = new System.Drawing.Point(86, 6);
            this.marginLeftLb.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.marginLeftLb.Name = "marginLeftLb";
            this.marginLeftLb.Size = new System.Drawing.Size(32, 13);
            this.marginLeftLb.TabIndex = 1;
            this.marginLeftLb.Text = "Links";
            // 
            // marginRightTxt
            // 
            this.marginRightTxt.Location = new System.Drawing.Point(196, 3);
            this.marginRightTxt.Name = "marginRightTxt";
            this.marginRightTxt.Size = new System.Drawing.Size(25, 20);
            this.marginRightTxt.TabIndex = 4;
            // 
            // marginRightLb
            // 
            this.marginRightLb.AutoSize = true;
            this.marginRightLb.Location = new System.Drawing.Point(152, 6);
            this.marginRightLb.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.marginRightLb.Name = "marginRightLb";
            this.marginRightLb.Size = new System.Drawing.Size(41, 13);
            this.marginRightLb.TabIndex = 3;
            this.marginRightLb.Text = "Rechts";
            // 
            // marginTopTxt
            // 
            this.marginTopTxt.Location = new System.Drawing.Point(263, 3);
            this.marginTopTxt.Name = "marginTopTxt";
            this.marginTopTxt.Size = new System.Drawing.Size(25, 20);
            this.marginTopTxt.TabIndex = 6;
            // 
            // marginTopLb
            // 
            this.marginTopLb.AutoSize = true;
            this.marginTopLb.Location = new System.Drawing.Point(227, 6);
            this.marginTopLb.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.marginTopLb.Name = "marginTopLb";
            this.marginTopLb.Size = new System.Drawing.Size(33, 13);
            this.marginTopLb.TabIndex = 5;
            this.marginTopLb.Text = "Oben";
            // 
            // marginBottomTxt
            // 
            this.marginBottomTxt.Location = new System.Drawing.Point(333, 3);
            this.marginBottomTxt.Name = "marginBottomTxt";
            this.marginBottomTxt.Size = new System.Drawing.Size(25, 20);
            this.marginBottomTxt.TabIndex = 8;
            // 
            // marginBottomLb
            // 
            this.marginBottomLb.AutoSize = true;
            this.marginBottomLb.Location = new System.Drawing.Point(294, 6);
            this.marginBottomLb.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.marginBottomLb.Name = "marginBottomLb";
            this.marginBottomLb.Size = new System.Drawing.Size(36, 13);
            this.marginBottomLb.TabIndex = 7;
            this.marginBottomLb.Text = "Unten";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(364, 6);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(23, 13);
            this.label5.TabIndex = 9;
            this.label5.Text = "mm";
            // 
            // fontPanel
            // 
            this.fontPanel.Controls.Add(this.fontNameCb);
            this.fontPanel.Controls.Add(this.fontNameLb);
            this.fontPanel.Controls.Add(this.fontSizeLb);
            this.fontPanel.Controls.Add(this.fontSizeTxt);
            this.fontPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.fontPanel.Location = new System.Drawing.Point(3, 70);
            this.fontPanel.Name = "fontPanel";
            this.fontPanel.Size = new System.Drawing.Size(404, 27);
            this.fontPanel.TabIndex = 1;
            // 
            // fontNameCb
            // 
            this.fontNameCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.fontNameCb.FormattingEnabled = true;
            this.fontNameCb.Location = new System.Drawing.Point(89, 3);
            this.fontNameCb.Name = "fontNameCb";
            this.fontNameCb.Size = new System.Drawing.Size(200, 21);
            this.fontNameCb.TabIndex = 1;
            this.fontNameCb.SelectionChangeCommitted += new System.EventHandler(this.cbs_SelectionChangeCommitted);
            // 
            // fontNameLb
            // 
            this.fontNameLb.AutoSize = true;
            this.fontNameLb.Location = new System.Drawing.Point(3, 6);
            this.fontNameLb.Name = "fontNameLb";
            this.fontNameLb.Size = new System.Drawing.Size(65, 13);
            this.fontNameLb.TabIndex = 0;
            this.fontNameLb.Text = "Zeichensatz";
            // 
            // fontSizeLb
            // 
            this.fontSizeLb.AutoSize = true;
            this.fontSizeLb.Location = new System.Drawing.Point(295, 6);
            this.fontSizeLb.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.fontSizeLb.Name = "fontSizeLb";
            this.fontSizeLb.Size = new System.Drawing.Size(64, 13);
            this.fontSizeLb.TabIndex = 2;
            this.fontSizeLb.Text = "Schriftgröße";
            // 
            // fontSizeTxt
            // 
            this.fontSizeTxt.Location = new System.Drawing.Point(362, 3);
            this.fontSizeTxt.Name = "fontSizeTxt";
            this.fontSizeTxt.Size = new System.Drawing.Size(25, 20);
            this.fontSizeTxt.TabIndex = 3;
            // 
            // printerPanel
            // 
            this.printerPanel.Controls.Add(this.printerCb);
            this.printerPanel.Controls.Add(this.printCopiesTxt);
            this.printerPanel.Controls.Add(this.printerLb);
            this.printerPanel.Controls.Add(this.printCopiesLb);
            this.printerPanel.Controls.Add(this.printDuplexLb);
            this.printerPanel.Controls.Add(this.printDuplexCb);
            this.printerPanel.Controls.Add(this.landscapeCb);
            this.printerPanel.Controls.Add(this.paperKindCb);
            this.printerPanel.Controls.Add(this.landscapeLb);
            this.printerPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.printerPanel.Location = new System.Drawing.Point(3, 16);
            this.printerPanel.Name = "printerPanel";
            this.printerPanel.Size = new System.Drawing.Size(404, 54);
            this.printerPanel.TabIndex = 0;
            // 
            // printerCb
            // 
            this.printerCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.printerCb.DropDownWidth = 250;
            this.printerCb.FormattingEnabled = true;
            this.printerCb.Location = new System.Drawing.Point(89, 3);
            this.printerCb.Name = "printerCb";
            this.printerCb.Size = new System.Drawing.Size(144, 21);
            this.printerCb.TabIndex = 1;
            this.printerCb.SelectedIndexChanged += new System.EventHandler(this.printerCb_SelectedIndexChanged);
            this.printerCb.SelectionChangeCommitted += new System.EventHandler(this.cbs_SelectionChangeCommitted);
            // 
            // printCopiesTxt
            // 
            this.printCopiesTxt.Location = new System.Drawing.Point(362, 30);
            this.printCopiesTxt.Name = "printCopiesTxt";
            this.printCopiesTxt.Size = new System.Drawing.Size(25, 20);
            this.printCopiesTxt.TabIndex = 8;
            // 
            // printerLb
            // 
            this.printerLb.AutoSize = true;
            this.printerLb.Location = new System.Drawing.Point(3, 6);
            this.printerLb.Name = "printerLb";
            this.printerLb.Size = new System.Drawing.Size(45, 13);
            this.printerLb.TabIndex = 0;
            this.printerLb.Text = "Drucker";
            // 
            // printCopiesLb
            // 
            this.printCopiesLb.AutoSize = true;
            this.printCopiesLb.Location = new System.Drawing.Point(266, 33);
            this.printCopiesLb.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.printCopiesLb.Name = "printCopiesLb";
            this.printCopiesLb.Size = new System.Drawing.Size(93, 13);
            this.printCopiesLb.TabIndex = 7;
            this.printCopiesLb.Text = "Anzahl Ausdrucke";
            // 
            // printDuplexLb
            // 
            this.printDuplexLb.AutoSize = true;
            this.printDuplexLb.Location = new System.Drawing.Point(239, 6);
            this.printDuplexLb.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.printDuplexLb.Name = "printDuplexLb";
            this.printDuplexLb.Size = new System.Drawing.Size(40, 13);
            this.printDuplexLb.TabIndex = 2;
            this.printDuplexLb.Text = "Duplex";
            // 
            // printDuplexCb
            // 
            this.printDuplexCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.printDuplexCb.DropDownWidth = 200;
            this.printDuplexCb.FormattingEnabled = true;
            this.printDuplexCb.Location = new System.Drawing.Point(282, 3);
            this.printDuplexCb.Name = "printDuplexCb";
            this.printDuplexCb.Size = new System.Drawing.Size(105, 21);
            this.printDuplexCb.TabIndex = 3;
            this.printDuplexCb.SelectionChangeCommitted += new System.EventHandler(this.cbs_SelectionChangeCommitted);
            // 
            // landscapeCb
            // 
            this.landscapeCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.landscapeCb.FormattingEnabled = true;
            this.landscapeCb.Location = new System.Drawing.Point(141, 30);
            this.landscapeCb.Name = "landscapeCb";
            this.landscapeCb.Size = new System.Drawing.Size(119, 21);
            this.landscapeCb.TabIndex = 6;
            this.landscapeCb.SelectionChangeCommitted += new System.EventHandler(this.cbs_SelectionChangeCommitted);
            // 
            // paperKindCb
            // 
            this.paperKindCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.paperKindCb.FormattingEnabled = true;
            this.paperKindCb.Location = new System.Drawing.Point(89, 30);
            this.paperKindCb.Name = "paperKindCb";
            this.paperKindCb.Size = new System.Drawing.Size(46, 21);
            this.paperKindCb.TabIndex = 5;
            this.paperKindCb.SelectionChangeCommitted += new System.EventHandler(this.cbs_SelectionChangeCommitted);
            // 
            // landscapeLb
            // 
            this.landscapeLb.AutoSize = true;
            this.landscapeLb.Location = new System.Drawing.Point(3, 33);
            this.landscapeLb.Name = "landscapeLb";
            this.landscapeLb.Size = new System.Drawing.Size(39, 13);
            this.landscapeLb.TabIndex = 4;
            this.landscapeLb.Text = "Format";
            // 
            // bindingSource
            // 
            this.bindingSource.DataSource = typeof(ReportSettingsBase);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            this.errorProvider.DataSource = this.bindingSource;
            // 
            // dokumentNamePanel
            // 
            this.dokumentNamePanel.Controls.Add(this.label2);
            this.dokumentNamePanel.Controls.Add(this.reportDokumentNameControl);
            this.dokumentNamePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.dokumentNamePanel.Location = new System.Drawing.Point(3, 258);
            this.dokumentNamePanel.Name = "dokumentNamePanel";
            this.dokumentNamePanel.Size = new System.Drawing.Size(404, 28);
            this.dokumentNamePanel.TabIndex = 7;
            // 
            // BaseReportControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.extendedPanel);
            this.Controls.Add(this.allgemeinPanel);
            this.ForeColor = System.Drawing.SystemColors.WindowText;
            this.Name = "BaseReportControl";
            this.Size = new System.Drawing.Size(410, 509);
            this.extendedPanel.ResumeLayout(false);
            this.extendedPanel.PerformLayout();
            this.zusatzPanel.ResumeLayout(false);
            this.zusatzPanel.PerformLayout();
            this.zusatzRasterPanel.ResumeLayout(false);
            this.zusatzRasterPanel.PerformLayout();
            this.zusatzAllowInTEuroPanel.ResumeLayout(false);
            this.zusatzAllowInTEuroPanel.PerformLayout();
            this.zusatzKontenfremdbezeichnungPanel.ResumeLayout(false);
            this.zusatzKontenfremdbezeichnungPanel.PerformLayout();
            this.zusatzLanguageCultureNamePanel.ResumeLayout(false);
            this.zusatzLanguageCultureNamePanel.PerformLayout();
            this.allgemeinPanel.ResumeLayout(false);
            this.allgemeinPanel.PerformLayout();
            this.printGroup.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.watermarkPanel.ResumeLayout(false);
            this.watermarkPanel.PerformLayout();
            this.headerFooterPanel.ResumeLayout(false);
            this.headerFooterPanel.PerformLayout();
            this.marginsPanel.ResumeLayout(false);
            this.marginsPanel.PerformLayout();
            this.fontPanel.ResumeLayout(false);
            this.fontPanel.PerformLayout();
            this.printerPanel.ResumeLayout(false);
            this.printerPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.dokumentNamePanel.ResumeLayout(false);
            this.dokumentNamePanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Panel extendedPanel;
        private Panel allgemeinPanel;
        private GroupBox printGroup;
        private Label marginBottomLb;
        private TextBox marginBottomTxt;
        private Label marginTopLb;
        private TextBox marginTopTxt;
        private Label marginRightLb;
        private TextBox marginRightTxt;
        private Label marginLeftLb;
        private TextBox marginLeftTxt;
        private Label marginsLb;
        private TextBox fontSizeTxt;
        private Label fontSizeLb;
        private Label fontNameLb;
        private ComboBox fontNameCb;
        private ComboBox landscapeCb;
        private Label landscapeLb;
        private ComboBox paperKindCb;
        private Label printerLb;
        private ComboBox printerCb;
        private BindingSource bindingSource;
        private Label label5;
        private Label footerIdLb;
        private Label headerIdLb;
        private ComboBox footerIdCb;
        private ComboBox headerIdCb;
        private CheckBox headerFooterSameFontNameChk;
        private ErrorProvider errorProvider;
        private Label startSeitennummerierungLb;
        private TextBox startSeitennummerierungTxt;
        private ComboBox printDuplexCb;
        private Label printDuplexLb;
        private Label printCopiesLb;
        private TextBox printCopiesTxt;
        private Panel panel1;
        private Panel headerFooterPanel;
        private Panel marginsPanel;
        private Panel fontPanel;
        private Panel printerPanel;
        private Panel watermarkPanel;
        private Label watermarkLb;
        private ComboBox watermarkComboBox;
        private CheckBox headerFooterSameFontSizeChk;
        private Common.Controls.VisualStylePanel zusatzPanel;
        private CheckBox zusatzAllowInTEuroChk;
        private Panel zusatzLanguageCultureNamePanel;
        private ComboBox zusatzLanguageCultureNameCb;
        private Label zusatzLanguageCultureNameLb;
        private Panel zusatzAllowInTEuroPanel;
        private Panel zusatzRasterPanel;
        private CheckBox zusatzRasterChk;
        private Panel zusatzKontenfremdbezeichnungPanel;
        private CheckBox zusatzKontenfremdbezeichnungChk;
        private Label label1;
        private ReportDokumentNameControl reportDokumentNameControl;
        private Label label2;
        private Panel dokumentNamePanel;
    }
}
