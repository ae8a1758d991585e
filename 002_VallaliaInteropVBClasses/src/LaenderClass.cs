/*
 * Declares a COM-created class whose one method passes all its arguments by reference and returns
 * a string marshalled back from a BSTR.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VBClasses
{
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[Guid("90C54EAA-4AE0-48BD-8B3F-47BBC6D98DAA")]
	[ComImport]
	public class LaenderClass : _Laender, Laender
	{
		/// <summary>
		/// If a caller omits them, LandID goes as an empty BSTR and BearbeitenErlauben as true.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		[DispId(1610809346)]
		public virtual extern string ShowLaenderDaten(ref int ParentHWnd, [MarshalAs(UnmanagedType.BStr)] ref string AppLw, [Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] ref string LandID, [Optional, DefaultParameterValue(true)] ref bool BearbeitenErlauben);
	}
}
