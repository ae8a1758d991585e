using System;
using System.Windows.Forms;

namespace Vallalia.ComponentModel.Design
{
	/// <summary>
	/// Fragt bei der Änderung gespeicherter, zum Stichtag zugeordneter Daten, ob die Änderung als neuer Eintrag ab einem
	/// Datum gelten soll (<see cref="DialogResult.Yes"/>; das Datum wird in den übergebenen Zeitraum geschrieben) oder den
	/// bestehenden Eintrag ändert (<see cref="DialogResult.No"/>); Abbrechen verwirft die Änderung. Aus dem
	/// Aufrufer (<see cref="BaseObjectUIService.AskChangeOrNew"/>) geschrieben, in einfachster Form.
	/// </summary>
	internal class ChangeOrNewDialog : Form
	{
		private readonly ZeitraumAngabe zeitraum;
		private readonly DateTimePicker gueltigAbPicker;

		internal ChangeOrNewDialog(ZeitraumAngabe zeitraum)
		{
			if (zeitraum == null)
				throw new ArgumentNullException(nameof(zeitraum));
			this.zeitraum = zeitraum;

			var label = new Label
			{
				Dock = DockStyle.Top,
				Height = 48,
				Text = "Die Daten sind bereits gespeichert. Soll die Änderung als neuer Eintrag ab dem angegebenen Datum gelten (Ja) "
					+ "oder den bestehenden Eintrag ändern (Nein)?",
			};
			var gueltigAbLabel = new Label { Text = "Gültig ab:", AutoSize = true, Left = 12, Top = 58 };
			gueltigAbPicker = new DateTimePicker { Format = DateTimePickerFormat.Short, Left = 90, Top = 54, Width = 120 };
			gueltigAbPicker.Value = zeitraum.GueltigAb > gueltigAbPicker.MinDate && zeitraum.GueltigAb < gueltigAbPicker.MaxDate
				? zeitraum.GueltigAb
				: DateTime.Today;

			var yesButton = new Button { Text = "&Ja", DialogResult = DialogResult.Yes, Width = 80 };
			var noButton = new Button { Text = "&Nein", DialogResult = DialogResult.No, Width = 80 };
			var cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Width = 80 };
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
			buttons.Controls.Add(cancelButton);
			buttons.Controls.Add(noButton);
			buttons.Controls.Add(yesButton);

			Controls.Add(gueltigAbLabel);
			Controls.Add(gueltigAbPicker);
			Controls.Add(label);
			Controls.Add(buttons);
			AcceptButton = yesButton;
			CancelButton = cancelButton;
			Text = "Änderung oder neuer Eintrag";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MinimizeBox = false;
			MaximizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new System.Drawing.Size(400, 130);
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			if (DialogResult == DialogResult.Yes)
				zeitraum.GueltigAb = gueltigAbPicker.Value.Date;
			base.OnFormClosed(e);
		}
	}
}
