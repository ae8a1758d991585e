#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Event interface of __VorgangAnlagenCreator; its provider connects each subscription to the component.
    /// </summary>
    [ComEventInterface(typeof(__VorgangAnlagenCreator), typeof(__VorgangAnlagenCreator_EventProvider))]
    [ComVisible(false)]
    public interface __VorgangAnlagenCreator_Event
    {
        event __VorgangAnlagenCreator_StatusEventHandler Status;
        event __VorgangAnlagenCreator_ProgressEventHandler Progress;
    }
}
