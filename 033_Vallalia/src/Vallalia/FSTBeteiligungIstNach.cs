/*
 * Basis of a participation in a determination declaration: subscribed capital (1) or paid-in
 * capital (2), with Unbekannt (0) as the undescribed default.
 */
using System.ComponentModel;

namespace Vallalia {
	[TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
	[Description("Feststellungserklaerung - Beteiligung ist nach")]
	public enum FSTBeteiligungIstNach {
		Unbekannt = 0,
		[Description("gezeichnetem Kapital")]
		GezeichnetemKapital = 1,
		[Description("eingezahltem Kapital")]
		EingezahltemKapital = 2,
	}
}
