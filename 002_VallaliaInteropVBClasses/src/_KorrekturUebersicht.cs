/*
 * Gives managed code the COM interface _KorrekturUebersicht, whose only method is ShowUebersicht.
 * It shares name, signature and dispatch ID with _KontoAbstimmManager; because the runtime asks
 * the COM object for this interface's own GUID, the two interfaces are not interchangeable.
 */
#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDual | global::System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [global::System.Runtime.InteropServices.GuidAttribute("1B05E5CA-978B-453B-A33C-2BC76BEBF587")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface _KorrekturUebersicht
    {
        
        /// <summary>
        /// AppLw crosses as a BStr, and ParentHWnd and Mandant as 32-bit ints. Zeitraum and
        /// buchungsArt are shorts. None is returned to the caller; only the int result comes back.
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
