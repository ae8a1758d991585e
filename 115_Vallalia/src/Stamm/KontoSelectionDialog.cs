using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Vallalia.Common;

namespace Vallalia.Stamm
{
	/// <summary>
	/// Auswahl von Fibu-Konten eines Mandanten für den <see cref="FibuKontenSelector"/>: Sachkonten
	/// (Kontenplan 0: die Konten des Mandanten, sonst die Archivkonten dieses Kontenplans), Debitoren und
	/// Kreditoren, mit Häkchen. Bei OK steht die Auswahl (Kontonummern) in der übergebenen
	/// <see cref="ISelection"/>. Geschrieben nach dem Aufrufer; das Fenster liegt im ersten Stand nicht vor.
	/// </summary>
	public class KontoSelectionDialog : Form
	{
		private readonly ListView list;
		private readonly ISelection selection;

		public KontoSelectionDialog(string laufwerk, int mandant, int kontenplan, bool loadSachkonten,
			bool loadDebitoren, bool loadKreditoren, ISelection selection)
		{
			this.selection = selection ?? throw new ArgumentNullException(nameof(selection));

			Text = "Konten auswählen";
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			MinimizeBox = false;
			MaximizeBox = false;
			ClientSize = new Size(460, 420);

			list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, CheckBoxes = true };
			list.Columns.Add("Konto", 90);
			list.Columns.Add("Bezeichnung", 330);

			if (loadSachkonten)
			{
				Konten konten = kontenplan > 0
					? KontenManager.GetKontenArchiv(laufwerk, (uint)kontenplan)
					: KontenManager.GetKontenMandant(laufwerk, (uint)mandant);
				foreach (Konto konto in konten)
					Add(konto.Nummer, konto.BezeichnungFibu);
			}
			if (loadDebitoren)
			{
				foreach (PersKonto konto in PersKontenManager.GetDebitoren(laufwerk, (uint)mandant))
					Add(konto.Nummer, konto.Bezeichnung);
			}
			if (loadKreditoren)
			{
				foreach (PersKonto konto in PersKontenManager.GetKreditoren(laufwerk, (uint)mandant))
					Add(konto.Nummer, konto.Bezeichnung);
			}

			Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Top | AnchorStyles.Right };
			Button cancelButton = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Top | AnchorStyles.Right };
			Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 36 };
			cancelButton.Location = new Point(buttons.Width - cancelButton.Width - 8, 6);
			okButton.Location = new Point(cancelButton.Left - okButton.Width - 6, 6);
			buttons.Controls.Add(okButton);
			buttons.Controls.Add(cancelButton);

			Controls.Add(list);
			Controls.Add(buttons);
			AcceptButton = okButton;
			CancelButton = cancelButton;
		}

		private void Add(ulong nummer, string bezeichnung)
		{
			ListViewItem lvi = new ListViewItem(new[] { nummer.ToString(CultureInfo.CurrentCulture), bezeichnung }) { Tag = nummer };
			lvi.Checked = selection.Contains(nummer);
			list.Items.Add(lvi);
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			if (e.Cancel || DialogResult != DialogResult.OK)
				return;
			// Die Auswahl wird ersetzt, nicht ergänzt.
			selection.Clear();
			foreach (ListViewItem lvi in list.Items)
			{
				if (lvi.Checked)
					selection.Add((object)(ulong)lvi.Tag);
			}
		}
	}
}
