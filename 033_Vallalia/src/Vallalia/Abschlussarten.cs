using System.ComponentModel;

namespace Vallalia {
	/// <summary>Abschlussarten.</summary>
	[TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
	public enum Abschlussarten {
		/// <summary>undefiniert.</summary>
		undefiniert = 0,

		/// <summary>Form des Jahresabschluss für einen größeren Unternehmenskreis.</summary>
		[Description("Bilanzierer")]
		Bilanz = 1,

		/// <summary>Form des Jahresabschlusses als zusätzliche Form als Einnahme/Ausgaben-Rechnung.</summary>
		[Description("4/3 Rechner")]
		Guv = 2,
		IFRS_StChG = 3, // guess: appended for 088 BuchungBilanzManager.ValidateKonten.cs
		Normal = 4, // guess: appended for 088 BuchungBilanzManager.SaveBuchungBilanz.cs
		Stichtag = 5, // guess: appended for 088 BuchungBilanzManager.SaveBuchungBilanz.cs
		TAN = 6, // guess: appended for 088 BuchungBilanzManager.cs
		// guess: other-version kind the report placeholder names (value appended)
		Vorjahr,
		Konzernabschluss = 8, // guess: appended for 090 BuchungMaskeControl (no SB export field)
		[Browsable(false)]
		Bwa = Guv, // another version's name of the 4/3 closing (090 BuchungErgebnisblockControl)
		Endgueltig = 9, // guess: appended for 025
		Gesamthandsgemeinschaft = 10, // guess: appended for 095 EditMandantControl
	}
}
