#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface of ExcelDocumentClass: its default interface.
    /// </summary>
    [CoClass(typeof(ExcelDocumentClass))]
    public interface ExcelDocument : _ExcelDocument
    {
    }
}
