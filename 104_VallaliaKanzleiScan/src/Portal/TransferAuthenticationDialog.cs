using System.Windows.Forms;

namespace Vallalia.Kanzlei.Scan.Portal
{
    /// <summary>
    /// Anmeldung am Portal für die Belegübertragung: Portal, Benutzer und Passwort. Written from its
    /// caller TransferAuthentication.CheckAuthentication; the password goes to the server as its MD5
    /// hash (TransferAuthenticationManager.AuthenticateMandant).
    /// </summary>
    internal sealed class TransferAuthenticationDialog : Form
    {
        private readonly TextBox _portal = new TextBox { Dock = DockStyle.Fill };
        private readonly TextBox _user = new TextBox { Dock = DockStyle.Fill };
        private readonly TextBox _passwort = new TextBox { Dock = DockStyle.Fill, UseSystemPasswordChar = true };

        private TransferAuthenticationDialog()
        {
            Text = "Anmeldung am Portal";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(320, 130);

            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Right };
            var cancel = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Right };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);

            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(6) };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            table.Controls.Add(new Label { Text = "Portal", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            table.Controls.Add(_portal, 1, 0);
            table.Controls.Add(new Label { Text = "Benutzer", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
            table.Controls.Add(_user, 1, 1);
            table.Controls.Add(new Label { Text = "Passwort", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 2);
            table.Controls.Add(_passwort, 1, 2);
            table.Controls.Add(buttons, 0, 3);
            table.SetColumnSpan(buttons, 2);
            Controls.Add(table);

            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// Asks for the sign-in until the server accepts it; null when the user cancels.
        /// </summary>
        public static TransferAuthentication Authenticate(IWin32Window owner)
        {
            using (var dialog = new TransferAuthenticationDialog())
            {
                while (dialog.ShowDialog(owner) == DialogResult.OK)
                {
                    var auth = TransferAuthenticationManager.AuthenticateMandant(dialog._portal.Text, dialog._user.Text,
                        TransferAuthenticationManager.CreateMD5Hash(dialog._passwort.Text));
                    if (!auth.IsErrorOccured)
                        return auth;
                    MessageBox.Show(owner, auth.ErrorMessage, dialog.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return null;
            }
        }
    }
}
