/*
 * Shift kinds use 1 to 4 and fixups use 0, 16 and 32, whose bits don't overlap, so 3 | 32 = 35
 * keeps both F1ShiftRows and F1FixupAppend.
 */
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VCF150
{
	[Guid("13E51014-A52B-11D0-86DA-00608CB9FBFB")]
	[TypeIdentifier("13e51000-a52b-11d0-86da-00608cb9fbfb", "Vallalia.Interop.VCF150.F1ShiftTypeConstants")]
	public enum F1ShiftTypeConstants
	{
		F1ShiftHorizontal = 1,
		F1ShiftVertical,
		F1ShiftRows,
		F1ShiftCols,
		F1FixupNormal = 0,
		F1FixupPrepend = 16,
		F1FixupAppend = 32
	}
}
