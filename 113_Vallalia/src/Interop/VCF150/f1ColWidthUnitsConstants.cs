/*
 * Selects column width units: 0 for characters, 1 for twips, where a twip is 1/1440 inch.
 */
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VCF150
{
	[Guid("13E5100D-A52B-11D0-86DA-00608CB9FBFB")]
	[TypeIdentifier("13e51000-a52b-11d0-86da-00608cb9fbfb", "Vallalia.Interop.VCF150.F1ColWidthUnitsConstants")]
	public enum F1ColWidthUnitsConstants
	{
		F1ColWidthUnitsCharacters,
		F1ColWidthUnitsTwips
	}
}
