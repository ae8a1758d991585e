/*
 * Binds the COM interface _MandantenInfoBrief, whose one method, InfoBrief, the runtime forwards
 * to the COM object reached through this GUID.
 */
#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDual | global::System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [global::System.Runtime.InteropServices.GuidAttribute("1F0CA495-C1E6-45C5-8FC8-A38A9585C9ED")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface _MandantenInfoBrief
    {
        
        /// <summary>
        /// Takes a 32-bit ParentHWnd, the BStr AppLw and a double Mandant, all required and In
        /// only. It returns the COM method's short result unchanged.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610809344)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        short InfoBrief(
                    [global::System.Runtime.InteropServices.InAttribute()] int ParentHWnd, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string AppLw, 
                    [global::System.Runtime.InteropServices.InAttribute()] double Mandant);
    }
}
#pragma warning restore 1591
