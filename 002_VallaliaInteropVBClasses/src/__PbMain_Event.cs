#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Event interface of __PbMain. PbMainClass lists it without implementing the events, so it carries none; the
    /// subscriptions go through __PbMain_EventProvider.
    /// </summary>
    [ComEventInterface(typeof(__PbMain), typeof(__PbMain_EventProvider))]
    [ComVisible(false)]
    public interface __PbMain_Event
    {
    }
}
