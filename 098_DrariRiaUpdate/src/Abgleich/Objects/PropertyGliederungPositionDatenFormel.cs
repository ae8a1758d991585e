/*
 * The Formel entry of one dated Daten, which compares its formula with the archive Daten's formula
 * and shows each one only while its FormelErlauben is set. Selecting it and applying it copies
 * both the flag and the formula.
 */
using Vallalia.Rechnungswesen;
using DrariRia;
using System;

namespace DrariRia.Update.Abgleich.Objects
{
	[System.Serializable]
	internal sealed class PropertyGliederungPositionDatenFormel : PropertyGliederungPositionDaten
	{
		internal PropertyGliederungPositionDatenFormel(PackageGliederungPosition packageGliederungPosition, GliederungPositionDaten daten, GliederungPositionDaten datenArchiv)
			: base(packageGliederungPosition, daten, datenArchiv, DisconnectedGliederungPositiondatenProperties.Formel)
		{
			// Preselected only when neither the Summationsschema nor the Formel flag is set;
			// RemoveFromDisconnectedProperty clears both flags together.
			this.Selected = (daten.DisconnectedProperties & DisconnectedGliederungPositiondatenProperties.Summationsschema) == 0
				&& (daten.DisconnectedProperties & DisconnectedGliederungPositiondatenProperties.Formel) == 0;
			string displayDaten = string.Empty;
			if (this.Daten.FormelErlauben)
			{
				displayDaten = this.Daten.Formel;
			}
			string displayArchiv = string.Empty;
			if (this.DatenArchiv != null && this.DatenArchiv.FormelErlauben)
			{
				displayArchiv = this.DatenArchiv.Formel;
			}

			// The Old displays show the current Daten and the New displays the archive; a formula
			// whose FormelErlauben is false shows as an empty string.
			this.ValueOldSimpleDisplay = displayDaten;
			this.ValueNewSimpleDisplay = displayArchiv;
			this.ValueOldCompleteDisplay = displayDaten;
			this.ValueNewCompleteDisplay = displayArchiv;
		}

		public override void RemoveFromDisconnectedProperty()
		{
			this.Daten.DisconnectedProperties &= ~DisconnectedGliederungPositiondatenProperties.Summationsschema;
			this.Daten.DisconnectedProperties &= ~DisconnectedGliederungPositiondatenProperties.Formel;
		}

		/// <summary>
		/// Returns false and changes nothing without archive data; otherwise it copies the flag and
		/// the formula, even a formula that is not displayed.
		/// </summary>
		public override bool AssignPropertyValue()
		{
			if (this.DatenArchiv == null)
			{
				return false;
			}
			this.Daten.FormelErlauben = this.DatenArchiv.FormelErlauben;
			this.Daten.Formel = this.DatenArchiv.Formel;
			return true;
		}

		/// <summary>
		/// Without archive data the entry always differs. Otherwise the flag or the displayed text
		/// decides. Example: both flags false with different stored formulas give two empty
		/// displays, so the entry does not differ.
		/// </summary>
		protected override bool CheckHasDifferentValues()
		{
			if (this.DatenArchiv == null)
			{
				return true;
			}
			else
			{
				return this.Daten.FormelErlauben != this.DatenArchiv.FormelErlauben
					|| this.ValueOldCompleteDisplay != this.ValueNewCompleteDisplay;
			}
		}
	}
}
