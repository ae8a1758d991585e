#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Handler of the Closed event of __Anlagen.
    /// </summary>
    [ComVisible(false)]
    public delegate void __Anlagen_ClosedEventHandler();
}
