#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Event interface of __Vorgangsverwaltung; its provider connects each subscription to the component.
    /// </summary>
    [ComEventInterface(typeof(__Vorgangsverwaltung), typeof(__Vorgangsverwaltung_EventProvider))]
    [ComVisible(false)]
    public interface __Vorgangsverwaltung_Event
    {
        void add_Closed(__Vorgangsverwaltung_ClosedEventHandler A_1);
        void remove_Closed(__Vorgangsverwaltung_ClosedEventHandler A_1);
    }
}
