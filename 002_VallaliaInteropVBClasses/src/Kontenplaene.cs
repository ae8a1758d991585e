#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface of KontenplaeneClass: its default interface.
    /// </summary>
    [ComImport()]
    [Guid("969CCEAA-848C-4EAF-9DDA-AFD8DDC23735")]
    [CoClass(typeof(KontenplaeneClass))]
    public interface Kontenplaene : _Kontenplaene
    {
    }
}
