using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Vallalia.Stamm
{
	/// <summary>
	/// Auswahl von Mandanten (Nummer und Name) für den <see cref="MandantSelector"/>: mit Häkchen für die
	/// Mehrfachauswahl, sonst ein einzelner Mandant. Ausgetretene Mandanten werden nur auf Wunsch gezeigt.
	/// Geschrieben nach dem Aufrufer; das Fenster liegt im ersten Stand nicht vor.
	/// </summary>
	[CLSCompliant(false)]
	public class MandantSelectionDialog : Form
	{
		private readonly ListView list;
		private readonly bool mehrfach;

		/// <summary>Mehrfachauswahl; die übergebenen Nummern sind vorausgewählt.</summary>
		public MandantSelectionDialog(IEnumerable<MandantBase> mandanten, bool includeAusgetreten, ICollection<uint> selection)
			: this(mandanten, includeAusgetreten, true, nr => selection != null && selection.Contains(nr))
		{
		}

		/// <summary>Einfachauswahl; der übergebene Mandant ist vorausgewählt.</summary>
		public MandantSelectionDialog(IEnumerable<MandantBase> mandanten, bool includeAusgetreten, uint selected)
			: this(mandanten, includeAusgetreten, false, nr => nr == selected)
		{
		}

		private MandantSelectionDialog(IEnumerable<MandantBase> mandanten, bool includeAusgetreten, bool mehrfach, Predicate<uint> vorausgewaehlt)
		{
			if (mandanten == null)
				throw new ArgumentNullException(nameof(mandanten));
			this.mehrfach = mehrfach;

			Text = mehrfach ? "Mandanten auswählen" : "Mandant auswählen";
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
			list.Columns.Add("Nummer", 80);
			list.Columns.Add("Name", 340);
			foreach (MandantBase mandant in mandanten)
			{
				if (mandant.Ausgetreten && !includeAusgetreten)
					continue;
				ListViewItem lvi = new ListViewItem(new[] { mandant.Nummer.ToString(CultureInfo.CurrentCulture), mandant.Name }) { Tag = mandant.Nummer };
				list.Items.Add(lvi);
				if (vorausgewaehlt(mandant.Nummer))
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

		/// <summary>Mehrfachauswahl: die Nummern der angehakten Mandanten.</summary>
		public IEnumerable<uint> Selection
		{
			get
			{
				List<uint> result = new List<uint>();
				foreach (ListViewItem lvi in list.Items)
				{
					if (mehrfach ? lvi.Checked : lvi.Selected)
						result.Add((uint)lvi.Tag);
				}
				return result;
			}
		}

		/// <summary>Einfachauswahl: die Nummer des gewählten Mandanten, 0 ohne Auswahl.</summary>
		public uint SelectedNummer
		{
			get { return list.SelectedItems.Count > 0 ? (uint)list.SelectedItems[0].Tag : 0; }
		}
	}
}
