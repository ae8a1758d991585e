using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Vallalia.Stamm.Kanzlei
{
	/// <summary>
	/// Auswahl von Standardaufträgen (Code und Bezeichnung) für den <see cref="StandardauftragSelector"/>.
	/// Ergebnis wie der Aufrufer es liest: Yes = Auswahl übernehmen, No = keiner, Retry = alle (nur bei
	/// Mehrfachauswahl), Cancel = abgebrochen. Geschrieben nach dem Aufrufer; das Fenster liegt im ersten
	/// Stand nicht vor.
	/// </summary>
	public class StandardauftragSelectionDialog : Form
	{
		private readonly ListView list;
		private readonly bool mehrfach;

		/// <summary>Einfachauswahl; der übergebene Auftrag ist vorausgewählt.</summary>
		public StandardauftragSelectionDialog(StandardauftragList list, Standardauftrag selected)
			: this(list, false, a => selected != null && a.Equals(selected))
		{
		}

		/// <summary>Mehrfachauswahl; die übergebenen Codes sind vorausgewählt.</summary>
		public StandardauftragSelectionDialog(StandardauftragList list, ICollection<string> selection)
			: this(list, true, a => selection != null && selection.Contains(a.Code))
		{
		}

		private StandardauftragSelectionDialog(StandardauftragList auftraege, bool mehrfach, Predicate<Standardauftrag> vorausgewaehlt)
		{
			if (auftraege == null)
				throw new ArgumentNullException(nameof(auftraege));
			this.mehrfach = mehrfach;

			Text = "Standardauftrag auswählen";
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			MinimizeBox = false;
			MaximizeBox = false;
			ClientSize = new Size(460, 400);

			list = new ListView
			{
				Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false,
				MultiSelect = false, CheckBoxes = mehrfach
			};
			list.Columns.Add("Code", 80);
			list.Columns.Add("Bezeichnung", 340);
			foreach (Standardauftrag auftrag in auftraege)
			{
				ListViewItem lvi = new ListViewItem(new[] { auftrag.Code, auftrag.Bezeichnung }) { Tag = auftrag };
				list.Items.Add(lvi);
				if (vorausgewaehlt(auftrag))
				{
					if (mehrfach)
						lvi.Checked = true;
					else
						lvi.Selected = lvi.Focused = true;
				}
			}

			Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 36 };
			int right = buttons.Width - 8;
			Button okButton = null;
			foreach (var b in new[] {
				new KeyValuePair<string, DialogResult>("Abbrechen", DialogResult.Cancel),
				new KeyValuePair<string, DialogResult>("Keiner", DialogResult.No),
				new KeyValuePair<string, DialogResult>("Alle", DialogResult.Retry),
				new KeyValuePair<string, DialogResult>("OK", DialogResult.Yes) })
			{
				if (b.Value == DialogResult.Retry && !mehrfach)
					continue;
				Button button = new Button { Text = b.Key, DialogResult = b.Value, Anchor = AnchorStyles.Top | AnchorStyles.Right };
				button.Location = new Point(right - button.Width, 6);
				right = button.Left - 6;
				buttons.Controls.Add(button);
				if (b.Value == DialogResult.Cancel)
					CancelButton = button;
				if (b.Value == DialogResult.Yes)
					okButton = button;
			}
			AcceptButton = okButton;
			if (!mehrfach)
			{
				okButton.Enabled = list.SelectedItems.Count > 0;
				list.SelectedIndexChanged += (s, e) => okButton.Enabled = list.SelectedItems.Count > 0;
				list.DoubleClick += (s, e) => { if (list.SelectedItems.Count > 0) DialogResult = DialogResult.Yes; };
			}

			Controls.Add(list);
			Controls.Add(buttons);
		}

		/// <summary>Einfachauswahl: der gewählte Auftrag oder null.</summary>
		public Standardauftrag Selected
		{
			get { return list.SelectedItems.Count > 0 ? (Standardauftrag)list.SelectedItems[0].Tag : null; }
		}

		/// <summary>Mehrfachauswahl: die angehakten Aufträge.</summary>
		public IEnumerable<Standardauftrag> Selection
		{
			get
			{
				List<Standardauftrag> result = new List<Standardauftrag>();
				foreach (ListViewItem lvi in list.Items)
				{
					if (mehrfach ? lvi.Checked : lvi.Selected)
						result.Add((Standardauftrag)lvi.Tag);
				}
				return result;
			}
		}
	}
}
