/*
 * Declares a COM-created class whose one method passes a window handle, a BSTR and a double by
 * value and returns a short from the registered object.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VBClasses
{
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[Guid("E550911B-01B9-46D7-BE71-F002F99756C2")]
	[ComImport]
	public class MandantenInfoBriefClass : _MandantenInfoBrief, MandantenInfoBrief
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809344)]
		public virtual extern short InfoBrief(int ParentHWnd, [MarshalAs(UnmanagedType.BStr)] string AppLw, double Mandant);
	}
}
