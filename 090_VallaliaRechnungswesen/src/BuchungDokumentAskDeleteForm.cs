using System;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.Kanzlei;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Asks before a document is removed from a posting and takes the reason, which the removal stores with it.
	/// Written from its caller (BuchungDokumenteForm); OK stays disabled until a reason is given.
	/// </summary>
	internal sealed class BuchungDokumentAskDeleteForm : Form
	{
		private readonly TextBox grundTextBox;
		private readonly Button okButton;

		private BuchungDokumentAskDeleteForm(BuchungBilanzTypen typ, Dokument dokument)
		{
			Text = typ == BuchungBilanzTypen.Finanzbuchhaltung ? "Dokument aus der Buchung entfernen" : "Dokument aus der Umbuchung entfernen";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(420, 150);

			var frage = new Label
			{
				Location = new Point(12, 12),
				Size = new Size(396, 36),
				Text = "Soll das Dokument \"" + dokument?.Dateiname + "\" entfernt werden? Bitte geben Sie einen Grund an:"
			};
			grundTextBox = new TextBox { Location = new Point(12, 52), Size = new Size(396, 50), Multiline = true };
			okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(252, 114), Enabled = false };
			var abbrechenButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Location = new Point(333, 114) };
			grundTextBox.TextChanged += (s, e) => okButton.Enabled = grundTextBox.Text.Trim().Length > 0;
			Controls.AddRange(new Control[] { frage, grundTextBox, okButton, abbrechenButton });
			AcceptButton = okButton;
			CancelButton = abbrechenButton;
		}

		/// <summary>True when the user confirmed; grund is the reason given (trimmed), else null.</summary>
		public static bool ShowDialog(IWin32Window owner, BuchungBilanzTypen typ, Dokument dokument, out string grund)
		{
			using (var form = new BuchungDokumentAskDeleteForm(typ, dokument))
			{
				bool ok = form.ShowDialog(owner) == DialogResult.OK;
				grund = ok ? form.grundTextBox.Text.Trim() : null;
				return ok;
			}
		}
	}
}
