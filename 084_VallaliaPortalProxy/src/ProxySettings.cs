/*
 * Modal dialog that edits the static Settings values: the constructor copies them into the
 * controls, and the OK handler validates the port, writes the controls back and saves the file.
 * The checkbox handlers enable only the fields that apply to the current choice. Cancel leaves
 * Settings untouched.
 */
namespace Vallalia.Portal.Proxy
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Proxy settings class. Provides methods to set up a proxy for the wsdl calls.
    /// </summary>
    public partial class ProxySettings : Form
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProxySettings"/> class.
        /// </summary>
        public ProxySettings()
        {
            this.InitializeComponent();

            // Set form fields
            this.cbUseProxy.Checked = Settings.UseProxy;
            this.cbUseIESettings.Checked = Settings.UseIESettings;
            this.cbUsePassword.Checked = Settings.UsePassword;
            this.txtPassword.Text = Settings.Password;
            // A port of 0 is shown as an empty box, and the OK handler stores an empty box back as
            // 0.
            this.txtPort.Text = Settings.Port != 0 ? Settings.Port.ToString() : string.Empty;
            this.txtServer.Text = Settings.Server;
            this.txtUsername.Text = Settings.User;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Only an enabled, non-blank port box is rejected. A disabled box (system settings
            // checked, or proxy off, which disables the whole group) or a blank one lets port fall
            // to 0, so "abc" with system settings checked saves Port 0.
            if (!int.TryParse(this.txtPort.Text, out int port) && this.txtPort.Enabled && !string.IsNullOrWhiteSpace(this.txtPort.Text))
            {
                MessageBox.Show(this, "Bitte geben Sie eine gültige Portnummer ein.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // None keeps the modal dialog open so the port can be corrected.
                this.DialogResult = DialogResult.None;
                return;
            }

            Settings.UseProxy = this.cbUseProxy.Checked;
            Settings.UseIESettings = this.cbUseIESettings.Checked;
            Settings.UsePassword = this.cbUsePassword.Checked;
            Settings.Password = this.txtPassword.Text;
            Settings.Server = this.txtServer.Text;
            Settings.User = this.txtUsername.Text;
            Settings.Port = port;
            // Saving only writes the file; the proxy itself is applied by SetProxySettings.
            Settings.Save();

            this.DialogResult = DialogResult.OK;
        }

        private void cbUseProxy_CheckedChanged(object sender, EventArgs e)
        {
            this.grpProxy.Enabled = this.cbUseProxy.Checked;
        }

        private void cbUseIESettings_CheckedChanged(object sender, EventArgs e)
        {
            this.txtServer.Enabled = !this.cbUseIESettings.Checked;
            this.txtPort.Enabled = !this.cbUseIESettings.Checked;
        }

        private void cbUsePassword_CheckedChanged(object sender, EventArgs e)
        {
            this.txtUsername.Enabled = this.cbUsePassword.Checked;
            this.txtPassword.Enabled = this.cbUsePassword.Checked;
        }

        /// <summary>
        /// Opens the Proxy Configuration Dialog.
        /// </summary>
        /// <param name="owner">Owner Window.</param>
        public static void ShowUserDialog(IWin32Window owner)
        {
            using (ProxySettings frm = new ProxySettings())
            {
                _ = frm.ShowDialog(owner);
            }
        }
    }
}
