using System;
using System.Windows.Forms;
using DrariRia.Controls;

namespace DrariRia.Design
{
	/// <summary>
	/// Listet die öffentlichen Einrichtungen der gewählten Arten zum Bearbeiten (Doppelklick oder "Bearbeiten" öffnet
	/// den <see cref="OeffEinrichtungEditForm"/>); "Neu" legt eine Einrichtung an, wenn genau eine Art gewählt ist. Für
	/// diesen Build aus dem Aufrufer (<see cref="Editor"/>) geschrieben, in einfachster Form.
	/// </summary>
	internal class OeffEinrichtungEditListForm : Vallalia.Common.PositionedForm
	{
		private readonly string laufwerk;
		private readonly OeffEinrichtungExtendedTypes oeffTyp;
		private readonly OeffEinrichtungenControl oeffEinrichtungenControl;

		internal OeffEinrichtungEditListForm(string laufwerk, OeffEinrichtungExtendedTypes oeffTyp)
		{
			if (string.IsNullOrEmpty(laufwerk))
				throw new ArgumentNullException(nameof(laufwerk));
			this.laufwerk = laufwerk;
			this.oeffTyp = oeffTyp;

			oeffEinrichtungenControl = new OeffEinrichtungenControl { Dock = DockStyle.Fill };
			oeffEinrichtungenControl.DoubleClick += (s, e) => EditSelected();
			var editButton = new Button { Text = "Bearbeiten", Width = 90 };
			editButton.Click += (s, e) => EditSelected();
			var newButton = new Button { Text = "Neu", Width = 90, Enabled = CreateNew() != null };
			newButton.Click += (s, e) => Edit(CreateNew());
			var closeButton = new Button { Text = "Schließen", DialogResult = DialogResult.Cancel, Width = 90 };
			closeButton.Click += (s, e) => Close();
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
			buttons.Controls.Add(closeButton);
			buttons.Controls.Add(editButton);
			buttons.Controls.Add(newButton);

			Controls.Add(oeffEinrichtungenControl);
			Controls.Add(buttons);
			CancelButton = closeButton;
			Font = System.Drawing.SystemFonts.MessageBoxFont;
			Text = "Öffentliche Einrichtungen";
			Width = 700;
			Height = 500;
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			Reload();
		}

		private void Reload()
		{
			try
			{
				oeffEinrichtungenControl.Display(laufwerk, DateTime.Now, oeffTyp);
			}
			catch (Exception ex)
			{
				Vallalia.Common.ExceptionHandler.Show(this, ex);
			}
		}

		/// <summary>Eine neue Einrichtung der gewählten Art; null, wenn nicht genau eine Art gewählt ist.</summary>
		private OeffEinrichtung CreateNew()
		{
			switch (oeffTyp)
			{
				case OeffEinrichtungExtendedTypes.Bank: return new Bank();
				case OeffEinrichtungExtendedTypes.Finanzamt: return new Finanzamt();
				case OeffEinrichtungExtendedTypes.Gemeinde: return new Gemeinde();
				case OeffEinrichtungExtendedTypes.Behörde: return new Behoerde();
				default: return null;
			}
		}

		private void EditSelected()
		{
			OeffEinrichtungExtended selected = oeffEinrichtungenControl.SelectedOeffEinrichtung;
			if (selected != null && selected.OeffEinrichtung != null)
				Edit(selected.OeffEinrichtung);
		}

		private void Edit(OeffEinrichtung oeffEinrichtung)
		{
			if (oeffEinrichtung == null)
				return;
			using (var form = new OeffEinrichtungEditForm(laufwerk, oeffEinrichtung))
			{
				if (form.ShowDialog(this) == DialogResult.OK)
					Reload();
			}
		}
	}
}
