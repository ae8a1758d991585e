/*
 * Constructing this class activates the registered COM object by its CLSID; its one method passes
 * three arguments by reference, so the object may overwrite them, and it returns a short.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VBClasses
{
	[ClassInterface(ClassInterfaceType.None)]
	[ComImport]
	[Guid("A2872CED-EAC2-41FF-B06B-112C672722AC")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public class KonsolidierungClass : _Konsolidierung, Konsolidierung
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809344)]
		public virtual extern short Konsolidiere(ref int ParentHandle, [MarshalAs(UnmanagedType.BStr)] ref string LW, ref double MdNr);
	}
}
