namespace Vallalia.Drawing.Design
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Die Seite „Benutzerdefiniert“ des Farbeditors: Rot, Grün und Blau einzeln einstellen, die Farbe in der Vorschau
	/// sehen und mit „OK“ übernehmen.
	/// </summary>
	internal class CustomPalette : UserControl
	{
		private readonly NumericUpDown red;
		private readonly NumericUpDown green;
		private readonly NumericUpDown blue;
		private readonly Panel preview;
		private readonly Button okButton;
		private bool updating;

		public CustomPalette()
		{
			red = CreateChannel("Rot:", 0);
			green = CreateChannel("Grün:", 1);
			blue = CreateChannel("Blau:", 2);
			preview = new Panel { Location = new Point(8, 92), Size = new Size(110, 40), BorderStyle = BorderStyle.FixedSingle };
			okButton = new Button { Text = "OK", Location = new Point(128, 100), Size = new Size(75, 23) };
			okButton.Click += (s, e) => OnOkClicked(EventArgs.Empty);
			Controls.Add(preview);
			Controls.Add(okButton);
			Color = SystemColors.Window;
		}

		/// <summary>Wird ausgelöst, wenn die eingestellte Farbe übernommen werden soll.</summary>
		public event EventHandler OkClicked;

		/// <summary>Die eingestellte Farbe (immer deckend).</summary>
		[DefaultValue(typeof(Color), "Window")]
		public Color Color
		{
			get { return Color.FromArgb((int)red.Value, (int)green.Value, (int)blue.Value); }
			set
			{
				updating = true;
				try
				{
					red.Value = value.R;
					green.Value = value.G;
					blue.Value = value.B;
				}
				finally
				{
					updating = false;
				}
				UpdatePreview();
			}
		}

		protected virtual void OnOkClicked(EventArgs e)
		{
			var handler = OkClicked;
			if (handler != null) handler(this, e);
		}

		private NumericUpDown CreateChannel(string text, int row)
		{
			var label = new Label { Text = text, Location = new Point(8, 10 + row * 26), AutoSize = true };
			var value = new NumericUpDown { Minimum = 0, Maximum = 255, Location = new Point(60, 8 + row * 26), Size = new Size(58, 20) };
			value.ValueChanged += (s, e) => { if (!updating) UpdatePreview(); };
			Controls.Add(label);
			Controls.Add(value);
			return value;
		}

		private void UpdatePreview()
		{
			preview.BackColor = Color;
		}
	}
}
