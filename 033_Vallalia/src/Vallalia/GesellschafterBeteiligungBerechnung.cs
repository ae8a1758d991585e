/*
 * How partner shares are calculated: by numerator and denominator or by percentage (0, the
 * default), or by capital (1).
 */
using System.ComponentModel;

namespace Vallalia {
	[TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
	[Description("Beteiligungen werden berechnet nach")]
	public enum GesellschafterBeteiligungBerechnung {
		[Description("nach Zähler/Nenner bzw. Prozent")]
		ZaehlerNennerProzent = 0,
		[Description("nach Kapital")]
		Kapital = 1
	}
}
