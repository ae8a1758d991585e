using System.Drawing;
using System.Windows.Forms;
using Vallalia.Data;
using Vallalia.Kanzlei;

namespace Vallalia.Stamm.Kanzlei
{
	/// <summary>
	/// Choice of an area and of a fee article in it for the <see cref="ArtikelSelector"/> (like
	/// <see cref="BereichLeistungSelectionDialog"/> for service types). Result as the caller reads it: OK = take the
	/// selection, No = none, Cancel = cancelled. Written from the caller; the first version does not have the window.
	/// </summary>
	public class BereichArtikelSelectionDialog : Form
	{
		private readonly string laufwerk;
		private readonly ComboBox bereichComboBox;
		private readonly ListView artikelListView;
		private readonly Button okButton;
		private string preselectedNummer;

		public BereichArtikelSelectionDialog(string title, string nummer, int bereichsnummer, string laufwerk)
		{
			this.laufwerk = laufwerk;
			this.preselectedNummer = nummer;

			Text = string.IsNullOrEmpty(title) ? "Artikel auswählen" : title;
			Font = SystemFonts.MessageBoxFont;
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			MinimizeBox = false;
			MaximizeBox = false;
			ClientSize = new Size(460, 460);

			Panel top = new Panel { Dock = DockStyle.Top, Height = 34 };
			top.Controls.Add(new Label { Text = "Bereich:", AutoSize = true, Location = new Point(8, 9) });
			bereichComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(80, 6), Width = 370, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
			top.Controls.Add(bereichComboBox);

			artikelListView = ArtikelSelectionDialog.CreateListView(false);
			Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 36 };
			okButton = ArtikelSelectionDialog.AddButtons(buttons, ClientSize.Width, true, this);

			Controls.Add(artikelListView);
			Controls.Add(top);
			Controls.Add(buttons);

			okButton.Enabled = false;
			artikelListView.SelectedIndexChanged += (s, e) => okButton.Enabled = CurrentArtikel != null;
			artikelListView.ItemActivate += (s, e) => { if (okButton.Enabled) DialogResult = DialogResult.OK; };
			bereichComboBox.SelectedIndexChanged += (s, e) => FillArtikel();

			// Only areas whose task database can be reached are offered (as BereichLeistungSelectionDialog does).
			using (VallaliaConnectionPool pool = new VallaliaConnectionPool(laufwerk))
			{
				foreach (Bereich bereich in BereichManager.LoadBereiche(pool.GetOrg(0, true)))
				{
					if (bereich.Available)
						bereichComboBox.Items.Add(bereich);
				}
			}
			foreach (Bereich bereich in bereichComboBox.Items)
			{
				if (bereich.Nummer == bereichsnummer)
					bereichComboBox.SelectedItem = bereich;
			}
			if (bereichComboBox.SelectedIndex < 0 && bereichComboBox.Items.Count > 0)
				bereichComboBox.SelectedIndex = 0;
		}

		/// <summary>The selected area.</summary>
		public Bereich CurrentBereich
		{
			get { return bereichComboBox.SelectedItem as Bereich; }
		}

		/// <summary>The selected article, or null.</summary>
		public ArtikelBase CurrentArtikel
		{
			get { return artikelListView.SelectedItems.Count > 0 ? (ArtikelBase)artikelListView.SelectedItems[0].Tag : null; }
		}

		private void FillArtikel()
		{
			artikelListView.BeginUpdate();
			try
			{
				artikelListView.Items.Clear();
				Bereich bereich = CurrentBereich;
				if (bereich == null)
					return;
				ArtikelList artikel;
				using (VallaliaConnectionPool pool = new VallaliaConnectionPool(laufwerk))
					artikel = ArtikelManager.LoadArtikelList(pool.GetVorg((uint)bereich.Nummer));
				string nummer = preselectedNummer;
				ListViewItem preselected = ArtikelSelectionDialog.FillList(artikelListView.Items, artikel, n => n == nummer, false);
				// The preselection holds for the first area shown only.
				preselectedNummer = null;
				if (preselected != null)
				{
					preselected.Selected = true;
					preselected.EnsureVisible();
				}
			}
			finally
			{
				artikelListView.EndUpdate();
			}
			okButton.Enabled = CurrentArtikel != null;
		}
	}
}
