/*
 * Object kinds start at 1 and skip 6: Line to Chart are 1 to 5 and Button to Picture are 7 to 11,
 * matching F1ModeConstants for each shared name.
 */
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VCF150
{
	[Guid("13E5101B-A52B-11D0-86DA-00608CB9FBFB")]
	[TypeIdentifier("13e51000-a52b-11d0-86da-00608cb9fbfb", "Vallalia.Interop.VCF150.F1ObjTypeConstants")]
	public enum F1ObjTypeConstants
	{
		F1ObjLine = 1,
		F1ObjRectangle,
		F1ObjOval,
		F1ObjArc,
		F1ObjChart,
		F1ObjButton = 7,
		F1ObjPolygon,
		F1ObjCheckBox,
		F1ObjDropDown,
		F1ObjPicture
	}
}
