#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface of PbMainClass: its default interface and its events.
    /// </summary>
    [CoClass(typeof(PbMainClass))]
    public interface PbMain : _PbMain, __PbMain_Event
    {
    }
}
