/*
 * Declares a COM dual interface with six methods, all carried out by an external COM object. The
 * runtime marshals each call: strings go as BSTRs, flags as COM booleans and collections as
 * interface pointers. The methods share no managed state, and the shown code imposes no order on
 * calls.
 */
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VBClasses
{
    /// <summary>
    /// ComImport with this Guid binds the interface to the COM interface of the same IID. No
    /// InterfaceType is given, so the interface is dual and calls go through vtable slots in
    /// declaration order. Reordering, inserting or removing members would therefore invoke the
    /// wrong COM method.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.Guid("E9DDB6B6-D87F-48BF-B4FE-2C4E11174254")]
    [System.Runtime.InteropServices.TypeLibType(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface _Rechnung
    {
        /// <summary>
        /// The DispId must equal the type library's entry, or late-bound calls reach a different
        /// member.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809344)]
        bool LoadRechnung([In()][MarshalAs(UnmanagedType.BStr)] string AppLw, [In()] int Bereichnummer, [In()] int RgNr, [In()] int Firma, [In()] bool FromArchiv);

        /// <summary>
        /// Password is in/out: the object may replace the string, and the caller's variable holds
        /// the new value after the call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809345)]
        void ShowJournal([In()][MarshalAs(UnmanagedType.BStr)] string AppDrv, [In()] int Bereichnummer, [In(), Out()][MarshalAs(UnmanagedType.BStr)] ref string Password);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809346)]
        bool RgVorschlag([In()][MarshalAs(UnmanagedType.BStr)] string AppDrv, [In()] int BereichNr);

        /// <summary>
        /// Omitted Adresscode and VorgangIDsCommas are sent as empty strings and EmptyRechnung as
        /// false. Modal has no declared default, so omitting it sends false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809347)]
        int CreateRechnung([In()][MarshalAs(UnmanagedType.BStr)] string AppDrv, [In()] int Bereichnummer, [In(), Optional(), DefaultParameterValue("")][MarshalAs(UnmanagedType.BStr)] string Adresscode, [In(), Optional(), DefaultParameterValue("")][MarshalAs(UnmanagedType.BStr)] string VorgangIDsCommas, [In(), Optional(), DefaultParameterValue(false)] bool EmptyRechnung, [In(), Optional()][MarshalAs(UnmanagedType.Interface)] Vallalia.Interop.VBA.Collection AbrechnenAuftraege, [In(), Optional()] bool Modal);

        /// <summary>
        /// CritString is optional but has no declared default value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809348)]
        void ShowPauschalen([In()] int BereichNr, [In()][MarshalAs(UnmanagedType.BStr)] string AppLw, [In(), Optional()][MarshalAs(UnmanagedType.BStr)] string CritString);

        /// <summary>
        /// Unlike CreateRechnung, this takes a window handle as a 32-bit int in second place and a
        /// VorlaufArtikel collection, and it has no Modal flag.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispId(1610809349)]
        int CreateRechnungEx([In()][MarshalAs(UnmanagedType.BStr)] string AppDrv, [In()] int OwnerHandleIfModal, [In()] int Bereichnummer, [In(), Optional(), DefaultParameterValue("")][MarshalAs(UnmanagedType.BStr)] string Adresscode, [In(), Optional(), DefaultParameterValue("")][MarshalAs(UnmanagedType.BStr)] string VorgangIDsCommas, [In(), Optional(), DefaultParameterValue(false)] bool EmptyRechnung, [In(), Optional()][MarshalAs(UnmanagedType.Interface)] Vallalia.Interop.VBA.Collection VorlaufArtikel, [In(), Optional()][MarshalAs(UnmanagedType.Interface)] Vallalia.Interop.VBA.Collection AbrechnenAuftraege);
    }
}
