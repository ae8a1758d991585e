/*
 * Chooses which date of a booking the advance VAT return (UStVA) should use, or that it uses none.
 * Belegdatum (0) is the default.
 */
using System.ComponentModel;

namespace Vallalia
{
	[Description("für die UStVA bevorzugte heranzuziehende Datum")]
	[TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
	public enum BuchungUStVAPreferredDate
	{
		Belegdatum = 0,

		Leistungsdatum,

		Rechnungseingang,

		[Description("Leistungsmonat + 1")]
		LeistungsmonatPlus1,

		[Description("Keine UStVA")]
		NoUStVA,

		Other = 5, // guess: appended for 089 AbgrGenerator.cs
	}
}
