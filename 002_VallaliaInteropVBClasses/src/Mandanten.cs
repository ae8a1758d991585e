#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface of MandantenClass: its default interface.
    /// </summary>
    [ComImport()]
    [Guid("C6009691-7656-41FF-9D87-AE0BD9BCA59E")]
    [CoClass(typeof(MandantenClass))]
    public interface Mandanten : _Mandanten
    {
    }
}
