/*
 * Declares a hidden dual COM interface with three server calls: DeleteBeleg, which takes a PbNr
 * and BelegID, and ShowBelege and ShowTemplates, whose arguments are marshaled by the runtime.
 */
namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Vtable slots follow declaration order, so these members must keep their order, Guid and
    /// DispIds.
    /// </summary>
    [ComImport, Guid("D2CF6575-A708-4C91-A744-08A3756AC6E1"), TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FHidden)]
    public interface _PbMain
    {
        /// <summary>
        /// When CheckRightsForSB is omitted it is sent as -1 through its DefaultParameterValue.
        /// </summary>
        [DispId(0x60030000)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool DeleteBeleg([In, MarshalAs(UnmanagedType.BStr)] string AppDrv, [In] int PbNr, [In] int BelegID, [In, MarshalAs(UnmanagedType.BStr), Optional] string StornoText, [In, Optional, DefaultParameterValue(-1)] int CheckRightsForSB);
        [DispId(0x60030001)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ShowBelege([In, MarshalAs(UnmanagedType.BStr)] string AppDrv, [In, Optional] int BerNr, [In, MarshalAs(UnmanagedType.BStr), Optional] string Adresscode, [In, MarshalAs(UnmanagedType.BStr), Optional] string Auftrag, [In, Optional] float VZR);
        /// <summary>
        /// Both ints are optional and the server's bool result is returned unchanged.
        /// </summary>
        [DispId(0x60030002)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool ShowTemplates([In, MarshalAs(UnmanagedType.BStr)] string AppDrv, [In, Optional] int hWndOwner, [In, Optional] int BereichNr);
    }
}
