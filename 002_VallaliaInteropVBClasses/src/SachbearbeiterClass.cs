/*
 * Exposes a creatable COM component with two rate lookups by number and a dialog call. The lookups
 * return COM currency values and take the drive string by reference, so the caller's string may
 * change.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VBClasses
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("039F65D8-A2F1-4668-872B-0504D4F2004B")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComImport()]
    public class SachbearbeiterClass : _Sachbearbeiter, Sachbearbeiter
    {
        /// <summary>
        /// The CY return holds a 64-bit integer scaled by 10,000, so the decimal has at most four
        /// decimal places; 12.5 arrives as 12.5000.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809344)]
        [return: MarshalAs(UnmanagedType.Currency)]
        public virtual extern decimal VSatzExtern([In()][Out()][MarshalAs(UnmanagedType.BStr)] ref string AppDrv, [In()] int Nummer);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809345)]
        [return: MarshalAs(UnmanagedType.Currency)]
        public virtual extern decimal VSatzIntern([In()][Out()][MarshalAs(UnmanagedType.BStr)] ref string AppDrv, [In()] int Nummer);
        /// <summary>
        /// SbNr and NurAuswahl are optional with no declared default, and the int result comes
        /// straight from the dialog call.
        /// </summary>
        [DispId(1610809346)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int ShowStamm([In()] int ParentHandle, [MarshalAs(UnmanagedType.BStr)][In()] string AppLw, [Optional] [In()] int SbNr, [Optional] [In()] bool NurAuswahl);
    }
}
