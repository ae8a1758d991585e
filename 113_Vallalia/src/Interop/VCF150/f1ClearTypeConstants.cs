/*
 * Numbers four clear choices 0 to 3; F1ClearDlg is 0, so a default-initialized value selects it.
 */
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VCF150
{
	[Guid("13E51019-A52B-11D0-86DA-00608CB9FBFB")]
	[TypeIdentifier("13e51000-a52b-11d0-86da-00608cb9fbfb", "Vallalia.Interop.VCF150.F1ClearTypeConstants")]
	public enum F1ClearTypeConstants
	{
		F1ClearDlg,
		F1ClearAll,
		F1ClearFormats,
		F1ClearValues
	}
}
