// Aus dem Aufrufer (GeldverkehrManager.ShowStammdaten) geschrieben: die
// schlichteste Form, die die Geldverkehrseinstellungen eines Geldkontos lädt, zeigt und bei OK speichert.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Vallalia.Common;

namespace Vallalia.Stamm.Clearing
{
	/// <summary>
	/// Dialog der Geldverkehrsstammdaten eines Geldkontos.
	/// </summary>
	[DesignerCategory("code")]
	internal class FormGeldverkehr : Form
	{
		private readonly string vallaliaLw;
		private readonly uint mandant;
		private readonly GeldkontoSettings settings;
		private readonly PropertyGrid settingsGrid;

		internal FormGeldverkehr(string vallaliaLw, uint mandant, ulong geldkonto)
		{
			this.vallaliaLw = vallaliaLw;
			this.mandant = mandant;
			this.settings = GeldverkehrManager.LoadGeldverkehrSettings(vallaliaLw, mandant, geldkonto);

			settingsGrid = new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = settings, ToolbarVisible = false };
			var okButton = new Button { Text = "OK" };
			okButton.Click += okButton_Click;
			var cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel };
			var buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
			buttonPanel.Controls.Add(cancelButton);
			buttonPanel.Controls.Add(okButton);

			Controls.Add(settingsGrid);
			Controls.Add(buttonPanel);
			AcceptButton = okButton;
			CancelButton = cancelButton;
			Text = "Geldverkehr " + settings.Kontonummer + " " + settings.Bezeichnung;
			Width = 520;
			Height = 600;
			StartPosition = FormStartPosition.CenterParent;
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			try
			{
				GeldverkehrManager.SaveGeldverkehrSettings(vallaliaLw, mandant, settings);
				DialogResult = DialogResult.OK;
			}
			catch (Exception ex)
			{
				ExceptionHandler.Show(this, ex);
			}
		}
	}
}
