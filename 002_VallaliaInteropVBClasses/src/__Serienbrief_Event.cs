#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Event interface of __Serienbrief. SerienbriefClass lists it without implementing the events, so it carries none; the
    /// subscriptions go through __Serienbrief_EventProvider.
    /// </summary>
    [ComEventInterface(typeof(__Serienbrief), typeof(__Serienbrief_EventProvider))]
    [ComVisible(false)]
    public interface __Serienbrief_Event
    {
    }
}
