/*
 * Declares the managed side of a COM invoice component: a hidden interface and a creatable coclass
 * whose methods have no managed bodies, so the runtime hands each call to the registered COM
 * object. Both types list the same six methods under the same DispIds, so a dispatch call through
 * either reaches the same member. Strings cross as BSTRs and collections as COM interface
 * pointers. Events come from the __Rechnung source interface.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VBClasses
{
    /// <summary>
    /// ComImport means the runtime does not generate this interface; it expects the Guid to match
    /// one the COM server already implements. FHidden hides it in the type library, and
    /// RechnungClass does not list it among its interfaces.
    /// </summary>
    [ComImport()]
    [Guid("92492E40-15E0-454F-9889-7FD69D7B5436")]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface Rechnung___v0
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809344)]
        bool LoadRechnung([MarshalAs(UnmanagedType.BStr)][In()] string AppLw, [In()] int Bereichnummer, [In()] int RgNr, [In()] int Firma, [In()] bool FromArchiv);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809345)]
        void ShowJournal([MarshalAs(UnmanagedType.BStr)][In()] string AppDrv, [In()] int Bereichnummer, [MarshalAs(UnmanagedType.BStr)][In()][Out()] ref string Password);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809346)]
        bool RgVorschlag([MarshalAs(UnmanagedType.BStr)][In()] string AppDrv, [In()] int BereichNr);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809347)]
        int CreateRechnung([MarshalAs(UnmanagedType.BStr)][In()] string AppDrv, [In()] int Bereichnummer, [Optional] [DefaultParameterValue("")] [In()] [MarshalAs(UnmanagedType.BStr)] string Adresscode, [Optional] [DefaultParameterValue("")] [In()] [MarshalAs(UnmanagedType.BStr)] string VorgangIDsCommas, [Optional] [DefaultParameterValue(false)] [In()] bool EmptyRechnung, [Optional] [In()] [MarshalAs(UnmanagedType.Interface)] Vallalia.Interop.VBA.Collection AbrechnenAuftraege, [Optional] [In()] bool Modal);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809348)]
        void ShowPauschalen([In()] int BereichNr, [MarshalAs(UnmanagedType.BStr)][In()] string AppLw, [Optional] [MarshalAs(UnmanagedType.BStr)][In()] string CritString);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809349)]
        int CreateRechnungEx([MarshalAs(UnmanagedType.BStr)][In()] string AppDrv, [In()] int OwnerHandleIfModal, [In()] int Bereichnummer, [Optional] [DefaultParameterValue("")] [In()] [MarshalAs(UnmanagedType.BStr)] string Adresscode, [Optional] [DefaultParameterValue("")] [In()] [MarshalAs(UnmanagedType.BStr)] string VorgangIDsCommas, [Optional] [DefaultParameterValue(false)] [In()] bool EmptyRechnung, [Optional] [In()] [MarshalAs(UnmanagedType.Interface)] Vallalia.Interop.VBA.Collection VorlaufArtikel, [Optional] [In()] [MarshalAs(UnmanagedType.Interface)] Vallalia.Interop.VBA.Collection AbrechnenAuftraege);
    }
    
    /// <summary>
    /// ClassInterfaceType.None means no extra class interface is generated, so the object is
    /// reached only through the listed interfaces. FCanCreate allows creation with new, which
    /// yields a COM instance of this CLSID. The ComSourceInterfaces name list is null-separated and
    /// ends with a double null.
    /// </summary>
    [ComImport()]
    [Guid("B3E0ED45-7BBA-432F-B95C-6BC4331C9CD0")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("Vallalia.Interop.VBClasses.__Rechnung\0\0")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class RechnungClass : Rechnung, _Rechnung, __Rechnung_Event
    {
        /// <summary>
        /// Every member is virtual extern with InternalCall, so the runtime supplies the call into
        /// the COM object. Each DispId must stay equal to the interface's, or late-bound lookups
        /// would reach a different member.
        /// </summary>
        [DispId(1610809344)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool LoadRechnung([MarshalAs(UnmanagedType.BStr)][In()] string AppLw, [In()] int Bereichnummer, [In()] int RgNr, [In()] int Firma, [In()] bool FromArchiv);
        [DispId(1610809345)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ShowJournal([MarshalAs(UnmanagedType.BStr)][In()] string AppDrv, [In()] int Bereichnummer, [MarshalAs(UnmanagedType.BStr)][In()][Out()] ref string Password);
        [DispId(1610809346)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool RgVorschlag([MarshalAs(UnmanagedType.BStr)][In()] string AppDrv, [In()] int BereichNr);
        [DispId(1610809347)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int CreateRechnung([MarshalAs(UnmanagedType.BStr)][In()] string AppDrv, [In()] int Bereichnummer, [Optional] [DefaultParameterValue("")] [MarshalAs(UnmanagedType.BStr)][In()] string Adresscode, [Optional] [DefaultParameterValue("")] [MarshalAs(UnmanagedType.BStr)][In()] string VorgangIDsCommas, [Optional] [DefaultParameterValue(false)] [In()] bool EmptyRechnung, [Optional] [In()] [MarshalAs(UnmanagedType.Interface)] Vallalia.Interop.VBA.Collection AbrechnenAuftraege, [Optional] [In()] bool Modal);
        [DispId(1610809348)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void ShowPauschalen([In()] int BereichNr, [MarshalAs(UnmanagedType.BStr)][In()] string AppLw, [Optional] [MarshalAs(UnmanagedType.BStr)][In()] string CritString);
        [DispId(1610809349)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int CreateRechnungEx([MarshalAs(UnmanagedType.BStr)][In()] string AppDrv, [In()] int OwnerHandleIfModal, [In()] int Bereichnummer, [Optional] [DefaultParameterValue("")] [MarshalAs(UnmanagedType.BStr)][In()] string Adresscode, [Optional] [DefaultParameterValue("")] [MarshalAs(UnmanagedType.BStr)][In()] string VorgangIDsCommas, [Optional] [DefaultParameterValue(false)] [In()] bool EmptyRechnung, [Optional] [MarshalAs(UnmanagedType.Interface)][In()] Vallalia.Interop.VBA.Collection VorlaufArtikel, [Optional] [MarshalAs(UnmanagedType.Interface)][In()] Vallalia.Interop.VBA.Collection AbrechnenAuftraege);
    }
}
