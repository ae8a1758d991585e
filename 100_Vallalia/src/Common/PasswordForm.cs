using System.Drawing;
using System.Security;
using System.Windows.Forms;
using Vallalia.Common.Controls;

namespace Vallalia.Common
{
	/// <summary>
	/// Asks for the password of a program (<see cref="LoginDialog.GetPassword(IWin32Window, string, ref SecureString)"/>).
	/// </summary>
	internal sealed class PasswordForm : Form
	{
		private readonly PasswordBox passwordBox;

		public PasswordForm(string programName)
		{
			Text = programName;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(320, 110);

			var label = new Label { Text = "Bitte geben Sie das Passwort für " + programName + " ein:", Location = new Point(12, 12), Size = new Size(296, 30) };
			passwordBox = new PasswordBox { Location = new Point(12, 45), Width = 296 };
			var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(152, 75), Width = 75 };
			var cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Location = new Point(233, 75), Width = 75 };

			Controls.AddRange(new Control[] { label, passwordBox, okButton, cancelButton });
			AcceptButton = okButton;
			CancelButton = cancelButton;
		}

		public SecureString Password => passwordBox.Password;
	}
}
