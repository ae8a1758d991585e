/*
 * Vertical alignments start at 1, giving Top to Bottom the values 1 to 3 and leaving 0 unnamed.
 */
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VCF150
{
	[Guid("13E51018-A52B-11D0-86DA-00608CB9FBFB")]
	[TypeIdentifier("13e51000-a52b-11d0-86da-00608cb9fbfb", "Vallalia.Interop.VCF150.F1VAlignConstants")]
	public enum F1VAlignConstants
	{
		F1VAlignTop = 1,
		F1VAlignCenter,
		F1VAlignBottom
	}
}
