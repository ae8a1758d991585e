#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface of RechnungClass: its default interface and its events.
    /// </summary>
    [ComImport()]
    [Guid("E9DDB6B6-D87F-48BF-B4FE-2C4E11174254")]
    [CoClass(typeof(RechnungClass))]
    public interface Rechnung : _Rechnung, __Rechnung_Event
    {
    }
}
