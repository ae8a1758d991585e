/*
 * Exposes a creatable COM component with two methods that fill arrays of doubles. Both take every
 * argument by reference, and the Ex variant adds a drive string, client number and year.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VBClasses
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("03A28118-07CC-42D4-8D55-78AB131F2210")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComImport()]
    public class SchuldzinsenabzugClass : _Schuldzinsenabzug, Schuldzinsenabzug
    {
        /// <summary>
        /// The double arrays are passed by reference, so the COM side may replace any of them with
        /// a different array, and the caller's variables then point at the returned ones.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809346)]
        public virtual extern int GetSpaltenWerte([In(), Out()] ref double[] SpaltenWerte, [In(), Out()] ref double[] Eingangswerte, [In(), Out()] ref double[] NichAbsetzbareBa);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809347)]
        public virtual extern int GetSpaltenWerteEx([In(), Out(), MarshalAs(UnmanagedType.BStr)] ref string PrgLw, [In(), Out()] ref double Mandant, [In(), Out()] ref short Jahr, [In(), Out()] ref double[] SpaltenWerte);
    }
}
