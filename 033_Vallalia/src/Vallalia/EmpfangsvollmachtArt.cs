/*
 * Exclusive state of a power of attorney for receipt: undefined (0), already held by the tax
 * office (1) or attached (2).
 */
using System.ComponentModel;

namespace Vallalia {
	[TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
	public enum EmpfangsvollmachtArt {
		[Description("Undefiniert")]
		None = 0,

		[Description("Empfangsvollmacht liegt dem Finanzamt vor")]
		Finanzamt = 1,

		[Description("Empfangsvollmacht ist beigefügt")]
		Beigefuegt = 2
	}
}
