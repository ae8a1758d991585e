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

	}
}
