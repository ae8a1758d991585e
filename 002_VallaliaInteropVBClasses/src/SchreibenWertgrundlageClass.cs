/*
 * Exposes a creatable COM component with one write call. It takes the value as COM currency, the
 * period as a single-precision float, and three trailing defaults.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VBClasses
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("832A942B-27D7-4C04-948C-667B492AFC76")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComImport()]
    public class SchreibenWertgrundlageClass : _SchreibenWertgrundlage, SchreibenWertgrundlage
    {
        /// <summary>
        /// Wert crosses as CY, which keeps only four decimal places and has a fixed range. Omitted
        /// trailing arguments pass an empty Bezeichnung and false for Cleanup and WGInEuro.
        /// </summary>
        [DispId(1610809349)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int SchreibenWertgrundlage([MarshalAs(UnmanagedType.BStr)][In()] string PrgLw, [In()] double CurMandant, [In()] int ProcAuftrId, [In()] int Einkunftsart, [In()] float VeranlagungsZR, [MarshalAs(UnmanagedType.Currency)][In()] decimal Wert, [MarshalAs(UnmanagedType.BStr)][In()] string Bezeichnung = "", [In()] bool Cleanup = false, [In()] bool WGInEuro = false);
    }
}
