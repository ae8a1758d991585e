/*
 * Four category groups, numbered 0 to 3, described at type level as a grouping for the print
 * generator.
 */
using System.ComponentModel;

using Vallalia.ComponentModel;

namespace Vallalia
{
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	[Description("Gruppierung der Kategorien für den Druckgenerator")]
	public enum DmKategorieGruppen
	{
		Abschluss = 0,
		Anlag = 1,
		Fibu = 2,
		Steuer = 3,
	}
}
