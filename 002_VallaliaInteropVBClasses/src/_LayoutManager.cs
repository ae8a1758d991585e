/*
 * Declares _LayoutManager with two COM methods. Init passes setup values in; PrintLayout takes a
 * printer string by reference and a Preview flag. Both return an int and are forwarded by the
 * runtime to the COM object behind this GUID. The interface holds no state of its own, so anything
 * carried from Init to PrintLayout is kept by the COM object.
 */
#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDual | global::System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [global::System.Runtime.InteropServices.GuidAttribute("BE0B7ADA-5976-48F9-B2CF-8D771AC7D13C")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface _LayoutManager
    {
        
        /// <summary>
        /// All five arguments are required inputs. sLW, sFile and PrintRange cross as BStr strings,
        /// and dMandantenNummer as a double. dAuswertungsdatum is a DateTime that the marshaler
        /// converts to a COM DATE, a day count stored in a double.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610809344)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int Init(
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string sLW, 
                    [global::System.Runtime.InteropServices.InAttribute()] double dMandantenNummer, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string sFile, 
                    [global::System.Runtime.InteropServices.InAttribute()] System.DateTime dAuswertungsdatum, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string PrintRange);
        
        /// <summary>
        /// sDrucker is ref with In and Out, so the COM method sees the caller's string and may
        /// replace it; the caller's variable then holds the returned BStr. Preview is an input sent
        /// as VARIANT_BOOL.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610809345)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        int PrintLayout(
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string sDrucker, 
                    [global::System.Runtime.InteropServices.InAttribute()] bool Preview);
    }
}
#pragma warning restore 1591
