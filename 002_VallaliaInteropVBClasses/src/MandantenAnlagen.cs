#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface of MandantenAnlagenClass: its default interface and its events.
    /// </summary>
    [ComImport()]
    [Guid("AEDF5AD6-C288-47EB-8DB4-3AC70E63E81D")]
    [CoClass(typeof(MandantenAnlagenClass))]
    public interface MandantenAnlagen : _MandantenAnlagen, __MandantenAnlagen_Event
    {
    }
}
