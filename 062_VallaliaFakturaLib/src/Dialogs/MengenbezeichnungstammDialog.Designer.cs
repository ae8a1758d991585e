namespace Vallalia.FakturaLib.Dialogs
{
    partial class MengenbezeichnungstammDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MengenbezeichnungstammDialog));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.bezGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.kurzbezExtendedTextBox = new Vallalia.FakturaLib.Component.ExtendedTextBox(this.components);
            this.bezExtendedTextBox = new Vallalia.FakturaLib.Component.ExtendedTextBox(this.components);
            this.artComboBox = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.artLabel = new System.Windows.Forms.Label();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.refreshToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.newBezToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.removeBezToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.saveToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.ladenBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.speichernBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.loeschenBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bezGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            this.toolStrip.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 25);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.bezGrid);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.kurzbezExtendedTextBox);
            this.splitContainer1.Panel2.Controls.Add(this.bezExtendedTextBox);
            this.splitContainer1.Panel2.Controls.Add(this.artComboBox);
            this.splitContainer1.Panel2.Controls.Add(this.label3);
            this.splitContainer1.Panel2.Controls.Add(this.label2);
            this.splitContainer1.Panel2.Controls.Add(this.artLabel);
            this.splitContainer1.Size = new System.Drawing.Size(499, 246);
            this.splitContainer1.SplitterDistance = 218;
            this.splitContainer1.TabIndex = 0;
            // 
            // bezGrid
            // 
            this.bezGrid.AllowEditing = false;
            this.bezGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.bezGrid.AutoGenerateColumns = false;
            this.bezGrid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromStart;
            this.bezGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Fixed3D;
            this.bezGrid.ColumnInfo = "1,0,0,0,0,85,Columns:0{Width:116;Name:\"Bezeichnung\";Caption:\"Mengenbezeichnung\";S" +
    "tyle:\"TextAlign:LeftCenter;\";StyleFixed:\"TextAlign:LeftCenter;\";}\t";
            this.bezGrid.DataSource = this.bindingSource;
            this.bezGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bezGrid.ExtendLastCol = true;
            this.bezGrid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.bezGrid.Location = new System.Drawing.Point(0, 0);
            this.bezGrid.Name = "bezGrid";
            this.bezGrid.Rows.Count = 1;
            this.bezGrid.Rows.DefaultSize = 17;
            this.bezGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.bezGrid.ShowButtons = C1.Win.C1FlexGrid.ShowButtonsEnum.Always;
            this.bezGrid.Size = new System.Drawing.Size(218, 246);
            this.bezGrid.StyleInfo = resources.GetString("bezGrid.StyleInfo");
            this.bezGrid.TabIndex = 3;
            this.bezGrid.BeforeSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.bezGrid_BeforeSelChange);
            // 
            // bindingSource
            // 
            this.bindingSource.DataSource = typeof(DrariRia.FakturaMengenbezeichnung);
            // 
            // kurzbezExtendedTextBox
            // 
            this.kurzbezExtendedTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Kurzbezeichnung", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.kurzbezExtendedTextBox.Input = Vallalia.FakturaLib.Component.ExtendedTextBox.InputType.String;
            this.kurzbezExtendedTextBox.Location = new System.Drawing.Point(110, 65);
            this.kurzbezExtendedTextBox.MaxLength = 4;
            this.kurzbezExtendedTextBox.Name = "kurzbezExtendedTextBox";
            this.kurzbezExtendedTextBox.Size = new System.Drawing.Size(121, 20);
            this.kurzbezExtendedTextBox.TabIndex = 5;
            // 
            // bezExtendedTextBox
            // 
            this.bezExtendedTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Bezeichnung", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.bezExtendedTextBox.Input = Vallalia.FakturaLib.Component.ExtendedTextBox.InputType.String;
            this.bezExtendedTextBox.Location = new System.Drawing.Point(110, 39);
            this.bezExtendedTextBox.MaxLength = 15;
            this.bezExtendedTextBox.Name = "bezExtendedTextBox";
            this.bezExtendedTextBox.Size = new System.Drawing.Size(121, 20);
            this.bezExtendedTextBox.TabIndex = 3;
            // 
            // artComboBox
            // 
            this.artComboBox.DataBindings.Add(new System.Windows.Forms.Binding("SelectedItem", this.bindingSource, "Artikelart", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.artComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.artComboBox.FormattingEnabled = true;
            this.artComboBox.Location = new System.Drawing.Point(110, 12);
            this.artComboBox.Name = "artComboBox";
            this.artComboBox.Size = new System.Drawing.Size(121, 21);
            this.artComboBox.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 68);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(89, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Kurzbezeichnung";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 42);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(69, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Bezeichnung";
            // 
            // artLabel
            // 
            this.artLabel.AutoSize = true;
            this.artLabel.Location = new System.Drawing.Point(3, 15);
            this.artLabel.Name = "artLabel";
            this.artLabel.Size = new System.Drawing.Size(20, 13);
            this.artLabel.TabIndex = 0;
            this.artLabel.Text = "Art";
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.refreshToolStripButton,
            this.toolStripSeparator1,
            this.newBezToolStripButton,
            this.removeBezToolStripButton,
            this.saveToolStripButton});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(499, 25);
            this.toolStrip.TabIndex = 1;
            // 
            // refreshToolStripButton
            // 
            this.refreshToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.refreshToolStripButton.Image = global::Vallalia.FakturaLib.Properties.Resources.refresh;
            this.refreshToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.refreshToolStripButton.Name = "refreshToolStripButton";
            this.refreshToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.refreshToolStripButton.Text = "Mengenbezeichnungen aktualisieren";
            this.refreshToolStripButton.Click += new System.EventHandler(this.refreshToolStripButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // newBezToolStripButton
            // 
            this.newBezToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.newBezToolStripButton.Image = global::Vallalia.FakturaLib.Properties.Resources.NewDocumentHS;
            this.newBezToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.newBezToolStripButton.Name = "newBezToolStripButton";
            this.newBezToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.newBezToolStripButton.Text = "Mengenbezeichnungen hinzufügen";
            this.newBezToolStripButton.Click += new System.EventHandler(this.newBezToolStripButton_Click);
            // 
            // removeBezToolStripButton
            // 
            this.removeBezToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.removeBezToolStripButton.Image = global::Vallalia.FakturaLib.Properties.Resources.delete;
            this.removeBezToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.removeBezToolStripButton.Name = "removeBezToolStripButton";
            this.removeBezToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.removeBezToolStripButton.Text = "Mengenbezeichnungen entfernen";
            this.removeBezToolStripButton.Click += new System.EventHandler(this.removeBezToolStripButton_Click);
            // 
            // saveToolStripButton
            // 
            this.saveToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.saveToolStripButton.Image = global::Vallalia.FakturaLib.Properties.Resources.saveHS;
            this.saveToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.saveToolStripButton.Name = "saveToolStripButton";
            this.saveToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.saveToolStripButton.Text = "Mengenbezeichnungen speichern";
            this.saveToolStripButton.Click += new System.EventHandler(this.saveToolStripButton_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripProgressBar,
            this.statusLabel});
            this.statusStrip.Location = new System.Drawing.Point(0, 271);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(499, 22);
            this.statusStrip.TabIndex = 3;
            this.statusStrip.Text = "statusStrip1";
            // 
            // toolStripProgressBar
            // 
            this.toolStripProgressBar.Name = "toolStripProgressBar";
            this.toolStripProgressBar.Size = new System.Drawing.Size(100, 16);
            this.toolStripProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.toolStripProgressBar.Visible = false;
            // 
            // statusLabel
            // 
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(16, 17);
            this.statusLabel.Text = "...";
            this.statusLabel.Visible = false;
            // 
            // ladenBackgroundWorker
            // 
            this.ladenBackgroundWorker.WorkerReportsProgress = true;
            this.ladenBackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.ladenBackgroundWorker_DoWork);
            this.ladenBackgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker_ProgressChanged);
            this.ladenBackgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.ladenBackgroundWorker_RunWorkerCompleted);
            // 
            // speichernBackgroundWorker
            // 
            this.speichernBackgroundWorker.WorkerReportsProgress = true;
            this.speichernBackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.speichernBackgroundWorker_DoWork);
            this.speichernBackgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker_ProgressChanged);
            this.speichernBackgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.speichernBackgroundWorker_RunWorkerCompleted);
            // 
            // loeschenBackgroundWorker
            // 
            this.loeschenBackgroundWorker.WorkerReportsProgress = true;
            this.loeschenBackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.loeschenBackgroundWorker_DoWork);
            this.loeschenBackgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker_ProgressChanged);
            this.loeschenBackgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.loeschenBackgroundWorker_RunWorkerCompleted);
            // 
            // MengenbezeichnungstammDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(499, 293);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.statusStrip);
            this.MinimumSize = new System.Drawing.Size(478, 300);
            this.Name = "MengenbezeichnungstammDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Mengenbezeichnungstammdaten";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.MengenbezeichnungstammDialog_HelpRequested);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bezGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private C1.Win.C1FlexGrid.C1FlexGrid bezGrid;
        private Component.ExtendedTextBox kurzbezExtendedTextBox;
        private Component.ExtendedTextBox bezExtendedTextBox;
        private System.Windows.Forms.ComboBox artComboBox;
        private System.Windows.Forms.Label artLabel;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton refreshToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton newBezToolStripButton;
        private System.Windows.Forms.ToolStripButton removeBezToolStripButton;
        private System.Windows.Forms.BindingSource bindingSource;
        private System.Windows.Forms.ToolStripButton saveToolStripButton;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar;
        private System.Windows.Forms.ToolStripStatusLabel statusLabel;
        private System.ComponentModel.BackgroundWorker ladenBackgroundWorker;
        private System.ComponentModel.BackgroundWorker speichernBackgroundWorker;
        private System.ComponentModel.BackgroundWorker loeschenBackgroundWorker;
    }
}
