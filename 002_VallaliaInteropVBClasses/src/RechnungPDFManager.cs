#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface of RechnungPDFManagerClass: its default interface.
    /// </summary>
    [ComImport()]
    [Guid("6764A890-AD8B-4B8C-B3C7-FE977062CA00")]
    [CoClass(typeof(RechnungPDFManagerClass))]
    public interface RechnungPDFManager : _RechnungPDFManager
    {
    }
}
