/*
 * Declares a creatable COM class: new creates the COM object from the class GUID, and each call
 * runs inside that object, so no member here has a managed body. Both members return bool. Most
 * values travel by ref, so the COM side can change the caller's variables in place.
 */
namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("90A124A9-1ED7-49C1-A30A-5E2BEC2ACB86"), TypeLibType(TypeLibTypeFlags.FCanCreate), ComImport, ClassInterface(ClassInterfaceType.None)]
    public class ExcelDocumentClass : _ExcelDocument, ExcelDocument
    {
        /// <summary>
        /// The first two arguments go in by value. The address string, the three optional strings,
        /// the float and the flags go by ref. A failing HRESULT surfaces as an exception, not as a
        /// false return.
        /// </summary>
        [DispId(0x60050000), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool EinzelXLS([In, MarshalAs(UnmanagedType.BStr)] string AppDrv, [In] int BereichNr, [In, MarshalAs(UnmanagedType.BStr), Out] ref string Adresscode, [In, MarshalAs(UnmanagedType.BStr), Out, Optional] ref string TemplateName, [In, MarshalAs(UnmanagedType.BStr), Out, Optional] ref string Description, [In, MarshalAs(UnmanagedType.BStr), Out, Optional] ref string Auftrag, [In, Out, Optional] ref float VZR, [In, Optional] int VorgID, [In, Out, Optional, DefaultParameterValue(true)] ref bool AddTimeToVorgTime, [In, Out, Optional] ref int SelectBescheid);
        /// <summary>
        /// Takes the parameters of EinzelXLS in the same order, plus three trailing inputs passed
        /// by value: OwnerHWnd, ProzessGuid and ElementGuid.
        /// </summary>
        [DispId(0x60050001), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool EinzelXLSEx([In, MarshalAs(UnmanagedType.BStr)] string AppDrv, [In] int BereichNr, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string Adresscode, [In, Out, Optional, MarshalAs(UnmanagedType.BStr)] ref string TemplateName, [In, Out, Optional, MarshalAs(UnmanagedType.BStr)] ref string Description, [In, Out, Optional, MarshalAs(UnmanagedType.BStr)] ref string Auftrag, [In, Out, Optional] ref float VZR, [In, Optional] int VorgID, [In, Optional, Out, DefaultParameterValue(true)] ref bool AddTimeToVorgTime, [In, Out, Optional] ref int SelectBescheid, [In, Optional] int OwnerHWnd, [In, Optional, MarshalAs(UnmanagedType.BStr)] string ProzessGuid, [In, Optional, MarshalAs(UnmanagedType.BStr)] string ElementGuid);
    }
}
