/*
 * Enumerates five column-view choices, each with a German Description text and
 * DescriptiveEnumConverter as TypeConverter; implicit values run from 0 for SmallView to 4 for
 * Croosfooting.
 */
using System.ComponentModel;
using Vallalia.BusinessObjects;
using Vallalia.ComponentModel;

namespace Vallalia.Rechnungswesen.Xbrl.Anlagenspiegel {
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	public enum XbrlAnlagenspiegelColumnViewTypes {
		[Description("Nur Mussfelder")]
		SmallView,
		[Description("Alle Spalten")]
		BigView,
		[Description("eigene Spalten...")]
		Manual,
		[Description("Nur werthaltige Spalten")]
		WithValues,
		[Description("Spalten für Querrechnung")]
		Croosfooting

	}
}
