/*
 * Gives the two book border styles COM integer values: None is 0 and Thin is 1.
 */
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VCF150
{
	[Guid("13E51039-A52B-11D0-86DA-00608CB9FBFB")]
	[TypeIdentifier("13e51000-a52b-11d0-86da-00608cb9fbfb", "Vallalia.Interop.VCF150.F1BookBorderConstants")]
	public enum F1BookBorderConstants
	{
		F1BookBorderNone,
		F1BookBorderThin
	}
}
