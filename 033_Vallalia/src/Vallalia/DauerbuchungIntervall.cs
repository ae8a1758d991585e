/*
 * Sets how often a recurring booking runs, with fixed numbers: monthly (0), quarterly, half-yearly
 * or yearly (3).
 */
using System.ComponentModel;

namespace Vallalia
{
	[Description("Intervall der Dauerbuchung")]
	[TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
	public enum DauerbuchungIntervall
	{
		Monatlich = 0,
		[Description("Vierteljährlich")]
		Vierteljaehrlich = 1,
		[Description("Halbjährlich")]
		Halbjaehrlich = 2,
		[Description("Jährlich")]
		Jaehrlich = 3
	}
}
