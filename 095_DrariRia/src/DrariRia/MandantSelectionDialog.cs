using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace DrariRia
{
	/// <summary>
	/// Auswahl eines Mandanten aus einer vorgegebenen Liste (Fibu-Mandant der Firma, Mandant eines Auftrags).
	/// OK übernimmt <see cref="CurrentMandant"/>, "Kein Mandant" schließt mit <see cref="DialogResult.No"/>,
	/// Abbrechen ändert nichts. Ein mitgegebener Suchtext filtert nach Nummer (Anfang) oder Bezeichnung (enthalten).
	/// Geschrieben nach den Aufrufern EditFirmaControl und MandantAuftragDialog.
	/// </summary>
	public class MandantSelectionDialog : Form
	{
		private readonly List<Mandant> mandanten;
		private readonly TextBox filterTextBox;
		private readonly ListView list;
		private readonly Button okButton;

		public MandantSelectionDialog(IEnumerable<Mandant> mandanten, Mandant current, string filter)
		{
			if (mandanten == null)
				throw new ArgumentNullException(nameof(mandanten));
			this.mandanten = mandanten.OrderBy(m => m.Nummer).ToList();
			CurrentMandant = current;

			Text = "Mandant auswählen";
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			MinimizeBox = false;
			MaximizeBox = false;
			ClientSize = new Size(460, 400);

			filterTextBox = new TextBox { Dock = DockStyle.Top, Text = filter ?? string.Empty };
			list = new ListView
			{
				Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false, MultiSelect = false
			};
			list.Columns.Add("Nummer", 80);
			list.Columns.Add("Bezeichnung", 340);

			okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
			Button keinButton = new Button { Text = "Kein Mandant", DialogResult = DialogResult.No, AutoSize = true };
			Button abbrButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel };
			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
			buttons.Controls.AddRange(new Control[] { abbrButton, okButton, keinButton });

			Controls.Add(list);
			Controls.Add(filterTextBox);
			Controls.Add(buttons);
			AcceptButton = okButton;
			CancelButton = abbrButton;

			filterTextBox.TextChanged += (s, e) => FillList();
			list.SelectedIndexChanged += (s, e) => okButton.Enabled = list.SelectedItems.Count == 1;
			list.DoubleClick += (s, e) =>
			{
				if (list.SelectedItems.Count == 1)
				{
					DialogResult = DialogResult.OK;
					Close();
				}
			};
			FillList();
		}

		/// <summary>
		/// Der ausgewählte Mandant (vor der Auswahl der mitgegebene).
		/// </summary>
		public Mandant CurrentMandant { get; private set; }

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (DialogResult == DialogResult.OK)
			{
				if (list.SelectedItems.Count != 1)
				{
					e.Cancel = true;
					return;
				}
				CurrentMandant = (Mandant)list.SelectedItems[0].Tag;
			}
			base.OnFormClosing(e);
		}

		private void FillList()
		{
			string filter = filterTextBox.Text.Trim();
			list.BeginUpdate();
			list.Items.Clear();
			foreach (Mandant mandant in mandanten)
			{
				string nummer = mandant.Nummer.ToString(CultureInfo.CurrentCulture);
				if (filter.Length > 0 && !nummer.StartsWith(filter, StringComparison.Ordinal)
					&& (mandant.Bezeichnung ?? string.Empty).IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) < 0)
					continue;
				ListViewItem item = new ListViewItem(new[] { nummer, mandant.Bezeichnung }) { Tag = mandant };
				list.Items.Add(item);
				if (ReferenceEquals(mandant, CurrentMandant) || (CurrentMandant != null && mandant.Id == CurrentMandant.Id))
					item.Selected = true;
			}
			// A single match is preselected.
			if (list.SelectedItems.Count == 0 && list.Items.Count == 1)
				list.Items[0].Selected = true;
			list.EndUpdate();
			okButton.Enabled = list.SelectedItems.Count == 1;
		}
	}
}
