namespace Vallalia.Kanzlei.Scan {
    public partial class ScanControl {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent() {
            this.ToolStrip = new System.Windows.Forms.ToolStrip();
            this.scanStripBn = new System.Windows.Forms.ToolStripButton();
            this.scanStripSep = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.zoomStripCb = new System.Windows.Forms.ToolStripComboBox();
            this.zommReinStripBn = new System.Windows.Forms.ToolStripButton();
            this.zoomRausStripBn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.rotateLeftStripBn = new System.Windows.Forms.ToolStripButton();
            this.rotateRightStripBn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.frameLeftStripBn = new System.Windows.Forms.ToolStripButton();
            this.frameInfoStripLb = new System.Windows.Forms.ToolStripLabel();
            this.frameRightStripBn = new System.Windows.Forms.ToolStripButton();
            this.fullScreenStripSep = new System.Windows.Forms.ToolStripSeparator();
            this.fullScreenStripBn = new System.Windows.Forms.ToolStripButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.previewPic = new System.Windows.Forms.PictureBox();
            this.ToolStrip.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.previewPic)).BeginInit();
            this.SuspendLayout();
            // 
            // ToolStrip
            // 
            this.ToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.ToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.scanStripBn,
            this.scanStripSep,
            this.fullScreenStripBn,
            this.fullScreenStripSep,
            this.toolStripLabel1,
            this.zoomStripCb,
            this.zommReinStripBn,
            this.zoomRausStripBn,
            this.toolStripSeparator1,
            this.rotateLeftStripBn,
            this.rotateRightStripBn,
            this.toolStripSeparator2,
            this.frameLeftStripBn,
            this.frameInfoStripLb,
            this.frameRightStripBn});
            this.ToolStrip.Location = new System.Drawing.Point(0, 0);
            this.ToolStrip.Name = "ToolStrip";
            this.ToolStrip.Size = new System.Drawing.Size(428, 25);
            this.ToolStrip.TabIndex = 5;
            this.ToolStrip.Text = "toolStrip1";
            // 
            // scanStripBn
            // 
            this.scanStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.scanStripBn.Image = global::Vallalia.Kanzlei.Scan.Properties.Resources.Scanner_16;
            this.scanStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.scanStripBn.Name = "scanStripBn";
            this.scanStripBn.Size = new System.Drawing.Size(23, 22);
            this.scanStripBn.Text = "Scannen";
            this.scanStripBn.Click += new System.EventHandler(this.scanStripBn_Click);
            // 
            // scanStripSep
            // 
            this.scanStripSep.Name = "scanStripSep";
            this.scanStripSep.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(37, 22);
            this.toolStripLabel1.Text = "Zoom:";
            // 
            // zoomStripCb
            // 
            this.zoomStripCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.zoomStripCb.Items.AddRange(new object[] {
            "Auto",
            "100%",
            "90%",
            "80%",
            "70%",
            "60%",
            "50%",
            "40%",
            "30%",
            "20%",
            "10%",
            "5%"});
            this.zoomStripCb.Name = "zoomStripCb";
            this.zoomStripCb.Size = new System.Drawing.Size(121, 25);
            this.zoomStripCb.SelectedIndexChanged += new System.EventHandler(this.zoomStripCb_SelectedIndexChanged);
            // 
            // zommReinStripBn
            // 
            this.zommReinStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.zommReinStripBn.Image = global::Vallalia.Kanzlei.Scan.Properties.Resources.reinZommen;
            this.zommReinStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.zommReinStripBn.Name = "zommReinStripBn";
            this.zommReinStripBn.Size = new System.Drawing.Size(23, 22);
            this.zommReinStripBn.Text = "Verkleinern";
            this.zommReinStripBn.Click += new System.EventHandler(this.zommReinStripBn_Click);
            // 
            // zoomRausStripBn
            // 
            this.zoomRausStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.zoomRausStripBn.Image = global::Vallalia.Kanzlei.Scan.Properties.Resources.rausZommen;
            this.zoomRausStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.zoomRausStripBn.Name = "zoomRausStripBn";
            this.zoomRausStripBn.Size = new System.Drawing.Size(23, 22);
            this.zoomRausStripBn.Text = "Vergrößern";
            this.zoomRausStripBn.Click += new System.EventHandler(this.zoomRausStripBn_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // rotateLeftStripBn
            // 
            this.rotateLeftStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.rotateLeftStripBn.Image = global::Vallalia.Kanzlei.Scan.Properties.Resources.shape_rotate_anticlockwise;
            this.rotateLeftStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.rotateLeftStripBn.Name = "rotateLeftStripBn";
            this.rotateLeftStripBn.Size = new System.Drawing.Size(23, 22);
            this.rotateLeftStripBn.Text = "Gegen den Uhrzeigersinn drehen";
            this.rotateLeftStripBn.Click += new System.EventHandler(this.rotateLeftStripBn_Click);
            // 
            // rotateRightStripBn
            // 
            this.rotateRightStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.rotateRightStripBn.Image = global::Vallalia.Kanzlei.Scan.Properties.Resources.shape_rotate_clockwise;
            this.rotateRightStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.rotateRightStripBn.Name = "rotateRightStripBn";
            this.rotateRightStripBn.Size = new System.Drawing.Size(23, 22);
            this.rotateRightStripBn.Text = "Im Uhrzeigersinn drehen";
            this.rotateRightStripBn.Click += new System.EventHandler(this.rotateRightStripBn_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // frameLeftStripBn
            // 
            this.frameLeftStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.frameLeftStripBn.Image = global::Vallalia.Kanzlei.Scan.Properties.Resources.DataContainer_MovePreviousHS;
            this.frameLeftStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.frameLeftStripBn.Name = "frameLeftStripBn";
            this.frameLeftStripBn.Size = new System.Drawing.Size(23, 22);
            this.frameLeftStripBn.Text = "Vorherige Seite";
            this.frameLeftStripBn.Click += new System.EventHandler(this.frameLeftStripBn_Click);
            // 
            // frameInfoStripLb
            // 
            this.frameInfoStripLb.Name = "frameInfoStripLb";
            this.frameInfoStripLb.Size = new System.Drawing.Size(23, 22);
            this.frameInfoStripLb.Text = "1/1";
            // 
            // frameRightStripBn
            // 
            this.frameRightStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.frameRightStripBn.Image = global::Vallalia.Kanzlei.Scan.Properties.Resources.DataContainer_MoveNextHS;
            this.frameRightStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.frameRightStripBn.Name = "frameRightStripBn";
            this.frameRightStripBn.Size = new System.Drawing.Size(23, 22);
            this.frameRightStripBn.Text = "Nächste Seite";
            this.frameRightStripBn.Click += new System.EventHandler(this.frameRightStripBn_Click);
            // 
            // fullScreenStripSep
            // 
            this.fullScreenStripSep.Name = "fullScreenStripSep";
            this.fullScreenStripSep.Size = new System.Drawing.Size(6, 25);
            // 
            // fullScreenStripBn
            // 
            this.fullScreenStripBn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.fullScreenStripBn.Image = global::Vallalia.Kanzlei.Scan.Properties.Resources.anwendung;
            this.fullScreenStripBn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.fullScreenStripBn.Name = "fullScreenStripBn";
            this.fullScreenStripBn.Size = new System.Drawing.Size(23, 22);
            this.fullScreenStripBn.Text = "Vollbild";
            this.fullScreenStripBn.Click += new System.EventHandler(this.fullScreenStripBn_Click);
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.Controls.Add(this.previewPic);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 25);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(428, 135);
            this.panel1.TabIndex = 4;
            // 
            // previewPic
            // 
            this.previewPic.Location = new System.Drawing.Point(14, 18);
            this.previewPic.Name = "previewPic";
            this.previewPic.Size = new System.Drawing.Size(93, 48);
            this.previewPic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.previewPic.TabIndex = 1;
            this.previewPic.TabStop = false;
            this.previewPic.DoubleClick += new System.EventHandler(this.fullScreenStripBn_Click);
            // 
            // ScanControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.ToolStrip);
            this.Name = "ScanControl";
            this.Size = new System.Drawing.Size(428, 160);
            this.ToolStrip.ResumeLayout(false);
            this.ToolStrip.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.previewPic)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStripButton scanStripBn;
        private System.Windows.Forms.ToolStripSeparator scanStripSep;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripComboBox zoomStripCb;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox previewPic;
        private System.Windows.Forms.ToolStripButton zommReinStripBn;
        private System.Windows.Forms.ToolStripButton zoomRausStripBn;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton rotateLeftStripBn;
        private System.Windows.Forms.ToolStripButton rotateRightStripBn;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton frameLeftStripBn;
        private System.Windows.Forms.ToolStripButton frameRightStripBn;
        public System.Windows.Forms.ToolStrip ToolStrip;
        private System.Windows.Forms.ToolStripLabel frameInfoStripLb;
        private System.Windows.Forms.ToolStripSeparator fullScreenStripSep;
        private System.Windows.Forms.ToolStripButton fullScreenStripBn;
    }
}
