/*
 * Declares a COM-created class with eight methods, each returning a short from the registered
 * object. Seven of them take AppLw as a by-reference BSTR, four also take a window handle, and
 * three fill a Zeile string array.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VBClasses
{
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("6200FBBC-67F8-41AF-B906-4338FDD7086D")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComImport]
	public class LizenzVerteilungClass : _LizenzVerteilung, LizenzVerteilung
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809346)]
		public virtual extern short GetAnzahlBeraterdaten([MarshalAs(UnmanagedType.BStr)] ref string AppLw);

		/// <summary>
		/// The only method here that takes no arguments.
		/// </summary>
		[DispId(1610809347)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern short GetAnzahlLizenzen();

		/// <summary>
		/// Zeile has no MarshalAs, so as a COM method argument it travels as a SAFEARRAY of BSTRs;
		/// because it is passed by reference, the object can return a new array of any length.
		/// Pruefen goes as true when omitted.
		/// </summary>
		[DispId(1610809348)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern short GetBeraterdaten([MarshalAs(UnmanagedType.BStr)] ref string AppLw, ref short Nr, ref string[] Zeile, [Optional, DefaultParameterValue(true)] ref bool Pruefen);

		/// <summary>
		/// Here the key is the ID string rather than a short Nr, and there is no Pruefen flag.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809349)]
		public virtual extern short GetLizenzBeraterdaten(ref int ParentHWnd, [MarshalAs(UnmanagedType.BStr)] ref string AppLw, [MarshalAs(UnmanagedType.BStr)] ref string ID, ref string[] Zeile);

		[DispId(1610809350)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern short GetVerteilteLizenz(ref int ParentHWnd, [MarshalAs(UnmanagedType.BStr)] ref string AppLw, ref short Nr, ref string[] Zeile, [Optional, DefaultParameterValue(true)] ref bool Pruefen);

		[DispId(1610809351)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern short IstLizenzVerteilt([MarshalAs(UnmanagedType.BStr)] ref string AppLw, ref short Nr);

		[DispId(1610809352)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern short MakeBeraterdaten(ref int ParentHWnd, [MarshalAs(UnmanagedType.BStr)] ref string AppLw);

		/// <summary>
		/// If omitted, Pruefen goes as true, as in GetBeraterdaten and GetVerteilteLizenz.
		/// </summary>
		[DispId(1610809353)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern short VerteilenLizenz(ref int ParentHWnd, [MarshalAs(UnmanagedType.BStr)] ref string AppLw, [Optional, DefaultParameterValue(true)] ref bool Pruefen);
	}
}
