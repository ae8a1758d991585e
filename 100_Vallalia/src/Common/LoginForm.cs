using System;
using System.Drawing;
using System.Security;
using System.Windows.Forms;
using Vallalia.Common.Controls;

namespace Vallalia.Common
{
	/// <summary>
	/// The sign-in dialog of <see cref="LoginDialog"/>: a text, user name and password, and on
	/// request a box to save them. OK is accepted only when the password is given (if required) and
	/// the verifier, if any, accepts the entries.
	/// </summary>
	internal sealed class LoginForm : Form
	{
		private readonly TextBoxEx userNameBox;
		private readonly PasswordBox passwordBox;
		private readonly CheckBox saveBox;
		private readonly Button okButton;
		private readonly bool requirePassword;
		private readonly VerifyPasswordInvoker verifier;

		public LoginForm(string text, string title, string userName, bool showSave, bool requirePassword,
			VerifyPasswordInvoker verifier, string userCueBanner, string passwordCueBanner)
		{
			this.requirePassword = requirePassword;
			this.verifier = verifier;

			Text = title;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(360, showSave ? 190 : 165);

			var textLabel = new Label { Text = text, Location = new Point(12, 12), Size = new Size(336, 40) };
			var userLabel = new Label { Text = "Benutzername:", Location = new Point(12, 60), AutoSize = true };
			userNameBox = new TextBoxEx { Location = new Point(110, 57), Width = 238, Text = userName ?? string.Empty, CueBanner = userCueBanner };
			var passwordLabel = new Label { Text = "Passwort:", Location = new Point(12, 89), AutoSize = true };
			passwordBox = new PasswordBox { Location = new Point(110, 86), Width = 238, CueBanner = passwordCueBanner };
			saveBox = new CheckBox { Text = "Anmeldedaten speichern", Location = new Point(110, 114), AutoSize = true, Visible = showSave };
			okButton = new Button { Text = "OK", Location = new Point(192, ClientSize.Height - 35), Width = 75 };
			var cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Location = new Point(273, ClientSize.Height - 35), Width = 75 };

			okButton.Click += OnOkClick;
			userNameBox.TextChanged += (s, e) => UpdateOkButton();
			passwordBox.TextChanged += (s, e) => UpdateOkButton();

			Controls.AddRange(new Control[] { textLabel, userLabel, userNameBox, passwordLabel, passwordBox, saveBox, okButton, cancelButton });
			AcceptButton = okButton;
			CancelButton = cancelButton;
			UpdateOkButton();

			// With a user name given the cursor starts in the password box.
			if (!string.IsNullOrEmpty(userName))
				ActiveControl = passwordBox;
		}

		public string UserName => userNameBox.Text;

		public SecureString Password => passwordBox.Password;

		public bool DoSave => saveBox.Visible && saveBox.Checked;

		private void UpdateOkButton()
		{
			okButton.Enabled = userNameBox.TextLength > 0 && (!requirePassword || passwordBox.TextLength > 0);
		}

		private void OnOkClick(object sender, EventArgs e)
		{
			if (verifier != null && !verifier(UserName, Password))
			{
				MessageBox.Show(this, "Benutzername oder Passwort ist ungültig.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				passwordBox.Focus();
				passwordBox.SelectAll();
				return;
			}
			DialogResult = DialogResult.OK;
		}
	}
}
