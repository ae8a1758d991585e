namespace DrariRia.Import
{
    partial class PersonenAbgleichForm
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PersonenAbgleichForm));
            this.buttomVisualStylePanel = new Vallalia.Common.Controls.VisualStylePanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.statusLabel = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.syncButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.visualStylePanel1 = new Vallalia.Common.Controls.VisualStylePanel();
            this.headerPersonEinsVisualStylePanel = new Vallalia.Common.Controls.VisualStylePanel();
            this.aPersonLabel = new System.Windows.Forms.Label();
            this.visualStylePanel2 = new Vallalia.Common.Controls.VisualStylePanel();
            this.visualStylePanel3 = new Vallalia.Common.Controls.VisualStylePanel();
            this.bPersonLabel = new System.Windows.Forms.Label();
            this.loadBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.syncBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.infoVisualStylePanel = new Vallalia.Common.Controls.VisualStylePanel();
            this.visualStylePanel4 = new Vallalia.Common.Controls.VisualStylePanel();
            this.label11 = new System.Windows.Forms.Label();
            this.bestaetigenCheckBox = new System.Windows.Forms.CheckBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.bPersonSyncControl = new DrariRia.Import.PersonSyncControl();
            this.aPersonSyncControl = new DrariRia.Import.PersonSyncControl();
            this.buttomVisualStylePanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.visualStylePanel1.SuspendLayout();
            this.headerPersonEinsVisualStylePanel.SuspendLayout();
            this.visualStylePanel2.SuspendLayout();
            this.visualStylePanel3.SuspendLayout();
            this.infoVisualStylePanel.SuspendLayout();
            this.visualStylePanel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // buttomVisualStylePanel
            // 
            this.buttomVisualStylePanel.Controls.Add( this.panel1 );
            this.buttomVisualStylePanel.Controls.Add( this.syncButton );
            this.buttomVisualStylePanel.Controls.Add( this.cancelButton );
            this.buttomVisualStylePanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttomVisualStylePanel.Location = new System.Drawing.Point(0, 528);
            this.buttomVisualStylePanel.Name = "buttomVisualStylePanel";
            this.buttomVisualStylePanel.Size = new System.Drawing.Size( 779, 35 );
            this.buttomVisualStylePanel.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
            | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.panel1.Controls.Add( this.statusLabel );
            this.panel1.Controls.Add( this.progressBar );
            this.panel1.Location = new System.Drawing.Point(12, 4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size( 593, 22 );
            this.panel1.TabIndex = 1;
            // 
            // statusLabel
            // 
            this.statusLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.statusLabel.Location = new System.Drawing.Point(100, 0);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size( 493, 22 );
            this.statusLabel.TabIndex = 1;
            this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.statusLabel.Visible = false;
            // 
            // progressBar
            // 
            this.progressBar.Dock = System.Windows.Forms.DockStyle.Left;
            this.progressBar.Location = new System.Drawing.Point(0, 0);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size( 100, 22 );
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar.TabIndex = 0;
            this.progressBar.Visible = false;
            // 
            // syncButton
            // 
            this.syncButton.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.syncButton.DataBindings.Add( new System.Windows.Forms.Binding("Enabled", this.bindingSource, "WarnhinweisCheck", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged) );
            this.syncButton.Location = new System.Drawing.Point(611, 3);
            this.syncButton.Name = "syncButton";
            this.syncButton.Size = new System.Drawing.Size( 75, 23 );
            this.syncButton.TabIndex = 0;
            this.syncButton.Text = "Abgleichen";
            this.syncButton.UseVisualStyleBackColor = true;
            this.syncButton.Click += new System.EventHandler(this.syncButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(692, 3);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size( 75, 23 );
            this.cancelButton.TabIndex = 0;
            this.cancelButton.Text = "Abbrechen";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // visualStylePanel1
            // 
            this.visualStylePanel1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.visualStylePanel1.AutoSize = true;
            this.visualStylePanel1.BackColor = System.Drawing.Color.OldLace;
            this.visualStylePanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.visualStylePanel1.Controls.Add( this.aPersonSyncControl );
            this.visualStylePanel1.Controls.Add( this.headerPersonEinsVisualStylePanel );
            this.visualStylePanel1.Location = new System.Drawing.Point(9, 142);
            this.visualStylePanel1.Name = "visualStylePanel1";
            this.visualStylePanel1.Size = new System.Drawing.Size( 378, 377 );
            this.visualStylePanel1.TabIndex = 2;
            // 
            // headerPersonEinsVisualStylePanel
            // 
            this.headerPersonEinsVisualStylePanel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom;
            this.headerPersonEinsVisualStylePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.headerPersonEinsVisualStylePanel.Controls.Add( this.aPersonLabel );
            this.headerPersonEinsVisualStylePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.headerPersonEinsVisualStylePanel.Location = new System.Drawing.Point(1, 1);
            this.headerPersonEinsVisualStylePanel.Name = "headerPersonEinsVisualStylePanel";
            this.headerPersonEinsVisualStylePanel.Size = new System.Drawing.Size( 376, 28 );
            this.headerPersonEinsVisualStylePanel.TabIndex = 1;
            // 
            // aPersonLabel
            // 
            this.aPersonLabel.BackColor = System.Drawing.Color.Wheat;
            this.aPersonLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.aPersonLabel.Location = new System.Drawing.Point(0, 0);
            this.aPersonLabel.Name = "aPersonLabel";
            this.aPersonLabel.Size = new System.Drawing.Size( 376, 27 );
            this.aPersonLabel.TabIndex = 0;
            this.aPersonLabel.Text = "Person A";
            this.aPersonLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // visualStylePanel2
            // 
            this.visualStylePanel2.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.visualStylePanel2.AutoSize = true;
            this.visualStylePanel2.BackColor = System.Drawing.Color.AliceBlue;
            this.visualStylePanel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.visualStylePanel2.Controls.Add( this.bPersonSyncControl );
            this.visualStylePanel2.Controls.Add( this.visualStylePanel3 );
            this.visualStylePanel2.Location = new System.Drawing.Point(393, 142);
            this.visualStylePanel2.Name = "visualStylePanel2";
            this.visualStylePanel2.Size = new System.Drawing.Size( 377, 377 );
            this.visualStylePanel2.TabIndex = 2;
            // 
            // visualStylePanel3
            // 
            this.visualStylePanel3.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom;
            this.visualStylePanel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.visualStylePanel3.Controls.Add( this.bPersonLabel );
            this.visualStylePanel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.visualStylePanel3.Location = new System.Drawing.Point(1, 1);
            this.visualStylePanel3.Name = "visualStylePanel3";
            this.visualStylePanel3.Size = new System.Drawing.Size( 375, 28 );
            this.visualStylePanel3.TabIndex = 1;
            // 
            // bPersonLabel
            // 
            this.bPersonLabel.BackColor = System.Drawing.Color.LightSkyBlue;
            this.bPersonLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bPersonLabel.Location = new System.Drawing.Point(0, 0);
            this.bPersonLabel.Name = "bPersonLabel";
            this.bPersonLabel.Size = new System.Drawing.Size( 375, 27 );
            this.bPersonLabel.TabIndex = 0;
            this.bPersonLabel.Text = "Person B";
            this.bPersonLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // loadBackgroundWorker
            // 
            this.loadBackgroundWorker.WorkerReportsProgress = true;
            this.loadBackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.loadBackgroundWorker_DoWork);
            this.loadBackgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bw_ProgressChanged);
            this.loadBackgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.loadBackgroundWorker_RunWorkerCompleted);
            // 
            // syncBackgroundWorker
            // 
            this.syncBackgroundWorker.WorkerReportsProgress = true;
            this.syncBackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.syncBackgroundWorker_DoWork);
            this.syncBackgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bw_ProgressChanged);
            this.syncBackgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.syncBackgroundWorker_RunWorkerCompleted);
            // 
            // infoVisualStylePanel
            // 
            this.infoVisualStylePanel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.infoVisualStylePanel.BackColor = System.Drawing.SystemColors.Info;
            this.infoVisualStylePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.infoVisualStylePanel.Controls.Add( this.visualStylePanel4 );
            this.infoVisualStylePanel.Controls.Add( this.bestaetigenCheckBox );
            this.infoVisualStylePanel.Controls.Add( this.pictureBox1 );
            this.infoVisualStylePanel.Location = new System.Drawing.Point(9, 12);
            this.infoVisualStylePanel.Name = "infoVisualStylePanel";
            this.infoVisualStylePanel.Padding = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.infoVisualStylePanel.Size = new System.Drawing.Size( 761, 125 );
            this.infoVisualStylePanel.TabIndex = 7;
            // 
            // visualStylePanel4
            // 
            this.visualStylePanel4.AutoScroll = true;
            this.visualStylePanel4.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom;
            this.visualStylePanel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.visualStylePanel4.Controls.Add( this.label11 );
            this.visualStylePanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.visualStylePanel4.Location = new System.Drawing.Point(30, 6);
            this.visualStylePanel4.Padding = new System.Windows.Forms.Padding(0, 0, 0, 2);
            this.visualStylePanel4.Name = "visualStylePanel4";
            this.visualStylePanel4.Size = new System.Drawing.Size( 725, 94 );
            this.visualStylePanel4.TabIndex = 3;
            // 
            // label11
            // 
            this.label11.Dock = System.Windows.Forms.DockStyle.Top;
            this.label11.Location = new System.Drawing.Point(0, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size( 708, 94 );
            this.label11.TabIndex = 1;
            this.label11.Text = resources.GetString("label11.Text");
            // 
            // bestaetigenCheckBox
            // 
            this.bestaetigenCheckBox.DataBindings.Add( new System.Windows.Forms.Binding("CheckState", this.bindingSource, "WarnhinweisCheck", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged) );
            this.bestaetigenCheckBox.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bestaetigenCheckBox.Location = new System.Drawing.Point(30, 100);
            this.bestaetigenCheckBox.Name = "bestaetigenCheckBox";
            this.bestaetigenCheckBox.Size = new System.Drawing.Size( 725, 24 );
            this.bestaetigenCheckBox.TabIndex = 2;
            this.bestaetigenCheckBox.Text = "Hiermit bestätige ich, dass ich den Warntext zur Kenntnis genommen habe.";
            this.bestaetigenCheckBox.UseVisualStyleBackColor = true;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBox1.Image = global::Vallalia.Properties.Resources.Warning;
            this.pictureBox1.Location = new System.Drawing.Point(6, 6);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size( 24, 118 );
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // bindingSource
            // 
            this.bindingSource.DataSource = typeof(DrariRia.Import.PersonenAbgleichViewModel);
            // 
            // bPersonSyncControl
            // 
            this.bPersonSyncControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bPersonSyncControl.Location = new System.Drawing.Point(1, 29);
            this.bPersonSyncControl.Name = "bPersonSyncControl";
            this.bPersonSyncControl.Size = new System.Drawing.Size( 375, 347 );
            this.bPersonSyncControl.TabIndex = 0;
            // 
            // aPersonSyncControl
            // 
            this.aPersonSyncControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.aPersonSyncControl.Location = new System.Drawing.Point(1, 29);
            this.aPersonSyncControl.Name = "aPersonSyncControl";
            this.aPersonSyncControl.Size = new System.Drawing.Size( 376, 347 );
            this.aPersonSyncControl.TabIndex = 0;
            // 
            // PersonenAbgleichForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(779, 563);
            this.Controls.Add( this.infoVisualStylePanel );
            this.Controls.Add( this.buttomVisualStylePanel );
            this.Controls.Add( this.visualStylePanel2 );
            this.Controls.Add( this.visualStylePanel1 );
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(795, 600);
            this.Name = "PersonenAbgleichForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Abgleich von Person A zu B";
            this.buttomVisualStylePanel.ResumeLayout( false );
            this.panel1.ResumeLayout( false );
            this.visualStylePanel1.ResumeLayout( false );
            this.headerPersonEinsVisualStylePanel.ResumeLayout( false );
            this.visualStylePanel2.ResumeLayout( false );
            this.visualStylePanel3.ResumeLayout( false );
            this.infoVisualStylePanel.ResumeLayout( false );
            this.visualStylePanel4.ResumeLayout( false );
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            this.ResumeLayout( false );
            this.PerformLayout();

        }

        #endregion

        private PersonSyncControl aPersonSyncControl;
        private Vallalia.Common.Controls.VisualStylePanel buttomVisualStylePanel;
        private System.Windows.Forms.Button syncButton;
        private System.Windows.Forms.Button cancelButton;
        private Vallalia.Common.Controls.VisualStylePanel visualStylePanel1;
        private Vallalia.Common.Controls.VisualStylePanel headerPersonEinsVisualStylePanel;
        private System.Windows.Forms.Label aPersonLabel;
        private Vallalia.Common.Controls.VisualStylePanel visualStylePanel2;
        private PersonSyncControl bPersonSyncControl;
        private Vallalia.Common.Controls.VisualStylePanel visualStylePanel3;
        private System.Windows.Forms.Label bPersonLabel;
        private System.ComponentModel.BackgroundWorker loadBackgroundWorker;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label statusLabel;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.ComponentModel.BackgroundWorker syncBackgroundWorker;
        private Vallalia.Common.Controls.VisualStylePanel infoVisualStylePanel;
        private Vallalia.Common.Controls.VisualStylePanel visualStylePanel4;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.CheckBox bestaetigenCheckBox;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.BindingSource bindingSource;
    }
}
