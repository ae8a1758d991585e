namespace DrariRia.Design
{
    partial class EditImportForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditImportForm));
            this.abbrechenButton = new System.Windows.Forms.Button();
            this.saveButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.adresscodeTextBox = new System.Windows.Forms.TextBox();
            this.importinformationBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.label2 = new System.Windows.Forms.Label();
            this.atpFirmaTextBox = new System.Windows.Forms.TextBox();
            this.importPersonGroupBox = new System.Windows.Forms.GroupBox();
            this.delAdrButton = new System.Windows.Forms.Button();
            this.selAdresseButton = new System.Windows.Forms.Button();
            this.personimportinformationInfoLabel = new System.Windows.Forms.Label();
            this.importMandantGroupBox = new System.Windows.Forms.GroupBox();
            this.mdimportPanel = new System.Windows.Forms.Panel();
            this.mdimportGrid = new Vallalia.ComponentModel.Design.BaseObjectGrid();
            this.mandimportBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.showDeletedFirmsToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.visualStylePanel1 = new Vallalia.Common.Controls.VisualStylePanel();
            this.statusLabel = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.loadDataBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.loadAccessMandantenBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.saveBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.mdimportErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.importinformationBindingSource)).BeginInit();
            this.importPersonGroupBox.SuspendLayout();
            this.importMandantGroupBox.SuspendLayout();
            this.mdimportPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mdimportGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mandimportBindingSource)).BeginInit();
            this.toolStrip.SuspendLayout();
            this.visualStylePanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mdimportErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // abbrechenButton
            // 
            this.abbrechenButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.abbrechenButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.abbrechenButton.Location = new System.Drawing.Point(677, 460);
            this.abbrechenButton.Name = "abbrechenButton";
            this.abbrechenButton.Size = new System.Drawing.Size(81, 23);
            this.abbrechenButton.TabIndex = 35;
            this.abbrechenButton.Text = "Abbrechen";
            this.abbrechenButton.UseVisualStyleBackColor = true;
            // 
            // saveButton
            // 
            this.saveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.saveButton.Location = new System.Drawing.Point(590, 460);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(81, 23);
            this.saveButton.TabIndex = 34;
            this.saveButton.Text = "Speichern";
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += saveButton_Click;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 48);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(125, 13);
            this.label1.TabIndex = 36;
            this.label1.Text = "Importiert mit Adresscode";
            // 
            // adresscodeTextBox
            // 
            this.adresscodeTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.importinformationBindingSource, "ImportAdresscode", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.adresscodeTextBox.Location = new System.Drawing.Point(137, 45);
            this.adresscodeTextBox.Name = "adresscodeTextBox";
            this.adresscodeTextBox.ReadOnly = true;
            this.adresscodeTextBox.Size = new System.Drawing.Size(141, 20);
            this.adresscodeTextBox.TabIndex = 37;
            // 
            // importinformationBindingSource
            // 
            this.importinformationBindingSource.DataSource = typeof(DrariRia.Design.EditImportForm.ImportinformationenViewModel);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(284, 48);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(98, 13);
            this.label2.TabIndex = 36;
            this.label2.Text = "Importiert aus Firma";
            // 
            // atpFirmaTextBox
            // 
            this.atpFirmaTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.atpFirmaTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.importinformationBindingSource, "ImportAdresscodeFirma", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.atpFirmaTextBox.Location = new System.Drawing.Point(388, 45);
            this.atpFirmaTextBox.Name = "atpFirmaTextBox";
            this.atpFirmaTextBox.ReadOnly = true;
            this.atpFirmaTextBox.Size = new System.Drawing.Size(292, 20);
            this.atpFirmaTextBox.TabIndex = 37;
            // 
            // importPersonGroupBox
            // 
            this.importPersonGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.importPersonGroupBox.Controls.Add(this.delAdrButton);
            this.importPersonGroupBox.Controls.Add(this.selAdresseButton);
            this.importPersonGroupBox.Controls.Add(this.adresscodeTextBox);
            this.importPersonGroupBox.Controls.Add(this.personimportinformationInfoLabel);
            this.importPersonGroupBox.Controls.Add(this.label1);
            this.importPersonGroupBox.Controls.Add(this.atpFirmaTextBox);
            this.importPersonGroupBox.Controls.Add(this.label2);
            this.importPersonGroupBox.Location = new System.Drawing.Point(12, 12);
            this.importPersonGroupBox.Name = "importPersonGroupBox";
            this.importPersonGroupBox.Size = new System.Drawing.Size(746, 79);
            this.importPersonGroupBox.TabIndex = 38;
            this.importPersonGroupBox.TabStop = false;
            this.importPersonGroupBox.Text = "Importinformationen zum Kontakt";
            // 
            // delAdrButton
            // 
            this.delAdrButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.delAdrButton.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", this.importinformationBindingSource, "IsAdmin", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.delAdrButton.Image = global::Vallalia.Properties.Resources.Delete;
            this.delAdrButton.Location = new System.Drawing.Point(686, 42);
            this.delAdrButton.Name = "delAdrButton";
            this.delAdrButton.Size = new System.Drawing.Size(24, 24);
            this.delAdrButton.TabIndex = 38;
            this.delAdrButton.UseVisualStyleBackColor = true;
            this.delAdrButton.Click += new System.EventHandler(this.delAdrButton_Click);
            // 
            // selAdresseButton
            // 
            this.selAdresseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.selAdresseButton.Image = global::Vallalia.Properties.Resources.user_vk;
            this.selAdresseButton.Location = new System.Drawing.Point(716, 42);
            this.selAdresseButton.Name = "selAdresseButton";
            this.selAdresseButton.Size = new System.Drawing.Size(24, 24);
            this.selAdresseButton.TabIndex = 38;
            this.toolTip.SetToolTip(this.selAdresseButton, "Adresscode-Zuordnung ändern");
            this.selAdresseButton.UseVisualStyleBackColor = true;
            this.selAdresseButton.Click += new System.EventHandler(this.selAdresseButton_Click);
            // 
            // personimportinformationInfoLabel
            // 
            this.personimportinformationInfoLabel.AutoSize = true;
            this.personimportinformationInfoLabel.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.importinformationBindingSource, "ImportPersonInfotext", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.personimportinformationInfoLabel.Location = new System.Drawing.Point(6, 22);
            this.personimportinformationInfoLabel.Name = "personimportinformationInfoLabel";
            this.personimportinformationInfoLabel.Size = new System.Drawing.Size(409, 13);
            this.personimportinformationInfoLabel.TabIndex = 36;
            this.personimportinformationInfoLabel.Text = "Der Kontakt mit dem Namen {Name} wurde mit folgenden Importinformationen erfasst:";
            // 
            // importMandantGroupBox
            // 
            this.importMandantGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.importMandantGroupBox.Controls.Add(this.mdimportPanel);
            this.importMandantGroupBox.Location = new System.Drawing.Point(12, 97);
            this.importMandantGroupBox.Name = "importMandantGroupBox";
            this.importMandantGroupBox.Size = new System.Drawing.Size(746, 357);
            this.importMandantGroupBox.TabIndex = 39;
            this.importMandantGroupBox.TabStop = false;
            this.importMandantGroupBox.Text = "Import- und Freigabeinformationen zum Mandant";
            // 
            // mdimportPanel
            // 
            this.mdimportPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mdimportPanel.Controls.Add(this.mdimportGrid);
            this.mdimportPanel.Controls.Add(this.toolStrip);
            this.mdimportPanel.Location = new System.Drawing.Point(9, 19);
            this.mdimportPanel.Name = "mdimportPanel";
            this.mdimportPanel.Size = new System.Drawing.Size(731, 332);
            this.mdimportPanel.TabIndex = 37;
            // 
            // mdimportGrid
            // 
            this.mdimportGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.mdimportGrid.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Nodes;
            this.mdimportGrid.AutoGenerateColumns = false;
            this.mdimportGrid.ColumnInfo = resources.GetString("mdimportGrid.ColumnInfo");
            this.mdimportGrid.DataSource = this.mandimportBindingSource;
            this.mdimportGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mdimportGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.mdimportGrid.ExtendLastCol = true;
            this.mdimportGrid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.None;
            this.mdimportGrid.Location = new System.Drawing.Point(0, 25);
            this.mdimportGrid.Name = "mdimportGrid";
            this.mdimportGrid.RenderMode = Vallalia.Common.Controls.RenderModes.Professional;
            this.mdimportGrid.Rows.Count = 1;
            this.mdimportGrid.Rows.DefaultSize = 17;
            this.mdimportGrid.Rows.MinSize = 20;
            this.mdimportGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.mdimportGrid.ShowButtons = C1.Win.C1FlexGrid.ShowButtonsEnum.Always;
            this.mdimportGrid.ShowErrors = true;
            this.mdimportGrid.Size = new System.Drawing.Size(731, 307);
            this.mdimportGrid.StyleInfo = resources.GetString("mdimportGrid.StyleInfo");
            this.mdimportGrid.TabIndex = 32;
            this.mdimportGrid.UsePropertyTypeConverters = true;
            this.mdimportGrid.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.mdimportGrid_BeforeEdit);
            this.mdimportGrid.CellButtonClick += new C1.Win.C1FlexGrid.RowColEventHandler(this.mdimportGrid_CellButtonClick);
            this.mdimportGrid.AfterDataRefresh += new System.ComponentModel.ListChangedEventHandler(this.mdimportGrid_AfterDataRefresh);
            // 
            // mandimportBindingSource
            // 
            this.mandimportBindingSource.DataSource = typeof(DrariRia.Design.EditImportForm.MandantImportFreigabe);
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showDeletedFirmsToolStripButton});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(731, 25);
            this.toolStrip.TabIndex = 33;
            this.toolStrip.Text = "toolStrip1";
            // 
            // showDeletedFirmsToolStripButton
            // 
            this.showDeletedFirmsToolStripButton.CheckOnClick = true;
            this.showDeletedFirmsToolStripButton.Image = global::Vallalia.Properties.Resources.ShowDeleted;
            this.showDeletedFirmsToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.showDeletedFirmsToolStripButton.Name = "showDeletedFirmsToolStripButton";
            this.showDeletedFirmsToolStripButton.Size = new System.Drawing.Size(168, 22);
            this.showDeletedFirmsToolStripButton.Text = "gelöschte Firmen anzeigen";
            this.showDeletedFirmsToolStripButton.Click += new System.EventHandler(this.showDeletedFirmsToolStripButton_Click);
            // 
            // visualStylePanel1
            // 
            this.visualStylePanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.visualStylePanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.visualStylePanel1.Controls.Add(this.statusLabel);
            this.visualStylePanel1.Controls.Add(this.progressBar);
            this.visualStylePanel1.Location = new System.Drawing.Point(12, 460);
            this.visualStylePanel1.Name = "visualStylePanel1";
            this.visualStylePanel1.Size = new System.Drawing.Size(572, 23);
            this.visualStylePanel1.TabIndex = 40;
            // 
            // statusLabel
            // 
            this.statusLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.statusLabel.Location = new System.Drawing.Point(101, 1);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(470, 21);
            this.statusLabel.TabIndex = 1;
            this.statusLabel.Text = "Bereit";
            this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // progressBar
            // 
            this.progressBar.Dock = System.Windows.Forms.DockStyle.Left;
            this.progressBar.Location = new System.Drawing.Point(1, 1);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(100, 21);
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar.TabIndex = 0;
            // 
            // loadDataBackgroundWorker
            // 
            this.loadDataBackgroundWorker.WorkerReportsProgress = true;
            this.loadDataBackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.loadDataBackgroundWorker_DoWork);
            this.loadDataBackgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.pg_ProgressChanged);
            this.loadDataBackgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.loadDataBackgroundWorker_RunWorkerCompleted);
            // 
            // loadAccessMandantenBackgroundWorker
            // 
            this.loadAccessMandantenBackgroundWorker.WorkerReportsProgress = true;
            this.loadAccessMandantenBackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.loadAccessMandantenBackgroundWorker_DoWork);
            this.loadAccessMandantenBackgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.pg_ProgressChanged);
            this.loadAccessMandantenBackgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.loadAccessMandantenBackgroundWorker_RunWorkerCompleted);
            // 
            // saveBackgroundWorker
            // 
            this.saveBackgroundWorker.WorkerReportsProgress = true;
            this.saveBackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.saveBackgroundWorker_DoWork);
            this.saveBackgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.pg_ProgressChanged);
            this.saveBackgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.saveBackgroundWorker_RunWorkerCompleted);
            // 
            // mdimportErrorProvider
            // 
            this.mdimportErrorProvider.ContainerControl = this;
            this.mdimportErrorProvider.DataSource = this.mandimportBindingSource;
            // 
            // EditImportForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.abbrechenButton;
            this.ClientSize = new System.Drawing.Size(770, 495);
            this.Controls.Add(this.visualStylePanel1);
            this.Controls.Add(this.importMandantGroupBox);
            this.Controls.Add(this.importPersonGroupBox);
            this.Controls.Add(this.abbrechenButton);
            this.Controls.Add(this.saveButton);
            this.MinimumSize = new System.Drawing.Size(725, 450);
            this.Name = "EditImportForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Bearbeiten von Importinformationen";
            ((System.ComponentModel.ISupportInitialize)(this.importinformationBindingSource)).EndInit();
            this.importPersonGroupBox.ResumeLayout(false);
            this.importPersonGroupBox.PerformLayout();
            this.importMandantGroupBox.ResumeLayout(false);
            this.mdimportPanel.ResumeLayout(false);
            this.mdimportPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mdimportGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mandimportBindingSource)).EndInit();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.visualStylePanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mdimportErrorProvider)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button abbrechenButton;
        private System.Windows.Forms.Button saveButton;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox adresscodeTextBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox atpFirmaTextBox;
        private System.Windows.Forms.GroupBox importPersonGroupBox;
        private System.Windows.Forms.Label personimportinformationInfoLabel;
        private System.Windows.Forms.GroupBox importMandantGroupBox;
        private Vallalia.ComponentModel.Design.BaseObjectGrid mdimportGrid;
        private System.Windows.Forms.Button selAdresseButton;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.BindingSource importinformationBindingSource;
        private Vallalia.Common.Controls.VisualStylePanel visualStylePanel1;
        private System.Windows.Forms.Label statusLabel;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.ComponentModel.BackgroundWorker loadDataBackgroundWorker;
        private System.Windows.Forms.BindingSource mandimportBindingSource;
        private System.Windows.Forms.Panel mdimportPanel;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton showDeletedFirmsToolStripButton;
        private System.ComponentModel.BackgroundWorker loadAccessMandantenBackgroundWorker;
        private System.ComponentModel.BackgroundWorker saveBackgroundWorker;
        private System.Windows.Forms.ErrorProvider mdimportErrorProvider;
        private System.Windows.Forms.Button delAdrButton;
    }
}
