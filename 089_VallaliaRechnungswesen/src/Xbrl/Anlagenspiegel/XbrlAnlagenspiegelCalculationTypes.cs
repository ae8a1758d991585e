/*
 * Enumerates two choices, Calculation and Manual, each tagged with a Description text, with
 * DescriptiveEnumConverter set as the enum's TypeConverter.
 */
using System.ComponentModel;
using Vallalia.BusinessObjects;
using Vallalia.ComponentModel;

namespace Vallalia.Rechnungswesen.Xbrl.Anlagenspiegel {
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	public enum XbrlAnlagenspiegelCalculationTypes {
		[Description("vallalia.anlag")]
		Calculation,
		[Description("manuelle Eingaben")]
		Manual
	}
}
