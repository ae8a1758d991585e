/*
 * Exposes a creatable COM PDF component. One method takes a drive string and area number; the
 * other takes an invoice number, company, two flags and a target file name. Both report the
 * outcome only as a bool, while COM failures surface as exceptions.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Vallalia.Interop.VBClasses
{

    [ComImport()]
    [Guid("C839D38A-D96D-4BEB-9A55-E2748C6A9E60")]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class RechnungPDFManagerClass : RechnungPDFManager, _RechnungPDFManager
    {
        [DispId(1610809346)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool Init([MarshalAs(UnmanagedType.BStr)][In()] string AppDrv, [In()] int Bereichsnummer);
        [DispId(1610809347)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool CreatePDF([In()] int RgNr, [In()] int Firma, [In()] bool Vorl, [In()] bool Storniert, [MarshalAs(UnmanagedType.BStr)][In()] string PDFFileName);
    }
}
