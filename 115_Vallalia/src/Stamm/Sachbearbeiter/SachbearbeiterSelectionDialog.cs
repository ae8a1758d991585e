using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Vallalia.Stamm.Sachbearbeiter
{
	/// <summary>
	/// Auswahl von Mitarbeitern (Nummer und Kurzbezeichnung) für den <see cref="SachbearbeiterSelector"/>:
	/// mit Häkchen für die Mehrfachauswahl, sonst ein einzelner Mitarbeiter. Geschrieben nach dem Aufrufer;
	/// das Fenster liegt im ersten Stand nicht vor.
	/// </summary>
	[CLSCompliant(false)]
	public class SachbearbeiterSelectionDialog : Form
	{
		private readonly ListView list;
		private readonly bool mehrfach;

		/// <summary>Mehrfachauswahl; die übergebenen Nummern sind vorausgewählt.</summary>
		public SachbearbeiterSelectionDialog(List<Sachbearbeiter> sachbearbeiter, List<uint> selection)
			: this(sachbearbeiter, true, sb => selection != null && selection.Contains(sb.Nummer))
		{
		}

		/// <summary>Einfachauswahl; der übergebene Mitarbeiter ist vorausgewählt.</summary>
		public SachbearbeiterSelectionDialog(List<Sachbearbeiter> sachbearbeiter, Sachbearbeiter selected)
			: this(sachbearbeiter, false, sb => selected != null && sb.Nummer == selected.Nummer)
		{
		}

		private SachbearbeiterSelectionDialog(List<Sachbearbeiter> sachbearbeiter, bool mehrfach, Predicate<Sachbearbeiter> vorausgewaehlt)
		{
			if (sachbearbeiter == null)
				throw new ArgumentNullException(nameof(sachbearbeiter));
			this.mehrfach = mehrfach;

			Text = "Mitarbeiter auswählen";
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			MinimizeBox = false;
			MaximizeBox = false;
			ClientSize = new Size(420, 400);

			list = new ListView
			{
				Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false,
				MultiSelect = false, CheckBoxes = mehrfach
			};
			list.Columns.Add("Nummer", 80);
			list.Columns.Add("Kurzbezeichnung", 300);
			foreach (Sachbearbeiter sb in sachbearbeiter)
			{
				ListViewItem lvi = new ListViewItem(new[] { sb.Nummer.ToString(CultureInfo.CurrentCulture), sb.Kurzbezeichnung }) { Tag = sb };
				list.Items.Add(lvi);
				if (vorausgewaehlt(sb))
				{
					if (mehrfach)
						lvi.Checked = true;
					else
						lvi.Selected = lvi.Focused = true;
				}
			}

			Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Top | AnchorStyles.Right };
			Button cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Top | AnchorStyles.Right };
			Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 36 };
			cancelButton.Location = new Point(buttons.Width - cancelButton.Width - 8, 6);
			okButton.Location = new Point(cancelButton.Left - okButton.Width - 6, 6);
			buttons.Controls.Add(okButton);
			buttons.Controls.Add(cancelButton);
			if (!mehrfach)
			{
				okButton.Enabled = list.SelectedItems.Count > 0;
				list.SelectedIndexChanged += (s, e) => okButton.Enabled = list.SelectedItems.Count > 0;
				list.DoubleClick += (s, e) => { if (list.SelectedItems.Count > 0) DialogResult = DialogResult.OK; };
			}

			Controls.Add(list);
			Controls.Add(buttons);
			AcceptButton = okButton;
			CancelButton = cancelButton;
		}

		/// <summary>Mehrfachauswahl: die Nummern der angehakten Mitarbeiter.</summary>
		public IEnumerable<uint> Selection
		{
			get
			{
				List<uint> result = new List<uint>();
				foreach (ListViewItem lvi in list.Items)
				{
					if (mehrfach ? lvi.Checked : lvi.Selected)
						result.Add(((Sachbearbeiter)lvi.Tag).Nummer);
				}
				return result;
			}
		}

		/// <summary>Einfachauswahl: der gewählte Mitarbeiter oder null.</summary>
		public Sachbearbeiter SelectedSachbearbeiter
		{
			get { return list.SelectedItems.Count > 0 ? (Sachbearbeiter)list.SelectedItems[0].Tag : null; }
		}
	}
}
