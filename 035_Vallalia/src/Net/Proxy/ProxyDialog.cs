/*
 * Modal dialog that edits a ProxySettings object through an embedded ProxySettingsControl. The
 * settings passed to the constructor are loaded into the control once the form is shown. OK closes
 * the dialog only when the control accepts the input. The static ShowDialog creates, shows and
 * disposes one instance.
 */
using System;
using System.Windows.Forms;

namespace Vallalia.Net.Proxy
{
    public partial class ProxyDialog : Form
    {
        private readonly ProxySettings proxySettings;

        public ProxyDialog(ProxySettings proxySettings)
        {
            InitializeComponent();

            this.proxySettings = proxySettings;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Runs after base.OnShown, so the control is filled once the form is already on
            // screen.
            this.proxySettingsControl.ShowSettings(this.proxySettings);
        }

        private void BtnOK_Click(object sender, EventArgs e)
        {
            // A false result keeps the dialog open so the user can correct the input.
            if (!this.proxySettingsControl.SubmitSettings())
            {
                return;
            }

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        public static DialogResult ShowDialog(IWin32Window owner, ProxySettings proxySettings)
        {
            using (var dlg = new ProxyDialog(proxySettings))
            {
                return dlg.ShowDialog(owner);
            }
        }
    }
}
