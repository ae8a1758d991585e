/*
 * Tells taxpayer and spouse apart; the values are written as 0x1 and 0x2, but the type has no
 * Flags attribute.
 */
using System.ComponentModel;

namespace Vallalia {
	[TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
	public enum ElsterSteuerpflichtiger {
		[Description("unbekannt oder nicht notwendig")]
		unbekannt = 0,
		[Description("Steuerpflichtiger")]
		Steuerpflichtiger = 0x1,
		[Description("Ehegatte")]
		Ehegatte = 0x2

	}
}
