#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    /// <summary>
    /// The flags record the interface as dual, so it is reachable by vtable and by IDispatch. They
    /// also mark it dispatchable, hidden from object browsers, and non-extensible, so no members
    /// can be added at run time. ComImport means the CLR never implements it; it only describes an
    /// existing COM interface, so the GUID and every signature must agree with that interface.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDual | global::System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [global::System.Runtime.InteropServices.GuidAttribute("B81BCAF7-F489-4D7A-AB96-7965AC62F1AB")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface _Kontenanzeige
    {
        
        /// <summary>
        /// Late-bound callers find ShowKonto by dispatch ID 1610809344, so that number must not
        /// change. C# callers may omit the last four parameters and get true, true, 0 and false.
        /// Booleans cross as VARIANT_BOOL, so true arrives as -1 and false as 0. The int result is
        /// passed back as the COM method returns it.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610809344)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int ShowKonto(
                    [global::System.Runtime.InteropServices.InAttribute()] int HWnd, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string PrgLw, 
                    [global::System.Runtime.InteropServices.InAttribute()] double Mandant, 
                    [global::System.Runtime.InteropServices.InAttribute()] double Konto, 
                    [global::System.Runtime.InteropServices.InAttribute()] System.DateTime VonDatum, 
                    [global::System.Runtime.InteropServices.InAttribute()] System.DateTime BisDatum, 
                    [global::System.Runtime.InteropServices.InAttribute()] int buchungsArt
                    , 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.Optional()] [global::System.Runtime.InteropServices.DefaultParameterValueAttribute(true)] bool CheckTables, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.Optional()] [global::System.Runtime.InteropServices.DefaultParameterValueAttribute(true)] bool SperrenKorrektur, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.Optional()] [global::System.Runtime.InteropServices.DefaultParameterValueAttribute(0)] int CurKzWaehrung, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.Optional()] [global::System.Runtime.InteropServices.DefaultParameterValueAttribute(false)] bool NurLesen);
        
        /// <summary>
        /// ShowOpos adds a BStr BelegNr and the AlleOPOS flag before the date range. Its optional
        /// tail is CheckTables (true), CurKzWährung (0), CheckZr (false) and NurLesen (false).
        /// Every parameter is In only, so nothing the COM method changes is copied back; the bool
        /// result is its only output.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610809345)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool ShowOpos(
                    [global::System.Runtime.InteropServices.InAttribute()] int HWnd, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string PrgLw, 
                    [global::System.Runtime.InteropServices.InAttribute()] double Mandant, 
                    [global::System.Runtime.InteropServices.InAttribute()] double Konto, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string BelegNr, 
                    [global::System.Runtime.InteropServices.InAttribute()] bool AlleOPOS, 
                    [global::System.Runtime.InteropServices.InAttribute()] System.DateTime VonDatum, 
                    [global::System.Runtime.InteropServices.InAttribute()] System.DateTime BisDatum, 
                    [global::System.Runtime.InteropServices.InAttribute()] int buchungsArt
                    , 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.Optional()] [global::System.Runtime.InteropServices.DefaultParameterValueAttribute(true)] bool CheckTables, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.Optional()] [global::System.Runtime.InteropServices.DefaultParameterValueAttribute(0)] int CurKzWährung, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.Optional()] [global::System.Runtime.InteropServices.DefaultParameterValueAttribute(false)] bool CheckZr, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.Optional()] [global::System.Runtime.InteropServices.DefaultParameterValueAttribute(false)] bool NurLesen);
    }
}
#pragma warning restore 1591
