/*
 * Numbers four choices of what to paste 0 to 3, with F1PasteAll as the zero default.
 */
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VCF150
{
	[Guid("13E51033-A52B-11D0-86DA-00608CB9FBFB")]
	[TypeIdentifier("13e51000-a52b-11d0-86da-00608cb9fbfb", "Vallalia.Interop.VCF150.F1PasteWhatConstants")]
	public enum F1PasteWhatConstants
	{
		F1PasteAll,
		F1PasteFormulas,
		F1PasteValues,
		F1PasteFormats
	}
}
