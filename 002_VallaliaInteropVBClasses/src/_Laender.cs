/*
 * Defines _Laender, a COM interface whose only member, ShowLaenderDaten, returns a string. The
 * runtime forwards the call to the COM object reached through this GUID, and all four parameters
 * travel in both directions.
 */
#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDual | global::System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [global::System.Runtime.InteropServices.GuidAttribute("40E23DB7-43FC-4F59-BFE6-0F1B39BA7F9F")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface _Laender
    {
        
        /// <summary>
        /// The return attribute makes the marshaler read the result as a BStr and turn it into a
        /// managed string. LandID defaults to an empty string and BearbeitenErlauben to true, and
        /// C# callers of this COM interface may omit either. Any value the COM method writes into a
        /// supplied variable, including ParentHWnd and AppLw, is copied back after the call.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610809346)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        string ShowLaenderDaten(
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] ref int ParentHWnd, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string AppLw
                    , 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.Optional()] [global::System.Runtime.InteropServices.DefaultParameterValueAttribute("")] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string LandID, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.Optional()] [global::System.Runtime.InteropServices.DefaultParameterValueAttribute(true)] ref bool BearbeitenErlauben);
    }
}
#pragma warning restore 1591
