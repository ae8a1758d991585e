/*
 * Declares a COM-created class whose one method passes every argument by reference, so the
 * registered object can change any of them, the optional ones included.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VBClasses
{
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComImport]
	[Guid("5560DF71-C46A-4791-A798-ABA70F457DAB")]
	public class KontenplaeneClass : _Kontenplaene, Kontenplaene
	{
		/// <summary>
		/// If a caller omits them, Kontenplan goes as -1 and BearbeitenErlauben as true.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809346)]
		public virtual extern short ShowKontenplanDaten(ref int ParentHWnd, [MarshalAs(UnmanagedType.BStr)] ref string AppLw, [Optional, DefaultParameterValue((short)(-1))] ref short Kontenplan, [Optional, DefaultParameterValue(true)] ref bool BearbeitenErlauben);
	}
}
