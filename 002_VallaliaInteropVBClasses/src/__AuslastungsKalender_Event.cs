#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Event interface of __AuslastungsKalender; its provider connects each subscription to the component.
    /// </summary>
    [ComEventInterface(typeof(__AuslastungsKalender), typeof(__AuslastungsKalender_EventProvider))]
    [ComVisible(false)]
    public interface __AuslastungsKalender_Event
    {
        void add_Closed(__AuslastungsKalender_ClosedEventHandler A_1);
        void remove_Closed(__AuslastungsKalender_ClosedEventHandler A_1);
    }
}
