using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Vallalia;

namespace DrariRia.Design
{
	/// <summary>
	/// Bearbeitet die Kanzleidaten (<see cref="Beraterdaten"/>): ohne Id alle nicht gelöschten Beraterdaten, mit Id nur
	/// diese. OK speichert die geänderten Beraterdaten. Aus dem Aufrufer
	/// (<see cref="Editor"/>) geschrieben, in einfachster Form.
	/// </summary>
	internal class BeraterEditForm : Vallalia.Common.PositionedForm
	{
		private readonly string laufwerk;
		private readonly long beraterdatenId;
		private readonly ListBox beraterListBox;
		private readonly PropertyGrid propertyGrid;
		private readonly List<Beraterdaten> beraterdaten = new List<Beraterdaten>();

		internal BeraterEditForm(string laufwerk)
			: this(laufwerk, 0)
		{
		}

		internal BeraterEditForm(string laufwerk, long beraterdatenId)
		{
			if (string.IsNullOrEmpty(laufwerk))
				throw new ArgumentNullException(nameof(laufwerk));
			this.laufwerk = laufwerk;
			this.beraterdatenId = beraterdatenId;

			beraterListBox = new ListBox { Dock = DockStyle.Left, Width = 200, IntegralHeight = false, Visible = beraterdatenId == 0 };
			beraterListBox.SelectedIndexChanged += (s, e) => propertyGrid.SelectedObject = beraterListBox.SelectedItem;
			propertyGrid = new PropertyGrid { Dock = DockStyle.Fill };

			var okButton = new Button { Text = "OK", Width = 90 };
			okButton.Click += OkButton_Click;
			var cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Width = 90 };
			cancelButton.Click += (s, e) => Close();
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
			buttons.Controls.Add(cancelButton);
			buttons.Controls.Add(okButton);

			Controls.Add(propertyGrid);
			Controls.Add(beraterListBox);
			Controls.Add(buttons);
			CancelButton = cancelButton;
			Font = System.Drawing.SystemFonts.MessageBoxFont;
			Text = "Kanzleidaten";
			Width = 700;
			Height = 560;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			try
			{
				using (var pool = new ManagerPool(laufwerk))
				{
					BeraterdatenManager manager = pool.GetManager<BeraterdatenManager>();
					List<long> ids;
					if (beraterdatenId != 0)
						ids = new List<long> { beraterdatenId };
					else
						manager.ValidBeraterdaten(out ids);
					beraterdaten.AddRange(manager.LoadBeraterdaten<Beraterdaten>(ids));
				}
				foreach (Beraterdaten item in beraterdaten)
					beraterListBox.Items.Add(item);
				if (beraterdaten.Count > 0)
				{
					beraterListBox.SelectedIndex = 0;
					propertyGrid.SelectedObject = beraterdaten[0];
				}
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
				using (var pool = new ManagerPool(laufwerk))
				{
					BeraterdatenManager manager = pool.GetManager<BeraterdatenManager>();
					foreach (Beraterdaten item in beraterdaten)
					{
						if (item.Changed)
							manager.Save(item);
					}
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
