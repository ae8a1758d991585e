/*
 * Declares a COM-created class with two methods that each pass a BSTR and a decimal marshalled as
 * OLE CURRENCY: LoginMandant passes them by value and returns an int, while IsOldAdvision passes
 * them by reference and returns a bool.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VBClasses
{
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("B61695AB-019F-4158-932C-BE2548CA56AC")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ComImport]
	public class MandantenHelperClass : _MandantenHelper, MandantenHelper
	{
		/// <summary>
		/// CURRENCY keeps four decimal places in a 64-bit integer, so any finer digits of
		/// dMandantenNr are lost.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809344)]
		public virtual extern int LoginMandant([MarshalAs(UnmanagedType.BStr)] string sVallaliaLW, [MarshalAs(UnmanagedType.Currency)] decimal dMandantenNr);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809345)]
		public virtual extern bool IsOldAdvision([MarshalAs(UnmanagedType.BStr)] ref string sVallaliaLW, [MarshalAs(UnmanagedType.Currency)] ref decimal MandantenNummer, ref bool bPruefenZeitraum);
	}
}
