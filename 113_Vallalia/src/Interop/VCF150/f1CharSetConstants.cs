/*
 * Uses the Windows GDI charset byte codes, for example 0 for ANSI, 128 for Shift-JIS and 255 for
 * OEM. Every value is explicit and the members are not in numeric order, so a new member needs its
 * own explicit value.
 */
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VCF150
{
	[Guid("13E5103B-A52B-11D0-86DA-00608CB9FBFB")]
	[TypeIdentifier("13e51000-a52b-11d0-86da-00608cb9fbfb", "Vallalia.Interop.VCF150.F1CharSetConstants")]
	public enum F1CharSetConstants
	{
		F1AnsiCharSet = 0,
		F1SymbolCharSet = 2,
		F1ShiftJisCharSet = 128,
		F1HangeulCharSet = 129,
		F1GB2312CharSet = 134,
		F1ChineseBig5CharSet = 136,
		F1OemCharSet = 255,
		F1JohabCharSet = 130,
		F1HebrewCharSet = 177,
		F1ArabicCharSet = 178,
		F1GreekCharSet = 161,
		F1TurkishCharSet = 162,
		F1VietnameseCharSet = 163,
		F1ThaiCharSet = 222,
		F1EastEuropeCharSet = 238,
		F1RussianCharSet = 204,
		F1MacCharSet = 77,
		F1BalticCharSet = 186
	}
}
