/*
 * Lets managed code call Show, the only member of the COM interface _Mandanten, which the runtime
 * forwards to the COM object behind this GUID and which returns a double.
 */
#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDual | global::System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [global::System.Runtime.InteropServices.GuidAttribute("C6009691-7656-41FF-9D87-AE0BD9BCA59E")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface _Mandanten
    {
        
        /// <summary>
        /// ParentHandle and the BStr AppDrv are required. MdNr, BearbeitenErlauben and Bereich are
        /// marked Optional without any DefaultParameterValue, so unlike most optional parameters in
        /// these interfaces they carry no declared default. Every parameter is In only.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610809344)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        double Show(
                    [global::System.Runtime.InteropServices.InAttribute()] int ParentHandle, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string AppDrv, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.Optional()] double MdNr, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.Optional()] bool BearbeitenErlauben, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.Optional()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string Bereich);
    }
}
#pragma warning restore 1591
