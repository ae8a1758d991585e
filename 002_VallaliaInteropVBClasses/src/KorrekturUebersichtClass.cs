/*
 * Declares a COM-created class whose ShowUebersicht has the same signature and DispId as
 * KontoAbstimmManagerClass's, yet reaches a different registered object because its CLSID differs.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VBClasses
{
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("69159C21-0B68-4555-A4B4-C2A341FA4B41")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComImport]
	public class KorrekturUebersichtClass : _KorrekturUebersicht, KorrekturUebersicht
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809344)]
		public virtual extern int ShowUebersicht([MarshalAs(UnmanagedType.BStr)] string AppLw, int ParentHWnd, int Mandant, short Zeitraum, short buchungsArt);
	}
}
