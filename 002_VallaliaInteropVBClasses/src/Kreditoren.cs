#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface of KreditorenClass: its default interface.
    /// </summary>
    [ComImport()]
    [Guid("962B4DEC-5332-4103-A292-D647AC71E166")]
    [CoClass(typeof(KreditorenClass))]
    public interface Kreditoren : _Kreditoren
    {
    }
}
