/*
 * Exposes a creatable COM report component. Its one method takes all four arguments by reference,
 * so the call may overwrite the caller's variables, and it passes its double result through
 * unchanged.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VBClasses
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("0BE89421-2EA7-4348-97D6-A49F74F1A9E6")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComImport()]
    public class ReportClass : _Report, Report
    {
        [DispId(1610809344)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern double Report([In()][Out()][MarshalAs(UnmanagedType.BStr)] ref string AppLw, [In()][Out()] ref double MandantenNummer, [In()][Out()] ref int PapaHwnd, [In()][Out()][MarshalAs(UnmanagedType.BStr)] ref string FibuStr);
    }
}
