/*
 * Horizontal alignments start at 1, leaving 0 unnamed; counting up gives Right 4 and
 * CenterAcrossCells 7.
 */
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VCF150
{
	[Guid("13E51017-A52B-11D0-86DA-00608CB9FBFB")]
	[TypeIdentifier("13e51000-a52b-11d0-86da-00608cb9fbfb", "Vallalia.Interop.VCF150.F1HAlignConstants")]
	public enum F1HAlignConstants
	{
		F1HAlignGeneral = 1,
		F1HAlignLeft,
		F1HAlignCenter,
		F1HAlignRight,
		F1HAlignFill,
		F1HAlignJustify,
		F1HAlignCenterAcrossCells
	}
}
