#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface of LizenzVerteilungClass: its default interface.
    /// </summary>
    [ComImport()]
    [Guid("DED86536-61F4-4D65-B7E3-B41FCC801409")]
    [CoClass(typeof(LizenzVerteilungClass))]
    public interface LizenzVerteilung : _LizenzVerteilung
    {
    }
}
