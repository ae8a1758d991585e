/*
 * Enumerates four row-view choices with German Description texts and DescriptiveEnumConverter as
 * TypeConverter; implicit values run from 0 for WithValues to 3 for WgsWithErrors, so reordering
 * members changes them.
 */
using System.ComponentModel;
using Vallalia.BusinessObjects;
using Vallalia.ComponentModel;

namespace Vallalia.Rechnungswesen.Xbrl.Anlagenspiegel {
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	public enum XbrlAnlagenspiegelRowViewTypes {
		[Description("Nur bewegte Positionen")]
		WithValues,
		[Description("Alle Positionen")]
		All,
		[Description("Nur bewegte Positionen ohne WGs")]
		WithValuesWithoutWgs,
		[Description("Nur WGs mit Berechnungsdifferenzen")]
		WgsWithErrors
	}
}
