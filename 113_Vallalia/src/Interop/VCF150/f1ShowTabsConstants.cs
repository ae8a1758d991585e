/*
 * Numbers tab placement 0 for off, 1 for bottom and 2 for top.
 */
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VCF150
{
	[Guid("13E5100F-A52B-11D0-86DA-00608CB9FBFB")]
	[TypeIdentifier("13e51000-a52b-11d0-86da-00608cb9fbfb", "Vallalia.Interop.VCF150.F1ShowTabsConstants")]
	public enum F1ShowTabsConstants
	{
		F1TabsOff,
		F1TabsBottom,
		F1TabsTop
	}
}
