using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Vallalia.Stamm
{
	/// <summary>
	/// Auswahl von Personenkonten (Debitoren und/oder Kreditoren) eines Mandanten für
	/// <see cref="PersKontenManagerUI"/>: ein Konto, oder mit Häkchen mehrere, wenn eine Liste vorausgewählter
	/// Konten übergeben wird. Die Konten liest <see cref="PersKontenManager"/>. Geschrieben nach dem Aufrufer;
	/// das Fenster liegt im ersten Stand nicht vor.
	/// </summary>
	[CLSCompliant(false)]
	public class FormPerskontoAuswahl : Form
	{
		private readonly ListView list;
		private readonly bool mehrfach;

		/// <summary>Einfachauswahl; das übergebene Konto ist vorausgewählt.</summary>
		/// <param name="both">True: Debitoren und Kreditoren; sonst nur die Konten von <paramref name="kontenTyp"/>.</param>
		public FormPerskontoAuswahl(string vallaliaLw, uint mandant, PersKontenTyp kontenTyp, bool both, ulong selected)
			: this(vallaliaLw, mandant, kontenTyp, both, false, new[] { selected })
		{
		}

		/// <summary>Mehrfachauswahl; die übergebenen Konten sind vorausgewählt.</summary>
		public FormPerskontoAuswahl(string vallaliaLw, uint mandant, PersKontenTyp kontenTyp, bool both, ulong[] selected)
			: this(vallaliaLw, mandant, kontenTyp, both, true, selected)
		{
		}

		private FormPerskontoAuswahl(string vallaliaLw, uint mandant, PersKontenTyp kontenTyp, bool both, bool mehrfach, ulong[] selected)
		{
			this.mehrfach = mehrfach;
			List<ulong> vorausgewaehlt = new List<ulong>(selected ?? new ulong[0]);

			Text = both ? "Personenkonto auswählen" : kontenTyp == PersKontenTyp.Kreditor ? "Kreditor auswählen" : "Debitor auswählen";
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
			list.Columns.Add("Konto", 90);
			list.Columns.Add("Bezeichnung", 330);

			List<PersKonten> konten = new List<PersKonten>();
			if (both || kontenTyp == PersKontenTyp.Debitor)
				konten.Add(PersKontenManager.GetDebitoren(vallaliaLw, mandant));
			if (both || kontenTyp == PersKontenTyp.Kreditor)
				konten.Add(PersKontenManager.GetKreditoren(vallaliaLw, mandant));
			foreach (PersKonten liste in konten)
			{
				foreach (PersKonto konto in liste)
				{
					ListViewItem lvi = new ListViewItem(new[] { konto.Nummer.ToString(CultureInfo.CurrentCulture), konto.Bezeichnung }) { Tag = konto.Nummer };
					list.Items.Add(lvi);
					if (vorausgewaehlt.Contains(konto.Nummer))
					{
						if (mehrfach)
							lvi.Checked = true;
						else
							lvi.Selected = lvi.Focused = true;
					}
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

		/// <summary>Die gewählten Kontonummern (bei Einfachauswahl genau eine).</summary>
		public ulong[] Selected
		{
			get
			{
				List<ulong> result = new List<ulong>();
				foreach (ListViewItem lvi in list.Items)
				{
					if (mehrfach ? lvi.Checked : lvi.Selected)
						result.Add((ulong)lvi.Tag);
				}
				return result.ToArray();
			}
		}
	}
}
