namespace Vallalia.Kanzlei.Scan {
    internal partial class ScanFullscreenDialog {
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

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent() {
            this.scanControl = new Vallalia.Kanzlei.Scan.ScanControl();
            this.SuspendLayout();
            // 
            // scanControl
            // 
            this.scanControl.AllowFullscreen = false;
            this.scanControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scanControl.Location = new System.Drawing.Point(0, 0);
            this.scanControl.Name = "scanControl";
            this.scanControl.Size = new System.Drawing.Size(485, 383);
            this.scanControl.TabIndex = 0;
            this.scanControl.VisibleScanButton = false;
            // 
            // ScanFullscreenDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(485, 383);
            this.Controls.Add(this.scanControl);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ScanFullscreenDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Vollbild";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.ResumeLayout(false);

        }

        #endregion

        private ScanControl scanControl;
    }
}
