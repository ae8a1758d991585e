/*
 * Declares a COM-created class with three bool-returning methods that forward to the registered
 * object: EditInfo and Show take an Adresscode string, and Init takes a string and an int.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VBClasses
{
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("7360663D-7EB3-452B-B061-8C3724EBC79F")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComImport]
	public class KundeninfoClass : _Kundeninfo, Kundeninfo
	{
		/// <summary>
		/// StammPw is passed by reference, so the object may hand a changed value back in it.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809345)]
		public virtual extern bool EditInfo([MarshalAs(UnmanagedType.BStr)] string Adresscode, [Optional, MarshalAs(UnmanagedType.BStr)] ref string StammPw);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809346)]
		public virtual extern bool Init([MarshalAs(UnmanagedType.BStr)] string AppDrv, int BerNr);

		/// <summary>
		/// If a caller omits them, FromCache, ShowVorg, ShowRg, ShowSt and ShowPb go as true, while
		/// ShowAdr goes as false.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809347)]
		public virtual extern bool Show([MarshalAs(UnmanagedType.BStr)] string Adresscode, [Optional, DefaultParameterValue(true)] bool FromCache, [Optional, DefaultParameterValue(true)] bool ShowVorg, [Optional, DefaultParameterValue(true)] bool ShowRg, [Optional, DefaultParameterValue(true)] bool ShowSt, [Optional, DefaultParameterValue(true)] bool ShowPb, [Optional, DefaultParameterValue(false)] bool ShowAdr);
	}
}
