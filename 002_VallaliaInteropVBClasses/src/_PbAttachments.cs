/*
 * Maps the COM interface _PbAttachments with NewDocBeleg and NewRgBeleg. Both return bool and are
 * forwarded by the runtime to the COM object behind this GUID. Both take a BStr AppDrv, an int
 * BereichNr, a file name and an optional hWndOwner. NewDocBeleg also returns identifiers through
 * ref parameters.
 */
#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDual | global::System.Runtime.InteropServices.TypeLibTypeFlags.FNonExtensible | global::System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [global::System.Runtime.InteropServices.GuidAttribute("B5605312-BE9C-4CCB-BF9B-261AF051BC68")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    public interface _PbAttachments
    {
        
        /// <summary>
        /// AppDrv, BereichNr, VorgID, FullFileName and Betreff are required inputs. CreatedBelegID
        /// and CreatedAttID are optional ref ints: a caller that wants them passes variables and
        /// reads them after the call. Reserved is a ref object marshaled as a VARIANT
        /// (UnmanagedType.Struct), sent in and copied back. None of the optional parameters,
        /// including hWndOwner, EmpfaengerAC and BescheidID, declares a default value.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610809347)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool NewDocBeleg(
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string AppDrv, 
                    [global::System.Runtime.InteropServices.InAttribute()] int BereichNr, 
                    [global::System.Runtime.InteropServices.InAttribute()] int VorgID, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string FullFileName, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string Betreff
                    , 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.Optional()] ref int CreatedBelegID, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.Optional()] ref int CreatedAttID, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.Optional()] int hWndOwner, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.Optional()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string EmpfaengerAC
                    , 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.Optional()] int BescheidID, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.OutAttribute()] [global::System.Runtime.InteropServices.Optional()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.Struct)] ref object Reserved);
        
        /// <summary>
        /// Every parameter is an input. RgVorl crosses as VARIANT_BOOL and RgFileName as a BStr.
        /// hWndOwner is the only optional parameter and has no declared default. Unlike
        /// NewDocBeleg, this method returns no identifiers, only the bool result.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1610809348)]
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool NewRgBeleg(
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string AppDrv, 
                    [global::System.Runtime.InteropServices.InAttribute()] int BereichNr, 
                    [global::System.Runtime.InteropServices.InAttribute()] int RgNummer, 
                    [global::System.Runtime.InteropServices.InAttribute()] int Firma, 
                    [global::System.Runtime.InteropServices.InAttribute()] bool RgVorl, 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string RgFileName
                    , 
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.Optional()] int hWndOwner);
    }
}
#pragma warning restore 1591
