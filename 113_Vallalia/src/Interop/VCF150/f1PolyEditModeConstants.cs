/*
 * Gives the two polygon edit modes values 0 for normal and 1 for points.
 */
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VCF150
{
	[Guid("13E51013-A52B-11D0-86DA-00608CB9FBFB")]
	[TypeIdentifier("13e51000-a52b-11d0-86da-00608cb9fbfb", "Vallalia.Interop.VCF150.F1PolyEditModeConstants")]
	public enum F1PolyEditModeConstants
	{
		F1PolyEditModeNormal,
		F1PolyEditModePoints
	}
}
