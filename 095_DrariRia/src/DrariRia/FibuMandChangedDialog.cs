using System;
using System.Drawing;
using System.Windows.Forms;
using Vallalia;

namespace DrariRia
{
	/// <summary>
	/// Rückfrage beim Speichern einer Firma, deren Fibu-Mandant geändert wurde. Sind schon Sachbearbeiter importiert und ist
	/// es die Standardfirma, fragt sie, ob die Sachbearbeiter nach dem Speichern neu importiert werden sollen
	/// (<see cref="DialogResult.Yes"/>/<see cref="DialogResult.No"/>); sonst bestätigt sie nur die Änderung
	/// (<see cref="DialogResult.Ignore"/>). Abbrechen speichert nicht. Geschrieben nach dem Aufrufer EditFirmaControl.Save.
	/// </summary>
	public class FibuMandChangedDialog : Form
	{
		public FibuMandChangedDialog(ManagerPool pool, bool isStandard, bool hasSBs, Firma firma)
		{
			if (pool == null)
				throw new ArgumentNullException(nameof(pool));
			if (firma == null)
				throw new ArgumentNullException(nameof(firma));

			Text = "Fibu-Mandant geändert";
			StartPosition = FormStartPosition.CenterParent;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			ShowInTaskbar = false;
			MinimizeBox = false;
			MaximizeBox = false;
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;

			string neuerMandant = firma.FibuMandant != null ? firma.FibuMandNrName : "kein Mandant";
			string text = string.Format("Der Fibu-Mandant der Firma {0} - {1} wurde geändert (neu: {2}).",
				firma.Nummer, firma.Bezeichnung, neuerMandant);
			bool frageImport = isStandard && hasSBs;
			if (frageImport)
				text += Environment.NewLine + Environment.NewLine
					+ "Sollen die Sachbearbeiter nach dem Speichern neu importiert werden?";

			Label label = new Label { Text = text, AutoSize = true, MaximumSize = new Size(420, 0), Margin = new Padding(12) };
			FlowLayoutPanel buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
			Button abbrButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel };
			buttons.Controls.Add(abbrButton);
			if (frageImport)
			{
				Button neinButton = new Button { Text = "Nein", DialogResult = DialogResult.No };
				Button jaButton = new Button { Text = "Ja", DialogResult = DialogResult.Yes };
				buttons.Controls.Add(neinButton);
				buttons.Controls.Add(jaButton);
				AcceptButton = jaButton;
			}
			else
			{
				Button speichernButton = new Button { Text = "Speichern", DialogResult = DialogResult.Ignore };
				buttons.Controls.Add(speichernButton);
				AcceptButton = speichernButton;
			}
			CancelButton = abbrButton;

			TableLayoutPanel layout = new TableLayoutPanel { ColumnCount = 1, RowCount = 2, AutoSize = true, Dock = DockStyle.Fill };
			layout.Controls.Add(label, 0, 0);
			layout.Controls.Add(buttons, 0, 1);
			Controls.Add(layout);
		}
	}
}
