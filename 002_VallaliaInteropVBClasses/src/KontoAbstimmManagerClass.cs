/*
 * Declares a COM-created class with one by-value method, ShowUebersicht, that passes a BSTR, two
 * ints and two shorts and returns an int from the registered object.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VBClasses
{
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComImport]
	[Guid("82B6B80B-1E81-4BF5-A506-5CE28402DE4D")]
	public class KontoAbstimmManagerClass : _KontoAbstimmManager, KontoAbstimmManager
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809344)]
		public virtual extern int ShowUebersicht([MarshalAs(UnmanagedType.BStr)] string AppLw, int ParentHWnd, int Mandant, short Zeitraum, short buchungsArt);
	}
}
