namespace DrariRia.Design
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows.Forms;

	/// <summary>
	/// Wählt einen Mandanten, der einem Hauptbetrieb als Unterbetrieb zugeordnet werden soll. Aus dem
	/// Aufrufer (<see cref="DrariRia.Controls.HauptbetriebOverviewControl"/>) geschrieben, in einfachster Form.
	/// </summary>
	internal class UnterbetriebAuswahlForm : Form
	{
		private readonly ListBox list;

		internal UnterbetriebAuswahlForm(string laufwerk, List<long> excludes)
		{
			List<Mandant> mandanten;
			using (MandantManager manager = new MandantManager(laufwerk))
			{
				// guess: a client that is a main itself or already belongs to one is not offered.
				mandanten = manager.LoadMandanten<Mandant>()
					.Where(m => !excludes.Contains(m.Id) && !m.IsHauptbetrieb && m.HauptbetriebId == 0)
					.ToList();
			}

			list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
			foreach (Mandant mandant in mandanten)
				list.Items.Add(mandant);
			list.DoubleClick += (s, e) => { if (list.SelectedItem != null) DialogResult = DialogResult.OK; };

			var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Width = 80 };
			var cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Width = 80 };
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
			buttons.Controls.Add(cancelButton);
			buttons.Controls.Add(okButton);

			this.Controls.Add(list);
			this.Controls.Add(buttons);
			this.AcceptButton = okButton;
			this.CancelButton = cancelButton;
			this.Text = "Unterbetrieb auswählen";
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Width = 420;
			this.Height = 400;
		}

		/// <summary>
		/// Der gewählte Mandant; null, wenn keiner gewählt ist.
		/// </summary>
		internal Mandant SelectedMandant
		{
			get { return list.SelectedItem as Mandant; }
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// OK without a selection would hand the caller no client.
			if (DialogResult == DialogResult.OK && SelectedMandant == null)
				e.Cancel = true;
			base.OnFormClosing(e);
		}
	}
}
