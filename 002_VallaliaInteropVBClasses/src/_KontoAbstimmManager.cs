/*
 * Exposes the COM method ShowUebersicht through _KontoAbstimmManager; the runtime reaches it by
 * querying the COM object for this GUID. The signature and dispatch ID are identical to those in
 * _KorrekturUebersicht, so only the GUID decides which COM interface a call goes to.
 */
#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDual | global::System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [global::System.Runtime.InteropServices.GuidAttribute("9DFEA52C-DD36-453B-BB44-9AE39A6A3DBC")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface _KontoAbstimmManager
    {
        
        /// <summary>
        /// All five arguments are inputs and required. Mandant is an int here, whereas
        /// _Kontenanzeige passes it as a double. Zeitraum and buchungsArt are 16-bit shorts, so
        /// wider values must be narrowed before the call.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610809344)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int ShowUebersicht(
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string AppLw, 
                    [global::System.Runtime.InteropServices.InAttribute()] int ParentHWnd, 
                    [global::System.Runtime.InteropServices.InAttribute()] int Mandant, 
                    [global::System.Runtime.InteropServices.InAttribute()] short Zeitraum, 
                    [global::System.Runtime.InteropServices.InAttribute()] short buchungsArt);
    }
}
#pragma warning restore 1591
