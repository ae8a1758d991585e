/*
 * Lists the account kinds for selection. Sachkonten is always added and preselected, while
 * Debitoren and Kreditoren appear only when the management has entries for them and person
 * accounts are switched on. The caller reads SelectedKontenart after the dialog closes with OK,
 * either through the Ok button or a double click.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.Rechnungswesen.Kassenbuch;

namespace Vallalia.Rechnungswesen.Kassenbuch
{
	/// <summary>
	/// Auswahl der Kontenart (Sachkonten, Debitoren, Kreditoren).
	/// </summary>
	internal partial class KontenArtAuswahlDialog : Form
	{
		public KontenArtAuswahlDialog(KasseBaseManagement management)
		{
			InitializeComponent();

			Font = SystemFonts.MessageBoxFont;

			// Rejects a null management before any of its members are read.
			if (management == null) { throw new ArgumentNullException("management"); }

			// Sachkonten sind immer vorhanden
			var selectedItemToBeSet = new ListItem(Kontenarten.Sachkonten, "Sachkonten");
			listBox1.Items.Add(selectedItemToBeSet);
			// Preselecting the first entry means SelectedKontenart has a value even if the user
			// confirms without clicking the list.
			listBox1.SelectedItem = selectedItemToBeSet;

			// The Debitoren collection must be non-null and non-empty, and MitPersonenkonten must
			// be set; otherwise the entry is left out.
			if ((management.Debitoren != null) && (management.Debitoren.Count > 0) && management.Einstellungen.MitPersonenkonten)
			{
				listBox1.Items.Add(new ListItem(Kontenarten.Debitor, "Debitoren"));
			}

			if ((management.Kreditoren != null) && (management.Kreditoren.Count > 0) && management.Einstellungen.MitPersonenkonten)
			{
				listBox1.Items.Add(new ListItem(Kontenarten.Kreditor, "Kreditoren"));
			}
		}

		public Kontenarten SelectedKontenart
		{
			// Every item in listBox1 is a ListItem, so the cast reads the chosen Kontenart.
			get { return ((ListItem)listBox1.SelectedItem).Kontenart; }
		}

		private class ListItem
		{
			public ListItem(Kontenarten kontenart, string bezeichnung)
			{
				Kontenart = kontenart;
				Bezeichnung = bezeichnung;
			}

			public Kontenarten Kontenart { get; private set; }

			public string Bezeichnung { get; private set; }

			/// <summary>
			/// The ListBox shows this text for each entry.
			/// </summary>
			public override string ToString()
			{
				return Bezeichnung;
			}
		}

		/// <summary>
		/// A double click closes the dialog with OK, just like the Ok button.
		/// </summary>
		private void listBox1_MouseDoubleClick(object sender, MouseEventArgs e)
		{ DialogResult = DialogResult.OK; }
	}
}
