/*
 * Recurrence intervals with explicit codes 0 to 4 and 6; casting 5 to this enum yields an unnamed
 * value.
 */
using System.ComponentModel;

using Vallalia.ComponentModel;

namespace Vallalia
{
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	public enum Rhytmus
	{
		Unbekannt = 0,

		Einmalig = 1,

		Monatlich = 2,

		[Description("Vierteljährlich")]
		Vierteljaehrlich = 3,

		[Description("Halbjährlich")]
		Halbjaehrlich = 4,

		[Description("Jährlich")]
		Jaehrlich = 6
	}
}
