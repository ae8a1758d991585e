#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Event interface of __Vorjahresvergleich; its provider connects each subscription to the component.
    /// </summary>
    [ComEventInterface(typeof(__Vorjahresvergleich), typeof(__Vorjahresvergleich_EventProvider))]
    [ComVisible(false)]
    public interface __Vorjahresvergleich_Event
    {
        void add_Closed(__Vorjahresvergleich_ClosedEventHandler A_1);
        void remove_Closed(__Vorjahresvergleich_ClosedEventHandler A_1);
    }
}
