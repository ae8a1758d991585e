using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Vallalia;
using Vallalia.Rechnungswesen;

namespace DrariRia.Design
{
	/// <summary>
	/// Bearbeitet die Steuerschlüssel eines Archivs (nach Nummer) in einem Eigenschaftenfenster; OK speichert die
	/// geänderten mit ihren Daten. Aus dem Aufrufer (<see cref="Editor"/>) geschrieben, in einfachster
	/// Form.
	/// </summary>
	internal class SteuerschluesselForm : Vallalia.Common.PositionedForm
	{
		private readonly string laufwerk;
		private readonly ArchivKennzeichnen archiv;
		private readonly ListBox steuerschluesselListBox;
		private readonly PropertyGrid propertyGrid;
		private readonly List<Steuerschluessel> steuerschluessel = new List<Steuerschluessel>();

		internal SteuerschluesselForm(string laufwerk, ArchivKennzeichnen archiv)
		{
			if (string.IsNullOrEmpty(laufwerk))
				throw new ArgumentNullException(nameof(laufwerk));
			this.laufwerk = laufwerk;
			this.archiv = archiv;

			steuerschluesselListBox = new ListBox { Dock = DockStyle.Left, Width = 240, IntegralHeight = false };
			steuerschluesselListBox.SelectedIndexChanged += (s, e) => propertyGrid.SelectedObject = steuerschluesselListBox.SelectedItem;
			propertyGrid = new PropertyGrid { Dock = DockStyle.Fill };

			var okButton = new Button { Text = "OK", Width = 90 };
			okButton.Click += OkButton_Click;
			var cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Width = 90 };
			cancelButton.Click += (s, e) => Close();
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
			buttons.Controls.Add(cancelButton);
			buttons.Controls.Add(okButton);

			Controls.Add(propertyGrid);
			Controls.Add(steuerschluesselListBox);
			Controls.Add(buttons);
			CancelButton = cancelButton;
			Font = System.Drawing.SystemFonts.MessageBoxFont;
			Text = "Steuerschlüssel";
			Width = 760;
			Height = 560;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			try
			{
				using (var pool = new ManagerPool(laufwerk))
					steuerschluessel.AddRange(pool.GetManager<SteuerschluesselManager>().LoadSteuerschluessel(archiv).Values);
				foreach (Steuerschluessel item in steuerschluessel)
					steuerschluesselListBox.Items.Add(item);
				if (steuerschluessel.Count > 0)
					steuerschluesselListBox.SelectedIndex = 0;
			}
			catch (Exception ex)
			{
				Vallalia.Common.ExceptionHandler.Show(this, ex);
				Close();
			}
		}

		private void OkButton_Click(object sender, EventArgs e)
		{
			try
			{
				List<Steuerschluessel> changed = steuerschluessel.Where(s => s.Changed || s.Daten.Any(d => d.Changed)).ToList();
				if (changed.Count > 0)
				{
					using (var pool = new ManagerPool(laufwerk))
						pool.GetManager<SteuerschluesselManager>().SaveSteuerschluessel(changed);
				}
				DialogResult = DialogResult.OK;
			}
			catch (Exception ex)
			{
				Vallalia.Common.ExceptionHandler.Show(this, ex);
			}
		}
	}
}
