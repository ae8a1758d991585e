namespace Vallalia.Rechnungswesen.Kassenbuch
{
    partial class TeilbewegungenDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TeilbewegungenDialog));
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.restbetragSumTextBox = new System.Windows.Forms.TextBox();
            this.aufteilungSumTextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.betragSumTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.datumSumTextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.kontoSumTextBox = new System.Windows.Forms.TextBox();
            this.cancelButton = new System.Windows.Forms.Button();
            this.saveButton = new System.Windows.Forms.Button();
            this.buchungLabel = new System.Windows.Forms.Label();
            this.divider1 = new Vallalia.Common.Controls.Divider();
            this.divider2 = new Vallalia.Common.Controls.Divider();
            this.aufteilungLabel = new System.Windows.Forms.Label();
            this.solmerexTextBox = new System.Windows.Forms.TextBox();
            this.solmerexLabel = new System.Windows.Forms.Label();
            this.textTextBox = new System.Windows.Forms.TextBox();
            this.textLabel = new System.Windows.Forms.Label();
            this.kontoTextBox = new System.Windows.Forms.TextBox();
            this.kontoLabel = new System.Windows.Forms.Label();
            this.stsTextBox = new System.Windows.Forms.TextBox();
            this.stsLabel = new System.Windows.Forms.Label();
            this.eaTextBox = new System.Windows.Forms.TextBox();
            this.eaLabel = new System.Windows.Forms.Label();
            this.betragTextBox = new System.Windows.Forms.TextBox();
            this.betargLabel = new System.Windows.Forms.Label();
            this.buchungGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.delBuchungMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.label9 = new System.Windows.Forms.Label();
            this.eingabePanel = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.textbausteinLabel = new System.Windows.Forms.Label();
            this.ktrTextBox = new System.Windows.Forms.TextBox();
            this.ktrLabel = new System.Windows.Forms.Label();
            this.belegLabel = new System.Windows.Forms.Label();
            this.zaehlerTextBox = new System.Windows.Forms.TextBox();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.statusLabel = new System.Windows.Forms.Label();
            this.belegTextBox = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.buchungGrid)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            this.eingabePanel.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(145, 87);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(62, 13);
            this.label5.TabIndex = 9;
            this.label5.Text = "Restbetrag:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(145, 61);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(57, 13);
            this.label4.TabIndex = 7;
            this.label4.Text = "Aufteilung:";
            // 
            // restbetragSumTextBox
            // 
            this.restbetragSumTextBox.Location = new System.Drawing.Point(223, 84);
            this.restbetragSumTextBox.Name = "restbetragSumTextBox";
            this.restbetragSumTextBox.ReadOnly = true;
            this.restbetragSumTextBox.Size = new System.Drawing.Size(80, 20);
            this.restbetragSumTextBox.TabIndex = 10;
            this.restbetragSumTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // aufteilungSumTextBox
            // 
            this.aufteilungSumTextBox.Location = new System.Drawing.Point(223, 58);
            this.aufteilungSumTextBox.Name = "aufteilungSumTextBox";
            this.aufteilungSumTextBox.ReadOnly = true;
            this.aufteilungSumTextBox.Size = new System.Drawing.Size(80, 20);
            this.aufteilungSumTextBox.TabIndex = 8;
            this.aufteilungSumTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 61);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(41, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "Betrag:";
            // 
            // betragSumTextBox
            // 
            this.betragSumTextBox.Location = new System.Drawing.Point(59, 58);
            this.betragSumTextBox.Name = "betragSumTextBox";
            this.betragSumTextBox.ReadOnly = true;
            this.betragSumTextBox.Size = new System.Drawing.Size(80, 20);
            this.betragSumTextBox.TabIndex = 6;
            this.betragSumTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 35);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Datum:";
            // 
            // datumSumTextBox
            // 
            this.datumSumTextBox.Location = new System.Drawing.Point(59, 32);
            this.datumSumTextBox.Name = "datumSumTextBox";
            this.datumSumTextBox.ReadOnly = true;
            this.datumSumTextBox.Size = new System.Drawing.Size(80, 20);
            this.datumSumTextBox.TabIndex = 2;
            this.datumSumTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(145, 35);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Kassenkonto:";
            // 
            // kontoSumTextBox
            // 
            this.kontoSumTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kontoSumTextBox.Location = new System.Drawing.Point(223, 32);
            this.kontoSumTextBox.Name = "kontoSumTextBox";
            this.kontoSumTextBox.ReadOnly = true;
            this.kontoSumTextBox.Size = new System.Drawing.Size(349, 20);
            this.kontoSumTextBox.TabIndex = 4;
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(497, 427);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 16;
            this.cancelButton.Text = "Abbre&chen";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // saveButton
            // 
            this.saveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.saveButton.Location = new System.Drawing.Point(406, 427);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(85, 23);
            this.saveButton.TabIndex = 15;
            this.saveButton.Text = "Ü&bernehmen";
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // buchungLabel
            // 
            this.buchungLabel.AutoSize = true;
            this.buchungLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buchungLabel.Location = new System.Drawing.Point(12, 9);
            this.buchungLabel.Name = "buchungLabel";
            this.buchungLabel.Size = new System.Drawing.Size(108, 13);
            this.buchungLabel.TabIndex = 0;
            this.buchungLabel.Text = "Eingangsbuchung";
            // 
            // divider1
            // 
            this.divider1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.divider1.Location = new System.Drawing.Point(15, 25);
            this.divider1.Name = "divider1";
            this.divider1.Size = new System.Drawing.Size(557, 1);
            this.divider1.TabIndex = 0;
            // 
            // divider2
            // 
            this.divider2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.divider2.Location = new System.Drawing.Point(15, 123);
            this.divider2.Name = "divider2";
            this.divider2.Size = new System.Drawing.Size(557, 1);
            this.divider2.TabIndex = 0;
            // 
            // aufteilungLabel
            // 
            this.aufteilungLabel.AutoSize = true;
            this.aufteilungLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.aufteilungLabel.Location = new System.Drawing.Point(12, 107);
            this.aufteilungLabel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.aufteilungLabel.Name = "aufteilungLabel";
            this.aufteilungLabel.Size = new System.Drawing.Size(64, 13);
            this.aufteilungLabel.TabIndex = 11;
            this.aufteilungLabel.Text = "Aufteilung";
            // 
            // solmerexTextBox
            // 
            this.solmerexTextBox.Location = new System.Drawing.Point(264, 19);
            this.solmerexTextBox.Name = "solmerexTextBox";
            this.solmerexTextBox.Size = new System.Drawing.Size(55, 20);
            this.solmerexTextBox.TabIndex = 11;
            this.solmerexTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.solmerexTextBox.Click += new System.EventHandler(this.Textbox_Enter);
            this.solmerexTextBox.Enter += new System.EventHandler(this.Textbox_Enter);
            this.solmerexTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // solmerexLabel
            // 
            this.solmerexLabel.AutoSize = true;
            this.solmerexLabel.Location = new System.Drawing.Point(261, 3);
            this.solmerexLabel.Name = "solmerexLabel";
            this.solmerexLabel.Size = new System.Drawing.Size(51, 13);
            this.solmerexLabel.TabIndex = 10;
            this.solmerexLabel.Text = "Kostenst.";
            // 
            // textTextBox
            // 
            this.textTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textTextBox.Location = new System.Drawing.Point(386, 19);
            this.textTextBox.Name = "textTextBox";
            this.textTextBox.Size = new System.Drawing.Size(177, 20);
            this.textTextBox.TabIndex = 15;
            this.textTextBox.Click += new System.EventHandler(this.Textbox_Enter);
            this.textTextBox.Enter += new System.EventHandler(this.Textbox_Enter);
            this.textTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // textLabel
            // 
            this.textLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textLabel.AutoSize = true;
            this.textLabel.Location = new System.Drawing.Point(383, 3);
            this.textLabel.Name = "textLabel";
            this.textLabel.Size = new System.Drawing.Size(28, 13);
            this.textLabel.TabIndex = 14;
            this.textLabel.Text = "Text";
            // 
            // kontoTextBox
            // 
            this.kontoTextBox.Location = new System.Drawing.Point(203, 19);
            this.kontoTextBox.Name = "kontoTextBox";
            this.kontoTextBox.Size = new System.Drawing.Size(55, 20);
            this.kontoTextBox.TabIndex = 9;
            this.kontoTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.kontoTextBox.Click += new System.EventHandler(this.Textbox_Enter);
            this.kontoTextBox.Enter += new System.EventHandler(this.Textbox_Enter);
            this.kontoTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // kontoLabel
            // 
            this.kontoLabel.AutoSize = true;
            this.kontoLabel.Location = new System.Drawing.Point(200, 3);
            this.kontoLabel.Name = "kontoLabel";
            this.kontoLabel.Size = new System.Drawing.Size(35, 13);
            this.kontoLabel.TabIndex = 8;
            this.kontoLabel.Text = "Konto";
            // 
            // stsTextBox
            // 
            this.stsTextBox.Location = new System.Drawing.Point(162, 19);
            this.stsTextBox.MaxLength = 2;
            this.stsTextBox.Name = "stsTextBox";
            this.stsTextBox.Size = new System.Drawing.Size(35, 20);
            this.stsTextBox.TabIndex = 7;
            this.stsTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.stsTextBox.Click += new System.EventHandler(this.Textbox_Enter);
            this.stsTextBox.Enter += new System.EventHandler(this.Textbox_Enter);
            this.stsTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // stsLabel
            // 
            this.stsLabel.AutoSize = true;
            this.stsLabel.Location = new System.Drawing.Point(159, 3);
            this.stsLabel.Name = "stsLabel";
            this.stsLabel.Size = new System.Drawing.Size(41, 13);
            this.stsLabel.TabIndex = 6;
            this.stsLabel.Text = "StSchl.";
            // 
            // eaTextBox
            // 
            this.eaTextBox.Location = new System.Drawing.Point(133, 19);
            this.eaTextBox.Name = "eaTextBox";
            this.eaTextBox.ReadOnly = true;
            this.eaTextBox.Size = new System.Drawing.Size(23, 20);
            this.eaTextBox.TabIndex = 5;
            this.eaTextBox.TabStop = false;
            this.eaTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // eaLabel
            // 
            this.eaLabel.AutoSize = true;
            this.eaLabel.Location = new System.Drawing.Point(130, 3);
            this.eaLabel.Name = "eaLabel";
            this.eaLabel.Size = new System.Drawing.Size(26, 13);
            this.eaLabel.TabIndex = 4;
            this.eaLabel.Text = "E/A";
            // 
            // betragTextBox
            // 
            this.betragTextBox.Location = new System.Drawing.Point(47, 19);
            this.betragTextBox.Name = "betragTextBox";
            this.betragTextBox.Size = new System.Drawing.Size(80, 20);
            this.betragTextBox.TabIndex = 3;
            this.betragTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.betragTextBox.Click += new System.EventHandler(this.Textbox_Enter);
            this.betragTextBox.Enter += new System.EventHandler(this.Textbox_Enter);
            this.betragTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // betargLabel
            // 
            this.betargLabel.AutoSize = true;
            this.betargLabel.Location = new System.Drawing.Point(44, 3);
            this.betargLabel.Name = "betargLabel";
            this.betargLabel.Size = new System.Drawing.Size(38, 13);
            this.betargLabel.TabIndex = 2;
            this.betargLabel.Text = "Betrag";
            // 
            // buchungGrid
            // 
            this.buchungGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.buchungGrid.AllowEditing = false;
            this.buchungGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.buchungGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.buchungGrid.AutoGenerateColumns = false;
            this.buchungGrid.AutoResize = false;
            this.buchungGrid.ColumnInfo = resources.GetString("buchungGrid.ColumnInfo");
            this.buchungGrid.ContextMenuStrip = this.contextMenuStrip;
            this.buchungGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.buchungGrid.ExtendLastCol = true;
            this.buchungGrid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.buchungGrid.HighLight = C1.Win.C1FlexGrid.HighLightEnum.WithFocus;
            this.buchungGrid.Location = new System.Drawing.Point(15, 175);
            this.buchungGrid.Name = "buchungGrid";
            this.buchungGrid.ReselectWithRightMouse = true;
            this.buchungGrid.Rows.Count = 1;
            this.buchungGrid.Rows.DefaultSize = 17;
            this.buchungGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.buchungGrid.Size = new System.Drawing.Size(557, 246);
            this.buchungGrid.StyleInfo = resources.GetString("buchungGrid.StyleInfo");
            this.buchungGrid.TabIndex = 13;
            this.buchungGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.buchungGrid_MouseDoubleClick);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.delBuchungMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(167, 26);
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // delBuchungMenuItem
            // 
            this.delBuchungMenuItem.Image = global::Vallalia.Rechnungswesen.Images.doc_delete;
            this.delBuchungMenuItem.Name = "delBuchungMenuItem";
            this.delBuchungMenuItem.Size = new System.Drawing.Size(166, 22);
            this.delBuchungMenuItem.Text = "Buchung löschen";
            this.delBuchungMenuItem.Click += new System.EventHandler(this.delBuchungMenuItem_Click);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(139, 133);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(26, 13);
            this.label9.TabIndex = 20;
            this.label9.Text = "E/A";
            // 
            // eingabePanel
            // 
            this.eingabePanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.eingabePanel.Controls.Add(this.panel1);
            this.eingabePanel.Controls.Add(this.ktrTextBox);
            this.eingabePanel.Controls.Add(this.ktrLabel);
            this.eingabePanel.Controls.Add(this.belegLabel);
            this.eingabePanel.Controls.Add(this.zaehlerTextBox);
            this.eingabePanel.Controls.Add(this.solmerexTextBox);
            this.eingabePanel.Controls.Add(this.betargLabel);
            this.eingabePanel.Controls.Add(this.solmerexLabel);
            this.eingabePanel.Controls.Add(this.betragTextBox);
            this.eingabePanel.Controls.Add(this.textTextBox);
            this.eingabePanel.Controls.Add(this.eaLabel);
            this.eingabePanel.Controls.Add(this.textLabel);
            this.eingabePanel.Controls.Add(this.eaTextBox);
            this.eingabePanel.Controls.Add(this.kontoTextBox);
            this.eingabePanel.Controls.Add(this.stsLabel);
            this.eingabePanel.Controls.Add(this.kontoLabel);
            this.eingabePanel.Controls.Add(this.stsTextBox);
            this.eingabePanel.Location = new System.Drawing.Point(9, 127);
            this.eingabePanel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this.eingabePanel.Name = "eingabePanel";
            this.eingabePanel.Size = new System.Drawing.Size(566, 42);
            this.eingabePanel.TabIndex = 12;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.textbausteinLabel);
            this.panel1.Location = new System.Drawing.Point(414, 3);
            this.panel1.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(149, 15);
            this.panel1.TabIndex = 16;
            // 
            // textbausteinLabel
            // 
            this.textbausteinLabel.AutoSize = true;
            this.textbausteinLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textbausteinLabel.Dock = System.Windows.Forms.DockStyle.Right;
            this.textbausteinLabel.ForeColor = System.Drawing.Color.Red;
            this.textbausteinLabel.Location = new System.Drawing.Point(31, 0);
            this.textbausteinLabel.Name = "textbausteinLabel";
            this.textbausteinLabel.Size = new System.Drawing.Size(118, 15);
            this.textbausteinLabel.TabIndex = 0;
            this.textbausteinLabel.Text = "Textbaustein entfernen";
            this.textbausteinLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.textbausteinLabel.Visible = false;
            this.textbausteinLabel.Click += new System.EventHandler(this.textbausteinLabel_Click);
            // 
            // ktrTextBox
            // 
            this.ktrTextBox.Location = new System.Drawing.Point(325, 19);
            this.ktrTextBox.Name = "ktrTextBox";
            this.ktrTextBox.Size = new System.Drawing.Size(55, 20);
            this.ktrTextBox.TabIndex = 13;
            this.ktrTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.ktrTextBox.Click += new System.EventHandler(this.Textbox_Enter);
            this.ktrTextBox.Enter += new System.EventHandler(this.Textbox_Enter);
            this.ktrTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.TextBox_Validating);
            // 
            // ktrLabel
            // 
            this.ktrLabel.AutoSize = true;
            this.ktrLabel.Location = new System.Drawing.Point(322, 3);
            this.ktrLabel.Name = "ktrLabel";
            this.ktrLabel.Size = new System.Drawing.Size(49, 13);
            this.ktrLabel.TabIndex = 12;
            this.ktrLabel.Text = "Kostentr.";
            // 
            // belegLabel
            // 
            this.belegLabel.AutoSize = true;
            this.belegLabel.Location = new System.Drawing.Point(3, 3);
            this.belegLabel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.belegLabel.Name = "belegLabel";
            this.belegLabel.Size = new System.Drawing.Size(37, 13);
            this.belegLabel.TabIndex = 0;
            this.belegLabel.Text = "Zähler";
            // 
            // zaehlerTextBox
            // 
            this.zaehlerTextBox.Location = new System.Drawing.Point(6, 19);
            this.zaehlerTextBox.Name = "zaehlerTextBox";
            this.zaehlerTextBox.ReadOnly = true;
            this.zaehlerTextBox.Size = new System.Drawing.Size(35, 20);
            this.zaehlerTextBox.TabIndex = 1;
            this.zaehlerTextBox.TabStop = false;
            this.zaehlerTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // statusLabel
            // 
            this.statusLabel.AutoEllipsis = true;
            this.statusLabel.Location = new System.Drawing.Point(12, 427);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(388, 23);
            this.statusLabel.TabIndex = 14;
            this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // belegTextBox
            // 
            this.belegTextBox.Location = new System.Drawing.Point(6, 19);
            this.belegTextBox.Name = "belegTextBox";
            this.belegTextBox.ReadOnly = true;
            this.belegTextBox.Size = new System.Drawing.Size(35, 20);
            this.belegTextBox.TabIndex = 15;
            this.belegTextBox.TabStop = false;
            this.belegTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // TeilbewegungenDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(584, 462);
            this.Controls.Add(this.statusLabel);
            this.Controls.Add(this.eingabePanel);
            this.Controls.Add(this.buchungGrid);
            this.Controls.Add(this.divider2);
            this.Controls.Add(this.aufteilungLabel);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.divider1);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.buchungLabel);
            this.Controls.Add(this.restbetragSumTextBox);
            this.Controls.Add(this.saveButton);
            this.Controls.Add(this.aufteilungSumTextBox);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.betragSumTextBox);
            this.Controls.Add(this.datumSumTextBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.kontoSumTextBox);
            this.Controls.Add(this.label1);
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(600, 500);
            this.Name = "TeilbewegungenDialog";
            this.SaveLocation = false;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Buchungsaufteilung";
            ((System.ComponentModel.ISupportInitialize)(this.buchungGrid)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            this.eingabePanel.ResumeLayout(false);
            this.eingabePanel.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox restbetragSumTextBox;
        private System.Windows.Forms.TextBox aufteilungSumTextBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox betragSumTextBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox datumSumTextBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox kontoSumTextBox;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button saveButton;
        private System.Windows.Forms.Label buchungLabel;
        private Vallalia.Common.Controls.Divider divider1;
        private Vallalia.Common.Controls.Divider divider2;
        private System.Windows.Forms.Label aufteilungLabel;
        private System.Windows.Forms.TextBox solmerexTextBox;
        private System.Windows.Forms.Label solmerexLabel;
        private System.Windows.Forms.TextBox textTextBox;
        private System.Windows.Forms.Label textLabel;
        private System.Windows.Forms.TextBox kontoTextBox;
        private System.Windows.Forms.Label kontoLabel;
        private System.Windows.Forms.TextBox stsTextBox;
        private System.Windows.Forms.Label stsLabel;
        private System.Windows.Forms.TextBox eaTextBox;
        private System.Windows.Forms.Label eaLabel;
        private System.Windows.Forms.TextBox betragTextBox;
        private System.Windows.Forms.Label betargLabel;
        private Vallalia.Common.Controls.ProfessionalFlexGrid buchungGrid;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Panel eingabePanel;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.Label statusLabel;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem delBuchungMenuItem;
        private System.Windows.Forms.Label belegLabel;
        private System.Windows.Forms.TextBox zaehlerTextBox;
        private System.Windows.Forms.TextBox belegTextBox;
        private System.Windows.Forms.TextBox ktrTextBox;
        private System.Windows.Forms.Label ktrLabel;
        private System.Windows.Forms.Label textbausteinLabel;
        private System.Windows.Forms.Panel panel1;
    }
}
