using System.Drawing;
using System.Windows.Forms;

namespace Vallalia.Common
{
	/// <summary>
	/// Asks for a password and accepts it only when the caller's check says so.
	/// </summary>
	public sealed class PasswortDialog : Form
	{
		/// <summary>Check of an entered password, given by the caller.</summary>
		public delegate bool IsPasswort(string passwort);

		private readonly TextBox passwortBox;
		private readonly Label fehlerLabel;
		private readonly IsPasswort check;

		private PasswortDialog(string title, string text, IsPasswort check)
		{
			this.check = check;
			Text = title;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(320, 140);

			var label = new Label { Text = text, Location = new Point(12, 12), Size = new Size(296, 42) };
			passwortBox = new TextBox { UseSystemPasswordChar = true, Location = new Point(12, 58), Width = 296 };
			fehlerLabel = new Label { ForeColor = Color.Red, Location = new Point(12, 84), Size = new Size(296, 18) };
			var okButton = new Button { Text = "OK", Location = new Point(152, 107), Width = 75 };
			var cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Location = new Point(233, 107), Width = 75 };
			okButton.Click += delegate { Pruefen(); };

			Controls.AddRange(new Control[] { label, passwortBox, fehlerLabel, okButton, cancelButton });
			AcceptButton = okButton;
			CancelButton = cancelButton;
		}

		private void Pruefen()
		{
			if (check != null && check(passwortBox.Text))
			{
				DialogResult = DialogResult.OK;
				return;
			}
			fehlerLabel.Text = "Das Passwort ist falsch.";
			passwortBox.SelectAll();
			passwortBox.Focus();
		}

		/// <summary>
		/// Shows the dialog modally. Returns the entered password once <paramref name="check"/> accepted it,
		/// an empty string when the user cancels.
		/// </summary>
		public static string GetPasswort(IWin32Window owner, string title, string text, IsPasswort check)
		{
			using (var dlg = new PasswortDialog(title, text, check))
			{
				return dlg.ShowDialog(owner) == DialogResult.OK ? dlg.passwortBox.Text : string.Empty;
			}
		}
	}
}
