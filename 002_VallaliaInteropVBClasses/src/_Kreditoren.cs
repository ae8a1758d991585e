/*
 * Maps the COM interface _Kreditoren, whose one method, ShowKreditorenDaten, returns a double.
 * Every parameter is ref with In and Out. The COM method therefore receives the caller's values,
 * and whatever it leaves in them is copied back into the caller's variables when the call returns.
 */
#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDual | global::System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [global::System.Runtime.InteropServices.GuidAttribute("962B4DEC-5332-4103-A292-D647AC71E166")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface _Kreditoren
    {
        
        /// <summary>
        /// KreditorenNr and MandNr default to -1d; the d suffix makes the default a double, as the
        /// parameter type requires. BearbeitenErlauben defaults to true, and titel to an empty
        /// string sent as a BStr. C# lets ref arguments be omitted on COM interface methods, so a
        /// caller may pass just ParentHWnd and AppLw, and the compiler supplies temporaries holding
        /// these defaults.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610809344)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        double ShowKreditorenDaten(
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] ref int ParentHWnd, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string AppLw
                    , 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.Optional()] [global::System.Runtime.InteropServices.DefaultParameterValueAttribute(-1d)] ref double KreditorenNr, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.Optional()] [global::System.Runtime.InteropServices.DefaultParameterValueAttribute(-1d)] ref double MandNr, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.Optional()] [global::System.Runtime.InteropServices.DefaultParameterValueAttribute(true)] ref bool BearbeitenErlauben, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.Optional()] [global::System.Runtime.InteropServices.DefaultParameterValueAttribute("")] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string titel);
    }
}
#pragma warning restore 1591
