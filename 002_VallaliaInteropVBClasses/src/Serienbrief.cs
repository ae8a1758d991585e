#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface of SerienbriefClass: its default interface and its events.
    /// </summary>
    [CoClass(typeof(SerienbriefClass))]
    public interface Serienbrief : _Serienbrief, __Serienbrief_Event
    {
    }
}
