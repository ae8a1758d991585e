/*
 * Declares a hidden COM interface with the same two calls, dispatch ids and parameter lists as
 * ExcelDocumentClass. Code that holds the COM object through this interface reaches the same
 * methods.
 */
namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The GUID is the interface id that the COM object must answer to, so changing it makes casts
    /// to this interface fail. The hidden flag affects only type-library browsing.
    /// </summary>
    [Guid("1F784E00-27FA-4444-8453-7B81D2197A17"), ComImport, TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface ExcelDocument___v0
    {
        /// <summary>
        /// Late-bound callers find each member by its DispId, and these ids match the class
        /// members.
        /// </summary>
        [DispId(0x60050000), MethodImpl(MethodImplOptions.InternalCall)]
        bool EinzelXLS([In, MarshalAs(UnmanagedType.BStr)] string AppDrv, [In] int BereichNr, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string Adresscode, [In, Out, Optional, MarshalAs(UnmanagedType.BStr)] ref string TemplateName, [In, Out, Optional, MarshalAs(UnmanagedType.BStr)] ref string Description, [In, Out, Optional, MarshalAs(UnmanagedType.BStr)] ref string Auftrag, [In, Out, Optional] ref float VZR, [In, Optional] int VorgID, [In, Out, Optional, DefaultParameterValue(true)] ref bool AddTimeToVorgTime, [In, Out, Optional] ref int SelectBescheid);
        /// <summary>
        /// The three trailing parameters are inputs only, so nothing the COM side writes to them
        /// comes back.
        /// </summary>
        [DispId(0x60050001), MethodImpl(MethodImplOptions.InternalCall)]
        bool EinzelXLSEx([In, MarshalAs(UnmanagedType.BStr)] string AppDrv, [In] int BereichNr, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string Adresscode, [In, Out, Optional, MarshalAs(UnmanagedType.BStr)] ref string TemplateName, [In, Out, Optional, MarshalAs(UnmanagedType.BStr)] ref string Description, [In, Out, Optional, MarshalAs(UnmanagedType.BStr)] ref string Auftrag, [In, Out, Optional] ref float VZR, [In, Optional] int VorgID, [In, Optional, Out, DefaultParameterValue(true)] ref bool AddTimeToVorgTime, [In, Out, Optional] ref int SelectBescheid, [In, Optional] int OwnerHWnd, [In, Optional, MarshalAs(UnmanagedType.BStr)] string ProzessGuid, [In, Optional, MarshalAs(UnmanagedType.BStr)] string ElementGuid);
    }
}
