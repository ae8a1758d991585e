namespace Vallalia.Kanzlei.Scan
{
    partial class UserLoginReport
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
            this.userLoginReportWebBrowser = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // userLoginReportWebBrowser
            // 
            this.userLoginReportWebBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.userLoginReportWebBrowser.Location = new System.Drawing.Point(0, 0);
            this.userLoginReportWebBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.userLoginReportWebBrowser.Name = "userLoginReportWebBrowser";
            this.userLoginReportWebBrowser.Size = new System.Drawing.Size(798, 443);
            this.userLoginReportWebBrowser.TabIndex = 0;
            // 
            // UserLoginReport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(798, 443);
            this.Controls.Add(this.userLoginReportWebBrowser);
            this.Name = "UserLoginReport";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Benutzeranmeldung Report";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.WebBrowser userLoginReportWebBrowser;
    }
}
