namespace DrariRia.Design
{
    partial class MandantGewinnverteilungForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MandantGewinnverteilungForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.autoGewinnverteilungCheckBox = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.jahresueberschusskontenPanel = new System.Windows.Forms.Panel();
            this.jahresueberschusskontenGroupBox = new System.Windows.Forms.GroupBox();
            this.jUeberKontoGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.jUeberschussKontoBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.jUeberKontoToolStrip = new System.Windows.Forms.ToolStrip();
            this.addNewJUeberKontoTsb = new System.Windows.Forms.ToolStripButton();
            this.removeJUeberKontoTsb = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.calcJUeberKontoTsb = new System.Windows.Forms.ToolStripButton();
            this.jahresfehlbetragkontenPanel = new System.Windows.Forms.Panel();
            this.jahresfehlbetragkontenGroupBox = new System.Windows.Forms.GroupBox();
            this.jFehlKontoGrid = new Vallalia.Common.Controls.ProfessionalFlexGrid();
            this.jFehlbetragKontoBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.jFehlKontoToolStip = new System.Windows.Forms.ToolStrip();
            this.addNewJFehlKontoTsb = new System.Windows.Forms.ToolStripButton();
            this.removeJFehlKontoTsb = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.calcJFehlKontoTsb = new System.Windows.Forms.ToolStripButton();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.mandantBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.panel1.SuspendLayout();
            this.jahresueberschusskontenPanel.SuspendLayout();
            this.jahresueberschusskontenGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.jUeberKontoGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.jUeberschussKontoBindingSource)).BeginInit();
            this.jUeberKontoToolStrip.SuspendLayout();
            this.jahresfehlbetragkontenPanel.SuspendLayout();
            this.jahresfehlbetragkontenGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.jFehlKontoGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.jFehlbetragKontoBindingSource)).BeginInit();
            this.jFehlKontoToolStip.SuspendLayout();
            this.buttonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mandantBindingSource)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.autoGewinnverteilungCheckBox);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(999, 30);
            this.panel1.TabIndex = 2;
            // 
            // autoGewinnverteilungCheckBox
            // 
            this.autoGewinnverteilungCheckBox.AutoSize = true;
            this.autoGewinnverteilungCheckBox.Location = new System.Drawing.Point(177, 8);
            this.autoGewinnverteilungCheckBox.Name = "autoGewinnverteilungCheckBox";
            this.autoGewinnverteilungCheckBox.Size = new System.Drawing.Size(15, 14);
            this.autoGewinnverteilungCheckBox.TabIndex = 3;
            this.autoGewinnverteilungCheckBox.UseVisualStyleBackColor = true;
            this.autoGewinnverteilungCheckBox.CheckStateChanged += new System.EventHandler(this.autoGewinnverteilungCheckBox_CheckStateChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(167, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Automatische Gewinnverbuchung";
            // 
            // jahresueberschusskontenPanel
            // 
            this.jahresueberschusskontenPanel.Controls.Add(this.jahresueberschusskontenGroupBox);
            this.jahresueberschusskontenPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.jahresueberschusskontenPanel.Location = new System.Drawing.Point(0, 0);
            this.jahresueberschusskontenPanel.Name = "jahresueberschusskontenPanel";
            this.jahresueberschusskontenPanel.Padding = new System.Windows.Forms.Padding(10, 0, 3, 0);
            this.jahresueberschusskontenPanel.Size = new System.Drawing.Size(493, 348);
            this.jahresueberschusskontenPanel.TabIndex = 4;
            // 
            // jahresueberschusskontenGroupBox
            // 
            this.jahresueberschusskontenGroupBox.Controls.Add(this.jUeberKontoGrid);
            this.jahresueberschusskontenGroupBox.Controls.Add(this.jUeberKontoToolStrip);
            this.jahresueberschusskontenGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.jahresueberschusskontenGroupBox.Location = new System.Drawing.Point(10, 0);
            this.jahresueberschusskontenGroupBox.Name = "jahresueberschusskontenGroupBox";
            this.jahresueberschusskontenGroupBox.Size = new System.Drawing.Size(480, 348);
            this.jahresueberschusskontenGroupBox.TabIndex = 0;
            this.jahresueberschusskontenGroupBox.TabStop = false;
            this.jahresueberschusskontenGroupBox.Text = "Jahresüberschusskonten";
            // 
            // jUeberKontoGrid
            // 
            this.jUeberKontoGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.jUeberKontoGrid.AutoGenerateColumns = false;
            this.jUeberKontoGrid.AutoResize = false;
            this.jUeberKontoGrid.ColumnInfo = resources.GetString("jUeberKontoGrid.ColumnInfo");
            this.jUeberKontoGrid.DataSource = this.jUeberschussKontoBindingSource;
            this.jUeberKontoGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.jUeberKontoGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.jUeberKontoGrid.ExtendLastCol = true;
            this.jUeberKontoGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.jUeberKontoGrid.Location = new System.Drawing.Point(3, 41);
            this.jUeberKontoGrid.Name = "jUeberKontoGrid";
            this.jUeberKontoGrid.ReselectWithRightMouse = true;
            this.jUeberKontoGrid.Rows.Count = 1;
            this.jUeberKontoGrid.Rows.DefaultSize = 17;
            this.jUeberKontoGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.jUeberKontoGrid.ShowButtons = C1.Win.C1FlexGrid.ShowButtonsEnum.Always;
            this.jUeberKontoGrid.ShowErrors = true;
            this.jUeberKontoGrid.Size = new System.Drawing.Size(474, 304);
            this.jUeberKontoGrid.StyleInfo = resources.GetString("jUeberKontoGrid.StyleInfo");
            this.jUeberKontoGrid.TabIndex = 3;
            this.jUeberKontoGrid.StartEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.jUeberKontoGrid_StartEdit);
            this.jUeberKontoGrid.CellButtonClick += new C1.Win.C1FlexGrid.RowColEventHandler(this.jUeberKontoGrid_CellButtonClick);
            this.jUeberKontoGrid.SetupEditor += new C1.Win.C1FlexGrid.RowColEventHandler(this.jUeberKontoGrid_SetupEditor);
            this.jUeberKontoGrid.AfterDataRefresh += new System.ComponentModel.ListChangedEventHandler(this.jUeberKontoGrid_AfterDataRefresh);
            this.jUeberKontoGrid.GetUnboundValue += new C1.Win.C1FlexGrid.UnboundValueEventHandler(this.jUeberKontoGrid_GetUnboundValue);
            this.jUeberKontoGrid.SetUnboundValue += new C1.Win.C1FlexGrid.UnboundValueEventHandler(this.jUeberKontoGrid_SetUnboundValue);
            // 
            // jUeberKontoToolStrip
            // 
            this.jUeberKontoToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.jUeberKontoToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addNewJUeberKontoTsb,
            this.removeJUeberKontoTsb,
            this.toolStripSeparator1,
            this.calcJUeberKontoTsb});
            this.jUeberKontoToolStrip.Location = new System.Drawing.Point(3, 16);
            this.jUeberKontoToolStrip.Name = "jUeberKontoToolStrip";
            this.jUeberKontoToolStrip.Size = new System.Drawing.Size(474, 25);
            this.jUeberKontoToolStrip.TabIndex = 4;
            // 
            // addNewJUeberKontoTsb
            // 
            this.addNewJUeberKontoTsb.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.addNewJUeberKontoTsb.Image = global::Vallalia.Properties.Resources.NewDocument;
            this.addNewJUeberKontoTsb.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addNewJUeberKontoTsb.Name = "addNewJUeberKontoTsb";
            this.addNewJUeberKontoTsb.Size = new System.Drawing.Size(23, 22);
            this.addNewJUeberKontoTsb.Text = "Jahresüberschusskonto hinzufügen";
            this.addNewJUeberKontoTsb.Click += new System.EventHandler(this.addNewJUeberKontoTsb_Click);
            // 
            // removeJUeberKontoTsb
            // 
            this.removeJUeberKontoTsb.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.removeJUeberKontoTsb.Image = global::Vallalia.Properties.Resources.Delete;
            this.removeJUeberKontoTsb.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.removeJUeberKontoTsb.Name = "removeJUeberKontoTsb";
            this.removeJUeberKontoTsb.Size = new System.Drawing.Size(23, 22);
            this.removeJUeberKontoTsb.Text = "Jahresüberschusskonto entfernen";
            this.removeJUeberKontoTsb.Click += new System.EventHandler(this.removeJUeberKontoTsb_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // calcJUeberKontoTsb
            // 
            this.calcJUeberKontoTsb.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.calcJUeberKontoTsb.Image = ((System.Drawing.Image)(resources.GetObject("calcJUeberKontoTsb.Image")));
            this.calcJUeberKontoTsb.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.calcJUeberKontoTsb.Name = "calcJUeberKontoTsb";
            this.calcJUeberKontoTsb.Size = new System.Drawing.Size(62, 22);
            this.calcJUeberKontoTsb.Text = "Anpassen";
            this.calcJUeberKontoTsb.Click += new System.EventHandler(this.calcJUeberKontoTsb_Click);
            // 
            // jahresfehlbetragkontenPanel
            // 
            this.jahresfehlbetragkontenPanel.Controls.Add(this.jahresfehlbetragkontenGroupBox);
            this.jahresfehlbetragkontenPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.jahresfehlbetragkontenPanel.Location = new System.Drawing.Point(0, 0);
            this.jahresfehlbetragkontenPanel.Name = "jahresfehlbetragkontenPanel";
            this.jahresfehlbetragkontenPanel.Padding = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this.jahresfehlbetragkontenPanel.Size = new System.Drawing.Size(502, 348);
            this.jahresfehlbetragkontenPanel.TabIndex = 5;
            // 
            // jahresfehlbetragkontenGroupBox
            // 
            this.jahresfehlbetragkontenGroupBox.Controls.Add(this.jFehlKontoGrid);
            this.jahresfehlbetragkontenGroupBox.Controls.Add(this.jFehlKontoToolStip);
            this.jahresfehlbetragkontenGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.jahresfehlbetragkontenGroupBox.Location = new System.Drawing.Point(3, 0);
            this.jahresfehlbetragkontenGroupBox.Name = "jahresfehlbetragkontenGroupBox";
            this.jahresfehlbetragkontenGroupBox.Size = new System.Drawing.Size(489, 348);
            this.jahresfehlbetragkontenGroupBox.TabIndex = 1;
            this.jahresfehlbetragkontenGroupBox.TabStop = false;
            this.jahresfehlbetragkontenGroupBox.Text = "Jahresfehlbetragkonten";
            // 
            // jFehlKontoGrid
            // 
            this.jFehlKontoGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.jFehlKontoGrid.AutoGenerateColumns = false;
            this.jFehlKontoGrid.AutoResize = false;
            this.jFehlKontoGrid.ColumnInfo = resources.GetString("jFehlKontoGrid.ColumnInfo");
            this.jFehlKontoGrid.DataSource = this.jFehlbetragKontoBindingSource;
            this.jFehlKontoGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.jFehlKontoGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.jFehlKontoGrid.ExtendLastCol = true;
            this.jFehlKontoGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcrossOut;
            this.jFehlKontoGrid.Location = new System.Drawing.Point(3, 41);
            this.jFehlKontoGrid.Name = "jFehlKontoGrid";
            this.jFehlKontoGrid.ReselectWithRightMouse = true;
            this.jFehlKontoGrid.Rows.Count = 1;
            this.jFehlKontoGrid.Rows.DefaultSize = 17;
            this.jFehlKontoGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.jFehlKontoGrid.ShowButtons = C1.Win.C1FlexGrid.ShowButtonsEnum.Always;
            this.jFehlKontoGrid.ShowErrors = true;
            this.jFehlKontoGrid.Size = new System.Drawing.Size(483, 304);
            this.jFehlKontoGrid.StyleInfo = resources.GetString("jFehlKontoGrid.StyleInfo");
            this.jFehlKontoGrid.TabIndex = 7;
            this.jFehlKontoGrid.StartEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.jFehlKontoGrid_StartEdit);
            this.jFehlKontoGrid.CellButtonClick += new C1.Win.C1FlexGrid.RowColEventHandler(this.jFehlKontoGrid_CellButtonClick);
            this.jFehlKontoGrid.AfterDataRefresh += new System.ComponentModel.ListChangedEventHandler(this.jFehlKontoGrid_AfterDataRefresh);
            this.jFehlKontoGrid.GetUnboundValue += new C1.Win.C1FlexGrid.UnboundValueEventHandler(this.jFehlKontoGrid_GetUnboundValue);
            this.jFehlKontoGrid.SetUnboundValue += new C1.Win.C1FlexGrid.UnboundValueEventHandler(this.jFehlKontoGrid_SetUnboundValue);
            // 
            // jFehlKontoToolStip
            // 
            this.jFehlKontoToolStip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.jFehlKontoToolStip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addNewJFehlKontoTsb,
            this.removeJFehlKontoTsb,
            this.toolStripSeparator2,
            this.calcJFehlKontoTsb});
            this.jFehlKontoToolStip.Location = new System.Drawing.Point(3, 16);
            this.jFehlKontoToolStip.Name = "jFehlKontoToolStip";
            this.jFehlKontoToolStip.Size = new System.Drawing.Size(483, 25);
            this.jFehlKontoToolStip.TabIndex = 6;
            // 
            // addNewJFehlKontoTsb
            // 
            this.addNewJFehlKontoTsb.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.addNewJFehlKontoTsb.Image = global::Vallalia.Properties.Resources.NewDocument;
            this.addNewJFehlKontoTsb.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addNewJFehlKontoTsb.Name = "addNewJFehlKontoTsb";
            this.addNewJFehlKontoTsb.Size = new System.Drawing.Size(23, 22);
            this.addNewJFehlKontoTsb.Text = "Jahresfehlbetragkonto hinzufügen";
            this.addNewJFehlKontoTsb.Click += new System.EventHandler(this.addNewJFehlKontoTsb_Click);
            // 
            // removeJFehlKontoTsb
            // 
            this.removeJFehlKontoTsb.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.removeJFehlKontoTsb.Image = global::Vallalia.Properties.Resources.Delete;
            this.removeJFehlKontoTsb.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.removeJFehlKontoTsb.Name = "removeJFehlKontoTsb";
            this.removeJFehlKontoTsb.Size = new System.Drawing.Size(23, 22);
            this.removeJFehlKontoTsb.Text = "Jahresfehlbetragkonto entfernen";
            this.removeJFehlKontoTsb.Click += new System.EventHandler(this.removeJFehlKontoTsb_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // calcJFehlKontoTsb
            // 
            this.calcJFehlKontoTsb.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.calcJFehlKontoTsb.Image = ((System.Drawing.Image)(resources.GetObject("calcJFehlKontoTsb.Image")));
            this.calcJFehlKontoTsb.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.calcJFehlKontoTsb.Name = "calcJFehlKontoTsb";
            this.calcJFehlKontoTsb.Size = new System.Drawing.Size(62, 22);
            this.calcJFehlKontoTsb.Text = "Anpassen";
            this.calcJFehlKontoTsb.Click += new System.EventHandler(this.calcJFehlKontoTsb_Click);
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.cancelButton);
            this.buttonPanel.Controls.Add(this.okButton);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonPanel.Location = new System.Drawing.Point(0, 378);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new System.Drawing.Size(999, 40);
            this.buttonPanel.TabIndex = 0;
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(912, 5);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "Abbrechen";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.Location = new System.Drawing.Point(824, 5);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(82, 23);
            this.okButton.TabIndex = 0;
            this.okButton.Text = "Übernehmen";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(0, 30);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.jahresueberschusskontenPanel);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.jahresfehlbetragkontenPanel);
            this.splitContainer.Size = new System.Drawing.Size(999, 348);
            this.splitContainer.SplitterDistance = 493;
            this.splitContainer.TabIndex = 6;
            // 
            // MandantGewinnverteilungForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(999, 418);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.buttonPanel);
            this.Controls.Add(this.panel1);
            this.MinimumSize = new System.Drawing.Size(800, 300);
            this.Name = "MandantGewinnverteilungForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Gewinnverbuchung";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.jahresueberschusskontenPanel.ResumeLayout(false);
            this.jahresueberschusskontenGroupBox.ResumeLayout(false);
            this.jahresueberschusskontenGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.jUeberKontoGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.jUeberschussKontoBindingSource)).EndInit();
            this.jUeberKontoToolStrip.ResumeLayout(false);
            this.jUeberKontoToolStrip.PerformLayout();
            this.jahresfehlbetragkontenPanel.ResumeLayout(false);
            this.jahresfehlbetragkontenGroupBox.ResumeLayout(false);
            this.jahresfehlbetragkontenGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.jFehlKontoGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.jFehlbetragKontoBindingSource)).EndInit();
            this.jFehlKontoToolStip.ResumeLayout(false);
            this.jFehlKontoToolStip.PerformLayout();
            this.buttonPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mandantBindingSource)).EndInit();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.CheckBox autoGewinnverteilungCheckBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel jahresueberschusskontenPanel;
        private System.Windows.Forms.Panel jahresfehlbetragkontenPanel;
        private System.Windows.Forms.Panel buttonPanel;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.GroupBox jahresueberschusskontenGroupBox;
        private System.Windows.Forms.GroupBox jahresfehlbetragkontenGroupBox;
        private Vallalia.Common.Controls.ProfessionalFlexGrid jUeberKontoGrid;
        private System.Windows.Forms.ToolStrip jUeberKontoToolStrip;
        private System.Windows.Forms.ToolStripButton addNewJUeberKontoTsb;
        private System.Windows.Forms.ToolStripButton removeJUeberKontoTsb;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton calcJUeberKontoTsb;
        private System.Windows.Forms.BindingSource mandantBindingSource;
        private System.Windows.Forms.BindingSource jUeberschussKontoBindingSource;
        private Vallalia.Common.Controls.ProfessionalFlexGrid jFehlKontoGrid;
        private System.Windows.Forms.ToolStrip jFehlKontoToolStip;
        private System.Windows.Forms.ToolStripButton addNewJFehlKontoTsb;
        private System.Windows.Forms.ToolStripButton removeJFehlKontoTsb;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton calcJFehlKontoTsb;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.BindingSource jFehlbetragKontoBindingSource;
    }
}
