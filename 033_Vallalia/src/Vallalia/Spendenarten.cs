/*
 * Donation kinds 0 to 3; Beides equals Privat | Geschaeftlich numerically, though the enum has no
 * Flags attribute.
 */
using System.ComponentModel;

using Vallalia.ComponentModel;

namespace Vallalia
{
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	public enum Spendenarten
	{
		Unbekannt = 0,

		Privat = 1,

		[Description("Geschäftlich")]
		Geschaeftlich = 2,

		Beides = 3
	}
}
