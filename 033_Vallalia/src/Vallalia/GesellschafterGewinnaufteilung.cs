/*
 * How a partner's profit is split; AndereAufteilung is 0 and so the default, ahead of GV nach HGB
 * (1) and by the articles (2).
 */
using System.ComponentModel;

namespace Vallalia {
	[TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
	[Description("Gewinnaufteilung eines Gesellschafters")]
	public enum GesellschafterGewinnaufteilung {
		[Description("Andere Aufteilung")]
		AndereAufteilung = 0,
		[Description("GV nach HGB")]
		GVnachHGB = 1,
		[Description("laut Satzung")]
		lautSatzung = 2

	}
}
