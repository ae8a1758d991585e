namespace Vallalia.Kanzlei.Scan 
{
    partial class ScanningDialog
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
                components = null;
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
            this._btAbort = new System.Windows.Forms.Button();
            this._btScan = new System.Windows.Forms.Button();
            this.cbxFeederEnabled = new System.Windows.Forms.CheckBox();
            this.cbxDuplexEnabled = new System.Windows.Forms.CheckBox();
            this._grPrefs = new System.Windows.Forms.GroupBox();
            this.lblSelectScanner = new System.Windows.Forms.Label();
            this.lbSources = new System.Windows.Forms.ListBox();
            this.cbxShowInfo = new System.Windows.Forms.CheckBox();
            this._grStatus = new System.Windows.Forms.GroupBox();
            this.lblDuplex = new System.Windows.Forms.Label();
            this.lblFeeder = new System.Windows.Forms.Label();
            this.lblFlatbed = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.grpHelligkeit = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.rbBrightSehrHell = new System.Windows.Forms.RadioButton();
            this.rbBrightHell = new System.Windows.Forms.RadioButton();
            this.rbBrightNormal = new System.Windows.Forms.RadioButton();
            this.rbBrightDunkel = new System.Windows.Forms.RadioButton();
            this.rbBrightSehrDunkel = new System.Windows.Forms.RadioButton();
            this._picLogo = new System.Windows.Forms.PictureBox();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.lblRemoteScanVersion = new System.Windows.Forms.Label();
            this._grPrefs.SuspendLayout();
            this._grStatus.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.grpHelligkeit.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._picLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // _btAbort
            // 
            this._btAbort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btAbort.Location = new System.Drawing.Point(441, 272);
            this._btAbort.Name = "_btAbort";
            this._btAbort.Size = new System.Drawing.Size(75, 23);
            this._btAbort.TabIndex = 1;
            this._btAbort.Text = "Beenden";
            this._btAbort.UseVisualStyleBackColor = true;
            this._btAbort.Click += new System.EventHandler(this._btAbort_Click);
            // 
            // _btScan
            // 
            this._btScan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._btScan.Location = new System.Drawing.Point(360, 272);
            this._btScan.Name = "_btScan";
            this._btScan.Size = new System.Drawing.Size(75, 23);
            this._btScan.TabIndex = 0;
            this._btScan.Text = "Scannen";
            this._btScan.UseVisualStyleBackColor = true;
            this._btScan.Click += new System.EventHandler(this._btScan_Click);
            // 
            // cbxFeederEnabled
            // 
            this.cbxFeederEnabled.AutoSize = true;
            this.cbxFeederEnabled.Enabled = false;
            this.cbxFeederEnabled.Location = new System.Drawing.Point(13, 19);
            this.cbxFeederEnabled.Margin = new System.Windows.Forms.Padding(6, 3, 3, 3);
            this.cbxFeederEnabled.Name = "cbxFeederEnabled";
            this.cbxFeederEnabled.Size = new System.Drawing.Size(144, 17);
            this.cbxFeederEnabled.TabIndex = 0;
            this.cbxFeederEnabled.Text = "Stapeleinzug verwenden";
            this.cbxFeederEnabled.UseVisualStyleBackColor = true;
            // 
            // cbxDuplexEnabled
            // 
            this.cbxDuplexEnabled.AutoSize = true;
            this.cbxDuplexEnabled.Location = new System.Drawing.Point(13, 38);
            this.cbxDuplexEnabled.Margin = new System.Windows.Forms.Padding(6, 3, 3, 3);
            this.cbxDuplexEnabled.Name = "cbxDuplexEnabled";
            this.cbxDuplexEnabled.Size = new System.Drawing.Size(151, 17);
            this.cbxDuplexEnabled.TabIndex = 1;
            this.cbxDuplexEnabled.Text = "Duplex-Modus verwenden";
            this.cbxDuplexEnabled.UseVisualStyleBackColor = true;
            // 
            // _grPrefs
            // 
            this._grPrefs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this._grPrefs.Controls.Add(this.lblSelectScanner);
            this._grPrefs.Controls.Add(this.lbSources);
            this._grPrefs.Location = new System.Drawing.Point(12, 105);
            this._grPrefs.Margin = new System.Windows.Forms.Padding(6, 3, 3, 6);
            this._grPrefs.Name = "_grPrefs";
            this._grPrefs.Padding = new System.Windows.Forms.Padding(10);
            this._grPrefs.Size = new System.Drawing.Size(298, 158);
            this._grPrefs.TabIndex = 2;
            this._grPrefs.TabStop = false;
            this._grPrefs.Text = "Verfügbare Scanner";
            // 
            // lblSelectScanner
            // 
            this.lblSelectScanner.AutoSize = true;
            this.lblSelectScanner.Location = new System.Drawing.Point(13, 24);
            this.lblSelectScanner.Name = "lblSelectScanner";
            this.lblSelectScanner.Size = new System.Drawing.Size(87, 13);
            this.lblSelectScanner.TabIndex = 1;
            this.lblSelectScanner.Text = "Scanner wählen:";
            // 
            // lbSources
            // 
            this.lbSources.FormattingEnabled = true;
            this.lbSources.Location = new System.Drawing.Point(13, 40);
            this.lbSources.Name = "lbSources";
            this.lbSources.Size = new System.Drawing.Size(272, 108);
            this.lbSources.TabIndex = 0;
            this.lbSources.SelectedIndexChanged += new System.EventHandler(this.lbSources_SelectedIndexChanged);
            this.lbSources.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lbSources_MouseMove);
            this.lbSources.MouseLeave += new System.EventHandler(this.lbSources_MouseLeave);
            // 
            // cbxShowInfo
            // 
            this.cbxShowInfo.AutoSize = true;
            this.cbxShowInfo.Location = new System.Drawing.Point(13, 57);
            this.cbxShowInfo.Margin = new System.Windows.Forms.Padding(6, 3, 3, 3);
            this.cbxShowInfo.Name = "cbxShowInfo";
            this.cbxShowInfo.Size = new System.Drawing.Size(177, 17);
            this.cbxShowInfo.TabIndex = 3;
            this.cbxShowInfo.Text = "Scannerinformationen anzeigen";
            this.cbxShowInfo.UseVisualStyleBackColor = true;
            // 
            // _grStatus
            // 
            this._grStatus.Controls.Add(this.lblDuplex);
            this._grStatus.Controls.Add(this.lblFeeder);
            this._grStatus.Controls.Add(this.lblFlatbed);
            this._grStatus.Location = new System.Drawing.Point(87, 12);
            this._grStatus.Name = "_grStatus";
            this._grStatus.Padding = new System.Windows.Forms.Padding(10);
            this._grStatus.Size = new System.Drawing.Size(134, 87);
            this._grStatus.TabIndex = 5;
            this._grStatus.TabStop = false;
            this._grStatus.Text = "Fähigkeiten";
            // 
            // lblDuplex
            // 
            this.lblDuplex.AutoSize = true;
            this.lblDuplex.Location = new System.Drawing.Point(13, 61);
            this.lblDuplex.Margin = new System.Windows.Forms.Padding(3);
            this.lblDuplex.Name = "lblDuplex";
            this.lblDuplex.Size = new System.Drawing.Size(72, 13);
            this.lblDuplex.TabIndex = 8;
            this.lblDuplex.Text = "Duplexeinheit";
            // 
            // lblFeeder
            // 
            this.lblFeeder.AutoSize = true;
            this.lblFeeder.Location = new System.Drawing.Point(13, 42);
            this.lblFeeder.Margin = new System.Windows.Forms.Padding(3);
            this.lblFeeder.Name = "lblFeeder";
            this.lblFeeder.Size = new System.Drawing.Size(68, 13);
            this.lblFeeder.TabIndex = 7;
            this.lblFeeder.Text = "Stapeleinzug";
            // 
            // lblFlatbed
            // 
            this.lblFlatbed.AutoSize = true;
            this.lblFlatbed.Location = new System.Drawing.Point(13, 23);
            this.lblFlatbed.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.lblFlatbed.Name = "lblFlatbed";
            this.lblFlatbed.Size = new System.Drawing.Size(52, 13);
            this.lblFlatbed.TabIndex = 6;
            this.lblFlatbed.Text = "Flachbett";
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.cbxShowInfo);
            this.groupBox1.Controls.Add(this.cbxFeederEnabled);
            this.groupBox1.Controls.Add(this.cbxDuplexEnabled);
            this.groupBox1.Location = new System.Drawing.Point(227, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(5);
            this.groupBox1.Size = new System.Drawing.Size(289, 87);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Einstellungen";
            // 
            // grpHelligkeit
            // 
            this.grpHelligkeit.Controls.Add(this.label2);
            this.grpHelligkeit.Controls.Add(this.label1);
            this.grpHelligkeit.Controls.Add(this.rbBrightSehrHell);
            this.grpHelligkeit.Controls.Add(this.rbBrightHell);
            this.grpHelligkeit.Controls.Add(this.rbBrightNormal);
            this.grpHelligkeit.Controls.Add(this.rbBrightDunkel);
            this.grpHelligkeit.Controls.Add(this.rbBrightSehrDunkel);
            this.grpHelligkeit.Location = new System.Drawing.Point(316, 105);
            this.grpHelligkeit.Name = "grpHelligkeit";
            this.grpHelligkeit.Size = new System.Drawing.Size(200, 158);
            this.grpHelligkeit.TabIndex = 7;
            this.grpHelligkeit.TabStop = false;
            this.grpHelligkeit.Text = "Dokumententyp (Helligkeit)";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 89);
            this.label2.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(138, 13);
            this.label2.TabIndex = 14;
            this.label2.Text = "Helles Dokument abdunkeln";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 50);
            this.label1.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(142, 13);
            this.label1.TabIndex = 13;
            this.label1.Text = "Dunkles Dokument aufhellen";
            // 
            // rbBrightSehrHell
            // 
            this.rbBrightSehrHell.AutoSize = true;
            this.rbBrightSehrHell.Location = new System.Drawing.Point(100, 66);
            this.rbBrightSehrHell.Name = "rbBrightSehrHell";
            this.rbBrightSehrHell.Size = new System.Drawing.Size(65, 17);
            this.rbBrightSehrHell.TabIndex = 12;
            this.rbBrightSehrHell.Text = "sehr hell";
            this.rbBrightSehrHell.UseVisualStyleBackColor = true;
            // 
            // rbBrightHell
            // 
            this.rbBrightHell.AutoSize = true;
            this.rbBrightHell.Location = new System.Drawing.Point(24, 66);
            this.rbBrightHell.Name = "rbBrightHell";
            this.rbBrightHell.Size = new System.Drawing.Size(41, 17);
            this.rbBrightHell.TabIndex = 11;
            this.rbBrightHell.Text = "hell";
            this.rbBrightHell.UseVisualStyleBackColor = true;
            // 
            // rbBrightNormal
            // 
            this.rbBrightNormal.AutoSize = true;
            this.rbBrightNormal.Checked = true;
            this.rbBrightNormal.Location = new System.Drawing.Point(24, 27);
            this.rbBrightNormal.Name = "rbBrightNormal";
            this.rbBrightNormal.Size = new System.Drawing.Size(57, 17);
            this.rbBrightNormal.TabIndex = 10;
            this.rbBrightNormal.TabStop = true;
            this.rbBrightNormal.Text = "normal";
            this.rbBrightNormal.UseVisualStyleBackColor = true;
            // 
            // rbBrightDunkel
            // 
            this.rbBrightDunkel.AutoSize = true;
            this.rbBrightDunkel.Location = new System.Drawing.Point(24, 105);
            this.rbBrightDunkel.Name = "rbBrightDunkel";
            this.rbBrightDunkel.Size = new System.Drawing.Size(56, 17);
            this.rbBrightDunkel.TabIndex = 9;
            this.rbBrightDunkel.Text = "dunkel";
            this.rbBrightDunkel.UseVisualStyleBackColor = true;
            // 
            // rbBrightSehrDunkel
            // 
            this.rbBrightSehrDunkel.AutoSize = true;
            this.rbBrightSehrDunkel.Location = new System.Drawing.Point(100, 105);
            this.rbBrightSehrDunkel.Name = "rbBrightSehrDunkel";
            this.rbBrightSehrDunkel.Size = new System.Drawing.Size(80, 17);
            this.rbBrightSehrDunkel.TabIndex = 8;
            this.rbBrightSehrDunkel.Text = "sehr dunkel";
            this.rbBrightSehrDunkel.UseVisualStyleBackColor = true;
            // 
            // _picLogo
            // 
            this._picLogo.Image = global::Vallalia.Kanzlei.Scan.Properties.Resources.Scanner_48x48;
            this._picLogo.Location = new System.Drawing.Point(12, 17);
            this._picLogo.Margin = new System.Windows.Forms.Padding(3, 8, 8, 3);
            this._picLogo.Name = "_picLogo";
            this._picLogo.Size = new System.Drawing.Size(64, 64);
            this._picLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this._picLogo.TabIndex = 4;
            this._picLogo.TabStop = false;
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // lblRemoteScanVersion
            // 
            this.lblRemoteScanVersion.AutoSize = true;
            this.lblRemoteScanVersion.Location = new System.Drawing.Point(9, 277);
            this.lblRemoteScanVersion.Name = "lblRemoteScanVersion";
            this.lblRemoteScanVersion.Size = new System.Drawing.Size(119, 13);
            this.lblRemoteScanVersion.TabIndex = 8;
            this.lblRemoteScanVersion.Text = "Direct.Scan Version: V1";
            // 
            // ScanningDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(528, 307);
            this.ControlBox = false;
            this.Controls.Add(this.lblRemoteScanVersion);
            this.Controls.Add(this.grpHelligkeit);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this._grStatus);
            this.Controls.Add(this._grPrefs);
            this.Controls.Add(this._picLogo);
            this.Controls.Add(this._btScan);
            this.Controls.Add(this._btAbort);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ScanningDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Dokumente einscannen ...";
            this._grPrefs.ResumeLayout(false);
            this._grPrefs.PerformLayout();
            this._grStatus.ResumeLayout(false);
            this._grStatus.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.grpHelligkeit.ResumeLayout(false);
            this.grpHelligkeit.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._picLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.Button _btAbort;
        private System.Windows.Forms.Button _btScan;
        private System.Windows.Forms.CheckBox cbxFeederEnabled;
        private System.Windows.Forms.CheckBox cbxDuplexEnabled;
        private System.Windows.Forms.PictureBox _picLogo;
        private System.Windows.Forms.GroupBox _grPrefs;
        private System.Windows.Forms.CheckBox cbxShowInfo;
        private System.Windows.Forms.GroupBox _grStatus;
        private System.Windows.Forms.Label lblDuplex;
        private System.Windows.Forms.Label lblFeeder;
        private System.Windows.Forms.Label lblFlatbed;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ListBox lbSources;
        private System.Windows.Forms.GroupBox grpHelligkeit;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton rbBrightSehrHell;
        private System.Windows.Forms.RadioButton rbBrightHell;
        private System.Windows.Forms.RadioButton rbBrightNormal;
        private System.Windows.Forms.RadioButton rbBrightDunkel;
        private System.Windows.Forms.RadioButton rbBrightSehrDunkel;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.Label lblSelectScanner;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Label lblRemoteScanVersion;
    }
}
