using System;
using System.Drawing;
using System.Windows.Forms;

namespace Vallalia.Stamm
{
	/// <summary>
	/// Choice of which of two valid but different VAT IDs applies: the address's or the client's
	/// (written from the caller AdressenSynchronizer.Synchronize; the first version does not have the window).
	/// <see cref="GetSelectedIndex"/>: 1 = copy the address into the client, 2 = copy the client into the address.
	/// </summary>
	internal sealed class IdnummerSelectionForm : Form
	{
		private readonly RadioButton adrRadioButton;
		private readonly RadioButton mdtRadioButton;

		public IdnummerSelectionForm(string adressName, string mandantName, string adrIdNummer, string mdtIdNummer)
		{
			Text = "USt-IdNr. abgleichen";
			Font = SystemFonts.MessageBoxFont;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			MinimizeBox = false;
			MaximizeBox = false;
			ClientSize = new Size(440, 150);

			var hintLabel = new Label { Location = new Point(12, 10), Size = new Size(416, 36),
				Text = "Adresse und Mandant haben verschiedene gültige USt-IdNrn. Welche soll für beide gelten?" };
			adrRadioButton = new RadioButton { Location = new Point(12, 50), Size = new Size(416, 24), Checked = true,
				Text = $"Adresse {adressName}: {adrIdNummer}" };
			mdtRadioButton = new RadioButton { Location = new Point(12, 78), Size = new Size(416, 24),
				Text = $"Mandant {mandantName}: {mdtIdNummer}" };
			var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(272, 114) };
			var cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Location = new Point(353, 114) };
			Controls.AddRange(new Control[] { hintLabel, adrRadioButton, mdtRadioButton, okButton, cancelButton });
			AcceptButton = okButton;
			CancelButton = cancelButton;
		}

		/// <summary>1 = ADR->MDT (the address's number applies), 2 = MDT->ADR (the client's number applies).</summary>
		public int GetSelectedIndex()
		{
			return adrRadioButton.Checked ? 1 : mdtRadioButton.Checked ? 2 : 0;
		}
	}
}
