namespace Vallalia.FakturaLib.Controls
{
    partial class RechnungenListControl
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

            var config = _runtimeEnvironment?.GetConfig(false);
            if (config?.UserBezogeneEinstellungen != null)
            {
                config.UserBezogeneEinstellungen.PropertyChanged -= UserBezogeneEinstellungen_PropertyChanged;
            }
            
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RechnungenListControl));
            this.rechnungenGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.showProtocolToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rechnungenListToolStrip = new System.Windows.Forms.ToolStrip();
            this.refreshToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.removeToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.printToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.filterEndgueltigToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.filterStorniertToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.filterVorlaeufigToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.filterRechnungToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.filterGutschriftToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.hmdfibuToolStripLabel = new System.Windows.Forms.ToolStripLabel();
            this.vallaliaFibuFilterToolStripComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.exportToolStripLabel = new System.Windows.Forms.ToolStripLabel();
            this.exportFilterToolStripComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.vonDateToolStripLabel = new System.Windows.Forms.ToolStripLabel();
            this.vonDateToolStripTextBox = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.bisDateToolStripLabel = new System.Windows.Forms.ToolStripLabel();
            this.bisDateToolStripTextBox = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.monateToolStripNumericUpDown = new Vallalia.Common.Controls.ToolStripNumericUpDown();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.searchPanel = new Vallalia.Common.Controls.SearchPanel();
            this.userConfigBindingSource = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.rechnungenGrid)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            this.rechnungenListToolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.monateToolStripNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.userConfigBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // rechnungenGrid
            // 
            this.rechnungenGrid.AllowEditing = false;
            this.rechnungenGrid.AutoGenerateColumns = false;
            this.rechnungenGrid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromCursor;
            this.rechnungenGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.XpThemes;
            this.rechnungenGrid.ColumnInfo = resources.GetString("rechnungenGrid.ColumnInfo");
            this.rechnungenGrid.ContextMenuStrip = this.contextMenuStrip;
            this.rechnungenGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rechnungenGrid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.rechnungenGrid.Location = new System.Drawing.Point(0, 26);
            this.rechnungenGrid.Name = "rechnungenGrid";
            this.rechnungenGrid.Rows.Count = 1;
            this.rechnungenGrid.Rows.DefaultSize = 17;
            this.rechnungenGrid.Rows.MinSize = 21;
            this.rechnungenGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.rechnungenGrid.Size = new System.Drawing.Size(1200, 416);
            this.rechnungenGrid.StyleInfo = resources.GetString("rechnungenGrid.StyleInfo");
            this.rechnungenGrid.TabIndex = 5;
            this.rechnungenGrid.AfterSort += new C1.Win.C1FlexGrid.SortColEventHandler(this.rechnungenGrid_AfterSort);
            this.rechnungenGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.rechnungenGrid_KeyDown);
            this.rechnungenGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.rechnungenGrid_MouseDoubleClick);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showProtocolToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(181, 48);
            // 
            // showProtocolToolStripMenuItem
            // 
            this.showProtocolToolStripMenuItem.Image = global::Vallalia.FakturaLib.Properties.Resources.Archiv;
            this.showProtocolToolStripMenuItem.Name = "showProtocolToolStripMenuItem";
            this.showProtocolToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.showProtocolToolStripMenuItem.Text = "Protokoll anzeigen";
            this.showProtocolToolStripMenuItem.Click += new System.EventHandler(this.showProtocolToolStripMenuItem_Click);
            // 
            // rechnungenListToolStrip
            // 
            this.rechnungenListToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.rechnungenListToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.refreshToolStripButton,
            this.toolStripSeparator1,
            this.removeToolStripButton,
            this.printToolStripButton,
            this.toolStripSeparator3,
            this.filterEndgueltigToolStripButton,
            this.filterStorniertToolStripButton,
            this.filterVorlaeufigToolStripButton,
            this.toolStripSeparator2,
            this.filterRechnungToolStripButton,
            this.filterGutschriftToolStripButton,
            this.toolStripSeparator8,
            this.hmdfibuToolStripLabel,
            this.vallaliaFibuFilterToolStripComboBox,
            this.toolStripSeparator5,
            this.exportToolStripLabel,
            this.exportFilterToolStripComboBox,
            this.toolStripSeparator7,
            this.vonDateToolStripLabel,
            this.vonDateToolStripTextBox,
            this.toolStripSeparator6,
            this.bisDateToolStripLabel,
            this.bisDateToolStripTextBox,
            this.toolStripSeparator4,
            this.toolStripLabel2,
            this.monateToolStripNumericUpDown,
            this.toolStripLabel1});
            this.rechnungenListToolStrip.Location = new System.Drawing.Point(0, 0);
            this.rechnungenListToolStrip.Name = "rechnungenListToolStrip";
            this.rechnungenListToolStrip.Size = new System.Drawing.Size(1200, 26);
            this.rechnungenListToolStrip.TabIndex = 3;
            this.rechnungenListToolStrip.Text = "toolStrip1";
            // 
            // refreshToolStripButton
            // 
            this.refreshToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.refreshToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("refreshToolStripButton.Image")));
            this.refreshToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.refreshToolStripButton.Name = "refreshToolStripButton";
            this.refreshToolStripButton.Size = new System.Drawing.Size(23, 23);
            this.refreshToolStripButton.Text = "Rechnungsliste aktualisieren";
            this.refreshToolStripButton.Click += new System.EventHandler(this.refreshToolStripButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 26);
            // 
            // removeToolStripButton
            // 
            this.removeToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.removeToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("removeToolStripButton.Image")));
            this.removeToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.removeToolStripButton.Name = "removeToolStripButton";
            this.removeToolStripButton.Size = new System.Drawing.Size(23, 23);
            this.removeToolStripButton.Text = "Rechnung stornieren";
            this.removeToolStripButton.Click += new System.EventHandler(this.removeToolStripButton_Click);
            // 
            // printToolStripButton
            // 
            this.printToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.printToolStripButton.Image = global::Vallalia.FakturaLib.Properties.Resources.PrintPreviewHS;
            this.printToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.printToolStripButton.Name = "printToolStripButton";
            this.printToolStripButton.Size = new System.Drawing.Size(23, 23);
            this.printToolStripButton.Text = "Druckenvorschau";
            this.printToolStripButton.Click += new System.EventHandler(this.printToolStripButton_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 26);
            // 
            // filterEndgueltigToolStripButton
            // 
            this.filterEndgueltigToolStripButton.Checked = true;
            this.filterEndgueltigToolStripButton.CheckOnClick = true;
            this.filterEndgueltigToolStripButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this.filterEndgueltigToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.filterEndgueltigToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("filterEndgueltigToolStripButton.Image")));
            this.filterEndgueltigToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.filterEndgueltigToolStripButton.Name = "filterEndgueltigToolStripButton";
            this.filterEndgueltigToolStripButton.Size = new System.Drawing.Size(23, 23);
            this.filterEndgueltigToolStripButton.Text = "Endgültige Rechnungen";
            this.filterEndgueltigToolStripButton.Click += new System.EventHandler(this.filterEndgueltigToolStripButton_Click);
            // 
            // filterStorniertToolStripButton
            // 
            this.filterStorniertToolStripButton.Checked = true;
            this.filterStorniertToolStripButton.CheckOnClick = true;
            this.filterStorniertToolStripButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this.filterStorniertToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.filterStorniertToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("filterStorniertToolStripButton.Image")));
            this.filterStorniertToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.filterStorniertToolStripButton.Name = "filterStorniertToolStripButton";
            this.filterStorniertToolStripButton.Size = new System.Drawing.Size(23, 23);
            this.filterStorniertToolStripButton.Text = "Stornierte Rechnungen";
            this.filterStorniertToolStripButton.Click += new System.EventHandler(this.filterStorniertToolStripButton_Click);
            // 
            // filterVorlaeufigToolStripButton
            // 
            this.filterVorlaeufigToolStripButton.Checked = true;
            this.filterVorlaeufigToolStripButton.CheckOnClick = true;
            this.filterVorlaeufigToolStripButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this.filterVorlaeufigToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.filterVorlaeufigToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("filterVorlaeufigToolStripButton.Image")));
            this.filterVorlaeufigToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.filterVorlaeufigToolStripButton.Name = "filterVorlaeufigToolStripButton";
            this.filterVorlaeufigToolStripButton.Size = new System.Drawing.Size(23, 23);
            this.filterVorlaeufigToolStripButton.Text = "Vorläufige Rechnungen";
            this.filterVorlaeufigToolStripButton.Click += new System.EventHandler(this.filterVorlaeufigToolStripButton_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 26);
            // 
            // filterRechnungToolStripButton
            // 
            this.filterRechnungToolStripButton.Checked = true;
            this.filterRechnungToolStripButton.CheckOnClick = true;
            this.filterRechnungToolStripButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this.filterRechnungToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.filterRechnungToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("filterRechnungToolStripButton.Image")));
            this.filterRechnungToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.filterRechnungToolStripButton.Name = "filterRechnungToolStripButton";
            this.filterRechnungToolStripButton.Size = new System.Drawing.Size(23, 23);
            this.filterRechnungToolStripButton.Text = "R";
            this.filterRechnungToolStripButton.ToolTipText = "Rechnungen";
            this.filterRechnungToolStripButton.Click += new System.EventHandler(this.filterRechnungToolStripButton_Click);
            // 
            // filterGutschriftToolStripButton
            // 
            this.filterGutschriftToolStripButton.Checked = true;
            this.filterGutschriftToolStripButton.CheckOnClick = true;
            this.filterGutschriftToolStripButton.CheckState = System.Windows.Forms.CheckState.Checked;
            this.filterGutschriftToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.filterGutschriftToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("filterGutschriftToolStripButton.Image")));
            this.filterGutschriftToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.filterGutschriftToolStripButton.Name = "filterGutschriftToolStripButton";
            this.filterGutschriftToolStripButton.Size = new System.Drawing.Size(23, 23);
            this.filterGutschriftToolStripButton.Text = "G";
            this.filterGutschriftToolStripButton.ToolTipText = "Gutschriften";
            this.filterGutschriftToolStripButton.Click += new System.EventHandler(this.filterGutschriftToolStripButton_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(6, 26);
            // 
            // hmdfibuToolStripLabel
            // 
            this.hmdfibuToolStripLabel.Name = "hmdfibuToolStripLabel";
            this.hmdfibuToolStripLabel.Size = new System.Drawing.Size(56, 23);
            this.hmdfibuToolStripLabel.Text = "vallalia.fibu";
            // 
            // vallaliaFibuFilterToolStripComboBox
            // 
            this.vallaliaFibuFilterToolStripComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.vallaliaFibuFilterToolStripComboBox.Name = "vallaliaFibuFilterToolStripComboBox";
            this.vallaliaFibuFilterToolStripComboBox.Size = new System.Drawing.Size(121, 26);
            this.vallaliaFibuFilterToolStripComboBox.SelectedIndexChanged += new System.EventHandler(this.vallaliaFibuFilterToolStripComboBox_SelectedIndexChanged);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 26);
            // 
            // exportToolStripLabel
            // 
            this.exportToolStripLabel.Name = "exportToolStripLabel";
            this.exportToolStripLabel.Size = new System.Drawing.Size(40, 23);
            this.exportToolStripLabel.Text = "Export";
            // 
            // exportFilterToolStripComboBox
            // 
            this.exportFilterToolStripComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.exportFilterToolStripComboBox.Name = "exportFilterToolStripComboBox";
            this.exportFilterToolStripComboBox.Size = new System.Drawing.Size(121, 26);
            this.exportFilterToolStripComboBox.SelectedIndexChanged += new System.EventHandler(this.exportFilterToolStripComboBox_SelectedIndexChanged);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(6, 26);
            // 
            // vonDateToolStripLabel
            // 
            this.vonDateToolStripLabel.Name = "vonDateToolStripLabel";
            this.vonDateToolStripLabel.Size = new System.Drawing.Size(80, 23);
            this.vonDateToolStripLabel.Text = "RgDatum von";
            // 
            // vonDateToolStripTextBox
            // 
            this.vonDateToolStripTextBox.MaxLength = 11;
            this.vonDateToolStripTextBox.Name = "vonDateToolStripTextBox";
            this.vonDateToolStripTextBox.Size = new System.Drawing.Size(100, 26);
            this.vonDateToolStripTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.vonDateToolStripTextBox_KeyUp);
            this.vonDateToolStripTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.vonDateToolStripTextBox_Validating);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 26);
            // 
            // bisDateToolStripLabel
            // 
            this.bisDateToolStripLabel.Name = "bisDateToolStripLabel";
            this.bisDateToolStripLabel.Size = new System.Drawing.Size(75, 23);
            this.bisDateToolStripLabel.Text = "RgDatum bis";
            // 
            // bisDateToolStripTextBox
            // 
            this.bisDateToolStripTextBox.MaxLength = 11;
            this.bisDateToolStripTextBox.Name = "bisDateToolStripTextBox";
            this.bisDateToolStripTextBox.Size = new System.Drawing.Size(100, 26);
            this.bisDateToolStripTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.bisDateToolStripTextBox_KeyUp);
            this.bisDateToolStripTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.bisDateToolStripTextBox_Validating);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 26);
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(63, 23);
            this.toolStripLabel2.Text = "Monat(en)";
            // 
            // monateToolStripNumericUpDown
            // 
            this.monateToolStripNumericUpDown.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.monateToolStripNumericUpDown.Name = "monateToolStripNumericUpDown";
            this.monateToolStripNumericUpDown.Size = new System.Drawing.Size(35, 23);
            this.monateToolStripNumericUpDown.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.monateToolStripNumericUpDown.ValueChanged += new System.EventHandler(this.monateToolStripNumericUpDown_ValueChanged);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(90, 23);
            this.toolStripLabel1.Text = "nur die letzte(n)";
            // 
            // searchPanel
            // 
            this.searchPanel.BackColor = System.Drawing.SystemColors.Window;
            this.searchPanel.CueBanner = "Suchen";
            this.searchPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.searchPanel.Location = new System.Drawing.Point(0, 442);
            this.searchPanel.Name = "searchPanel";
            this.searchPanel.SelectionStart = 0;
            this.searchPanel.Size = new System.Drawing.Size(1200, 20);
            this.searchPanel.TabIndex = 4;
            this.searchPanel.DoSearch += new System.EventHandler(this.searchPanel_DoSearch);
            // 
            // userConfigBindingSource
            // 
            this.userConfigBindingSource.DataSource = typeof(Vallalia.Data.Faktura.Models.UserBezogeneEinstellungen);
            // 
            // RechnungenListControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.rechnungenGrid);
            this.Controls.Add(this.searchPanel);
            this.Controls.Add(this.rechnungenListToolStrip);
            this.Name = "RechnungenListControl";
            this.Size = new System.Drawing.Size(1200, 462);
            ((System.ComponentModel.ISupportInitialize)(this.rechnungenGrid)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            this.rechnungenListToolStrip.ResumeLayout(false);
            this.rechnungenListToolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.monateToolStripNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.userConfigBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private C1.Win.C1FlexGrid.C1FlexGrid rechnungenGrid;
        private Vallalia.Common.Controls.SearchPanel searchPanel;
        private System.Windows.Forms.ToolStrip rechnungenListToolStrip;
        private System.Windows.Forms.ToolStripButton refreshToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton removeToolStripButton;
        private Vallalia.Common.Controls.ToolStripNumericUpDown monateToolStripNumericUpDown;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.BindingSource userConfigBindingSource;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton filterEndgueltigToolStripButton;
        private System.Windows.Forms.ToolStripButton filterVorlaeufigToolStripButton;
        private System.Windows.Forms.ToolStripButton filterStorniertToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton printToolStripButton;
        private System.Windows.Forms.ToolStripTextBox bisDateToolStripTextBox;
        private System.Windows.Forms.ToolStripLabel bisDateToolStripLabel;
        private System.Windows.Forms.ToolStripTextBox vonDateToolStripTextBox;
        private System.Windows.Forms.ToolStripLabel vonDateToolStripLabel;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripComboBox vallaliaFibuFilterToolStripComboBox;
        private System.Windows.Forms.ToolStripComboBox exportFilterToolStripComboBox;
        private System.Windows.Forms.ToolStripLabel hmdfibuToolStripLabel;
        private System.Windows.Forms.ToolStripLabel exportToolStripLabel;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripButton filterRechnungToolStripButton;
        private System.Windows.Forms.ToolStripButton filterGutschriftToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem showProtocolToolStripMenuItem;
    }
}
