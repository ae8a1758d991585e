using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Vallalia.Stamm.Kanzlei
{
	/// <summary>
	/// Auswahl von Gebührenartikeln aus einer Liste für den <see cref="ArtikelSelector"/>: mit einer Vorauswahl von
	/// Nummern mehrere Artikel (Häkchen, <see cref="Selection"/>), mit einer Nummer einer (<see cref="CurrentArtikel"/>).
	/// Ergebnis wie der Aufrufer es liest: OK = Auswahl übernehmen, No = keiner (nur bei einem Artikel), Cancel =
	/// abgebrochen. Geschrieben nach dem Aufrufer; das Fenster liegt im ersten Stand nicht vor.
	/// </summary>
	public class ArtikelSelectionDialog : Form
	{
		private readonly ListView artikelListView;
		private readonly Button okButton;
		private readonly bool multiSelect;

		/// <summary>Mehrfachauswahl; die Artikel mit einer Nummer aus <paramref name="preselectedNummern"/> sind angehakt.</summary>
		public ArtikelSelectionDialog(string title, IEnumerable<ArtikelBase> alleArtikel, ICollection<string> preselectedNummern)
			: this(title, true)
		{
			FillList(artikelListView.Items, alleArtikel, n => preselectedNummern != null && preselectedNummern.Contains(n), true);
			okButton.Enabled = true;
		}

		/// <summary>Auswahl eines Artikels; der mit <paramref name="preselectedNummer"/> ist gewählt.</summary>
		public ArtikelSelectionDialog(string title, IEnumerable<ArtikelBase> alleArtikel, string preselectedNummer)
			: this(title, false)
		{
			ListViewItem preselected = FillList(artikelListView.Items, alleArtikel, n => n == preselectedNummer, false);
			if (preselected != null)
			{
				preselected.Selected = true;
				preselected.EnsureVisible();
			}
			okButton.Enabled = CurrentArtikel != null;
		}

		private ArtikelSelectionDialog(string title, bool multiSelect)
		{
			this.multiSelect = multiSelect;
			Text = string.IsNullOrEmpty(title) ? "Artikel auswählen" : title;
			Font = SystemFonts.MessageBoxFont;
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			MinimizeBox = false;
			MaximizeBox = false;
			ClientSize = new Size(460, 460);

			artikelListView = CreateListView(multiSelect);
			Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 36 };
			okButton = AddButtons(buttons, ClientSize.Width, !multiSelect, this);
			Controls.Add(artikelListView);
			Controls.Add(buttons);

			artikelListView.SelectedIndexChanged += (s, e) => { if (!multiSelect) okButton.Enabled = CurrentArtikel != null; };
			artikelListView.ItemActivate += (s, e) => { if (!multiSelect && okButton.Enabled) DialogResult = DialogResult.OK; };
		}

		/// <summary>Der gewählte Artikel oder null.</summary>
		public ArtikelBase CurrentArtikel
		{
			get { return artikelListView.SelectedItems.Count > 0 ? (ArtikelBase)artikelListView.SelectedItems[0].Tag : null; }
		}

		/// <summary>Die angehakten Artikel (Mehrfachauswahl).</summary>
		public IEnumerable<ArtikelBase> Selection
		{
			get
			{
				foreach (ListViewItem item in artikelListView.Items)
				{
					if (multiSelect ? item.Checked : item.Selected)
						yield return (ArtikelBase)item.Tag;
				}
			}
		}

		/// <summary>Die Artikelliste mit den Spalten Nummer und Bezeichnung (Häkchen bei Mehrfachauswahl).</summary>
		internal static ListView CreateListView(bool checkBoxes)
		{
			ListView listView = new ListView
			{
				Dock = DockStyle.Fill,
				View = View.Details,
				FullRowSelect = true,
				HideSelection = false,
				MultiSelect = false,
				CheckBoxes = checkBoxes
			};
			listView.Columns.Add("Nummer", 90);
			listView.Columns.Add("Bezeichnung", 330);
			return listView;
		}

		/// <summary>
		/// Die Schaltflächen rechtsbündig: OK, bei <paramref name="keine"/> "Keine" (No), Abbrechen; gibt OK zurück.
		/// </summary>
		internal static Button AddButtons(Panel panel, int width, bool keine, Form form)
		{
			Button ok = null;
			int right = width - 8;
			foreach (var b in new[] {
				new KeyValuePair<string, DialogResult>("Abbrechen", DialogResult.Cancel),
				new KeyValuePair<string, DialogResult>("Keine", DialogResult.No),
				new KeyValuePair<string, DialogResult>("OK", DialogResult.OK) })
			{
				if (b.Value == DialogResult.No && !keine)
					continue;
				Button button = new Button { Text = b.Key, DialogResult = b.Value, Anchor = AnchorStyles.Top | AnchorStyles.Right };
				button.Location = new Point(right - button.Width, 6);
				right = button.Left - 6;
				panel.Controls.Add(button);
				if (b.Value == DialogResult.Cancel)
					form.CancelButton = button;
				if (b.Value == DialogResult.OK)
					ok = button;
			}
			form.AcceptButton = ok;
			return ok;
		}

		/// <summary>
		/// Legt die Artikel nach Nummer als Zeilen an (Tag = Artikel); bei <paramref name="check"/> sind die vorgewählten
		/// angehakt. Gibt die erste vorgewählte Zeile zurück, sonst null.
		/// </summary>
		internal static ListViewItem FillList(ListView.ListViewItemCollection items, IEnumerable<ArtikelBase> artikel, Predicate<string> preselected, bool check)
		{
			List<ArtikelBase> sorted = new List<ArtikelBase>(artikel);
			sorted.Sort((a, b) => string.CompareOrdinal(a.Nummer, b.Nummer));
			ListViewItem found = null;
			foreach (ArtikelBase artikelBase in sorted)
			{
				ListViewItem item = new ListViewItem(new[] { artikelBase.Nummer, artikelBase.Bezeichnung }) { Tag = artikelBase };
				if (preselected(artikelBase.Nummer))
				{
					if (check)
						item.Checked = true;
					if (found == null)
						found = item;
				}
				items.Add(item);
			}
			return found;
		}
	}
}
