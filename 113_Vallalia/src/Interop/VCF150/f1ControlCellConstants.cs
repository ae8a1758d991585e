/*
 * Numbers three cell-link choices 0 to 2, with F1ControlNoCell as the zero default.
 */
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VCF150
{
	[Guid("13E5101F-A52B-11D0-86DA-00608CB9FBFB")]
	[TypeIdentifier("13e51000-a52b-11d0-86da-00608cb9fbfb", "Vallalia.Interop.VCF150.F1ControlCellConstants")]
	public enum F1ControlCellConstants
	{
		F1ControlNoCell,
		F1ControlCellValue,
		F1ControlCellText
	}
}
