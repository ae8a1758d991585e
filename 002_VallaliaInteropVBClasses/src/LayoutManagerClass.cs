/*
 * Declares a COM-created class with Init, which passes three BSTR strings, a double and a date by
 * value, and PrintLayout, which passes a printer string by reference and a Preview flag; both
 * return an int from the registered object.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VBClasses
{
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("90FAC457-3FEC-4944-AF34-24044019A902")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComImport]
	public class LayoutManagerClass : _LayoutManager, LayoutManager
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809344)]
		public virtual extern int Init([MarshalAs(UnmanagedType.BStr)] string sLW, double dMandantenNummer, [MarshalAs(UnmanagedType.BStr)] string sFile, DateTime dAuswertungsdatum, [MarshalAs(UnmanagedType.BStr)] string PrintRange);

		[DispId(1610809345)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern int PrintLayout([MarshalAs(UnmanagedType.BStr)] ref string sDrucker, bool Preview);
	}
}
