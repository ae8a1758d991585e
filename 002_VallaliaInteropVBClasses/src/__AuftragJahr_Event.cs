#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Event interface of __AuftragJahr; its provider connects each subscription to the component.
    /// </summary>
    [ComEventInterface(typeof(__AuftragJahr), typeof(__AuftragJahr_EventProvider))]
    [ComVisible(false)]
    public interface __AuftragJahr_Event
    {
        event __AuftragJahr_ClosedEventHandler Closed;
    }
}
