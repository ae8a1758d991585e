#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface of LayoutManagerClass: its default interface.
    /// </summary>
    [ComImport()]
    [Guid("BE0B7ADA-5976-48F9-B2CF-8D771AC7D13C")]
    [CoClass(typeof(LayoutManagerClass))]
    public interface LayoutManager : _LayoutManager
    {
    }
}
