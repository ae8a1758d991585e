#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Default interface of ExcelDocumentClass, with the members the class implements. Its type library GUID is not
    /// known here, so it is declared without one.
    /// </summary>
    public interface _ExcelDocument
    {
        [DispId(0x60050000), MethodImpl(MethodImplOptions.InternalCall)]
        bool EinzelXLS([In, MarshalAs(UnmanagedType.BStr)] string AppDrv, [In] int BereichNr, [In, MarshalAs(UnmanagedType.BStr), Out] ref string Adresscode, [In, MarshalAs(UnmanagedType.BStr), Out, Optional] ref string TemplateName, [In, MarshalAs(UnmanagedType.BStr), Out, Optional] ref string Description, [In, MarshalAs(UnmanagedType.BStr), Out, Optional] ref string Auftrag, [In, Out, Optional] ref float VZR, [In, Optional] int VorgID, [In, Out, Optional, DefaultParameterValue(true)] ref bool AddTimeToVorgTime, [In, Out, Optional] ref int SelectBescheid);

        [DispId(0x60050001), MethodImpl(MethodImplOptions.InternalCall)]
        bool EinzelXLSEx([In, MarshalAs(UnmanagedType.BStr)] string AppDrv, [In] int BereichNr, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string Adresscode, [In, Out, Optional, MarshalAs(UnmanagedType.BStr)] ref string TemplateName, [In, Out, Optional, MarshalAs(UnmanagedType.BStr)] ref string Description, [In, Out, Optional, MarshalAs(UnmanagedType.BStr)] ref string Auftrag, [In, Out, Optional] ref float VZR, [In, Optional] int VorgID, [In, Optional, Out, DefaultParameterValue(true)] ref bool AddTimeToVorgTime, [In, Out, Optional] ref int SelectBescheid, [In, Optional] int OwnerHWnd, [In, Optional, MarshalAs(UnmanagedType.BStr)] string ProzessGuid, [In, Optional, MarshalAs(UnmanagedType.BStr)] string ElementGuid);
    }
}
