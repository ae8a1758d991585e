using System;

namespace Vallalia.Rechnungswesen.Check {
	/// <summary>Globale Abweichung eines Vergleiches.</summary>
	[Serializable()]
	public sealed class CheckedSachkontenGlobal {
		#region Konstruktoren

		/// <summary>
		/// The type is checked before the parent, so a call failing both checks reports the type
		/// error. The instance is not added to the parent's collections here; that is done by
		/// CreateGlobal.
		/// </summary>
		internal CheckedSachkontenGlobal(CheckedSachkonten parent, CheckedSachkontenGlobalTypes globalType, String infoText) {
			if(CheckedSachkontenGlobalTypes.None == globalType) throw new ArgumentException("Keinen globalen Typen angegeben.", "globalType");
			if(null == parent) throw new ArgumentNullException("parent");
			this.Parent = parent;
			this.GlobalType = globalType;
			this.InfoText = infoText;
		}
		#endregion // Konstruktoren

		#region Eigenschaften

		/// <summary>Enthält die vollständige Auflistung CheckedSachkonten.</summary>
		public CheckedSachkonten Parent { get; private set; }

		/// <summary>Enthält einen Infotext als <see cref="String"/>.</summary>
		public String InfoText { get; private set; }

		/// <summary>Enthält eine Angabe, für welches Konto die Infotext gültig ist.</summary>
		public CheckedSachkontenGlobalTypes GlobalType { get; private set; }
		#endregion // Eigenschaften

		#region Überschriebene Methoden

		/// <summary>Überschriebene Methoden.</summary>
		public override string ToString() {
			// Shows the enum name and the info text. A null InfoText formats as empty text.
			return String.Format("{0} - {1}", this.GlobalType, this.InfoText);
		}
		#endregion // Überschriebene Methoden
	}
}
