using System;
using System.Drawing;
using System.Windows.Forms;

namespace Vallalia.Kanzlei.Text.Dialogs
{
	/// <summary>
	/// Fügt an der Einfügemarke eine Internet- oder Mail-Adresse ein (der Editor zeigt sie als Link). Geschrieben nach
	/// den Aufrufern (VallaliaTextContextMenu, TxtMainMenu, Tx20 ContextMenuEx); der Dialog liegt im ersten Stand nicht vor.
	/// </summary>
	public class HyperLink : Form
	{
		private readonly TextBox adresseTxt;

		public HyperLink(string adresse)
		{
			Text = "Hyperlink einfügen";
			Font = SystemFonts.MessageBoxFont;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			MinimizeBox = false;
			MaximizeBox = false;
			ClientSize = new Size(400, 80);

			Controls.Add(new Label { Text = "Adresse:", AutoSize = true, Location = new Point(8, 12) });
			adresseTxt = new TextBox { Location = new Point(80, 9), Width = 310, Text = adresse ?? string.Empty };
			Controls.Add(adresseTxt);
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(234, 45) };
			Button abbrechen = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Location = new Point(315, 45) };
			Controls.Add(ok);
			Controls.Add(abbrechen);
			AcceptButton = ok;
			CancelButton = abbrechen;
		}

		/// <summary>Die eingegebene Adresse.</summary>
		public string Adresse
		{
			get { return adresseTxt.Text.Trim(); }
		}

		/// <summary>
		/// Fragt die Adresse ab (vorbelegt mit dem markierten Text) und ersetzt die Markierung durch sie.
		/// </summary>
		public static void ShowDialog(IWin32Window owner, TXTextControl.TextControl textControl)
		{
			if (textControl == null)
				throw new ArgumentNullException(nameof(textControl));
			using (HyperLink dlg = new HyperLink(textControl.SelectedText))
			{
				if (dlg.ShowDialog(owner) == DialogResult.OK && dlg.Adresse.Length > 0)
				{
					textControl.DetectUrls = true;
					textControl.SelectedText = dlg.Adresse;
				}
			}
		}
	}
}
