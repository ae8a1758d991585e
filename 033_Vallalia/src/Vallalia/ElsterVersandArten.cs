/*
 * Exclusive send mode for an ELSTER submission, from 0 to 5, ranging from a plausibility check and
 * a print preview to sending with or without a notice and a test send.
 */
using System.ComponentModel;

namespace Vallalia {
	[TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
	public enum ElsterVersandArten {
		/// <summary>
		/// unbekannt (0) is the default of an unset value.
		/// </summary>
		[Description("unbekannte VA")]
		unbekannt = 0,

		[Description("Plausi")]
		Plausi = 1,

		[Description("Druckvorschau")]
		Druckvorschau = 2,

		[Description("Versand ohne Bescheid")]
		VersandoB = 3,

		[Description("Versand mit Bescheid")]
		VersandmB = 4,

		[Description("Testversand")]
		Testversand = 5

	}
}
