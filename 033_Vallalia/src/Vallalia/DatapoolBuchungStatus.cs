/*
 * Booking states numbered 0 to 3; only members 1 and 2 carry a Description text.
 */
using System.ComponentModel;

using Vallalia.ComponentModel;

namespace Vallalia
{
	[TypeConverter(typeof(DescriptiveEnumConverter))]
	public enum DatapoolBuchungStatus
	{
		Neu = 0,

		[Description("Unvollständing")]
		Unvollstaendig = 1,

		[Description("Vollständig")]
		Vollstaendig = 2,

		Gebucht = 3,
	}
}
