using System;
using System.Drawing;
using System.Security;
using System.Windows.Forms;

namespace Vallalia.Security
{
	/// <summary>
	/// Fragt das Kennwort eines Programmteils oder eines Mandanten ab (aus den Aufrufern
	/// <see cref="AuthAgent"/> und <see cref="UserAgent"/> geschrieben). OK schließt den Dialog nur, wenn die Kennwortprüfung
	/// das eingegebene Kennwort annimmt.
	/// </summary>
	internal sealed class PasswordForm : Form
	{
		private readonly Func<string, bool> check;
		private readonly TextBox passwordBox;
		private readonly Label errorLabel;

		internal PasswordForm(InternalAuth auth, ProgAuthKey key, int bereichNr)
			: this("Kennwort für " + key.ProgramName + (bereichNr > 0 ? " (Bereich " + bereichNr + ")" : ""),
				  pw => auth.VerifyPassword(key.Key, bereichNr, pw))
		{
		}

		internal PasswordForm(MandAuth mdAuth, MandantenPasswort art, uint mandantennummer)
			: this("Kennwort (" + art + ") für den Mandanten " + mandantennummer,
				  pw => mdAuth.VerifyPassword(art, mandantennummer, pw))
		{
		}

		/// <summary>Fragt das Administratorkennwort eines geschützten Mandanten ab (Aufrufer UserAgent.AuthorizeMandantAdmin).</summary>
		internal PasswordForm(IProtectedMandant mand, Func<SecureString, bool> check)
			: this("Administratorkennwort für den Mandanten " + (mand == null ? "" : mand.Nummer + " " + mand.Name),
				  pw => check(ToSecureString(pw)))
		{
		}

		private static SecureString ToSecureString(string text)
		{
			var result = new SecureString();
			foreach (char c in text) result.AppendChar(c);
			result.MakeReadOnly();
			return result;
		}

		private PasswordForm(string text, Func<string, bool> check)
		{
			this.check = check;
			Text = "Kennwort";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(340, 140);

			var label = new Label { Text = text, Location = new Point(12, 12), Size = new Size(316, 40) };
			passwordBox = new TextBox { UseSystemPasswordChar = true, Location = new Point(12, 56), Width = 316 };
			errorLabel = new Label { ForeColor = Color.Red, Location = new Point(12, 82), Size = new Size(316, 18) };
			var okButton = new Button { Text = "OK", Location = new Point(172, 107), Width = 75 };
			var cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Location = new Point(253, 107), Width = 75 };
			okButton.Click += delegate { Pruefen(); };

			Controls.AddRange(new Control[] { label, passwordBox, errorLabel, okButton, cancelButton });
			AcceptButton = okButton;
			CancelButton = cancelButton;
		}

		/// <summary>Das angenommene Kennwort.</summary>
		public string Password
		{
			get { return passwordBox.Text; }
		}

		private void Pruefen()
		{
			try
			{
				if (check(passwordBox.Text))
				{
					DialogResult = DialogResult.OK;
					return;
				}
				errorLabel.Text = "Das Kennwort ist falsch.";
			}
			catch (Exception x)
			{
				// Die Prüfung ist nicht möglich: der Dialog bleibt offen, nur Abbrechen schließt ihn.
				errorLabel.Text = x.Message;
			}
			passwordBox.SelectAll();
			passwordBox.Focus();
		}
	}
}
