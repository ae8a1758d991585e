#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Event interface of __Auftragsmanager; its provider connects each subscription to the component.
    /// </summary>
    [ComEventInterface(typeof(__Auftragsmanager), typeof(__Auftragsmanager_EventProvider))]
    [ComVisible(false)]
    public interface __Auftragsmanager_Event
    {
        void add_Closed(__Auftragsmanager_ClosedEventHandler A_1);
        void remove_Closed(__Auftragsmanager_ClosedEventHandler A_1);
    }
}
