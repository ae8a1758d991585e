/*
 * Defines a three-state setting: 0 off, 1 on, 2 auto, with off as the default.
 */
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VCF150
{
	[Guid("13E5100B-A52B-11D0-86DA-00608CB9FBFB")]
	[TypeIdentifier("13e51000-a52b-11d0-86da-00608cb9fbfb", "Vallalia.Interop.VCF150.F1ShowOffOnAutoConstants")]
	public enum F1ShowOffOnAutoConstants
	{
		F1Off,
		F1On,
		F1Auto
	}
}
