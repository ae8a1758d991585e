#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface of SachkontenClass: its default interface.
    /// </summary>
    [ComImport()]
    [Guid("3F2CFBF0-2202-4C3A-98D3-257663233322")]
    [CoClass(typeof(SachkontenClass))]
    public interface Sachkonten : _Sachkonten
    {
    }
}
