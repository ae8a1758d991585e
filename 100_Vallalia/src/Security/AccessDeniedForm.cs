using System.Drawing;
using System.Windows.Forms;

namespace Vallalia.Security
{
	/// <summary>
	/// Tells the user that access was denied, with the reason.
	/// </summary>
	internal sealed class AccessDeniedForm : Form
	{
		private AccessDeniedForm(string message)
		{
			Text = "Zugriff verweigert";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(380, 130);

			var icon = new PictureBox { Image = SystemIcons.Warning.ToBitmap(), Location = new Point(12, 12), Size = new Size(32, 32) };
			var label = new Label { Text = message, Location = new Point(56, 12), Size = new Size(312, 75) };
			var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(293, 95), Width = 75 };

			Controls.AddRange(new Control[] { icon, label, okButton });
			AcceptButton = okButton;
			CancelButton = okButton;
		}

		/// <summary>
		/// Shows the message modally over <paramref name="owner"/>.
		/// </summary>
		internal static void ShowDialog(IWin32Window owner, string message)
		{
			using (var form = new AccessDeniedForm(message))
			{
				if (owner == null)
				{
					form.ShowInTaskbar = true;
					form.StartPosition = FormStartPosition.CenterScreen;
				}
				form.ShowDialog(owner);
			}
		}
	}
}
