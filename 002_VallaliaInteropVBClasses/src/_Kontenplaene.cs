/*
 * Describes _Kontenplaene, a dual COM interface found by its GUID, with a single member,
 * ShowKontenplanDaten, that the runtime forwards to the COM object. Every parameter is passed by
 * reference in both directions, so the COM method can change the caller's variables.
 */
#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDual | global::System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [global::System.Runtime.InteropServices.GuidAttribute("969CCEAA-848C-4EAF-9DDA-AFD8DDC23735")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface _Kontenplaene
    {
        
        /// <summary>
        /// ParentHWnd, AppLw, Kontenplan and BearbeitenErlauben are all marshaled in and copied
        /// back, so the caller's variables may hold new values after the call. The default needs
        /// the (short) cast because DefaultParameterValue must hold exactly the parameter's type; a
        /// plain -1 is an int and does not compile. The short result comes back unchanged.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610809346)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        short ShowKontenplanDaten(
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] ref int ParentHWnd, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string AppLw
                    , 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.Optional()] [global::System.Runtime.InteropServices.DefaultParameterValueAttribute((short)(-1))] ref short Kontenplan, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.Optional()] [global::System.Runtime.InteropServices.DefaultParameterValueAttribute(true)] ref bool BearbeitenErlauben);
    }
}
#pragma warning restore 1591
