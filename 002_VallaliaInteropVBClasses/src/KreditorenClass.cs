/*
 * Declares a COM-created class whose one method passes all six arguments by reference and returns
 * a double from the registered object.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VBClasses
{
	[Guid("B43D98F9-6A29-44AF-8EE4-E9A48B4EE3DC")]
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComImport]
	public class KreditorenClass : _Kreditoren, Kreditoren
	{
		/// <summary>
		/// If a caller omits them, both double numbers go as -1.0, BearbeitenErlauben as true and
		/// titel as an empty BSTR.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809344)]
		public virtual extern double ShowKreditorenDaten(ref int ParentHWnd, [MarshalAs(UnmanagedType.BStr)] ref string AppLw, [Optional, DefaultParameterValue(-1.0)] ref double KreditorenNr, [Optional, DefaultParameterValue(-1.0)] ref double MandNr, [Optional, DefaultParameterValue(true)] ref bool BearbeitenErlauben, [Optional, DefaultParameterValue(""), MarshalAs(UnmanagedType.BStr)] ref string titel);
	}
}
