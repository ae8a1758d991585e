/*
 * Export target for invoicing: unknown (0), TORDEREL Extf (1) or TORDEREL online (2).
 */
using System.ComponentModel;

namespace Vallalia {
	[TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
	public enum FakturaExportart {
		Unbekannt = 0,
		[Description("TORDEREL Extf")]
		TorderelExtf = 1,

		[Description("TORDEREL online")]
		TorderelOnline = 2
	}
}
