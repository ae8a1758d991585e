/*
 * Exposes a creatable COM account-data component whose one method takes a drive string and six
 * optional VARIANT arguments, all by reference.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VBClasses
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("38EFBDC2-27F9-44B2-99C3-B47938A0268B")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComImport()]
    public class SachkontenClass : _Sachkonten, Sachkonten
    {
        /// <summary>
        /// MarshalAs Struct sends each object as a VARIANT. A boxed int goes in as an integer
        /// VARIANT, and after the call the ref variables may hold values the COM side changed.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809344)]
        public virtual extern double ShowSachkontenDaten([In()][Out()][MarshalAs(UnmanagedType.BStr)] ref string AppLw, [Optional] [In()][Out()][MarshalAs(UnmanagedType.Struct)] ref object SkontoNr, [Optional] [In()][Out()][MarshalAs(UnmanagedType.Struct)] ref object MdNr, [Optional] [In()][Out()][MarshalAs(UnmanagedType.Struct)] ref object Kontenplan, [Optional] [In()][Out()][MarshalAs(UnmanagedType.Struct)] ref object BearbeitenErlauben, [Optional] [In()][Out()][MarshalAs(UnmanagedType.Struct)] ref object Selektion, [Optional] [In()][Out()][MarshalAs(UnmanagedType.Struct)] ref object titel);
    }
}
