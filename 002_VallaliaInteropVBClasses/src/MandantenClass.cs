/*
 * Declares a COM-created class whose Show passes a window handle and a BSTR by value and returns a
 * double. Its three optional arguments have no stated default, so omitted ones go as 0, false and
 * null.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VBClasses
{
	[ComImport]
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[Guid("BDD9D53C-B3AD-44EB-B005-D4F9F326DF3B")]
	public class MandantenClass : _Mandanten, Mandanten
	{
		[DispId(1610809344)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern double Show(int ParentHandle, [MarshalAs(UnmanagedType.BStr)] string AppDrv, [Optional] double MdNr, [Optional] bool BearbeitenErlauben, [Optional, MarshalAs(UnmanagedType.BStr)] string Bereich);
	}
}
