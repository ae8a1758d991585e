/*
 * Exposes the COM interface _Kundeninfo with three bool-returning methods, EditInfo, Init and
 * Show, which the runtime forwards to the COM object. Their dispatch IDs run from 1610809345 to
 * 1610809347 in that order. Init takes a BStr AppDrv and an int BerNr, while Show and EditInfo are
 * each keyed on a BStr Adresscode.
 */
#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDual | global::System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [global::System.Runtime.InteropServices.GuidAttribute("C2FBBAF1-C470-4C42-864B-B3EF5A4003CD")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface _Kundeninfo
    {
        
        /// <summary>
        /// Adresscode goes in only. StammPw is optional and ref, so callers may leave it out. When
        /// a variable is supplied, the string the COM method leaves in it is copied back from a
        /// BStr into that variable.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610809345)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool EditInfo(
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string Adresscode
                    , 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.Optional()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] ref string StammPw);
        
        /// <summary>
        /// Both arguments are required inputs: AppDrv as a BStr and BerNr as a 32-bit int. The
        /// result crosses as VARIANT_BOOL (-1 for true, 0 for false) and is turned back into a
        /// bool.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610809346)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool Init(
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string AppDrv
                    , 
                    [global::System.Runtime.InteropServices.InAttribute()] int BerNr);
        
        /// <summary>
        /// Only Adresscode is required; the six flags after it are optional inputs. For example,
        /// Show(code, ShowRg: false) sends FromCache, ShowVorg, ShowSt and ShowPb as true, ShowRg
        /// as false, and ShowAdr at its default of false. Each flag crosses as VARIANT_BOOL.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610809347)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool Show(
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string Adresscode
                    , 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.Optional()] [global::System.Runtime.InteropServices.DefaultParameterValueAttribute(true)] bool FromCache
                    , 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.Optional()] [global::System.Runtime.InteropServices.DefaultParameterValueAttribute(true)] bool ShowVorg, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.Optional()] [global::System.Runtime.InteropServices.DefaultParameterValueAttribute(true)] bool ShowRg, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.Optional()] [global::System.Runtime.InteropServices.DefaultParameterValueAttribute(true)] bool ShowSt, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.Optional()] [global::System.Runtime.InteropServices.DefaultParameterValueAttribute(true)] bool ShowPb, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.Optional()] [global::System.Runtime.InteropServices.DefaultParameterValueAttribute(false)] bool ShowAdr);
    }
}
#pragma warning restore 1591
