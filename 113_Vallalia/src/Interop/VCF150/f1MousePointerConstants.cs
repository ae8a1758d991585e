/*
 * Pointer shapes run 0 to 15 in declared order, from F1Default to F1SizeAll, and F1Custom stands
 * apart at 99, so 16 to 98 have no name.
 */
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VCF150
{
	[Guid("13E51045-A52B-11D0-86DA-00608CB9FBFB")]
	[TypeIdentifier("13e51000-a52b-11d0-86da-00608cb9fbfb", "Vallalia.Interop.VCF150.F1MousePointerConstants")]
	public enum F1MousePointerConstants
	{
		F1Default,
		F1Arrow,
		F1Cross,
		F1IBeam,
		F1Icon,
		F1Size,
		F1SizeNESW,
		F1SizeNS,
		F1SizeNWSE,
		F1SizeWE,
		F1UpArrow,
		F1Hourglass,
		F1NoDrop,
		F1ArrowAndHourglass,
		F1ArrowAndQuestion,
		F1SizeAll,
		F1Custom = 99
	}
}
