using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Auswahl eines Bereichs (oder, mit dem Konstruktor für Nummernlisten, mehrerer Bereiche mit Häkchen) aus einer
	/// <see cref="BereichList"/>. Ergebnis wie BereichList.ShowAuswahl es liest: OK = Auswahl übernehmen, No = keiner
	/// (nur mit showNone), Cancel = abgebrochen. Geschrieben nach dem Aufrufer; das Fenster liegt im ersten Stand nicht vor.
	/// </summary>
	public class BereichSelectionForm : Form
	{
		private readonly BereichList bereiche;
		private readonly bool multiSelect;
		private readonly ListBox bereichListBox;
		private readonly CheckedListBox bereichCheckedListBox;
		private readonly Button okButton;

		/// <summary>Einfachauswahl; <paramref name="preselect"/> ist die Nummer des vorgewählten Bereichs.</summary>
		public BereichSelectionForm(string wmDrive, BereichList bereiche, bool showNone, int preselect)
			: this(bereiche, showNone, false)
		{
			foreach (Bereich bereich in bereiche)
			{
				if (bereich.Nummer == preselect)
					bereichListBox.SelectedItem = bereich;
			}
			UpdateOk();
		}

		/// <summary>Mehrfachauswahl; <paramref name="preselect"/> sind die Nummern der vorgewählten Bereiche (oder null).</summary>
		public BereichSelectionForm(string wmDrive, BereichList bereiche, bool showNone, int[] preselect)
			: this(bereiche, showNone, true)
		{
			SelectedNummer = preselect;
		}

		private BereichSelectionForm(BereichList bereiche, bool showNone, bool multiSelect)
		{
			this.bereiche = bereiche ?? throw new ArgumentNullException(nameof(bereiche));
			this.multiSelect = multiSelect;

			Text = multiSelect ? "Bereiche auswählen" : "Bereich auswählen";
			Font = SystemFonts.MessageBoxFont;
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			MinimizeBox = false;
			MaximizeBox = false;
			ClientSize = new Size(360, 380);

			bereichListBox = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false, Visible = !multiSelect };
			bereichCheckedListBox = new CheckedListBox { Dock = DockStyle.Fill, IntegralHeight = false, CheckOnClick = true, Visible = multiSelect };
			foreach (Bereich bereich in bereiche)
			{
				bereichListBox.Items.Add(bereich);
				bereichCheckedListBox.Items.Add(bereich);
			}
			bereichListBox.Format += FormatBereich;
			bereichCheckedListBox.Format += FormatBereich;

			Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 36 };
			int right = ClientSize.Width - 8;
			List<KeyValuePair<string, DialogResult>> buttonList = new List<KeyValuePair<string, DialogResult>>();
			buttonList.Add(new KeyValuePair<string, DialogResult>("Abbrechen", DialogResult.Cancel));
			if (showNone)
				buttonList.Add(new KeyValuePair<string, DialogResult>("Keiner", DialogResult.No));
			buttonList.Add(new KeyValuePair<string, DialogResult>("OK", DialogResult.OK));
			foreach (KeyValuePair<string, DialogResult> b in buttonList)
			{
				Button button = new Button { Text = b.Key, DialogResult = b.Value, Anchor = AnchorStyles.Top | AnchorStyles.Right };
				button.Location = new Point(right - button.Width, 6);
				right = button.Left - 6;
				buttons.Controls.Add(button);
				if (b.Value == DialogResult.Cancel)
					CancelButton = button;
				if (b.Value == DialogResult.OK)
					okButton = button;
			}
			AcceptButton = okButton;

			Controls.Add(bereichListBox);
			Controls.Add(bereichCheckedListBox);
			Controls.Add(buttons);

			bereichListBox.SelectedIndexChanged += (s, e) => UpdateOk();
			bereichListBox.DoubleClick += (s, e) => { if (okButton.Enabled) DialogResult = DialogResult.OK; };
		}

		/// <summary>Der gewählte Bereich (Einfachauswahl) oder null.</summary>
		public Bereich SelectedBereich
		{
			get { return multiSelect ? null : bereichListBox.SelectedItem as Bereich; }
		}

		/// <summary>Die gewählten Bereiche; gesetzt werden die Bereiche mit denselben Nummern vorgewählt.</summary>
		public Bereich[] SelectedBereiche
		{
			get
			{
				List<Bereich> selected = new List<Bereich>();
				if (multiSelect)
				{
					foreach (Bereich bereich in bereichCheckedListBox.CheckedItems)
						selected.Add(bereich);
				}
				else if (SelectedBereich != null)
					selected.Add(SelectedBereich);
				return selected.ToArray();
			}
			set
			{
				List<int> nummern = new List<int>();
				if (value != null)
				{
					foreach (Bereich bereich in value)
					{
						if (bereich != null)
							nummern.Add(bereich.Nummer);
					}
				}
				SelectedNummer = nummern.ToArray();
			}
		}

		/// <summary>Die Nummern der gewählten Bereiche.</summary>
		public int[] SelectedNummer
		{
			get { return Array.ConvertAll(SelectedBereiche, b => b.Nummer); }
			private set
			{
				HashSet<int> nummern = new HashSet<int>(value ?? new int[0]);
				for (int i = 0; i < bereichCheckedListBox.Items.Count; i++)
					bereichCheckedListBox.SetItemChecked(i, nummern.Contains(((Bereich)bereichCheckedListBox.Items[i]).Nummer));
				if (!multiSelect)
				{
					bereichListBox.SelectedIndex = -1;
					foreach (Bereich bereich in bereiche)
					{
						if (nummern.Contains(bereich.Nummer))
						{
							bereichListBox.SelectedItem = bereich;
							break;
						}
					}
				}
				UpdateOk();
			}
		}

		private static void FormatBereich(object sender, ListControlConvertEventArgs e)
		{
			Bereich bereich = e.ListItem as Bereich;
			if (bereich != null)
				e.Value = bereich.Nummer + " - " + bereich.Name;
		}

		private void UpdateOk()
		{
			// A multiple choice may be confirmed empty; a single one needs an area.
			okButton.Enabled = multiSelect || bereichListBox.SelectedItem != null;
		}
	}
}
