using System;

namespace Vallalia.Rechnungswesen.Check {
	/// <summary>Eine Abweichung zwsichen 2 Konten.</summary>
	[Serializable()]
	public sealed class CheckedSachkontoProperty {
		#region Konstruktoren

		/// <summary>
		/// The parent is stored without being registered with it; CheckedSachkonto.CreateProperty
		/// adds the instance to the parent's collections.
		/// </summary>
		internal CheckedSachkontoProperty(CheckedSachkonto parent, CheckedSachkontoPropertyTypes propertyType, String currentValueDisplay, String compareValueDisplay, String infoText) {
			if(CheckedSachkontoPropertyTypes.None == propertyType) throw new ArgumentException("Keine Eigenschaft angegeben.", "propertyType");
			if(null == parent) throw new ArgumentNullException("parent");
			this.Parent = parent;
			this.PropertyType = propertyType;
			this.CurrentValueDisplay = currentValueDisplay;
			this.CompareValueDisplay = compareValueDisplay;
			this.InfoText = infoText;
		}
		#endregion // Konstruktoren

		#region Eigenschaften

		/// <summary>Enthält die vollständige Auflistung CheckedSachkonto.</summary>
		public CheckedSachkonto Parent { get; private set; }

		/// <summary>Enthält einen Infotext als <see cref="String"/>.</summary>
		public String InfoText { get; private set; }

		/// <summary>Enthält eine Angabe, welche Eigenschaft für die Abweichungen gültig ist.</summary>
		public CheckedSachkontoPropertyTypes PropertyType { get; private set; }

		/// <summary>Enthält einen String, der den Wert der aktuellen Archivseite anzeigt.</summary>
		public String CurrentValueDisplay { get; private set; }

		/// <summary>Enthält einen String, der den Wert der Vergleichs-Archivseite anzeigt.</summary>
		public String CompareValueDisplay { get; private set; }
		#endregion // Eigenschaften

		#region Überschriebene Methoden

		/// <summary>Überschriebene Methoden.</summary>
		public override string ToString() {
			// Null display values or info text appear as empty segments between the separators.
			return String.Format("{0} - {1} - {2} - {3}", this.PropertyType, this.CurrentValueDisplay, this.CompareValueDisplay, this.InfoText);
		}
		#endregion // Überschriebene Methoden
	}
}
