using System;
using System.Windows.Forms;
using DrariRia.Controls.Edit;
using Vallalia;
using Vallalia.ComponentModel;

namespace DrariRia.Design
{
	/// <summary>
	/// Bearbeitet eine öffentliche Einrichtung (Bank, Finanzamt, Gemeinde, Behörde) im <see cref="EditOeffBaseControl"/>;
	/// OK speichert sie mit ihren Anschriften, Bankverbindungen, Kontakten und Außenstellen. Aus dem
	/// Aufrufer (<see cref="Editor"/>) geschrieben, in einfachster Form.
	/// </summary>
	internal class OeffEinrichtungEditForm : Vallalia.Common.PositionedForm
	{
		private readonly string laufwerk;
		private readonly OeffEinrichtung oeffEinrichtung;
		private readonly EditOeffBaseControl editOeffBaseControl;

		internal OeffEinrichtungEditForm(string laufwerk, OeffEinrichtung oeffEinrichtung)
		{
			if (string.IsNullOrEmpty(laufwerk))
				throw new ArgumentNullException(nameof(laufwerk));
			if (oeffEinrichtung == null)
				throw new ArgumentNullException(nameof(oeffEinrichtung));
			this.laufwerk = laufwerk;
			this.oeffEinrichtung = oeffEinrichtung;

			editOeffBaseControl = new EditOeffBaseControl { Dock = DockStyle.Fill };
			var okButton = new Button { Text = "OK", Width = 80 };
			var cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Width = 80 };
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
			buttons.Controls.Add(cancelButton);
			buttons.Controls.Add(okButton);
			okButton.Click += OkButton_Click;

			Controls.Add(editOeffBaseControl);
			Controls.Add(buttons);
			CancelButton = cancelButton;
			Font = System.Drawing.SystemFonts.MessageBoxFont;
			Text = oeffEinrichtung.GetType().Name;
			Width = 700;
			Height = 560;

			editOeffBaseControl.Init(laufwerk, null, null);
		}

		/// <summary>Die bearbeitete öffentliche Einrichtung.</summary>
		internal OeffEinrichtung OeffentlicheEinrichtung()
		{
			return oeffEinrichtung;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			using (var pool = new ManagerPool(laufwerk))
			{
				editOeffBaseControl.SetOeffEinrichtung(oeffEinrichtung, pool);
			}
		}

		private void OkButton_Click(object sender, EventArgs e)
		{
			try
			{
				using (var pool = new ManagerPool(laufwerk))
				using (var dataLayerService = new DataLayerService(pool))
				{
					if (editOeffBaseControl.Save(dataLayerService, pool))
						DialogResult = DialogResult.OK;
				}
			}
			catch (Exception ex)
			{
				Vallalia.Common.ExceptionHandler.Show(this, ex);
			}
		}
	}
}
