/*
 * Holds one paste operation, F1PasteOpNone, which has the value 0.
 */
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VCF150
{
	[Guid("13E51034-A52B-11D0-86DA-00608CB9FBFB")]
	[TypeIdentifier("13e51000-a52b-11d0-86da-00608cb9fbfb", "Vallalia.Interop.VCF150.F1PasteOpConstants")]
	public enum F1PasteOpConstants
	{
		F1PasteOpNone
	}
}
