using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Vallalia.Stamm.Kanzlei
{
	/// <summary>
	/// Choice of fee articles from a list for the <see cref="ArtikelSelector"/>: with a preselection of
	/// numbers several articles (check boxes, <see cref="Selection"/>), with one number a single one (<see cref="CurrentArtikel"/>).
	/// Result as the caller reads it: OK = take the selection, No = none (single article only), Cancel =
	/// cancelled. Written from the caller; the first version does not have the window.
	/// </summary>
	public class ArtikelSelectionDialog : Form
	{
		private readonly ListView artikelListView;
		private readonly Button okButton;
		private readonly bool multiSelect;

		/// <summary>Multiple selection; the articles with a number from <paramref name="preselectedNummern"/> are checked.</summary>
		public ArtikelSelectionDialog(string title, IEnumerable<ArtikelBase> alleArtikel, ICollection<string> preselectedNummern)
			: this(title, true)
		{
			FillList(artikelListView.Items, alleArtikel, n => preselectedNummern != null && preselectedNummern.Contains(n), true);
			okButton.Enabled = true;
		}

		/// <summary>Selection of one article; the one with <paramref name="preselectedNummer"/> is selected.</summary>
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

		/// <summary>The selected article, or null.</summary>
		public ArtikelBase CurrentArtikel
		{
			get { return artikelListView.SelectedItems.Count > 0 ? (ArtikelBase)artikelListView.SelectedItems[0].Tag : null; }
		}

		/// <summary>The checked articles (multiple selection).</summary>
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

		/// <summary>The article list with the columns Nummer and Bezeichnung (check boxes for multiple selection).</summary>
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
		/// The buttons, right-aligned: OK, "Keine" (No) if <paramref name="keine"/>, Abbrechen; returns the OK button.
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
		/// Adds the articles as rows sorted by number (Tag = article); with <paramref name="check"/> the preselected ones are
		/// checked. Returns the first preselected row, otherwise null.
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
