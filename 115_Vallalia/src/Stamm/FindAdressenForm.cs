// Aus den Aufrufern (AdressenSelector) geschrieben.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Vallalia.Stamm
{
	/// <summary>
	/// Dialog zum Suchen und Auswählen mehrerer Adressen eines Bereichs. Die bei OK markierten
	/// Treffer werden der übergebenen Sammlung hinzugefügt.
	/// </summary>
	[DesignerCategory("code")]
	internal class FindAdressenForm : FindAdresseDialog<BereichAdresse>
	{
		private readonly ICollection<BereichAdresse> adressen;

		internal FindAdressenForm(AdressenFinder finder, ICollection<BereichAdresse> adressen)
			: base(finder, null)
		{
			this.adressen = adressen ?? throw new ArgumentNullException(nameof(adressen));
			trefferGrid.MultiSelect = true;
			keineButton.Visible = false;
		}

		internal FindAdressenForm(string laufwerk, int bereichNr, AdressLoaderFlags detailsToLoad, ICollection<BereichAdresse> adressen)
			: base(laufwerk, bereichNr, detailsToLoad, null)
		{
			this.adressen = adressen ?? throw new ArgumentNullException(nameof(adressen));
			trefferGrid.MultiSelect = true;
			keineButton.Visible = false;
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			if (e.Cancel || DialogResult != DialogResult.OK)
				return;

			var selected = new List<BereichAdresse>();
			foreach (DataGridViewRow row in trefferGrid.SelectedRows)
			{
				if (row.DataBoundItem is BereichAdresse adr)
					selected.Insert(0, adr);
			}
			if (selected.Count == 0 && CurrentAdresse != null)
				selected.Add(CurrentAdresse);

			// Ohne Auswahl bleibt der Dialog offen.
			if (selected.Count == 0)
			{
				e.Cancel = true;
				return;
			}

			foreach (BereichAdresse adr in selected)
			{
				if (!adressen.Contains(adr))
					adressen.Add(adr);
			}
		}
	}
}
