/*
 * File types start at 1, so 0 has no name; counting up gives Excel4 2 to TabbedTextValuesOnly 6,
 * then HTML jumps to 9 and HTMLDataOnly is 10.
 */
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VCF150
{
	[Guid("13E5101A-A52B-11D0-86DA-00608CB9FBFB")]
	[TypeIdentifier("13e51000-a52b-11d0-86da-00608cb9fbfb", "Vallalia.Interop.VCF150.F1FileTypeConstants")]
	public enum F1FileTypeConstants
	{
		F1FileFormulaOne = 1,
		F1FileExcel4,
		F1FileTabbedText,
		F1FileExcel5,
		F1FileFormulaOne3,
		F1FileTabbedTextValuesOnly,
		F1FileHTML = 9,
		F1FileHTMLDataOnly
	}
}
