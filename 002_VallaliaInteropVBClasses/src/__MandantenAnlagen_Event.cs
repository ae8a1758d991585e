#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Event interface of __MandantenAnlagen. MandantenAnlagenClass lists it without implementing the events, so it carries none; the
    /// subscriptions go through __MandantenAnlagen_EventProvider.
    /// </summary>
    [ComEventInterface(typeof(__MandantenAnlagen), typeof(__MandantenAnlagen_EventProvider))]
    [ComVisible(false)]
    public interface __MandantenAnlagen_Event
    {
    }
}
