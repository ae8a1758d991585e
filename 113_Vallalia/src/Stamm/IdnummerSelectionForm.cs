using System;
using System.Drawing;
using System.Windows.Forms;

namespace Vallalia.Stamm
{
	/// <summary>
	/// Auswahl, welche von zwei gültigen, aber verschiedenen USt-IdNrn. gilt: die der Adresse oder die des Mandanten
	/// (geschrieben nach dem Aufrufer AdressenSynchronizer.Synchronize; das Fenster liegt im ersten Stand nicht vor).
	/// <see cref="GetSelectedIndex"/>: 1 = Adresse in den Mandanten übernehmen, 2 = Mandant in die Adresse übernehmen.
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

		/// <summary>1 = ADR->MDT (die Nummer der Adresse gilt), 2 = MDT->ADR (die Nummer des Mandanten gilt).</summary>
		public int GetSelectedIndex()
		{
			return adrRadioButton.Checked ? 1 : mdtRadioButton.Checked ? 2 : 0;
		}
	}
}
