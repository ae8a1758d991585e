/*
 * Three source kinds, numbered 0 to 2, none with a Description text.
 */
using System.ComponentModel;

using Vallalia.ComponentModel;

namespace Vallalia
{
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	public enum DatapoolQuelle
	{
		Unbekannt = 0,
		Workflow = 1,
		Dritthersteller = 2
	}
}
