/*
 * Numbers the editing modes 0 to 10; every name it shares with F1ObjTypeConstants, Line through
 * Chart and Button through DropDown, has the same value there.
 */
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VCF150
{
	[Guid("13E51010-A52B-11D0-86DA-00608CB9FBFB")]
	[TypeIdentifier("13e51000-a52b-11d0-86da-00608cb9fbfb", "Vallalia.Interop.VCF150.F1ModeConstants")]
	public enum F1ModeConstants
	{
		F1ModeNormal,
		F1ModeLine,
		F1ModeRectangle,
		F1ModeOval,
		F1ModeArc,
		F1ModeChart,
		F1ModeField,
		F1ModeButton,
		F1ModePolygon,
		F1ModeCheckBox,
		F1ModeDropDown
	}
}
