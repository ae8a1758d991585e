namespace Vallalia.Beratung.Design
{
    partial class TabellenForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TabellenForm));
            this.abbrBn = new System.Windows.Forms.Button();
            this.okBn = new System.Windows.Forms.Button();
            this.anzeigeGroup = new System.Windows.Forms.GroupBox();
            this.summenzeilenFettdruckChk = new System.Windows.Forms.CheckBox();
            this.divider1 = new Vallalia.Common.Controls.Divider();
            this.divider3 = new Vallalia.Common.Controls.Divider();
            this.label3 = new System.Windows.Forms.Label();
            this.pageBreakRowsTxt = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.borderChk = new System.Windows.Forms.CheckBox();
            this.sumChk = new System.Windows.Forms.CheckBox();
            this.saldo0Chk = new System.Windows.Forms.CheckBox();
            this.negativeChk = new System.Windows.Forms.CheckBox();
            this.positiveChk = new System.Windows.Forms.CheckBox();
            this.titleSchattiertChk = new System.Windows.Forms.CheckBox();
            this.titelChk = new System.Windows.Forms.CheckBox();
            this.mitGruppierungChk = new System.Windows.Forms.CheckBox();
            this.spaltenGrid = new System.Windows.Forms.DataGridView();
            this.label1 = new System.Windows.Forms.Label();
            this.propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.toolStrip = new Vallalia.Common.Controls.ToolStripEx();
            this.spalteStripCb = new System.Windows.Forms.ToolStripComboBox();
            this.spalteAddStripBn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.spalteDeleteStripBn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.spalteLeftStripBn = new System.Windows.Forms.ToolStripButton();
            this.spalteRightStripBn = new System.Windows.Forms.ToolStripButton();
            this.formatGroup = new System.Windows.Forms.GroupBox();
            this.formatControl = new Vallalia.Beratung.Design.FormatControl();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.allgTabPage = new System.Windows.Forms.TabPage();
            this.spaltenTabPage = new System.Windows.Forms.TabPage();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.gruppierenTabPage = new System.Windows.Forms.TabPage();
            this.gruppenGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.label4 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.defaultPanel = new System.Windows.Forms.Panel();
            this.defaultBn = new System.Windows.Forms.Button();
            this.defaultLb = new System.Windows.Forms.Label();
            this.defaultCb = new System.Windows.Forms.ComboBox();
            this.anzeigeGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spaltenGrid)).BeginInit();
            this.toolStrip.SuspendLayout();
            this.formatGroup.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.allgTabPage.SuspendLayout();
            this.spaltenTabPage.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.gruppierenTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gruppenGrid)).BeginInit();
            this.panel1.SuspendLayout();
            this.defaultPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // abbrBn
            // 
            this.abbrBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.abbrBn.Location = new System.Drawing.Point(405, 351);
            this.abbrBn.Name = "abbrBn";
            this.abbrBn.Size = new System.Drawing.Size(75, 23);
            this.abbrBn.TabIndex = 0;
            this.abbrBn.Text = "Abbrechen";
            this.abbrBn.UseVisualStyleBackColor = true;
            this.abbrBn.Click += new System.EventHandler(this.abbrBn_Click);
            // 
            // okBn
            // 
            this.okBn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okBn.Location = new System.Drawing.Point(324, 351);
            this.okBn.Name = "okBn";
            this.okBn.Size = new System.Drawing.Size(75, 23);
            this.okBn.TabIndex = 1;
            this.okBn.Text = "OK";
            this.okBn.UseVisualStyleBackColor = true;
            this.okBn.Click += new System.EventHandler(this.okBn_Click);
            // 
            // anzeigeGroup
            // 
            this.anzeigeGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.anzeigeGroup.Controls.Add(this.summenzeilenFettdruckChk);
            this.anzeigeGroup.Controls.Add(this.divider1);
            this.anzeigeGroup.Controls.Add(this.divider3);
            this.anzeigeGroup.Controls.Add(this.label3);
            this.anzeigeGroup.Controls.Add(this.pageBreakRowsTxt);
            this.anzeigeGroup.Controls.Add(this.label2);
            this.anzeigeGroup.Controls.Add(this.borderChk);
            this.anzeigeGroup.Controls.Add(this.sumChk);
            this.anzeigeGroup.Controls.Add(this.saldo0Chk);
            this.anzeigeGroup.Controls.Add(this.negativeChk);
            this.anzeigeGroup.Controls.Add(this.positiveChk);
            this.anzeigeGroup.Controls.Add(this.titleSchattiertChk);
            this.anzeigeGroup.Controls.Add(this.titelChk);
            this.anzeigeGroup.Location = new System.Drawing.Point(6, 11);
            this.anzeigeGroup.Name = "anzeigeGroup";
            this.anzeigeGroup.Size = new System.Drawing.Size(187, 247);
            this.anzeigeGroup.TabIndex = 2;
            this.anzeigeGroup.TabStop = false;
            this.anzeigeGroup.Text = "Anzeige";
            // 
            // summenzeilenFettdruckChk
            // 
            this.summenzeilenFettdruckChk.AutoSize = true;
            this.summenzeilenFettdruckChk.Location = new System.Drawing.Point(6, 167);
            this.summenzeilenFettdruckChk.Name = "summenzeilenFettdruckChk";
            this.summenzeilenFettdruckChk.Size = new System.Drawing.Size(158, 17);
            this.summenzeilenFettdruckChk.TabIndex = 15;
            this.summenzeilenFettdruckChk.Text = "Summenzeilen mit Fettdruck";
            this.summenzeilenFettdruckChk.UseVisualStyleBackColor = true;
            this.summenzeilenFettdruckChk.CheckedChanged += new System.EventHandler(this.anzeigeChk_CheckedChanged);
            // 
            // divider1
            // 
            this.divider1.Location = new System.Drawing.Point(6, 56);
            this.divider1.Name = "divider1";
            this.divider1.Size = new System.Drawing.Size(175, 1);
            this.divider1.TabIndex = 14;
            // 
            // divider3
            // 
            this.divider3.Location = new System.Drawing.Point(6, 137);
            this.divider3.Name = "divider3";
            this.divider3.Size = new System.Drawing.Size(175, 1);
            this.divider3.TabIndex = 12;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(6, 228);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(0, 12);
            this.label3.TabIndex = 9;
            // 
            // pageBreakRowsTxt
            // 
            this.pageBreakRowsTxt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pageBreakRowsTxt.Location = new System.Drawing.Point(6, 218);
            this.pageBreakRowsTxt.Name = "pageBreakRowsTxt";
            this.pageBreakRowsTxt.Size = new System.Drawing.Size(136, 20);
            this.pageBreakRowsTxt.TabIndex = 9;
            this.toolTip.SetToolTip(this.pageBreakRowsTxt, "z.B.: \"5, 10\"\r\nNeue Seite nach 5 Zeilen, weitere neue Seiten nach jeweils 10 Zeilen");
            this.pageBreakRowsTxt.Leave += new System.EventHandler(this.pageBreakRowsTxt_Leave);
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 202);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(140, 13);
            this.label2.TabIndex = 9;
            this.label2.Text = "Seitenumbruch nach Zeilen:";
            // 
            // borderChk
            // 
            this.borderChk.AutoSize = true;
            this.borderChk.Location = new System.Drawing.Point(6, 144);
            this.borderChk.Name = "borderChk";
            this.borderChk.Size = new System.Drawing.Size(83, 17);
            this.borderChk.TabIndex = 6;
            this.borderChk.Text = "Mit Rahmen";
            this.borderChk.UseVisualStyleBackColor = true;
            this.borderChk.CheckedChanged += new System.EventHandler(this.anzeigeChk_CheckedChanged);
            // 
            // sumChk
            // 
            this.sumChk.AutoSize = true;
            this.sumChk.Location = new System.Drawing.Point(6, 114);
            this.sumChk.Name = "sumChk";
            this.sumChk.Size = new System.Drawing.Size(78, 17);
            this.sumChk.TabIndex = 0;
            this.sumChk.Text = "Mit Summe";
            this.sumChk.UseVisualStyleBackColor = true;
            this.sumChk.CheckedChanged += new System.EventHandler(this.anzeigeChk_CheckedChanged);
            // 
            // saldo0Chk
            // 
            this.saldo0Chk.AutoSize = true;
            this.saldo0Chk.Location = new System.Drawing.Point(6, 97);
            this.saldo0Chk.Name = "saldo0Chk";
            this.saldo0Chk.Size = new System.Drawing.Size(85, 17);
            this.saldo0Chk.TabIndex = 3;
            this.saldo0Chk.Text = "Mit 0 Salden";
            this.saldo0Chk.UseVisualStyleBackColor = true;
            this.saldo0Chk.CheckedChanged += new System.EventHandler(this.anzeigeChk_CheckedChanged);
            // 
            // negativeChk
            // 
            this.negativeChk.AutoSize = true;
            this.negativeChk.Location = new System.Drawing.Point(6, 80);
            this.negativeChk.Name = "negativeChk";
            this.negativeChk.Size = new System.Drawing.Size(124, 17);
            this.negativeChk.TabIndex = 2;
            this.negativeChk.Text = "Mit Negativenwerten";
            this.negativeChk.UseVisualStyleBackColor = true;
            this.negativeChk.CheckedChanged += new System.EventHandler(this.anzeigeChk_CheckedChanged);
            // 
            // positiveChk
            // 
            this.positiveChk.AutoSize = true;
            this.positiveChk.Location = new System.Drawing.Point(6, 63);
            this.positiveChk.Name = "positiveChk";
            this.positiveChk.Size = new System.Drawing.Size(118, 17);
            this.positiveChk.TabIndex = 1;
            this.positiveChk.Text = "Mit Positivenwerten";
            this.positiveChk.UseVisualStyleBackColor = true;
            this.positiveChk.CheckedChanged += new System.EventHandler(this.anzeigeChk_CheckedChanged);
            // 
            // titleSchattiertChk
            // 
            this.titleSchattiertChk.AutoSize = true;
            this.titleSchattiertChk.Location = new System.Drawing.Point(6, 33);
            this.titleSchattiertChk.Name = "titleSchattiertChk";
            this.titleSchattiertChk.Size = new System.Drawing.Size(151, 17);
            this.titleSchattiertChk.TabIndex = 5;
            this.titleSchattiertChk.Text = "Mit Schattierter Überschrift";
            this.titleSchattiertChk.UseVisualStyleBackColor = true;
            this.titleSchattiertChk.CheckedChanged += new System.EventHandler(this.anzeigeChk_CheckedChanged);
            // 
            // titelChk
            // 
            this.titelChk.AutoSize = true;
            this.titelChk.Location = new System.Drawing.Point(6, 16);
            this.titelChk.Name = "titelChk";
            this.titelChk.Size = new System.Drawing.Size(140, 17);
            this.titelChk.TabIndex = 4;
            this.titelChk.Text = "Mit Spaltenüberschriften";
            this.titelChk.UseVisualStyleBackColor = true;
            this.titelChk.CheckedChanged += new System.EventHandler(this.anzeigeChk_CheckedChanged);
            // 
            // mitGruppierungChk
            // 
            this.mitGruppierungChk.AutoSize = true;
            this.mitGruppierungChk.Location = new System.Drawing.Point(6, 6);
            this.mitGruppierungChk.Name = "mitGruppierungChk";
            this.mitGruppierungChk.Size = new System.Drawing.Size(141, 17);
            this.mitGruppierungChk.TabIndex = 11;
            this.mitGruppierungChk.Text = "Gruppierung einschalten";
            this.mitGruppierungChk.UseVisualStyleBackColor = true;
            this.mitGruppierungChk.CheckedChanged += new System.EventHandler(this.anzeigeChk_CheckedChanged);
            // 
            // spaltenGrid
            // 
            this.spaltenGrid.AllowUserToAddRows = false;
            this.spaltenGrid.AllowUserToDeleteRows = false;
            this.spaltenGrid.AllowUserToOrderColumns = true;
            this.spaltenGrid.AllowUserToResizeColumns = false;
            this.spaltenGrid.AllowUserToResizeRows = false;
            this.spaltenGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.spaltenGrid.BackgroundColor = System.Drawing.SystemColors.Window;
            this.spaltenGrid.ColumnHeadersHeight = 70;
            this.spaltenGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.spaltenGrid.Dock = System.Windows.Forms.DockStyle.Top;
            this.spaltenGrid.Location = new System.Drawing.Point(0, 0);
            this.spaltenGrid.MultiSelect = false;
            this.spaltenGrid.Name = "spaltenGrid";
            this.spaltenGrid.ReadOnly = true;
            this.spaltenGrid.RowHeadersVisible = false;
            this.spaltenGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.spaltenGrid.Size = new System.Drawing.Size(319, 100);
            this.spaltenGrid.TabIndex = 3;
            this.spaltenGrid.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.spaltenGrid_CellPainting);
            this.spaltenGrid.ColumnDisplayIndexChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.spaltenGrid_ColumnDisplayIndexChanged);
            this.spaltenGrid.MouseUp += new System.Windows.Forms.MouseEventHandler(this.spaltenGrid_MouseUp);
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Location = new System.Drawing.Point(0, 100);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(319, 143);
            this.label1.TabIndex = 9;
            this.label1.Text = "Klicken Sie auf eine Spalte um dessen Einstellungen zu ändern, zu verschieben oder" +
                " um diese zu löschen.";
            // 
            // propertyGrid
            // 
            this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid.Location = new System.Drawing.Point(0, 0);
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.Size = new System.Drawing.Size(131, 243);
            this.propertyGrid.TabIndex = 8;
            this.propertyGrid.ToolbarVisible = false;
            // 
            // toolTip
            // 
            this.toolTip.AutoPopDelay = 7000;
            this.toolTip.InitialDelay = 200;
            this.toolTip.ReshowDelay = 100;
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.spalteStripCb,
            this.spalteAddStripBn,
            this.toolStripSeparator2,
            this.spalteDeleteStripBn,
            this.toolStripSeparator1,
            this.spalteLeftStripBn,
            this.spalteRightStripBn});
            this.toolStrip.Location = new System.Drawing.Point(3, 3);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(454, 25);
            this.toolStrip.TabIndex = 6;
            this.toolStrip.Text = "toolStrip1";
            // 
            // spalteStripCb
            // 
            this.spalteStripCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.spalteStripCb.DropDownWidth = 250;
            this.spalteStripCb.Name = "spalteStripCb";
            this.spalteStripCb.Size = new System.Drawing.Size(121, 25);
            this.spalteStripCb.DropDown += new System.EventHandler(this.spalteStripCb_DropDown);
            // 
            // spalteAddStripBn
            // 
            this.spalteAddStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.spalteAddStripBn.Image = Vallalia.Properties.Resources.Add;
            this.spalteAddStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.spalteAddStripBn.Name = "spalteAddStripBn";
            this.spalteAddStripBn.Size = new System.Drawing.Size(23, 22);
            this.spalteAddStripBn.Text = "Spalte hinzufügen";
            this.spalteAddStripBn.Click += new System.EventHandler(this.spalteAddStripBn_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // spalteDeleteStripBn
            // 
            this.spalteDeleteStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.spalteDeleteStripBn.Image = Vallalia.Properties.Resources.DeleteHS;
            this.spalteDeleteStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.spalteDeleteStripBn.Name = "spalteDeleteStripBn";
            this.spalteDeleteStripBn.Size = new System.Drawing.Size(23, 22);
            this.spalteDeleteStripBn.Text = "Spalte entfernen";
            this.spalteDeleteStripBn.Click += new System.EventHandler(this.spalteDeleteStripBn_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // spalteLeftStripBn
            // 
            this.spalteLeftStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.spalteLeftStripBn.Image = Vallalia.Properties.Resources.arrowLeft;
            this.spalteLeftStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.spalteLeftStripBn.Name = "spalteLeftStripBn";
            this.spalteLeftStripBn.Size = new System.Drawing.Size(23, 22);
            this.spalteLeftStripBn.Text = "Spalte nach Links verschieben";
            this.spalteLeftStripBn.Click += new System.EventHandler(this.spalteLeftStripBn_Click);
            // 
            // spalteRightStripBn
            // 
            this.spalteRightStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.spalteRightStripBn.Image = Vallalia.Properties.Resources.arrowRight;
            this.spalteRightStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.spalteRightStripBn.Name = "spalteRightStripBn";
            this.spalteRightStripBn.Size = new System.Drawing.Size(23, 22);
            this.spalteRightStripBn.Text = "Spalte nach Rechts verschieben";
            this.spalteRightStripBn.Click += new System.EventHandler(this.spalteRightStripBn_Click);
            // 
            // formatGroup
            // 
            this.formatGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.formatGroup.Controls.Add(this.formatControl);
            this.formatGroup.Location = new System.Drawing.Point(199, 11);
            this.formatGroup.Name = "formatGroup";
            this.formatGroup.Size = new System.Drawing.Size(255, 247);
            this.formatGroup.TabIndex = 7;
            this.formatGroup.TabStop = false;
            this.formatGroup.Text = "Formatierung der Beträge";
            // 
            // formatControl
            // 
            this.formatControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.formatControl.FormatTyp = FormatEditor.FormatTyp.Decimal;
            this.formatControl.Location = new System.Drawing.Point(3, 16);
            this.formatControl.Name = "formatControl";
            this.formatControl.Size = new System.Drawing.Size(249, 228);
            this.formatControl.TabIndex = 4;
            this.formatControl.VisibleOKButton = false;
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.allgTabPage);
            this.tabControl.Controls.Add(this.spaltenTabPage);
            this.tabControl.Controls.Add(this.gruppierenTabPage);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 33);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(468, 300);
            this.tabControl.TabIndex = 8;
            // 
            // allgTabPage
            // 
            this.allgTabPage.Controls.Add(this.formatGroup);
            this.allgTabPage.Controls.Add(this.anzeigeGroup);
            this.allgTabPage.Location = new System.Drawing.Point(4, 22);
            this.allgTabPage.Name = "allgTabPage";
            this.allgTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.allgTabPage.Size = new System.Drawing.Size(460, 274);
            this.allgTabPage.TabIndex = 0;
            this.allgTabPage.Text = "Allgemeine Tabellendarstellung";
            this.allgTabPage.UseVisualStyleBackColor = true;
            // 
            // spaltenTabPage
            // 
            this.spaltenTabPage.Controls.Add(this.splitContainer1);
            this.spaltenTabPage.Controls.Add(this.toolStrip);
            this.spaltenTabPage.Location = new System.Drawing.Point(4, 22);
            this.spaltenTabPage.Name = "spaltenTabPage";
            this.spaltenTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.spaltenTabPage.Size = new System.Drawing.Size(460, 274);
            this.spaltenTabPage.TabIndex = 1;
            this.spaltenTabPage.Text = "Spalten";
            this.spaltenTabPage.UseVisualStyleBackColor = true;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(3, 28);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.label1);
            this.splitContainer1.Panel1.Controls.Add(this.spaltenGrid);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.propertyGrid);
            this.splitContainer1.Size = new System.Drawing.Size(454, 243);
            this.splitContainer1.SplitterDistance = 319;
            this.splitContainer1.TabIndex = 10;
            // 
            // gruppierenTabPage
            // 
            this.gruppierenTabPage.Controls.Add(this.gruppenGrid);
            this.gruppierenTabPage.Controls.Add(this.label4);
            this.gruppierenTabPage.Controls.Add(this.mitGruppierungChk);
            this.gruppierenTabPage.Location = new System.Drawing.Point(4, 22);
            this.gruppierenTabPage.Name = "gruppierenTabPage";
            this.gruppierenTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.gruppierenTabPage.Size = new System.Drawing.Size(460, 274);
            this.gruppierenTabPage.TabIndex = 2;
            this.gruppierenTabPage.Text = "Gruppieren";
            this.gruppierenTabPage.UseVisualStyleBackColor = true;
            // 
            // gruppenGrid
            // 
            this.gruppenGrid.AllowAddNew = true;
            this.gruppenGrid.AllowDelete = true;
            this.gruppenGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.Rows;
            this.gruppenGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gruppenGrid.AutoGenerateColumns = false;
            this.gruppenGrid.AutoResize = false;
            this.gruppenGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
            this.gruppenGrid.ColumnInfo = "3,1,0,0,0,85,Columns:0{Width:20;}\t1{Width:150;Name:\"GroupSpalte\";Caption:\"Gruppen" +
                "spalte\";}\t2{Width:150;Name:\"AlternativSpalte\";Caption:\"alternative Spalte\";}\t";
            this.gruppenGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gruppenGrid.Location = new System.Drawing.Point(6, 189);
            this.gruppenGrid.Name = "gruppenGrid";
            this.gruppenGrid.Rows.Count = 1;
            this.gruppenGrid.Rows.DefaultSize = 17;
            this.gruppenGrid.Size = new System.Drawing.Size(568, 140);
            this.gruppenGrid.StyleInfo = resources.GetString("gruppenGrid.StyleInfo");
            this.gruppenGrid.TabIndex = 13;
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.Location = new System.Drawing.Point(6, 26);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(431, 160);
            this.label4.TabIndex = 12;
            this.label4.Text = resources.GetString("label4.Text");
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.tabControl);
            this.panel1.Controls.Add(this.defaultPanel);
            this.panel1.Location = new System.Drawing.Point(12, 12);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(468, 333);
            this.panel1.TabIndex = 9;
            // 
            // defaultPanel
            // 
            this.defaultPanel.Controls.Add(this.defaultBn);
            this.defaultPanel.Controls.Add(this.defaultLb);
            this.defaultPanel.Controls.Add(this.defaultCb);
            this.defaultPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.defaultPanel.Location = new System.Drawing.Point(0, 0);
            this.defaultPanel.Name = "defaultPanel";
            this.defaultPanel.Size = new System.Drawing.Size(468, 33);
            this.defaultPanel.TabIndex = 0;
            // 
            // defaultBn
            // 
            this.defaultBn.Location = new System.Drawing.Point(333, 1);
            this.defaultBn.Name = "defaultBn";
            this.defaultBn.Size = new System.Drawing.Size(116, 23);
            this.defaultBn.TabIndex = 2;
            this.defaultBn.Text = "Vorlage anwenden";
            this.defaultBn.UseVisualStyleBackColor = true;
            this.defaultBn.Click += new System.EventHandler(this.defaultBn_Click);
            // 
            // defaultLb
            // 
            this.defaultLb.AutoSize = true;
            this.defaultLb.Location = new System.Drawing.Point(7, 6);
            this.defaultLb.Name = "defaultLb";
            this.defaultLb.Size = new System.Drawing.Size(92, 13);
            this.defaultLb.TabIndex = 1;
            this.defaultLb.Text = "Standard Vorlage:";
            // 
            // defaultCb
            // 
            this.defaultCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.defaultCb.DropDownWidth = 280;
            this.defaultCb.FormattingEnabled = true;
            this.defaultCb.Location = new System.Drawing.Point(107, 3);
            this.defaultCb.Name = "defaultCb";
            this.defaultCb.Size = new System.Drawing.Size(220, 21);
            this.defaultCb.TabIndex = 0;
            // 
            // TabellenForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(492, 386);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.okBn);
            this.Controls.Add(this.abbrBn);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(500, 420);
            this.Name = "TabellenForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Tabellarischer Baustein";
            this.anzeigeGroup.ResumeLayout(false);
            this.anzeigeGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spaltenGrid)).EndInit();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.formatGroup.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.allgTabPage.ResumeLayout(false);
            this.spaltenTabPage.ResumeLayout(false);
            this.spaltenTabPage.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.gruppierenTabPage.ResumeLayout(false);
            this.gruppierenTabPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gruppenGrid)).EndInit();
            this.panel1.ResumeLayout(false);
            this.defaultPanel.ResumeLayout(false);
            this.defaultPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button abbrBn;
        private System.Windows.Forms.Button okBn;
        private System.Windows.Forms.GroupBox anzeigeGroup;
        private System.Windows.Forms.CheckBox positiveChk;
        private System.Windows.Forms.CheckBox sumChk;
        private System.Windows.Forms.CheckBox negativeChk;
        private System.Windows.Forms.CheckBox saldo0Chk;
        private System.Windows.Forms.DataGridView spaltenGrid;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.PropertyGrid propertyGrid;
        private System.Windows.Forms.Label label1;
        private FormatControl formatControl;
        private Vallalia.Common.Controls.ToolStripEx toolStrip;
        private System.Windows.Forms.ToolStripButton spalteDeleteStripBn;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton spalteLeftStripBn;
        private System.Windows.Forms.ToolStripButton spalteRightStripBn;
        private System.Windows.Forms.ToolStripComboBox spalteStripCb;
        private System.Windows.Forms.ToolStripButton spalteAddStripBn;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.GroupBox formatGroup;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage allgTabPage;
        private System.Windows.Forms.TabPage spaltenTabPage;
        private System.Windows.Forms.CheckBox titelChk;
        private System.Windows.Forms.CheckBox borderChk;
        private System.Windows.Forms.CheckBox titleSchattiertChk;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox pageBreakRowsTxt;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.CheckBox mitGruppierungChk;
        private Vallalia.Common.Controls.Divider divider3;
        private Vallalia.Common.Controls.Divider divider1;
        private System.Windows.Forms.TabPage gruppierenTabPage;
        private Vallalia.Common.Controls.ProfessionalFlexGrid gruppenGrid;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox summenzeilenFettdruckChk;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel defaultPanel;
        private System.Windows.Forms.Label defaultLb;
        private System.Windows.Forms.ComboBox defaultCb;
        private System.Windows.Forms.Button defaultBn;
    }
}
